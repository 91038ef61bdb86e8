/*
 * Fixed tournament rules by fight type: participant caps, fighters per bracket, stage counts,
 * bracket seeds, rounds per bracket, ace round and fees. The byte overloads hold the logic, and
 * the FightType overloads cast and forward. Fighter-versus-fighter brackets share one seed
 * numbering in which each round's brackets follow the previous round's. A winner in bracket i
 * moves to bracket i/2 of the next round. Each fee method builds a new dictionary on every call.
 */
using Common.Enums;
using Common.Models.StorageModels.GridStorageItems;
using System;
using System.Collections.Generic;

namespace Common.Helpers
{
    public static class TournamentHelper
    {
        public static short GetMaximumParticipantsForType(FightType tournamentType)
        {
            return GetMaximumParticipantsForType((byte)tournamentType);
        }
        /// <summary>
        /// Returns 32 for fighter versus fighter, 16 for gym versus gym and 0 for any other type.
        /// </summary>
        public static short GetMaximumParticipantsForType(byte tournamentType)
        {
            switch (tournamentType)
            {
                case (byte)FightType.CompetitiveFighterVsFighter:
                    return 32;
                case (byte)FightType.CompetitiveGymVsGym:
                    return 16;
            }

            return 0;
        }

        public static short GetMaximumFightersPerBracket(FightType tournamentType)
        {
            return GetMaximumFightersPerBracket((byte)tournamentType);
        }

        /// <summary>
        /// Returns 2 for fighter versus fighter, 14 for gym versus gym and 0 otherwise.
        /// </summary>
        public static short GetMaximumFightersPerBracket(byte tournamentType)
        {
            switch (tournamentType)
            {
                case (byte)FightType.CompetitiveFighterVsFighter:
                    return 2;
                case (byte)FightType.CompetitiveGymVsGym:
                    return 14 ;
            }

            return 0;
        }

        /// <summary>
        /// The base seed is the sum of 32/2^i over earlier rounds: round 2 starts at 16, round 3 at
        /// 24 and round 4 at 28. Round 1 and lower start at 0.
        /// </summary>
        public static short GetFighterVSFighterBaseSeedForRound(short round)
        {
            if (round == 1) return 0;
            short totalParticipants = GetMaximumParticipantsForType(FightType.CompetitiveFighterVsFighter);

            short previousRoundsSum = 0;
            for (int i = 1; i < round; i++)
            {
                previousRoundsSum += (short)(totalParticipants / Math.Pow(2, i));
            }

            return previousRoundsSum;
        }

        /// <summary>
        /// Only fighter versus fighter has a seed layout; gym versus gym and every other type throw
        /// InvalidOperationException.
        /// </summary>
        public static short GetBracketBaseSeedForRoundAndType(byte tournamentType, short round)
        {
            switch ((FightType)tournamentType)
            {
                case FightType.CompetitiveFighterVsFighter:
                    return GetFighterVSFighterBaseSeedForRound(round);
                case FightType.CompetitiveGymVsGym:
                default:
                    throw new InvalidOperationException("Define more logic for these fight types");
            }


        }

        /// <summary>
        /// For stage 1 and seed 5, the index is 5, the next index is 2, and the stage-2 base is 16,
        /// giving seed 18. Stage-2 seed 19 gives index 3, then 1, so the result is 24 + 1 = 25.
        /// </summary>
        public static int GetNextBracketSeedForRoundAndType(byte tournamentType, short oldStage, int oldSeed)
        {
            int previousBracketIndexPosition = oldSeed - GetBracketBaseSeedForRoundAndType(tournamentType, oldStage);
            int nextBracketIndexPosition = previousBracketIndexPosition / 2;
            return GetBracketBaseSeedForRoundAndType(tournamentType, (short)(oldStage + 1)) + nextBracketIndexPosition;
        }

        public static bool HasGenderSpecification(FightType fightType)
        {
            return HasGenderSpecification((byte)fightType);
        }
        /// <summary>
        /// Only gym versus gym returns false; every other byte, including unknown ones, returns
        /// true.
        /// </summary>
        public static bool HasGenderSpecification(byte tournamentType)
        {
            if (tournamentType == (byte)FightType.CompetitiveGymVsGym)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Counts halvings while the count is positive and even: 32 gives 5 stages, 16 gives 4, 12
        /// stops at 3 after 2 stages, and 0 gives 0.
        /// </summary>
        public static byte GetTotalTournamentStagesForParticipants(short participants)
        {
            var stages = 0;

            for (; participants > 0 && participants % 2 == 0; participants -= (short)(participants / 2))
            {
                stages++;
            }

            return (byte)stages;
        }

        public static byte GetTotalBracketsPerTournamentStageAndType(short stage, byte tournamentType)
        {
            short max = GetMaximumParticipantsForType(tournamentType);

            // The count is the cap divided by 2^stage: fighter versus fighter has 16 brackets at
            // stage 1 and 2 at stage 4. Unknown types have a cap of 0 and get 0.
            return (byte) (max / (byte) Math.Pow(2, stage));
        }


        /// <summary>
        /// Gym versus gym always gets 4. Otherwise a stage with 4 or fewer brackets gets 3 rounds,
        /// so fighter-versus-fighter stage 3 (4 brackets) gets 3 and stage 2 (8 brackets) gets 1.
        /// </summary>
        public static byte GetFightingRoundsPerBracketByTournamentStageAndType(short stage, byte tournamentType)
        {
            var lastFourFights = GetTotalBracketsPerTournamentStageAndType(stage, tournamentType) <= 4;
            
            if (IsGroupFight(tournamentType))
            {
                return 4;
            }

            return (byte)(lastFourFights ? 3 : 1);
        }
        
        public static bool IsGroupFight(byte tournamentType)
        {
            return tournamentType == (byte)FightType.CompetitiveGymVsGym;
        }
        public static byte GetAceRound(byte tournamentType)
        {
            // Group fights use round 6 and all other types use round 2.
            return (byte)(IsGroupFight(tournamentType) ? 6 : 2);
        }

        /// <summary>
        /// Both amounts scale with the multiplier, so 3 gives 15000 gold and 6000 points.
        /// </summary>
        public static Dictionary<CurrencyType, int> GetLeavingFee(byte feeMultiplier = 1) {

            Dictionary<CurrencyType, int> fee = new Dictionary<CurrencyType, int>();
			fee.Add((CurrencyType)UserInfo.GoldId, 5000 * (int)feeMultiplier);
			fee.Add((CurrencyType)UserInfo.PointsId, 2000 * (int)feeMultiplier);
			return fee;
		}

        public static Dictionary<CurrencyType, int> GetDefaultEntryFees(byte tier)
        {
            // Every tier, including unknown ones, currently yields 5000 gold only.
            switch (tier)
            {
                case (byte)TournamentTierType.Small:
    
                    Dictionary<CurrencyType, int> smallTierFees = new Dictionary<CurrencyType, int>();
					smallTierFees.Add((CurrencyType)UserInfo.GoldId, 5000);
					return smallTierFees;
				case (byte)TournamentTierType.Large:

					Dictionary<CurrencyType, int> largeTierFees = new Dictionary<CurrencyType, int>();
					largeTierFees.Add((CurrencyType)UserInfo.GoldId, 5000);
					return largeTierFees;
				case (byte)TournamentTierType.Grand:

					Dictionary<CurrencyType, int> grandTierFees = new Dictionary<CurrencyType, int>();
					grandTierFees.Add((CurrencyType)UserInfo.GoldId, 5000);
					return grandTierFees;
				default:
					Dictionary<CurrencyType, int> otherTierFees = new Dictionary<CurrencyType, int>();
					otherTierFees.Add((CurrencyType)UserInfo.GoldId, 5000);
					return otherTierFees;
			}
        }
    }
}
