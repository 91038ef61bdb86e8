using Common.Operations.DataTransferObjects;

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

    public bool IsTraining { get; private set; }

    public void Update(GymItemDTO gymItemDTO)
    {
        GymItemDTO = gymItemDTO;
    }

    public void StartTraining()
    {
        IsTraining = true;
    }
}
