/*
 * Tournament tiers, implicitly Small at 0, Large at 1 and Grand at 2.
 */
namespace Common.Enums {

	public enum TournamentTierType {
		Small,
		Large,
		Grand
	}
}
