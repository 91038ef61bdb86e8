// The kinds of icons the IconManager makes: a fighter's face or standing figure, a gym item.
public enum IconType
{
    FighterFace,
    FighterStand,
    GymItem
}
