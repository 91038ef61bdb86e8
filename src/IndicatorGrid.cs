/*
 * Shows a row of page dots for a paged view and highlights the current page. Init must run first
 * to create the list and size the grid cells from the prefab. SetIndicators rebuilds the dots for
 * a page count, ResetIndicators makes the first dot active, and UpdateIndicator tweens from the
 * old page to the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class IndicatorGrid : MonoBehaviour {

    [SerializeField]
    private UIGrid IndicatorsGrid;
    [SerializeField]
    private GridItem IndicatorPrefab;

    private List<UISprite> Indicators;

    /// <summary>
    /// Inactive dots are tinted gray. Active and passive scale are both Vector3.one, so only the
    /// colour changes.
    /// </summary>
    private Color passiveColor = new Color(0.37f, 0.37f, 0.37f, 1f);
    private Color activeColor = Color.white;

    private Vector3 passiveScale = Vector3.one;
    private Vector3 activeScale = Vector3.one;

    private int prevScrollActiveScreen = 0;
    private int assumedAmount;

    public void Init()
    {
        Indicators = new List<UISprite>();
        IndicatorsGrid.cellWidth = IndicatorPrefab.ItemWidth + IndicatorPrefab.Pading;
        IndicatorsGrid.cellHeight = IndicatorPrefab.ItemHeight + IndicatorPrefab.Pading;
        IndicatorsGrid.pivot = UIWidget.Pivot.Center;
		IndicatorsGrid.GetComponent<UIPanel> ().SetAnchor (Singleton<ScreensManager>.Instance.UIRoot);
    }

    public void ResetIndicators(int amount)
    {
        assumedAmount = amount;
        prevScrollActiveScreen = 0;
		// The dots are hidden for a single page or none.
		IndicatorsGrid.gameObject.SetActive(amount > 1);

        if (this.Indicators.Count > 0)
        {
            this.Indicators[0].transform.localScale = activeScale;
            this.Indicators[0].color = activeColor;
        }

        for (int i = 1; i < Indicators.Count; i++)
        {
            this.Indicators[i].transform.localScale = passiveScale;
            this.Indicators[i].color = passiveColor;
        }
    }

    public void UpdateIndicator(int newIndex)
    {
        // Holds the last active index, and a repeat of the same index does nothing.
        int oldIndex = this.prevScrollActiveScreen;
        if (oldIndex == newIndex)
        {
            return;
        }
        this.prevScrollActiveScreen = newIndex;

        // Both indexes must lie within Indicators, or the list indexer throws.
        UISprite oldIndicator = this.Indicators[oldIndex];
        if (oldIndicator != null)
        {
            // Tweens run for 0.2 seconds.
            TweenColor.Begin(oldIndicator.gameObject, 0.2f, passiveColor);
            TweenScale.Begin(oldIndicator.gameObject, 0.2f, passiveScale);
        }

        UISprite newIndicator = this.Indicators[newIndex];
        if (newIndicator != null)
        {
            TweenColor.Begin(newIndicator.gameObject, 0.2f, activeColor);
            TweenScale.Begin(newIndicator.gameObject, 0.2f, activeScale);
        }


    }

    public void SetIndicators(int amount)
    {
        assumedAmount = amount;
        while (Indicators.Count > 0)
        {
            // DestroyImmediate removes the old dots at once, so only the new children are under
            // the grid in this same frame.
            DestroyImmediate(Indicators[Indicators.Count - 1].gameObject);
            Indicators.RemoveAt(Indicators.Count - 1);
        }

        for (int i = 0; i < amount; i++)
        {
            GameObject indicator = NGUITools.AddChild(IndicatorsGrid.gameObject, IndicatorPrefab.gameObject);

            Indicators.Add(indicator.GetComponent<UISprite>());
        }
        // The new dots keep the prefab's look until this reset makes index 0 active and the rest
        // gray.
        ResetIndicators(assumedAmount);
    }

}
