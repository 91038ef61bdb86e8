/*
 * Builds the feed entry announcing an owned fighter's next tournament fight. The fields are
 * mirrored into additionals slots 0 to 2 in the order tier, fighter id, start time, and
 * PopulateFromLocal reads them back in that order. GetMessage formats the tournament name, the
 * fighter's name and the time left before the start, and clicking opens the tournament menu.
 */
using System;
using Common.Enums;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Feed;
using I2.Loc;
using Zadzen.Common;
using System.Linq;

public class TournamentNextMatchupFeedEvent : FeedEntryData {

    public TournamentNextMatchupFeedEvent() {

    }

    public TournamentNextMatchupFeedEvent(FeedEntryData data)
        : base(data.created, data.subClass, data.additionals) {

        PopulateFromLocal();
    }

    private TournamentTierType tournamentType;
    private long fighterID;
    private int nextMatchup;

    // VALUE INIT!
    public void PopulateFromDTO(int cr, EFeedEventType sub, byte tournType, long figId, int start) {
        localizationKey = ScriptLocalization.Game_Feed_EventStrings.TournamentFightStart;

        created = cr;
        // The tier byte is cast to TournamentTierType before boxing, so slot 0 holds the enum
        // value.
        tournamentType = (TournamentTierType)tournType;
        fighterID = figId;
        subClass = sub;
        nextMatchup = start;

        additionals = new object[4];
        additionals[0] = tournamentType;
        additionals[1] = fighterID;
        additionals[2] = nextMatchup;
    }

    public override void PopulateFromLocal() {
        localizationKey = ScriptLocalization.Game_Feed_EventStrings.TournamentFightStart;

        // A direct cast, so slot 0 must unbox to TournamentTierType. Slots 1 and 2 go through
        // Convert.
        tournamentType = (TournamentTierType)additionals[0];
        fighterID = Convert.ToInt64(additionals[1]);
        nextMatchup = Convert.ToInt32(additionals[2]);
    }

    public override string GetMessage() {
        string fullname = ScriptLocalization.Game_Common.Unknown;

        var userPart = Singleton<GymManager>.Instance.Gym.OwnedFighters.ToList().Find(o => o.Key == fighterID);

        if (userPart.Value != null) {
            fullname = userPart.Value.fighterSimpleDTO.Info.GetFighterInfo().GetFullname();
        }

        // The order here puts the tournament name first, unlike the result and bracket events, so
        // the localized text must match it. The time is the start minus the current time, for
        // example 1500 minus 1200 gives 300.
        stringArgs = new[] { Util.GetTournamentNameString(tournamentType), fullname, Util.IntToTimeString(nextMatchup - CustomDate.Now, 1) };

        return base.GetMessage();
    }

    public override void ClickCallback() {
        // Opens the tournament menu directly, without waiting for any data.
        Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_Menu);
    }

}
