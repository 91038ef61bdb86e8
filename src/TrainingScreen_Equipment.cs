/*
 * Grid entry for a group of bought gym items shown as one entry, with the first ID in Items acting
 * as the representative copy. Init shows how long a training would take with this item's reduction
 * applied, orders the copies, and ties the status widget to the top copy. A click passes the entry
 * on when a free copy exists; otherwise it offers early finishing or collection of the top copy's
 * training. SortByCoolDown runs before each of these steps so that the top copy is current.
 */
using System;
using Zadzen.DataModels;
using Assets.Scripts.Helper;
using Common;
using Zadzen.Operations.DataTransferObjects;
using Common.Helpers;
using Common.Models.StorageModels.GridStorageItems;
using Common.Enums;
using I2.Loc;
using Zadzen.Operations.Message;
using Zadzen.Common.Tasks;
using System.Collections.Generic;
using Common.Operations.Messages.Client.Request.GymTraining;
using Common.Operations.Handlers;
using Common.Operations.DataTransferObjects;
using System.Linq;
using UnityEngine;
using TrainingHelper = Assets.Scripts.Helper.TrainingHelper;


public class TrainingScreen_Equipment : TrainingScreenElement {

	[SerializeField]
	private GameObject starAnchor;
	[SerializeField]
	private UILabel copyLabel;
	public List<long> Items { get; private set; }

	public int reductionPercent = 0;

	public void Init( List<long> theItems, Action<GridItem> clickCallback, Action<TrainingScreenElement, bool> resetCallback, Texture2D _icon, byte? selectedTraining, short? selectedTrainer) {
		Items = new List<long>();

		originalGlow = glow.color;

		portrait.mainTexture = _icon;

		SetClickAction(clickCallback);
		SetResetAction(resetCallback);

		GymBoughtItem _item = GymManager.Instance.Gym.GetBoughtItem(theItems[0]);

		nameLabel.text = _item.DisplayName;

		Items = theItems;

		reductionPercent = Zadzen.Storage.Storage.GetGrid<ItemGSI>().Get(_item.ID).TrainingTimeReduce;

		int cost = 0;

		if(selectedTraining.HasValue){
			// Durations are converted from minutes to seconds before the item's reduction is
			// applied.
			cost += Zadzen.Storage.Storage.GetGrid<TrainingTypeGSI>().Get(selectedTraining.Value).DurationInMinutes * 60;
		}
		if(selectedTrainer.HasValue) {
			cost += Zadzen.Storage.Storage.GetGrid<TrainerGSI>().Get(selectedTrainer.Value).AddDurationInMinutes * 60;
		}

		// With nothing selected the cost stays 0 and the label shows the reduction itself, such as
		// "25%". Example: 30 minutes of training plus 10 trainer minutes gives 2400 s; a 25
		// percent reduction subtracts 600, so the label shows 1800 s.
		if( cost > 1 ) {
			cost -= (int) (cost * ( reductionPercent / 100f) );
			timeCost.text = Util.IntToTimeString(cost);
		} else {
			timeCost.text = "" + reductionPercent + "%";
		}

		ScreenElementsHelper.GetStarsObject(_item.Tier, starAnchor, true, 1f);

		myValueName = _item.DisplayName;

		SortByCoolDown();
		UpdateCopies();

		// The status widget tracks whichever copy sorted first, which is not necessarily
		// theItems[0].
		GetComponent<ItemStatusUpdateWidget>().Init(Items[0]);
		GetComponent<ItemStatusUpdateWidget>().AttachActivityListener(TrainingRepeated);
	}

	public override void OnGridElementClicked() {
		SortByCoolDown();
		if( GetTopFreeItem().HasValue && !SomethingToCollect()) {
			if( OnClickAction != null ) {
				OnClickAction(this);
			}
		} else {
			
			TrainingHelper.TimingModel _trainingModel = TrainingHelper.Instance.GetTraining(TrainingComponent.ITEM, Items[0]);

			// A default TimingModel, or one without a training DTO, means no training was found
			// for the top copy, and the click is ignored.
			if( !_trainingModel.Equals(default(TrainingHelper.TimingModel)) && _trainingModel.trainingDto != null) {
				if( TrainingHelper.Instance.GetTimeToItemFinish(Items[0]) > 0 ) {
					PopupSystem.Instance.ShowConfirmationPopupWithCost(
						ScriptLocalization.Screens_Popup.fighters_occupiedTraining,
						ConfirmEarlyFinish,
						null,
						TrainingCollectingFunctions.CalculateItemInterruptCost(Items[0]));
				} else {
					TrainingCollectingFunctions.ShowCompletedTraining(_trainingModel,
						EarlyRecoverCallback);
				}
			}
		}
	}
	/// <summary>
	/// Only the top copy is checked: it must be in use and have no time remaining.
	/// </summary>
	protected override bool SomethingToCollect() {
		if( GymManager.Instance.Gym.GetBoughtItem(Items[0]).InUse && 
			!(TrainingHelper.Instance.GetTimeToItemFinish(Items[0]) > 0) ) {
			return true;
		}

		return false;
	}

	private void ConfirmEarlyFinish() {
		// Re-sorting picks the current top copy before its training's fighter is recovered early.
		SortByCoolDown();
		TrainingHelper.TimingModel training = TrainingHelper.Instance.GetTraining(TrainingComponent.ITEM, Items[0]);
		TrainingCollectingFunctions.EarlyRecoverFighter(GymManager.Instance.Gym.AllFighters[training.trainingDto.FighterId], 
			EarlyRecoverCallback);
	}
		

	public long? GetTopItemID() {
		if( Items.Count == 0 ) {
			return null;
		}
		return Items[0];
	}

	/// <summary>
	/// Returns the first copy in the current order that is not in use, or null when every copy is
	/// busy.
	/// </summary>
	private long? GetTopFreeItem() {
		foreach(long itemID in Items) {
			if(!GymManager.Instance.Gym.GetBoughtItem(itemID).InUse) {
				return itemID;
			}
		}
		return null;
	}

	/// <summary>
	/// Orders copies unblocked before blocked, then free before in use, then by least time left.
	/// With one copy or none the list is left as it is. Example: for two unblocked copies, A in use
	/// with 300 s left and B free, B comes first.
	/// </summary>
	public void SortByCoolDown() {
		if(Items.Count > 1) {
			Dictionary<GymBoughtItem, int> tempDictionary = new Dictionary<GymBoughtItem, int>();

			foreach(long itemID in Items) {
				tempDictionary.Add(GymManager.Instance.Gym.GetBoughtItem(itemID), 
					TrainingHelper.Instance.GetTimeToItemFinish(itemID) );
			}
			List< KeyValuePair< GymBoughtItem, int >> sortedTempDictionary = tempDictionary.ToList();
			sortedTempDictionary.Sort(delegate(KeyValuePair<GymBoughtItem, int> a, KeyValuePair<GymBoughtItem, int> b)	{
				return ItemSorting(a, b);
			});
			Items = new List<long>();

			foreach(KeyValuePair<GymBoughtItem, int> pair in sortedTempDictionary) {
				Items.Add(pair.Key.BoughtID);
			}
		}
	}

	private int ItemSorting(KeyValuePair<GymBoughtItem, int> aComp, KeyValuePair<GymBoughtItem, int> bComp) {
		int sortValue = 0;

		// bool.CompareTo ranks false below true, so unblocked and unused copies come earlier.
		sortValue = aComp.Key.GymSceneItem.IsBlocked().CompareTo(bComp.Key.GymSceneItem.IsBlocked());
		if(sortValue == 0) {
			sortValue = aComp.Key.InUse.CompareTo(bComp.Key.InUse);
		}
		if(sortValue == 0) {
			sortValue = aComp.Value.CompareTo(bComp.Value);
		}

		return sortValue;
	}

	public void UpdateCopies() {
		if(Items.Count > 1) {
			int available = Items.Count;
			foreach(long itemID in Items) {
				if(GymManager.Instance.Gym.GetBoughtItem(itemID).InUse) {
					available--;
				}
			}
			// Example: three copies with one in use show "2/3"; a single copy shows nothing.
			copyLabel.text = available + "/" + Items.Count;
		} else {
			copyLabel.text = string.Empty;
		}
	}

	public bool IsDuplicate(ItemGRSI item) {
		// This requires at least one item, since reading Value on an empty result throws.
		GymBoughtItem topItem = GymManager.Instance.Gym.GetBoughtItem(GetTopItemID().Value);
		if(item.DisplayName.Equals(topItem.DisplayName) && item.Tier == topItem.Tier) {
			return true;
		}

		return false;
	}

	public int CompareTo(TrainingScreen_Equipment other) {
		// The operands are swapped so that entries with something to collect sort first. After
		// that, a lower compatibility state sorts first, then a larger reduction percent, so 30
		// comes before 20.
		int _result = other.SomethingToCollect().CompareTo(SomethingToCollect());
		if(_result != 0) {
			return _result;
		}

		if(tabs.GetMyCompabilityItem().GetCompabilityState() > other.tabs.GetMyCompabilityItem().GetCompabilityState()) {
			return 1; 
		} else if(tabs.GetMyCompabilityItem().GetCompabilityState() < other.tabs.GetMyCompabilityItem().GetCompabilityState()) {
			return -1;
		}
		if(reductionPercent < other.reductionPercent) {
			return 1;
		} else if(reductionPercent > other.reductionPercent) {
			return -1;
		}

		return 0;
	}
}
