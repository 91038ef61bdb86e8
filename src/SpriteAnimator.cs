/*
 * Animates a UISprite by cycling through numbered frame names built from baseSpriteName and an
 * index. Update adds up frame time and swaps the frame each time updateTime is passed, and
 * OnEnable restarts at frame 0 so every activation begins from the first frame.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
    private UISprite sprite;
    float currentTime = 0;
    int currentSpriteCount = 0;
    string baseSpriteName = "TruckWheel_loop 6.";
    float updateTime = 0.05f;
    int dSpriteChange = 3;
    int maxSpriteCount = 102;

    void Awake()
    {
        sprite = this.GetComponent<UISprite>();
    }

    void Update()
    {
        // The timer is checked before deltaTime is added, so a change happens on the first Update
        // after more than 0.05 s has built up.
        if (currentTime > updateTime)
        {
            currentTime = 0f;
            ChangeSprite();
        }
        currentTime += Time.deltaTime;
    }

    void ChangeSprite()
    {
        sprite.spriteName = baseSpriteName + currentSpriteCount;
        currentSpriteCount += dSpriteChange;
        // Indices go 0, 3, … 102; the next step gives 105, which is above 102 and resets to 0, so
        // the loop shows 35 frames.
        if (currentSpriteCount > maxSpriteCount)
        {
            currentSpriteCount = 0;
        }
    }

    private void OnEnable()
    {
        currentSpriteCount = 0;
        currentTime = 0f;
        ChangeSprite();
    }
}
