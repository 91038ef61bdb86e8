/*
 * Parameterless request for the user's fighters.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class UserFightersRequest : BaseRequest
	{
		public UserFightersRequest ()
		{
		}
	}
}
