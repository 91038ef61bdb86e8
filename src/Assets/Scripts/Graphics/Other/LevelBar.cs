using Assets.Scripts.User;
using Common.Helpers;
using UnityEngine;

namespace Assets.Scripts.Graphics.Other
{
    /// <summary>
    /// A fighter's level and the skill points towards the next one.
    /// </summary>
    public class LevelBar : MonoBehaviour
    {
        [SerializeField]
        private UILabel levelLabel;
        [SerializeField]
        private UILabel pointsLabel;

        public void Init(FighterInfo fighter)
        {
            int skillpoints = fighter.fighterSimpleDTO.Skills;
            levelLabel.text = FighterSkillHelper.GetFighterLevel(skillpoints).ToString();
            pointsLabel.text = Singleton<GymManager>.Instance.SkillpointsLabel(skillpoints);
        }
    }
}
