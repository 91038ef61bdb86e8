/*
 * Small info popup that shows text just above a given point, then fits its background to the new
 * text and position before showing.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class TouchInfoPopup : PopupPanel
{
    [SerializeField] private UILabel InfoLabel = null;
    [SerializeField] private UISprite BackSprite = null;

    public void Show(Vector2 transformPosition, string showText)
    {
        InfoLabel.text = showText;

        // Places the text 100 units above the given point. For example, (50, 200) becomes (50,
        // 300).
        InfoLabel.transform.localPosition = new Vector2(transformPosition.x, transformPosition.y + 100f);

        // Anchors are refreshed after the text and position change so the background matches the
        // new label.
        BackSprite.ResetAndUpdateAnchors();

        Show();
    }
}
