/*
 * Keeps the player's quest and achievement list received from elsewhere, serves filtered views of
 * it to UI code, and holds daily reward data. SetQuests replaces the list, while UpdateQuests
 * merges by StorageQuestId and, on the main screen, refreshes notifications and raises
 * AchievementPingers. Reads through UserQuests sort the shared list in place. IsQuest tells quests
 * from achievements with a map built once from the QuestGSI and QuestItemsGSI grids. Seen flags
 * live in PlayerPrefs, and FakeStorage reads and writes per-quest progress there under keys that
 * start with "AP_".
 */
using Common.Enums;
using Common.Helpers;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zadzen.Storage;

/// <summary>
/// Manage achievement system
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
    /// <summary>
    /// Rank used by CompareQuests: Complete 1, InProgress 2, Rewarded 3. It is built on the first
    /// read of UserQuests.
    /// </summary>
    private Dictionary<QuestStatus, int> sortOrder;

    public UserDailyRewardDTO dailyRewardsData { get; private set; }

    public event AchievementPingerEventHandler AchievementPingers;
    public delegate void AchievementPingerEventHandler();

    public List<UserQuestDTO> UserQuests
    {
        get
        {
            if (sortOrder == null)
            {
                sortOrder = new Dictionary<QuestStatus, int>();
                sortOrder.Add(QuestStatus.Complete, 1);
                sortOrder.Add(QuestStatus.InProgress, 2);
                sortOrder.Add(QuestStatus.Rewarded, 3);
            }
           // Sorts the stored list itself and returns that same instance, not a copy, so every
           // read reorders what the other userQuests-based methods see.
           userQuests.Sort(CompareQuests);
           return userQuests;
        }
    }
    private List<UserQuestDTO> userQuests = new List<UserQuestDTO>();

    private int CompareQuests(UserQuestDTO a, UserQuestDTO b)
    {
        // Status rank decides first. A status outside the three keys throws KeyNotFoundException
        // here.
        var compareResult = sortOrder[(QuestStatus)a.QuestStatus].CompareTo(sortOrder[(QuestStatus)b.QuestStatus]);
        if (compareResult != 0)
            return compareResult;
        // Same rank and not InProgress means both are Complete or both Rewarded. The later
        // CompletedAt comes first because b is compared to a.
        if (a.QuestStatus != (byte)QuestStatus.InProgress)
        {
            return b.CompletedAt.CompareTo(a.CompletedAt);
        }
        else if (b.QuestStatus == (byte)QuestStatus.InProgress)
        {
            // Fraction done: Progress 3 of ActionCount 10 gives 0.3, so a quest at 0.8 sorts ahead
            // of it.
            float progress1 = (float)a.Progress / (float)QuestHelper.GetQuest(a.StorageQuestId).ActionCount;
            float progress2 = (float)b.Progress / (float)QuestHelper.GetQuest(b.StorageQuestId).ActionCount;
            return progress2.CompareTo(progress1); //reverse for progress bar
        }
        return 1;
    }

    /// <summary>
    /// Storage of progress quests not-yet-syncronized with PlayerPrefs
    /// </summary>
    private List<UserQuestDTO> LocalUserQuests
    {
        get
        {
            // Read from disk once on first access and then cached, so later PlayerPrefs writes are
            // not reflected.
            if (_localUserQuests == null)
                _localUserQuests = ProgressListFromDisk();
            return _localUserQuests;
        }
    }
    private List<UserQuestDTO> _localUserQuests;

    /// <summary>
    /// Creates a List of UserQuestDTOS from saved PlayerPrefs data (by quest ID)
    /// </summary>
    private List<UserQuestDTO> ProgressListFromDisk()
    {
        var result = new List<UserQuestDTO>();

        // Goes through the sorting UserQuests getter, so this also reorders userQuests. Only
        // quests with saved progress above zero are returned.
        foreach (var item in UserQuests)
        {
            UserQuestDTO localQuest = FakeStorage.ReadProgressFromDisk(item.StorageQuestId);
            if (localQuest != null)
                result.Add(localQuest);
        }
        return result;
    }

    //Fill the books
    public void SetQuests(IEnumerable<UserQuestDTO> quests)
    {
        // Replaces the whole list, so quests absent from the new set are dropped.
        userQuests.Clear();
        foreach (var quest in quests)
        {
            userQuests.Add(quest);
        }
    }

    public void UpdateQuests(IEnumerable<UserQuestDTO> quests)
    {
        foreach (var theQuest in quests)
        {
            // Matched by StorageQuestId: an existing entry is updated in place and an unknown one
            // is appended.
            UserQuestDTO quest = userQuests.Find(x => x.StorageQuestId.Equals(theQuest.StorageQuestId));
            if (quest != null)
            {
                quest.Update(theQuest);
            }
            else
            {
                userQuests.Add(theQuest);
            }
        }
        // Notifications and pinger callbacks fire only while the main screen is current. On other
        // screens the data changes without any signal.
        if (ScreensManager.Instance.CurrentScreen != null && ScreensManager.Instance.CurrentScreen.ScreenType == MMAScreen_Type.Main)
        {
            NotificationManager.Instance.UpdateNotifications();
            if (AchievementPingers != null)
            {
                AchievementPingers();
            }
        }
    }

    public List<UserQuestDTO> GetClaimableAchievements()
    {
        // Only ids below 10000 are considered, as in the other public filters.
        return userQuests.FindAll(x => x.StorageQuestId < 10000 && x.QuestStatus == (int)QuestStatus.Complete);
    }

    public List<UserQuestDTO> GetShowableQuests()
    {
        List<UserQuestDTO> result = userQuests.FindAll(x => x.StorageQuestId < 10000 && (x.QuestStatus == (int)QuestStatus.Complete|| x.QuestStatus == (int)QuestStatus.InProgress ) && IsQuest(x.StorageQuestId));
        foreach (var q in result)
        {
            // Side effect: every returned quest gets its PlayerPrefs seen flag, which lowers
            // GetAmountOfUnseenQuests.
            MarkAsSeen(q.StorageQuestId);
        }
        return result;
    }

    public List<UserQuestDTO> GetAllAchievements()
    {
        return this.UserQuests.FindAll(o => o.StorageQuestId < 10000 && !IsQuest(o.StorageQuestId));
    }

    private Dictionary<short, bool> isItQuest;

    private bool IsQuest(short id)
    {
        // Built on the first call from both grids. Add throws ArgumentException if an id occurs in
        // both. Any type other than Achivement counts as a quest.
        if(isItQuest == null)
        {
            isItQuest = new Dictionary<short, bool>();
            foreach (KeyValuePair<short, QuestGRSI> kvp in Storage.GetGrid<QuestGSI>().Values)
            {
                isItQuest.Add(kvp.Key, kvp.Value.Type != QuestType.Achivement);
            }
            foreach (KeyValuePair<short, QuestItemsGRSI> kvp in Storage.GetGrid<QuestItemsGSI>().Values)
            {
                isItQuest.Add(kvp.Key, kvp.Value.Type != QuestType.Achivement);
            }
        }
        bool isIt;
        // Ids missing from both grids leave isIt false, so they count as achievements in
        // GetAllAchievements.
        isItQuest.TryGetValue(id, out isIt);
        return isIt;
    }

    public int GetAmountOfUnseenQuests()
    {
        var count = 0;
        foreach (var q in userQuests)
        {
            // Counts in-progress storage quests that are not achievements and whose seen flag is
            // unset.
            if (q.QuestStatus == (int)QuestStatus.InProgress && q.IsStorageQuest && IsQuest(q.StorageQuestId) && !IsMarkedAsSeen( q.StorageQuestId)) 
                count++;
        }
        return count;
    }

    private string seenQuestPrefix = "QuestIDmarkedAsSeen_";

    private bool IsMarkedAsSeen(short id)
    {
        // A missing key reads as 0, so a quest counts as unseen by default.
        if (PlayerPrefs.GetInt(seenQuestPrefix + id) < 1)
            return false;
        return true;
    }

    private void MarkAsSeen(short id)
    {
        PlayerPrefs.SetInt(seenQuestPrefix + id, 1);
    }

    /// <summary>
    /// Gathers the NavigationValues of in-progress OneTime quests from QuestGSI whose Action equals
    /// questAction, and ids can repeat across quests. An empty list means no quest matched. A
    /// matching quest with no NavigationValues stops the scan and returns null.
    /// </summary>
    public List<short> GetProgressQuestItemIDs(QuestAction questAction)
    {
        var progressQuests = userQuests.FindAll(q => q.QuestStatus == (int)QuestStatus.InProgress);
        var itemIDs = new List<short>();
        foreach (var questItem in progressQuests)
        {
            if (questItem.IsStorageQuest)
            {
                // Quest ids not present in QuestGSI are skipped.
                var questGrid = Storage.GetGrid<QuestGSI>();
                if (!questGrid.Keys.Contains(questItem.StorageQuestId))
                    continue;
                var quest = questGrid.Get(questItem.StorageQuestId);

                if (quest.Type != QuestType.OneTime)
                    continue;
                if (questAction == quest.Action)
                {
                    if (quest.NavigationValues == null || quest.NavigationValues.Length == 0)
                    {
                        itemIDs = null; // NULL means any item
                        return itemIDs;
                    }

                    itemIDs.AddRange(quest.NavigationValues);
                }
            }
        }
        return itemIDs;
    }

    public void SetDailyRewards(UserDailyRewardDTO dailyRewardsData)
    {
        this.dailyRewardsData = dailyRewardsData;
    }

    public bool ShouldShowDailyRewards()
    {
        // rewardsShown is only an in-memory flag and is not stored in PlayerPrefs.
        return dailyRewardsData != null && dailyRewardsData.CountableItems.Count > 0 && !rewardsShown;
    }

    private bool rewardsShown = false;

    public void SetRewardsShown()
    {
        rewardsShown = true;
    }
}

/// <summary>
/// Thin PlayerPrefs wrapper whose keys are "AP_" plus the id plus a suffix: _Progress, _QuestStatus
/// or _Completed.
/// </summary>
public static class FakeStorage
{
    public static UserQuestDTO ReadProgressFromDisk(Int16 _id)
    {
        string prefKey = "AP_" + _id;
        int progress = PlayerPrefs.GetInt(prefKey + "_Progress", 0);
        // Zero or missing progress returns null. The completion argument is passed as 0.
        if (progress > 0)
        {
            byte _questStatus = (byte)PlayerPrefs.GetInt(prefKey + "_QuestStatus", 0);
            return new UserQuestDTO(_id, _questStatus, progress, 0);
        }
        return null;
    }

    public static void AddProgressToDisk(Int16 _id, int _progress)
    {
        string prefKey = "AP_" + _id + "_Progress";
        // Adds to the stored value, which is 0 when absent, so repeated calls accumulate.
        PlayerPrefs.SetInt(prefKey, PlayerPrefs.GetInt(prefKey) + _progress);
    }

    public static void SetQuestStatus(Int16 _id, byte questStatus)
    {
        string prefKey = "AP_" + _id + "_QuestStatus";
        PlayerPrefs.SetInt(prefKey, questStatus);
    }

    public static void SetCompletedToDisk(Int16 _id, DateTime _completed)
    {
        string prefKey = "AP_" + _id + "_Completed";
        // Written with DateTime.ToString, which depends on the current culture.
        // ReadProgressFromDisk does not read this key.
        PlayerPrefs.SetString(prefKey, _completed.ToString());
    }
}
