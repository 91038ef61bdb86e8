/*
 * Base feed entry: created time, sub type and a loosely typed additionals array. Subclasses pack
 * their own values into the array and unpack them in PopulateFromLocal. GetMessage fills the
 * localized text from stringArgs.
 */
using Common.Operations.DataTransferObjects.Feed;

public class FeedEntryData : ICanLENS {
    public int created;
    public string localizationKey;
    public string[] stringArgs;
    //  STUFF TO PASS ON TO NEXT SCREEN IF LINK CLICKED
    public EFeedEventType subClass;
    public object[] additionals;

    public FeedEntryData() {

    }

    public FeedEntryData(int created, EFeedEventType subClass, object[] additionals) {
        this.created = created;
        this.subClass = subClass;
        this.additionals = additionals;
    }

    public virtual void PopulateFromLocal() {
    }

    public virtual string GetMessage() {
        // The localized text is the format string, so its {0}, {1} placeholders are filled from
        // stringArgs, which subclasses set just before calling this.
        return string.Format(localizationKey, stringArgs);
    }

    public virtual void ClickCallback() {
    }
}
