using System;
using Common.Operations.RequestAndResponse;
using UnityEngine;

/// <summary>
/// Asked when a sign-in belongs to another account: keep this progress (the sign-in joins this account) or switch
/// to the other account's progress, which the screen names.
/// </summary>
public class ChooseProgressScreen : MMAScreen
{
    [SerializeField]
    private UILabel managerNameLabel;
    [SerializeField]
    private UILabel gymNameLabel;

    private Action onKeep;
    private Action onSwitch;
    private Action onCancel;

    public void Init(Action keepProgress, Action switchProgress, Action cancel, GetAccountInfoResponse otherAccount)
    {
        onKeep = keepProgress;
        onSwitch = switchProgress;
        onCancel = cancel;
        managerNameLabel.text = otherAccount.ManagerName.UppercaseFirst();
        gymNameLabel.text = otherAccount.GymName.UppercaseFirst();
    }

    public void OnKeepProgress()
    {
        Choose(onKeep);
    }

    public void OnSwitchProgress()
    {
        Choose(onSwitch);
    }

    public void OnCancel()
    {
        Choose(onCancel);
    }

    private void Choose(Action choice)
    {
        Singleton<ScreensManager>.Instance.OpenPreviousBundleScreen();
        if (choice != null)
        {
            choice();
        }
    }
}
