// Stand-in for the game's server: its in-memory state, seeded from ServerData.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Operations.DataTransferObjects;
using Common.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    public class ServerState
    {
        public bool Maintenance;
        public int MaintenanceEstimateTime;
        public UserState User;
        public GymState Gym;
        public List<FighterState> Fighters = new List<FighterState>();
        public List<GymItemState> GymItems = new List<GymItemState>();
        public List<short> Trainers = new List<short>();
        public List<TrainingState> Trainings = new List<TrainingState>();
        public List<long> RestingFighters = new List<long>();
        // When a resting fighter's rest ends (fighter id -> time); a rest not listed lasts until it is completed.
        public Dictionary<long, int> RestsEnd = new Dictionary<long, int>();
        public List<QuestState> Quests = new List<QuestState>();
        // What the server pays for a gym item sold back: storage item id -> gold.
        public Dictionary<short, int> ItemSellPrices = new Dictionary<short, int>();
        public DailyRewardState DailyReward;
        public int StorageVersion;
        // Grid key (StorageKeyType) -> row id -> the row's column values.
        public Dictionary<byte, Dictionary<long, JArray>> Storage = new Dictionary<byte, Dictionary<long, JArray>>();
        public JArray News = new JArray();
        // Fights: campaign fighters, the user's friends (among the Managers), fights fought.
        public List<FighterState> CampaignFighters = new List<FighterState>();
        public List<FriendState> Friends = new List<FriendState>();
        public List<FightState> Fights = new List<FightState>();
        // The opponent last found for each of the user's fighters.
        [JsonIgnore] public Dictionary<long, long> FoundOpponents = new Dictionary<long, long>();
        [JsonIgnore] public List<string> UploadedLogs = new List<string>();
        // The secret of the last authentication; UserInfo must name it.
        [JsonIgnore] public string Secret;
        // Other managers (profiles, gym visits, friend requests, accounts a sign-in may belong to); their fighters
        // fill a tournament's free places (AdminTournament AutoFill).
        public List<ManagerState> Managers = new List<ManagerState>();
        // The account the last authentication signed in: the user's, or another manager's.
        [JsonIgnore] public long SignedInId;

        /// <summary>The signed-in account's own data (the user's before any sign-in).</summary>
        public AccountData SignedIn
        {
            get { return Account(SignedInId) ?? Account(User.Id); }
        }

        /// <summary>An account's own data: the user's, or another manager's; null if there is no such account.</summary>
        public AccountData Account(long id)
        {
            ManagerState manager = Managers.FirstOrDefault(m => m.Id == id);
            if (manager != null)
            {
                return manager.Account();
            }
            return id != User.Id ? null : new AccountData { User = User, Gym = Gym, Fighters = Fighters, GymItems = GymItems,
                Trainers = Trainers, Trainings = Trainings, RestingFighters = RestingFighters, Quests = Quests, DailyReward = DailyReward };
        }

        /// <summary>The account (the user or another manager) a sign-in id belongs to; 0 if none.</summary>
        public long AccountOf(string loginId)
        {
            if (loginId == User.DeviceId || User.Logins.Contains(loginId))
            {
                return User.Id;
            }
            ManagerState manager = Managers.FirstOrDefault(m => m.Logins.Contains(loginId));
            return manager == null ? 0 : manager.Id;
        }

        /// <summary>A sign-in joins an account, leaving the one it belonged to.</summary>
        public void Link(string loginId, long accountId)
        {
            User.Logins.Remove(loginId);
            Managers.ForEach(m => m.Logins.Remove(loginId));
            if (User.DeviceId == loginId)
            {
                User.DeviceId = "";
            }
            (accountId == User.Id ? User.Logins : Managers.First(m => m.Id == accountId).Logins).Add(loginId);
        }
        public List<TournamentState> Tournaments = new List<TournamentState>();
        // Seconds from a full tournament to its first stage, and between its stages.
        public int TournamentStartDelay = 600;
        public int TournamentStagePeriod = 3600;
        // Placement (1 = winner) -> the countable items (id, count) a Small tournament gives; Large and Grand give twice and thrice.
        public Dictionary<short, int[][]> TournamentRewards = new Dictionary<short, int[][]>();
        // Sends an event (code, parameters) to the connected user; set by the GameServer.
        [JsonIgnore] public Action<byte, Dictionary<byte, object>> PushEvent = (code, parameters) => { };

        public static ServerState Load(string path)
        {
            return JsonConvert.DeserializeObject<ServerState>(File.ReadAllText(path));
        }

        /// <summary>A storage grid's row; null if the grid or the row is missing.</summary>
        public JArray Row(StorageKeyType grid, long id)
        {
            Dictionary<long, JArray> rows;
            JArray row;
            return Storage.TryGetValue((byte)grid, out rows) && rows.TryGetValue(id, out row) ? row : null;
        }

        /// <summary>The storage grids as the SyncStorageResponse's Updated: storage key (grid key, row id) → row values.</summary>
        public Dictionary<long, object> StorageGrids()
        {
            return Storage.SelectMany(grid => grid.Value.Select(row => new KeyValuePair<long, object>(Zadzen.Storage.Storage.StorageKey(grid.Key, row.Key), ToValue(row.Value))))
                .ToDictionary(row => row.Key, row => row.Value);
        }

        /// <summary>A JSON value as the wire format carries it: int/long, double, bool, string, object[].</summary>
        public static object ToValue(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Integer:
                    long number = token.Value<long>();
                    return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
                case JTokenType.Float: return token.Value<double>();
                case JTokenType.Boolean: return token.Value<bool>();
                case JTokenType.String: return token.Value<string>();
                case JTokenType.Array: return token.Select(ToValue).ToArray();
                case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => long.Parse(p.Name), p => ToValue(p.Value));
                case JTokenType.Null: return null;
            }
            throw new NotSupportedException("ServerData.json: no wire type for " + token.Type);
        }
    }

    public class UserState
    {
        public long Id;
        public string DeviceId;
        public string Name;
        public byte Nationality;
        // The client's own data (ClientData[0]: the tutorial step reached).
        public byte[] ClientData;
        // Sign-in ids (Facebook, game service, other devices) that also belong to this user.
        public List<string> Logins = new List<string>();
        // Common.Enums.UserAuthorizationLevel: 0 Normal ... 3 Developer.
        public byte AuthorizationLevel;
        // Countable item id (currency) -> count.
        public Dictionary<short, int> Items = new Dictionary<short, int>();
        // When the server last counted the gold stash; the client adds what members bring in since.
        public int StashRegeneratedAt;
        // The most points the user ever had.
        public int MaxTrophies;

        public int Item(short id)
        {
            int count;
            Items.TryGetValue(id, out count);
            return count;
        }

        public void Add(short id, int count)
        {
            Items[id] = Item(id) + count;
            if (id == UserInfo.PointsId) MaxTrophies = Math.Max(MaxTrophies, Item(id));
        }

        /// <summary>A countable item as the client gets it: the gold stash with the time it was last counted.</summary>
        public CountableItemDTO ToDTO(short id)
        {
            return new CountableItemDTO(id, Item(id), id == UserInfo.GoldStashId ? StashRegeneratedAt : (int?)null);
        }

        /// <summary>Takes the price from the items; false, taking nothing, when one falls short.</summary>
        public bool Pay(IEnumerable<ItemIdCount> price)
        {
            if (price.Any(p => Item(p.ItemId) < p.Count))
            {
                return false;
            }
            foreach (ItemIdCount p in price)
            {
                Add(p.ItemId, -p.Count);
            }
            return true;
        }
    }

    public class GymState
    {
        public string Name;
        public int CurrentGymType;
        public List<int> OwnedGymTypes = new List<int>();
    }

    public class FighterState
    {
        public long Id;
        public bool IsRecruited;
        public string Name;
        public Dictionary<byte, short> Skills = new Dictionary<byte, short>();
        // Fights: the person (Name: first and last), fight stats, record and trophies, tactics (discipline -> value).
        public int Age;
        public int Weight;
        public int Height;
        public int MaxHealth = 100;
        public int MaxEnergy = 100;
        public string Association;
        public int Wins;
        public int Losses;
        public int Draws;
        public int KOWins;
        public int PointsWins;
        public int SubmissionWins;
        public int Rank;
        public byte CampaignTier;
        public Dictionary<byte, byte> Tactics = new Dictionary<byte, byte>();
        // Highscores: the fighter's gender group (1 men, 2 women).
        public byte Gender = 1;
    }

    public class FriendState
    {
        // A manager's id; Status: FriendStatusType.
        public long UserId;
        public int Status;
    }

    public class FightState
    {
        public long Id;
        public long RedId;
        public long BlueId;
        public byte Type;
        public byte WinTypeId;
        public byte Result;
        public int Date;
        // The whole fight (FightDTO parameters) and its rewards, kept for FightData.
        [JsonIgnore] public Dictionary<byte, object> Fight;
        [JsonIgnore] public List<KeyValuePair<short, int>> Rewards = new List<KeyValuePair<short, int>>();
    }

    public class GymItemState
    {
        public long Id;
        public short StorageItemId;
        public bool Placed;
    }

    public class TrainingState
    {
        public long FighterId;
        public byte StorageTrainingId;
        public long GymItemId;
        public short StorageTrainerId;
        public int Created;
    }

    public class QuestState
    {
        public short StorageQuestId;
        public byte QuestStatus;
        public int Progress;
        public int CompletedAt;
    }

    public class DailyRewardState
    {
        public byte Day;
        public int NextRewardTime;
        // Today's reward: item id -> count.
        public Dictionary<short, int> Reward = new Dictionary<short, int>();
    }

    public class ManagerState
    {
        public long Id;
        public string Name;
        public string GymName;
        public List<FighterState> Fighters = new List<FighterState>();
        public byte Nationality;
        public byte GymType;
        public int Trophies;
        public int MaxTrophies;
        public int Cash;
        public int Prestige;
        public int Members;
        public List<GymItemState> GymItems = new List<GymItemState>();
        // Sign-in ids that belong to this manager's account.
        public List<string> Logins = new List<string>();
        [JsonIgnore] private AccountData account;

        /// <summary>The manager's own data when signed in: made from its profile at the first ask (the stash counted from then).</summary>
        public AccountData Account()
        {
            return account ?? (account = new AccountData
            {
                User = new UserState { Id = Id, Name = Name, Nationality = Nationality, MaxTrophies = MaxTrophies, StashRegeneratedAt = Handlers.Now(),
                    Items = { { UserInfo.PointsId, Trophies }, { UserInfo.GoldId, Cash }, { UserInfo.MembersId, Members }, { UserInfo.PopularityId, Prestige } } },
                Gym = new GymState { Name = GymName, CurrentGymType = GymType, OwnedGymTypes = { GymType } },
                Fighters = Fighters, GymItems = GymItems
            });
        }
    }

    /// <summary>What an account owns: the user, gym, fighters and gym items, trainers, trainings, resting fighters, quests, daily reward.</summary>
    public class AccountData
    {
        public UserState User;
        public GymState Gym;
        public List<FighterState> Fighters;
        public List<GymItemState> GymItems;
        public List<short> Trainers = new List<short>();
        public List<TrainingState> Trainings = new List<TrainingState>();
        public List<long> RestingFighters = new List<long>();
        public List<QuestState> Quests = new List<QuestState>();
        public DailyRewardState DailyReward;
    }

    public class TournamentState
    {
        public long Id;
        public byte State;
        public byte Type;
        public byte Tier;
        public short CurrentStage;
        public int? NextStagePeriod;
        public short TotalStages;
        public long? Winner;
        public int Created;
        public int Changed;
        public List<BracketState> Brackets = new List<BracketState>();
        public List<TeamState> Teams = new List<TeamState>();
    }

    public class BracketState
    {
        public long Id;
        public short Stage;
        public int Seed;
        public byte TotalRounds;
        public long? FirstFighterId, SecondFighterId;
        public long? FirstManagerId, SecondManagerId;
        public string FirstFighterName, SecondFighterName;
        public string FirstManagerGymName, SecondManagerGymName;
        public long? WinnerFighterId, WinnerManagerId;
        // The bracket's fights (Fights), in order.
        public List<long> FightIds = new List<long>();
        public int Created;
        public int Changed;
        public int? Finished;

        /// <summary>Seats a fighter in the bracket's first or second place.</summary>
        public void Seat(bool first, long? fighterId, string fighterName, long? managerId, string gymName)
        {
            if (first)
            {
                FirstFighterId = fighterId;
                FirstFighterName = fighterName;
                FirstManagerId = managerId;
                FirstManagerGymName = gymName;
            }
            else
            {
                SecondFighterId = fighterId;
                SecondFighterName = fighterName;
                SecondManagerId = managerId;
                SecondManagerGymName = gymName;
            }
        }
    }

    /// <summary>A manager's entry in a tournament: its fighters and how far they came.</summary>
    public class TeamState
    {
        public long ManagerId;
        public long[] FighterIds;
        public short Placement;
        public short PlacementStage;
        public bool IsEliminated;
        public bool HasClaimedRewards;
    }
}
