/*
 * Builds a highscore query: a required list type and paging, plus optional filters for period,
 * gender, region, nationality, weight, friends and local scope. The constructor stores the
 * HighscoreType enum as its byte value and copies every other argument unchanged.
 */
using Common.Enums;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetHighscoresRequest : BaseRequest
    {
        public GetHighscoresRequest()
        {
        }

        /// <summary>
        /// Only friends, weight and local have defaults, so callers must pass period, gender,
        /// region and nationalityId explicitly, even when null.
        /// </summary>
        public GetHighscoresRequest(HighscoreType type, int skip, byte take, byte? period, byte? gender, byte? region, byte? nationalityId, bool friends = false, byte? weight = null, bool local = false)
        {
            Type = (byte)type;
            Skip = skip;
            Take = take;
            Period = period;
            Gender = gender;
            Region = region;
            NationalityId = nationalityId;
            Friends = friends;
            Weight = weight;
            Local = local;
        }

        [DataMember(Code = 120)]
        public byte Type { get; private set; }

        /// <summary>
        /// Skip is an int here, wider than the short Skip of FightHistoryRequest under the same
        /// code 96.
        /// </summary>
        [DataMember(Code = 96)]
        public int Skip { get; private set; }

        [DataMember(Code = 95)]
        public byte Take { get; private set; }

        [DataMember(Code = 94, IsOptional = true)]
        public byte? Period { get; private set; }

        [DataMember(Code = 131, IsOptional = true)]
        public byte? Gender { get; private set; }

        [DataMember(Code = 210, IsOptional = true)]
        public byte? Region { get; private set; }

        [DataMember(Code = 134, IsOptional = true)]
        public byte? NationalityId { get; private set; }

        [DataMember(Code = 8, IsOptional = true)]
        public bool Friends { get; private set; }

        [DataMember(Code = 130, IsOptional = true)]
        public byte? Weight { get; private set; }

        [DataMember(Code = 93, IsOptional = true)]
        public bool Local { get; private set; }
    }
}
