/*
 * Builds the feed entry shown when an owned fighter advances a tournament bracket. PopulateFromDTO
 * fills the typed fields and mirrors them into the four additionals slots. The FeedEntryData
 * constructor takes those slots back through PopulateFromLocal. GetMessage turns the fields into
 * format arguments for the base formatter, and ClickCallback opens the tournament overview once
 * the team pairs arrive.
 */
using System;
using System.Linq;
using Common.Enums;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Feed;
using Common.Operations.DataTransferObjects.Tournament;
using I2.Loc;
using Zadzen.Common;

public class AdvTournBracketFeedEvent : FeedEntryData {

    public AdvTournBracketFeedEvent() {

    }

    public AdvTournBracketFeedEvent(FeedEntryData data)
        : base(data.created, data.subClass, data.additionals) {

        PopulateFromLocal();
    }

    private byte tournamentType;
    private byte placement;
    private long fighterID;
    private int nextMatchup;

    /// <summary>
    /// Slot order 0 type, 1 placement, 2 fighter id, 3 next matchup is the contract
    /// PopulateFromLocal reads back, so both methods must change together.
    /// </summary>
    public void PopulateFromDTO(int cr, EFeedEventType sub, byte tournType, byte place, long figId, int start) {
        localizationKey = ScriptLocalization.Game_Feed_EventStrings.TournamentAdvanceBracket;

        created = cr;
        tournamentType = tournType;
        placement = place;
        fighterID = figId;
        subClass = sub;
        nextMatchup = start;

        additionals = new object[4];
        additionals[0] = tournamentType;
        additionals[1] = placement;
        additionals[2] = fighterID;
        additionals[3] = nextMatchup;
    }

    /// <summary>
    /// Requires additionals to hold at least four entries in the PopulateFromDTO order. Convert
    /// accepts boxed values of any convertible numeric type, so a slot read back as, say, a long
    /// still yields the byte or int field.
    /// </summary>
    public override void PopulateFromLocal() {
        localizationKey = ScriptLocalization.Game_Feed_EventStrings.TournamentAdvanceBracket;

        tournamentType = Convert.ToByte(additionals[0]);
        placement = Convert.ToByte(additionals[1]);
        fighterID = Convert.ToInt64(additionals[2]);
        nextMatchup = Convert.ToInt32(additionals[3]);
    }

    public override string GetMessage() {
        string fullname = ScriptLocalization.Game_Common.Unknown;

        // Find over the owned fighter pairs returns a default pair when no key matches, and its
        // null Value leaves the name as Unknown.
        var userPart = Singleton<GymManager>.Instance.Gym.OwnedFighters.ToList().Find(o => o.Key == fighterID);

        if (userPart.Value != null) {
            fullname = userPart.Value.fighterSimpleDTO.Info.GetFighterInfo().GetFullname();
        }

        // The three arguments fill placeholders 0 to 2 of the localized text: fighter name, the
        // stage named by placement, and the time left until nextMatchup, for example 1000 minus a
        // current time of 400 passes 600.
        stringArgs = new[] { fullname,
                           Util.GetLocalizedStageString((TournamentStages)placement, false),
                           Util.IntToTimeString(nextMatchup - CustomDate.Now, 1) };

        return base.GetMessage();
    }

    public override void ClickCallback() {
        // The screens open only inside the callback, after the team pairs have been fetched.
        Util.GetTournamentTeams(Singleton<GymManager>.Instance.Gym.OwnedFighters, pairs => {
            Singleton<ScreensManager>.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            ((TournamentOverview)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_Overview)).Init(pairs);
        });
    }
}
