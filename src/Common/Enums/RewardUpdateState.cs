/*
 * Ways a reward can change: Update is 0, Reset is 1 and Upgrade is 2.
 */
namespace Common.Enums
{
    public enum RewardUpdateState
    {
        Update,
        Reset,
        Upgrade
    }
}
