/*
 * Shows a popup card with a player's manager profile, with options to visit their gym or send a
 * friend request. Init must come first: it stores the user id that every later request uses and
 * keeps the profile response that VisitPressed passes to the gym visit screen. Each request
 * reports a failure through a message popup, and a failed profile load also destroys the card.
 */
using Common.Operations.RequestAndResponse;
using UnityEngine;
using Zadzen.Operations.CustomOperations;
using Assets.Common.Helpers;
using CustomNetwork.Operations;
using Common.Operations.DataTransferObjects;
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

public class ManagerProfile : MonoBehaviour {
	[SerializeField]
	private UILabel managerNameLabel;
	[SerializeField]
	private UILabel gymNameLabel;
	[SerializeField]
	private UILabel currentRankLabel;
	[SerializeField]
	private UILabel bestRankLabel;
	[SerializeField]
	private UILabel cashLabel;
	[SerializeField]
	private UILabel prestigeLabel;
	[SerializeField]
	private UILabel membersLabel;
	[SerializeField]
	private UILabel fightersLabel;
	[SerializeField]
	private UISprite flag;
	[SerializeField]
	private UISprite gymType;
	[SerializeField]
	private TweenAlpha alphaTween;

	private long id;
	private ManagerProfileInfoResponse managerProfileResponse;

	public void Init (long userID)
	{
		id = userID;
		ManagerProfileInfoOp.SendRequest(new OperationResponseHandler<ManagerProfileInfoResponse>(response => {
			// Unity objects compare equal to null once destroyed, so a response that arrives after
			// the card has closed is dropped.
			if (this == null) {
				return;
			}
			managerProfileResponse = response;
			managerNameLabel.text = response.ManagerName.UppercaseFirst();
			gymNameLabel.text = response.GymName.UppercaseFirst();
			// The current trophy count is clamped at zero, while the best count is shown as is in
			// parentheses; for example, -5 and 40 display as 0 and (40).
			currentRankLabel.text = Mathf.Max(0, response.Trophies).ToString();
			bestRankLabel.text = string.Format("({0})", response.MaxTrophies);
			cashLabel.text = response.Cash.ToString();
			prestigeLabel.text = response.Prestige.ToString();
			membersLabel.text = response.Members.ToString();
			fightersLabel.text = response.Fighters.ToString();
			flag.spriteName = FighterHelper.Instance.GetFlagSpriteName(response.Nationality);
			gymType.spriteName = "GymPreRenders_" + response.GymType;
			// Plays the alpha tween only after all fields are filled.
			alphaTween.Toggle();
		}), new ManagerProfileInfoRequest(userID), errorCode => {
			OperationErrorHandler.SimpleMessageShowPopup(errorCode, () => {
				if (this != null) {
					Destroy(gameObject);
				}
			});
		});
	}

	public void VisitPressed ()
	{
		GymInfoOp.SendRequest(new OperationResponseHandler<GymInfoResponse>(response => {
			// After the gym scene loads, the card is destroyed, the gym items are keyed by Id (Add
			// throws on a repeated Id), the titled screen closes, and the visit screen gets the
			// stored profile plus whether the gym is the user's own.
			Singleton<LoadingManager>.Instance.LoadGymScene((GymPrefabType) response.StorageGymTypeId, () => {
				BackgroundPressed();
				Dictionary<long, GymBoughtItem> gymItems = new Dictionary<long, GymBoughtItem>();
				foreach (GymItemDTO item in response.GymItems.ToDTOEnumerable<GymItemDTO>())
				{
					gymItems.Add(item.Id, new GymBoughtItem(item));
				}
				ScreensManager.Instance.CurrentTitleWithCross.Close(false);
				GymVisitScreen gymScreen = (GymVisitScreen) ScreensManager.Instance.
					OpenNewBundleScreen(MMAScreen_Type.Social_GymVisit, true, false, true, false);
				gymScreen.Init(managerProfileResponse, gymItems, id == AccountState.User.Id);
			});
		}), new GymInfoRequest(id), errorCode => {
			OperationErrorHandler.SimpleMessageShowPopup(errorCode);
		});
	}

	public void BackgroundPressed ()
	{
		Destroy(gameObject);
	}

	public void AddFriend ()
	{
		FriendsRequestOp.SendRequest(new OperationResponseHandler<FriendsRequestResponse>(response => {
			PopupSystem.Instance.ShowMessagePopup(I2.Loc.ScriptLocalization.Screens_Popup.friends_requestSent);
		}), new FriendsRequestRequest(id), errorCode => {
			OperationErrorHandler.SimpleMessageShowPopup(errorCode);
		});
	}
}
