/*
 * Asks for one page of a fighter's fight history: the fighter id plus Skip and Take values.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FightHistoryRequest : BaseRequest
    {
        public FightHistoryRequest()
        {
        }

        /// <summary>
        /// Skip is a short and Take a byte, so they cap at 32767 and 255; GetHighscoresRequest uses
        /// the same codes 96 and 95 with an int Skip.
        /// </summary>
        public FightHistoryRequest(long fighterId, short skip, byte take)
        {
            FighterId = fighterId;
            Skip = skip;
            Take = take;
        }

        [DataMember(Code = 142)]
        public long FighterId { get; private set; }

        [DataMember(Code = 96)]
        public short Skip { get; private set; }

        [DataMember(Code = 95)]
        public byte Take { get; private set; }
    }
}
