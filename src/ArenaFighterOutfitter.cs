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

    // The arena's two fighters, made from the fighter prefab (the boss's for a campaign boss).
    public GameObject PlayerFighterObject { get; private set; }
    public GameObject OpponentFighterObject { get; private set; }

    public void OutfitFighters(Common.Operations.DataTransferObjects.FighterSimpleDTO player, Common.Operations.DataTransferObjects.FighterSimpleDTO opponent, bool opponentIsBoss)
    {
        MakeFighters(opponentIsBoss);
    }

    // The tutorial's fighters, by their appearance bytes.
    public void OutfitFighters(byte[] playerAppearance, bool playerIsMale, byte[] opponentAppearance, bool opponentIsMale, bool opponentIsBoss = false)
    {
        MakeFighters(opponentIsBoss);
    }

    private void MakeFighters(bool opponentIsBoss)
    {
        PlayerFighterObject = Instantiate(Resources.Load<GameObject>("Fighters/Fighter"));
        OpponentFighterObject = Instantiate(Resources.Load<GameObject>(opponentIsBoss ? "Fighters/Boss" : "Fighters/Fighter"));
    }
}
