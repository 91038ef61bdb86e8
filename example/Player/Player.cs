// The host's part of the game, what Unity does: starts the game server stand-in on 127.0.0.1, creates the start
// scene's GameObject with GameManager and runs the engine stand-in's frames until the main screen is open, then
// two seconds more (the clock sync, the live feed). Prints the game's log and the splash status texts.
// Options: "--maintenance" sets the server stand-in in maintenance; "--drop-connection" cuts the connection once
// the main screen is open and runs until the game is back in the room.
// Exit code 0: main screen (and back in the room); 2: maintenance screen; 1: not within the frame limit.
using System;
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using UnityEngine;

public static class Player
{
    private const int FrameLimit = 20000;

    public static int Main(string[] args)
    {
        GameServer server = new GameServer();
        server.State.Maintenance = args.Contains("--maintenance");
        server.Start();
        try
        {
            return Run(server, args.Contains("--drop-connection"));
        }
        finally
        {
            PhotonNetwork.Disconnect();
            server.Stop();
        }
    }

    private static int Run(GameServer server, bool dropConnection)
    {
        new GameObject("GameManager").AddComponent<GameManager>();

        FieldInfo statusField = typeof(Splash).GetField("status", BindingFlags.NonPublic | BindingFlags.Instance);
        string shownStatus = null;
        bool reached = EngineHost.RunUntil(() =>
        {
            Splash splash = UnityEngine.Object.FindObjectOfType<Splash>();
            UILabel status = splash == null ? null : (UILabel)statusField.GetValue(splash);
            if (status != null && status.text != shownStatus)
            {
                shownStatus = status.text;
                Console.WriteLine("[Splash] " + shownStatus);
            }
            MMAScreen screen = Singleton<ScreensManager>.Instance.CurrentScreen;
            return screen != null && (screen.ScreenType == MMAScreen_Type.Main || screen.ScreenType == MMAScreen_Type.Social_Maintenance);
        }, FrameLimit);

        if (!reached)
        {
            Console.WriteLine("[Player] No screen opened within " + FrameLimit + " frames");
            return 1;
        }
        MMAScreen opened = Singleton<ScreensManager>.Instance.CurrentScreen;
        Console.WriteLine("[Player] " + opened.ScreenType + " screen open after " + Time.frameCount + " frames");
        if (opened.ScreenType != MMAScreen_Type.Main)
        {
            return 2;
        }
        EngineHost.RunFrames((int)(2f / EngineHost.FrameSeconds));
        Gym gym = Singleton<GymManager>.Instance.Gym;
        Console.WriteLine("[Player] User " + AccountState.User.ManagerName + ", gym " + gym.Player.GymData.Name + " with " +
            gym.OwnedFighters.Count + " fighters, " + Singleton<AchievementManager>.Instance.UserQuests.Count + " quests, " +
            Singleton<NewsManager>.Instance.CommunityNews.Count + " community news; clock shift " + Zadzen.Common.CustomDate.timeShift + " s");

        if (dropConnection)
        {
            UserInfo signedIn = AccountState.User;
            Console.WriteLine("[Player] Dropping the connection");
            server.DropConnections();
            if (!EngineHost.RunUntil(() => AccountState.User != signedIn && PhotonNetwork.connected, FrameLimit))
            {
                Console.WriteLine("[Player] Not back in the room within " + FrameLimit + " frames");
                return 1;
            }
            Console.WriteLine("[Player] Back in the room, " + Singleton<ScreensManager>.Instance.CurrentScreen.ScreenType + " screen open");
        }
        return 0;
    }
}
