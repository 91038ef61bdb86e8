/*
 * Grid entry for one fighter. It shows the name, portrait and level bar, and on click it either
 * passes the fighter on or handles the fighter's current training or rest. The level bar is
 * rebuilt whenever the gym reports a skill change, through a handler attached on enable and
 * removed on destroy.
 */
using System;
using Zadzen.DataModels;
using Assets.Scripts.Graphics.Other;
using Assets.Scripts.Helper;
using Assets.Scripts.User;
using Common;
using Zadzen.Operations.DataTransferObjects;
using Common.Helpers;
using I2.Loc;
using Zadzen.Operations.Message;
using Zadzen.Common.Tasks;
using Common.Operations.Messages.Client.Request.GymTraining;
using Common.Operations.Handlers;
using Common.Operations.DataTransferObjects;
using Common.Operations;
using UnityEngine;
using TrainingHelper = Assets.Scripts.Helper.TrainingHelper;
using RestingHelper = Common.Helpers.RestingHelper;


public class TrainingScreen_Fighter : TrainingScreenElement {

	public FighterInfo Fighter { get; private set; }
	[SerializeField]
	private LevelBar LevelBar;

	public void Init( FighterInfo fighter, Action<GridItem> clickCallback, Action<TrainingScreenElement, bool> resetCallback, Texture2D icon ) {
		originalGlow = glow.color;

		// A null icon keeps whatever texture the portrait already has.
		if(icon != null) {
			portrait.mainTexture = icon;
		}
		SetClickAction(clickCallback);
		SetResetAction(resetCallback);

		Fighter = fighter;
		nameLabel.text = fighter.fighterSimpleDTO.FighterInfo().GetFullname();

		LevelBar.Init(fighter);

		GetComponent<FighterStatusUpdateWidget>().Init(fighter);
		GetComponent<FighterStatusUpdateWidget>().AttachActivityListener(TrainingRepeated);
	}

	public void SetSelected( bool value ) {
		SetState(value? State.selected : State.normal);
	}

	public override int GetSortingValue() {
		return (int)Fighter.ID;
	}

	public override void OnGridElementClicked() {

		// During the tutorial a click always passes through, even for a busy fighter.
		if( Singleton<TutorialManager>.Instance.isTutorial || Fighter.IsAvailable() ) {
			// normal usage
			if(OnClickAction != null) {
				OnClickAction(this);
			}

		} else if(Fighter.IsTraining) {
			// A finished training is collected directly; an unfinished one asks the player to pay
			// for early finishing. A fighter that is neither available, training nor resting gets
			// no response.
			if(TrainingHelper.Instance.GetTimeToFinish(Fighter.ID) <= 0) {
				TrainingCollectingFunctions.ShowCompletedTraining(Fighter.ID, EarlyRecoverCallback );
			} else {
				PopupSystem.Instance.ShowConfirmationPopupWithCost(
					ScriptLocalization.Screens_Popup.fighters_occupiedTraining,
					ConfirmEarlyFinish,
					null,
					TrainingCollectingFunctions.CalculateFighterInterruptCost(Fighter.ID));
			}
		} else if( Fighter.IsResting ) {
			// A resting fighter uses the first entry of RestingHelper's completion fee as the
			// popup cost.
			PopupSystem.Instance.ShowConfirmationPopupWithCost(
				ScriptLocalization.Screens_Popup.fighters_recoverConfirm,
				ConfirmEarlyFinish,
				null,
				RestingHelper.CompleteFee()[0]);
		}
	}

	private void ConfirmEarlyFinish() {
		TrainingCollectingFunctions.EarlyRecoverFighter(Fighter, EarlyRecoverCallback);
	}

	protected override bool SomethingToCollect() {
		if( Fighter.IsTraining &&
			!(TrainingHelper.Instance.GetTimeToFinish(Fighter.ID) > 0) ) {
			return true;
		}

		return false;
	}

	void OnEnable() {
		// Removing the handler before adding it keeps a single subscription across repeated
		// enables.
		Singleton<GymManager>.Instance.Gym.OnChangedSkills -= SkillUpdated;
		Singleton<GymManager>.Instance.Gym.OnChangedSkills += SkillUpdated;
	}

	void OnDestroy() {
		Singleton<GymManager>.Instance.Gym.OnChangedSkills -= SkillUpdated;
	}

	/// <summary>
	/// The DTO is not inspected, so every fighter entry refreshes on any skill change.
	/// </summary>
	private void SkillUpdated(FighterSkillFullDTO dto) {
		LevelBar.Init(Fighter);
	}
}
