/*
 * Bracket sides: UpperBracket is 0, the default, and LowerBracket is 1.
 */
namespace Common.Enums {

	public enum TournamentBracketType {
		UpperBracket,
		LowerBracket
	}
}
