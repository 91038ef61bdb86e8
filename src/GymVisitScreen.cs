using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using UnityEngine;

/// <summary>
/// A visit to a manager's gym: the gym scene of that manager's gym type is loaded, and this screen names the
/// manager and the gym and puts that gym's items in it.
/// </summary>
public class GymVisitScreen : MMAScreen
{
    [SerializeField]
    private UILabel managerNameLabel;
    [SerializeField]
    private UILabel gymNameLabel;

    public void Init(ManagerProfileInfoResponse profile, Dictionary<long, GymBoughtItem> gymItems, bool isOwnGym)
    {
        managerNameLabel.text = profile.ManagerName.UppercaseFirst();
        gymNameLabel.text = profile.GymName.UppercaseFirst();
        GymType gym = Singleton<GymDesignManager>.Instance.CurrentGym;
        gym.ItemsInGym.Clear();
        foreach (GymBoughtItem item in gymItems.Values)
        {
            GameObject prefab = Resources.Load<GameObject>("Gyms/Items/" + item.GymItemDTO.StorageItemId);
            Instantiate(prefab, gym.transform).name = "GymItem_" + item.BoughtID;
            gym.ItemsInGym.Add(item.BoughtID);
        }
    }
}
