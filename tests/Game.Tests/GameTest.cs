using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the game's tests share: a fresh engine and storage folder, the server stand-in, the game started as the Player starts it.</summary>
    public abstract class GameTest : IDisposable
    {
        protected GameServer server = new GameServer();

        /// <summary>The widget a screen filled, read back from its (private) serialized field.</summary>
        protected static T Field<T>(object owner, string name)
        {
            // Walks up the base types, because GetField on a derived type does not return its
            // bases' private fields.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (field != null) return (T)field.GetValue(owner);
            }
            // Throws with the field name when no type in the chain declares it.
            throw new ArgumentException(name);
        }

        protected static string Text(object owner, string label)
        {
            return Field<UILabel>(owner, label).text;
        }

        protected GameTest()
        {
            // A new temp folder per test, so nothing saved by one test is read by the next.
            EngineHost.Reset();
            EngineSettings.PersistentDataPath = Path.Combine(Path.GetTempPath(), "mma-tests-" + Guid.NewGuid().ToString("N"));
            // The one connection signs in as the new device's active sign-in, not as a test before left it.
            Zadzen.Operations.CustomOperations.Connection.Instance.RefreshAuthParameters();
        }

        public virtual void Dispose()
        {
            // Disconnects before stopping the server. A PhotonPort of 0 means Start never ran, so
            // there is nothing to stop.
            PhotonNetwork.Disconnect();
            if (server.PhotonPort != 0) server.Stop();
            EngineHost.Reset();
        }

        protected static ScreensManager Screens
        {
            get { return Singleton<ScreensManager>.Instance; }
        }

        protected static bool MainScreenOpen()
        {
            // CurrentScreen is null until the first screen opens.
            return Screens.CurrentScreen != null && Screens.CurrentScreen.ScreenType == MMAScreen_Type.Main;
        }

        // The server and GameManager started, frames run until the condition holds.
        protected bool Start(Func<bool> until)
        {
            server.Start();
            new GameObject("GameManager").AddComponent<GameManager>();
            // False when the condition is still unmet after 20000.
            return EngineHost.RunUntil(until, 20000);
        }

        protected void StartGame()
        {
            Assert.True(Start(MainScreenOpen));
        }

        // The text of the message popup shown, or null.
        protected static string MessageShown()
        {
            MessagePopup popup = UnityEngine.Object.FindObjectOfType<MessagePopup>();
            // Null both when there is no popup and when it exists but is inactive.
            return popup == null || !popup.IsActive ? null : popup.GetComponentsInChildren<UILabel>().First(l => l.name == "textLabel").text;
        }
    }
}
