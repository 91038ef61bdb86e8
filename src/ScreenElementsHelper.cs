using UnityEngine;

/// <summary>
/// Makes the small UI elements that screens put on their anchors (prices, highlights).
/// </summary>
public static class ScreenElementsHelper
{
    private const string CurrencyPricePath = "GUI/ScreenElements/CurrencyPrice";
    private const string DoubleCurrencyPricePath = "GUI/ScreenElements/CurrencyPriceDouble";
    private const string TutorialHighlightPath = "GUI/ScreenElements/TutorialHighlight";

    public static CurrencyPrice GetCurrencyPriceObject(int gold, int tokens, GameObject anchor, Color color, bool showBoth,
        float scale = 1f, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool animate = false, bool doubleRow = false)
    {
        // doubleRow picks the two-row prefab, and the price is parented under the anchor.
        GameObject prefab = Resources.Load<GameObject>(doubleRow ? DoubleCurrencyPricePath : CurrencyPricePath);
        CurrencyPrice price = NGUITools.AddChild(anchor, prefab).GetComponent<CurrencyPrice>();
        price.Init(gold, tokens, scale, color, showBoth, pivot);
        return price;
    }

    public static TutorialHighlight GetWidgetHighlight(UIWidget widget, int offsetX = 0, int offsetY = 0)
    {
        // Parented under the widget itself, so it moves and is destroyed together with it.
        TutorialHighlight highlight = NGUITools.AddChild(widget.gameObject, Resources.Load<GameObject>(TutorialHighlightPath)).GetComponent<TutorialHighlight>();
        // A depth of 1 draws the highlight one step above the widget.
        highlight.Init(widget, offsetX, offsetY, 1);
        return highlight;
    }

    private const string TierStarsPath = "GUI/ScreenElements/TierStars";
    private const int StarCount = 5;

    // The stars of a tier on the anchor: the prefab's five star sprites and its TierStars (made where a blank prefab lacks them).
    public static TierStars GetStarsObject(byte tier, GameObject anchor, bool isItem = false, float scale = 1f)
    {
        GameObject stars = NGUITools.AddChild(anchor, Resources.Load<GameObject>(TierStarsPath));
        // Counts the prefab's sprites, inactive ones included, and adds blank ones up to five. A
        // prefab with five or more gets none added.
        for (int i = stars.GetComponentsInChildren<UISprite>(true).Length; i < StarCount; i++)
        {
            NGUITools.AddChild(stars).AddComponent<UISprite>();
        }
        // The prefab must carry TierStars at its root; nothing here adds it.
        TierStars tierStars = stars.GetComponent<TierStars>();
        tierStars.Init(tier, isItem, scale);
        return tierStars;
    }

    // The round-over message over the arena, from its prefab.
    public static RoundOverMessage GetRoundOverMessage(RoundOverType type)
    {
        // Instantiated without a parent, at the scene root, unlike the helpers above that attach
        // under an anchor.
        RoundOverMessage message = Object.Instantiate(Resources.Load<GameObject>("GUI/Fight/RoundOverMessage")).GetComponent<RoundOverMessage>();
        message.Init(type);
        return message;
    }
}
