namespace Common.Operations.RequestAndResponse
{
    public class NextFighterOpponentResponse : GetFighterOpponentResponse
    {
        public NextFighterOpponentResponse()
        {
        }
    }
}
