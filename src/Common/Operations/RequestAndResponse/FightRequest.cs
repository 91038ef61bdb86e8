/*
 * Asks the server to start a fight between a fighter and a chosen opponent at a difficulty and
 * weight mode, optionally with tactics. The full constructor sets every field, and the empty one
 * leaves them at their defaults.
 */
using System.Collections.Generic;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FightRequest : BaseRequest
    {
        public FightRequest()
        {
        }

        public FightRequest(long fighterId, byte difficultyId, byte weightMode, long opponentId, Dictionary<byte, object> tactics = null)
        {
            FighterId = fighterId;
            DificultyId = difficultyId;
            WeightMode = weightMode;
            OpponentId = opponentId;
            Tactics = tactics;
        }

        [DataMember(Code = 142)]
        public long FighterId { get; private set; }

        [DataMember(Code = 149)]
        public byte DificultyId { get; private set; }

        /// <summary>
        /// Holds a WeightMode as a byte: 1 limits opponents to the fighter's weight class, 0 leaves
        /// them open.
        /// </summary>
        [DataMember(Code = 130)]
        public byte WeightMode { get; private set; }

        [DataMember(Code = 38)]
        public long OpponentId { get; private set; }

        /// <summary>
        /// Defaults to null and is optional, so a request may go without tactics.
        /// </summary>
        [DataMember(Code = 81, IsOptional = true)]
        public Dictionary<byte, object> Tactics { get; private set; }
    }
}
