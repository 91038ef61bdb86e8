using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class HighscoreDTO : BaseDTO
    {
        [DataMember(Code = (byte)172)]
        public int Rank { get; private set; }
    }
}
