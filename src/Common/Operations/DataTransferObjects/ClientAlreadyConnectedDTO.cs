/*
 * This message has no data members of its own, so the type of the BaseDTO-derived object is the
 * whole message.
 */
using Zadzen.Logger;
using Zadzen.Operations;
using Zadzen.Extentions;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class ClientAlreadyConnectedDTO : BaseDTO
    {
        public ClientAlreadyConnectedDTO() { }
    }
}
