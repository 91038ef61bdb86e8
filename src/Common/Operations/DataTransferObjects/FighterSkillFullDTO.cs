/*
 * Pairs a skill id and its points with the fighter they belong to, so one list can cover several
 * fighters. ServerChanges uses FighterId to find the fighter, then SkillId and SkillPoints to set
 * the skill.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    // One skill of one fighter, as the server reports a change.
    public class FighterSkillFullDTO : BaseDTO
    {
        public FighterSkillFullDTO()
        {
        }

        public FighterSkillFullDTO(long fighterId, byte skillId, short skillPoints)
        {
            FighterId = fighterId;
            SkillId = skillId;
            SkillPoints = skillPoints;
        }

        [DataMember(Code = (byte)167)]
        public long FighterId { get; private set; }

        [DataMember(Code = (byte)47)]
        public byte SkillId { get; private set; }

        [DataMember(Code = (byte)48)]
        public short SkillPoints { get; private set; }
    }
}
