/*
 * Builds the feed entry reporting an owned fighter's final placement in a tournament. The fields
 * are mirrored into additionals slots 0 to 2 in the order tier, placement, fighter id, and read
 * back in that order. GetMessage picks the gold, silver or default text from the placement and
 * fills in name, tournament and stage. Clicking opens the tournament menu.
 */
using System;
using Common.Enums;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Feed;
using I2.Loc;
using System.Linq;

public class TournamentResultFeedEvent : FeedEntryData {

    public TournamentResultFeedEvent() {

    }

    public TournamentResultFeedEvent(FeedEntryData data)
        : base(data.created, data.subClass, data.additionals) {

        PopulateFromLocal();
    }

    private TournamentTierType tournamentType;
    private byte placement;
    private long fighterID;

    public void PopulateFromDTO(int cr, EFeedEventType sub, byte tournType, byte place, long figId) {
        localizationKey = ScriptLocalization.Game_Feed_EventStrings.TournamentResultDefault;

        created = cr;
        tournamentType = (TournamentTierType)tournType;
        placement = place;
        fighterID = figId;
        subClass = sub;
        additionals = new object[3];
        additionals[0] = tournamentType;
        additionals[1] = placement;
        additionals[2] = fighterID;
    }

    public override void PopulateFromLocal() {
        // Resets to the default text, and GetMessage then upgrades it for first or second place.
        localizationKey = ScriptLocalization.Game_Feed_EventStrings.TournamentResultDefault;

        // A direct cast, so slot 0 must unbox to TournamentTierType. Placement and fighter id go
        // through Convert.
        tournamentType = (TournamentTierType)additionals[0];
        placement = Convert.ToByte(additionals[1]);
        fighterID = Convert.ToInt64(additionals[2]);
    }

    public override string GetMessage() {
        // Placement 1 selects the gold text and 2 the silver text, while 3 or any other value
        // keeps the default key set at population.
        if (placement == 1) {
            localizationKey = ScriptLocalization.Game_Feed_EventStrings.TournamentResultGold;
        } else if (placement == 2) {
            localizationKey = ScriptLocalization.Game_Feed_EventStrings.TournamentResultSilver;
        }

        string fullname = ScriptLocalization.Game_Common.Unknown;

        var userPart = Singleton<GymManager>.Instance.Gym.OwnedFighters.ToList().Find(o => o.Key == fighterID);

        if (userPart.Value != null) {
            fullname = userPart.Value.fighterSimpleDTO.Info.GetFighterInfo().GetFullname();
        }

        // The placement is also passed as a TournamentStages value, so its number names the stage
        // shown in placeholder 2.
        stringArgs = new[] { fullname, Util.GetTournamentNameString(tournamentType), Util.GetLocalizedStageString((TournamentStages)placement,false) };

        return base.GetMessage();
    }

    public override void ClickCallback() {
        Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_Menu);
    }

}
