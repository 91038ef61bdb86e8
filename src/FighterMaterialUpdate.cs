using UnityEngine;

// Keeps the two fighters' materials (skin, shorts) in step with the arena's light: nothing is drawn here.
public class FighterMaterialUpdate : MonoBehaviour
{
    public void Init(Transform playerFighter, Transform opponentFighter)
    {
    }
}
