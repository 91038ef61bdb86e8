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
        GetData(0, requestedCount, PageReceiver());
    }

    // A page asked for before the list was reset is dropped when it comes.
    private Action<List<object>> PageReceiver()
    {
        int reset = resets;
        return data =>
        {
            if (reset == resets) TableDataReceived(data);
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
            GetData(scrollViewManager.itemDatas.Count, count, PageReceiver());
        }
    }

    public virtual void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
    {
        waitingForData = true;
        requestedCount = count;
    }

    // A page shorter than asked for is the last one.
    protected void TableDataReceived(List<object> data)
    {
        waitingForData = false;
        scrollViewManager.AddData(data);
        gotAllTheData = data.Count == 0 || data.Count < requestedCount || scrollViewManager.itemDatas.Count >= ScrollDataCount;
    }

    protected virtual void TableCellCreated(GameObject theObject)
    {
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
