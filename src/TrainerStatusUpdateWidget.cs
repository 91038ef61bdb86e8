/*
 * Status badge for a hired trainer. Init finds the trainer in the gym's hired list and subscribes
 * to its ActivityChanged event, so the time left is reloaded whenever its activity changes. A
 * training trainer counts down and then shows ready-to-collect, while a trainer that is not hired
 * or not training hides the badge. OnDestroy removes the subscription.
 */
using UnityEngine;

public class TrainerStatusUpdateWidget : StatusUpdateWidgetBase {

    private short trainerId;

    private Assets.Scripts.UserData.TrainerGRSIDetailed myTrainer;

    public void Init(short _trainerId)
    {
        trainerId = _trainerId;
        if(Singleton<GymManager>.Instance.Gym.HiredTrainersDetailed.ContainsKey(_trainerId))
        {
            myTrainer = Singleton<GymManager>.Instance.Gym.HiredTrainersDetailed[_trainerId];
            myTrainer.ActivityChanged += UpdateTimers;
        }
        Init();
    }

    public override void UpdateTimers()
    {
        timeTilTrainingFinished = Singleton<Assets.Scripts.Helper.TrainingHelper>.Instance.GetTimeToTrainerFinish(trainerId);
        // The activity listener runs only when training time remains.
        if(timeTilTrainingFinished > 0 && activityListener != null)
            activityListener();
    }

    protected override Status UpdateStatus()
    {
        if (myTrainer != null)
        {
            // Zero or less while training means the training is done, so the badge offers
            // collection.
            if (myTrainer.IsTraining && timeTilTrainingFinished <= 0) {
                return Status.READYTOCOLLECT;
            }
            else if (myTrainer.IsTraining && timeTilTrainingFinished > 0) {
                return Status.TRAININGLEFT;
            }
        }
        return Status.HIDDEN;
    }

    private void OnDestroy()
    {
        if(myTrainer != null)
            myTrainer.ActivityChanged -= UpdateTimers;
    }

}
