/*
 * Numbers the kinds of effect a tactic can have, from 1 to 20; the first eight are general fight
 * modifiers.
 */
namespace Common.Enums {

	public enum TacticEffectGroup {
		initiative = 1,
		incoming_damage = 2,
		outgoing_damage = 3,
		combo_chance = 4,
		vulnerability_to_takedowns = 5,
		energy_regeneration = 6,
		loose_initiative_previous_fails = 7,
		success_of_escape_moves = 8,
		/// <summary>
		/// From here most values pair a chance of being struck with the incoming damage for one
		/// move type; 11 and 16 have no pair.
		/// </summary>
		chance_of_being_struck_by_strike = 9,
		incoming_damage_from_strikes = 10,
		initiative_temporary_when_opponent_fails_strike = 11,
		chance_of_being_struck_by_kicks = 12,
		incoming_damage_from_kicks = 13,
		chance_of_being_struck_by_knees = 14,
		incoming_damage_from_knees = 15,
		chance_of_being_struck_by_submission = 16,
		chance_of_being_struck_by_advancedkicks = 17,
		incoming_damage_from_advancedkicks = 18,
		chance_of_being_struck_by_elbows = 19,
		incoming_damage_from_elbows = 20,
	}
}
