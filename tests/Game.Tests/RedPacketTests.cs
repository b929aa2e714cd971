/*
 * Drives the red-packet overlay and the withdraw screens through the running game, and compares
 * what the client shows with the test server's state for the same player. Each test starts with
 * Home, which waits for the manager to initialise and leaves only Main open. WaitForPacket then
 * makes a packet due, OpenPacket opens it and checks the credit, and OpenWithdraw and
 * CloseWithdraw bracket the withdraw screen. The server keeps integer cents and the client keeps
 * yuan as a float, so the assertions divide by 100. All tests share the singleton manager and the
 * fixture's game, so each one sets the balance or flags it relies on before it acts.
 */
using System;
using System.Linq;
using System.Reflection;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;
using Player.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs classes in one collection one at a time and hands them the same fixture, which
    /// these tests need because they all change the same singleton game state.
    /// </summary>
    [Collection("Game")]
    public class RedPacketTests
    {
        /// <summary>
        /// Injected by xUnit; gives access to the running game, its test servers, recorded prompts
        /// and the tap/run helpers.
        /// </summary>
        private readonly GameFixture _game;

        public RedPacketTests(GameFixture game)
        {
            _game = game;
        }

        /// <summary>
        /// The manager's transform is the overlay root that Part searches, so every panel path
        /// below is relative to it.
        /// </summary>
        private static RedPacketManager Manager
        {
            get { return RedPacketManager.Instance; }
        }

        /// <summary>
        /// Looks up the server-side record by the client's playerId, so assertions can check the
        /// client's display against what the server actually holds.
        /// </summary>
        private PlayerState Server
        {
            get { return _game.Servers.State.Find(Manager.playerId); }
        }

        /// <summary>
        /// Matches the client's money text: 150 cents gives 1.5f and "1.5元", and 100 cents gives
        /// "1元", because float formatting drops the trailing zeros.
        /// </summary>
        private static string Yuan(int cents)
        {
            return (float)cents / 100 + "元";
        }

        /// <summary>A part of the red-packet overlay (the RedEnvelope1 prefab that RedPacketManager drives).</summary>
        private static Transform Part(string path)
        {
            // Transform.Find takes a slash-separated path and also finds inactive children, which
            // lets the tests assert that hidden panels are inactive; a wrong path returns null and
            // fails at the caller.
            return Manager.transform.Find(path);
        }

        private static string Text(string path)
        {
            return Part(path).GetComponent<Text>().text;
        }

        private MainUIView Home()
        {
            // Waiting for init first matters because the overlay and the server player id exist
            // only after it; the guide flag is set before Main is taken.
            _game.RunUntil(() => RedPacketManager.IsInitSuccess);
            _game.CloseAllButMain();
            MainLogicModel.Instance.Role.BeginnerGuidFirstPlayGameDone = true;
            return _game.View<MainUIView>(UIDefine.Name.Main);
        }

        private void WaitForPacket()
        {
            // Reflection on a private field: if the field is renamed, GetField returns null and
            // SetValue throws, so this line breaks loudly rather than silently.
            typeof(RedPacketManager).GetField("LastCashADTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Manager, DateTime.MinValue);
            RedPacket.CheckRedPackage();
            // Both conditions are needed: the client flag alone could be true before the server
            // has recorded a nonzero packet, and OpenPacket reads Server.Packet right after.
            _game.RunUntil(() => Manager.isHaveRedCash && Server.Packet > 0);
        }

        /// <summary>
        /// Relies on the overlay naming rule that each panel has a child called Close; 30 frames
        /// give the panel time to show or hide before the check.
        /// </summary>
        private void TapAndClose(Component button, string panel)
        {
            _game.Tap(button);
            _game.RunFrames(30);
            Assert.True(Part(panel).gameObject.activeInHierarchy, panel + " is not shown");
            _game.Tap(Part(panel + "/Close"));
            _game.RunFrames(30);
            Assert.False(Part(panel).gameObject.activeInHierarchy);
        }

        /// <summary>
        /// A packet pops as during play (the client's wall-clock wait between two packet requests is cleared first);
        /// the player opens it from the red-packet button and closes it.
        /// </summary>
        private void OpenPacket(MainUIView main)
        {
            WaitForPacket();
            var button = main.RedPacketButtonView;
            // While a packet waits, the balance button must be hidden; the end of this helper
            // asserts it shown again.
            Assert.False(button.GetCash.gameObject.activeInHierarchy);
            _game.Tap(button.GetAD);
            // Read before opening so the credit can be checked: with a balance of 1000 and a
            // packet of 50, the server should hold 1050 and HaveOpen should show "0.5元".
            var packet = Server.Packet;
            var balance = Server.Balance;
            _game.Tap(Part("WaitOpen/Open"));
            // Waits for both the flag to clear and the result panel to appear, since the credit
            // arrives from the server asynchronously.
            _game.RunUntil(() => !Manager.isHaveRedCash && Part("HaveOpen").gameObject.activeInHierarchy);
            Assert.Equal(balance + packet, Server.Balance);
            Assert.Equal(Yuan(packet), Text("HaveOpen/CurrRedNum"));
            Assert.Equal("余额：" + (float)Server.Balance / 100 + "元", Text("HaveOpen/AllRedNum"));
            _game.Tap(Part("HaveOpen/Close"));
            _game.RunFrames(30);
            Assert.False(Part("HaveOpen").gameObject.activeInHierarchy);
            // After closing, the balance button carries the whole server balance in the same
            // format as Yuan, not just the packet.
            Assert.Equal(Yuan(Server.Balance), button.GetCashText.text);
            Assert.True(button.GetCash.gameObject.activeInHierarchy);
        }

        private RedPacketTiXianUIView OpenWithdraw(MainUIView main)
        {
            _game.Tap(main.RedPacketButtonView.GetCash);
            // The extra half second lets the screen finish opening before its fields are read.
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.RedPacketTiXian));
            _game.RunSeconds(0.5f);
            return _game.View<RedPacketTiXianUIView>(UIDefine.Name.RedPacketTiXian);
        }

        private void CloseWithdraw(RedPacketTiXianUIView screen)
        {
            _game.Tap(screen.Quit);
            _game.RunUntil(() => !UIModel.Instance.IsUIActive(UIDefine.Name.RedPacketTiXian));
        }

        [Fact]
        public void A_packet_opens_first_free_then_through_the_video_and_the_balance_shows_on_the_buttons_and_the_withdraw_screen()
        {
            var main = Home();
            // Clearing the flag makes the next opening the free first one, which the next lines
            // expect not to raise OpenRedPacketCount.
            MainLogicModel.Instance.Role.FirstRedPackageIsGet = false;
            var opened = ActivityModel.Instance.OpenRedPacketCount;
            // Only reports added after this point are searched, so events from earlier tests do
            // not count.
            var reports = AnalyticsSDK.Reports.Count;

            OpenPacket(main);
            Assert.True(MainLogicModel.Instance.Role.FirstRedPackageIsGet);
            Assert.Equal(opened, ActivityModel.Instance.OpenRedPacketCount);

            // The second opening goes through the video path: it is counted and reports the
            // rewardSuccess event.
            OpenPacket(main);
            Assert.Equal(opened + 1, ActivityModel.Instance.OpenRedPacketCount);
            Assert.Contains("event rewardSuccess openRedPacket", AnalyticsSDK.Reports.Skip(reports));

            var screen = OpenWithdraw(main);
            // The client's money must equal the server's cents divided by 100, e.g. 1050 cents
            // gives 10.5f.
            Assert.Equal((float)Server.Balance / 100, Manager.playerMoney);
            Assert.Equal("当前余额：" + Manager.playerMoney, screen.Money.text);
            CloseWithdraw(screen);

            // The top layer's own buttons: GetCash shows the balance, GetAD the waiting packet; the moving packet
            // opens it too, and once that is closed it hides until Main refreshes it.
            TapAndClose(Part("GetCash"), "HaveOpen");
            Assert.Equal("余额：" + Manager.playerMoney + "元", Text("HaveOpen/AllRedNum"));
            WaitForPacket();
            Assert.True(main.MoveRedPacket.gameObject.activeSelf);
            TapAndClose(Part("GetAD"), "WaitOpen");
            Assert.True(main.MoveRedPacket.gameObject.activeSelf);
            // After the waiting packet is opened from Main's icon and closed, the moving packet
            // stays hidden until the next OpenPacket.
            TapAndClose(main.GetADIcon, "WaitOpen");
            Assert.False(main.MoveRedPacket.gameObject.activeSelf);
            OpenPacket(main);
            Assert.True(main.MoveRedPacket.gameObject.activeSelf);
        }

        [Fact]
        public void Below_the_selected_amount_the_withdraw_shows_the_tip()
        {
            var main = Home();
            // Starting from zero keeps the balance after one packet below the 500 amount selected
            // further down, so the tip is expected instead of the form.
            _game.Servers.State.SetBalance(Manager.playerId, 0);
            OpenPacket(main);
            var screen = OpenWithdraw(main);
            // Four amounts are offered, and the first one, 100, is selected by default.
            Assert.Equal(4, screen.Moneys.Length);
            Assert.Equal(100, screen.SelectMoneyNum);
            Assert.True(screen.Moneys[0].Select.activeSelf);

            // Selecting index 3 switches the value to 500 and moves the highlight, leaving only
            // one amount marked.
            _game.Tap(screen.SelectMoney[3]);
            Assert.Equal(500, screen.SelectMoneyNum);
            Assert.True(screen.Moneys[3].Select.activeSelf);
            Assert.False(screen.Moneys[0].Select.activeSelf);
            _game.Tap(screen.TiXianBtn);
            _game.RunFrames(30);
            Assert.True(Part("CashTips").gameObject.activeInHierarchy);
            Assert.Equal("红包金额达到500.00元方可提现", Text("CashTips/Panel/Tip"));
            // Below the selected amount, the form must not open alongside the tip.
            Assert.False(Part("FillInfo").gameObject.activeSelf);

            _game.Tap(Part("CashTips/Panel/Close"));
            _game.RunFrames(30);
            Assert.False(Part("CashTips").gameObject.activeSelf);
            CloseWithdraw(screen);
        }

        [Fact]
        public void The_withdraw_form_checks_its_fields_and_a_refused_withdrawal_leaves_the_balance_as_it_was()
        {
            var main = Home();
            // 15000 cents is 150 yuan, above the default 100 selection, so the withdraw button
            // opens the form and not the tip.
            _game.Servers.State.SetBalance(Manager.playerId, 15000);
            OpenPacket(main);
            var screen = OpenWithdraw(main);
            _game.Tap(screen.TiXianBtn);
            _game.RunFrames(30);
            Assert.True(Part("FillInfo").gameObject.activeInHierarchy);
            Assert.False(Part("CashTips").gameObject.activeSelf);

            // Prompts are counted from here, so only those raised by the following submits are
            // compared.
            var shown = _game.Prompts.Count;
            var submit = Part("FillInfo/Submit");
            // Each submit raises the prompt for the first field still invalid, and fields are
            // filled one at a time to get all four prompts in order.
            _game.Tap(submit);
            Part("FillInfo/Name").GetComponent<InputField>().SetTextAsPlayer("张三");
            _game.Tap(submit);
            Part("FillInfo/Account").GetComponent<InputField>().SetTextAsPlayer("zhangsan@example.com");
            _game.Tap(submit);
            var phone = Part("FillInfo/Phone").GetComponent<InputField>();
            // Ten digits: this passes the empty check but fails the format check, which the
            // eleven-digit number later passes.
            phone.SetTextAsPlayer("1380013800");
            _game.Tap(submit);
            _game.RunFrames(30);
            Assert.Equal(new[] { "请输入姓名", "请输入支付宝账号", "请输入手机号", "请输入正确的手机号" }, _game.Prompts.Skip(shown));
            // None of the invalid submits may reach the server.
            Assert.DoesNotContain("redPackDraw", _game.Servers.Requests);

            var balance = Server.Balance;
            var money = Manager.playerMoney;
            var refused = Server.RefusedDraws;
            phone.SetTextAsPlayer("13800138000");
            _game.Tap(submit);
            // The fifth prompt is the refusal that follows the valid submit.
            _game.RunUntil(() => _game.Prompts.Count == shown + 5);
            Assert.Equal("提交失败！", _game.Prompts.Last());
            // The server counts the refusal, and neither side's balance nor the shown texts
            // change.
            Assert.Equal(refused + 1, Server.RefusedDraws);
            Assert.Equal(balance, Server.Balance);
            Assert.Equal(money, Manager.playerMoney);
            Assert.Equal(Yuan(balance), Manager.cashNum.text);
            Assert.Equal("当前余额：" + money, screen.Money.text);
            Assert.False(Part("SubInfo").gameObject.activeSelf);
            _game.Tap(Part("FillInfo/Close"));
            _game.RunFrames(30);
            Assert.False(Part("FillInfo").gameObject.activeSelf);
            CloseWithdraw(screen);
        }

        [Fact]
        public void A_full_withdrawal_leaves_a_zero_balance_shown_and_saved()
        {
            var main = Home();
            OpenPacket(main);
            var cents = Server.Balance;
            Assert.Equal((float)cents / 100, Manager.playerMoney);
            // The answer a server gives to a withdrawal of the whole balance, through the game's message queue.
            var answer = "{\"success\":true,\"amount\":" + cents + ",\"orderId\":\"20240101000001\",\"redPackTotal\":0}";
            // Pulls the private static buffer that the network layer fills with answers, so an
            // answer can be delivered without a real request.
            var queue = (System.Collections.Generic.Queue<com.bribevex.SDK.Http.Message>)typeof(com.bribevex.SDK.Http.NetworkManager)
                .GetField("_bufferedMessages", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Locks the queue object while enqueueing, which serialises the insertion with any
            // other code that locks the same object.
            lock (queue)
            {
                // The name redPackDraw routes the bytes to the withdrawal handler; the answer
                // carries a zero total, and the asserts below expect the client to show zero.
                queue.Enqueue(new com.bribevex.SDK.Http.Message("redPackDraw", System.Text.Encoding.UTF8.GetBytes(answer)));
            }
            _game.RunFrames(30);
            Assert.True(Part("SubInfo").gameObject.activeInHierarchy);
            Assert.Equal(0f, Manager.playerMoney);
            // A float of 0 formats as "0", so the text is "0元".
            Assert.Equal("0元", Manager.cashNum.text);
            _game.Tap(Part("SubInfo/Close"));
            _game.RunFrames(30);
            Assert.False(Part("SubInfo").gameObject.activeSelf);
        }

        [Fact]
        public void The_record_button_opens_the_record_screen_without_a_withdrawal_and_the_record_panel_with_one()
        {
            var main = Home();
            OpenPacket(main);
            var screen = OpenWithdraw(main);
            // With no records, the button opens the separate record screen and the CashRecord
            // panel stays hidden.
            Assert.Empty(Server.Records);
            _game.Tap(screen.TiXianJiLu);
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.RedPacketTiXianJiLu));
            _game.RunSeconds(0.5f);
            Assert.False(Part("CashRecord").gameObject.activeSelf);
            _game.Tap(_game.View<RedPacketTiXianJiLuUIView>(UIDefine.Name.RedPacketTiXianJiLu).Quit);
            _game.RunUntil(() => !UIModel.Instance.IsUIActive(UIDefine.Name.RedPacketTiXianJiLu));

            // Once a record exists, the same button opens the overlay's CashRecord panel instead
            // of the record screen.
            _game.Servers.State.AddDrawRecord(Manager.playerId, 10000, false);
            _game.Tap(screen.TiXianJiLu);
            _game.RunUntil(() => Part("CashRecord").gameObject.activeInHierarchy);
            Assert.False(UIModel.Instance.IsUIActive(UIDefine.Name.RedPacketTiXianJiLu));
            Assert.True(Manager.isHaveDrawRecord);
            Assert.Equal("订单号:" + Server.Records[0].OrderId, Text("CashRecord/OrderId"));
            Assert.StartsWith("日期:", Text("CashRecord/Date"));
            // The ShenHeZhong marker is expected for a record added with the false flag.
            Assert.True(Part("CashRecord/ShenHeZhong").gameObject.activeSelf);
            _game.Tap(Part("CashRecord/Close"));
            _game.RunFrames(30);
            Assert.False(Part("CashRecord").gameObject.activeSelf);
            CloseWithdraw(screen);
        }
    }
}
