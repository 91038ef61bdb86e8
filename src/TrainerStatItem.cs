/*
 * Shows one skill's name, its number and a bar that compares the value with an optional second
 * value, both scaled against the configured skill maximum. Init creates the bar, so SetValues can
 * only run after Init.
 */
using Zadzen.DataModels;
using Common;
using Common.Enums;
using Common.Helpers;
using Common.Models.StorageModels.GridStorageItems;
using UnityEngine;


public class TrainerStatItem : MonoBehaviour {

	public byte SkillID { get; private set; }

	[SerializeField]
	private UILabel trainerName;
	[SerializeField]
	private UILabel value;
	[SerializeField]
	private DualProgressBar barPrefab;
	[SerializeField]
	private GameObject barAnchor;
	private DualProgressBar bar;

	public UILabel Value {
		get {
			return value;
		}
	}

	public void Init( byte skillId, int _value, int _compareValue ) {
		SkillID = skillId;
		trainerName.text = Zadzen.Storage.Storage.GetGrid<SkillGSI>().Get(skillId).ShortName + ":";

		bar = NGUITools.AddChild(barAnchor, barPrefab.gameObject).GetComponent<DualProgressBar>();
		Util.ResetTransform(bar.transform);

		SetValues(_value, _compareValue);
	}

	public void SetValues( int _value, int _compareValue ) {

		value.text = "" + _value;
		// Values become fractions of the maximum: with a maximum of 100, a value of 45 fills 0.45.
		// The float cast keeps integer division from rounding this to zero.
		bar.value = _value / (float)ConfigHelper.Get(ConfigTypes.maximum_individual_skills);

		// Any negative compare value means there is no comparison, so the extra bar is emptied.
		if( _compareValue > -1 ) {
			bar.extraValue = _compareValue / (float)ConfigHelper.Get(ConfigTypes.maximum_individual_skills);
		} else {
			bar.extraValue = 0;
		}
	}
}
