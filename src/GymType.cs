using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root component of a gym prefab: which gym it is, the items spawned in it and its members.
/// On waking it becomes GymDesignManager's current gym.
/// </summary>
public class GymType : MonoBehaviour
{
    public GymPrefabType GymSceneType;

    public GymMembersManager GymMembersManager;

    public List<long> ItemsInGym = new List<long>();

    protected void Awake()
    {
        Singleton<GymDesignManager>.Instance.CurrentGym = this;
    }

    public void UpdateItemsShadowSystem(bool useDynamic)
    {
    }
}
