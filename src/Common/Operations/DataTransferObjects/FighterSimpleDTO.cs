using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class FighterSimpleDTO : BaseDTO
    {
        public FighterSimpleDTO()
        {
        }

        public FighterSimpleDTO(long id, bool isRecruited)
        {
            Id = id;
            IsRecruited = isRecruited;
        }

        [DataMember(Code = (byte)79)]
        public long Id { get; private set; }

        [DataMember(Code = (byte)123)]
        public bool IsRecruited { get; private set; }
    }
}
