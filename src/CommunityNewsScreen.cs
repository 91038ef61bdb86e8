using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The community news screen (Social_CommunityNews): a row for each news item the live feed brought.
/// </summary>
public class CommunityNewsScreen : InfiniteGridScreen
{
    public override void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
    {
        receivedCallback(Singleton<NewsManager>.Instance.CommunityNews.Skip(startPlace).Take(count).Cast<object>().ToList());
    }

    protected override void TableCellCreated(GameObject theObject)
    {
        theObject.GetComponent<CommunityNewsElement>();
    }
}

/// <summary>
/// A community news row: its title and text.
/// </summary>
public class CommunityNewsElement : LoopBaseItem
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel textLabel;

    public override void UpdateData(object updateData)
    {
        CommunityNewsItem news = (CommunityNewsItem)updateData;
        titleLabel.text = news.Title;
        textLabel.text = news.Text;
    }
}
