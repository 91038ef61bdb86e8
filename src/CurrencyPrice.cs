using UnityEngine;

/// <summary>
/// A price or a purse in gold and tokens: two labels, the tokens hidden when there are none unless both are shown.
/// </summary>
public class CurrencyPrice : MonoBehaviour
{
    [SerializeField]
    private UILabel goldLabel;

    [SerializeField]
    private UILabel tokensLabel;

    private bool showBoth;

    public void Init(int gold, int tokens, float scale, Color color, bool _showBoth, UIWidget.Pivot pivot)
    {
        showBoth = _showBoth;
        transform.localScale = Vector3.one * scale;
        goldLabel.pivot = pivot;
        tokensLabel.pivot = pivot;
        ChangeColor(color);
        UpdateValues(gold, tokens);
    }

    public void ChangeColor(Color color)
    {
        goldLabel.color = color;
        tokensLabel.color = color;
    }

    public void UpdateValues(int gold, int tokens)
    {
        goldLabel.text = gold.ToString();
        tokensLabel.text = tokens.ToString();
        tokensLabel.gameObject.SetActive(showBoth || tokens != 0);
    }
}
