using System.Collections.Generic;
using LitJson;

/// <summary>
/// One community news entry of the live feed.
/// </summary>
public class CommunityNewsItem
{
    public CommunityNewsItem(JsonData data)
    {
        Title = data["Title"].ToString();
        Text = data["Text"].ToString();
        Date = data["Date"].ToString();
        Url = data["Url"].ToString();
    }

    public string Title { get; private set; }
    public string Text { get; private set; }
    public string Date { get; private set; }
    public string Url { get; private set; }
}

/// <summary>
/// The community news the live feed brought.
/// </summary>
public class NewsManager : Singleton<NewsManager>
{
    public List<CommunityNewsItem> CommunityNews = new List<CommunityNewsItem>();
}
