/*
 * Role collection view. On show it works out how many role entries the player has reached and
 * hands that count to a nested scroll view. The scroll view builds one element per index from a
 * prefab and refreshes each with the parent view and its index.
 */
using System;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace com.bribevex.Context.Game.MainLogic
{
    public class RoleTuJianUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Quit;
        
        [AutoUIInject("Panel")]
        public RoleTuJianScrollView RoleView;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // showCount ends as the TemplateId of the last role row, in table order, whose Level
            // is within MaxLevel. For example, rows with levels 1, 10 and 20 and a MaxLevel of 12
            // give the second row's id. If no row matches, it stays 1.
            int showCount = 1;
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateRole>(tableRow =>
            {
                if (tableRow.Level <= Singleton<MainLogicModel>.Instance.MaxLevel )
                {
                    showCount = tableRow.TemplateId;
                }
            });
            RoleView.Init(this,showCount);
        }

        public class RoleTuJianScrollView : UIScrollElementView
        {
            #region variable

            private RoleTuJianUIView _view;
            private int _count;

            #endregion

            #region global public

            public RoleTuJianScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) :
                base(elementViewTransform, onClickDelegate)
            {
            }
            
            /// <summary>
            /// Stores the view and count before building, since ElementCount and element setup read
            /// them.
            /// </summary>
            public void Init(RoleTuJianUIView view,int count)
            {
                _view = view;
                _count = count;
                InitUIWrapContent(null,false);
            }

            public override int ElementCount()
            {
                return _count;
            }

            public override string GetElementPrefabResourcePath()
            {
                return PathUtils.RoleTuJianElementViewResourcePath;
            }

            public override void OnInitializeElement(GameObject go, int dataIndex)
            {
                go.TouchAutoInjectUI<RoleTuJianElementView>().Refresh(_view,dataIndex);
            }

            #endregion
        }
    }
}
