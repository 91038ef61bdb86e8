using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The quests screen (Manager_Achievements): a row (AchievementElement) for each quest to show and each achievement;
/// a claimed reward lists them again.
/// </summary>
public class AchievementsScreen : InfiniteGridScreen
{
    public override void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
    {
        AchievementManager quests = Singleton<AchievementManager>.Instance;
        receivedCallback(quests.GetShowableQuests().Concat(quests.GetAllAchievements()).Skip(startPlace).Take(count).Cast<object>().ToList());
    }

    protected override void TableCellCreated(GameObject theObject)
    {
        theObject.GetComponent<AchievementElement>().Init(claimed => ResetData());
    }
}
