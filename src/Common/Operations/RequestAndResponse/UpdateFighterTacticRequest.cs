/*
 * Asks to replace one fighter's tactics, sent as a field-number-to-value dictionary built by the
 * caller.
 */
using System.Collections.Generic;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;


namespace Common.Operations.RequestAndResponse
{
    public class UpdateFighterTacticRequest : BaseRequest
    {
        public UpdateFighterTacticRequest()
        {
        }

        /// <summary>
        /// The tactics dictionary is stored by reference without conversion, so the caller must
        /// already have it in field-number form.
        /// </summary>
        public UpdateFighterTacticRequest(long fighterId, Dictionary<byte /*field number in the list*/, object /*field value*/> tactics)
        {
            FighterId = fighterId;
            Tactics = tactics;
        }

        [DataMember(Code = 142, IsOptional = false)]
        public long FighterId { get; set; }

        [DataMember(Code = 81, IsOptional = false)]
        public Dictionary<byte /*field number in the list*/, object /*field value*/> Tactics { get; private set; }
    }
}
