/*
 * Handles the client side of ending trainings and rests: pricing an early finish by the time left,
 * collecting a finished training, and paying to end a training or rest now. Each request shows the
 * loading animation, and then either Applied or Failed hides it. Applied first passes the
 * response's change set to ServerChanges.Apply, then runs an optional follow-up and reports true.
 * Failed shows the error popup and reports false. The caller's callback therefore runs once per
 * request, after local state is updated on success.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.User;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Common.Types;
using CustomNetwork.Operations;
using I2.Loc;
using Zadzen.Operations.CustomOperations;
using Zadzen.Operations.Types;
using Zadzen.Storage;
using TimingModel = Assets.Scripts.Helper.TrainingHelper.TimingModel;

namespace Common.Operations.Handlers
{
    /// <summary>What a training uses: the fighter, the trainer or the gym item.</summary>
    public enum TrainingComponent
    {
        FIGHTER,
        TRAINER,
        ITEM
    }

    /// <summary>
    /// Collecting a finished training, finishing a training or a rest early for its cost, and what that costs.
    /// </summary>
    public static class TrainingCollectingFunctions
    {
        public static ItemIdCount CalculateFighterInterruptCost(long fighterId)
        {
            return InterruptCost(Assets.Scripts.Helper.TrainingHelper.Instance.GetTimeToFinish(fighterId));
        }

        public static ItemIdCount CalculateTrainerInterruptCost(short trainerId)
        {
            return InterruptCost(Assets.Scripts.Helper.TrainingHelper.Instance.GetTimeToTrainerFinish(trainerId));
        }

        public static ItemIdCount CalculateItemInterruptCost(long itemId)
        {
            return InterruptCost(Assets.Scripts.Helper.TrainingHelper.Instance.GetTimeToItemFinish(itemId));
        }

        /// <summary>
        /// A negative time left is priced as 0 seconds.
        /// </summary>
        private static ItemIdCount InterruptCost(int secondsLeft)
        {
            return Common.Helpers.TrainingHelper.GetTrainingSpendItem(Storage.GetGrid<TrainingTypeGSI>(), Math.Max(0, secondsLeft));
        }

        public static void ShowCompletedTraining(long fighterId, Action<bool> callback)
        {
            // Looks up the fighter's training by the FIGHTER component, then collects it.
            ShowCompletedTraining(Assets.Scripts.Helper.TrainingHelper.Instance.GetTraining(TrainingComponent.FIGHTER, fighterId), callback);
        }

        /// <summary>Collects a finished training: the server raises the fighter's skills and frees the trainer and item.</summary>
        public static void ShowCompletedTraining(TimingModel training, Action<bool> callback)
        {
            FighterInfo fighter = Singleton<GymManager>.Instance.Gym.AllFighters[training.trainingDto.FighterId];
            // The popup text is built before the request is sent, from the fighter's first name
            // and the trainer's storage name. It is shown only on success.
            string message = string.Format(ScriptLocalization.Game_Fighter.completedTraining, fighter.fighterSimpleDTO.FighterInfo().FirstName,
                Storage.GetGrid<TrainerGSI>().Get(training.trainingDto.StorageTrainerId).Name);
            Singleton<PopupSystem>.Instance.ShowLoadingAnimation();
            FinishTrainingOp.SendRequest(Applied<FinishTrainingResponse>(callback, () => Singleton<PopupSystem>.Instance.ShowMessagePopup(message)),
                new FinishTrainingRequest(training.trainingDto.FighterId), code => Failed(code, callback));
        }

        /// <summary>Ends the fighter's training (its cost by the time left) or rest (the resting fee) now, if the user can pay.</summary>
        public static void EarlyRecoverFighter(FighterInfo fighter, Action<bool> callback)
        {
            // A training's cost depends on the seconds left, while a rest uses the first entry of
            // the completion fee.
            ItemIdCount cost = fighter.IsTraining ? CalculateFighterInterruptCost(fighter.ID) : Common.Helpers.RestingHelper.CompleteFee()[0];
            // The price is checked locally first. Without enough items, the no-cash popup shows,
            // no request is sent and the callback gets false.
            if (!AccountState.User.CanBuy(cost))
            {
                Singleton<PopupSystem>.Instance.ShowMessagePopup(ScriptLocalization.Screens_Popup.common_noCash);
                callback(false);
                return;
            }
            Singleton<PopupSystem>.Instance.ShowLoadingAnimation();
            if (fighter.IsTraining)
            {
                CompleteTrainingOp.SendRequest(Applied<CompleteTrainingResponse>(callback, null), new CompleteTrainingRequest(fighter.ID), code => Failed(code, callback));
            }
            else
            {
                // The fighter is removed from the local resting list only after the server
                // confirms the rest has ended.
                CompleteRestingOp.SendRequest(Applied<CompleteRestingResponse>(callback, () => Singleton<Assets.Scripts.Helper.RestingHelper>.Instance.RemoveFighter(fighter.ID)),
                    new CompleteRestingRequest(fighter.ID), code => Failed(code, callback));
            }
        }

        // The server ended a training or rest: its changes, then the caller's step.
        private static OperationResponseHandler<T> Applied<T>(Action<bool> callback, Action then) where T : FinishTrainingResponse
        {
            // T is constrained to FinishTrainingResponse, so both completion responses share its
            // ChangeProperties.
            return response =>
            {
                Singleton<PopupSystem>.Instance.HideLoadingAnimation();
                // Changes are applied before the follow-up and the callback, so both see the
                // updated gym and user.
                ServerChanges.Apply(response.ChangeProperties);
                if (then != null) then();
                callback(true);
            };
        }

        private static void Failed(short code, Action<bool> callback)
        {
            Singleton<PopupSystem>.Instance.HideLoadingAnimation();
            OperationErrorHandler.SimpleMessageShowPopup(code);
            callback(false);
        }
    }
}
