using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Assets.Scripts.UserData;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Zadzen.Storage;

/// <summary>
/// The player's gym as the server sent it: the gym chosen and owned, fighters, items and hired trainers.
/// </summary>
public class Gym
{
    public class GymData
    {
        public string Name;
        public byte Tier;
        public string Description;
        public short MembersLimit;
        public short PersonnelLimit;
        public short SpaceLimit;
        public string Location;
        public int GoldUpkeep;
        public List<int> LastSelectedFighters = new List<int>();
        public GymPrefabType CurrentGymType;
    }

    public class PlayerData
    {
        public GymData GymData = new GymData();
    }

    public PlayerData Player { get; private set; }
    public byte ChossenGymId { get; private set; }
    public List<byte> OwnedGyms { get; private set; }
    public Dictionary<long, FighterInfo> AllFighters { get; private set; }
    public Dictionary<long, FighterInfo> OwnedFighters { get; private set; }
    public Dictionary<long, GymBoughtItem> Items { get; private set; }
    public Dictionary<short, TrainerGRSIDetailed> HiredTrainersDetailed { get; private set; }

    public Gym()
    {
        Reset();
    }

    public void Reset()
    {
        Player = new PlayerData();
        ChossenGymId = 0;
        OwnedGyms = new List<byte>();
        AllFighters = new Dictionary<long, FighterInfo>();
        OwnedFighters = new Dictionary<long, FighterInfo>();
        Items = new Dictionary<long, GymBoughtItem>();
        HiredTrainersDetailed = new Dictionary<short, TrainerGRSIDetailed>();
    }

    public GymTypeGRSI CurrentGymTypeGRSI
    {
        get
        {
            GymTypeGSI grid = Storage.GetGrid<GymTypeGSI>();
            return grid.Keys.Contains(ChossenGymId) ? grid.Get(ChossenGymId) : null;
        }
    }

    public void SetChosenGym(byte storageGymTypeId)
    {
        ChossenGymId = storageGymTypeId;
        Player.GymData.CurrentGymType = (GymPrefabType)storageGymTypeId;
        if (!OwnedGyms.Contains(storageGymTypeId))
        {
            OwnedGyms.Add(storageGymTypeId);
        }
    }

    /// <summary>A fighter of the user's gym; the recruited ones are the user's own.</summary>
    public void UpdateOrAddFighter(FighterSimpleDTO fighterDTO, bool ofUserGym)
    {
        FighterInfo fighter;
        if (AllFighters.TryGetValue(fighterDTO.Id, out fighter))
        {
            fighter.fighterSimpleDTO = fighterDTO;
        }
        else
        {
            fighter = new FighterInfo(fighterDTO);
            AllFighters.Add(fighterDTO.Id, fighter);
        }
        if (ofUserGym && fighterDTO.IsRecruited)
        {
            OwnedFighters[fighterDTO.Id] = fighter;
        }
        else
        {
            OwnedFighters.Remove(fighterDTO.Id);
        }
    }

    public void UpdateOrAddItem(GymItemDTO gymItemDTO)
    {
        GymBoughtItem item;
        if (Items.TryGetValue(gymItemDTO.Id, out item))
        {
            item.Update(gymItemDTO);
        }
        else
        {
            Items.Add(gymItemDTO.Id, new GymBoughtItem(gymItemDTO));
        }
    }

    public void UpdateTrainers(IEnumerable<GymTrainerDTO> gymTrainers)
    {
        HiredTrainersDetailed.Clear();
        TrainerGSI trainerGrid = Storage.GetGrid<TrainerGSI>();
        foreach (GymTrainerDTO gymTrainer in gymTrainers)
        {
            HiredTrainersDetailed[gymTrainer.StorageTrainerId] = new TrainerGRSIDetailed(trainerGrid.Get(gymTrainer.StorageTrainerId));
        }
    }

    /// <summary>A fighter's skills changed (the server's answer to a finished training).</summary>
    public event System.Action<FighterSkillFullDTO> OnChangedSkills;

    public void ChangedSkills(FighterSkillFullDTO skills)
    {
        if (OnChangedSkills != null) OnChangedSkills(skills);
    }

    /// <summary>The trainers the gym has hired, by storage id.</summary>
    public Dictionary<short, TrainerGRSI> HiredTrainers
    {
        get { return HiredTrainersDetailed.ToDictionary(t => t.Key, t => t.Value.trainerGRSI); }
    }

    /// <summary>The trainers of the trainer grid that the gym has not hired.</summary>
    public Dictionary<short, TrainerGRSI> AvailableTrainers
    {
        get { return Storage.GetGrid<TrainerGSI>().Values.Where(t => !HiredTrainersDetailed.ContainsKey(t.Key)).ToDictionary(t => t.Key, t => t.Value); }
    }

    public GymBoughtItem GetBoughtItem(long boughtId)
    {
        GymBoughtItem item;
        return Items.TryGetValue(boughtId, out item) ? item : null;
    }
}
