/*
 * Byte-backed admin tournament commands: AutoFill is 0, StartNow is 1 and Proceed is 2.
 */
namespace Common.Operations.RequestAndResponse.Tournaments
{
#region Enums

    public enum AdminTournamentOperation : byte
    {
        AutoFill = 0,
        StartNow = 1,
        Proceed = 2
    }
    #endregion
}
