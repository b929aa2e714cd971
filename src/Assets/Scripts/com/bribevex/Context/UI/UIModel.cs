/*
 * Singleton store of runtime UI state: the list of active views, a cache of closed views that
 * expire, canvases keyed by sorting-layer name, one 3D actor camera per UI, and the mask,
 * raycast-blocker and server-wait overlay objects. CreateUIView is a coroutine that returns a
 * cached view or builds a new one from UI config, a type table and a prefab, then hands the
 * UILoadState to a callback. Tick is meant to run every frame: it forwards the delta to the
 * loading view and each active view, then runs cache expiry. Clear disposes the cached and loading
 * views and empties the view and name lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using Wintellect.PowerCollections;

namespace com.bribevex.Context.UI
{
    public class UIModel : Singleton<UIModel>
    {
        public const float UI3DActorCameraDistance = 20.0f;

        public const float ShowWaitTime = 0.1f;

        /// <summary>
        /// A value of -1 makes IsShowWait return false without reading server time.
        /// </summary>
        public long OpenUIStartTime;

        public bool IsShowWait
        {
            get
            {
                if (OpenUIStartTime == -1)
                {
                    return false;
                }

                // The gap between ServerTime and OpenUIStartTime is compared against 100, not
                // against ShowWaitTime, and each read also logs that gap as an error.
                bool result = ManagerMediator.SystemTimeManager.ServerTime - OpenUIStartTime >= 100.0f;
                LogManager.LogError(ManagerMediator.SystemTimeManager.ServerTime - OpenUIStartTime);
                return result;
            }
        }

        /// <summary>
        /// Run time of the last cache expiry scan; it starts at 0, so the first scan happens once
        /// run time reaches 10 seconds.
        /// </summary>
        private float _lastCheckCachedUIViewTimeInSeconds;
        private const float _checkCachedUIViewIntervalInSeconds = 10.0f;

        /// <summary>
        /// List order matters: GetTopActiveUI treats the last entry as the top view, and Tick
        /// visits entries front to back.
        /// </summary>
        public readonly List<UILoadState> ActiveUIViews = new List<UILoadState>();
        public readonly List<UIDefine.Name> FullScreenUINames = new List<UIDefine.Name>();
        public readonly Dictionary<UIDefine.Name, List<UIDefine.Name>> PopupUINames = new Dictionary<UIDefine.Name, List<UIDefine.Name>>();
        public readonly Dictionary<UIDefine.Name, Camera> UI3DActorCameras = new Dictionary<UIDefine.Name, Camera>();
        private readonly Dictionary<UIDefine.Name, UIView.ShowParam> _stateKeepParams = new Dictionary<UIDefine.Name, UIView.ShowParam>();
        public readonly Dictionary<UIDefine.Name, CachedUIView> CachedUIViewDict = new Dictionary<UIDefine.Name, CachedUIView>();
        /// <summary>
        /// DestroyTimeInSeconds is compared against GetCurrentRunTimeBySeconds, so it must be set
        /// on that same run-time clock.
        /// </summary>
        public struct CachedUIView
        {
            public float DestroyTimeInSeconds;
            public UILoadState UILoadState;
        }

        /// <summary>
        /// Names marked for disposal; TickCached disposes them on its next call, whether or not the
        /// 10-second scan ran.
        /// </summary>
        public Set<UIDefine.Name> NextCheckDestroyedCachedUIViews = new Set<UIDefine.Name>();

        public SceneTankActorController SceneTankActorController;

        /// <summary>
        /// Keyed by the SortingLayerType enum name, as GetCanvas builds the key with ToString.
        /// </summary>
        public readonly Dictionary<string, Canvas> Canvases = new Dictionary<string, Canvas>();

        public UILoadState SceneLoadingUILoadState { get; set; }

        /// <summary>
        /// UI的根节点
        /// </summary>
        public GameObject UICanvasGo { get; set; }

        /// <summary>
        /// UI的2D槽位摄像机
        /// </summary>
        public Camera UI2DCamera { get; set; }

        /// <summary>
        /// 2D高亮摄像机
        /// </summary>
        public Camera UI2DHighlightCamera { get; set; }

        /// <summary>
        /// UI的3D摄像机 所有的UI的3D显示物体都显示在上边
        /// </summary>
        public Camera UI3DCamera { get; set; }
        
        public Transform RootTransform;

        public Canvas SceneCanvas { get; set; }
        public Canvas BattleCanvas { get; set; }
        public SceneBackgroundElementView SceneBackgroundElementView { get; set; }
        
        /// <summary>
        /// UI遮罩,用于忽略不恰当的输入响应
        /// </summary>
        public GameObject UIMask { private get; set; }
        public GameObject UIBlockRaycast { private get; set; }

        /// <summary>
        /// 网络已经连接完毕, 但遇到服务器事务未完成, 阻塞用户继续操作
        /// </summary>
        public GameObject WaitServerResponse { private get; set; }

        // 广播条界面
        public GameObject GuangBoColumn { get; set; }

        // 公告
        public TopNoticeElementView TopNotice { get; set; }

        public Transform UIPrefabRoot { get; set; }

        /// <summary>
        /// Disposes each cached load state and the scene-loading state, then empties the cache,
        /// active list and name collections; UI3DActorCameras, Canvases and _stateKeepParams are
        /// left as they are.
        /// </summary>
        public void Clear()
        {
            foreach (var cachedUIView in CachedUIViewDict.Values)
            {
                if (cachedUIView.UILoadState != null)
                {
                    cachedUIView.UILoadState.DoDispose();
                }
            }

            if (SceneLoadingUILoadState != null)
            {
                SceneLoadingUILoadState.DoDispose();
            }
            SceneLoadingUILoadState = null;

            CachedUIViewDict.Clear();
            ActiveUIViews.Clear();

            PopupUINames.Clear();
            FullScreenUINames.Clear();
        }

        /// <summary>
        /// Returns null with no log for values outside the enum, and null with an error log for a
        /// defined layer that has no registered canvas.
        /// </summary>
        public Canvas GetCanvas(SortingLayerType sortingLayerType)
        {
            if (!TypeUtils.IsEnumDefined(sortingLayerType))
            {
                return null;
            }

            var key = sortingLayerType.ToString();
            if (!Canvases.ContainsKey(key))
            {
                LogManager.LogError("Can't find canvas of ", key);
                return null;
            }

            return Canvases[key];
        }

        /// <summary>
        /// The getter uses activeInHierarchy, so it reads false while a parent is inactive even
        /// after being set true; while UIMask is unset, the getter returns false and the setter
        /// does nothing.
        /// </summary>
        public bool IsUIMaskShow
        {
            get { return null != UIMask && UIMask.activeInHierarchy; }
            set
            {
                if (null == UIMask)
                {
                    return;
                }
                UIMask.SetActiveSilent(value);
            }
        }

        /// <summary>
        /// Same rules as IsUIMaskShow, applied to the raycast-blocker object.
        /// </summary>
        public bool UIBlockRaycastShow
        {
            get { return null != UIBlockRaycast && UIBlockRaycast.activeInHierarchy; }
            set
            {
                if (null == UIBlockRaycast)
                {
                    return;
                }
                UIBlockRaycast.SetActiveSilent(value);
            }
        }

        /// <summary>
        /// Same rules as IsUIMaskShow, applied to the server-wait object.
        /// </summary>
        public bool IsShowWaitServerResponse
        {
            get { return null != WaitServerResponse && WaitServerResponse.activeInHierarchy; }
            set
            {
                if (null == WaitServerResponse)
                {
                    return;
                }
                WaitServerResponse.SetActiveSilent(value);
            }
        }

        #region 界面显示数据管理

        /// <summary>
        /// 窗口是否处于显示状态
        /// </summary>
        /// <param name="id">界面的名称</param>
        public bool IsUIActive(UIDefine.Name id)
        {
            return null != GetActiveUI(id);
        }

        /// <summary>
        /// 获得UIid对应的UILoadState
        /// </summary>
        /// <param name="id">界面的名称</param>
        public UILoadState GetActiveUILoadState(UIDefine.Name id)
        {
            // A linear search that returns the first entry with a matching name, or null.
            return ActiveUIViews.Find(tempUILoadState => tempUILoadState.UIName == id);
        }

        /// <summary>
        /// 根据UIid获得对应的IUIView
        /// </summary>
        /// <param name="id">界面的名称</param>
        public UIView GetActiveUI(UIDefine.Name id)
        {
            var uiloadState = GetActiveUILoadState(id);
            if (uiloadState == null)
            {
                return null;
            }

            return uiloadState.UIView;
        }

        /// <summary>
        /// The loop exits on its first pass, so this returns the UIView of the last ActiveUIViews
        /// entry, or null when the list is empty or that entry's view is null.
        /// </summary>
        public UIView GetTopActiveUI()
        {
            UILoadState uiLoadState = null;
            for (var i = ActiveUIViews.Count - 1; i >= 0; --i)
            {
                uiLoadState = ActiveUIViews[i];
                break;
            }
            if (uiLoadState == null)
            {
                return null;
            }
            return uiLoadState.UIView;
        }

        #endregion

        #region 界面注册管理

        /// <summary>
        /// UIs missing from config are treated as FullScreen.
        /// </summary>
        public UIDefine.OpenType GetUIType(UIDefine.Name id)
        {
            var data = ManagerMediator.ConfigManager.UIConfig.Find(id);
            if (data == null)
            {
                return UIDefine.OpenType.FullScreen;
            }
            return data.Type;
        }

        #endregion

        /// <summary>
        /// Order: the scene-loading view first, then each active view, then cache expiry; null
        /// entries or null views are skipped.
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            if (null != SceneLoadingUILoadState && null != SceneLoadingUILoadState.UIView)
            {
                SceneLoadingUILoadState.UIView.OnTickSignal.Dispatch(deltaTimeInSecond);
            }

            foreach (var uiLoadState in ActiveUIViews)
            {
                if (uiLoadState == null || null == uiLoadState.UIView)
                {
                    continue;
                }
                uiLoadState.UIView.OnTickSignal.Dispatch(deltaTimeInSecond);
            }

            TickCached();
        }

        /// <summary>
        /// On a cache hit, the entry leaves the cache before its existing load state is handed to
        /// the action, so it cannot be expired while in use. On any failure the coroutine logs and
        /// ends without calling the action.
        /// </summary>
        public IEnumerator CreateUIView(UIDefine.Name uiName, Action<UILoadState> action)
        {
            Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.UI);
            Singleton<LogManager>.Instance.ResetWatch(LogManager.StopWatchType.Monitoring);

            CachedUIView cachedUIView;
            if (CachedUIViewDict.TryGetValue(uiName, out cachedUIView))
            {
                CachedUIViewDict.Remove(uiName);
                action(cachedUIView.UILoadState);
                yield break;
            }

            var uiData = ManagerMediator.DataManager.ConfigManager.UIConfig.Find(uiName);
            if (uiData == null)
            {
                LogManager.LogError("没有配置", uiName);
                yield break;
            }

            // The table gives the component Type to add to the prefab instance and the GameObject
            // whose transform is passed to Instantiate.
            KeyValuePair<Type, GameObject> uiNameDefine;
            if (!UIDefine.NameDefineDict.TryGetValue(uiName, out uiNameDefine))
            {
                LogManager.LogError(uiName, "没有定义类型");
                yield break;
            }

            var canvas = GetCanvas(uiData.SortingLayerType);
            if (null == canvas)
            {
                LogManager.LogError("找不到UI对应的Canvas");
                yield break;
            }

            // The result is later read as the view's Canvas, so it must carry a Canvas component.
            var instanceCanvasGameobject = canvas.gameObject.Instantiate(uiNameDefine.Value.transform);
            if (null == instanceCanvasGameobject)
            {
                LogManager.LogError(uiName, "无法得到Canvas");
                yield break;
            }

            // Children are copied into a list before destruction, so the transform is not changed
            // while it is being enumerated; this leaves an empty shell that the prefab is loaded
            // under.
            var transformList = new List<Transform>();
            foreach (Transform subTrans in instanceCanvasGameobject.transform)
            {
                transformList.Add(subTrans);
            }

            for (var i = 0; i < transformList.Count; i++)
            {
                GameObjectHelper.DestroyImmediate(transformList[i].gameObject);
            }

            var instanceUIPrefab = RInstancePrefabLoader.Load(uiData.PrefabPath,
                false, instanceCanvasGameobject.transform);
            if (null == instanceUIPrefab)
            {
                LogManager.LogError("Can not load ui ", uiName, " of ", uiData.PrefabPath);
                yield break;
            }

            var uiLoadState = new UILoadState
            {
                UIName = uiName,
                UIData = uiData,
                UIResourceLoader = instanceUIPrefab
            };

            // Waits for the prefab load; after it, any failure destroys the shell and releases the
            // loader.
            yield return instanceUIPrefab.WaitForCompleteAsync();

            if (!instanceUIPrefab.IsSuccess)
            {
                LogManager.LogError("无法加载预设", uiData.PrefabPath);
                GameObjectHelper.DestroyImmediate(instanceCanvasGameobject);
                instanceUIPrefab.Release();
                yield break;
            }
            // The instance is kept inactive and moved to the canvas layer, so it renders on that
            // canvas's cameras.
            instanceUIPrefab.InstanceAsset.SetActive(false);
            instanceUIPrefab.InstanceAsset.SetLayer(instanceCanvasGameobject.layer);

            // The view component is added at run time from the table type; if that type does not
            // derive from UIView, the cast returns null.
            var uiView = instanceUIPrefab.InstanceAsset.AddComponent(uiNameDefine.Key) as UIView;
            if (null == uiView)
            {
                LogManager.LogError("Can not get uiView of ui ", uiName, " of ", uiData.PrefabPath);
                GameObjectHelper.DestroyImmediate(instanceCanvasGameobject);
                instanceUIPrefab.Release();
                yield break;
            }

            uiLoadState.UIView = uiView;
            uiView.UILoadState = uiLoadState;
            uiView.UIData = uiData;
            uiView.SortingLayerType = uiData.SortingLayerType;
            uiView.UIName = uiName;
            uiView.Canvas = instanceCanvasGameobject.GetComponent<Canvas>();
            //解决了1:刘海屏2A画布带标题的UI的显示问题
            Transform quit = uiView.RectTransform.transform.Find("Quit");
            if (quit == null || quit.GetComponent<Button>() != null)
            {
                if (ManagerMediator.ScreenDevice.IsNotchInScreen && uiView.RectTransform.anchorMax != Vector2.one * 0.5f && uiView.RectTransform.anchorMin != Vector2.one * 0.5f)
                {
                    var distance = ManagerMediator.ConfigManager.ClientConfig.LiuHaiScreenEdgeDistance;
                    // Example: with distance 40 in landscape, offsetMin becomes (40, 0) and
                    // offsetMax becomes (-40, 0), so the view is 80 units narrower with 40 cut
                    // from each side; in portrait the cut is taken from top and bottom instead.
                    if (ManagerMediator.ScreenDevice.IsLandscape)
                    {
                        uiView.RectTransform.offsetMax = new Vector2(-distance, 0);
                        uiView.RectTransform.offsetMin = new Vector2(+distance, 0);
                    }
                    else
                    {
                        uiView.RectTransform.offsetMax = new Vector2(0, -distance);
                        uiView.RectTransform.offsetMin = new Vector2(0, +distance);
                    }
                }
            }

                
            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "instantiate:" + uiName);

            Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.Monitoring);
            Singleton<AutoUIInjectFactory>.Instance.GetUIInject(uiView);
            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.Monitoring, "GetUIInject:" + uiName);

            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "CreateUIView:" + uiName);

            Singleton<LogManager>.Instance.AddatlasObjList(instanceUIPrefab.InstanceAsset, uiName);

            // Runs only on the success path, after injection; the view is still inactive at this
            // point.
            action(uiLoadState);
        }

        /// <summary>
        /// Cameras are made once per id and then reused; an id with no UI config gets null even if
        /// a camera already exists for it.
        /// </summary>
        public Camera GetUI3DActorCamera(UIDefine.Name id)
        {
            var uiData = ManagerMediator.DataManager.ConfigManager.UIConfig.Find(id);
            if (uiData == null)
            {
                LogManager.LogError("没有配置", id);
                return null;
            }

            Camera actorUICamera;
            if (UI3DActorCameras.TryGetValue(id, out actorUICamera))
            {
                return actorUICamera;
            }

            // Each camera is a copy of UI3DCamera placed (int)id × 20 units above it, keeping the
            // actor scenes apart; for example, an id of value 3 sits 60 units up.
            actorUICamera = UI3DCamera.gameObject.Instantiate(null,
                    UI3DCamera.transform.position + Vector3.up * (int) id * UI3DActorCameraDistance,
                    UI3DCamera.transform.rotation)
                .GetComponent<Camera>();
            if (null == actorUICamera)
            {
                LogManager.LogError("不能创建UI3DActor的摄像机", id);
                return null;
            }
            actorUICamera.name += id;

            // The camera's targetTexture is set only inside this callback, to a copy of the loaded
            // texture, so each camera owns its own texture. The light prefab is added only if the
            // UI is active when the callback runs.
            RRenderTextureLoader.Load(PathUtils.UI3DActorRenderTextureResourcePath, (isOk, renderTexture) =>
            {
                if (!isOk || null == renderTexture)
                {
                    LogManager.LogError("无法加载", PathUtils.UI3DActorRenderTextureResourcePath);
                    return;
                }

                actorUICamera.targetTexture = UnityEngine.Object.Instantiate(renderTexture);

                var uiView = GetActiveUI(id);
                if (uiView == null)
                {
                    LogManager.LogError(id, " don`t actiove!");
                    return;
                }
                RInstancePrefabLoader.Load(uiView.GetLightPath(), true, actorUICamera.transform);
            }, false);

            // Registered and returned right after the Load call, whether or not the texture has
            // been assigned yet.
            UI3DActorCameras.Add(id, actorUICamera);

            actorUICamera.fieldOfView = uiData.UI3DCameraFieldOfView;

            actorUICamera.gameObject.SetActiveSilent(true);

            return actorUICamera;
        }

        /// <summary>
        /// Does nothing for ids without a camera.
        /// </summary>
        public void RemoveUI3DActorCamera(UIDefine.Name id)
        {
            Camera cameraValue;
            if (!UI3DActorCameras.TryGetValue(id, out cameraValue))
            {
                return;
            }

            // The texture is detached from the camera before it is destroyed; it is the copy made
            // in GetUI3DActorCamera.
            var renderTexture = cameraValue.targetTexture;
            cameraValue.targetTexture = null;
            if (null != renderTexture)
            {
                UnityEngine.Object.DestroyImmediate(renderTexture);
            }

            cameraValue.gameObject.Destroy();

            UI3DActorCameras.Remove(id);
        }

        /// <summary>
        /// 获得界面打开时的ShowParam
        /// </summary>
        public UIView.ShowParam GetStateKeepParam(UIDefine.Name id)
        {
            // Creates one ShowParam per id on first request and returns that same instance
            // afterwards, so changes callers make to it persist across openings of the UI.
            UIView.ShowParam showParam;
            if (_stateKeepParams.TryGetValue(id, out showParam))
            {
                return showParam;
            }

            showParam = new UIView.ShowParam(null);
            _stateKeepParams.Add(id, showParam);
            return showParam;
        }

        /// <summary>
        /// Marks entries whose state or view is null, or whose UIData asks for recycling on scene
        /// change, then disposes them at once through TickCached; all other entries stay until they
        /// expire.
        /// </summary>
        public void DestroyAllCachedUIViews()
        {
            NextCheckDestroyedCachedUIViews.Clear();
            foreach (var pair in CachedUIViewDict)
            {
                if (pair.Value.UILoadState == null ||
                    null == pair.Value.UILoadState.UIView ||
                    pair.Value.UILoadState.UIView.UIData.IsRecyleImmediatelyOnChangeScene)
                {
                    NextCheckDestroyedCachedUIViews.Add(pair.Key);
                }
            }

            TickCached();
        }

        private void TickCached()
        {
            // The expiry scan runs at most every 10 seconds. For example, after a scan at 100, a
            // call at 109.9 skips it and a call at 110 scans and marks every entry whose
            // DestroyTimeInSeconds is 110 or less.
            var currentRunTimeInSeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
            if (currentRunTimeInSeconds - _lastCheckCachedUIViewTimeInSeconds >=
                _checkCachedUIViewIntervalInSeconds)
            {
                foreach (var pair in CachedUIViewDict)
                {
                    if (pair.Value.UILoadState == null || pair.Value.DestroyTimeInSeconds <= currentRunTimeInSeconds)
                    {
                        NextCheckDestroyedCachedUIViews.Add(pair.Key);
                    }
                }

                _lastCheckCachedUIViewTimeInSeconds = currentRunTimeInSeconds;
            }

            // Names in the set that are no longer in the cache are skipped. Disposal iterates the
            // set while removing from the dictionary, so no collection is changed during its own
            // enumeration.
            var destroyCount = NextCheckDestroyedCachedUIViews.Count;
            foreach (var uiName in NextCheckDestroyedCachedUIViews)
            {
                CachedUIView cachedUIView;
                if (CachedUIViewDict.TryGetValue(uiName, out cachedUIView))
                {
                    if (cachedUIView.UILoadState != null)
                    {
                        cachedUIView.UILoadState.DoDispose();
                    }

                    CachedUIViewDict.Remove(uiName);
                }
            }

            if (destroyCount <= 0)
            {
                return;
            }

            NextCheckDestroyedCachedUIViews.Clear();
        }

        /// <summary>
        /// Releases the sprites and fonts that the loaders track under the given transform.
        /// </summary>
        public static void ReleaseUIResource(Transform transform)
        {
            RSpriteLoader.ReleaseAllSprites(transform);
            RFontLoader.ReleaseAllFonts(transform);
        }

        /// <summary>
        /// Loads the prefab under the parent and runs auto-injection with T's type; if the result
        /// is not a T, it logs and returns null.
        /// </summary>
        public T InitUIView<T>(string path, Transform parentTransform) where T : class
        {
            var result = RInstancePrefabLoader.Load(path,
                    true, parentTransform).InstanceAsset.TouchAutoInjectUI(typeof(T))
                as T;
            if (null == result)
            {
                LogManager.LogError(typeof(T), " == null  path: ", path);
            }

            return result;
        }
    }
}
