// The host's part of the game, what Unity does: starts the game server stand-in on 127.0.0.1, creates the start
// scene's GameObject with GameManager and runs the engine stand-in's frames until the main screen is open.
// Prints the game's log and the splash status texts. Exit code 0: main screen; 2: maintenance screen;
// 1: neither within the frame limit. "--maintenance" sets the server stand-in in maintenance.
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
            return Run();
        }
        finally
        {
            server.Stop();
        }
    }

    private static int Run()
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
        Gym gym = Singleton<GymManager>.Instance.Gym;
        Console.WriteLine("[Player] Gym " + gym.Player.GymData.Name + " with " + gym.OwnedFighters.Count + " fighters, " +
            Singleton<AchievementManager>.Instance.UserQuests.Count + " quests");
        return 0;
    }
}
