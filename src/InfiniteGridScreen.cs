using System;
using System.Collections.Generic;
using Common.Enums;
using UnityEngine;

/// <summary>
/// A screen with a long list (highscores, histories, trainers): GetData pages the rows in, a page at a time,
/// as the list is scrolled to its end; a page shorter than asked for ends the list.
/// </summary>
public class InfiniteGridScreen : MMAScreen
{
    [SerializeField]
    protected LoopScrollViewManager scrollViewManager;

    protected int getDataCount = 20;
    protected bool gotAllTheData;
    protected bool isInited;
    protected bool isAlive = true;
    private bool waitingForData;
    private int requestedCount;
    private int resets;

    public bool ShowingNavigation { get; private set; }
    public short[] NavItemIDS { get; private set; }
    public QuestAction QuestAction { get; private set; }

    // The number of rows there are, when the screen knows it.
    protected virtual int ScrollDataCount
    {
        get { return int.MaxValue; }
    }

    public override void Init()
    {
        InitScroll();
        isInited = true;
        ResetData();
    }

    protected void InitScroll()
    {
        scrollViewManager.onCellCreated = TableCellCreated;
        scrollViewManager.onScrolledToEnd = NextPage;
    }

    protected void ResetData(bool resetPosition = false)
    {
        gotAllTheData = false;
        waitingForData = false;
        resets++;
        scrollViewManager.Clear();
        if (resetPosition)
        {
            scrollViewManager.mScrollView.ResetPosition();
        }
        requestedCount = GetDataMaxIndex(getDataCount);
        GetData(0, requestedCount, PageReceiver(0));
    }

    // A page asked for before the list was reset is dropped when it comes.
    private Action<List<object>> PageReceiver(int start)
    {
        int reset = resets;
        return data =>
        {
            if (reset == resets) PageReceived(start, data);
        };
    }

    protected int GetDataMaxIndex(int count)
    {
        return Mathf.Min(count, ScrollDataCount);
    }

    private void NextPage()
    {
        int count = Mathf.Min(getDataCount, ScrollDataCount - scrollViewManager.itemDatas.Count);
        if (!gotAllTheData && !waitingForData && count > 0)
        {
            requestedCount = count;
            GetData(scrollViewManager.itemDatas.Count, count, PageReceiver(scrollViewManager.itemDatas.Count));
        }
    }

    public virtual void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
    {
        waitingForData = true;
        requestedCount = count;
    }

    // ShopTrainers reloads its list with GetData(0, ..., TableDataReceived): a page from the start.
    protected void TableDataReceived(List<object> data)
    {
        PageReceived(0, data);
    }

    // A page asked from 0 starts the list afresh; a page shorter than asked for is the last one. The list is
    // there: the loading animation goes.
    private void PageReceived(int start, List<object> data)
    {
        waitingForData = false;
        if (start == 0) scrollViewManager.Clear();
        scrollViewManager.AddData(data);
        gotAllTheData = data.Count == 0 || data.Count < requestedCount || scrollViewManager.itemDatas.Count >= ScrollDataCount;
        Singleton<PopupSystem>.Instance.HideLoadingAnimation();
    }

    // The row class a list's item prefab holds, joined to each cell as ShopTrainers joins its TrainerElements.
    private static readonly Dictionary<Type, Type> RowClasses = new Dictionary<Type, Type>
    {
        { typeof(HighScoreFighter), typeof(HighscoreFighterFiller) },
        { typeof(HighScoreManager), typeof(HighscoreFiller) },
        { typeof(HighScoreGym), typeof(HighscoreFiller) },
        { typeof(FightFriendsSelect), typeof(FriendFightSelectElement) },
        { typeof(FighterHistory), typeof(FightHistoryElement) },
        { typeof(Zadzen.Analytics.AllFightersHistory), typeof(FightHistoryElement) }
    };

    protected virtual void TableCellCreated(GameObject theObject)
    {
        Type row;
        if (RowClasses.TryGetValue(GetType(), out row)) theObject.GetComponent(row);
    }

    // Quest navigation: the rows with these ids are the ones to tap for the quest's action.
    public virtual void ShowNavigation(MMAScreen_Type nextScreenType, QuestAction questAction, short[] ids, bool shouldHighlight = true)
    {
        ShowingNavigation = true;
        QuestAction = questAction;
        NavItemIDS = ids;
    }

    public virtual void HideNavigations(bool stopShowing)
    {
        if (stopShowing)
        {
            ShowingNavigation = false;
            NavItemIDS = null;
            Singleton<NavigationQuestsManager>.Instance.ActivateQuestNavigation(0, QuestAction.None, null);
        }
    }

    protected override void OnDestroy()
    {
        isAlive = false;
        base.OnDestroy();
    }
}
