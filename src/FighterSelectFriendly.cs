/*
 * Lists a chosen friend's fighters as opponents for a friendly fight. Init stores the fighters and
 * the player's fighter id, then queues an icon request. Once the portraits are loaded, the base
 * picker is built with OnFighterClick as its handler. A click opens the pre-fight screens with the
 * player's owned fighter against the chosen one.
 */
using System.Collections.Generic;
using Assets.Scripts.User;
using Common.Models.StorageModels;
using Common.Operations.DataTransferObjects;
using Common.Operations.Enums;
using CustomNetwork.Operations;
using Zadzen.Logger;
using Zadzen.Operations.CustomOperations;
using Zadzen.Storage;
using I2.Loc;
using Common.Enums;

public class FighterSelectFriendly : FighterSelect
{

    private FighterInfo selectedOpponentFighter;
    private long selectedPlayerFighterId;
    private Dictionary<long, FighterInfo> fighters;
    private byte difficultyID;

    public void Init(Dictionary<long, FighterInfo> fighters, long selectedPlayerFighterId)
    {
        this.selectedPlayerFighterId = selectedPlayerFighterId;
        this.fighters = fighters;
        Singleton<IconManager>.Instance.QueueRequest(this);
    }

    public override void RequestResources()
    {
        Singleton<IconManager>.Instance.PreloadFightersFromList(fighters, false);
    }

    public override void OnResourcesLoaded()
    {
        // The base list is built only after the friend's fighter portraits are loaded, with
        // OnFighterClick as the click handler.
        this.Init(fighters, this.OnFighterClick, null, false, true, false, MMAScreen_Type.Fight_Quick_FighterSelect);
    }


    private void OnFighterClick(FighterInfo theFighter)
    {
        selectedOpponentFighter = theFighter;
        // The player's fighter is looked up by the id passed in from the friends-select screen.
        // The fight is a quick fight of the friendly opponent type.
        NavigationBundlesHelper.OpenPreFightInfoBundleScreens(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(selectedPlayerFighterId), selectedOpponentFighter, Common.Enums.FightType.QuickFight, FightOpponentType.friendly);
        Singleton<AudioManager>.Instance.UIPlayOneShot(UIOneShots.COMMIT);
    }

    public override void RefreshScreen()
    {
        base.RefreshScreen();
        NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.friendFighterSelect, false);
    }
}
