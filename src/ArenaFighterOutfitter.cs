using UnityEngine;

/// <summary>
/// Dresses the people shown in a scene; in the gym, the members walking about.
/// </summary>
public class ArenaFighterOutfitter : MonoBehaviour
{
    public void OutfitMembers()
    {
    }

    public void OutfitTutorialMembers()
    {
    }
}
