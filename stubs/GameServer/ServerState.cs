// Stand-in for the game's server: its in-memory state, seeded from ServerData.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        public List<QuestState> Quests = new List<QuestState>();
        public DailyRewardState DailyReward;
        public int StorageVersion;
        // Grid key (StorageKeyType) -> row id -> the row's column values.
        public Dictionary<byte, Dictionary<long, JArray>> Storage = new Dictionary<byte, Dictionary<long, JArray>>();
        public JArray News = new JArray();
        // The managers in the highscores (the user among them, by Id), with their points, gym prestige and fighters.
        public List<ManagerState> Managers = new List<ManagerState>();
        [JsonIgnore] public List<string> UploadedLogs = new List<string>();
        // The secret of the last authentication; UserInfo must name it.
        [JsonIgnore] public string Secret;

        public static ServerState Load(string path)
        {
            return JsonConvert.DeserializeObject<ServerState>(File.ReadAllText(path));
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
    }

    public class ManagerState
    {
        public long Id;
        public byte Nationality;
        public int Points;
        public int Prestige;
        public bool Friend;
        public List<RankedFighterState> Fighters = new List<RankedFighterState>();
    }

    public class RankedFighterState
    {
        public long Id;
        public byte Gender;
        public byte WeightClass;
    }

    public class GymItemState
    {
        public long Id;
        public short StorageItemId;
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
    }
}
