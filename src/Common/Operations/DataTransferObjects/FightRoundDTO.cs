/*
 * Describes one fight round: its number, a float time, its steps as byte-keyed dictionaries, and a
 * score byte array for each side. FightRoundDTOExt reads the steps back as FightStepDTO objects,
 * either one by index or all in order.
 */
using System.Collections.Generic;
using Zadzen.Logger;
using Zadzen.Operations;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;
using System;
using System.Linq;

namespace Common.Operations.DataTransferObjects
{
    public class FightRoundDTO : BaseDTO
    {
        public FightRoundDTO() { }

        /// <summary>
        /// The score lists are copied into new arrays by List.ToArray, so later changes to the
        /// caller's lists do not reach the DTO. Both lists must be non-null.
        /// </summary>
        public FightRoundDTO(byte number, float time, IEnumerable<FightStepDTO> fightSteps, List<byte> redScore, List<byte> blueScore)
        {
            Number = number;
            Time = time;
            FightSteps = fightSteps.ToDictionaryList();
            RedScore = redScore.ToArray();
            BlueScore = blueScore.ToArray();
        }

        [DataMember(Code = (byte)62, IsOptional = true)]
        public byte[] BlueScore { get; set; }

        [DataMember(Code = (byte)52, IsOptional = false)]
        public List<Dictionary<byte, object>> FightSteps { get; set; }

        [DataMember(Code = (byte)79, IsOptional = false)]
        public byte Number { get; set; }

        [DataMember(Code = (byte)63, IsOptional = true)]
        public byte[] RedScore { get; set; }

        [DataMember(Code = (byte)56, IsOptional = false)]
        public float Time { get; set; }
    }

    public static class FightRoundDTOExt
    {
        public static FightStepDTO GetStep(this FightRoundDTO fightRoundDTO, int stepN)
        {
            // An out-of-range index is logged and returns null, so with five steps, a stepN of 5
            // or -1 gives null. FightSteps must not be null, or reading Count throws.
            if (stepN < 0 || stepN >= fightRoundDTO.FightSteps.Count)
            {
                Log.e("[FightRoundDTO] step number exceeds the container index");
                return null;
            }
            return fightRoundDTO.FightSteps[stepN].ToDTO<FightStepDTO>();
        }

        public static IEnumerable<FightStepDTO> GetSteps(this FightRoundDTO fightRoundDTO)
        {
            return fightRoundDTO.FightSteps.ToDTOEnumerable<FightStepDTO>();
        }
    }
}
