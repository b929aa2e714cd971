/*
 * Drives one row of the editor's chunk list, whose buttons reorder, hide, delete and set the
 * direction of a chunk in the shared EditorLevelData. Init looks up the chunk by index, colors and
 * labels the row, and creates the chunk's grid view once. It keeps that view on the ChunkData, so
 * later rebuilds of the list reuse it. Reorder and delete change the model and then call the panel
 * view's Refresh, which rebuilds the whole list from the model.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class EditorChunkListElementView : AutoInjectUI
    {
        [AutoUIInject("ChunkUp")]
        public EventTriggerListener ChunkUp;

        [AutoUIInject("ChunkDown")]
        public EventTriggerListener ChunkDown;

        [AutoUIInject("ChunkHide")]
        public EventTriggerListener ChunkHide;

        [AutoUIInject("ChunkDelete")]
        public EventTriggerListener ChunkDelete;

        [AutoUIInject("Dropdown")]
        public Dropdown Dropdown;

        [AutoUIInject("ChunkHide/Value")]
        public Text ChunkHideText;

        [AutoUIInject("BG")]
        public Image BG;

        [AutoUIInject("Value")]
        public Text Value;

        private ChunkData _chunkData;
        private EditorPanelUIView _view;

        protected override void OnRegister()
        {
            base.OnRegister();

            ViewEventTriggerActions.Add(ChunkUp, () =>
            {
                // The first chunk cannot move up; any other chunk swaps places with the chunk one
                // index lower.
                if (_chunkData.Index <= 0) return;

                Singleton<MainLogicModel>.Instance.EditorLevelData.Exchange(_chunkData.Index, _chunkData.Index - 1);
                _view.Refresh();
            });

            ViewEventTriggerActions.Add(ChunkDown, () =>
            {
                // The last chunk, at Count - 1, cannot move down.
                if (_chunkData.Index >= Singleton<MainLogicModel>.Instance.EditorLevelData.ChunkDatas.Count - 1) return;

                Singleton<MainLogicModel>.Instance.EditorLevelData.Exchange(_chunkData.Index, _chunkData.Index + 1);
                _view.Refresh();
            });

            ViewEventTriggerActions.Add(ChunkHide, () =>
            {
                // Toggles the grid view's active state. The label then reads H while the grid is
                // visible and S while it is hidden.
                _chunkData.EditorChunkView.gameObject.SetActive(!_chunkData.EditorChunkView.gameObject.activeSelf);

                LanguageManager.SetText(ChunkHideText, _chunkData.EditorChunkView.gameObject.activeSelf? "H" : "S");
            });


            ViewEventTriggerActions.Add(ChunkDelete, () =>
            {
                _chunkData.Clear();
                Singleton<MainLogicModel>.Instance.EditorLevelData.RemoveChunkData(_chunkData);
                _view.Refresh();
            });

            Dropdown.onValueChanged.AddListener(direction =>
            {
                _chunkData.Direction = direction;

                LogManager.LogError("_chunkData.Direction ",_chunkData.Direction);
            });
        }

        public void Init(EditorPanelUIView view, int index)
        {
            _view = view;
            _chunkData = Singleton<MainLogicModel>.Instance.EditorLevelData.GetChunkData(index);
            // With no chunk at this index, the row keeps whatever it showed before and its button
            // handlers have no chunk to act on.
            if (_chunkData == null) return;

            BG.color = Singleton<MainLogicModel>.Instance.Colors[index % 5];
            LanguageManager.SetText(Value, index.ToString());

            // Setting Dropdown.value raises onValueChanged when the value differs, which writes
            // the same direction back to the chunk.
            Dropdown.value = _chunkData.Direction;

            if (_chunkData.EditorChunkView == null)
            {
                RInstancePrefabLoader.Load(PathUtils.ChunkEditorPanelResourcePath, true, view.ChunkPanels, (isOk, go)=> 
                {
                    if (!isOk) return;
                    _chunkData.EditorChunkView = ((GameObject)go).TouchAutoInjectUI<EditorChunkElementView>();
                    _chunkData.EditorChunkView.Init(view, index);
                    // Odd indexes are offset by (50, -50): index 3 sits at (50, -50) and index 4
                    // at (0, 0). The sibling index then orders the grids by chunk index.
                    _chunkData.EditorChunkView.RectTransform.anchoredPosition = new Vector2(index % 2 == 0 ? 0 : 50, index % 2 == 0 ? 0 : -50);
                    _chunkData.EditorChunkView.Transform.SetSiblingIndex(index);
                });
            }

            // If the grid view is not yet assigned when this line runs, the label shows H.
            LanguageManager.SetText(ChunkHideText, _chunkData.EditorChunkView != null && !_chunkData.EditorChunkView.gameObject.activeSelf ? "S" : "H");
        }
    }
}
