/*
 * Holds the core fields of a fight: its id, the red and blue fighter ids, a win type byte, a
 * result byte and an int date. FightDTO and FightHistoryDTO both build on it through its
 * six-argument constructor.
 */
using Common.Types;
using Zadzen.Logger;
using Zadzen.Operations;
using Zadzen.Extentions;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class FightSimpleDTO : BaseDTO
    {
        public FightSimpleDTO() { }

        public FightSimpleDTO(long id, long redId, long blueId, byte winTypeId, FightResult fightResult, int date)
        {
            Id = id;
            RedId = redId;
            BlueId = blueId;
            WinTypeId = winTypeId;
            // The FightResult enum is stored as its byte value, which matches the byte type of the
            // property with the same name. Readers cast it back to get the enum.
            FightResult = (byte)fightResult;
            Date = date;
        }

        [DataMember(Code = (byte)62, IsOptional = false)]
        public long BlueId { get; set; }

        [DataMember(Code = (byte)57, IsOptional = false)]
        public int Date { get; set; }

        [DataMember(Code = (byte)167, IsOptional = false)]
        public long Id { get; set; }

        [DataMember(Code = (byte)60, IsOptional = true)]
        public byte FightResult { get; set; }

        [DataMember(Code = (byte)63, IsOptional = false)]
        public long RedId { get; set; }

        [DataMember(Code = (byte)61, IsOptional = false)]
        public byte WinTypeId { get; set; }
    }
}
