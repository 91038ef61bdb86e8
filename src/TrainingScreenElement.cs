/*
 * Base grid entry for the training screen, extended by the equipment, fighter, trainer and
 * training-type entries. SetState restyles the overlay, glow, labels and first sprite for one of
 * four states, then lets a virtual SomethingToCollect force a white glow; subclasses override that
 * check, the sorting value and the click handling. A reset callback set by subclasses is called
 * with false when a status widget reports repeated activity, and with true after a successful
 * early recovery, so the owning screen can refresh its entries.
 */
using System;
using Zadzen.DataModels;
using Common;
using Zadzen.Paralax;
using UnityEngine;


public class TrainingScreenElement : GridItem {
	[SerializeField]
	public GameObject tutorialTween;

	[SerializeField]
	protected UISprite bgOverlay;
	[SerializeField]
	protected UISprite glow;

	[SerializeField]
	protected UILabel nameLabel;
	[SerializeField]
	protected UITexture portrait;
	[SerializeField]
	protected UILabel timeCost;
	public CompabilityTabs tabs;

	protected string myValueName;
	public byte myValueId;

	protected Color originalGlow;
	protected bool selected;

	[SerializeField]
	private Animator anim;

	protected Action<TrainingScreenElement, bool> ResetElementsCaller; 

	void Awake() {
		tabs = new CompabilityTabs();
	}

	private TutorialHighlight highlight;

	public void InitAnimator() {
		if(  !anim.enabled ) {
			anim.enabled = true;
		}
	}

	protected void SetResetAction( Action<TrainingScreenElement, bool> clickAction ) {
		ResetElementsCaller = clickAction;
	}

	public string GetValueName() {
		return myValueName;
	}

	public byte GetValueId() {
		return myValueId;
	}

	public bool IsSelected() {
		return selected;
	}

	public virtual int GetSortingValue() {
		return 0;
	}

	/// <summary>
	/// This is true only when a status widget sits on this object and reports READYTOCOLLECT.
	/// </summary>
	public virtual bool ReadyToCollect() {
		if( GetComponent<StatusUpdateWidgetBase>() != null &&
			GetComponent<StatusUpdateWidgetBase>().GetStatus() == StatusUpdateWidgetBase.Status.READYTOCOLLECT ) {
			return true;
		}
		return false;
	}

	protected virtual void TrainingRepeated() {
		if( ResetElementsCaller != null ) {
			ResetElementsCaller(this, false);
		}
	}

	public override void SetState(State theState) {
		// Defaults are reset first so that every state starts from the same base: glow off, not
		// selected, and the first UISprite on this object or its children fully opaque at depth 2.
		glow.enabled = false;

		GetComponentInChildren<UISprite>().alpha = 1f;
		GetComponentInChildren<UISprite>().depth = 2;

		selected = false;

		switch(theState) {
			case State.selected:
				selected = true;
				bgOverlay.enabled = true;
				bgOverlay.color = Color.white;
				nameLabel.color = UIstandardColors.DarkGray();

				if(timeCost != null) {
					timeCost.color = UIstandardColors.DarkGray();
				}

				glow.color = Color.white;
				glow.enabled = true;
				break;
			case State.normal:

				bgOverlay.enabled = false;
				nameLabel.color = Color.white;
				if(timeCost != null) {
					timeCost.color = UIstandardColors.ReddishGray();
				}

				glow.color = new Color32(130, 193, 223, 255);
				glow.enabled = true;
				break;
			case State.limited:
				bgOverlay.enabled = false;
				nameLabel.color = UIstandardColors.LightGray();

				GetComponentInChildren<UISprite>().color = UIstandardColors.LightGray();
				GetComponentInChildren<UISprite>().depth = 0;

				timeCost.text = string.Empty;
				glow.enabled = false;

				glow.color = new Color32(130, 193, 223, 255);
				break;
			case State.inactive:
				bgOverlay.enabled = false;
				glow.enabled = false;

				if(timeCost != null) {
					timeCost.text = string.Empty;
				}

				nameLabel.color = UIstandardColors.LightGray();
				GetComponentInChildren<UISprite>().depth = 0;
				GetComponentInChildren<UISprite>().color = Color.gray;
				break;
		}

		// This runs after the switch, so an element with a finished activity keeps a white glow
		// and a raised sprite even in the limited or inactive state.
		if( SomethingToCollect() ) {
			glow.enabled = true;
			glow.color = Color.white;

			GetComponentInChildren<UISprite>().depth = 2;
		}


		base.SetState(theState);
	}

	/// <summary>
	/// Raises the early recover callback event.
	/// </summary>
	protected void EarlyRecoverCallback( bool success ) {
		if( success && ResetElementsCaller != null ) {
			ResetElementsCaller(this, true);
		}
	}

	protected virtual bool SomethingToCollect() {
		return false;
	}



	/// <summary>
	/// The highlight is built from the overlay only on the first activation; later calls just show
	/// or hide it. Deactivating before any activation does nothing.
	/// </summary>
	public void TutorialHighlight(bool _active) {
		if(highlight != null) {
			highlight.gameObject.SetActive(_active);
		} else if(_active) {
			highlight = ScreenElementsHelper.GetWidgetHighlight(bgOverlay);
		}

		if(highlight != null) {
			highlight.GetComponent<UIPanel>().depth = 3;
		}
	}
}
