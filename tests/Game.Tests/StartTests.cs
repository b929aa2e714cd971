/*
 * Checks the started game held by the shared fixture: that startup reaches Main with the listed
 * models registered, and how the broadcast column cycles its texts with and without the broadcast
 * file. WatchColumn steps one frame at a time and records the column's text each time it goes from
 * hidden to shown. The broadcast tests change the CDN URL or the default broadcast list and
 * restore them, rerunning Init or PlayGuangBo in finally so later tests find the broadcast
 * playing.
 */
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture _game;

        public StartTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void The_game_starts_from_GameRoot_to_Main_with_every_model_initialised()
        {
            Assert.NotNull(GameRoot.Instance.Context);
            Assert.True(UIModel.Instance.IsUIActive(UIDefine.Name.Main));
            // Each listed model singleton must appear in the context's registry of model
            // singletons.
            foreach (IModelSingleton model in new IModelSingleton[] { GuangBoModel.Instance, ActivityModel.Instance, LoginModel.Instance, MainLogicModel.Instance, com.bribevex.Context.Game.Player.PlayerModel.Instance, SceneModel.Instance })
            {
                Assert.Contains(model, ContextUtils.AllModelSingletons);
            }
            Assert.NotNull(MainLogicModel.Instance.Role);
            Assert.True(SceneModel.Instance.IsPreloadComplete);
            // Red-packet init and the PHONE_INIT request finish after startup, so they are
            // awaited; redPackInfo is checked right after init succeeds.
            _game.RunUntil(() => RedPacketManager.IsInitSuccess);
            Assert.Contains("redPackInfo", _game.Servers.Requests);
            _game.RunUntil(() => _game.Servers.Requests.Contains("PHONE_INIT"));
        }

        /// <summary>The texts that the broadcast column shows, one each time it shows, over so many frames.</summary>
        private List<string> WatchColumn(int frames)
        {
            var column = UIModel.Instance.GuangBoColumn;
            var shown = new List<string>();
            for (var i = 0; i < frames; ++i)
            {
                var wasShown = column.activeSelf;
                _game.RunFrames(1);
                // Counting only hidden-to-shown transitions records each showing once, however
                // many frames it stays visible.
                if (!wasShown && column.activeSelf)
                {
                    // Passing true includes inactive children, so the text is found even if its
                    // own object is not active.
                    shown.Add(column.GetComponentInChildren<Text>(true).text);
                }
            }
            return shown;
        }

        [Fact]
        public void The_column_plays_the_tables_broadcasts_in_turn_leaving_out_the_governed_one_without_the_broadcast_file()
        {
            var rows = TableTemplateClientGuangbo.sClientGuangBoDic.Values;
            // The table must hold exactly one governed and one free row, or Single throws.
            var governed = rows.Single(row => row.IsCanControl).Content;
            var free = rows.Single(row => !row.IsCanControl).Content;
            _game.RunUntil(() => LoginModel.Instance.IsGuangBoShow);
            // Over 2400 frames both texts must appear; ordering by whether a text is governed puts
            // the free one first, so the check ignores which plays first.
            Assert.Equal(new[] { free, governed }, WatchColumn(40 * 60).Distinct().OrderBy(text => text == governed));

            var url = ConfigManager.AppInfoConfig.CDNServerBaseURL;
            try
            {
                // Port 1 on localhost has no server, so the broadcast file fails and only the free
                // text may show.
                ConfigManager.AppInfoConfig.CDNServerBaseURL = "http://127.0.0.1:1/";
                LoginModel.Instance.Init();
                var shown = WatchColumn(40 * 60);
                Assert.NotEmpty(shown);
                Assert.All(shown, text => Assert.Equal(free, text));
            }
            finally
            {
                ConfigManager.AppInfoConfig.CDNServerBaseURL = url;
                LoginModel.Instance.Init();
            }
        }

        [Fact]
        public void Without_the_broadcast_file_and_only_governed_broadcasts_the_column_stays_hidden()
        {
            var infos = GuangBoModel.Instance.DefaultChannelGuangBoInfos;
            var saved = new List<GuangBoInfo>(infos);
            var shown = LoginModel.Instance.IsGuangBoShow;
            try
            {
                // Removing the free rows leaves only governed ones; with the show flag off,
                // restarting play must show nothing over 600 frames.
                infos.RemoveAll(info => !info.IsCanControl);
                LoginModel.Instance.IsGuangBoShow = false;
                GuangBoModel.Instance.StopGuangBo();
                GuangBoModel.Instance.PlayGuangBo();
                Assert.Empty(WatchColumn(10 * 60));
            }
            finally
            {
                // Refilling the same list object restores the model's contents in place rather
                // than swapping in a new list.
                infos.Clear();
                infos.AddRange(saved);
                LoginModel.Instance.IsGuangBoShow = shown;
                GuangBoModel.Instance.PlayGuangBo();
            }
        }
    }
}
