using UnityEngine;

/// <summary>
/// The gym scene: the gym shown, its camera and light, and the gym's items placed in it.
/// </summary>
public class GymDesignManager : Singleton<GymDesignManager>
{
    /// <summary>The gym scene's camera rig and its light.</summary>
    public class GymCameraManager : MonoBehaviour
    {
        public Light GymLight;
    }

    public GymType CurrentGym { get; set; }

    public GymCameraManager CameraManager;

    public bool DesignPhaseActive { get; private set; }

    public void SpawnAllGymItems()
    {
        CurrentGym.ItemsInGym.Clear();
        foreach (GymBoughtItem item in Singleton<GymManager>.Instance.Gym.Items.Values)
        {
            GameObject prefab = Resources.Load<GameObject>("Gyms/Items/" + item.GymItemDTO.StorageItemId);
            Instantiate(prefab, CurrentGym.transform).name = "GymItem_" + item.BoughtID;
            CurrentGym.ItemsInGym.Add(item.BoughtID);
        }
        CurrentGym.UpdateItemsShadowSystem(Singleton<GameManager>.Instance.UseDynamicShadowsOnGym());
        Singleton<GameManager>.Instance.SetLightShadowType(CameraManager.GymLight);
    }

    public void StopDesign()
    {
        DesignPhaseActive = false;
    }
}
