/*
 * Scrolling list of stage blocks for level select. Init sets the element count to Stage + 1,
 * builds the wrapped content and moves the scrollbar toward the role's level. Each element is then
 * refreshed as a StageElementView with its data index.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using static com.bribevex.SDK.UI.EventTriggerListener;

namespace com.bribevex.Context.Game.MainLogic
{
    public class StageScrollElementView : UIScrollElementView
    {
        private int _count;
        public StageScrollElementView(Transform elementViewTransform, PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }
        public void Init()
        {
            // _count is set before InitUIWrapContent is called, because ElementCount returns it.
            _count = Singleton<MainLogicModel>.Instance.Stage + 1;
            InitUIWrapContent();
            
            // For example, Level 14 with Stage 3 gives (14 + 4 - 9) / 27 = 0.333. The float cast
            // keeps the division from truncating.
            float p = (Singleton<MainLogicModel>.Instance.Role.Level + 4 - 9 )/ (float)(Singleton<MainLogicModel>.Instance.Stage *
                9);
            LogManager.LogError("value: ",p);
            SetScrollbarValue(p);
        }
                
        public override int ElementCount()
        {
            return _count;
        }

        public override string GetElementPrefabResourcePath()
        {
            return PathUtils.StageElementViewResourcePath;
        }

        public override void OnInitializeElement(GameObject go, int dataIndex)
        {
            go.TouchAutoInjectUI<StageElementView>().Refresh(dataIndex,_count);
        }
    }
}
