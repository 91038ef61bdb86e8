// Stand-in for the game's server: the table of operation handlers, one per CustomOperationCode. A handler reads
// the request's parameters (Dictionary<byte, object>, the DataMember codes of the request class), computes its
// answer from the ServerState and returns it as an OperationResponse (ReturnCode 0 = Ok, or a CustomErrorCode).
using System.Collections.Generic;
using Common.Operations;

namespace GameServerStandIn
{
    public static class Handlers
    {
        public static Dictionary<CustomOperationCode, OperationHandler> Table()
        {
            return new Dictionary<CustomOperationCode, OperationHandler>
            {
            };
        }
    }
}
