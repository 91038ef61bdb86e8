/*
 * Quick fight variants, with Open implicitly 0 and WeightClass 1.
 */
namespace Common.Enums
{
    public enum QuickFightType
    {
        Open, WeightClass
    }
}
