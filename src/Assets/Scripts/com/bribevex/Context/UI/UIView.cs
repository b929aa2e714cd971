/*
 * Drives one screen of the game UI through its whole life: StartView runs the first init, Show
 * moves the view onto a sorting layer above other pop-ups and runs init again on later opens, Hide
 * plays hide tweens and hands the view to UIModel's cache, and DestroyUI frees the loaders and the
 * canvas. A delayed-task group keyed by the UI name plus "DelayClose" is shared by Show and Hide,
 * so each one stops work the other queued. Subclasses hook in through InitAfterShow,
 * AfterInitAfterShow, UpdateView, OnHide and GetActorShow. The view can also show grouped tween
 * effects and a 3D model drawn into a RawImage through a UI camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.GameLogic.Group;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Base component for every screen; the view is always parented under its own Canvas object, so
    /// state like sorting layer and activation is handled on that canvas.
    /// </summary>
    public class UIView : UIViewBase, IAutoInjectUI
    {
        //代码实现，支持OnClick回调
        public readonly Context.Game.ClickSignal OnClickSignal = new Context.Game.ClickSignal();

        //TickSignal实现主UI的帧更新
        public readonly TickSignal OnTickSignal = new TickSignal();

        /// <summary>
        /// Serializable wrapper so a list of TweenGroups can sit as one slot of the per-type list
        /// below.
        /// </summary>
        [Serializable]
        public class UIActorGroupList
        {
            public List<TweenGroup> UIActorGroups = new List<TweenGroup>();

            public void Clear()
            {
                UIActorGroups.Clear();
            }
        }


        private Canvas _canvas;

        /// <summary>
        /// Released in DestroyUI along with the UI's main resource loader.
        /// </summary>
        private RInstancePrefabLoader _currencyTiaoLoader;

        private RectTransform _rectTransform;

        /// <summary>
        /// Filled lazily on first Show or Hide from all children, inactive ones included, then
        /// reused, so tweens added to the hierarchy later are not picked up.
        /// </summary>
        [NonSerialized] private UIShowTween[] _uiShowTweens;
        [NonSerialized] private UIHideTween[] _uiHideTweens;

        //处理灵动效果
        [NonSerialized] public List<UIActorGroupList> UIActorGroups;
        /// <summary>
        /// Set by StartView; until then Show skips InitAfterShow, so the first init happens only
        /// through StartView.
        /// </summary>
        private bool _isViewStartedEver;

        protected IActorController ActorController;

        #region 属性

        public UILoadState UILoadState { get; set; }

        public UIConfig.UIData UIData { get; set; }
        public UIDefine.Name UIName { get; set; }

        public bool IsActive { get; set; }
        public SortingLayerType SortingLayerType { get; set; }

        public Transform Transform => transform;


        /// <summary>
        /// Setting a canvas also reparents this view under it, which keeps the view and its canvas
        /// object together for activation and destruction.
        /// </summary>
        public Canvas Canvas
        {
            get { return _canvas; }
            set
            {
                _canvas = value;
                transform.SetParentSilent(_canvas.transform);
            }
        }

        /// <summary>
        /// Raycast blocking and visibility both go through the CanvasGroup on this object; Show
        /// turns blocking on and Hide turns it off before the hide tweens run.
        /// </summary>
        public bool IsBlocksRaycasts
        {
            get { return gameObject.TouchComponent<CanvasGroup>().blocksRaycasts; }
            set { gameObject.TouchComponent<CanvasGroup>().blocksRaycasts = value; }
        }

        public bool IsVisible
        {
            // Write-only; alpha 1 or 0 hides the view visually but leaves raycast blocking and
            // active state as they are.
            set { gameObject.TouchComponent<CanvasGroup>().alpha = value ? 1 : 0; }
        }

        /// <summary>
        /// Cached after the first lookup.
        /// </summary>
        public RectTransform RectTransform =>
            _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());


        public ShowParam ShowParams { get; private set; }

        public bool IsBackOpen { get; private set; }

        /// <summary>
        /// Returns false for the eight listed screens and true for every other name.
        /// </summary>
        public static bool CanBackOpenTo(UIDefine.Name uiName)
        {
            //合集，物品，角色，作品，头像框，评论，人物详情，设置按钮 打开不关闭上一个界面
            if (uiName == UIDefine.Name.LevelSelect ||
                uiName == UIDefine.Name.GiftInfoTip ||
                uiName == UIDefine.Name.RoleInfo ||
                uiName == UIDefine.Name.DressTopicInfo ||
                uiName == UIDefine.Name.HeadBoxTakeIn ||
                uiName == UIDefine.Name.Comment ||
                uiName == UIDefine.Name.RoleDetail ||
                uiName == UIDefine.Name.SettingShow)
                return false;
            return true;
        }

        /// <summary>
        /// Read from UIModel on each access, keyed by this view's UIName, rather than stored on the
        /// view.
        /// </summary>
        public ShowParam StateKeepParam => Singleton<UIModel>.Instance.GetStateKeepParam(UIName);


        public IUIDynamicEffectController BeginnerGuideView { get; set; }

        #endregion

        #region 多舵控制

        /// <summary>
        /// Base version has no RawImage and returns null, which makes InitUIActor, HideActor and
        /// ShowUI3DActorAsync skip the texture work; it logs an error when an actor controller
        /// exists that is not a SceneTankActorController, since such a view is expected to override
        /// this.
        /// </summary>
        protected virtual RawImage GetActorShow()
        {
            if (ActorController != null && !(ActorController is SceneTankActorController))
                LogManager.LogError("需要重写RawImage GetActorShow()");
            return null;
        }

        public virtual string GetLightPath()
        {
            return PathUtils.UI3DLightResourcePath;
        }

        /// <summary>
        /// Null when UIModel has no UI 3D camera for this UIName; otherwise the camera's target
        /// texture, which the RawImage then displays.
        /// </summary>
        public RenderTexture UI3DRenderTexture
        {
            get
            {
                var camera = Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName);
                return null != camera ? camera.targetTexture : null;
            }
        }

        protected virtual bool IsShowCurrencyItems => true;

        #endregion

        #region 生命周期

        /// <summary>
        /// Runs once as the PostConstruct step: it collects the tween groups, marks the view as
        /// started so later Show calls re-run init, and times InitAfterShow plus
        /// AfterInitAfterShow; an exception from either is logged and not rethrown.
        /// </summary>
        [PostConstruct]
        public virtual void StartView()
        {
            RefreshUIActorGroup();
            _isViewStartedEver = true;


            try
            {

                Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.UI);
                InitAfterShow();
                AfterInitAfterShow();
                Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "InitAfterShow:" + UIName);
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }
        }

        /// <summary>
        /// ExtraCacheTime goes back to 0 so a rebuilt view starts its cache extension afresh.
        /// Destroying the canvas object also destroys this view, because the Canvas setter keeps
        /// the view as its child.
        /// </summary>
        public void DestroyUI()
        {
            UIData.ExtraCacheTime = 0L;
            AbstractResourceLoader.Release(ref _currencyTiaoLoader);
            AbstractResourceLoader.Release(ref UILoadState.UIResourceLoader);

            if (null != _canvas)
            {
                _canvas.gameObject.DestroyImmediate();
                _canvas = null;
            }
        }

        /// <summary>
        /// 回收UI界面   隐藏时会自动调用
        /// </summary>
        public void RecycleUIView()
        {
            // The scene loading screen is never put into the cache.
            if (UIDefine.Name.SceneLoading == UIName) return;
            // A second recycle for the same name is refused with an error, since Dictionary.Add
            // would throw on a duplicate key.
            if (Singleton<UIModel>.Instance.CachedUIViewDict.ContainsKey(UIName))
            {
                LogManager.LogError("不能回收已经缓存的UI", UIName);
                return;
            }

            // Example: if the current run time is 100 s, CacheType casts to 60 and ExtraCacheTime
            // is 30, DestroyTimeInSeconds is 100 + 60 + 30 = 190.
            var cachedUIView = new UIModel.CachedUIView()
            {
                UILoadState = UILoadState,
                //缓存时间：缓存类型 + UI业务扩展时间
                DestroyTimeInSeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds() +
                                       (int)UIData.CacheType +
                                       UIData.ExtraCacheTime
            };
            Singleton<UIModel>.Instance.CachedUIViewDict.Add(UIName, cachedUIView);
            // Only views with the default cache type are queued for the next destroy check, and
            // each name at most once.
            if (default(UIDefine.UICacheType) == UIData.CacheType)
            {
                if (!Singleton<UIModel>.Instance.NextCheckDestroyedCachedUIViews.Contains(UIName))
                {
                    Singleton<UIModel>.Instance.NextCheckDestroyedCachedUIViews.Add(UIName);
                }
            }
        }

        /// <summary>
        /// 刷新UI层级，把UI放在ActiveUIViews最高层的下一层
        /// </summary>
        private void RefreshSortingLayerType()
        {
            // A layer name that does not parse falls back to the enum's invalid value, which then
            // fails the UI range check below.
            var currentLayerType = Canvas.sortingLayerName.ToEnum(TypeUtils.GetEnumInvalid<SortingLayerType>());

            var sortingLayerType = currentLayerType;
            // Only pop-ups on a layer inside [UI_Base, UI_Max) are moved, and only when at least
            // one other view is active.
            if (UIDefine.OpenType.PopUp != UIData.Type ||
                sortingLayerType < SortingLayerType.UI_Base ||
                sortingLayerType >= SortingLayerType.UI_Max ||
                Singleton<UIModel>.Instance.ActiveUIViews.Count <= 1)
            {
                return;
            }

            //优先把要显示的UI调到最前
            for (var i = Singleton<UIModel>.Instance.ActiveUIViews.Count - 2; i >= 0; --i)
            {
                var uiView = Singleton<UIModel>.Instance.ActiveUIViews[i];
                if (null == uiView || null == uiView.UIView || null == uiView.UIView.Canvas)
                    continue;
                var layerType = uiView.UIView.Canvas.sortingLayerName.ToEnum(TypeUtils.GetEnumInvalid<SortingLayerType>());
                if (layerType.IsEnumDefined() &&
                    (layerType + 1).IsEnumDefined() &&
                    layerType >= SortingLayerType.UI_Base &&
                    layerType < SortingLayerType.UI_Max)
                {
                    sortingLayerType = layerType + 1;
                    break;
                }
            }

            // Already on the target layer: only the sorting-layer component is reset and the
            // canvas is kept.
            if (sortingLayerType == currentLayerType)
            {
                gameObject.TouchComponent<AutoSetSortingLayerComponent>().AutoReset();
                return;
            }

            var canvas = Singleton<UIModel>.Instance.GetCanvas(sortingLayerType);
            if (null == canvas)
            {
                LogManager.LogError("找不到UI对应的Canvas");
                return;
            }

            // Clones UIModel's canvas template for the target layer beside the current canvas,
            // under the same parent.
            var newCanvasGameObject = GameObjectHelper.Instantiate(canvas.gameObject,
                _canvas.transform.parent, null);
            if (null == newCanvasGameObject)
            {
                LogManager.LogError(UIName, "无法得到Canvas:", sortingLayerType);
                return;
            }

            // The view must be moved to the new canvas before the old canvas is destroyed, or it
            // would be destroyed along with it.
            transform.SetParentSilent(newCanvasGameObject.transform);
            GameObjectHelper.Destroy(_canvas.gameObject);
            // Assigning through the property parents the view under the new canvas again.
            Canvas = newCanvasGameObject.GetComponent<Canvas>();
            gameObject.TouchComponent<AutoSetSortingLayerComponent>().AutoReset();
        }

        /// <summary>
        /// Sets the layer and activation first, then replaces ShowParams and IsBackOpen before init
        /// runs, so InitAfterShow and AfterInitAfterShow read the values for this opening. Init
        /// runs here only after StartView has run once.
        /// </summary>
        public void Show(bool isPlayTween = true, object[] showParams = null, bool isBackOpen = false)
        {
            Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.UI);
            RefreshSortingLayerType();
            Canvas.gameObject.SetActiveSilent(true);
            gameObject.SetActiveSilent(true);
            IsBlocksRaycasts = true;
            IsActive = true;
            ShowParams = new ShowParam(showParams);
            IsBackOpen = isBackOpen;

            if (_isViewStartedEver)
            {
                try
                {
                    InitAfterShow();
                    Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "UIView InitAfterShow " + UIName);
                   
                    AfterInitAfterShow();
                    Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "UIView AfterInitAfterShow:" + UIName);
                    // With IsShowCurrencyItems true this branch only records a timing entry.
                    if (IsShowCurrencyItems)
                    {
                        Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "UIView ShowCurrencyItems " + UIName);
                    }
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            if (isPlayTween)
            {
                // Each show tween has its OnStop cleared before it starts, so a callback set by an
                // earlier play does not fire again.
                _uiShowTweens = _uiShowTweens ?? transform.GetComponentsInChildren<UIShowTween>(true);
                if (null != _uiShowTweens)
                {
                    foreach (var uiShowTween in _uiShowTweens)
                    {
                        uiShowTween.OnStop = null;
                        uiShowTween.PerformActing();
                    }
                }
            }

            // Stops anything queued under this UI's DelayClose key by an earlier Show or Hide,
            // then queues a close signal when AutoHideTime is positive.
            ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(UIName.ToString(), "DelayClose"));
            if (UIData.AutoHideTime > 0)
            {
                ManagerMediator.TaskQueueManager.DelayAction(delegate
                    {
                        Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                    },
                    UIData.AutoHideTime, StringUtils.LinkText(UIName.ToString(), "DelayClose"));
            }

            InitUIActor();
            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "show" + UIName);
            //广播
            Singleton<Context.Game.GuangBo.GuangBoModel>.Instance.PlayGuangBo();
            // 延长超时界面的保持时间
            UIData.ExtraCacheTime += 30;
            Singleton<UIModel>.Instance.OpenUIStartTime = -1;
            Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
        }

        /// <summary>
        /// Clearing listeners first keeps UpdateView from being added once per Show; overrides must
        /// call the base to keep the per-frame update.
        /// </summary>
        protected virtual void InitAfterShow()
        {
            OnTickSignal.RemoveAllListeners();
            OnTickSignal.AddListener(UpdateView);
        }

        protected virtual void AfterInitAfterShow()
        {
        }

        protected virtual void UpdateView(float deltaTimeInSecond)
        {
        }

        /// <summary>
        /// 隐藏UI界面
        /// </summary>
        public void Hide(bool isPlayTween = true, UnityAction completeAction = null)
        {
            OnTickSignal.RemoveAllListeners();
            OnHide();
            StopPerformUIActorGroup();

            IsBlocksRaycasts = false;
            _uiHideTweens = _uiHideTweens ?? transform.GetComponentsInChildren<UIHideTween>(true);

            ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(UIName.ToString(), "DelayClose"));
            ManagerMediator.TaskQueueManager.DelayAction(delegate
                {
                    if (!isPlayTween || null == _uiHideTweens || _uiHideTweens.Length == 0)
                        return;
                    for (var i = 0; i < _uiHideTweens.Length; ++i)
                    {
                        _uiHideTweens[i].PerformReverseActing();
                    }
                }, delegate
                {
                    Canvas.gameObject.SetActiveSilent(false);
                    if (null != completeAction)
                    {
                        completeAction();
                    }

                    IsActive = false;
                }, isPlayTween && null != _uiHideTweens && _uiHideTweens.Length != 0
                    ? Math.Max(0, _uiHideTweens[0].TotalTime)
                    : 0,
                StringUtils.LinkText(UIName.ToString(), "DelayClose"));
            IsActive = false;
            RecycleUIView();
        }

        /// <summary>
        /// Removes the 3D actor and its camera, and destroys the beginner guide effect if it is
        /// still active before clearing the reference.
        /// </summary>
        protected virtual void OnHide()
        {
            HideActor();
            Singleton<UIModel>.Instance.RemoveUI3DActorCamera(UIName);
            if (null != BeginnerGuideView && BeginnerGuideView.Active)
                ManagerMediator.UIDynamicEffectManager.Destroy(BeginnerGuideView);
            BeginnerGuideView = null;
        }

        #endregion

        #region 灵动效果

        /// <summary>
        /// With a group given, only that group is appended to its type slot with no clearing or
        /// rescan. With no argument, every slot is cleared and all TweenGroups in the children,
        /// inactive ones included, are sorted again by type; a type outside 0 to 2 is logged and
        /// skipped.
        /// </summary>
        public void RefreshUIActorGroup(TweenGroup newGroup = null)
        {
            if (null == UIActorGroups)
            {
                UIActorGroups = new List<UIActorGroupList>();
                for (var i = 0; i < 3; ++i)
                    UIActorGroups.Add(null);
            }

            if (null != newGroup)
            {
                if (newGroup.UiActorGroupType < 0 || (int) newGroup.UiActorGroupType >= UIActorGroups.Count)
                {
                    LogManager.LogError("The ui dynamic effect type is ", newGroup.UiActorGroupType, ", gameObject is ",
                        newGroup.name);
                    return;
                }

                if (null == UIActorGroups[(int) newGroup.UiActorGroupType])
                    UIActorGroups[(int) newGroup.UiActorGroupType] = new UIActorGroupList();
                UIActorGroups[(int) newGroup.UiActorGroupType].UIActorGroups.Add(newGroup);
                return;
            }

            foreach (var activorGroup in UIActorGroups)
                if (null != activorGroup)
                    activorGroup.Clear();

            var groups = GetComponentsInChildren<TweenGroup>(true);
            if (null == groups)
            {
                return;
            }

            foreach (var group in groups)
            {
                if (null == group)
                    continue;
                if (group.UiActorGroupType < 0 || (int) group.UiActorGroupType >= UIActorGroups.Count)
                {
                    LogManager.LogError("The ui dynamic effect type is ", group.UiActorGroupType, ", gameObject is ",
                        group.name);
                    continue;
                }

                if (null == UIActorGroups[(int) group.UiActorGroupType])
                    UIActorGroups[(int) group.UiActorGroupType] = new UIActorGroupList();
                UIActorGroups[(int) group.UiActorGroupType].UIActorGroups.Add(group);
            }
        }

        /// <summary>
        /// Plays every enabled group of the given type; it does nothing if the slot is out of range
        /// or has never been filled.
        /// </summary>
        public void PerformUIActorGroup(UIActorGroupType uiActorGroupType = UIActorGroupType.Default,
            bool isReverse = false)
        {
            if (null == UIActorGroups || uiActorGroupType < 0 || (int) uiActorGroupType >= UIActorGroups.Count ||
                null == UIActorGroups[(int) uiActorGroupType] || null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                return;
            }

            foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                if (null == tweenGroup || !tweenGroup.enabled)
                    continue;
                tweenGroup.Play(isReverse);
            }
        }

        /// <summary>
        /// Mirror of PerformUIActorGroup: stops every enabled group of the given type. Hide calls
        /// it only for the Default type.
        /// </summary>
        public void StopPerformUIActorGroup(UIActorGroupType uiActorGroupType = UIActorGroupType.Default)
        {
            if (null == UIActorGroups || uiActorGroupType < 0 || (int) uiActorGroupType >= UIActorGroups.Count ||
                null == UIActorGroups[(int) uiActorGroupType] || null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                return;
            }

            foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                if (null == tweenGroup || !tweenGroup.enabled)
                    continue;
                tweenGroup.StopPlay();
            }
        }

        /// <summary>
        /// Returns the longest TimeInSeconds in the slot, counting disabled groups as well;
        /// example: groups of 0.5 s and 1.2 s give 1.2, and an empty or missing slot gives 0.
        /// </summary>
        public float GetUIActorGroupTime(UIActorGroupType uiActorGroupType = UIActorGroupType.Default)
        {
            if (null == UIActorGroups || uiActorGroupType < 0 || (int) uiActorGroupType >= UIActorGroups.Count ||
                null == UIActorGroups[(int) uiActorGroupType] || null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                return 0;
            }

            var ret = 0f;
            foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                if (null == tweenGroup)
                    continue;
                ret = Math.Max(ret, tweenGroup.TimeInSeconds);
            }

            return ret;
        }

        #endregion

        #region Canvas.OnClick事件代理

        /// <summary>
        /// Dispatches the EventTriggerListener on the clicked object, which is null when that
        /// object has none.
        /// </summary>
        public void OnClick(GameObject go, PointerEventData eventData)
        {
            OnClickSignal.Dispatch(go.GetComponent<EventTriggerListener>());
        }

        #endregion

        #region 货币条

        protected virtual bool NeedShowCurrencyTiaoInUIView()
        {
            return true;
        }

        #endregion

        #region 舵机支持

        /// <summary>
        /// Links the RawImage to the UI camera's texture, which is null when no camera is
        /// registered for this UIName.
        /// </summary>
        public void InitUIActor()
        {
            var ui3DActorRender = GetActorShow();
            if (null == ui3DActorRender)
                return;
            ui3DActorRender.gameObject.SetActiveSilent(true);
            ui3DActorRender.texture = UI3DRenderTexture;
        }

        /// <summary>
        /// Destroys the current actor before touching the RawImage, so the actor is removed even
        /// for views without one.
        /// </summary>
        public void HideActor()
        {
            if (ActorController != null)
            {
                ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                ActorController = null;
            }

            var ui3DActorRender = GetActorShow();
            if (null == ui3DActorRender)
                return;

            ui3DActorRender.texture = null;
            ui3DActorRender.gameObject.SetActiveSilent(false);
            Singleton<UIModel>.Instance.RemoveUI3DActorCamera(UIName);
        }

        /// <summary>
        /// 显示一个3D模型
        /// </summary>
        /// <param name="transformData"></param>
        /// <param name="modelId"></param>
        public IEnumerator ShowUI3DActorAsync(Transform transformData, int modelId)
        {
            //先删除相机下面的模型
            if (ActorController != null)
            {
                ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                ActorController = null;
            }

            var ui3DActorRender = GetActorShow();
            if (null == ui3DActorRender)
            {
                LogManager.LogError("没有找到RawImage");
                yield break;
            }

            //创建一个模型加载下来
            ActorController = ManagerMediator.ActorObjectManager.CreateUI3DActor(
                modelId,
                Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName),
                new TransformHelper.TransformData(transformData));
            yield return ActorController.InstantiateAsync(prefabPool: ManagerMediator.UIModelPreloadedPrefabPoolManager);
            ui3DActorRender.texture = UI3DRenderTexture;
            ui3DActorRender.gameObject.SetActiveSilent(true);
        }

        /// <summary>
        /// 显示一个3D模型
        /// </summary>
        /// <param name="transformData"></param>
        /// <param name="prefabResourcePath"></param>
        public IEnumerator ShowUI3DActorAsync(Transform transformData, string prefabResourcePath)
        {
            if (ActorController != null)
            {
                ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                ActorController = null;
            }

            var ui3DActorRender = GetActorShow();
            if (null == ui3DActorRender)
            {
                LogManager.LogError("没有找到RawImage");
                yield break;
            }

            //创建一个模型加载下来
            ActorController = ManagerMediator.ActorObjectManager.CreateUI3DActor(
                prefabResourcePath,
                Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName),
                new TransformHelper.TransformData(transformData));
            yield return ActorController.InstantiateAsync(prefabPool: ManagerMediator.UIModelPreloadedPrefabPoolManager);
            ui3DActorRender.texture = UI3DRenderTexture;
            ui3DActorRender.gameObject.SetActiveSilent(true);
        }

        #endregion

        #region 参数

        /// <summary>
        /// Holds the show arguments as a list read by index.
        /// </summary>
        public class ShowParam
        {
            private readonly List<object> _params;

            public ShowParam(object[] param)
            {
                // A null argument array gives an empty list, so reads return their default value
                // and writes grow the list.
                if (null == param)
                {
                    _params = new List<object>();
                    return;
                }

                _params = param.ToList();
            }

            /// <summary>
            /// Checks both the range and the runtime type, so callers can test before GetParam
            /// instead of risking a failed cast.
            /// </summary>
            public bool IsTargetType<T>(int index)
            {
                return 0 <= index && index < _params.Count && _params[index] is T;
            }

            /// <summary>
            /// Out-of-range indexes return defaultValue, but an entry of another type still goes
            /// through the cast and can throw InvalidCastException.
            /// </summary>
            public T GetParam<T>(int index = 0, T defaultValue = default(T))
            {
                if (0 <= index && index < _params.Count)
                {
                    return (T) _params[index];
                }

                return defaultValue;
            }

            /// <summary>
            /// Negative indexes are ignored. An index in range overwrites the entry; a larger one
            /// grows the list to index + 1 entries through Resize with a factory that returns
            /// value.
            /// </summary>
            public void SetParam<T>(int index, T value)
            {
                if (index < 0)
                    return;
                if (index < _params.Count)
                {
                    _params[index] = value;
                    return;
                }

                _params.Resize(index + 1, () => value);
            }
        }

        #endregion
    }
}
