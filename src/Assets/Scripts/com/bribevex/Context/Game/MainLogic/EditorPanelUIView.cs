/*
 * Level editor panel. Refresh rebuilds the chunk list from the model and then updates the summary,
 * while RefreshInfo updates only the summary; cell views call RefreshInfo after each edit.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class EditorPanelUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Quit")]
        public EventTriggerListener Quit;

        [AutoUIInject("ChunkAdd")]
        public EventTriggerListener ChunkAdd;

        [AutoUIInject("LevelLoad")]
        public EventTriggerListener LevelLoad;

        [AutoUIInject("LevelSave")]
        public EventTriggerListener LevelSave;

        [AutoUIInject("Test")]
        public EventTriggerListener Test;

        [AutoUIInject("LoadLevel")]
        public InputField LoadLevel;

        [AutoUIInject("Level")]
        public InputField Level;

        [AutoUIInject("SpriteTypeCount")]
        public InputField SpriteTypeCount;

        [AutoUIInject("CellCount/Value")]
        public Text CellCount;

        [AutoUIInject("CellCount/!")]
        public GameObject CellCountHint;

        [AutoUIInject("ChunkPanels")]
        public Transform ChunkPanels;

        [AutoUIInject("ChunkScrollView")]
        public EditorChunkListScrollElementView EditorChunkListScrollView;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            Refresh();
        }

        public void Refresh()
        {
            EditorChunkListScrollView.Init(this);

            RefreshInfo();
        }

        public void RefreshInfo()
        {
            var cellCount = Model.EditorLevelData.CellCount;

            CellCount.text = cellCount.ToString();
            // The warning marker shows while the cell total is not a multiple of EliminateCount.
            GameObjectHelper.SetActiveSilent(CellCountHint, cellCount % MainLogicModel.EliminateCount != 0);

            // Writes the model's type count back into the input field, so after a load the field
            // shows the loaded value. Typed edits reach the model through the mediator's onEndEdit
            // listener.
            SpriteTypeCount.text = Model.EditorLevelData.TypeCount.ToString();
        }
    }
}
