/*
 * Grid entry for one training type. It shows the name and an optional texture, keeps the type id
 * as the element's value id, and sets only a click callback, with no reset action.
 */
using System;
using Zadzen.DataModels;
using Assets.Scripts.Helper;
using Common;
using Common.Enums;
using Common.Helpers;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.Messages.Client.Request.GymTraining;

using UnityEngine;


public class TrainingScreen_Training : TrainingScreenElement {

	public TrainingTypeGRSI TrainingData { get; private set; }

	public void Init( byte trainingTypeGRSIId, TrainingTypeGRSI trainingData, Texture _tex, Action<GridItem> clickCallback ) {
		myValueId = trainingTypeGRSIId;

		originalGlow = glow.color;

		TrainingData = trainingData;

		SetClickAction(clickCallback);

		nameLabel.text = trainingData.Name;

		if(_tex != null) {
			portrait.mainTexture = _tex;
		}

		timeCost.text = string.Empty;

		myValueName = trainingData.Name;
	}

	public override void SetState(State theState) {
		// An inactive entry gets its first sprite at half opacity, after the base has reset that
		// sprite to full opacity.
		base.SetState(theState);
		if(theState == State.inactive) {
			GetComponentInChildren<UISprite>().alpha = 0.5f;
		}
	}
}
