using UnityEngine;

// One kind of quick fight on the opponent type screen: its icon, title, reward and cost.
public class FightTypeSelectData
{
    public FightOpponentType fightOpponentType;
    public string textureResourceName;
    public Color titleColor;
    public string titleText;
    public int reward;
    public int cost;
}
