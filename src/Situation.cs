// Fight situations by SituationGSI id (the animation names use the grid's names, spaces removed).
public enum Situation : byte
{
    standing = 1,
    clinch = 2,
    ground = 3,
    topmount = 4,
    topmountedontheback = 5,
    submittedground = 6,
    submitterground = 7,
    deepsubmitted = 8,
    deepsubmitter = 9,
    dominanthalfguard = 10,
    inferiorhalfguard = 11,
    armbarvictim = 12,
    leglockvicttim = 13,
    headlockgroundvictim = 14,
    guillotinechokedontheground = 15,
    fullguardontop = 16,
    fullguardontheback = 17,
    americanavictim = 18,
    sidemounttop = 19,
    sidemountunder = 20,
    performinganarmtriangle = 21,
    chockedbyarmtriangle = 22,
    holdsopponentdown = 23,
    standinginsideguard = 24,
    stuckinclosedguard = 25,
    performinganarmbar = 26,
    performingakimura = 27,
    kneelinginsideguard = 28,
    rubberguardonyourback = 29,
    lockedinrubberguard = 30,
    beinghelddown = 31,
    peformingaspinallock = 32,
    attemptingaguillotinechoke = 34,
    performingamericana = 35
}

// The situation a fight starts in.
public enum SituationTypes : byte
{
    s1_neutral = 1
}

// Which arena camera follows a move.
public enum MoveCameraGroup
{
    Standing,
    Clinch,
    Ground
}

// Fight moves by MoveGSI id (names as the grid's, spaces removed).
public enum Move : byte
{
    Jab = 1,
    Cross = 2,
    LowKick = 3,
    Knee = 4,
    Clinch = 5,
    Takedown = 6,
    GroundAndPound = 7,
    Armbar = 8,
    StandUp = 9,
    BreakClinch = 10
}
