// Stand-in for the game's server: fights. Opponents are found among other managers' fighters (Managers); a fight is computed
// step by step from the two fighters' data and the moves of the storage grids (SituationGSI, MoveGSI), judged per
// round, and kept with its rewards so that FightData answers it again by id.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Newtonsoft.Json.Linq;
using Photon;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public static class FightHandlers
    {
        // SituationChange* columns: 33 keeps the situation.
        private const byte SameSituation = 33;
        private const byte StartSituation = 1;
        private const int Judges = 3;
        private const int MaxRounds = 3;

        public static void Register(Dictionary<CustomOperationCode, OperationHandler> table)
        {
            table[CustomOperationCode.GetFighterOpponent] = (p, s) => FindOpponent(p.ToDTO<GetFighterOpponentRequest>(), s, false);
            table[CustomOperationCode.NextFighterOpponent] = (p, s) => FindOpponent(p.ToDTO<NextFighterOpponentRequest>(), s, true);
            table[CustomOperationCode.FighterAdditional] = FighterAdditional;
            table[CustomOperationCode.Fight] = Fight;
            table[CustomOperationCode.CampaignFight] = CampaignFight;
            table[CustomOperationCode.FightData] = FightData;
            table[CustomOperationCode.FightHistory] = FightHistory;
            table[CustomOperationCode.Friends] = (p, s) => Handlers.Ok(new FriendsResponse(s.Friends.Join(s.Managers, f => f.UserId, m => m.Id, (f, m) =>
                new FriendRelationDTO(new UserSimpleDTO(m.Id, First(m.Name), Last(m.Name)), (FriendStatusType)f.Status))));
            table[CustomOperationCode.FriendsFighters] = FriendsFighters;
        }

        public static FighterSimpleDTO ToDTO(FighterState f)
        {
            return new FighterSimpleDTO(f.Id, f.IsRecruited)
            {
                Info = new FighterInfoDTO { FirstName = First(f.Name), LastName = Last(f.Name), Age = f.Age, Weight = f.Weight, Height = f.Height }.ToDictionary(),
                MaxHealth = f.MaxHealth, MaxEnergy = f.MaxEnergy, Skills = SkillPoints(f), Association = f.Association,
                WinsCount = f.Wins, LossesCount = f.Losses, DrawsCount = f.Draws,
                KOWinsCount = f.KOWins, PointsWinsCount = f.PointsWins, SubmissionsWinsCount = f.SubmissionWins
            };
        }

        private static string First(string name)
        {
            return (name ?? "").Split(' ')[0];
        }

        private static string Last(string name)
        {
            return (name ?? "").Substring(First(name).Length).Trim();
        }

        internal static int SkillPoints(FighterState f)
        {
            return f.Skills.Values.Sum(points => points);
        }

        internal static FighterState Fighter(ServerState state, long id)
        {
            return state.Fighters.Concat(state.CampaignFighters).Concat(state.Managers.SelectMany(m => m.Fighters)).FirstOrDefault(f => f.Id == id);
        }

        // The manager who owns a fighter (null: the user, or a campaign fighter).
        private static ManagerState Owner(ServerState state, long fighterId)
        {
            return state.Managers.FirstOrDefault(m => m.Fighters.Any(f => f.Id == fighterId));
        }

        private static FighterState OwnFighter(ServerState state, long id)
        {
            return state.SignedIn.Fighters.FirstOrDefault(f => f.Id == id && f.IsRecruited);
        }

        internal static IEnumerable<ItemIdCount> Items(JToken column)
        {
            return column == null || column.Type != JTokenType.String ? new ItemIdCount[0]
                : ((string)column).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(i => new ItemIdCount(i));
        }

        // Quick fight: the other managers' fighter closest in skills (Restricted: within 5 kg), not the one found last;
        // the next one costs the QuickFight grid's NextOpponentPrice.
        private static OperationResponse FindOpponent(GetFighterOpponentRequest request, ServerState state, bool next)
        {
            var code = next ? CustomErrorCode.NextFighterOpponentFailed : CustomErrorCode.GetFighterOpponentFailed;
            var fighter = OwnFighter(state, request.FighterId);
            if (fighter == null)
            {
                return Handlers.Error(code, "No fighter " + request.FighterId);
            }
            if (next)
            {
                if (!state.SignedIn.User.Pay(Items(state.Storage[(byte)StorageKeyType.QuickFight].Values.First()[1]).ToList()))
                {
                    return Handlers.Error(code, "Not enough to pay for the next opponent");
                }
            }
            long last;
            state.FoundOpponents.TryGetValue(fighter.Id, out last);
            var opponent = state.Managers.SelectMany(m => m.Fighters)
                .Where(f => f.Id != last)
                .Where(f => request.WeightMode != 1 || Math.Abs(f.Weight - fighter.Weight) <= 5)
                .OrderBy(f => Math.Abs(SkillPoints(f) - SkillPoints(fighter))).FirstOrDefault();
            if (opponent == null)
            {
                return Handlers.Error(code, "No opponent for " + fighter.Id);
            }
            state.FoundOpponents[fighter.Id] = opponent.Id;
            return Handlers.Ok(next ? new NextFighterOpponentResponse(ToDTO(opponent)) : new GetFighterOpponentResponse(ToDTO(opponent)));
        }

        private static OperationResponse FighterAdditional(Dictionary<byte, object> parameters, ServerState state)
        {
            var fighter = Fighter(state, parameters.ToDTO<FighterAdditionalRequest>().FighterId);
            if (fighter == null)
            {
                return Handlers.Error(CustomErrorCode.FighterAdditionalFailed, "No fighter");
            }
            var tactics = fighter.Tactics.ToDictionary(t => t.Key, t => (object)t.Value);
            var additional = new FighterAdditionalDTO(fighter.Id, tactics)
            {
                Skills = fighter.Skills.Select(k => new Common.Operations.DataTransferObjects.RequestAndResponse.FighterSkillDTO(k.Key, k.Value)).ToDictionaryList()
            };
            return Handlers.Ok(new FighterAdditionalResponse(ToDTO(fighter), additional));
        }

        private static OperationResponse FriendsFighters(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<FriendsFightersRequest>();
            var friends = state.Friends.Where(f => f.Status == (int)FriendStatusType.Accepted).Select(f => f.UserId);
            var users = request.UserIds == null ? friends : request.UserIds.Intersect(friends);
            return Handlers.Ok(new FriendsFightersResponse(state.Managers.Where(m => users.Contains(m.Id)).SelectMany(m => m.Fighters).Select(ToDTO)));
        }

        // The fighter's fights, newest first, Skip/Take paged.
        private static OperationResponse FightHistory(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<FightHistoryRequest>();
            var fights = state.Fights.Where(f => f.RedId == request.FighterId || f.BlueId == request.FighterId)
                .OrderByDescending(f => f.Date).ThenByDescending(f => f.Id).Skip(request.Skip).Take(request.Take);
            return Handlers.Ok(new FightHistoryResponse(fights.Select(f =>
            {
                FighterState red = Fighter(state, f.RedId), blue = Fighter(state, f.BlueId);
                var owner = Owner(state, f.RedId == request.FighterId ? f.BlueId : f.RedId);
                var manager = owner == null ? null : owner.Name;
                return new FightHistoryDTO(f.Id, f.RedId, f.BlueId, f.WinTypeId, (FightResult)f.Result, f.Date, f.Type,
                    Name(red), Name(blue), manager, f.Fight != null);
            })));
        }

        private static string Name(FighterState f)
        {
            return f == null ? "" : f.Name;
        }

        private static OperationResponse FightData(Dictionary<byte, object> parameters, ServerState state)
        {
            var fight = state.Fights.FirstOrDefault(f => f.Id == parameters.ToDTO<FightDataRequest>().FightId);
            if (fight == null || fight.Fight == null)
            {
                return Handlers.Error(CustomErrorCode.FightFailed, "No fight data");
            }
            return Handlers.Ok(new FightResponse(fight.Fight.ToDTO<FightDTO>(), fight.Rewards.Select(r => new CountableItemDTO(r.Key, r.Value)), 0));
        }

        // A quick or friendly fight: difficulty 1 is friendly (no trophies), the QuickFight grid row of the difficulty
        // gives the winner's reward (half of it, rounded down, for a loss or a draw).
        private static OperationResponse Fight(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<FightRequest>();
            FighterState red = OwnFighter(state, request.FighterId), blue = Fighter(state, request.OpponentId);
            var row = state.Row(StorageKeyType.QuickFight, request.DificultyId);
            if (red == null || blue == null || Owner(state, blue.Id) == null || row == null)
            {
                return Handlers.Error(CustomErrorCode.FightFailed, "Bad fighters or difficulty");
            }
            var fight = Compute(state, red, blue, FightType.QuickFight, Items(row[2]));
            int rank = 0;
            if (request.DificultyId > 1 && request.WeightMode == 1)
            {
                // Trophies (weight-class fights): 10, plus a tenth of the rank gap the fighter overcame, at least 1.
                int gain = Math.Max(1, 10 + (blue.Rank - red.Rank) / 10), loss = Math.Max(1, 10 + (red.Rank - blue.Rank) / 10);
                rank = fight.Result == (byte)FightResult.RedWinner ? gain : fight.Result == (byte)FightResult.BlueWinner ? -loss : 0;
                red.Rank += rank;
                blue.Rank -= rank;
            }
            state.FoundOpponents.Remove(red.Id);
            return Handlers.Ok(new FightResponse(fight.Fight.ToDTO<FightDTO>(), fight.Rewards.Select(r => new CountableItemDTO(r.Key, r.Value)), rank));
        }

        // A campaign fight against a campaign fighter; its CampaignTiers grid row gives the reward.
        private static OperationResponse CampaignFight(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<CampaignFightRequest>();
            FighterState red = OwnFighter(state, request.FighterId), blue = request.OpponentId.HasValue ? Fighter(state, request.OpponentId.Value) : null;
            if (red == null || blue == null || blue.CampaignTier == 0)
            {
                return Handlers.Error(CustomErrorCode.CampaignFightFailed, "Bad fighters");
            }
            var row = state.Row(StorageKeyType.CampaignTiers, blue.CampaignTier);
            var fight = Compute(state, red, blue, FightType.Campaign, row == null ? new ItemIdCount[0] : Items(row[1]));
            return Handlers.Ok(new CampaignFightResponse(fight.Fight.ToDTO<FightDTO>(), fight.Rewards.Select(r => new CountableItemDTO(r.Key, r.Value))));
        }

        internal static FightState Compute(ServerState state, FighterState red, FighterState blue, FightType type, IEnumerable<ItemIdCount> winReward)
        {
            long id = state.Fights.Select(f => f.Id).DefaultIfEmpty(9000).Max() + 1;
            var fight = new FightState { Id = id, RedId = red.Id, BlueId = blue.Id, Type = (byte)type, Date = Handlers.Now() };
            var rounds = Simulate(state, id, red, blue, fight);
            fight.Fight = new FightDTO(id, red.Id, blue.Id, fight.WinTypeId, (FightResult)fight.Result, fight.Date, rounds).ToDictionary();

            bool won = fight.Result == (byte)FightResult.RedWinner;
            foreach (var item in winReward)
            {
                int count = won ? item.Count : item.Count / 2;
                state.SignedIn.User.Add(item.ItemId, count);
                fight.Rewards.Add(new KeyValuePair<short, int>(item.ItemId, count));
            }
            Record(red, fight.Result == (byte)FightResult.RedWinner, fight.Result == (byte)FightResult.BlueWinner, fight.WinTypeId);
            Record(blue, fight.Result == (byte)FightResult.BlueWinner, fight.Result == (byte)FightResult.RedWinner, fight.WinTypeId);
            state.Fights.Add(fight);
            return fight;
        }

        private static void Record(FighterState f, bool won, bool lost, byte winType)
        {
            if (won)
            {
                f.Wins++;
                if (winType == (byte)FightResultTypesEnum.KO || winType == (byte)FightResultTypesEnum.TKO) f.KOWins++;
                else if (winType == (byte)FightResultTypesEnum.Submission) f.SubmissionWins++;
                else f.PointsWins++;
            }
            else if (lost) f.Losses++;
            else f.Draws++;
        }

        // Rounds of steps until the round time (ConfigGSI round_max_time) is used up or the fight is finished. Each step
        // the attacker is drawn by skills, the move from those the attacker's situation allows, the outcome by the skill
        // balance; damage, energy, situations and submission follow the move.
        private static List<FightRoundDTO> Simulate(ServerState state, long seed, FighterState red, FighterState blue, FightState fight)
        {
            var random = new Random((int)seed);
            var config = state.Row(StorageKeyType.Configs, (byte)ConfigTypes.round_max_time);
            float roundTime = config == null ? 30f : (float)config[0];
            int[] power = { SkillPoints(red) + 10, SkillPoints(blue) + 10 };
            float[] health = { red.MaxHealth, blue.MaxHealth };
            int[] energy = { red.MaxEnergy, blue.MaxEnergy };
            byte[] situation = { StartSituation, StartSituation };
            byte[] submission = { 0, 0 };
            int[] judged = new int[2 * Judges];
            var rounds = new List<FightRoundDTO>();
            int winner = -1;
            fight.WinTypeId = (byte)FightResultTypesEnum.Points;

            for (byte number = 1; number <= MaxRounds && winner < 0; number++)
            {
                var steps = new List<FightStepDTO>();
                float time = 0;
                int[] dealt = { 0, 0 };
                situation[0] = situation[1] = StartSituation;
                submission[0] = submission[1] = 0;
                while (time < roundTime && winner < 0)
                {
                    int a = random.Next(power[0] + power[1]) < power[0] ? 0 : 1;
                    var moves = Moves(state, situation[a]);
                    if (moves.Count == 0)
                    {
                        a = 1 - a;
                        moves = Moves(state, situation[a]);
                    }
                    if (moves.Count == 0)
                    {
                        if (situation[0] == StartSituation && situation[1] == StartSituation) break;
                        situation[0] = situation[1] = StartSituation;
                        continue;
                    }
                    int d = 1 - a;
                    var move = moves[random.Next(moves.Count)];
                    var row = move.Value;
                    int chance = 50 + 30 * (power[a] - power[d]) / (power[a] + power[d]);
                    int roll = random.Next(100);
                    var outcome = roll < 8 ? MoveOutcomeEnum.Crit : roll < chance ? MoveOutcomeEnum.Success
                        : roll < chance + (100 - chance) / 2 ? MoveOutcomeEnum.Block : MoveOutcomeEnum.Miss;
                    bool landed = outcome == MoveOutcomeEnum.Crit || outcome == MoveOutcomeEnum.Success;
                    int column = landed ? 4 : outcome == MoveOutcomeEnum.Miss ? 6 : 8;
                    situation[a] = Next(situation[a], (byte)(int)row[column]);
                    situation[d] = Next(situation[d], (byte)(int)row[column + 1]);

                    int damage = landed ? (int)row[10] * (outcome == MoveOutcomeEnum.Crit ? 2 : 1) : 0;
                    if (landed && (byte)(int)row[2] == (byte)MoveGroup.Submission)
                    {
                        submission[d] = (byte)Math.Min(100, submission[d] + (outcome == MoveOutcomeEnum.Crit ? 50 : 34));
                    }
                    else if (submission[d] > 0 && situation[d] == StartSituation)
                    {
                        submission[d] = 0;
                    }
                    health[d] = Math.Max(0, health[d] - damage);
                    energy[a] = Math.Max(0, energy[a] - 2);
                    dealt[a] += damage;
                    time += (float)row[1];

                    if (health[d] <= 0)
                    {
                        winner = a;
                        fight.WinTypeId = (byte)(outcome == MoveOutcomeEnum.Crit ? FightResultTypesEnum.KO : FightResultTypesEnum.TKO);
                    }
                    else if (submission[d] >= 100)
                    {
                        winner = a;
                        fight.WinTypeId = (byte)FightResultTypesEnum.Submission;
                    }
                    steps.Add(new FightStepDTO((byte)move.Key, (byte)outcome, damage > 0 ? (int?)damage : null,
                        new[] { 0, 1 }.Select(i => new FightStepStatsDTO(i == 0, situation[i], health[i], energy[i], i == a,
                            submission[i] > 0, submission[i], false))));
                }
                // Each judge gives the round 10-9 to the one who dealt more (a judge's leaning breaks a tie), 10-10 if even.
                var redScore = new List<byte>();
                var blueScore = new List<byte>();
                for (int j = 0; j < Judges; j++)
                {
                    int balance = dealt[0] - dealt[1] + (j - 1) * random.Next(2);
                    redScore.Add((byte)(balance >= 0 ? 10 : 9));
                    blueScore.Add((byte)(balance <= 0 ? 10 : 9));
                    judged[j] += redScore[j];
                    judged[Judges + j] += blueScore[j];
                }
                rounds.Add(new FightRoundDTO(number, time, steps, redScore, blueScore));
            }
            if (winner < 0)
            {
                int redJudges = Enumerable.Range(0, Judges).Count(j => judged[j] > judged[Judges + j]);
                int blueJudges = Enumerable.Range(0, Judges).Count(j => judged[j] < judged[Judges + j]);
                winner = redJudges > blueJudges ? 0 : blueJudges > redJudges ? 1 : -1;
                if (winner < 0) fight.WinTypeId = (byte)FightResultTypesEnum.Draw;
            }
            fight.Result = (byte)(winner == 0 ? FightResult.RedWinner : winner == 1 ? FightResult.BlueWinner : FightResult.Tie);
            return rounds;
        }

        private static byte Next(byte current, byte change)
        {
            return change == SameSituation || change == 0 ? current : change;
        }

        // The executable moves of the attacker's situation: those both its allowed and its target lists name.
        private static List<KeyValuePair<long, JArray>> Moves(ServerState state, byte attacker)
        {
            JArray from = state.Row(StorageKeyType.Situations, attacker);
            if (from == null) return new List<KeyValuePair<long, JArray>>();
            var allowed = from[1].Select(m => (long)m).Intersect(from[2].Select(m => (long)m));
            return allowed.Select(m => new KeyValuePair<long, JArray>(m, state.Row(StorageKeyType.Moves, m)))
                .Where(m => m.Value != null && (bool)m.Value[3]).ToList();
        }
    }
}
