/*
 * Activity states, with None as the zero default and GymVSGymSuspended at 3.
 */
namespace Common.Enums
{
    public enum Status
    {
        None = 0,
        Training = 1,
        Resting = 2,
        GymVSGymSuspended = 3
    }
}
