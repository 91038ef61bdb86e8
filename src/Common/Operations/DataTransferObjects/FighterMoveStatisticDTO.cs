/*
 * Records a fighter's success and failure counts with one move, tagged by a byte Type. All three
 * values come only from the constructor.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    // A fighter's record with one move: its successes and failures; Type 0 base, 1 professional.
    public class FighterMoveStatisticDTO : BaseDTO
    {
        public FighterMoveStatisticDTO()
        {
        }

        /// <summary>
        /// Type is stored as given, because the constructor accepts any byte and not only 0 or 1.
        /// </summary>
        public FighterMoveStatisticDTO(int successes, int failures, byte type)
        {
            Successes = successes;
            Failures = failures;
            Type = type;
        }

        [DataMember(Code = (byte)61)]
        public int Successes { get; private set; }

        [DataMember(Code = (byte)62)]
        public int Failures { get; private set; }

        [DataMember(Code = (byte)63)]
        public byte Type { get; private set; }
    }
}
