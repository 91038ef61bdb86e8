/*
 * Tactic group categories numbered 1 to 5; zero names no group.
 */
namespace Common.Enums {

	public enum TacticGroupsEnum {
		Approach = 1,
		Transition = 2,
		Free = 3,
		Distance = 4,
		Technique = 5,
	}
}
