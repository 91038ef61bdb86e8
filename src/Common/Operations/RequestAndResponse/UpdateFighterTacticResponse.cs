/*
 * Empty reply to a tactic update.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class UpdateFighterTacticResponse : BaseResponse 
	{
		public UpdateFighterTacticResponse ()
		{
		}

	}
}
