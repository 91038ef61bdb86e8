using Common.Models.StorageModels.GridStorageItems;
using UnityEngine;
using Zadzen.Storage;

/// <summary>
/// The shop's page of one trainer or coach: name, discipline, and the price unless the gym has hired the trainer.
/// </summary>
public class ShopStaffItemInfo : MMAScreen
{
    [SerializeField]
    private UILabel trainerName;
    [SerializeField]
    private UILabel discipline;
    [SerializeField]
    private UILabel price;

    public short TrainerId { get; private set; }

    public void Init(short trainerId, bool owned)
    {
        TrainerId = trainerId;
        TrainerGRSI trainer = Storage.GetGrid<TrainerGSI>().Get(trainerId);
        trainerName.text = trainer.Name;
        discipline.text = Storage.GetGrid<DisciplineGSI>().Get(trainer.DisciplineId).Name;
        price.text = owned ? string.Empty : trainer.GetGold(trainer.Price).ToString();
    }
}
