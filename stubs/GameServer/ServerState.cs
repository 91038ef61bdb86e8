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
        public int StorageVersion;
        public Dictionary<long, Dictionary<long, JArray>> Storage = new Dictionary<long, Dictionary<long, JArray>>();
        public JArray News = new JArray();
        [JsonIgnore] public List<string> UploadedLogs = new List<string>();

        public static ServerState Load(string path)
        {
            return JsonConvert.DeserializeObject<ServerState>(File.ReadAllText(path));
        }

        /// <summary>The storage grids as the SyncStorageResponse's Updated: grid key → (row id → row values).</summary>
        public Dictionary<long, object> StorageGrids()
        {
            return Storage.ToDictionary(grid => grid.Key, grid => (object)grid.Value.ToDictionary(row => row.Key, row => ToValue(row.Value)));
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
        public int Level;
        public int Experience;
        public int Gold;
        public int Points;
    }

    public class GymState
    {
        public string Name;
        public int CurrentGymType;
        public List<int> OwnedGymTypes = new List<int>();
        public int Prestige;
    }

    public class FighterState
    {
        public long Id;
        public string FirstName;
        public string LastName;
        public string NickName;
        public int Level;
        public int WeightClass;
        public int Nationality;
        public int Wins;
        public int Losses;
        public int Draws;
    }
}
