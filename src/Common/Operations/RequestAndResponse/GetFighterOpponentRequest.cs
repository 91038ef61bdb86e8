/*
 * Asks for an opponent for one fighter, giving a fight mode and a weight mode as bytes along with
 * the fighter id. NextFighterOpponentRequest reuses these three fields unchanged.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetFighterOpponentRequest : BaseRequest
    {
        public GetFighterOpponentRequest()
        {
        }

        /// <summary>
        /// The modes are plain bytes, not enums, so any value from 0 to 255 is accepted here.
        /// </summary>
        public GetFighterOpponentRequest(byte fightMode, long fighterId, byte weightMode)
        {
            FightMode = fightMode;
            FighterId = fighterId;
            WeightMode = weightMode;
        }

        [DataMember(Code = 149)]
        public byte FightMode { get; private set; }

        [DataMember(Code = 142)]
        public long FighterId { get; private set; }

        [DataMember(Code = 130)]
        public byte WeightMode { get; private set; }
    }
}
