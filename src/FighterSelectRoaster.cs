using Assets.Scripts.User;

// The roster: the gym's fighters; a tap opens the fighter's bundle.
public class FighterSelectRoaster : FighterSelect
{
    public void Init(bool showRecruit)
    {
        Init(null, fighter => NavigationBundlesHelper.OpenFighterInfoBundleScreens(fighter), null, true, showRecruit, true, MMAScreen_Type.Roster_Index);
    }
}
