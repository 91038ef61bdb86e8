using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetHighscoreRanksResponse : BaseResponse
    {
        public GetHighscoreRanksResponse()
        {
        }

        [DataMember(Code = 177)]
        public int TopManagerRank { get; private set; }

        [DataMember(Code = 153)]
        public int TopRegionManagerRank { get; private set; }

        [DataMember(Code = 12)]
        public int TopLocalManagerRank { get; private set; }

        [DataMember(Code = 178)]
        public int TopGymRank { get; private set; }

        [DataMember(Code = 11)]
        public int TopRegionGymRank { get; private set; }

        [DataMember(Code = 13)]
        public int TopLocalGymRank { get; private set; }
    }
}
