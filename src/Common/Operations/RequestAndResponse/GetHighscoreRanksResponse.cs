/*
 * Returns six int ranks, manager and gym each at top, region and local level, copied one to one
 * from the constructor.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetHighscoreRanksResponse : BaseResponse
    {
        public GetHighscoreRanksResponse()
        {
        }

        /// <summary>
        /// All six parameters are ints, so a swapped pair still compiles; keep manager top, region,
        /// local, then gym top, region, local.
        /// </summary>
        public GetHighscoreRanksResponse(int topManagerRank, int topRegionManagerRank, int topLocalManagerRank, int topGymRank, int topRegionGymRank, int topLocalGymRank)
        {
            TopManagerRank = topManagerRank;
            TopRegionManagerRank = topRegionManagerRank;
            TopLocalManagerRank = topLocalManagerRank;
            TopGymRank = topGymRank;
            TopRegionGymRank = topRegionGymRank;
            TopLocalGymRank = topLocalGymRank;
        }

        [DataMember(Code = 177)]
        public int TopManagerRank { get; private set; }

        [DataMember(Code = 153)]
        public int TopRegionManagerRank { get; private set; }

        /// <summary>
        /// The codes follow no pattern, 177, 153, 12 for managers and 178, 11, 13 for gyms, so
        /// check each tag when adding a rank.
        /// </summary>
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
