// Stand-in for the game's server: the highscore lists of the user and the other managers (fighters, managers by
// points, gyms by prestige), filtered as the request asks and paged, and the user's own ranks.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Photon;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public static class HighscoreHandlers
    {
        public static void Register(Dictionary<CustomOperationCode, OperationHandler> table)
        {
            table[CustomOperationCode.GetHighscores] = GetHighscores;
            table[CustomOperationCode.GetHighscoreRanks] = GetHighscoreRanks;
        }

        // A manager of the highscores: its name, gym, country, points, gym prestige, fighters and whether it is the user's friend.
        private class Entry
        {
            public string Name;
            public string GymName;
            public byte Nationality;
            public int Points;
            public int Prestige;
            public bool Friend;
            public IEnumerable<FighterState> Fighters;
        }

        private static List<Entry> Entries(ServerState state)
        {
            var entries = state.Managers.Select(m => new Entry
            {
                Name = m.Name, GymName = m.GymName, Nationality = m.Nationality, Points = m.Trophies, Prestige = m.Prestige, Fighters = m.Fighters,
                Friend = state.Friends.Any(f => f.UserId == m.Id && f.Status == (int)FriendStatusType.Accepted)
            }).ToList();
            entries.Add(new Entry
            {
                Name = state.User.Name, GymName = state.Gym.Name, Nationality = state.User.Nationality, Points = state.User.Item(UserInfo.PointsId), Prestige = state.User.Item(UserInfo.PopularityId),
                Friend = true, Fighters = state.Fighters.Where(f => f.IsRecruited)
            });
            return entries;
        }

        // A nationality's region: column 1 of its row in the Nationalities grid.
        private static byte Region(byte nationality, ServerState state)
        {
            Newtonsoft.Json.Linq.JArray row = state.Row(StorageKeyType.Nationalities, nationality);
            return row == null ? (byte)0 : (byte)row[1];
        }

        // A fighter's weight class: the row of the WeightClasses grid named as the fighter's weight's class.
        private static byte WeightClass(FighterState fighter, ServerState state)
        {
            string name = new FighterInfoDTO { Weight = fighter.Weight }.WeightClass();
            Dictionary<long, Newtonsoft.Json.Linq.JArray> grid;
            return state.Storage.TryGetValue((byte)StorageKeyType.WeightClasses, out grid) ? (byte)grid.FirstOrDefault(row => (string)row.Value[0] == name).Key : (byte)0;
        }

        private static OperationResponse GetHighscores(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<GetHighscoresRequest>();
            var managers = Entries(state).Where(m =>
                (request.Region == null || Region(m.Nationality, state) == request.Region) &&
                (request.NationalityId == null || m.Nationality == request.NationalityId) &&
                (!request.Local || m.Nationality == state.SignedIn.User.Nationality) &&
                (!request.Friends || m.Friend)).ToList();
            // Each row: a name and the score it is ranked by, the highest first.
            List<KeyValuePair<string, int>> ranked;
            switch ((HighscoreType)request.Type)
            {
                case HighscoreType.TopFighters:
                    ranked = managers.SelectMany(m => m.Fighters)
                        .Where(f => (request.Gender == null || f.Gender == request.Gender) && (request.Weight == null || WeightClass(f, state) == request.Weight))
                        .Select(f => new KeyValuePair<string, int>(f.Name, f.Rank)).ToList();
                    break;
                case HighscoreType.TopManagers:
                    ranked = managers.Select(m => new KeyValuePair<string, int>(m.Name, m.Points)).ToList();
                    break;
                case HighscoreType.TopGyms:
                    ranked = managers.Select(m => new KeyValuePair<string, int>(m.GymName, m.Prestige)).ToList();
                    break;
                default:
                    return Handlers.Error(CustomErrorCode.InvalidOperation, "No highscore type " + request.Type);
            }
            // The rows are ranked places; a page past the end of the list is its last page.
            int skip = request.Skip >= ranked.Count ? Math.Max(0, ranked.Count - request.Take) : request.Skip;
            var rows = ranked.OrderByDescending(r => r.Value).Skip(skip).Take(request.Take)
                .Select((r, i) => new HighscoreDTO(skip + 1 + i, r.Key, r.Value).ToDictionary()).ToList();
            return Handlers.Ok(new GetHighscoresResponse(rows));
        }

        // The user's rank among all managers, those of its region and those of its country, by points and by prestige.
        private static OperationResponse GetHighscoreRanks(Dictionary<byte, object> parameters, ServerState state)
        {
            List<Entry> entries = Entries(state);
            Entry me = entries.Last();
            Func<Entry, bool> region = m => Region(m.Nationality, state) == Region(me.Nationality, state);
            Func<Entry, bool> country = m => m.Nationality == me.Nationality;
            Func<Func<Entry, int>, Func<Entry, bool>, int> rank = (score, among) => 1 + entries.Count(m => among(m) && score(m) > score(me));
            return Handlers.Ok(new GetHighscoreRanksResponse(
                rank(m => m.Points, m => true), rank(m => m.Points, region), rank(m => m.Points, country),
                rank(m => m.Prestige, m => true), rank(m => m.Prestige, region), rank(m => m.Prestige, country)));
        }
    }
}
