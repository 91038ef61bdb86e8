/*
 * Sizes a UIGrid's cell height for one tournament stage, doubling the height for each step of the
 * height multiplier.
 */
using Zadzen.DataModels;
using Common;
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Paralax;
using UnityEngine;

public class TournamentStageGrid : MonoBehaviour {

	public UIGrid grid;
	[SerializeField] private float defaultHeight;
	public float heightMultiplier;
	private float partFactor;
	private int offset;

	public Vector2 adjust;
	public Vector2 stuff;
	public float factor;
	public float shrink;

	public void Init( int _heightMultiplier, float part, int _offset) {
		partFactor = part;
		offset = _offset;
		heightMultiplier = _heightMultiplier;
		// Height grows as a power of two: a default of 100 with multiplier 3 gives 100 × 8 = 800.
		grid.cellHeight = this.defaultHeight * Mathf.Pow(2f, this.heightMultiplier);
	}

	public void ScrollUpdated(float scrollX, float scrollY) {
	}
}
