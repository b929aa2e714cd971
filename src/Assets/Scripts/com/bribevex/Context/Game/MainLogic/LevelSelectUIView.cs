/*
 * Level selection screen with two pages: a stage list shown first and a level list for one stage.
 * On show, it counts how many stages to list from the question-level table and the player's
 * MaxLevel. It then sets up the stage list and a page selector that scrolls it, and shows or loads
 * the banner ad. Picking a stage calls ShowLevelView, which swaps the pages and sizes the level
 * list from the gap between this stage's Level and the previous stage's. Hiding the screen hides
 * the banner and starts loading another.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class LevelSelectUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Cancel")]
        public EventTriggerListener Quit;

        [AutoUIInject("Panel/StageScrollView")]
        public StageScrollView StageView;

        [AutoUIInject("Panel/StageScrollView/CountSelector")]
        public UICountSelector UICountSelector;

        [AutoUIInject("Panel/LevelScrollView")]
        public LevelScrollView LevelView;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            GameObjectHelper.SetActiveSilent(StageView.RectTransform.gameObject, true);
            GameObjectHelper.SetActiveSilent(LevelView.RectTransform.gameObject, false);

            var showCount = 1;

            // Each row with Level at or under MaxLevel sets showCount to its TemplateId, plus one
            // when Level is strictly below MaxLevel, so the last such row visited wins. With rows
            // (1, 10), (2, 20) and (3, 30) visited in order and MaxLevel 25, row 1 gives 2, row 2
            // gives 3 and row 3 is skipped, so showCount is 3. With MaxLevel 20, row 2 gives 2
            // instead.
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateQuestionLevel>(tableRow =>
            {
                if (tableRow.Level <= Singleton<MainLogicModel>.Instance.MaxLevel)
                {
                    showCount = tableRow.TemplateId;
                    if(tableRow.Level < Singleton<MainLogicModel>.Instance.MaxLevel)   //最后一大关解锁 多显示关卡
                    {
                        showCount++;
                    }
                }
            });

            StageView.Init(this, showCount);

            // Pages hold four entries each: showCount 3 gives ceil(4 / 4) = 1 page, and showCount
            // 8 gives ceil(9 / 4) = 3 pages.
            var count = (int)Mathf.Ceil((showCount + 1) / 4f);

            UICountSelector.Init(count, 1, () =>
            {
                // At either end, the matching arrow is greyed and stops receiving raycasts.
                RectTransformHelper.MakeGrey(UICountSelector.DecreaseSmall.GetComponent<RectTransform>(), UICountSelector.CurrentCount <= 1);
                RectTransformHelper.MakeGrey(UICountSelector.IncreaseSmall.GetComponent<RectTransform>(), UICountSelector.CurrentCount >= count);

                UICountSelector.DecreaseSmall.GetComponent<Image>().raycastTarget = UICountSelector.CurrentCount > 1;
                UICountSelector.IncreaseSmall.GetComponent<Image>().raycastTarget = UICountSelector.CurrentCount < count;

                // Maps the page to a scroll position from 0 to 1. With 3 pages, page 2 gives 0.5;
                // a single page always gives 0.
                var targetValue = count > 1 ? (UICountSelector.CurrentCount - 1f) * 1f / (count - 1) : 0f;

                if (StageView.GetScrollbarValue() != targetValue)
                {
                    // Input is blocked during the 0.15 second tween and unblocked in its
                    // completion callback.
                    Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
                    TweenBase.DoValueActing(value =>
                    {
                        StageView.SetScrollbarValue(value);
                    }, StageView.GetScrollbarValue(), targetValue, 0.15f, Ease.Linear, 0, () =>
                    {
                        Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
                    });
                }
            });

            if (IdiomSDKManager.readyBannerAd()) {
                IdiomSDKManager.reshowBannerAd();
            } else {
                IdiomSDKManager.loadBannerAd();
            }
        }

        protected override void OnHide()
        {
            base.OnHide();

            IdiomSDKManager.hideBannerAd();

            IdiomSDKManager.loadBannerAd();
        }

        public void ShowLevelView(TableTemplateQuestionLevel templateQuestionLevel)
        {
            GameObjectHelper.SetActiveSilent(StageView.RectTransform.gameObject, false);
            GameObjectHelper.SetActiveSilent(LevelView.RectTransform.gameObject, true);

            TableTemplateQuestionLevel lastTemplateQuestionLevel = null;
            if (templateQuestionLevel.TemplateId > 1)
            {
                lastTemplateQuestionLevel = ManagerMediator.DataManager.GetTableData<TableTemplateQuestionLevel>(templateQuestionLevel.TemplateId - 1);
            }
            // The first stage lists Level entries. Later stages list the difference from the
            // previous stage, capped by how far MaxLevel reaches past it. With the previous stage
            // at 20, this one at 30 and MaxLevel 25, count is min(10, 5) = 5. The first stage is
            // not capped.
            var count = lastTemplateQuestionLevel == null ? templateQuestionLevel.Level : templateQuestionLevel.Level - lastTemplateQuestionLevel.Level;

            if(lastTemplateQuestionLevel != null)
            {
                count = Mathf.Min(count, Model.MaxLevel- lastTemplateQuestionLevel.Level);
            }

            LevelView.Init(templateQuestionLevel, count);
        }

        public class StageScrollView : UIScrollElementView
        {
            private LevelSelectUIView _view;
            private int _count;

            public StageScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
            {
            }

            public void Init(LevelSelectUIView view, int count)
            {
                _view = view;
                _count = count;

                InitUIWrapContent(null, false);
            }

            /// <summary>
            /// Lists one element more than the stage count, and each element also receives that
            /// count.
            /// </summary>
            public override int ElementCount()
            {
                return _count + 1;
            }

            public override string GetElementPrefabResourcePath()
            {
                return PathUtils.StageElementViewResourcePath;
            }

            public override void OnInitializeElement(GameObject go, int dataIndex)
            {
                go.TouchAutoInjectUI<StageElementView>().Refresh(dataIndex, _count);
            }
        }

        public class LevelScrollView : UIScrollElementView
        {
            private TableTemplateQuestionLevel _templateQuestionLevel;
            private int _count;

            public LevelScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
            {
            }

            public void Init(TableTemplateQuestionLevel templateQuestionLevel, int count)
            {
                _templateQuestionLevel = templateQuestionLevel;
                _count = count;

                InitUIWrapContent(null, false);
            }

            /// <summary>
            /// One element per level in the chosen stage; each element gets only its index.
            /// </summary>
            public override int ElementCount()
            {
                return _count;
            }

            public override string GetElementPrefabResourcePath()
            {
                return PathUtils.LevelElementViewResourcePath;
            }

            public override void OnInitializeElement(GameObject go, int dataIndex)
            {
                go.TouchAutoInjectUI<LevelElementView>().Refresh(dataIndex);
            }
        }
    }
}
