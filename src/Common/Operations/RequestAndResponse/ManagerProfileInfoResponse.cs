/*
 * Returns a manager's profile: names, trophies and their maximum, cash, prestige, member and
 * fighter counts, nationality and gym type. The constructor copies each argument into its
 * property, and none is marked optional.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ManagerProfileInfoResponse : BaseResponse
    {
        public ManagerProfileInfoResponse()
        {
        }

        /// <summary>
        /// Six int parameters run in a row, so a swapped pair still compiles; keep the order
        /// trophies, maxTrophies, cash, prestige, members, fighters.
        /// </summary>
        public ManagerProfileInfoResponse(string managerName, string gymName, int trophies, int maxTrophies, int cash, int prestige, int members, int fighters, byte nationality, byte gymType)
        {
            ManagerName = managerName;
            GymName = gymName;
            Trophies = trophies;
            MaxTrophies = maxTrophies;
            Cash = cash;
            Prestige = prestige;
            Members = members;
            Fighters = fighters;
            Nationality = nationality;
            GymType = gymType;
        }

        [DataMember(Code = 69)]
        public string ManagerName { get; private set; }

        [DataMember(Code = 83)]
        public string GymName { get; private set; }

        [DataMember(Code = 5)]
        public int Trophies { get; private set; }

        [DataMember(Code = 4)]
        public int MaxTrophies { get; private set; }

        [DataMember(Code = 7)]
        public int Cash { get; private set; }

        [DataMember(Code = 6)]
        public int Prestige { get; private set; }

        [DataMember(Code = 72)]
        public int Members { get; private set; }

        /// <summary>
        /// Fighters is a count here under code 140, while other responses use 140 for a list of
        /// fighter dictionaries.
        /// </summary>
        [DataMember(Code = 140)]
        public int Fighters { get; private set; }

        [DataMember(Code = 134)]
        public byte Nationality { get; private set; }

        [DataMember(Code = 85)]
        public byte GymType { get; private set; }
    }
}
