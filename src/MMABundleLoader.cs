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

    // The animation data of the fight moves (FightMoveDataContainer JSON).
    public static TextAsset GetFightAnimationData()
    {
        return Resources.Load<TextAsset>("Animators/FightMoveDataContainer");
    }
}
