/*
 * Grid entry for one hired trainer. It shows the name, discipline, star tier, training fee and how
 * long a training with this trainer would take. SetState hides the fee for limited or inactive
 * entries and recolours it otherwise. A click passes the trainer on when the trainer is free or
 * the tutorial is running; otherwise it offers collection or paid early finishing of the trainer's
 * current training.
 */
using System;
using Zadzen.DataModels;
using Assets.Scripts.Helper;
using Common;
using Common.Enums;
using Common.Helpers;
using Common.Models.StorageModels.GridStorageItems;
using I2.Loc;
using Zadzen.Operations.Message;
using Zadzen.Common.Tasks;
using Common.Operations.Messages.Client.Request.GymTraining;
using Common.Operations.Handlers;
using Common.Operations.DataTransferObjects;
using UnityEngine;
using TrainingHelper = Assets.Scripts.Helper.TrainingHelper;
using Zadzen.Storage;


public class TrainingScreen_Trainer : TrainingScreenElement {

	[SerializeField]
	private UILabel specialization;
	[SerializeField]
	private GameObject starAnchor;
	[SerializeField]
	private GameObject costAnchor;
	[SerializeField]
	private CurrencyPrice myCost;

	public TrainerGRSI Trainer { get; private set; }
	public short TrainerId { get; private set; }

	public void Init( short trainerId, Action<GridItem> clickCallback, Action<TrainingScreenElement, bool> resetCallback, byte? selectedTraining, GymBoughtItem selectedItem ) {

		Trainer = Storage.GetGrid<TrainerGSI>().Get(trainerId);

		originalGlow = glow.color;

		this.TrainerId = trainerId;

		SetClickAction(clickCallback);
		SetResetAction(resetCallback);

		nameLabel.text = Trainer.Name;

		specialization.text = Storage.GetGrid<DisciplineGSI>().Get(Trainer.DisciplineId).Name;

		int cost = 0;

		// The duration in seconds is the selected training's minutes plus the trainer's own added
		// minutes, less the selected item's reduction percent. Example: 30 + 15 minutes gives 2700
		// s; a 20 percent item subtracts 540, so 2160 s is shown.
		if(selectedTraining.HasValue){
			cost += Storage.GetGrid<TrainingTypeGSI>().Get(selectedTraining.Value).DurationInMinutes * 60;
		}
		cost += Trainer.AddDurationInMinutes * 60;
		if( selectedItem != null ) {
			cost -= (int) ( cost * (Storage.GetGrid<ItemGSI>().Get(selectedItem.ID).TrainingTimeReduce / 100f));
		}

		// Unlike the equipment entry, a time is shown even when nothing is selected, using only
		// the trainer's added minutes.
		timeCost.text = Util.IntToTimeString(cost);

		ScreenElementsHelper.GetStarsObject(Trainer.Tier, starAnchor, false, 1f);

		myCost.Init(Trainer.GetGold(Trainer.TrainingFee),
			0,
			1.2f,
			UIstandardColors.Yellow(),
			false,
			UIWidget.Pivot.Center);

		myValueName = Trainer.Name;

		GetComponent<TrainerStatusUpdateWidget>().Init(TrainerId);
		GetComponent<TrainerStatusUpdateWidget>().AttachActivityListener(TrainingRepeated);
	}

	public override void SetState(State theState) {
		// The fee's visibility and colour are applied after the base styling: hidden when inactive
		// or limited, black when selected over the white overlay, and yellow when normal.
		base.SetState(theState);
		if(theState == State.inactive || theState == State.limited) {
			myCost.gameObject.SetActive(false);
		} else if( theState == State.selected ) {
			myCost.gameObject.SetActive(true);
			myCost.ChangeColor(Color.black);
		} else if( theState == State.normal) {
			myCost.gameObject.SetActive(true);
			myCost.ChangeColor(UIstandardColors.Yellow());
		}
	}

	public override void OnGridElementClicked() {
		if( Singleton<TutorialManager>.Instance.isTutorial ) {
			// normal usage
			if( OnClickAction != null ) {
				OnClickAction(this);
			}
		} else {
			// Outside the tutorial, a trainer that is not training is passed on. A training
			// trainer with no time left is collected; otherwise early finishing is offered at the
			// interrupt cost.
			if( !GymManager.Instance.Gym.HiredTrainersDetailed[TrainerId].IsTraining ) {
				if( OnClickAction != null ) {
					OnClickAction(this);
				}
			} else {
				if( TrainingHelper.Instance.GetTimeToTrainerFinish(TrainerId) <= 0 ) {
					TrainingCollectingFunctions.ShowCompletedTraining(
						TrainingHelper.Instance.GetTraining(TrainingComponent.TRAINER,TrainerId),
						EarlyRecoverCallback);
				} else {
					PopupSystem.Instance.ShowConfirmationPopupWithCost(
						ScriptLocalization.Screens_Popup.fighters_occupiedTraining,
						ConfirmEarlyFinish,
						null,
						TrainingCollectingFunctions.CalculateTrainerInterruptCost(TrainerId));
				}
			}
		}
	}

	private void ConfirmEarlyFinish() {
		// Early finishing acts on the fighter recorded in the trainer's current training, found
		// through the gym's fighter table.
		TrainingHelper.TimingModel training = TrainingHelper.Instance.GetTraining(TrainingComponent.TRAINER, TrainerId);
		TrainingCollectingFunctions.EarlyRecoverFighter(GymManager.Instance.Gym.AllFighters[training.trainingDto.FighterId],
			EarlyRecoverCallback);
	}

	public override int GetSortingValue() {
		return Trainer.TrainingPoints;
	}
	/// <summary>
	/// Ready when a training record exists for this trainer and its remaining time is zero or less;
	/// a default TimingModel means there is no training.
	/// </summary>
	protected override bool SomethingToCollect() {
		TrainingHelper.TimingModel _trainingModel = TrainingHelper.Instance.GetTraining(TrainingComponent.TRAINER, TrainerId);

		if( !_trainingModel.Equals(default(TrainingHelper.TimingModel)) &&
			!(TrainingHelper.Instance.GetTimeToTrainerFinish(TrainerId) > 0) ) {
			return true;
		}
		return false;
	}
}
