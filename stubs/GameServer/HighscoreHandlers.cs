// Stand-in for the game's server: the highscore lists (fighters by rating, managers by points, gyms by prestige) of
// its managers, filtered as the request asks and paged, and the user's own ranks.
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

        private static byte Nationality(ManagerState manager, ServerState state)
        {
            return manager.Id == state.User.Id ? state.User.Nationality : manager.Nationality;
        }

        // A nationality's region: column 1 of its row in the Nationalities grid.
        private static byte Region(byte nationality, ServerState state)
        {
            Dictionary<long, Newtonsoft.Json.Linq.JArray> grid;
            Newtonsoft.Json.Linq.JArray row;
            return state.Storage.TryGetValue((byte)StorageKeyType.Nationalities, out grid) && grid.TryGetValue(nationality, out row) ? (byte)row[1] : (byte)0;
        }

        // The managers the request's region, nationality, local (the user's country) and friends choices leave.
        private static IEnumerable<ManagerState> Managers(GetHighscoresRequest request, ServerState state)
        {
            return state.Managers.Where(m =>
                (request.Region == null || Region(Nationality(m, state), state) == request.Region) &&
                (request.NationalityId == null || Nationality(m, state) == request.NationalityId) &&
                (!request.Local || Nationality(m, state) == state.User.Nationality) &&
                (!request.Friends || m.Friend || m.Id == state.User.Id));
        }

        private static OperationResponse GetHighscores(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<GetHighscoresRequest>();
            IEnumerable<ManagerState> managers = Managers(request, state);
            int count;
            switch ((HighscoreType)request.Type)
            {
                case HighscoreType.TopFighters:
                    count = managers.SelectMany(m => m.Fighters)
                        .Count(f => (request.Gender == null || f.Gender == request.Gender) && (request.Weight == null || f.WeightClass == request.Weight));
                    break;
                case HighscoreType.TopManagers:
                case HighscoreType.TopGyms:
                    count = managers.Count();
                    break;
                default:
                    return Handlers.Error(CustomErrorCode.InvalidOperation, "No highscore type " + request.Type);
            }
            // A page past the end of the list is its last page.
            int skip = request.Skip >= count ? Math.Max(0, count - request.Take) : request.Skip;
            int take = Math.Min(request.Take, count - skip);
            var rows = Enumerable.Range(skip + 1, Math.Max(0, take)).Select(rank => new HighscoreDTO(rank).ToDictionary()).ToList();
            return Handlers.Ok(new GetHighscoresResponse(rows));
        }

        // The user's rank among all managers, those of its region and those of its country, by points and by prestige.
        private static OperationResponse GetHighscoreRanks(Dictionary<byte, object> parameters, ServerState state)
        {
            ManagerState me = state.Managers.FirstOrDefault(m => m.Id == state.User.Id);
            if (me == null)
            {
                return Handlers.Error(CustomErrorCode.OperationFailed, "The user has no highscore");
            }
            byte nationality = state.User.Nationality;
            Func<ManagerState, bool> region = m => Region(Nationality(m, state), state) == Region(nationality, state);
            Func<ManagerState, bool> country = m => Nationality(m, state) == nationality;
            Func<Func<ManagerState, int>, Func<ManagerState, bool>, int> rank = (score, among) => 1 + state.Managers.Count(m => among(m) && score(m) > score(me));
            return Handlers.Ok(new GetHighscoreRanksResponse(
                rank(m => m.Points, m => true), rank(m => m.Points, region), rank(m => m.Points, country),
                rank(m => m.Prestige, m => true), rank(m => m.Prestige, region), rank(m => m.Prestige, country)));
        }
    }
}
