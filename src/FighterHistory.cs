/*
 * Shows a paged list of one fighter's past fights. Init stores the fighter before running the base
 * setup. GetData asks the server for a window of history and passes each fight, paired with the
 * fighter's ID, to the grid callback. On the first CullShow, a coroutine pins the scroll view to
 * its start every frame until SlideDone clears the swiping flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Bases;
using Common.Operations.RequestAndResponse;
using UnityEngine;

public class FighterHistory : InfiniteGridScreen
{
	[SerializeField]
	private UILabel noHistoryLabel;

	private FighterInfo fighter;

	private bool started;

	public bool swiping;

	/// <summary>
	/// Does nothing, so the screen is only set up through the fighter overload, which calls
	/// base.Init itself.
	/// </summary>
	public override void Init()
	{
	}

	public void Init(FighterInfo _fighter)
	{
		fighter = _fighter;
		// The fighter is stored first because GetData and RefreshScreen both read it.
		base.Init();
	}

	public override void CullShow()
	{
		if (!started)
		{
			scrollViewManager.mScrollView.ResetPosition();
			started = true;
			swiping = true;
			// Unity cannot start a coroutine on an inactive GameObject, so the pinning loop is
			// skipped while hidden.
			if (base.gameObject.activeSelf)
			{
				StartCoroutine(Fixate());
			}
		}
		else
		{
			scrollViewManager.mScrollView.ResetPosition();
		}
		base.CullShow();
	}

	private IEnumerator Fixate()
	{
		while (swiping)
		{
			scrollViewManager.mScrollView.panel.ResetAndUpdateAnchors();
			scrollViewManager.mGrid.transform.localPosition = Vector3.zero;
			scrollViewManager.mScrollView.ResetPosition();
			yield return new WaitForEndOfFrame();
		}
		// After swiping ends, waits two more frames before re-anchoring once more.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		scrollViewManager.mScrollView.panel.ResetAndUpdateAnchors();
		scrollViewManager.mScrollView.ResetPosition();
	}

	public override void SlideDone()
	{
		base.SlideDone();
		swiping = false;
	}

	public override void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
	{
		if (!gotAllTheData)
		{
			Singleton<PopupSystem>.Instance.ShowLoadingAnimation();
			base.GetData(startPlace, count, receivedCallback);
			// startPlace and count are narrowed to short and byte, so they must fit those ranges.
			var data = new FightHistoryRequest(fighter.ID, (short)startPlace, (byte)count);
			CustomNetwork.Operations.FightHistoryOp.SendRequest(delegate(FightHistoryResponse response)
			{
				Singleton<PopupSystem>.Instance.HideLoadingAnimation();
				// The response can arrive after the screen is gone, so nothing is touched unless
				// it is still alive.
				if (isAlive && !(base.gameObject == null))
				{
					List<object> list = new List<object>();
					foreach (FightHistoryDTO fight in response.GetFights())
					{
						list.Add(new KeyValuePair<FightHistoryDTO, long>(fight, fighter.ID));
					}
					if (receivedCallback != null)
					{
						receivedCallback(list);
					}
					if (noHistoryLabel != null)
					{
						// The empty-state label shows only when the grid holds no items after this
						// batch.
						noHistoryLabel.gameObject.SetActive(scrollViewManager.itemDatas.Count == 0);
					}
				}
			}, data, delegate(short errorCode)
			{
				Singleton<PopupSystem>.Instance.HideLoadingAnimation();
				// Failures are only logged, but the loading animation is hidden on both paths.
				OperationErrorHandler.OnlyWriteLogs(errorCode);
			});
		}
	}

	public override void RefreshScreen()
	{
		if (fighter == null)
		{
			return;
		}
		// The title is red when the fighter's ID is among the gym's fighters, otherwise blue.
		Color titleColor = !Singleton<GymManager>.Instance.Gym.AllFighters.Any((KeyValuePair<long, FighterInfo> f) => f.Value.ID == fighter.ID) ? Color.blue : Color.red;
		NavigationPanelHelper.ChangeCrossPanelTitle(fighter.fighterSimpleDTO.Info.GetFighterInfo().GetFullname(), false, titleColor);
		base.RefreshScreen();
	}
}
