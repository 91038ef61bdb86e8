/*
 * Extends the basic fight record with its rounds, kept as a list of byte-keyed dictionaries.
 * FightDTOExt reads back one round by index, or all of them, as FightRoundDTO objects.
 */
using Common.Types;
using Zadzen.Logger;
using Zadzen.Operations;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;
using System.Collections.Generic;
using System;

namespace Common.Operations.DataTransferObjects
{
    public class FightDTO : FightSimpleDTO
    {
        public FightDTO() { }

        public FightDTO(long id, long redId, long blueId, byte winTypeId, FightResult fightResult, int date, IEnumerable<FightRoundDTO> rounds)
            : base(id, redId, blueId, winTypeId, fightResult, date)
        {
            Rounds = rounds.ToDictionaryList();
        }

        [DataMember(Code = (byte)55, IsOptional = false)]
        public List<Dictionary<byte, object>> Rounds { get; private set; }
    }

    public static class FightDTOExt
    {
        /// <summary>
        /// An index outside 0 to Count minus 1 is logged as an error and gives null instead of
        /// throwing. For example, with three rounds, roundN 3 returns null. Rounds itself must not
        /// be null, or reading Count throws.
        /// </summary>
        public static FightRoundDTO GetRound(this FightDTO fightDTO, int roundN)
        {
            if (roundN < 0 || roundN >= fightDTO.Rounds.Count)
            {
                Log.e("[Fight DTO] Wrong get round index");
                return null;
            }
            return fightDTO.Rounds[roundN].ToDTO<FightRoundDTO>();
        }

        public static IEnumerable<FightRoundDTO> GetRounds(this FightDTO fightDTO)
        {
            return fightDTO.Rounds.ToDTOEnumerable<FightRoundDTO>();
        }
    }
}
