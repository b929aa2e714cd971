/*
 * Drives the level editor opened from the Hall: adding chunks, toggling cells by click and
 * painting them with A or D while the mouse is held, reordering, hiding, turning and deleting
 * chunk rows, and saving. Input is set through the Input and PointerInput calls rather than real
 * devices. Save is checked both for its refusals and for a full round trip. A level saved under a
 * per-process number is loaded back into the editor, loaded by the game, and played through Test.
 * The saved file is deleted in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class EditorTests
    {
        // A level no shipped level uses (per process: test runs may share the folder); the editor saves it under
        // src/Assets/Resources. Level 598 has no file.
        private static readonly int Level = 300 + System.Environment.ProcessId % 290;
        /// <summary>
        /// Level lies in 300..589 (300 plus a remainder below 290), so it can never be 598, the
        /// number the load test expects to find missing.
        /// </summary>
        private static readonly string LevelFile = "Assets/Resources/Configs/Levels/level" + Level + ".bytes";

        private readonly GameFixture _game;

        public EditorTests(GameFixture game)
        {
            _game = game;
        }

        /// <summary>
        /// Read afresh on each use, because OpenEditor replaces the model's EditorLevelData.
        /// </summary>
        private static LevelData Data => MainLogicModel.Instance.EditorLevelData;

        // The editor opened from the Hall's Editor button on a new level with the given number of chunks.
        private EditorPanelUIView OpenEditor(int chunks)
        {
            // The old data is cleared before it is replaced. The new LevelData starts with no
            // chunks, so the chunk counts asserted equal the number added here.
            MainLogicModel.Instance.EditorLevelData.Clear();
            MainLogicModel.Instance.EditorLevelData = new LevelData();
            _game.CloseAllButMain();
            var hall = _game.Open<HallUIView>(UIDefine.Name.Hall);
            _game.Tap(hall.Editor);
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.EditorPanel));
            _game.RunSeconds(0.5f);
            var editor = _game.View<EditorPanelUIView>(UIDefine.Name.EditorPanel);
            for (var i = 0; i < chunks; i++)
            {
                _game.Tap(editor.ChunkAdd);
            }
            return editor;
        }

        private static EditorChunkListElementView[] Rows(EditorPanelUIView editor)
        {
            // Only active rows count. They are sorted by the number in their Value text, so index
            // i is the row showing i whatever their order in the hierarchy.
            return editor.GetComponentsInChildren<EditorChunkListElementView>().Where(r => r.gameObject.activeInHierarchy).OrderBy(r => int.Parse(r.Value.text)).ToArray();
        }

        private static EditorCellElementView Cell(int chunk, int index)
        {
            // Reaches the cell view through the chunk data, so it follows a chunk after its rows
            // have been reordered.
            return Data.ChunkDatas[chunk].EditorChunkView.CellElementViews[index];
        }

        // Holds the key and the mouse button and moves over the cells, as the editor's painting asks.
        private void Paint(KeyCode key, int chunk, params int[] cells)
        {
            // The key and the button are pressed before the first enter and released after the
            // last. One frame per cell lets the editor handle each enter, and a last frame lets it
            // see the release.
            Input.SetKey(key, true);
            Input.SetMouseButton(0, true);
            foreach (var cell in cells)
            {
                PointerInput.Enter(Cell(chunk, cell).Event.gameObject);
                _game.RunFrames(1);
            }
            Input.SetMouseButton(0, false);
            Input.SetKey(key, false);
            _game.RunFrames(1);
        }

        private void Save(EditorPanelUIView editor, string level, string types)
        {
            // Both fields are filled as typed input before LevelSave is tapped, so the save reads
            // them as a player would set them.
            editor.Level.SetTextAsPlayer(level);
            editor.SpriteTypeCount.SetTextAsPlayer(types);
            _game.Tap(editor.LevelSave);
        }

        [Fact]
        public void The_editor_adds_chunks_whose_cells_toggle_on_click_and_paint_with_A_or_D_and_counts_them_in_threes()
        {
            var editor = OpenEditor(2);
            Assert.Equal(2, Data.ChunkDatas.Count);
            Assert.Equal(2, Rows(editor).Length);
            Assert.NotNull(Data.ChunkDatas[1].EditorChunkView);

            _game.Tap(Cell(0, 0).Event);
            Assert.True(Data.ChunkDatas[0].CellDatas[0].IsExist);
            // A cell of chunk 0 takes Colors[0]. The count hint shows at 1 cell and is off again
            // at 3, while the count is not a multiple of three.
            Assert.Equal(MainLogicModel.Instance.Colors[0], Cell(0, 0).BG.color);
            Assert.Equal("1", editor.CellCount.text);
            Assert.True(editor.CellCountHint.activeSelf);
            _game.Tap(Cell(0, 0).Event);
            Assert.False(Data.ChunkDatas[0].CellDatas[0].IsExist);
            Assert.Equal(Color.clear, Cell(0, 0).BG.color);

            Paint(KeyCode.A, 1, 10, 11, 12, 13);
            Assert.Equal(new[] { 10, 11, 12, 13 }, Data.ChunkDatas[1].CellDatas.Where(c => c.IsExist).Select(c => c.Index));
            Assert.Equal("4", editor.CellCount.text);
            Paint(KeyCode.D, 1, 13);
            Assert.Equal("3", editor.CellCount.text);
            Assert.False(editor.CellCountHint.activeSelf);
            // Entering a cell with the button held but neither A nor D pressed leaves the count at
            // 3.
            Input.SetMouseButton(0, true);
            PointerInput.Enter(Cell(1, 20).Event.gameObject);
            Input.SetMouseButton(0, false);
            Assert.Equal(3, Data.CellCount);
        }

        [Fact]
        public void Chunk_rows_move_up_and_down_but_not_past_either_end_hide_set_their_direction_and_delete()
        {
            var editor = OpenEditor(3);
            var chunks = Data.ChunkDatas.ToArray();
            // Moving the first row up or the last row down changes nothing.
            _game.Tap(Rows(editor)[0].ChunkUp);
            _game.Tap(Rows(editor)[2].ChunkDown);
            Assert.Equal(chunks, Data.ChunkDatas);
            // Row 0 down swaps chunks 0 and 1, giving {1,0,2}. Row 2 (chunks[2]) up then gives
            // {1,2,0}, and each chunk's Index is renumbered to its place.
            _game.Tap(Rows(editor)[0].ChunkDown);
            Assert.Equal(new[] { chunks[1], chunks[0], chunks[2] }, Data.ChunkDatas);
            _game.Tap(Rows(editor)[2].ChunkUp);
            Assert.Equal(new[] { chunks[1], chunks[2], chunks[0] }, Data.ChunkDatas);
            Assert.Equal(new[] { 0, 1, 2 }, Data.ChunkDatas.Select(c => c.Index));

            // After the moves, row 1 holds chunks[2]. Hide toggles that chunk's panel and switches
            // the label between "S" and "H".
            var row = Rows(editor)[1];
            _game.Tap(row.ChunkHide);
            Assert.False(chunks[2].EditorChunkView.gameObject.activeSelf);
            Assert.Equal("S", row.ChunkHideText.text);
            _game.Tap(row.ChunkHide);
            Assert.True(chunks[2].EditorChunkView.gameObject.activeSelf);
            Assert.Equal("H", row.ChunkHideText.text);

            // Options are added when the dropdown has none, because Unity's Dropdown clamps value
            // to the option range.
            if (row.Dropdown.options.Count == 0)
            {
                row.Dropdown.AddOptions(new List<string> { "Up", "Down", "Left", "Right" });
            }
            row.Dropdown.value = (int)DirectionEnumKind.Left;
            Assert.Equal((int)DirectionEnumKind.Left, chunks[2].Direction);

            // The panel is kept so its destruction can be seen. Unity destroys objects at the end
            // of the frame, hence the extra frame and the == null check.
            var panel = chunks[2].EditorChunkView;
            _game.Tap(row.ChunkDelete);
            _game.RunFrames(1);
            Assert.Equal(new[] { chunks[1], chunks[0] }, Data.ChunkDatas);
            Assert.True(panel == null);
            Assert.Equal(2, Rows(editor).Length);
        }

        [Fact]
        public void Save_is_refused_without_a_level_or_a_type_count_or_with_tiles_not_in_threes()
        {
            var editor = OpenEditor(1);
            // Two painted cells make the last case fail only on the multiple-of-three rule. The
            // message names the level and the count 2. After each refusal no file may exist.
            Paint(KeyCode.A, 0, 0, 1);
            foreach (var refusal in new[] { ("", "2", "请输入关卡！"), (Level.ToString(), "", "请输入图片种类！"), (Level.ToString(), "0", "请输入图片种类！"), (Level.ToString(), "2", Level + " 方块数量不是3的倍数  2") })
            {
                Save(editor, refusal.Item1, refusal.Item2);
                Assert.Equal(refusal.Item3, _game.Prompts.Last());
                Assert.False(File.Exists(LevelFile));
            }
        }

        [Fact]
        public void A_level_saved_by_the_editor_loads_back_into_the_editor_and_the_game_and_Test_plays_it_in_Main()
        {
            // The file must not exist beforehand, so the test cannot pass on a file left by
            // another run.
            Assert.False(File.Exists(LevelFile));
            try
            {
                var editor = OpenEditor(2);
                // Three cells in each of two chunks make 6 tiles, and 2 picture types fill two
                // groups of three.
                Paint(KeyCode.A, 0, 44, 45, 46);
                Paint(KeyCode.A, 1, 44, 45, 46);
                Save(editor, Level.ToString(), "2");
                Assert.Equal("保存成功！", _game.Prompts.Last());
                Assert.True(File.Exists(LevelFile));

                // A third chunk is added before loading, so the load must replace it with the
                // saved two.
                _game.Tap(editor.ChunkAdd);
                editor.LoadLevel.SetTextAsPlayer("598");
                _game.Tap(editor.LevelLoad);
                // Level 598 is outside the range Level can take, so no file exists for it.
                Assert.Equal("598关卡不存在！", _game.Prompts.Last());
                editor.LoadLevel.SetTextAsPlayer(Level.ToString());
                _game.Tap(editor.LevelLoad);
                Assert.Equal(2, Data.ChunkDatas.Count);
                Assert.Equal(2, Rows(editor).Length);
                Assert.Equal(2, Data.TypeCount);
                Assert.Equal("6", editor.CellCount.text);
                Assert.True(Cell(1, 45).BG.color == MainLogicModel.Instance.Colors[1]);

                LevelData game = null;
                // The game's own loader reads the saved file through its callback. Chunk 1 must
                // hold exactly cells 44 to 46 among its first 100.
                MainLogicModel.Instance.LoadLevelByJson(Level, d => game = d);
                Assert.Equal(new[] { 44, 45, 46 }, Enumerable.Range(0, 100).Where(i => game.ChunkDatas[1].CellDatas[i].IsExist));

                _game.Tap(editor.Test);
                _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Main));
                _game.RunSeconds(0.5f);
                var main = _game.View<MainUIView>(UIDefine.Name.Main);
                // The start panel may or may not show; when it does, it is tapped away before the
                // level runs.
                if (main.StartPanel.activeSelf)
                {
                    _game.Tap(main.StartGame);
                }
                _game.RunSeconds(2);
                Assert.Equal(Level, MainLogicModel.Instance.Role.Level);
                Assert.Equal(6, MainLogicModel.Instance.LevelData.CellCount);
                // Six cells over two types must form exactly two sprite groups of three.
                Assert.Equal(2, MainLogicModel.Instance.LevelData.ChunkDatas.SelectMany(c => c.GetCellDatas()).GroupBy(c => c.SpriteIndex).Count(g => g.Count() == 3));
            }
            finally
            {
                File.Delete(LevelFile);
            }
        }
    }
}
