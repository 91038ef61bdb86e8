/*
 * Parameterless request for the user's countable items.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class UserCountableItemsRequest : BaseRequest
	{
		public UserCountableItemsRequest ()
		{
		}
	}
}
