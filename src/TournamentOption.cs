/*
 * Fills one tournament choice in a list with its name, belt image and requirement labels, and
 * reports its tier back through the callback given to Init when it is clicked. Init must run
 * before any click, because the callback and tier are stored there.
 */
using System;
using Common.Enums;
using UnityEngine;
using Common;
using Zadzen.DataModels;
using Zadzen.Logger;
using Zadzen.Operations.Messages.Client.Request.Tournament;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.Operation;
using Zadzen.Operations.Message;
using Zadzen.Common.Tasks;
using Common.Operations.Handlers;
using I2.Loc;


public class TournamentOption : MonoBehaviour {

	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel timeLeftLabel;
	[SerializeField]
	private UITexture beltTexture;
	[SerializeField]
	private UISprite levelReqSprite;
	[SerializeField]
	private UILabel prestigeCostLabel;

	private TournamentTierType tournamentType;
	private Action<TournamentTierType> callback;
	private int secondsLeft;


	public void Init( string _name, int _secondsLeft, TournamentTierType ttype, Action<TournamentTierType> cb ) {
		// The name goes to this label and also to the UILabel on its first child.
		nameLabel.text = nameLabel.transform.GetChild(0).GetComponent<UILabel>().text = _name;
		secondsLeft = _secondsLeft;
		tournamentType = ttype;
		callback = cb;

		// Belt images are numbered from one, so tier value 0 loads the Resources asset "belt1" and
		// 2 loads "belt3". A missing or non-texture asset leaves the texture null.
		beltTexture.mainTexture = Resources.Load(string.Format("belt{0}", (int)ttype+1)) as Texture;

		levelReqSprite.spriteName = "save_numbers_" + 5;
		prestigeCostLabel.text = 5000.ToString();
	}

	public void OptionClicked() {
		if (callback != null)
			callback(this.tournamentType);
	}

}
