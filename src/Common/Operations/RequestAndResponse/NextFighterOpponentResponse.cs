/*
 * Reuses GetFighterOpponentResponse as is, so its Opponent is read with
 * GetFighterOpponentResponseExt.GetFightOpponent.
 */
namespace Common.Operations.RequestAndResponse
{
    public class NextFighterOpponentResponse : GetFighterOpponentResponse
    {
        public NextFighterOpponentResponse()
        {
        }

        public NextFighterOpponentResponse(Common.Operations.DataTransferObjects.FighterSimpleDTO opponent) : base(opponent)
        {
        }
    }
}
