using UnityEngine;

/// <summary>
/// A screen of the game's UI; ScreensManager opens and closes it.
/// </summary>
public class MMAScreen : MonoBehaviour
{
    public delegate void ScreenDelegate(MMAScreen screen);

    public MMAScreen_Type ScreenType;

    public virtual void Init()
    {
    }

    public virtual void Open(bool shouldAnimate = true)
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}

public enum MMAScreen_Type
{
    Main,
    LoadingScene,
    NotReady,
    AllHistory,
    ChooseProgressScreen,
    Help_HelpScreen,
    Settings_Settings,
    Roster_Index,
    Fight_Arena_Breakdown,
    Fight_Arena_Fight,
    Fight_Arena_Result,
    Fight_Arena_Versus,
    Fight_Campaign_Index,
    Fight_Gym_Fight,
    Fight_Gym_FightersSelect,
    Fight_Quick_FightOpponentTypeSelect,
    Fight_Quick_FighterSelect,
    Fight_Quick_Found,
    Fight_Quick_FriendlyFighterSelect,
    Fight_Quick_FriendsSelect,
    Fight_Tournament_FightInfo,
    Fight_Tournament_Information,
    Fight_Tournament_Menu,
    Fight_Tournament_Options,
    Fight_Tournament_Overview,
    Fight_Tournament_TreeView,
    Fighter_History,
    Fighter_Information,
    Fighter_Skills,
    Fighter_Tactics,
    Fighter_Talents,
    Manager_Achievements,
    Manager_HighScore_Index,
    Manager_HighScore_TopFighter,
    Manager_HighScore_TopGym,
    Manager_HighScore_TopManager,
    Shop_Item_StaffInfo,
    Shop_TrainerCategories,
    Shop_Trainers,
    Social_Chat,
    Social_CommunityNews,
    Social_Friends,
    Social_GymVisit,
    Social_Maintenance
}
