/*
 * Carries the client's own clock value to the server as a required integer, set by the constructor
 * or directly.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
	public class TimeRequest : BaseRequest
	{
		public TimeRequest()
		{
		}

        public TimeRequest(int time)
        {
            ClientTime = time;
        }
		
		[DataMember(Code = 10, IsOptional = false)]
		public int ClientTime {
			get;
			set;
		}
	}
}
