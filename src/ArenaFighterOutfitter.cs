using UnityEngine;

/// <summary>
/// Dresses the people shown in a scene; in the gym, the members walking about.
/// </summary>
public class ArenaFighterOutfitter : MonoBehaviour
{
    public int OutfittedMembers { get; private set; }

    public void OutfitMembers()
    {
        OutfittedMembers++;
    }

    public void OutfitTutorialMembers()
    {
        OutfittedMembers++;
    }
}
