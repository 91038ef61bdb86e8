/*
 * Tournament stages in order, implicitly numbered from Recruitment at 0 through Finished at 3.
 */
namespace Common.Enums {

	public enum TournamentState {
		Recruitment,
		Standby,
		Ongoing,
		Finished
	}
}
