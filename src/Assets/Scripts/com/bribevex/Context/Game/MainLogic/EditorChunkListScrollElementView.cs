/*
 * Feeds the editor's chunk list with one element per chunk in EditorLevelData, each built from the
 * list element prefab and initialized with its position as the chunk index. Init stores the panel
 * view before InitUIWrapContent, so elements created from then on receive it.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.MainLogic
{
    public class EditorChunkListScrollElementView : UIScrollElementView
    {
        private EditorPanelUIView _view;

        public EditorChunkListScrollElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Init(EditorPanelUIView view)
        {
            _view = view;

            InitUIWrapContent(null, false);
        }

        public override string GetElementPrefabResourcePath()
        {
            return PathUtils.EditorChunkListElementViewResourcePath;
        }

        public override int ElementCount()
        {
            return Singleton<MainLogicModel>.Instance.EditorLevelData.ChunkDatas.Count;
        }

        public override void OnInitializeElement(GameObject go, int dataIndex)
        {
            go.TouchAutoInjectUI<EditorChunkListElementView>().Init(_view, dataIndex);
        }
    }
}
