using Common.Operations.DataTransferObjects.RequestAndResponse;
using UnityEngine;

namespace Assets.Scripts.User
{
    /// <summary>
    /// The skills screen of a fighter's bundle: a row for each of the fighter's skills with its points.
    /// </summary>
    public class FighterSkills : SwipingMMAScreen
    {
        [SerializeField]
        private TrainerStatItem skillPrefab;
        [SerializeField]
        private UIGrid grid;

        public void Init(FighterInfo _fighter, bool _allowExternalActions = true)
        {
            foreach (FighterSkillDTO skill in _fighter.Skills)
            {
                NGUITools.AddChild(grid.gameObject, skillPrefab.gameObject).GetComponent<TrainerStatItem>().Init(skill.SkillId, skill.SkillPoints, -1);
            }
            grid.Reposition();
            RefreshScreen();
        }
    }
}
