/*
 * Exercises the hall, level, stamina, theme, turntable, pause, hint, item and role screens by
 * tapping their views in the running game, then checking MainLogicModel, the saved GameRecord and
 * what the views show. Screens open through the fixture or through taps, and close through
 * UISignalManager's close signal. The helpers wait until UIModel reports a screen active, then
 * half a second more, before reading it. The model is a shared singleton, so each test first sets
 * the role fields it depends on, such as level, stamina, gold and counters. Saved() and new
 * GameRecord() are read as what was stored, separate from the in-memory model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.bribevex;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.nativecode;
using UnityEngine;
using Xunit;
using GameRecord = com.bribevex.Common.GameRecord;
using TableTemplateItem = com.bribevex.Common.TableTemplateItem;
using TableTemplateZhuanPan = com.bribevex.Common.TableTemplateZhuanPan;
using TextDictType = com.bribevex.Common.TextDictType;

namespace Game.Tests
{
    [Collection("Game")]
    public class ScreenTests
    {
        private readonly GameFixture _game;

        public ScreenTests(GameFixture game)
        {
            _game = game;
        }

        private static MainLogicModel Model => MainLogicModel.Instance;

        private static bool IsOpen(UIDefine.Name name)
        {
            return UIModel.Instance.IsUIActive(name);
        }

        /// <summary>
        /// Expected texts come from the same text table the views use, so the tests follow the
        /// table instead of hard-coding strings.
        /// </summary>
        private static string Text(TextDictType type, params object[] args)
        {
            return ManagerMediator.TextDict.GetString(type, args);
        }

        /// <summary>
        /// Builds a fresh record so its Role reflects what was saved, not what is in memory.
        /// </summary>
        private static GameRecord Saved()
        {
            var record = new GameRecord();
            record.RoleId = 300;
            return record;
        }

        /// <summary>
        /// Extra stamina is cleared first because SetTiLi spends extra stamina before normal
        /// stamina; the delta then lands TiLi on count, e.g. TiLi 5 and count 3 gives SetTiLi(-2).
        /// </summary>
        private static void SetStamina(int count)
        {
            Model.Role.ExtraTiLi = 0;
            Model.SetTiLi(count - Model.Role.TiLi);
        }

        // The Hall as the player first sees it: its cached view let expire, opened again.
        private HallUIView OpenHall()
        {
            _game.CloseAllButMain();
            // The one frame gives UIModel the chance to act on the list before the Hall opens
            // again.
            UIModel.Instance.NextCheckDestroyedCachedUIViews.Add(UIDefine.Name.Hall);
            _game.RunFrames(1);
            return _game.Open<HallUIView>(UIDefine.Name.Hall);
        }

        private void Close(UIDefine.Name name)
        {
            // Closes through the signal rather than a button, then waits half a second and asserts
            // the screen is gone.
            UISignalManager.Instance.CloseUISignal.Dispatch(name);
            _game.RunSeconds(0.5f);
            Assert.False(IsOpen(name));
        }

        private void TapAndOpen(Component button, UIDefine.Name name)
        {
            _game.Tap(button);
            _game.RunUntil(() => IsOpen(name));
            _game.RunSeconds(0.5f);
        }

        private static T[] Items<T>(Component view) where T : Component
        {
            // Only active children are kept, sorted by ordinal name so the order does not depend
            // on culture; note that ordinal order puts "Item10" before "Item2".
            return view.GetComponentsInChildren<T>().Where(c => c.gameObject.activeInHierarchy).OrderBy(c => c.name, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void Hall_buttons_open_their_screens_switch_and_save_music_and_sound_apart_and_GoToAnswer_hides_the_start_panel()
        {
            var system = ManagerMediator.GameRecord.System;
            system.IsMusicOn = true;
            system.IsSoundEffectOn = true;
            var hall = OpenHall();
            Assert.False(hall.MusicClose.activeSelf);

            // Music and sound switch separately: tapping Music leaves sound on.
            _game.Tap(hall.Music);
            Assert.False(system.IsMusicOn);
            Assert.True(system.IsSoundEffectOn);
            Assert.True(hall.MusicClose.activeSelf);
            // A freshly built record already holds the change, so each tap saves at once.
            Assert.False(new GameRecord().System.IsMusicOn);
            _game.Tap(hall.SoundEffect);
            Assert.False(system.IsSoundEffectOn);
            Assert.True(hall.SoundEffectClose.activeSelf);
            Assert.False(new GameRecord().System.IsSoundEffectOn);
            _game.Tap(hall.Music);
            _game.Tap(hall.SoundEffect);
            Assert.True(system.IsMusicOn && system.IsSoundEffectOn);

            _game.Tap(hall.GoToAnswer);
            // GoToAnswer hides the panel that contains it, not just the button.
            Assert.False(hall.GoToAnswer.transform.parent.gameObject.activeSelf);
            var buttons = new Dictionary<Component, UIDefine.Name>
            {
                { hall.Theme, UIDefine.Name.Theme },
                { hall.Turntable, UIDefine.Name.Turntable },
                { hall.PassRedPacket, UIDefine.Name.PassRedPacket },
                { hall.Editor, UIDefine.Name.EditorPanel },
            };
            // Each button must open its screen, and closing that screen must leave the Hall open.
            foreach (var button in buttons)
            {
                TapAndOpen(button.Key, button.Value);
                Close(button.Value);
                Assert.True(IsOpen(UIDefine.Name.Hall));
            }
        }

        [Fact]
        public void A_level_tile_below_the_role_shows_its_stars_above_it_is_locked_and_without_stamina_opens_GetTiLi()
        {
            // Level 2 with one star count of 2 means level 1 is passed with two stars, level 2 is
            // current and level 3 is above the role.
            Model.Role.Level = 2;
            Model.Role.LeverStarCounts = new List<int> { 2 };
            var hall = OpenHall();
            var stages = Items<StageElementView>(hall);
            // Stages hold nine levels: the first shows 1 to 9 and the second starts at 10.
            Assert.Equal(2, stages.Length);
            var levels = stages[0].Levels;
            Assert.Equal(Enumerable.Range(1, 9).Select(n => n.ToString()), levels.Select(l => l.Level.text));
            Assert.Equal("10", stages[1].Levels[0].Level.text);
            // Two earned stars and one black, matching the saved count of 2 out of three.
            Assert.Equal(new[] { "Image_GuanQia_StarBuy", "Image_GuanQia_StarBuy", "Image_GuanQia_StarBuy_black" }, levels[0].Xings.Select(x => x.sprite.name));
            Assert.Equal(new[] { "Image_GuanQia_GuanShu2", "Image_GuanQia_GuanShu1", "Image_GuanQia_GuanShu3" }, levels.Take(3).Select(l => l.Icon.sprite.name));
            // The current level has no stars enabled.
            Assert.DoesNotContain(levels[1].Xings, x => x.enabled);

            // A level above the role is refused with a prompt and opens nothing.
            _game.Tap(levels[2].Click);
            Assert.Equal("未解锁！", _game.Prompts.Last());
            SetStamina(0);
            // With zero stamina, a playable level opens GetTiLi instead of Main.
            TapAndOpen(levels[0].Click, UIDefine.Name.GetTiLi);
            Assert.False(IsOpen(UIDefine.Name.Main));
            Close(UIDefine.Name.GetTiLi);

            SetStamina(3);
            // With 3 stamina, the tap starts level 1 and spends one, leaving 2.
            TapAndOpen(levels[0].Click, UIDefine.Name.Main);
            Assert.Equal(2, Model.Role.TiLi);
            Assert.Equal(1, Model.SelectLevel);
            var main = _game.View<MainUIView>(UIDefine.Name.Main);
            // The start panel is tapped only if it is showing, so the test works either way.
            if (main.StartPanel.activeSelf)
            {
                _game.Tap(main.StartGame);
            }
            _game.RunSeconds(2);
            // Level 1's board is expected to have 9 cells.
            Assert.Equal(9, Model.LevelData.CellCount);
        }

        [Fact]
        public void GetTiLi_shows_empty_partial_and_full_stamina_and_its_video_adds_one()
        {
            var max = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
            OpenHall();
            // Covers the three states: empty, one short of full, and full.
            foreach (var stamina in new[] { 0, max - 1, max })
            {
                SetStamina(stamina);
                var view = _game.Open<GetTiLiUIView>(UIDefine.Name.GetTiLi);
                // The fill is stamina over max, e.g. 4 of 5 gives 0.8.
                Assert.Equal((float)stamina / max, view.TiLiCount.fillAmount);
                // The title differs only when stamina is zero, and the content only when it is
                // full.
                Assert.Equal(Text(stamina == 0 ? TextDictType.TiLiUseUp : TextDictType.LookVideoGetTiLi), view.Title.text);
                Assert.Equal(Text(stamina == max ? TextDictType.TiLiFull : TextDictType.LookVideoGetTiLiHint), view.Content.text);
                if (stamina == max)
                {
                    // When full, the icon takes no raycasts, so the test leaves through Quit
                    // instead.
                    Assert.False(view.GetTiLiIcon.raycastTarget);
                    _game.Tap(view.Quit);
                }
                else
                {
                    _game.Tap(view.GetTiLi);
                    _game.RunSeconds(1);
                    // Below max, the video adds exactly one.
                    Assert.Equal(stamina + 1, Model.Role.TiLi);
                }
                _game.RunSeconds(0.5f);
                Assert.False(IsOpen(UIDefine.Name.GetTiLi));
            }
        }

        [Fact]
        public void Spending_extra_stamina_leaves_the_normal_stamina_recovering_as_before()
        {
            var max = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
            SetStamina(max);
            // Dropping two below max starts recovery; its end time is kept to show that spending
            // extra stamina leaves it alone.
            SetStamina(max - 2);
            var end = Model.Role.RecoverTiLiEndTime;
            Model.Role.ExtraTiLi = 1;
            // With one extra, the spend uses the extra and keeps normal stamina and the recovery
            // end unchanged.
            Model.SetTiLi(-1);
            Assert.Equal(0, Model.Role.ExtraTiLi);
            Assert.Equal(end, Model.Role.RecoverTiLiEndTime);
            Model.SetTiLiAndStartRecoverTime();
            Assert.Equal(max - 2, Model.Role.TiLi);
        }

        [Fact]
        public void Theme_applies_an_unlocked_scene_or_skin_at_once_and_saves_it_refuses_one_locked_by_level_and_Quit_resumes_Main()
        {
            // A skin picked on Main's start panel, before any board is loaded, is the one StartGame lays.
            _game.CloseAllButMain();
            // Main is closed and reopened with no LevelData, so the next open shows the start
            // panel.
            UISignalManager.Instance.CloseUISignal.Dispatch(UIDefine.Name.Main);
            _game.RunFrames(1);
            Model.Role.Level = 5;
            Model.SelectLevel = 0;
            Model.Role.BeginnerGuidFirstPlayGameDone = true;
            Model.Role.CurrentThemeIndex = 0;
            Model.Role.CurrentSkinIndex = 0;
            Model.LevelData = null;
            var main = _game.Open<MainUIView>(UIDefine.Name.Main);
            TapAndOpen(main.Theme, UIDefine.Name.Theme);
            var theme = _game.View<ThemeUIView>(UIDefine.Name.Theme);
            // Toggle2 switches the Theme screen to the skin list.
            _game.Tap(theme.UIMenu.transform.Find("ToggleGroup/Toggle2"));
            var skins = Items<ThemeElementView>(theme);
            _game.Tap(skins[1]);
            Assert.Equal(1, Model.Role.CurrentSkinIndex);
            // Only one toggle may be on after the pick.
            Assert.Single(skins, s => s.UIToggleContentElement.Toggle.isOn);
            _game.Tap(theme.Quit);
            _game.RunSeconds(1);
            _game.Tap(main.StartGame);
            _game.RunSeconds(2);
            var tile = Model.LevelData.ChunkDatas.Last().GetCellDatas()[0];
            // Sprite names are "Cell_" with the 1-based skin and then the 1-based sprite index,
            // e.g. skin 1 and SpriteIndex 4 give "Cell_2_5".
            Assert.Equal("Cell_2_" + (tile.SpriteIndex + 1), tile.CellView.Icon.sprite.name);

            TapAndOpen(main.Theme, UIDefine.Name.Theme);
            // Opening Theme during play pauses Main; Quit must undo it.
            Assert.True(main.IsPause);
            theme = _game.View<ThemeUIView>(UIDefine.Name.Theme);

            // Scenes unlock at levels 1, 4 and 8; skins at 1, 3 and 6.
            var scenes = Items<ThemeElementView>(theme);
            Assert.Equal(new[] { false, false, true }, scenes.Select(s => s.Lock.activeSelf));
            _game.Tap(scenes[1]);
            Assert.Equal(1, Model.Role.CurrentThemeIndex);
            // The scene applies to Main's background at once and is written to the saved record.
            Assert.Equal(1, Saved().Role.CurrentThemeIndex);
            Assert.Equal("lmage_ChangJing2_BG1", main.BGs[0].sprite.name);
            // Tapping a locked scene leaves the current index unchanged.
            _game.Tap(scenes[2]);
            Assert.Equal(1, Model.Role.CurrentThemeIndex);

            _game.Tap(theme.UIMenu.transform.Find("ToggleGroup/Toggle2"));
            skins = Items<ThemeElementView>(theme);
            Assert.Equal(new[] { false, false, true }, skins.Select(s => s.Lock.activeSelf));
            _game.Tap(skins[0]);
            _game.RunSeconds(1);
            Assert.Equal(0, Model.Role.CurrentSkinIndex);
            Assert.Equal(0, Saved().Role.CurrentSkinIndex);
            // A new skin redraws the existing tile at once, without a restart.
            Assert.Equal("Cell_1_" + (tile.SpriteIndex + 1), tile.CellView.Icon.sprite.name);
            _game.Tap(skins[2]);
            Assert.Equal(0, Model.Role.CurrentSkinIndex);

            _game.Tap(theme.Quit);
            _game.RunSeconds(1);
            Assert.False(IsOpen(UIDefine.Name.Theme));
            Assert.False(main.IsPause);
        }

        private int Spin(TurntableUIView turntable)
        {
            _game.Tap(turntable.StartTurn);
            _game.RunUntil(() => !turntable.Pointer.Spinning && IsOpen(UIDefine.Name.GetSomethingSuccess));
            _game.RunSeconds(0.5f);
            // Negates the z angle and folds it into 0 to 360, e.g. z 270 gives -270, then 90.
            var angle = ((-turntable.Pointer.transform.localEulerAngles.z % 360) + 360) % 360;
            // Rounds to the nearest 45 degree slot; 90 gives slot 2, and 350 rounds to 8, which %
            // 8 turns back to slot 0.
            return (int)Math.Round(angle / 45) % 8;
        }

        [Fact]
        public void Turntable_shows_its_eight_slots_spins_free_first_and_the_pointers_slot_gives_its_item()
        {
            OpenHall();
            Model.Role.FirstTurntableIsDone = false;
            Model.Role.TurntableCount = 0;
            Model.Role.TurntableTotalCount = 0;
            Model.Role.RemainTimesTurntable = 5;
            SetStamina(1);
            var turntable = _game.Open<TurntableUIView>(UIDefine.Name.Turntable);
            for (var i = 0; i < 8; i++)
            {
                // Slot i is row i+1 of the turntable table; icon and count must come from that
                // row.
                var slot = ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(i + 1);
                Assert.Equal(ManagerMediator.DataManager.GetTableData<TableTemplateItem>(slot.ItemId).BigSpriteId, turntable.Icons[i].sprite.name);
                // Item 2 shows no count; it is the item that GetTurntableIndex weights to zero
                // when asked to leave out the red packet.
                Assert.Equal(slot.ItemId == 2 ? string.Empty : slot.Count.ToString(), turntable.Names[i].text);
            }
            Assert.True(turntable.Free.activeSelf);

            // Indexed by ItemId-1: items 1, 3 and 4 map to hints, refreshes and stamina, and item
            // 2's slot holds a fixed zero.
            var before = new[] { Model.Role.HintCount, 0, Model.Role.RefreshCount, Model.Role.TiLi };
            var won = ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(Spin(turntable) + 1);
            var after = new[] { Model.Role.HintCount, 0, Model.Role.RefreshCount, Model.Role.TiLi };
            Assert.Equal((int)won.Count, after[won.ItemId - 1] - before[won.ItemId - 1]);
            Assert.False(turntable.Free.activeSelf);
            Assert.True(turntable.NoFree.activeSelf);
            // The hint counts spins left to the reward: TurntableCount started at 0, so after one
            // spin four remain.
            Assert.Equal("再抽4次可领奖", turntable.GetRewardHint.text);
            Close(UIDefine.Name.GetSomethingSuccess);
        }

        [Fact]
        public void The_turntable_reward_opens_after_five_spins_and_its_pick_follows_the_weights_leaving_out_the_red_packet()
        {
            OpenHall();
            Model.Role.FirstTurntableIsDone = true;
            // With four spins already done, one more spin makes the reward available.
            Model.Role.TurntableCount = 4;
            Model.Role.RemainTimesTurntable = 5;
            var turntable = _game.Open<TurntableUIView>(UIDefine.Name.Turntable);
            Assert.Equal("再抽1次可领奖", turntable.GetRewardHint.text);
            Assert.False(turntable.RewardButton.interactable);
            Spin(turntable);
            Close(UIDefine.Name.GetSomethingSuccess);
            Assert.Equal("可领奖", turntable.GetRewardHint.text);
            TapAndOpen(turntable.RewardButtonClick, UIDefine.Name.GetSomethingSuccess);
            // Claiming the reward resets the spin counter and disables the button again.
            Assert.Equal(0, Model.Role.TurntableCount);
            Assert.False(turntable.RewardButton.interactable);
            Close(UIDefine.Name.GetSomethingSuccess);

            var slots = Enumerable.Range(1, 8).Select(id => ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(id)).ToList();
            foreach (var excludeRedPacket in new[] { true, false })
            {
                var counts = new int[8];
                for (var i = 0; i < 4000; i++)
                {
                    counts[Model.GetTurntableIndex(excludeRedPacket)]++;
                }
                var weights = slots.Select(s => excludeRedPacket && s.ItemId == 2 ? 0 : s.Weight).ToList();
                for (var i = 0; i < 8; i++)
                {
                    // Each slot's share of 4000 draws must be within 0.03 of weight/sum, e.g.
                    // weight 10 of 100 allows 280 to 520 draws; zero-weight slots must stay under
                    // 120.
                    Assert.InRange(counts[i] / 4000f, weights[i] / (float)weights.Sum() - 0.03f, weights[i] / (float)weights.Sum() + 0.03f);
                }
            }
        }

        [Fact]
        public void Pause_resumes_switches_the_music_restarts_the_level_and_goes_home()
        {
            var system = ManagerMediator.GameRecord.System;
            system.IsMusicOn = system.IsSoundEffectOn = true;
            var main = _game.PlayLevel(1);
            TapAndOpen(main.Home, UIDefine.Name.Pause);
            var pause = _game.View<PauseUIView>(UIDefine.Name.Pause);
            Assert.True(main.IsPause);
            // GoToLevel is hidden outside the debug flag; the debug test below shows it in use.
            Assert.False(pause.GoToLevel.gameObject.activeSelf);
            // Unlike the Hall, Pause's Music switches music and sound together.
            _game.Tap(pause.Music);
            Assert.False(system.IsMusicOn || system.IsSoundEffectOn);
            Assert.True(pause.MusicClose.activeSelf);
            _game.Tap(pause.Music);
            Assert.True(system.IsMusicOn && system.IsSoundEffectOn);
            _game.Tap(pause.Start);
            _game.RunSeconds(1);
            Assert.False(IsOpen(UIDefine.Name.Pause));
            Assert.False(main.IsPause);

            var tile = Model.LevelData.ChunkDatas[0].GetActiveCellDatas()[0];
            // Tapping a tile changes the board, so the restart check below shows the nine cells
            // coming back.
            _game.Tap(tile.CellView.BG);
            TapAndOpen(main.Home, UIDefine.Name.Pause);
            _game.Tap(pause.Restart);
            _game.RunSeconds(2.5f);
            Assert.False(IsOpen(UIDefine.Name.Pause));
            Assert.Equal(9, Model.LevelData.ChunkDatas[0].GetCellDatas().Count);

            TapAndOpen(main.Home, UIDefine.Name.Pause);
            _game.Tap(pause.Home);
            _game.RunSeconds(1);
            Assert.False(IsOpen(UIDefine.Name.Pause));
            // Home closes both Pause and Main.
            Assert.False(IsOpen(UIDefine.Name.Main));
        }

        [Fact]
        public void Pause_closed_before_its_native_ad_shows_leaves_none_over_the_game()
        {
            var main = _game.PlayLevel(1);
            _game.Tap(main.Home);
            _game.RunUntil(() => IsOpen(UIDefine.Name.Pause));
            // Closing only 0.2 s after opening leaves the native ad still pending when the Pause
            // goes away.
            _game.RunSeconds(0.2f);
            _game.Tap(_game.View<PauseUIView>(UIDefine.Name.Pause).Home);
            _game.RunSeconds(1);
            Assert.False(IsOpen(UIDefine.Name.Pause));
            Assert.False(IdiomSDKManager.isShowNative);
        }

        [Fact]
        public void Debug_Pause_goes_to_an_entered_level_switches_the_ads_and_clears_the_saved_role()
        {
            NativeCodeGlobalInterface.DebugFlag = true;
            try
            {
                var main = _game.PlayLevel(1);
                TapAndOpen(main.Home, UIDefine.Name.Pause);
                var pause = _game.View<PauseUIView>(UIDefine.Name.Pause);
                // Empty input and a level above the 600 limit each give their own prompt.
                foreach (var entry in new[] { ("", "请输入关卡！"), ("700", "最大关卡是：600") })
                {
                    pause.LevelInputField.SetTextAsPlayer(entry.Item1);
                    _game.Tap(pause.GoToLevel);
                    Assert.Equal(entry.Item2, _game.Prompts.Last());
                }
                pause.LevelInputField.SetTextAsPlayer("3");
                _game.Tap(pause.GoToLevel);
                _game.RunSeconds(2.5f);
                Assert.False(IsOpen(UIDefine.Name.Pause));
                Assert.Equal(3, Model.Role.Level);
                // Level 3's board is expected to have 36 cells.
                Assert.Equal(36, Model.LevelData.CellCount);

                TapAndOpen(main.Home, UIDefine.Name.Pause);
                _game.Tap(pause.ADToggle);
                Assert.False(IdiomSDKManager.IsShowAD);
                _game.Tap(pause.ADToggle);
                Assert.True(IdiomSDKManager.IsShowAD);
                Assert.Equal(3, Saved().Role.Level);
                _game.Tap(pause.ClearData);
                // ClearData resets the saved role, which is why finally saves the model back.
                Assert.Equal(0, Saved().Role.Level);
            }
            finally
            {
                NativeCodeGlobalInterface.DebugFlag = false;
                IdiomSDKManager.IsShowAD = true;
                // Writes the in-memory model out again, so later tests do not read the cleared
                // record.
                Model.SaveData();
            }
        }

        [Fact]
        public void The_Hint_popup_skips_the_level_for_two_gold_or_else_earns_one_gold_by_video()
        {
            var main = _game.PlayLevel(2);
            foreach (var gold in new[] { 2, 0 })
            {
                // With 2 gold, Confirm skips the level; with 0 gold, it plays a video instead.
                Model.Role.Gold = gold;
                main.SkipEvent();
                _game.RunUntil(() => IsOpen(UIDefine.Name.Hint));
                _game.RunSeconds(0.5f);
                var hint = _game.View<HintUIView>(UIDefine.Name.Hint);
                Assert.Equal(gold >= 2, hint.Skip.activeSelf);
                Assert.Equal(gold < 2, hint.LookVideo.activeSelf);
                _game.Tap(hint.Confirm);
                _game.RunSeconds(2);
                Assert.False(IsOpen(UIDefine.Name.Hint));
            }
            // Only the paid skip advances the level: gold goes from 2 to 0, is set to 0, then the
            // video adds 1.
            Assert.Equal(3, Model.Role.Level);
            Assert.Equal(1, Model.Role.Gold);
            Assert.Equal(36, Model.LevelData.CellCount);
            Assert.Equal("1", main.UITitleElementView.GoldValue.text);
        }

        [Fact]
        public void GetItem_gets_by_video_into_GetSomethingSuccess_which_adds_the_item_and_ThenPlay_confirms_or_skips_itself()
        {
            OpenHall();
            var hints = Model.Role.HintCount;
            // The arguments are item 1 and count 2, so hints rise by two.
            var getItem = _game.Open<GetItemUIView>(UIDefine.Name.GetItem, 1, 2);
            TapAndOpen(getItem.Get, UIDefine.Name.GetSomethingSuccess);
            Assert.False(IsOpen(UIDefine.Name.GetItem));
            Assert.Equal(hints + 2, Model.Role.HintCount);
            _game.Tap(_game.View<GetSomethingSuccessUIView>(UIDefine.Name.GetSomethingSuccess).Ok);
            _game.RunSeconds(0.5f);
            Assert.False(IsOpen(UIDefine.Name.GetSomethingSuccess));

            var calls = new List<string>();
            var thenPlay = _game.Open<ThenPlayUIView>(UIDefine.Name.ThenPlay, (Action)(() => calls.Add("confirm")), (Action)(() => calls.Add("skip")));
            _game.Tap(thenPlay.ThenPlay);
            // Tapping ThenPlay runs the confirm callback; the 6 s wait lets the screen close
            // before it is opened again.
            _game.RunSeconds(6);
            _game.Open<ThenPlayUIView>(UIDefine.Name.ThenPlay, (Action)(() => calls.Add("confirm")), (Action)(() => calls.Add("skip")));
            // Left alone for 5 s, ThenPlay runs its skip callback and closes itself.
            _game.RunSeconds(5);
            Assert.Equal(new[] { "confirm", "skip" }, calls);
            Assert.False(IsOpen(UIDefine.Name.ThenPlay));
        }

        [Fact]
        public void RoleTuJian_opens_unlocked_roles_LevelSelect_pages_and_picks_a_level_and_PassRedPacket_prompts()
        {
            Model.Role.Level = 4;
            OpenHall();
            var tuJian = _game.Open<RoleTuJianUIView>(UIDefine.Name.RoleTuJian);
            var roles = Items<RoleTuJianElementView>(tuJian);
            // At level 4, the last two roles are locked.
            Assert.Equal(new[] { false, false, false, false, true, true }, roles.Select(r => r.Lock.activeSelf));
            _game.Tap(roles[4].Click);
            Assert.Equal("未解锁！", _game.Prompts.Last());
            Assert.False(IsOpen(UIDefine.Name.Role));
            TapAndOpen(roles[1].Click, UIDefine.Name.Role);
            // The Role screen shows the level text built from the table with the role's number.
            Assert.Equal(Text(TextDictType.Level2, 2), _game.View<RoleUIView>(UIDefine.Name.Role).Level.text);
            Close(UIDefine.Name.Role);
            Close(UIDefine.Name.RoleTuJian);

            Model.Role.Level = 12;
            SetStamina(3);
            var select = _game.Open<LevelSelectUIView>(UIDefine.Name.LevelSelect);
            var pager = select.UICountSelector;
            Assert.StartsWith("1/", pager.CountText.text);
            _game.Tap(pager.IncreaseSmall);
            Assert.StartsWith("2/", pager.CountText.text);
            _game.Tap(pager.DecreaseSmall);
            // Paging down twice from page 2 stops at page 1.
            _game.Tap(pager.DecreaseSmall);
            Assert.StartsWith("1/", pager.CountText.text);
            // Stage 1, index 1 is level 11 (stage 0 holds levels 1 to 9, stage 1 starts at 10),
            // and the tap spends one stamina.
            TapAndOpen(Items<StageElementView>(select)[1].Levels[1].Click, UIDefine.Name.Main);
            Assert.Equal(11, Model.SelectLevel);
            Assert.Equal(2, Model.Role.TiLi);

            var passRedPacket = _game.Open<PassRedPacketUIView>(UIDefine.Name.PassRedPacket);
            _game.Tap(passRedPacket.GetRedPacket);
            // Before every level is passed, GetRedPacket only prompts.
            Assert.Equal(Text(TextDictType.DontPassAllLevel), _game.Prompts.Last());
            _game.Tap(passRedPacket.GoToAnswer);
            _game.RunSeconds(0.5f);
            Assert.False(IsOpen(UIDefine.Name.PassRedPacket));
        }
    }
}
