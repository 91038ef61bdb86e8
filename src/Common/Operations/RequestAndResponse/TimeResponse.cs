/*
 * Carries a client time value back in the response under a required field, separate from the
 * request's code 10.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
	public class TimeResponse : BaseResponse
	{
		public TimeResponse()
		{
		}

        public TimeResponse(int clientTime)
        {
            ClientTime = clientTime;
        }
		
		[DataMember(Code = 56, IsOptional = false)]
		public int ClientTime {
			get;
			set;
		}
	}
}
