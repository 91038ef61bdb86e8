// The fighter bundles NavigationBundlesHelper opens: roster, opponent (limited), before a fight (PvP, PvE), tutorial.
public enum InfoBundleType
{
    ROSTER,
    OPPONENT,
    PVP,
    PVE,
    TUTORIAL
}
