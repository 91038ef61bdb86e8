/*
 * Tactic discipline categories numbered 1 to 4; zero names no category.
 */
namespace Common.Enums
{
    public enum TacticDisciplinesEnum
    {
        PreferredStyle = 1,
        Attacks = 2,
        Positioning = 3,
        ConstraintDisciplines = 4,
    }
}
