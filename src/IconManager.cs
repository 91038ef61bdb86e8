using System.Collections.Generic;
using Assets.Scripts.User;

/// <summary>
/// Fighter portraits: the fighters whose faces are made ahead, so that screens show them at once.
/// </summary>
public class IconManager : Singleton<IconManager>
{
    public void PreloadFightersFromList(Dictionary<long, FighterInfo> fighters, bool reload = false)
    {
    }
}
