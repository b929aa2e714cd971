using System;
using System.Collections.Generic;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;
using Player.Server;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// One start of the game, as the player starts it (its first scene, the server stand-in on 127.0.0.1), shared by
    /// the tests of the "Game" collection: the game's tables and singletons load once a process.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public GameServers Servers { get; private set; }

        /// <summary>
        /// The prompts the game has shown (ShowPromptSignal), latest last.
        /// </summary>
        public List<string> Prompts { get; } = new List<string>();

        public GameFixture()
        {
            // The loop is reset here and again in Dispose, so the fixture builds its scene on an
            // empty engine and leaves one behind.
            EngineLoop.Reset();
            Servers = new GameServers(1);
            var baseUrl = Servers.Start(0);
            Player.Program.BuildScene();
            // The shipped settings name the player's port; this run's server listens on a free one.
            RunUntil(() => null != ConfigManager.AppInfoConfig);
            // Set once the config exists and before waiting for Main, so requests made while Main
            // comes up go to this run's server.
            ConfigManager.AppInfoConfig.CDNServerBaseURL = baseUrl + "cdn/";
            ConfigManager.AppInfoConfig.DownloadServerBaseURL = baseUrl + "redpack/";
            ConfigManager.AppInfoConfig.ServerBaseURL = baseUrl;
            ManagerMediator.ConfigManager.ClientConfig.UploadServerBaseURL = baseUrl + "upload";
            RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Main));
            // Subscribed only after Main is up, so prompts shown during start-up are never in
            // Prompts.
            UISignalManager.Instance.ShowPromptSignal.AddListener(Prompts.Add);
        }

        public void RunFrames(int count)
        {
            for (var i = 0; i < count; ++i)
            {
                EngineLoop.RunFrame();
            }
        }

        public void RunSeconds(float seconds)
        {
            // At 60 frames a second, 0.5 s is 30 frames, and 0.01 s rounds up to 1, so a positive
            // time never runs zero frames.
            RunFrames((int)Math.Ceiling(seconds * 60));
        }

        /// <summary>
        /// Runs frames until the condition holds; fails the test after maxFrames.
        /// </summary>
        public void RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (var i = 0; i < maxFrames; ++i)
            {
                if (condition())
                {
                    return;
                }
                EngineLoop.RunFrame();
            }
            // Checks once more after the last frame, so a condition that the final frame brings
            // about still passes.
            Assert.True(condition(), "the game did not get there in " + maxFrames + " frames");
        }

        /// <summary>
        /// A player's tap on an object: pointer down, up and click, then a frame.
        /// </summary>
        public void Tap(Component target)
        {
            // An inactive object gets no pointer events, so the tap fails early and names the
            // object.
            Assert.True(target.gameObject.activeInHierarchy, target.name + " is not active");
            // The mouse is placed on the target's screen point through the UI camera, so code
            // reading the mouse position sees the tap land on the object.
            Input.SetMousePosition(RectTransformUtility.WorldToScreenPoint(UIModel.Instance.UI2DCamera, target.transform.position));
            PointerInput.Tap(target.gameObject);
            EngineLoop.RunFrame();
        }

        public T View<T>(UIDefine.Name name) where T : UIView
        {
            return UIModel.Instance.GetActiveUI(name) as T;
        }

        /// <summary>
        /// Opens a screen as the game's callers do (OpenUISignal) and lets it settle.
        /// </summary>
        public T Open<T>(UIDefine.Name name, params object[] showParams) where T : UIView
        {
            UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = name, ShowParams = showParams });
            RunUntil(() => UIModel.Instance.IsUIActive(name));
            // Half a second (30 frames) lets the opening animation finish before the view is used.
            RunSeconds(0.5f);
            return View<T>(name);
        }

        /// <summary>
        /// Closes every open screen but Main (opening Main from the Hall if it is closed), and the red-packet window.
        /// </summary>
        public void CloseAllButMain()
        {
            var ui = UIModel.Instance.GetTopActiveUI();
            // At most 20 rounds, so a screen that will not close cannot loop forever; the top
            // screen is read again after each round.
            for (var i = 0; i < 20 && ui != null && ui.UIName != UIDefine.Name.Main; ++i, ui = UIModel.Instance.GetTopActiveUI())
            {
                if (ui.UIName == UIDefine.Name.Hall)
                {
                    // The Hall is home: from it, Main opens as a level tile opens it.
                    Open<MainUIView>(UIDefine.Name.Main);
                    // The top screen is read again; with Main on top the loop ends.
                    continue;
                }
                UISignalManager.Instance.CloseUISignal.Dispatch(ui.UIName);
                RunSeconds(0.1f);
            }
            // The red-packet window is not among the screens walked above, so it is closed on its
            // own.
            if (RedPacketManager.Instance.mask.activeSelf)
            {
                RedPacketManager.Instance.CloseRedEnvelope();
            }
            RunSeconds(0.5f);
        }

        /// <summary>
        /// Main alone on the screen playing the role's level (started as StartGame or Settlement's Restart starts it), the guide done.
        /// </summary>
        public MainUIView PlayLevel(int level, int selectLevel = 0)
        {
            CloseAllButMain();
            // Main may already be up, or may have just been opened from the Hall above.
            var main = UIModel.Instance.IsUIActive(UIDefine.Name.Main) ? View<MainUIView>(UIDefine.Name.Main) : Open<MainUIView>(UIDefine.Name.Main);
            var model = MainLogicModel.Instance;
            model.Role.Level = level;
            model.SelectLevel = selectLevel;
            // Set before the start, so the beginner guide does not take over the level.
            model.Role.BeginnerGuidFirstPlayGameDone = true;
            // A fresh Main shows its start panel and is tapped as a player would tap it; a Main
            // past that panel restarts through MainInitSignal.
            if (main.StartPanel.activeSelf)
            {
                Tap(main.StartGame);
            }
            else
            {
                MainLogicSignalManager.Instance.ViewSignalManager.MainInitSignal.Dispatch(true);
            }
            // Two seconds let the chunks fly into place before the test uses the board.
            RunSeconds(2);
            return main;
        }

        public void Dispose()
        {
            Servers.Stop();
            EngineLoop.Reset();
        }
    }

    /// <summary>
    /// Tests in one xUnit collection share this single fixture and never run in parallel with each
    /// other.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
