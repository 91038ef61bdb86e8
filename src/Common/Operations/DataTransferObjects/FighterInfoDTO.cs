using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class FighterInfoDTO : BaseDTO
    {
        [DataMember(Code = (byte)187, IsOptional = true)]
        public string FirstName { get; set; }

        [DataMember(Code = (byte)186, IsOptional = true)]
        public string LastName { get; set; }

        [DataMember(Code = (byte)128, IsOptional = true)]
        public int Age { get; set; }

        [DataMember(Code = (byte)130, IsOptional = true)]
        public int Weight { get; set; }

        [DataMember(Code = (byte)129, IsOptional = true)]
        public int Height { get; set; }

        public string GetFullname()
        {
            return FirstName + " " + LastName;
        }
    }
}
