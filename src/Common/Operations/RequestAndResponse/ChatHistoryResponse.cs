/*
 * Chat history reply that holds its messages as byte-keyed dictionaries; GetHistory converts them
 * back to ChatMessageDTO objects.
 */
using System.Collections.Generic;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using Common.Operations.DataTransferObjects;

namespace Common.Operations.RequestAndResponse
{
// ReSharper disable PossibleInvalidOperationException
    public class ChatHistoryResponse : BaseResponse
    {
        public ChatHistoryResponse()
        {}
        
        public ChatHistoryResponse(IEnumerable<ChatMessageDTO> history)
        {
            History = history.ToDictionaryList();
        }
        

        /// <summary>
        /// Marked optional. A response built with the empty constructor leaves History null, and
        /// GetHistory passes that null on to ToDTOEnumerable.
        /// </summary>
        [DataMember(Code = (byte)151, IsOptional = true)]
        public List<Dictionary<byte, object>> History
        {
            get;
            private set;
        }
    }

    public static class ChatHistoryResponseExt
    {
        public static IEnumerable<ChatMessageDTO> GetHistory(this ChatHistoryResponse response)
        {
            return response.History.ToDTOEnumerable<ChatMessageDTO>();
        }
    }
// ReSharper restore PossibleInvalidOperationException
}
