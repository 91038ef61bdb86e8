using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Assets.Scripts.UserData;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse.Interfaces;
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
    public byte ChosenGymId { get; private set; }
    public List<byte> OwnedGyms { get; private set; }
    public Dictionary<long, FighterInfo> AllFighters { get; private set; }
    public Dictionary<long, FighterInfo> OwnedFighters { get; private set; }
    public Dictionary<long, GymBoughtItem> Items { get; private set; }
    public Dictionary<short, TrainerGRSIDetailed> HiredTrainersDetailed { get; private set; }

    public Gym()
    {
        // The constructor and Reset share one starting state: gym id 0 and empty collections.
        Reset();
    }

    public void Reset()
    {
        // Reset builds new collections rather than clearing them. References taken earlier keep
        // their old contents.
        Player = new PlayerData();
        ChosenGymId = 0;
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
            // Null when the gym type grid has no row for ChosenGymId.
            return grid.Keys.Contains(ChosenGymId) ? grid.Get(ChosenGymId) : null;
        }
    }

    public void SetChosenGym(byte storageGymTypeId)
    {
        ChosenGymId = storageGymTypeId;
        // The storage id is cast directly to GymPrefabType, so the enum's values must match the
        // storage ids. The chosen gym is added to the owned gyms only once.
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
        // A known fighter keeps its FighterInfo and only its DTO is replaced, so references held
        // elsewhere see the update.
        if (AllFighters.TryGetValue(fighterDTO.Id, out fighter))
        {
            fighter.fighterSimpleDTO = fighterDTO;
        }
        else
        {
            fighter = new FighterInfo(fighterDTO);
            AllFighters.Add(fighterDTO.Id, fighter);
        }
        // Only a recruited fighter of the user's gym is owned. Any other is removed from the owned
        // fighters but stays in AllFighters.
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
        // Replaces the hired set as a whole. A trainer missing from gymTrainers is no longer
        // hired, and a repeated id keeps one entry.
        HiredTrainersDetailed.Clear();
        TrainerGSI trainerGrid = Storage.GetGrid<TrainerGSI>();
        foreach (GymTrainerDTO gymTrainer in gymTrainers)
        {
            HiredTrainersDetailed[gymTrainer.StorageTrainerId] = new TrainerGRSIDetailed(trainerGrid.Get(gymTrainer.StorageTrainerId));
        }
    }

    /// <summary>The fighters the server sent (the user's fighters, or a recruited one) join or update the gym's.</summary>
    public void RefreshFighters(IFightersResponse response)
    {
        foreach (FighterSimpleDTO fighter in response.GetFighters())
        {
            UpdateOrAddFighter(fighter, true);
        }
        // Raised once after all fighters are applied, not once per fighter.
        if (OnFighterUpdated != null) OnFighterUpdated();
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
        // Builds a new dictionary on each read, so changes to it do not reach the gym.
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

    /// <summary>Loads a fighter's additional data (and its current simple data) from the server.</summary>
    public void LoadSingleAdditionalDTO(FighterInfo fighter, System.Action onSuccess, System.Action<short> onFail = null)
    {
        CustomNetwork.Operations.OperationsRegistry.Instance.FighterAdditionalOp.SendRequest(response =>
        {
            fighter.fighterSimpleDTO = Zadzen.Operations.Types.DTOExt.ToDTO<FighterSimpleDTO>(response.Fighter);
            fighter.fighterAdditionalDTO = Zadzen.Operations.Types.DTOExt.ToDTO<FighterAdditionalDTO>(response.Additional);
            // Skills are replaced only when the server sent some; otherwise the previous list
            // stays.
            if (fighter.fighterAdditionalDTO.Skills != null)
            {
                fighter.Skills = Zadzen.Operations.Types.DTOExt.ToDTOEnumerable<Common.Operations.DataTransferObjects.RequestAndResponse.FighterSkillDTO>(fighter.fighterAdditionalDTO.Skills).ToList();
            }
            if (onSuccess != null) onSuccess();
        }, new Common.Operations.RequestAndResponse.FighterAdditionalRequest(fighter.ID), code =>
        {
            if (onFail != null) onFail(code);
        }, null);
    }

    /// <summary>Loads the additional data of those fighters that lack it; done once all have it, fail at the first error.</summary>
    public void BatchLoadAdditionals(Dictionary<long, FighterInfo> fighters, System.Action onDone, System.Action<short> onFail)
    {
        var missing = fighters.Values.Where(f => f.fighterAdditionalDTO == null).ToList();
        if (missing.Count == 0)
        {
            if (onDone != null) onDone();
            return;
        }
        // Sends one request at a time: it loads the first missing fighter, then scans again. Three
        // missing fighters take three requests before onDone runs. The first failure stops the
        // chain.
        LoadSingleAdditionalDTO(missing[0], () => BatchLoadAdditionals(fighters, onDone, onFail), onFail);
    }

    /// <summary>A fighter with its additional data, by id: the gym's own, or as the server knows it.</summary>
    public void CompleteFighterFromID(long fighterId, System.Action<FighterInfo> onDone, System.Action<short> onFail)
    {
        FighterInfo fighter;
        if (!AllFighters.TryGetValue(fighterId, out fighter))
        {
            // An unknown id gets a FighterInfo that is not added to AllFighters, so its loaded
            // data is not kept by the gym.
            fighter = new FighterInfo(new FighterSimpleDTO(fighterId, false));
        }
        if (fighter.fighterAdditionalDTO != null)
        {
            if (onDone != null) onDone(fighter);
            return;
        }
        LoadSingleAdditionalDTO(fighter, () => { if (onDone != null) onDone(fighter); }, onFail);
    }

    public FighterInfo GetOwnedFighter(long fighterId)
    {
        FighterInfo fighter;
        return OwnedFighters.TryGetValue(fighterId, out fighter) ? fighter : null;
    }

    // The opponent found for the next quick fight: nothing on the client reads it back.
    public void RefreshFightersOpponent(FighterInfo opponent)
    {
    }

    /// <summary>The highest tier among the gyms the user owns.</summary>
    public byte HighestGymTier
    {
        // Gives 0 when no gym is owned.
        get { return OwnedGyms.Select(g => Storage.GetGrid<GymTypeGSI>().Get(g).Tier).DefaultIfEmpty((byte)0).Max(); }
    }

    /// <summary>The gym's fighters were refreshed from the server.</summary>
    public delegate void FighterChanged();
    public event FighterChanged OnFighterUpdated;
}
