/*
 * Integer codes 0 to 52 that name tournament operation parameters; they are grouped as tournament
 * fields, bracket fields, entry requirements and placement data, and no value repeats, so each
 * code picks out one parameter.
 */
namespace Common.Operations
{
    public enum CustomTournamentParameterCode
    {
        FighterIds = 0,
        TournamentTeams = 1,
        TournamentId = 2,
        TournamentState = 3,
        TournamentType = 4,
        TournamentTier = 5,
        TournamentWinner = 6,
        TournamentRequirements = 7,
        TournamentTierWins = 8,
        TournamentTierLosses = 9,
        ClientTime = 10,

        /// <summary>
        /// Codes 11 to 17 cover a tournament's bracket list, its timestamps and its stage progress.
        /// </summary>
        TournamentBracketList = 11,
        TournamentBracketId = 12,
        TournamentCreated = 13,
        TournamentChanged = 14,
        TournamentCurrentStage = 15,
        TournamentNextStagePeriod = 16,
        TournamentTotalStages = 17,

        /// <summary>
        /// Bracket codes come in First and Second pairs for the two fighters, followed by winner,
        /// round and timing fields.
        /// </summary>
        BracketFirstFighterId = 18,
        BracketSecondFighterId = 19,
        BracketFirstFighterName = 20,
        BracketSecondFighterName = 21,
        BracketFirstFighterAppearance = 22,
        BracketSecondFighterAppearance = 23,
        BracketFirstFighterUserId = 24,
        BracketSecondFighterUserId = 25,
        BracketFirstFighterGymName = 26,
        BracketSecondFighterGymName = 27,
        BracketWinnerFighterId = 28,
        BracketWinnerUserId = 29,
        BracketTournamentStage = 30,
        BracketRounds = 31,
        BracketTotalRounds = 32,
        BracketNextRound = 33,
        BracketSeed = 34,
        BracketType = 35,
        BracketCreated = 36,
        BracketChanged = 37,
        BracketFinished = 38,

        /// <summary>
        /// Entry requirement codes, with RequirementsChanged at 46 closing the group.
        /// </summary>
        RequiredPrestige = 39,
        RequiredSkillLevel = 40,
        RequiredRating = 41,
        RequiredWeight = 42,
        RequiredRegion = 43,
        RequiredAge = 44,
        RequiredGender = 45,
        RequirementsChanged = 46,

        /// <summary>
        /// Tournament, at 47, stands alone between the requirement and placement groups.
        /// </summary>
        Tournament = 47,

        /// <summary>
        /// Codes 48 to 52 cover placement, elimination and whether rewards were claimed.
        /// </summary>
        TournamentPlacement = 48,
        TournamentPlacementStage = 49,
        IsEliminated = 50,
        HasClaimedRewards = 51,
        TournamentPlacementRewards = 52
    }
}
