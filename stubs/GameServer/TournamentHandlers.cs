// Stand-in for the game's server: the tournament operations. A tournament of fighter against fighter has
// TournamentHelper's participants and stages; joining pays the tier's entry fee and puts the fighters in the first
// free places of stage 1, leaving (before the start) pays the leaving fee. A full tournament starts after
// TournamentStartDelay; each stage's brackets fight when its NextStagePeriod comes (or on AdminTournament Proceed),
// the winners move to the next stage's bracket (TournamentHelper's next seed) and the user hears of it by a feed event.
// Rewards go by placement (1 the winner, 2 the final's loser, then one more than the brackets of the stage lost in),
// claimed once; AdminTournament (AutoFill with other managers' fighters, StartNow, Proceed) only for a Developer user.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Helpers;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Feed;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Operations.RequestAndResponse.Tournaments;
using Common.Types;
using CustomNetwork;
using Photon;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;
using TournamentStatus = Common.Enums.TournamentState;

namespace GameServerStandIn
{
    public static class TournamentHandlers
    {
        private const int MinimumFighterLevel = 5;
        private static readonly Random random = new Random();

        public static void Register(Dictionary<CustomOperationCode, OperationHandler> table)
        {
            table.Add(CustomOperationCode.ListTournamentTeams, ListTournamentTeams);
            table.Add(CustomOperationCode.JoinTournament, JoinTournament);
            table.Add(CustomOperationCode.LeaveTournament, LeaveTournament);
            table.Add(CustomOperationCode.ListTournamentBrackets, ListTournamentBrackets);
            table.Add(CustomOperationCode.ListTournamentRewards, ListTournamentRewards);
            table.Add(CustomOperationCode.ClaimTournamentRewards, ClaimTournamentRewards);
            table.Add(CustomOperationCode.AdminTournament, AdminTournament);
        }

        private static OperationResponse ListTournamentTeams(Dictionary<byte, object> parameters, ServerState state)
        {
            RunDueStages(state);
            var request = parameters.ToDTO<ListTournamentTeamsRequest>();
            var teams = state.Tournaments
                .Where(t => (request.TournamentType == null || t.Type == request.TournamentType) && (request.TournamentState == null || t.State == request.TournamentState))
                .SelectMany(t => t.Teams.Where(team => team.ManagerId == state.SignedIn.User.Id).Select(team => TeamDTO(t, team)));
            return Handlers.Ok(new ListTournamentTeamsResponse(teams));
        }

        private static OperationResponse JoinTournament(Dictionary<byte, object> parameters, ServerState state)
        {
            RunDueStages(state);
            var request = parameters.ToDTO<JoinTournamentRequest>();
            if (request.FighterIds == null || request.FighterIds.Length == 0)
            {
                return Handlers.Error(CustomErrorCode.EmptyEntryFighters, "No fighters");
            }
            if (request.TournamentType != (byte)FightType.CompetitiveFighterVsFighter || request.FighterIds.Length != TournamentHelper.GetMaximumFightersPerBracket(request.TournamentType) / 2)
            {
                return Handlers.Error(CustomErrorCode.JoinTournamentFailed, "Only one fighter against one fighter");
            }
            foreach (long fighterId in request.FighterIds)
            {
                FighterState fighter = state.SignedIn.Fighters.FirstOrDefault(f => f.Id == fighterId);
                if (fighter == null || !fighter.IsRecruited)
                {
                    return Handlers.Error(CustomErrorCode.FighterNotRecruited, "Fighter " + fighterId + " is not the user's");
                }
                if (Level(state, fighter) < MinimumFighterLevel)
                {
                    return Handlers.Error(CustomErrorCode.FighterIsInexperienced, "Fighter " + fighterId + " is under level " + MinimumFighterLevel);
                }
                if (state.Tournaments.Any(t => t.State != (byte)TournamentStatus.Finished && t.Teams.Any(team => !team.IsEliminated && team.FighterIds.Contains(fighterId))))
                {
                    return Handlers.Error(CustomErrorCode.AlreadyInTournament, "Fighter " + fighterId + " is in a tournament");
                }
            }
            if (!Pay(state, TournamentHelper.GetDefaultEntryFees(request.TournamentTier)))
            {
                return Handlers.Error(CustomErrorCode.InsufficientFunds, "Can't pay the entry fee");
            }

            // A recruiting tournament of the type and tier that has no team of the user's yet, else a new one.
            TournamentState tournament = state.Tournaments.FirstOrDefault(t => t.State == (byte)TournamentStatus.Recruitment && t.Type == request.TournamentType && t.Tier == request.TournamentTier
                    && t.Teams.All(team => team.ManagerId != state.SignedIn.User.Id))
                ?? NewTournament(state, request.TournamentType, request.TournamentTier);
            tournament.Teams.Add(new TeamState { ManagerId = state.SignedIn.User.Id, FighterIds = request.FighterIds, PlacementStage = 1 });
            foreach (long fighterId in request.FighterIds)
            {
                Enlist(state, tournament, state.SignedIn.User.Id, state.SignedIn.Gym.Name, state.SignedIn.Fighters.First(f => f.Id == fighterId));
            }
            return Handlers.Ok(new JoinTournamentResponse(TournamentDTO(tournament)));
        }

        private static OperationResponse LeaveTournament(Dictionary<byte, object> parameters, ServerState state)
        {
            RunDueStages(state);
            var request = parameters.ToDTO<LeaveTournamentRequest>();
            TournamentState tournament = state.Tournaments.FirstOrDefault(t => t.Id == request.TournamentId);
            if (tournament == null)
            {
                return Handlers.Error(CustomErrorCode.TournamentNotFound, "No tournament " + request.TournamentId);
            }
            TeamState team = tournament.Teams.FirstOrDefault(t => t.ManagerId == state.SignedIn.User.Id);
            if (team == null)
            {
                return Handlers.Error(CustomErrorCode.UserNotInTournament, "Not in tournament " + request.TournamentId);
            }
            if (tournament.State != (byte)TournamentStatus.Recruitment && tournament.State != (byte)TournamentStatus.Standby)
            {
                return Handlers.Error(CustomErrorCode.UserLeavingNotAllowed, "Tournament " + request.TournamentId + " has started");
            }
            if (!Pay(state, TournamentHelper.GetLeavingFee()))
            {
                return Handlers.Error(CustomErrorCode.InsufficientFunds, "Can't pay the leaving fee");
            }
            long[] leaving = request.FighterIds ?? team.FighterIds;
            foreach (BracketState bracket in tournament.Brackets)
            {
                if (bracket.FirstFighterId.HasValue && leaving.Contains(bracket.FirstFighterId.Value))
                {
                    bracket.Seat(true, null, null, null, null);
                    bracket.Changed = Handlers.Now();
                }
                if (bracket.SecondFighterId.HasValue && leaving.Contains(bracket.SecondFighterId.Value))
                {
                    bracket.Seat(false, null, null, null, null);
                    bracket.Changed = Handlers.Now();
                }
            }
            team.FighterIds = team.FighterIds.Except(leaving).ToArray();
            if (team.FighterIds.Length == 0)
            {
                tournament.Teams.Remove(team);
            }
            tournament.State = (byte)TournamentStatus.Recruitment;
            tournament.NextStagePeriod = null;
            tournament.Changed = Handlers.Now();
            return Handlers.Ok(new LeaveTournamentResponse());
        }

        private static OperationResponse ListTournamentBrackets(Dictionary<byte, object> parameters, ServerState state)
        {
            RunDueStages(state);
            var request = parameters.ToDTO<ListTournamentBracketsRequest>();
            var brackets = state.Tournaments
                .Where(t => request.TournamentId == null || t.Id == request.TournamentId)
                .SelectMany(t => t.Brackets.Select(b => new { Tournament = t, Bracket = b }))
                .Where(tb => request.BracketId == null || tb.Bracket.Id == request.BracketId)
                .ToList();
            if ((request.BracketId == null && request.TournamentId == null) || brackets.Count == 0)
            {
                return Handlers.Error(CustomErrorCode.ListTournamentBracketsFailed, "No brackets");
            }
            return Handlers.Ok(new ListTournamentBracketsResponse(brackets.Select(tb => BracketDTO(state, tb.Tournament, tb.Bracket))));
        }

        // Without a placement: what the tournament's winner gets.
        private static OperationResponse ListTournamentRewards(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<ListTournamentRewardsRequest>();
            TournamentState tournament = state.Tournaments.FirstOrDefault(t => t.Id == request.TournamentId);
            if (tournament == null)
            {
                return Handlers.Error(CustomErrorCode.TournamentNotFound, "No tournament " + request.TournamentId);
            }
            return Handlers.Ok(new ListTournamentRewardsResponse(Rewards(state, tournament, request.TournamentPlacement ?? 1)));
        }

        private static OperationResponse ClaimTournamentRewards(Dictionary<byte, object> parameters, ServerState state)
        {
            RunDueStages(state);
            var request = parameters.ToDTO<ClaimTournamentRewardsRequest>();
            TournamentState tournament = state.Tournaments.FirstOrDefault(t => t.Id == request.TournamentId);
            TeamState team = tournament == null ? null : tournament.Teams.FirstOrDefault(t => t.ManagerId == state.SignedIn.User.Id);
            if (team == null)
            {
                return Handlers.Error(CustomErrorCode.UserNotInTournament, "Not in tournament " + request.TournamentId);
            }
            if (team.Placement == 0 || team.HasClaimedRewards)
            {
                return Handlers.Error(CustomErrorCode.ClaimTournamentRewardsFailed, team.HasClaimedRewards ? "Already claimed" : "Still competing");
            }
            List<CountableItemDTO> rewards = Rewards(state, tournament, team.Placement);
            rewards.ForEach(reward => state.SignedIn.User.Add(reward.BaseItemId, reward.Count));
            team.HasClaimedRewards = true;
            return Handlers.Ok(new ClaimTournamentRewardsResponse(rewards));
        }

        private static OperationResponse AdminTournament(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<AdminTournamentRequest>();
            if (state.SignedIn.User.AuthorizationLevel != (byte)UserAuthorizationLevel.Developer)
            {
                return Handlers.Error(CustomErrorCode.AdminTournamentFailed, "Not authorized");
            }
            TournamentState tournament = state.Tournaments.FirstOrDefault(t => t.Id == request.TournamentId);
            if (tournament == null)
            {
                return Handlers.Error(CustomErrorCode.TournamentNotFound, "No tournament " + request.TournamentId);
            }
            var operation = (AdminTournamentOperation)request.Operation;
            if ((operation == AdminTournamentOperation.AutoFill || operation == AdminTournamentOperation.StartNow)
                && tournament.State != (byte)TournamentStatus.Recruitment && tournament.State != (byte)TournamentStatus.Standby)
            {
                return Handlers.Error(CustomErrorCode.TournamentIsNotRecruiting, "Tournament " + tournament.Id + " has started");
            }
            switch (operation)
            {
                case AdminTournamentOperation.AutoFill:
                    var enlisted = tournament.Brackets.SelectMany(b => new[] { b.FirstFighterId, b.SecondFighterId }).ToList();
                    foreach (ManagerState manager in state.Managers)
                    {
                        foreach (FighterState fighter in manager.Fighters.Where(f => !enlisted.Contains(f.Id)))
                        {
                            if (tournament.State == (byte)TournamentStatus.Recruitment)
                            {
                                Enlist(state, tournament, manager.Id, manager.GymName, fighter);
                                tournament.Teams.Add(new TeamState { ManagerId = manager.Id, FighterIds = new[] { fighter.Id }, PlacementStage = 1 });
                            }
                        }
                    }
                    break;
                case AdminTournamentOperation.StartNow:
                    Start(state, tournament);
                    break;
                case AdminTournamentOperation.Proceed:
                    if (tournament.State != (byte)TournamentStatus.Ongoing)
                    {
                        return Handlers.Error(CustomErrorCode.AdminTournamentFailed, "Tournament " + tournament.Id + " is not under way");
                    }
                    RunStage(state, tournament);
                    break;
                default:
                    return Handlers.Error(CustomErrorCode.AdminTournamentFailed, "No operation " + request.Operation);
            }
            return Handlers.Ok(new AdminTournamentResponse());
        }

        private static TournamentState NewTournament(ServerState state, byte type, byte tier)
        {
            short participants = TournamentHelper.GetMaximumParticipantsForType(type);
            var tournament = new TournamentState
            {
                Id = NewId(state),
                State = (byte)TournamentStatus.Recruitment,
                Type = type,
                Tier = tier,
                TotalStages = TournamentHelper.GetTotalTournamentStagesForParticipants(participants),
                Created = Handlers.Now(),
                Changed = Handlers.Now()
            };
            state.Tournaments.Add(tournament);
            for (short stage = 1; stage <= tournament.TotalStages; stage++)
            {
                int baseSeed = TournamentHelper.GetBracketBaseSeedForRoundAndType(type, stage);
                for (int i = 0; i < TournamentHelper.GetTotalBracketsPerTournamentStageAndType(stage, type); i++)
                {
                    tournament.Brackets.Add(new BracketState
                    {
                        Id = NewId(state),
                        Stage = stage,
                        Seed = baseSeed + i,
                        TotalRounds = TournamentHelper.GetFightingRoundsPerBracketByTournamentStageAndType(stage, type),
                        Created = Handlers.Now(),
                        Changed = Handlers.Now()
                    });
                }
            }
            return tournament;
        }

        // Ids of tournaments and brackets come from one counter above every id given out so far.
        private static long NewId(ServerState state)
        {
            return 1 + state.Tournaments.SelectMany(t => new[] { t.Id }.Concat(t.Brackets.Select(b => b.Id)))
                .DefaultIfEmpty(90000).Max();
        }

        // The fighter takes the first free place of stage 1; a full tournament waits TournamentStartDelay for its start.
        private static void Enlist(ServerState state, TournamentState tournament, long managerId, string gymName, FighterState fighter)
        {
            BracketState bracket = tournament.Brackets.Where(b => b.Stage == 1 && (b.FirstFighterId == null || b.SecondFighterId == null)).OrderBy(b => b.Seed).First();
            bracket.Seat(bracket.FirstFighterId == null, fighter.Id, fighter.Name, managerId, gymName);
            bracket.Changed = tournament.Changed = Handlers.Now();
            if (tournament.Brackets.Where(b => b.Stage == 1).All(b => b.FirstFighterId != null && b.SecondFighterId != null))
            {
                tournament.State = (byte)TournamentStatus.Standby;
                tournament.NextStagePeriod = Handlers.Now() + state.TournamentStartDelay;
            }
        }

        private static void Start(ServerState state, TournamentState tournament)
        {
            tournament.State = (byte)TournamentStatus.Ongoing;
            tournament.CurrentStage = 1;
            tournament.NextStagePeriod = Handlers.Now() + state.TournamentStagePeriod;
            tournament.Changed = Handlers.Now();
        }

        // Starts the tournaments whose start has come and fights the stages whose time has come.
        private static void RunDueStages(ServerState state)
        {
            foreach (TournamentState tournament in state.Tournaments)
            {
                while (tournament.NextStagePeriod <= Handlers.Now())
                {
                    if (tournament.State == (byte)TournamentStatus.Standby)
                    {
                        Start(state, tournament);
                    }
                    else
                    {
                        RunStage(state, tournament);
                    }
                }
            }
        }

        // Each bracket of the current stage fights out its rounds (a fighter without an opponent goes through); the
        // winners move on, the losers are placed, and the user hears of its fighters' progress.
        private static void RunStage(ServerState state, TournamentState tournament)
        {
            short stage = tournament.CurrentStage;
            foreach (BracketState bracket in tournament.Brackets.Where(b => b.Stage == stage && b.FirstFighterId.HasValue | b.SecondFighterId.HasValue))
            {
                bool firstWins = bracket.SecondFighterId == null || bracket.FirstFighterId.HasValue && Fight(state, bracket);
                bracket.WinnerFighterId = firstWins ? bracket.FirstFighterId : bracket.SecondFighterId;
                bracket.WinnerManagerId = firstWins ? bracket.FirstManagerId : bracket.SecondManagerId;
                bracket.Finished = bracket.Changed = Handlers.Now();
                long? loserId = firstWins ? bracket.SecondFighterId : bracket.FirstFighterId;
                if (loserId.HasValue)
                {
                    TeamState loser = tournament.Teams.First(t => t.FighterIds.Contains(loserId.Value));
                    loser.IsEliminated = true;
                    loser.Placement = (short)(TournamentHelper.GetTotalBracketsPerTournamentStageAndType(stage, tournament.Type) + 1);
                    Notify(state, tournament, loser, new Dictionary<byte, object> { { 120, (int)EFeedEventType.TournamentResult }, { 142, loserId.Value }, { 31, (int)loser.Placement } });
                }
                TeamState winner = tournament.Teams.First(t => t.FighterIds.Contains(bracket.WinnerFighterId.Value));
                if (stage == tournament.TotalStages)
                {
                    winner.Placement = 1;
                    tournament.Winner = winner.ManagerId;
                    Notify(state, tournament, winner, new Dictionary<byte, object> { { 120, (int)EFeedEventType.TournamentResult }, { 142, bracket.WinnerFighterId.Value }, { 31, 1 } });
                    continue;
                }
                int nextSeed = TournamentHelper.GetNextBracketSeedForRoundAndType(tournament.Type, stage, bracket.Seed);
                BracketState next = tournament.Brackets.First(b => b.Stage == stage + 1 && b.Seed == nextSeed);
                bool upper = (bracket.Seed - TournamentHelper.GetBracketBaseSeedForRoundAndType(tournament.Type, stage)) % 2 == 0;
                string name = firstWins ? bracket.FirstFighterName : bracket.SecondFighterName;
                string gym = firstWins ? bracket.FirstManagerGymName : bracket.SecondManagerGymName;
                next.Seat(upper, bracket.WinnerFighterId, name, bracket.WinnerManagerId, gym);
                next.Changed = Handlers.Now();
                winner.PlacementStage = (short)(stage + 1);
                Notify(state, tournament, winner, new Dictionary<byte, object>
                {
                    { 120, (int)EFeedEventType.TournamentAdvancingBracket }, { 142, bracket.WinnerFighterId.Value },
                    { 57, Handlers.Now() + state.TournamentStagePeriod }, { 31, tournament.TotalStages - stage }
                });
            }
            tournament.Changed = Handlers.Now();
            if (stage == tournament.TotalStages)
            {
                tournament.State = (byte)TournamentStatus.Finished;
                tournament.NextStagePeriod = null;
            }
            else
            {
                tournament.CurrentStage++;
                tournament.NextStagePeriod = Handlers.Now() + state.TournamentStagePeriod;
            }
        }

        // Fights the bracket's rounds (FightHandlers' fights, kept for FightData) until one fighter has won most of them;
        // a draw is fought again (ten fights at most, then the one ahead goes through). True when the first fighter won.
        private static bool Fight(ServerState state, BracketState bracket)
        {
            FighterState first = FightHandlers.Fighter(state, bracket.FirstFighterId.Value), second = FightHandlers.Fighter(state, bracket.SecondFighterId.Value);
            int firstWins = 0, secondWins = 0, needed = bracket.TotalRounds / 2 + 1;
            while (firstWins < needed && secondWins < needed && bracket.FightIds.Count < 10)
            {
                FightState fight = FightHandlers.Compute(state, first, second, FightType.CompetitiveFighterVsFighter, new ItemIdCount[0]);
                bracket.FightIds.Add(fight.Id);
                firstWins += fight.Result == (byte)FightResult.RedWinner ? 1 : 0;
                secondWins += fight.Result == (byte)FightResult.BlueWinner ? 1 : 0;
            }
            return firstWins >= secondWins;
        }

        // The fighter's level as FighterSkillHelper reads it: the first level of the FighterLevels grid (level, skill
        // points) whose skill points the fighter's skills have not reached, else the last level.
        private static int Level(ServerState state, FighterState fighter)
        {
            int skillPoints = FightHandlers.SkillPoints(fighter);
            var levels = state.Storage[(byte)StorageKeyType.FighterLevels].OrderBy(row => row.Key).ToList();
            var level = levels.FirstOrDefault(row => skillPoints < (int)row.Value[1]);
            return (int)(level.Value ?? levels.Last().Value)[0];
        }

        // A feed event about the user's own fighter (FeedEventDTO's codes: type 120, created 35, tournament 2 and tier 4).
        private static void Notify(ServerState state, TournamentState tournament, TeamState team, Dictionary<byte, object> feedEvent)
        {
            if (team.ManagerId != state.SignedIn.User.Id)
            {
                return;
            }
            feedEvent[35] = Handlers.Now();
            feedEvent[2] = tournament.Id;
            feedEvent[4] = tournament.Tier;
            state.PushEvent((byte)CustomEventCode.FeedEvent, feedEvent);
        }

        private static bool Pay(ServerState state, Dictionary<CurrencyType, int> price)
        {
            return state.SignedIn.User.Pay(price.Select(item => new ItemIdCount(item.Key, item.Value)));
        }

        private static List<CountableItemDTO> Rewards(ServerState state, TournamentState tournament, short placement)
        {
            int[][] rewards;
            if (!state.TournamentRewards.TryGetValue(placement, out rewards))
            {
                return new List<CountableItemDTO>();
            }
            return rewards.Select(reward => new CountableItemDTO((short)reward[0], reward[1] * (tournament.Tier + 1))).ToList();
        }

        private static TournamentDTO TournamentDTO(TournamentState t)
        {
            var requirements = new TournamentRequirementsDTO(t.Id, 0, MinimumFighterLevel, 0, 0, 0, 0, 0, t.Created);
            return new TournamentDTO(requirements, t.Id, t.State, t.Type, t.Tier, t.CurrentStage, t.NextStagePeriod, t.TotalStages, t.Winner, t.Created, t.Changed);
        }

        private static TournamentTeamDTO TeamDTO(TournamentState tournament, TeamState team)
        {
            BracketState bracket = tournament.Brackets
                .Where(b => team.FighterIds.Any(id => b.FirstFighterId == id || b.SecondFighterId == id))
                .OrderByDescending(b => b.Stage).FirstOrDefault();
            return new TournamentTeamDTO(TournamentDTO(tournament), team.FighterIds, bracket == null ? 0 : bracket.Id, team.Placement, team.PlacementStage, team.IsEliminated, team.HasClaimedRewards);
        }

        private static TournamentBracketDTO BracketDTO(ServerState state, TournamentState tournament, BracketState b)
        {
            return new TournamentBracketDTO
            {
                BracketId = b.Id,
                TournamentId = tournament.Id,
                BracketType = (byte)TournamentBracketType.UpperBracket,
                FirstFighterId = b.FirstFighterId,
                SecondFighterId = b.SecondFighterId,
                FirstFighterName = b.FirstFighterName,
                SecondFighterName = b.SecondFighterName,
                FirstManagerId = b.FirstManagerId,
                SecondManagerId = b.SecondManagerId,
                FirstManagerGymName = b.FirstManagerGymName,
                SecondManagerGymName = b.SecondManagerGymName,
                WinnerFighterId = b.WinnerFighterId,
                WinnerManagerId = b.WinnerManagerId,
                TournamentStage = b.Stage,
                Rounds = b.FightIds.Select(id => state.Fights.First(f => f.Id == id)).Select(f => new FightSimpleDTO(f.Id, f.RedId, f.BlueId, f.WinTypeId, (FightResult)f.Result, f.Date).ToDictionary()).ToList(),
                TotalRounds = b.TotalRounds,
                NextRound = b.Stage == tournament.CurrentStage && b.WinnerFighterId == null ? tournament.NextStagePeriod : null,
                Seed = b.Seed,
                Created = b.Created,
                Changed = b.Changed,
                Finished = b.Finished
            };
        }
    }
}
