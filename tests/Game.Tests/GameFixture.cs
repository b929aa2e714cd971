using System;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.UI;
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

        public GameFixture()
        {
            EngineLoop.Reset();
            Servers = new GameServers(1);
            var baseUrl = Servers.Start(0);
            Player.Program.BuildScene();
            // The shipped settings name the player's port; this run's server listens on a free one.
            RunUntil(() => null != ConfigManager.AppInfoConfig);
            ConfigManager.AppInfoConfig.CDNServerBaseURL = baseUrl + "cdn/";
            ConfigManager.AppInfoConfig.DownloadServerBaseURL = baseUrl + "redpack/";
            ConfigManager.AppInfoConfig.ServerBaseURL = baseUrl;
            ManagerMediator.ConfigManager.ClientConfig.UploadServerBaseURL = baseUrl + "upload";
            RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Main));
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
            Assert.True(condition(), "the game did not get there in " + maxFrames + " frames");
        }

        /// <summary>
        /// A player's tap on an object: pointer down, up and click, then a frame.
        /// </summary>
        public void Tap(Component target)
        {
            Assert.True(target.gameObject.activeInHierarchy, target.name + " is not active");
            Input.SetMousePosition(RectTransformUtility.WorldToScreenPoint(UIModel.Instance.UI2DCamera, target.transform.position));
            PointerInput.Tap(target.gameObject);
            EngineLoop.RunFrame();
        }

        public T View<T>(UIDefine.Name name) where T : UIView
        {
            return UIModel.Instance.GetActiveUI(name) as T;
        }

        /// <summary>
        /// Opens a screen as the game does and runs until its view has started (its first InitAfterShow runs in the
        /// frame after it turns on).
        /// </summary>
        public T Open<T>(UIDefine.Name name, params object[] showParams) where T : UIView
        {
            UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = name, ShowParams = showParams });
            RunUntil(() => UIModel.Instance.IsUIActive(name));
            RunFrames(1);
            return View<T>(name);
        }

        public void Dispose()
        {
            Servers.Stop();
            EngineLoop.Reset();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
