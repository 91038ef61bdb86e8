/*
 * Builds the feed entry that announces an owned fighter's fight starting now against a named
 * opponent. PopulateFromDTO fills the fields and mirrors them into three additionals slots, and
 * PopulateFromLocal reads them back in the same order. GetMessage formats the fighter's name and
 * the opponent's name, and ClickCallback opens the tournament overview.
 */
using System;
using Common.Enums;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Feed;
using I2.Loc;
using System.Linq;

public class StartFightFeedEvent : FeedEntryData {

    public StartFightFeedEvent() {

    }

    public StartFightFeedEvent(FeedEntryData data) : base(data.created, data.subClass, data.additionals) {

        PopulateFromLocal();
    }

    private FightType fightType; // type of fight
    private long fighterID; // this infos Fighter.ID
    private string opponentName;

    /// <summary>
    /// t is cast straight to FightType, and the enum value, not the int, is what gets boxed into
    /// slot 0.
    /// </summary>
    public void PopulateFromDTO(int cr, EFeedEventType sub, long figId, int t, string oppName) {
        localizationKey = ScriptLocalization.Game_Feed_EventStrings.FightStartsNow;

        created = cr;
        fighterID = figId;
        fightType = (FightType)t;
        opponentName = oppName;
        subClass = sub;

        additionals = new object[3];
        additionals[0] = fightType;
        additionals[1] = fighterID;
        additionals[2] = opponentName;
    }

    public override void PopulateFromLocal() {
        localizationKey = ScriptLocalization.Game_Feed_EventStrings.FightStartsNow;

        // Slot 0 is read with a direct cast rather than Convert, so the stored object must unbox
        // to FightType. The other two slots go through Convert.
        fightType = (FightType)additionals[0];
        fighterID = Convert.ToInt64(additionals[1]);
        opponentName = Convert.ToString(additionals[2]);
    }

    public override string GetMessage() {
        string fullname = ScriptLocalization.Game_Common.Unknown;

        // A fighter no longer in the gym yields a default pair with a null Value, and the message
        // then shows Unknown.
        var userPart = Singleton<GymManager>.Instance.Gym.OwnedFighters.ToList().Find(o => o.Key == fighterID);

        if (userPart.Value != null) {
            fullname = userPart.Value.fighterSimpleDTO.Info.GetFighterInfo().GetFullname();
        }

        // Placeholder 0 is the owned fighter and placeholder 1 is the opponent name exactly as
        // stored.
        stringArgs = new[] { fullname, opponentName };

        return base.GetMessage();
    }

    public override void ClickCallback() {
        // Opens the same tournament overview as the bracket event, after the team pairs are
        // fetched.
        Util.GetTournamentTeams(Singleton<GymManager>.Instance.Gym.OwnedFighters, pairs => {
            Singleton<ScreensManager>.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            ((TournamentOverview)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_Overview)).Init(pairs);
        });
    }
}
