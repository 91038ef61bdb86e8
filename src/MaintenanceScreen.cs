using System;
using UnityEngine;

/// <summary>
/// Shown instead of the game while the server is in maintenance or offline, with the time it should be back.
/// </summary>
public class MaintenanceScreen : MMAScreen
{
    [SerializeField]
    private UILabel estimateTimeLabel;

    public int EstimateTime { get; private set; }

    public void Init(int estimateTime)
    {
        EstimateTime = estimateTime;
        estimateTimeLabel.text = TimeSpan.FromMinutes(estimateTime).ToString();
    }
}
