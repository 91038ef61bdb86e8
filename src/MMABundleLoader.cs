using UnityEngine;

/// <summary>
/// Loads the game's prefabs that come in asset bundles (here: from Resources).
/// </summary>
public static class MMABundleLoader
{
    public static GameObject GetGym(byte storageGymTypeId)
    {
        GameObject gym = Resources.Load<GameObject>("Gyms/Gym_" + storageGymTypeId);
        gym.GetComponent<GymType>().GymSceneType = (GymPrefabType)storageGymTypeId;
        return gym;
    }
}
