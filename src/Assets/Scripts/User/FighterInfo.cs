using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.RequestAndResponse;

namespace Assets.Scripts.User
{
    /// <summary>
    /// A fighter the client knows: the server's DTOs and what the fighter is busy with.
    /// </summary>
    public class FighterInfo
    {
        public FighterInfo(FighterSimpleDTO fighterSimpleDTO)
        {
            this.fighterSimpleDTO = fighterSimpleDTO;
        }

        public FighterInfo(FighterSimpleDTO fighterSimpleDTO, FighterAdditionalDTO fighterAdditionalDTO) : this(fighterSimpleDTO)
        {
            this.fighterAdditionalDTO = fighterAdditionalDTO;
        }

        public FighterSimpleDTO fighterSimpleDTO { get; set; }

        public FighterAdditionalDTO fighterAdditionalDTO { get; set; }

        public long ID
        {
            get { return fighterSimpleDTO.Id; }
        }

        public bool IsRecruited
        {
            get { return fighterSimpleDTO.IsRecruited; }
        }

        public bool IsTraining { get; set; }
        public bool IsResting { get; set; }

        /// <summary>The fighter's skills as the server reported them.</summary>
        public List<FighterSkillDTO> Skills = new List<FighterSkillDTO>();

        /// <summary>A skill's new points; the skill total comes with the fighter the same answer sends.</summary>
        public void SetSkill(byte skillId, short skillPoints)
        {
            FighterSkillDTO skill = Skills.Find(s => s.SkillId == skillId);
            if (skill == null)
            {
                Skills.Add(new FighterSkillDTO(skillId, skillPoints));
            }
            else
            {
                skill.SkillPoints = skillPoints;
            }
        }

        /// <summary>Free for a training or a fight: neither training nor resting.</summary>
        public bool IsAvailable()
        {
            return !IsTraining && !IsResting;
        }

        /// <summary>The fighter's level: its skill points against the FighterLevels grid.</summary>
        public byte Level
        {
            get { return global::Common.Helpers.FighterSkillHelper.GetFighterLevel(fighterSimpleDTO.Skills); }
        }
    }
}
