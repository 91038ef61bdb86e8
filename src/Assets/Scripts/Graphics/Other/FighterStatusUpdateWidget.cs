/*
 * Chooses what a fighter's status widget shows: Init stores the fighter before calling the
 * parameterless Init, UpdateTimers reads the training's time left from TrainingHelper, and
 * UpdateStatus turns that time and the fighter's flags into a status.
 */
using Assets.Scripts.User;

namespace Assets.Scripts.Graphics.Other
{
    /// <summary>
    /// A fighter's status: the training's time left, "ready to collect", or not available while resting.
    /// </summary>
    public class FighterStatusUpdateWidget : StatusUpdateWidgetBase
    {
        private FighterInfo fighter;

        public void Init(FighterInfo _fighter)
        {
            fighter = _fighter;
            Init();
        }

        public override void UpdateTimers()
        {
            timeTilTrainingFinished = Singleton<Assets.Scripts.Helper.TrainingHelper>.Instance.GetTimeToFinish(fighter.ID);
        }

        protected override Status UpdateStatus()
        {
            if (fighter != null)
            {
                if (fighter.IsTraining)
                {
                    // Training is checked before resting, so a fighter flagged as both shows its
                    // training, which is ready to collect once the time left is zero or below.
                    return timeTilTrainingFinished <= 0 ? Status.READYTOCOLLECT : Status.TRAININGLEFT;
                }
                if (fighter.IsResting)
                {
                    return Status.UNAVAILABLE;
                }
            }
            // A null fighter, or one neither training nor resting, gets HIDDEN.
            return Status.HIDDEN;
        }
    }
}
