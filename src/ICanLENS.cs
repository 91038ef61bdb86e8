/// <summary>
/// What the live event notifier (LiveEventNotifier) can show: a sentence, and where a tap on it leads.
/// </summary>
public interface ICanLENS
{
    string GetMessage();
    void ClickCallback();
}
