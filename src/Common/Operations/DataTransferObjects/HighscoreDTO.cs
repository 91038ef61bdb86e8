using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class HighscoreDTO : BaseDTO
    {
        public HighscoreDTO()
        {
        }

        public HighscoreDTO(int rank)
        {
            Rank = rank;
        }

        [DataMember(Code = (byte)172)]
        public int Rank { get; private set; }
    }
}
