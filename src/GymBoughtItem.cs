using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Zadzen.Storage;

/// <summary>
/// An item the gym owns (from the server's GymItemDTO) and whether a training uses it.
/// </summary>
public class GymBoughtItem
{
    public GymBoughtItem(GymItemDTO gymItemDTO)
    {
        Update(gymItemDTO);
    }

    public GymItemDTO GymItemDTO { get; private set; }

    public long BoughtID
    {
        get { return GymItemDTO.Id; }
    }

    // A running training uses the item.
    public bool InUse { get; private set; }

    // The item's storage id and its row in the item grid.
    public short ID
    {
        get { return GymItemDTO.StorageItemId; }
    }

    public string DisplayName
    {
        get { return Storage.GetGrid<ItemGSI>().Get(ID).DisplayName; }
    }

    public byte Tier
    {
        get { return Storage.GetGrid<ItemGSI>().Get(ID).Tier; }
    }

    public GymSceneItem GymSceneItem
    {
        get { return new GymSceneItem(BoughtID); }
    }

    public void Update(GymItemDTO gymItemDTO)
    {
        GymItemDTO = gymItemDTO;
    }

    public void StartTraining()
    {
        InUse = true;
    }

    // The item is in use by a running training.
    public void ProvideTraining(Assets.Scripts.Helper.TrainingHelper.TimingModel training)
    {
        if (training.trainingDto != null)
        {
            StartTraining();
        }
    }

    public void StopTraining()
    {
        InUse = false;
    }
}

/// <summary>
/// A gym item as the gym scene holds it: blocked while it is not placed in the gym.
/// </summary>
public class GymSceneItem
{
    private readonly long boughtId;

    public GymSceneItem(long boughtId)
    {
        this.boughtId = boughtId;
    }

    public bool IsBlocked()
    {
        GymType gym = Singleton<GymDesignManager>.Instance.CurrentGym;
        return gym == null || !gym.ItemsInGym.Contains(boughtId);
    }
}
