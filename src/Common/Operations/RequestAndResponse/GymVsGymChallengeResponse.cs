/*
 * Returns an optional challenge dictionary under code 9, read back as a ChallengeDTO through
 * GetChallenge.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GymVsGymChallengeResponse : BaseResponse
    {
        public GymVsGymChallengeResponse()
        {
        }

        [DataMember(Code = 9, IsOptional = true)]
        public Dictionary<byte, object> Challenge { get; private set; }
    }

    public static class GymVsGymChallengeResponseExt
    {
        /// <summary>
        /// Converts the Challenge dictionary as stored into a ChallengeDTO.
        /// </summary>
        public static ChallengeDTO GetChallenge(this GymVsGymChallengeResponse response)
        {
            return response.Challenge.ToDTO<ChallengeDTO>();
        }
    }
}
