/*
 * Holds one highscore row: a rank, a name and a score, all set once through the constructor.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class HighscoreDTO : BaseDTO
    {
        public HighscoreDTO()
        {
        }

        /// <summary>
        /// Rank is stored as given. Nothing here derives it from Score or checks the order of
        /// ranks.
        /// </summary>
        public HighscoreDTO(int rank, string name, int score)
        {
            Rank = rank;
            Name = name;
            Score = score;
        }

        [DataMember(Code = (byte)172)]
        public int Rank { get; private set; }

        // The fighter's, manager's or gym's name and the score it is ranked by.
        [DataMember(Code = (byte)84)]
        public string Name { get; private set; }

        [DataMember(Code = (byte)53)]
        public int Score { get; private set; }
    }
}
