namespace Zadzen.Operations.DataTransferObjects
{
    // Base of every DTO: its [DataMember] properties map to and from Dictionary<byte, object> (DTOExt).
    public abstract class BaseDTO
    {
    }
}
