/*
 * Drives the phone-chip activity screen (ChipMain) through the shared game fixture, checking each
 * step against the fake server's record for this player. The first test opens the screen from
 * Main, signs the day, spins the draw and taps the exchange and quit buttons. Each reward is
 * checked by AssertGranted against counts captured just before the action. The second test feeds
 * ActivityModel's chance count a table of inputs and puts the model's fields back afterwards.
 */
using System;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;
using Player.Server;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The "Game" collection shares one GameFixture, so xUnit runs these classes one after another
    /// against the same running game and server state.
    /// </summary>
    [Collection("Game")]
    public class ActivityTests
    {
        private readonly GameFixture _game;

        public ActivityTests(GameFixture game)
        {
            _game = game;
        }

        private ChipMainUIView OpenFromMain()
        {
            // Waits until the server has answered PHONE_INIT and holds a record for this player
            // id; the tests read that record through Servers.State.Find, which would otherwise
            // give null.
            _game.RunUntil(() => _game.Servers.Requests.Contains("PHONE_INIT") && null != _game.Servers.State.Find(RedPacketManager.Instance.playerId));
            _game.CloseAllButMain();
            MainLogicModel.Instance.Role.BeginnerGuidFirstPlayGameDone = true;
            _game.Tap(_game.View<MainUIView>(UIDefine.Name.Main).TakePhone);
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.ChipMain));
            // The screen is given half a second after it turns active before its fields are read.
            _game.RunSeconds(0.5f);
            return _game.View<ChipMainUIView>(UIDefine.Name.ChipMain);
        }

        private static string Dict(TextDictType type, params object[] args)
        {
            return ManagerMediator.TextDict.GetString(type, args);
        }

        /// <summary>
        /// The order is fixed: hints, refreshes, then stamina including the extra stamina.
        /// AssertGranted adds to indexes 0 and 1 by position.
        /// </summary>
        private static int[] MainCounts()
        {
            var role = MainLogicModel.Instance.Role;
            return new[] { role.HintCount, role.RefreshCount, role.TiLi + role.ExtraTiLi };
        }

        // The reward shown is the #item row of the reward's type; only hints and refreshes are Main's to count.
        private void AssertGranted(string itemType, int count, int[] before)
        {
            // Keeps the BigSpriteId of the last item row whose ItemType matches. If no row
            // matches, icon stays null.
            string icon = null;
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateItem>(row =>
            {
                if (row.ItemType.ToString() == itemType)
                {
                    icon = row.BigSpriteId;
                }
            });
            var success = _game.View<GetSomethingSuccessUIView>(UIDefine.Name.GetSomethingSuccess);
            Assert.Equal(icon, success.Icon.sprite.name);
            // The count is passed as a float, so the expected text is whatever the dictionary
            // formats for a float argument.
            Assert.Equal(Dict(TextDictType.Multiply, (float)count), success.Value.text);
            // Clone leaves the caller's array unchanged. Stamina is never expected to change: a
            // "TiShi" reward of 2 with before {3,1,5} expects {5,1,5}, and a "PHONE_CHIP" reward
            // expects all three unchanged.
            var after = (int[])before.Clone();
            after[0] += itemType == "TiShi" ? count : 0;
            after[1] += itemType == "ShuaXin" ? count : 0;
            Assert.Equal(after, MainCounts());
        }

        [Fact]
        public void The_phone_activity_signs_the_day_draws_the_servers_slot_and_quits()
        {
            var model = ActivityModel.Instance;
            var server = _game.Servers.State.Find(RedPacketManager.Instance.playerId);
            var view = OpenFromMain();
            var day = model.phoneSignDay;
            var counts = MainCounts();
            // Before signing, the week shows seven day names, the sign button is visible and
            // today's tick is off. Eight draw slots carry a name.
            Assert.Equal(7, view.DailySignNames.Length);
            Assert.True(view.DailySignQianDao.gameObject.activeInHierarchy);
            Assert.False(view.DailySignSelects[day].activeSelf);
            Assert.Equal(8, view.Names.Count(name => name.text.Length > 0));

            _game.Tap(view.DailySignQianDao);
            _game.RunUntil(() => model.phoneSignDay == day + 1 && UIModel.Instance.IsUIActive(UIDefine.Name.GetSomethingSuccess));
            Assert.Equal(day + 1, server.SignDay);
            Assert.Equal(server.PhoneChip, model.PhoneChip);
            // The day's reward is SignRewards indexed by the day before signing, granted as phone
            // chips, so Main's counts must not move.
            AssertGranted("PHONE_CHIP", GameServerState.SignRewards[day], counts);
            Assert.Equal(Dict(TextDictType.PhoneReceivedTitle), view.DailySignNames[day].text);
            Assert.True(view.DailySignSelects[day].activeSelf);
            Assert.False(view.DailySignQianDao.gameObject.activeInHierarchy);
            Assert.True(view.YiQianDao.activeInHierarchy);
            Assert.Contains(model.PhoneChip + "/", view.ProgressText.text);
            var config = ManagerMediator.DataManager.ConfigManager.GameConstantsConfig;
            // The bar is 318 wide at the exchange maximum. With a maximum of 30 and 6 chips the
            // width is 63.6, compared to three decimals.
            Assert.Equal(318f / config.PHONE_FRAGMENT_EXCHANGE_MAX_NUM * model.PhoneChip, view.Progress.sizeDelta.x, 3);
            UISignalManager.Instance.CloseUISignal.Dispatch(UIDefine.Name.GetSomethingSuccess);
            _game.RunSeconds(0.5f);

            var chances = model.HaveChouJiangTimes;
            Assert.True(chances > 0, "no draw left");
            counts = MainCounts();
            _game.Tap(view.StartTurn);
            // First waits for the pointer to start spinning, then for it to stop, allowing up to
            // 1200 for the stop. Ten more frames let the reward popup open.
            _game.RunUntil(() => view.Pointer.Spinning);
            _game.RunUntil(() => !view.Pointer.Spinning, 1200);
            _game.RunFrames(10);
            Assert.True(UIModel.Instance.IsUIActive(UIDefine.Name.GetSomethingSuccess));
            // Turns the pointer's z rotation into a clockwise angle in [0, 360). For z = 270: -270
            // % 360 = -270, plus 360 gives 90, so slot 2. For z = 350 the angle is 10, which
            // rounds to slot 0.
            var angle = ((-view.Pointer.transform.localEulerAngles.z % 360) + 360) % 360;
            var slot = GameServerState.DrawSlots[(int)Math.Round(angle / 45) % 8];
            AssertGranted(slot.RewardType, slot.RewardNum, counts);
            Assert.Equal(chances - 1, model.HaveChouJiangTimes);
            Assert.Equal(server.DrawCount, model.phoneDrawCount);
            Assert.Equal(server.PhoneChip, model.PhoneChip);
            Assert.Equal(server.RedPackChip, model.RedChip);
            Assert.Contains(model.RedChip + "/", view.RedChipProgressText.text);
            // The label shows the remaining draws unless none are left while a video can still be
            // watched; then it shows the video prompt.
            var left = model.HaveChouJiangTimes > 0 || !model.IsHaveVideoCount() ? Dict(TextDictType.PhoneResidueDegreeTitle, model.HaveChouJiangTimes) : Dict(TextDictType.PhoneVideoLuckTitle);
            Assert.Equal(left, view.TurnNums.text);
            UISignalManager.Instance.CloseUISignal.Dispatch(UIDefine.Name.GetSomethingSuccess);
            _game.RunSeconds(0.5f);

            // Prompts only grow, so Skip(shown) keeps just the three raised by these taps, in tap
            // order.
            var shown = _game.Prompts.Count;
            _game.Tap(view.DuiHuan);
            _game.Tap(view.Address);
            _game.Tap(view.RedDuiHuan);
            Assert.Equal(new[] { Dict(TextDictType.PhoneExchangeTips), Dict(TextDictType.PhoneFragmentNotEnoughDes), Dict(TextDictType.PhoneRedPacketExchangeTips) }, _game.Prompts.Skip(shown));
            _game.Tap(view.Quit);
            _game.RunUntil(() => !UIModel.Instance.IsUIActive(UIDefine.Name.ChipMain));
        }

        [Fact]
        public void The_chance_count_adds_capped_videos_and_opened_packets_to_the_free_draw_less_the_draws()
        {
            var model = ActivityModel.Instance;
            // Saved and put back in finally so later tests in the collection see the model as it
            // was. HaveChouJiangTimes is restored directly, not recomputed.
            var saved = new[] { model.ShowVideoCount, model.OpenRedPacketCount, model.phoneDrawCount, model.HaveChouJiangTimes };
            try
            {
                // free 1, videos up to 5, one chance per 3 opened packets up to 10
                var cases = new[]
                {
                    new[] { 0, 0, 0, 1 },
                    new[] { 2, 5, 0, 4 },
                    new[] { 2, 5, 4, 0 },
                    new[] { 9, 2, 0, 6 },
                    new[] { 5, 40, 3, 13 },
                };
                // Columns are videos, opened packets, draws and expected chances. {5, 40, 3, 13}:
                // 1 free + 5 videos + 40/3 = 13 capped to 10, gives 16, less 3 draws = 13. {9, 2,
                // 0, 6}: 1 + 9 capped to 5 + 0 = 6.
                foreach (var c in cases)
                {
                    model.ShowVideoCount = c[0];
                    model.OpenRedPacketCount = c[1];
                    model.phoneDrawCount = c[2];
                    model.SetChouJiangNums();
                    Assert.Equal(c[3], model.HaveChouJiangTimes);
                }
            }
            finally
            {
                model.ShowVideoCount = saved[0];
                model.OpenRedPacketCount = saved[1];
                model.phoneDrawCount = saved[2];
                model.HaveChouJiangTimes = saved[3];
            }
        }
    }
}
