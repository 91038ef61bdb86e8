/*
 * Adds the fields a fight history entry needs to the basic fight record: both fighter names, the
 * opponent's manager name, a fight type byte and whether a record exists. All the added members
 * have private setters and are filled by the eleven-argument constructor, which passes its first
 * six arguments on to FightSimpleDTO.
 */
using Common.Enums;
using Common.Types;
using Zadzen.Operations;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;
using System;

namespace Common.Operations.DataTransferObjects
{
    public class FightHistoryDTO : FightSimpleDTO
    {
        public FightHistoryDTO() { }

        public FightHistoryDTO(long id, long redId, long blueId, byte winTypeId, FightResult fightResult, int date,
            byte type, string redName, string blueName, string opponentManagerName, bool hasRecord)
            : base(id, redId, blueId, winTypeId, fightResult, date)
        {
            Type = type;
            RedName = redName;
            BlueName = blueName;
            OpponentManagerName = opponentManagerName;
            HasRecord = hasRecord;
        }

        [DataMember(Code = (byte) 181, IsOptional = false)]
        public string BlueName { get; private set; }

        [DataMember(Code = (byte) 182, IsOptional = false)]
        public string RedName { get; private set; }
        
        [DataMember (Code = (byte) 38, IsOptional = true)]
        public string OpponentManagerName { get; private set; }

        [DataMember(Code = (byte)120, IsOptional = false)]
        public byte Type { get; private set; }

        [DataMember(Code = (byte)55, IsOptional = true)]
        public bool HasRecord { get; private set; }
    }

    public static class FightHistoryDTOExt
    {
        /// <summary>
        /// Type is cast to FightType with no check, so a byte with no matching enum member still
        /// gives a FightType value.
        /// </summary>
        public static FightType GetFightType(this FightHistoryDTO dto)
        {
            return (FightType) dto.Type;
        }
    }
}
