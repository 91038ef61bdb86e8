using Zadzen.Operations.DataTransferObjects;

namespace Common.Operations.DataTransferObjects
{
    public class PutGymItemDTO : BaseDTO
    {
    }
}
