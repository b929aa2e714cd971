/*
 * Drives the running game through the shared fixture to check SDK-facing behaviour: rewarded-video
 * chances, the channel define-symbol fallback and child layout, FeiDou registration against a
 * local listener that fails the request, log upload with LZMA-compressed files, and the broadcast
 * fetch from the configured CDN. Each test changes process-wide singletons or config URLs and puts
 * them back in finally blocks, so the next test in the Game collection starts from the original
 * state. Waits that depend on network or worker threads go through RunUntilInRealTime, which
 * sleeps between frames. Uploaded files are read back by Unpack, which parses the .lzma header
 * itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using com.bribevex;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.RedPacket;
using Player.Server;
using SharpCompress.Compressors.LZMA;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Being in the Game collection means these tests never run alongside the other game tests that
    /// share the fixture.
    /// </summary>
    [Collection("Game")]
    public class SdkTests
    {
        private readonly GameFixture _game;

        public SdkTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void A_rewarded_video_grants_its_chance_on_the_SDK_callback_and_none_when_no_video_is_ready()
        {
            // Waits for the SDK manager to initialise, then closes other UI and marks the beginner
            // guide done, so the tap lands on the main view's phone button.
            _game.RunUntil(() => IdiomSDKManager.isInit);
            _game.CloseAllButMain();
            MainLogicModel.Instance.Role.BeginnerGuidFirstPlayGameDone = true;
            var model = ActivityModel.Instance;
            // Zeroing the video count before SetChouJiangNums fixes the start state, so the
            // description checked later shows 1 after exactly one rewarded view.
            model.ShowVideoCount = 0;
            model.SetChouJiangNums();
            _game.Tap(_game.View<MainUIView>(UIDefine.Name.Main).TakePhone);
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.ChipMain));
            // Half a second after ChipMain becomes active gives the view time to finish opening
            // before its buttons are tapped.
            _game.RunSeconds(0.5f);
            var view = _game.View<ChipMainUIView>(UIDefine.Name.ChipMain);
            // Baselines taken here let the asserts compare deltas rather than counts left over
            // from earlier tests.
            var chances = model.HaveChouJiangTimes;
            var reports = AnalyticsSDK.Reports.Count;

            // Dropping the loaded video sends the first tap down the no-video path; loadVideo in
            // finally restores it even if an assert fails, so the second half and later tests
            // start with a ready video.
            IdiomSDKManager.cleanVideoAD();
            var shown = _game.Prompts.Count;
            try
            {
                _game.Tap(view.ShiPinVideo);
                _game.RunFrames(5);
                // Only prompts raised after the tap count; Distinct merges repeats over the five
                // frames, and Single requires exactly one distinct text.
                Assert.Equal("视频还没有准备好, 稍后再试", _game.Prompts.Skip(shown).Distinct().Single());
                // With no video, neither the shown count nor the chances may change.
                Assert.Equal(0, model.ShowVideoCount);
                Assert.Equal(chances, model.HaveChouJiangTimes);
            }
            finally
            {
                IdiomSDKManager.loadVideo();
            }

            Assert.True(IdiomSDKManager.isVideoReady());
            // With a video ready, the SDK callback lands within two frames and grants one chance;
            // e.g. chances 3 becomes 4 and ShowVideoCount goes from 0 to 1.
            _game.Tap(view.ShiPinVideo);
            _game.RunFrames(2);
            Assert.Equal(1, model.ShowVideoCount);
            Assert.Equal(chances + 1, model.HaveChouJiangTimes);
            // The task description is formatted with the new count and the configured daily
            // maximum, and the turns label with the raised chance total.
            Assert.Equal(Dict(TextDictType.PhoneVideoTaskDes, 1, ManagerMediator.ConfigManager.GameConstantsConfig.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX), view.ShiPinDesc.text);
            Assert.Equal(Dict(TextDictType.PhoneResidueDegreeTitle, chances + 1), view.TurnNums.text);
            // The reward must add exactly one analytics report.
            Assert.Equal(new[] { "event rewardSuccess choujiang" }, AnalyticsSDK.Reports.Skip(reports));
            // Closing the chip screen hands the UI back to Main for later tests.
            _game.Tap(view.Quit);
            _game.RunUntil(() => !UIModel.Instance.IsUIActive(UIDefine.Name.ChipMain));
        }

        /// <summary>
        /// Formats through the game's text dictionary, so expectations match the game's own
        /// formatting of the same entry.
        /// </summary>
        private static string Dict(TextDictType type, params object[] args)
        {
            return ManagerMediator.TextDict.GetString(type, args);
        }

        [Fact]
        public void Channel_symbols_and_sorted_children_follow_the_request()
        {
            // An unknown channel name falls back to the default define symbol.
            Assert.Equal("CHANNEL_SDK_DEFAULT", ChannelSDKInterfaceGlobal.GetChannelSDKDefineSymbol("NoSuchChannel"));

            var parent = new GameObject("Row", typeof(RectTransform)).GetComponent<RectTransform>();
            var items = new System.Collections.Generic.List<Transform>();
            for (var i = 0; i < 3; ++i)
            {
                var item = new GameObject("Item" + i, typeof(RectTransform)).GetComponent<RectTransform>();
                item.SetParent(parent, false);
                item.sizeDelta = new Vector2(100, 40);
                items.Add(item);
            }
            // Three 100-wide children with spacing 10 step by 110, giving x = 0, 110 and 220.
            parent.SortChildrenPositionHorizontally(true, 10);
            Assert.Equal(new[] { 0f, 110f, 220f }, items.Select(item => ((RectTransform)item).anchoredPosition.x));
            // Vertically, the 40-high items with spacing 10 step by 50, ending with the last item
            // at 0 and the first at -100.
            RectTransformHelper.SortChildrenListPositionVertically(true, items, 10);
            Assert.Equal(new[] { -100f, -50f, 0f }, items.Select(item => ((RectTransform)item).anchoredPosition.y));
            // Destroying the row removes the test objects from the shared scene.
            UnityEngine.Object.Destroy(parent.gameObject);
        }

        [Fact]
        public void A_FeiDou_registration_answered_with_an_empty_body_fails()
        {
            // A listener on a free local port answers the first request it gets with status 500
            // and no body.
            var listener = new System.Net.HttpListener();
            var url = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            listener.BeginGetContext(result =>
            {
                var response = listener.EndGetContext(result).Response;
                response.StatusCode = 500;
                response.Close();
            }, null);
            var channel = ManagerMediator.ConfigManager.ChannelConfig;
            var baseUrl = channel.FeiDouServerBaseURL;
            // Pointing the channel config at the listener routes the FeiDou request there; the old
            // URL is put back in finally.
            channel.FeiDouServerBaseURL = url;
            var failed = false;
            var sdkData = LoginModel.Instance.SDKData;
            // Registration follows the channel's sign-in, which leaves its SDK data.
            LoginModel.Instance.SDKData = new SDKData();
            try
            {
                // The coroutine runs on RedPacketManager; a success callback fails the test, and
                // only the failure callback ends the wait.
                RedPacketManager.Instance.StartCoroutine(ChannelSDKInterfaceGlobal.RegisterFeiDouBeforeLogin("guest", (name, password) => Assert.Fail("registered"), () => failed = true));
                // The HTTP round trip is not tied to frames, so the wait sleeps in real time.
                RunUntilInRealTime(() => failed);
            }
            finally
            {
                channel.FeiDouServerBaseURL = baseUrl;
                LoginModel.Instance.SDKData = sdkData;
                listener.Close();
            }
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the OS pick an unused port, which is released at once for the
            // caller to use.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void A_log_written_by_LogManager_reaches_the_upload_server_lzma_compressed()
        {
            // A unique marker picks out this test's log among uploads left by earlier tests.
            var marker = "upload check " + Guid.NewGuid().ToString("N");
            LogManager.LogError(marker);
            CommonManager.Instance.HttpManager.UploadLogFiles();
            ReceivedUpload received = null;
            // Polls received uploads until one holds a file whose unpacked text contains the
            // marker.
            RunUntilInRealTime(() => null != (received = _game.Servers.Uploads.LastOrDefault(upload => upload.Files.Any(file => Unpack(file.Data).Contains(marker)))));
            var log = Unpack(received.Files.Single().Data);
            Assert.Contains("==== Error.log ====", log);
            Assert.EndsWith(".log.lzma", received.Files[0].FileName);
            // The form must carry exactly these four fields; sorting the keys makes their order
            // irrelevant.
            Assert.Equal(new[] { "platform", "udid", "user", "version" }, received.Fields.Keys.OrderBy(key => key));
            var zips = Path.Combine(UnityEngine.Application.persistentDataPath, "logzip");
            // The compressed copies in logzip are expected to be removed once the upload has gone
            // through.
            RunUntilInRealTime(() => 0 == Directory.GetFiles(zips).Length);
        }

        /// <summary>The log is compressed on a worker thread and sent over HTTP: frames alone may outrun it.</summary>
        private void RunUntilInRealTime(Func<bool> condition)
        {
            _game.RunUntil(() =>
            {
                // Sleeping 2 ms before each check lets real time pass between frames for the
                // worker thread and the HTTP exchange.
                Thread.Sleep(2);
                return condition();
            }, 2500);
        }

        /// <summary>The .lzma layout: 5 property bytes, the 8-byte little-endian size, the LZMA stream.</summary>
        private static string Unpack(byte[] data)
        {
            var properties = new byte[5];
            Array.Copy(data, properties, 5);
            // Bytes 5 to 12 hold the uncompressed size, which tells LzmaStream where output ends;
            // e.g. a 213-byte file gives 200 bytes of compressed input after the 13-byte header.
            var size = BitConverter.ToInt64(data, 5);
            using (var input = new MemoryStream(data, 13, data.Length - 13))
            using (var lzma = new LzmaStream(properties, input, data.Length - 13, size))
            using (var output = new MemoryStream())
            {
                lzma.CopyTo(output);
                return Encoding.UTF8.GetString(output.ToArray());
            }
        }

        [Fact]
        public void The_broadcast_shows_when_the_configured_server_serves_it_and_not_when_it_cannot_be_had()
        {
            var config = ConfigManager.AppInfoConfig;
            var cdn = config.CDNServerBaseURL;
            // Counting earlier fetches of guangbo.json shows that Init requests it exactly once
            // more.
            var fetched = _game.Servers.Requests.Count(request => request == "guangbo.json");
            LoginModel.Instance.Init();
            _game.RunUntil(() => LoginModel.Instance.IsGuangBoShow);
            Assert.Equal(fetched + 1, _game.Servers.Requests.Count(request => request == "guangbo.json"));

            // A just-freed local port has no server behind it, so the broadcast file cannot be
            // fetched.
            config.CDNServerBaseURL = "http://127.0.0.1:" + FreePort() + "/cdn/";
            try
            {
                LoginModel.Instance.Init();
                // The flag is checked at once and again after two seconds, so a late success would
                // still be caught.
                Assert.False(LoginModel.Instance.IsGuangBoShow);
                _game.RunSeconds(2);
                Assert.False(LoginModel.Instance.IsGuangBoShow);
            }
            finally
            {
                config.CDNServerBaseURL = cdn;
            }
        }
    }
}
