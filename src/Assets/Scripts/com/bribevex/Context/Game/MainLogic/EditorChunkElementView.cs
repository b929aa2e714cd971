/*
 * Holds a chunk's cell views and binds each one, by position, to the cell data at the same
 * position in that chunk, so CellDatas needs at least as many entries as there are cell views.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.MainLogic
{
    public class EditorChunkElementView : AutoInjectUI
    {
        [AutoUIInject("Cell?", 0, 100)]
        public EditorCellElementView[] CellElementViews;

        public void Init(EditorPanelUIView view, int index)
        {
            for (var i = 0; i < CellElementViews.Length; i++)
            {
                CellElementViews[i].Init(view, index, Singleton<MainLogicModel>.Instance.EditorLevelData.ChunkDatas[index].CellDatas[i]);
            }
        }
    }
}
