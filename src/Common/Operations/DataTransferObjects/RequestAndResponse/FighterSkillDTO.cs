/*
 * Holds one skill's id and points without a fighter id. Unlike FighterSkillFullDTO, its setters
 * are public, so both values can be changed after construction.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.RequestAndResponse
{
    // One skill of a fighter: its id and points.
    public class FighterSkillDTO : BaseDTO
    {
        public FighterSkillDTO()
        {
        }

        public FighterSkillDTO(byte skillId, short skillPoints)
        {
            SkillId = skillId;
            SkillPoints = skillPoints;
        }

        [DataMember(Code = (byte)47)]
        public byte SkillId { get; set; }

        [DataMember(Code = (byte)48)]
        public short SkillPoints { get; set; }
    }
}
