using UnityEngine;

public class TierStars : MonoBehaviour
{
    #region Variables Declaration
    [SerializeField] private UISprite[] Stars;//Array of Sprites is used in Fighter/ Item Information.
    //Holds a Number which Will represent a Half Star State.
    private int halfStarIndex;
    private int maxTier = 5; //For fighter and weapon tier stars
    #endregion

    #region Initialize
    public void Init(int amountTier, bool isItem, float scale = 1f, bool _centered = false)
    {
        // The z scale is set to 0.
        transform.localScale = new Vector3(scale, scale, 0f);
        if (_centered)
        {
            GetComponent<UIGrid>().pivot = UIWidget.Pivot.Center;
            GetComponent<UIGrid>().enabled = true;
        }
        Set(amountTier, isItem);
    }
    #endregion

    #region Set
    public void Set(int amountTier, bool isItem)
    {
        foreach (UISprite star in Stars)
        {
            // Sprites are reset because an earlier call may have left a half star.
            star.spriteName = "StarFull_Icon_Outline";//Resetting stars
            star.gameObject.SetActive(false);
        }

        // Items are rated out of 5, fighters out of 13.
        maxTier = isItem ? 5 : 13;

        // Tier in half stars out of 10, e.g. fighter tier 7 gives 70/13 + 0.5 = 5.88, so 5 half
        // stars.
        halfStarIndex = (int)((10.0f * amountTier / maxTier) + 0.5f);
        // Lights every star that is full or partly filled; 5 half stars light stars 0 to 2.
        for (int i = 0; i < halfStarIndex; i += 2)//Full stars
            Stars[i / 2].gameObject.SetActive(true);

        // An odd count turns the last lit star into a half star.
        if (halfStarIndex % 2 != 0)//Half Star if index mod 2 not equals to 0
        {
            int index = (int)(halfStarIndex / 2f);
            Stars[index].gameObject.SetActive(true);
            Stars[index].spriteName = "StarHalf_Icon_Outline";
        }
    }
    #endregion
}
