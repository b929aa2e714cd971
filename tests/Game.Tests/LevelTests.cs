/*
 * Checks the level rules and a level played the way a player plays it. LevelRuleTests works on a
 * LevelData alone: which tiles a higher chunk covers, and when the level counts as done.
 * LevelTests drives the running game through the shared GameFixture, tapping views and running
 * frames, then reads the board from MainLogicModel and the tray from Main's container view. The
 * model, role and screens persist between tests, so each test sets the role's level, selected
 * level and guide flag it needs. The seven-type level exists as a resource file only while its
 * test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.bribevex;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;
using UnityEngine;
using Xunit;
using GameRecord = com.bribevex.Common.GameRecord;
using JsonUtil = com.bribevex.Common.JsonUtil;
using SpriteId = com.bribevex.Common.SpriteId;

namespace Game.Tests
{
    public class LevelRuleTests
    {
        [Fact]
        public void A_tile_is_covered_by_an_overlapping_tile_of_a_higher_chunk_until_that_one_is_taken()
        {
            var level = new LevelData();
            for (var i = 0; i < 3; i++)
            {
                level.AddChunkData(new ChunkData(i));
            }
            // Index = row * 10 + column; odd chunks sit half a tile right and down.
            foreach (var cell in new[] { (0, 44), (0, 55), (0, 57), (0, 66), (1, 55), (2, 57) })
            {
                level.ChunkDatas[cell.Item1].CellDatas[cell.Item2].IsExist = true;
            }
            level.Init();
            Func<int, int, CellData> at = (chunk, index) => level.ChunkDatas[chunk].CellDatas[index];

            // Chunk 1's tile 55 sits half a tile right and down, overlapping chunk 0's 55, 56, 65
            // and 66, so the existing 55 and 66 are covered. Chunk 2 is unshifted, so its 57 lies
            // right over chunk 0's 57, and nothing lies over 44.
            Assert.True(at(0, 55).IsExistUp);
            Assert.True(at(0, 66).IsExistUp);
            Assert.True(at(0, 57).IsExistUp);
            Assert.False(at(0, 44).IsExistUp);
            // GetActiveCellDatas lists only tiles that can be taken, here just 44.
            Assert.Equal(new[] { at(0, 44) }, level.ChunkDatas[0].GetActiveCellDatas());

            // Taking the covering tile frees 55 and 66 with no further Init call, while 57 stays
            // under chunk 2.
            at(1, 55).IsUsed = true;
            Assert.False(at(0, 55).IsExistUp);
            Assert.False(at(0, 66).IsExistUp);
            Assert.True(at(0, 57).IsExistUp);
            at(2, 57).IsUsed = true;
            // With both upper tiles taken, all four chunk-0 tiles are free, yet the level is not
            // done while any tile is unused.
            Assert.Equal(4, level.ChunkDatas[0].GetActiveCellDatas().Count);
            Assert.False(level.IsDone);

            foreach (var cell in level.ChunkDatas[0].GetCellDatas())
            {
                cell.IsUsed = true;
            }
            Assert.True(level.IsDone);
            // CellCount counts the existing tiles over all chunks: 4 + 1 + 1 = 6.
            Assert.Equal(6, level.CellCount);
        }
    }

    /// <summary>
    /// The Game collection hands every test the one GameFixture, and xUnit runs the tests of one
    /// collection one after another, not in parallel.
    /// </summary>
    [Collection("Game")]
    public class LevelTests
    {
        // Levels no shipped level uses (per process: test runs may share the folder): one chunk of 21 free tiles of
        // 7 types, and one with no file.
        private static readonly int SevenTypesLevel = 6 + Environment.ProcessId % 290;
        /// <summary>
        /// 599 lies above 295, the highest value SevenTypesLevel can take, so the two never meet.
        /// </summary>
        private const int MissingLevel = 599;

        private readonly GameFixture _game;

        public LevelTests(GameFixture game)
        {
            _game = game;
        }

        private static MainLogicModel Model => MainLogicModel.Instance;

        private static List<CellData> Board(bool freeOnly = true)
        {
            // freeOnly gives the tiles that can be taken now; otherwise it gives every tile
            // GetCellDatas lists, over all chunks.
            return Model.LevelData.ChunkDatas.SelectMany(c => freeOnly ? c.GetActiveCellDatas() : c.GetCellDatas()).ToList();
        }

        private static List<int> Tray(MainUIView main)
        {
            // Lists the tray slots holding a tile, in slot order, as sprite indexes; empty slots
            // have no CellData.
            return main.ContainerView.AllCellViews.Where(c => c.CellData != null).Select(c => c.CellData.SpriteIndex).ToList();
        }

        private void Take(CellData cell)
        {
            // A tap on the tile's background, then half a second of frames before the next check.
            _game.Tap(cell.CellView.BG);
            _game.RunSeconds(0.5f);
        }

        // Level 1 has its 9 tiles free, three of each of 3 types.
        private void ClearLevel1()
        {
            // Sorting by type takes each type's three tiles in a row, so each triple vanishes
            // before the next type comes in.
            foreach (var cell in Board().OrderBy(c => c.SpriteIndex).ToList())
            {
                Take(cell);
            }
        }

        // Main as the player first sees it, with its start panel: closed, its cache let expire, opened again.
        private MainUIView FreshMain()
        {
            CloseMain();
            return _game.Open<MainUIView>(UIDefine.Name.Main);
        }

        private void CloseMain()
        {
            // Flagging Main for the destroyed-cache check and running one frame lets the next Open
            // build it anew, with its start panel.
            _game.CloseAllButMain();
            UISignalManager.Instance.CloseUISignal.Dispatch(UIDefine.Name.Main);
            UIModel.Instance.NextCheckDestroyedCachedUIViews.Add(UIDefine.Name.Main);
            _game.RunFrames(1);
        }

        private static void PlaySevenTypesLevel(Action play)
        {
            // One chunk of 21 tiles, cells 0 to 20, with seven types, which makes three of each.
            var data = new LevelData { TypeCount = 7 };
            data.AddChunkData(new ChunkData(0));
            for (var i = 0; i < 21; i++)
            {
                data.ChunkDatas[0].CellDatas[i].IsExist = true;
            }
            var path = "Assets/Resources/Configs/Levels/level" + SevenTypesLevel + ".bytes";
            // Written where the game reads level resources, and deleted in finally even when an
            // assertion inside play fails, so no later run finds it.
            File.WriteAllText(path, JsonUtility.ToJson(data));
            try
            {
                play();
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void StartGame_flies_the_chunks_in_greys_the_covered_tiles_which_cannot_be_taken_and_runs_the_timer()
        {
            Model.Role.Level = 2;
            Model.SelectLevel = 0;
            Model.Role.BeginnerGuidFirstPlayGameDone = true;
            var main = FreshMain();
            Assert.Equal("2", main.StartPanelLevel.text);

            _game.Tap(main.StartGame);
            // Ten frames in, chunk 0 is still flying in, away from its resting place.
            _game.RunFrames(10);
            Assert.False(main.StartPanel.activeSelf);
            var chunks = Model.LevelData.ChunkDatas;
            Assert.Equal(2, chunks.Count);
            Assert.NotEqual(Vector2.zero, chunks[0].ChunkView.RectTransform.anchoredPosition);
            _game.RunSeconds(2);
            Assert.Equal(Vector2.zero, chunks[0].ChunkView.RectTransform.anchoredPosition);
            // Chunk 1 rests at (36, -36), the half-tile shift of an odd chunk, so a tile is 72
            // units wide.
            Assert.Equal(new Vector2(36, -36), chunks[1].ChunkView.RectTransform.anchoredPosition);
            // The 12 covered tiles of chunk 0 are greyed to half brightness, and the 6 free tiles
            // of chunk 1 stay white.
            Assert.Equal(12, chunks[0].GetCellDatas().Count(c => c.IsExistUp && c.CellView.Icon.color == new Color(0.5f, 0.5f, 0.5f)));
            Assert.Equal(6, chunks[1].GetCellDatas().Count(c => !c.IsExistUp && c.CellView.Icon.color == Color.white));

            var covered = chunks[0].GetCellDatas()[0];
            _game.Tap(covered.CellView.BG);
            _game.RunSeconds(0.5f);
            Assert.False(covered.IsUsed);
            Assert.Empty(Tray(main));
            // The timer starts at 120 s. After roughly 2.7 s of frames since the StartGame tap, it
            // sits between 115 and 120.
            Assert.InRange(main.RemainTime, 115f, 120f);
            Assert.Equal(3, main.StarCount());
            Assert.Equal("第2关", main.Level.text);
        }

        [Fact]
        public void The_timer_gives_three_stars_above_two_thirds_of_120_seconds_two_above_a_third_then_one()
        {
            var main = _game.PlayLevel(2);
            // Two thirds of 120 is 80 and a third is 40, so 82 gives three stars, 78 and 42 give
            // two, and 38 and 0.01 give one.
            foreach (var step in new[] { (82f, 3), (78f, 2), (42f, 2), (38f, 1), (0.01f, 1) })
            {
                main.RemainTime = step.Item1;
                _game.RunFrames(2);
                Assert.Equal(step.Item2, main.StarCount());
                Assert.Equal(step.Item2, main.Stars.Count(s => s.sprite.name == SpriteId.Image_JieSuan_ChengGong_XingXing1.ToString()));
            }
            // Two frames after 0.01 s remain, the timer stops at zero rather than going negative.
            Assert.Equal(0f, main.RemainTime);
        }

        [Fact]
        public void Taken_tiles_join_their_equals_in_the_tray_and_three_of_a_kind_vanish_adding_20_seconds_up_to_120()
        {
            var main = _game.PlayLevel(1);
            var types = Board().GroupBy(c => c.SpriteIndex).Select(g => g.ToList()).ToList();
            var a = types[0];
            var b = types[1];
            main.RemainTime = 50;

            Take(a[0]);
            Assert.True(a[0].IsUsed);
            // The tray icon's sprite is named by SpriteIndex + 1, as the board's icons are.
            Assert.Equal(Model.GetSpriteNameByIndex(a[0].SpriteIndex + 1), main.ContainerView.AllCellViews[0].Icon.sprite.name);
            Take(b[0]);
            Take(b[1]);
            Take(a[1]);
            // The second a tile goes next to the first, ahead of the two b tiles taken before it.
            Assert.Equal(new[] { a[0].SpriteIndex, a[0].SpriteIndex, b[0].SpriteIndex, b[0].SpriteIndex }, Tray(main));
            Take(a[2]);
            _game.RunSeconds(0.5f);
            Assert.Equal(new[] { b[0].SpriteIndex, b[0].SpriteIndex }, Tray(main));
            // The a triple adds 20 s to 50, less the time run since, which gives 65 to 70.
            Assert.InRange(main.RemainTime, 65f, 70f);

            main.RemainTime = 110;
            Take(b[2]);
            _game.RunSeconds(0.5f);
            Assert.Empty(Tray(main));
            // 110 + 20 would be 130, so the timer is capped at 120, less the time run since.
            Assert.InRange(main.RemainTime, 118.5f, 120f);
            // No slot is left both showing and at a visible scale.
            Assert.All(main.ContainerView.AllCellViews, view => Assert.False(view.gameObject.activeInHierarchy && view.RectTransform.localScale.x > 0));
        }

        [Fact]
        public void A_full_tray_without_a_triple_stops_the_game_until_Revocation_puts_the_last_tile_back()
        {
            PlaySevenTypesLevel(() =>
            {
                var main = _game.PlayLevel(2, SevenTypesLevel);
                var oneOfEach = Board().GroupBy(c => c.SpriteIndex).Select(g => g.First()).ToList();
                Assert.Equal(7, oneOfEach.Count);
                oneOfEach.ForEach(Take);
                _game.RunSeconds(0.5f);

                Assert.True(main.ContainerView.IsDead());
                Assert.True(main.IsPause);
                Assert.True(main.Mask.activeSelf);
                Assert.True(main.RevocationHint.activeSelf);
                // While the game is paused, taking another tile fails and the timer holds still.
                var time = main.RemainTime;
                var other = Board()[0];
                Take(other);
                _game.RunSeconds(1);
                Assert.False(other.IsUsed);
                Assert.Equal(time, main.RemainTime);

                var last = oneOfEach[6];
                main._lastHintTime = 0;
                _game.Tap(main.Revocation);
                _game.RunSeconds(1);
                Assert.False(last.IsUsed);
                Assert.True(last.CellView.Icon.enabled);
                // Revocation puts the seventh tile back on the board and leaves the first six in
                // the tray in their order.
                Assert.Equal(oneOfEach.Take(6).Select(c => c.SpriteIndex), Tray(main));
                Assert.False(main.IsPause);
                Assert.False(main.Mask.activeSelf);
                // A red packet that a tap brought pauses the timer until it is closed.
                if (RedPacketManager.Instance.mask.activeSelf)
                {
                    RedPacketManager.Instance.CloseRedEnvelope();
                }
                _game.RunSeconds(1);
                // Once unpaused, a second of frames takes more than half a second off the timer.
                Assert.True(main.RemainTime < time - 0.5f);
            });
        }

        [Fact]
        public void Hint_completes_a_triple_and_Refresh_reshuffles_the_types_each_spending_one_or_granting_five_at_zero()
        {
            PlaySevenTypesLevel(() =>
            {
                var main = _game.PlayLevel(2, SevenTypesLevel);
                // Sets two hints and one refresh; Refresh redraws these counts on Main.
                Model.Role.HintCount = 2;
                Model.Role.RefreshCount = 1;
                main.Refresh();
                var first = Board()[0];
                Take(first);
                main._lastHintTime = 0;
                _game.Tap(main.Hint);
                _game.RunSeconds(1.5f);
                // With one tile in the tray, Hint takes its two mates. That leaves 21 - 3 = 18
                // tiles, none of that type, an empty tray and 2 - 1 = 1 hint.
                Assert.Equal(18, Board().Count);
                Assert.DoesNotContain(Board(), c => c.SpriteIndex == first.SpriteIndex);
                Assert.Empty(Tray(main));
                Assert.Equal("1", main.HintCount.text);

                var before = Board().Select(c => c.SpriteIndex).ToList();
                main._lastRefreshTime = 0;
                _game.Tap(main.RefreshPattern);
                _game.RunSeconds(1.5f);
                var after = Board().Select(c => c.SpriteIndex).ToList();
                Assert.NotEqual(before, after);
                // Refresh changes the order of types on the board, but not which types appear or
                // how many of each.
                Assert.Equal(before.OrderBy(t => t), after.OrderBy(t => t));
                Assert.All(Board(), c => Assert.Equal(Model.GetSpriteNameByIndex(c.SpriteIndex + 1), c.CellView.Icon.sprite.name));
                Assert.Equal(0, Model.Role.RefreshCount);
                // With the last refresh spent, Main shows the video option.
                Assert.True(main.RefreshLookVideo.activeSelf);

                Model.Role.HintCount = 0;
                main.Refresh();
                Assert.True(main.HintLookVideo.activeSelf);
                main._lastHintTime = 0;
                _game.Tap(main.Hint);
                _game.RunSeconds(1.5f);
                // At zero hints the tap still removes a triple (18 - 3 = 15), and the count stands
                // at 5 afterwards; Refresh at zero likewise ends at 5.
                Assert.Equal(15, Board().Count);
                Assert.Equal(5, Model.Role.HintCount);
                main._lastRefreshTime = 0;
                _game.Tap(main.RefreshPattern);
                _game.RunSeconds(1.5f);
                Assert.Equal(5, Model.Role.RefreshCount);
            });
        }

        [Fact]
        public void Clearing_the_board_wins_with_the_timers_stars_and_GoOn_saves_and_starts_the_next_level()
        {
            var main = _game.PlayLevel(1);
            var tiles = Board().OrderBy(c => c.SpriteIndex).ToList();
            tiles.Take(6).ToList().ForEach(Take);
            Assert.False(main.IsSuccess);
            // 30 s is below the two-star line of 40, but the last triple adds 20, giving 50 less
            // the time run, which is two stars.
            main.RemainTime = 30;
            tiles.Skip(6).ToList().ForEach(Take);
            Assert.True(Model.LevelData.IsDone);
            Assert.True(main.IsSuccess);
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Settlement));
            _game.RunSeconds(0.5f);

            var settlement = _game.View<SettlementUIView>(UIDefine.Name.Settlement);
            Assert.True(settlement.Success.activeSelf);
            Assert.False(settlement.Failed.activeSelf);
            Assert.Equal(new[] { true, true, false }, settlement.Stars.Select(s => s.gameObject.activeSelf));
            Assert.Equal(2, Model.GetStar(1));

            _game.Tap(settlement.GoOn);
            _game.RunSeconds(2);
            Assert.False(UIModel.Instance.IsUIActive(UIDefine.Name.Settlement));
            Assert.Equal(2, Model.Role.Level);
            // A fresh record switched to RoleId 300 reads the saved level 2, so GoOn has saved the
            // role.
            var saved = new GameRecord();
            saved.RoleId = 300;
            Assert.Equal(2, saved.Role.Level);
            // Level 2 has 18 tiles: the 12 of chunk 0 and the 6 of chunk 1.
            Assert.Equal(18, Board(false).Count);
            Assert.Equal("第2关", main.Level.text);
        }

        [Fact]
        public void Settlement_opens_Theme_on_a_new_skin_restarts_the_level_and_goes_home()
        {
            // Role level 3 plays selected level 1, so ClearLevel1 can win it; with the max skin
            // index at 0, this win unlocks skin 1.
            var main = _game.PlayLevel(3, 1);
            Model.Role.CurrentMaxSkinIndex = 0;
            Model.Role.BeginnerGuidFirstGetSkinDone = true;
            ClearLevel1();
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Settlement));
            _game.RunSeconds(0.5f);
            var settlement = _game.View<SettlementUIView>(UIDefine.Name.Settlement);
            Assert.True(settlement.UnlockThemeOrSkin.activeSelf);
            Assert.Equal("新皮肤", settlement.UnlockThemeOrSkinValue.text);
            Assert.Equal(1, Model.Role.CurrentMaxSkinIndex);

            _game.Tap(settlement.UnlockThemeOrSkinClick);
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Theme));
            UISignalManager.Instance.CloseUISignal.Dispatch(UIDefine.Name.Theme);
            _game.RunSeconds(0.5f);

            _game.Tap(settlement.Restart);
            _game.RunSeconds(2);
            Assert.False(UIModel.Instance.IsUIActive(UIDefine.Name.Settlement));
            // Restart replays the selected level: 9 tiles again, and the role's level is still 3.
            Assert.Equal(9, Board().Count);
            Assert.False(main.IsSuccess);
            Assert.Equal(3, Model.Role.Level);

            ClearLevel1();
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Settlement));
            _game.RunSeconds(0.5f);
            _game.Tap(settlement.Home);
            _game.RunSeconds(1);
            Assert.False(UIModel.Instance.IsUIActive(UIDefine.Name.Settlement));
            // Home closes both Settlement and Main.
            Assert.False(UIModel.Instance.IsUIActive(UIDefine.Name.Main));
        }

        [Fact]
        public void Level_1_on_a_fresh_role_runs_the_beginner_guide_and_Main_shows_level_and_stamina()
        {
            Model.Role.Level = 1;
            Model.SelectLevel = 0;
            Model.Role.BeginnerGuidFirstPlayGameDone = false;
            var main = FreshMain();
            try
            {
                _game.Tap(main.StartGame);
                _game.RunSeconds(0.3f);
                // A tile tapped before the guide is laid out is refused.
                var early = Board()[0];
                var exceptions = new List<string>();
                // Collects exceptions logged while the early tile is tapped. The handler is
                // removed right after the tap, so later logs are not counted.
                Application.LogCallback onLog = (condition, stack, type) =>
                {
                    if (type == LogType.Exception) exceptions.Add(condition);
                };
                Application.logMessageReceived += onLog;
                Take(early);
                Application.logMessageReceived -= onLog;
                Assert.Empty(exceptions);
                Assert.False(early.IsUsed);
                _game.RunSeconds(3);
                Assert.True(main.BeginnerGuid.gameObject.activeSelf);
                Assert.Equal("点击三种相同的图案的方块至下方横槽处", main.BeginnerGuidHint.text);
                var guided = main.BeginnerGuidCells.GetComponentsInChildren<CellElementView>();
                Assert.Equal(3, guided.Length);

                // During the guide, any tile other than the first guided one is refused.
                var unguided = Board().First(c => c != guided[0].CellData);
                Take(unguided);
                Assert.False(unguided.IsUsed);
                var hints = Model.Role.HintCount;
                main._lastHintTime = 0;
                _game.Tap(main.Hint);
                _game.Tap(main.Home);
                // Hint and Home do nothing during the guide: no hint is spent, and Pause does not
                // open.
                Assert.Equal(hints, Model.Role.HintCount);
                Assert.False(UIModel.Instance.IsUIActive(UIDefine.Name.Pause));

                Take(guided[0].CellData);
                Assert.True(guided[0].CellData.IsUsed);
                Assert.Single(Tray(main));
                Assert.Equal("第1关", main.Level.text);
                // Stamina shows current plus extra over the configured maximum.
                Assert.Equal((Model.Role.TiLi + Model.Role.ExtraTiLi) + "/" + ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount, main.UITitleElementView.TiLiValue.text);
            }
            finally
            {
                // Restored even on failure, so later tests on the shared fixture find the guide
                // done and Main closed.
                Model.Role.BeginnerGuidFirstPlayGameDone = true;
                CloseMain();
            }
        }

        [Fact]
        public void Every_shipped_level_reads_back_alike_in_the_editors_and_the_games_reader_and_a_missing_one_prompts()
        {
            for (var n = 1; n <= 5; n++)
            {
                LevelData data = null;
                Model.LoadLevelByJson(n, d => data = d);
                // Each shipped level has a tile count that is a multiple of three, and at least
                // one type.
                Assert.True(data.CellCount > 0 && data.CellCount % 3 == 0 && data.TypeCount > 0, "level " + n);
                var text = JsonUtil.ToJson(data, false);
                var again = (LevelData)JsonUtil.ImportFromJsonContent(text, typeof(LevelData));
                // Writing, reading with the game's JsonUtil and writing again gives the same text,
                // and Unity's JsonUtility reads and writes it alike.
                Assert.Equal(text, JsonUtil.ToJson(again, false));
                Assert.Equal(text, JsonUtility.ToJson(JsonUtility.FromJson<LevelData>(text)));
            }

            var called = false;
            var missing = new LevelData();
            Model.LoadLevelByJson(MissingLevel, d =>
            {
                called = true;
                missing = d;
            });
            Assert.True(called);
            // A level with no file still calls back, passing null.
            Assert.Null(missing);
            _game.PlayLevel(2, MissingLevel);
            // Playing the missing level shows this prompt, which the fixture records last.
            Assert.Equal(MissingLevel + "关卡不存在,测试前请保存关卡！", _game.Prompts.Last());
        }
    }
}
