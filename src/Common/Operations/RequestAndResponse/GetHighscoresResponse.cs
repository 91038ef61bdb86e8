/*
 * Holds highscore rows as byte-keyed dictionaries; unlike most responses here the constructor
 * takes the dictionaries ready-made, and GetList turns them into HighscoreDTO objects.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetHighscoresResponse : BaseResponse
    {
        public GetHighscoresResponse()
        {
        }

        /// <summary>
        /// Stores the list it is given, not a copy.
        /// </summary>
        public GetHighscoresResponse(List<Dictionary<byte, object>> list)
        {
            List = list;
        }

        [DataMember(Code = 151)]
        public List<Dictionary<byte, object>> List { get; private set; }
    }

    public static class GetHighscoresResponseExt
    {
        public static IEnumerable<HighscoreDTO> GetList(this GetHighscoresResponse response)
        {
            return response.List.ToDTOEnumerable<HighscoreDTO>();
        }
    }
}
