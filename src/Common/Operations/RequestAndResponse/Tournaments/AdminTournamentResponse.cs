/*
 * Empty reply to an administrative tournament request.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse.Tournaments
{
	public class AdminTournamentResponse : BaseResponse
	{
	}
}
