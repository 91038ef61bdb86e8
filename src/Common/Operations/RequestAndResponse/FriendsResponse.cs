/*
 * Carries friend relations as byte-keyed dictionaries under code 151; the constructor converts
 * FriendRelationDTO objects and GetList converts them back.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FriendsResponse : BaseResponse
    {
        public FriendsResponse()
        {
        }

        public FriendsResponse(IEnumerable<FriendRelationDTO> list)
        {
            List = list.ToDictionaryList();
        }

        [DataMember(Code = 151)]
        public List<Dictionary<byte, object>> List { get; private set; }
    }

    public static class FriendsResponseExt
    {
        /// <summary>
        /// Code 151 also carries GetHighscoresResponse's list, so the code alone does not tell the
        /// two lists apart.
        /// </summary>
        public static IEnumerable<FriendRelationDTO> GetList(this FriendsResponse response)
        {
            return response.List.ToDTOEnumerable<FriendRelationDTO>();
        }
    }
}
