/// <summary>
/// The data of one row of the trainer shop: the trainer, whether a quest navigation points at it and whether it is free.
/// </summary>
public class ShopTrainerElementData
{
    public ShopTrainerElementData(short trainerId, bool showNavigation, bool isFree)
    {
        TrainerID = trainerId;
        ShowNavigation = showNavigation;
        IsFree = isFree;
    }

    public short TrainerID { get; private set; }
    public bool ShowNavigation { get; private set; }
    public bool IsFree { get; private set; }
}
