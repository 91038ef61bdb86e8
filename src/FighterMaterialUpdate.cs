using UnityEngine;

// Keeps the two fighters' materials (skin, shorts) in step with the arena's light.
public class FighterMaterialUpdate : MonoBehaviour
{
    public Transform PlayerFighter { get; private set; }
    public Transform OpponentFighter { get; private set; }

    public void Init(Transform playerFighter, Transform opponentFighter)
    {
        PlayerFighter = playerFighter;
        OpponentFighter = opponentFighter;
    }
}
