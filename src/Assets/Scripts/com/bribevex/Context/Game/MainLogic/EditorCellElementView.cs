/*
 * Renders one cell of a chunk's grid in the level editor and edits its CellData in place. Clicking
 * toggles the cell. Dragging over cells with the left mouse button held paints them while A is
 * held and erases them while D is held. Each change recolors BG and calls the panel view's
 * RefreshInfo, so the shown cell count stays current. Init must run before any pointer event,
 * because the handlers read the stored view, chunk index and cell data.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class EditorCellElementView : AutoInjectUI
    {
        [AutoUIInject("BG")]
        public EventTriggerListener Event;

        [AutoUIInject("BG")]
        public Image BG;

        [AutoUIInject("Icon")]
        public Image Icon;

        /// <summary>
        /// Chunk index, used only to pick the fill color: Colors[_chunkIndex % 5], so chunk 7 gets
        /// Colors[2].
        /// </summary>
        private int _chunkIndex;
        private CellData _cellData;
        private EditorPanelUIView _view;

        protected override void OnRegister()
        {
            base.OnRegister();

            // Runs as the pointer enters the cell. If A and D are both held with the button, both
            // branches run and the cell ends up cleared.
            Event.OnEnterDelegate = (go, data) =>
            {
                if (Input.GetKey(KeyCode.A) && Input.GetMouseButton(0))
                {
                    BG.color = Singleton<MainLogicModel>.Instance.Colors[_chunkIndex % 5];
                    _cellData.IsExist = true;

                    _view.RefreshInfo();
                }
                if (Input.GetKey(KeyCode.D) && Input.GetMouseButton(0))
                {
                    BG.color = Color.clear;
                    _cellData.IsExist = false;

                    _view.RefreshInfo();
                }
            };

            Event.OnClickDelegate = (go, data) => {
                LogManager.LogError("OnClickDelegate");

                if(_cellData.IsExist)
                {
                    BG.color = Color.clear;
                }
                else
                {
                    BG.color = Singleton<MainLogicModel>.Instance.Colors[_chunkIndex % 5];
                }

                _cellData.IsExist = !_cellData.IsExist;

                _view.RefreshInfo();
            };
        }

        public void Init(EditorPanelUIView view, int chunkIndex, CellData cellData, bool isEditor = true)
        {
            _view = view;
            _chunkIndex = chunkIndex;
            _cellData = cellData;

            // When isEditor is false, only the references are stored; the color and Icon are left
            // as they are.
            if (isEditor)
            {
                if (!cellData.IsExist)
                {
                    BG.color = Color.clear;
                }
                else
                {
                    BG.color = Singleton<MainLogicModel>.Instance.Colors[_chunkIndex % 5];
                }

                GameObjectHelper.SetActiveSilent(Icon.gameObject, false);
            }

        }
    }
}
