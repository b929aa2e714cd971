/*
 * Initialises the UI module. It publishes the signal manager and model to the cross-context binder
 * and finds the root object by tag. It resets the model and OpenUICommand state, then finds or
 * creates the three cameras, one Canvas per SortingLayerType, the masks and broadcast column under
 * the UITop canvas, and the prefab root. Every node is looked up by name first and created only
 * when missing. Running it again reuses the existing hierarchy and reapplies the settings below.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 界面模块启动：从UIRoot节点取得（没有就创建）各排序层的Canvas、界面相机与遮罩
    /// </summary>
    public class UIStartCommand : UIBaseCommand
    {
        private const string UI2DCameraName = "UI2DCamera";
        private const string UI2DHighlightCameraName = "UI2DHighlightCamera";
        private const string UI3DCameraName = "UI3DCamera";
        private const string UIMaskName = "UIMask";
        private const string UIBlockRaycastName = "UIBlockRaycast";
        private const string WaitServerResponseName = "WaitServerResponse";
        private const string GuangBoColumnName = "GuangBoColumn";
        private const string UIPrefabRootName = "UIPrefabRoot";

        public override void Execute()
        {
            // 别的模块的界面Mediator也要注入界面信号与界面数据
            if (null == InjectionBinder.CrossContextBinder.GetBinding<UISignalManager>())
            {
                // Bound only when absent, so a repeated start keeps the first bound instances.
                InjectionBinder.CrossContextBinder.Bind<UISignalManager>().ToValue(SignalManager);
            }
            if (null == InjectionBinder.CrossContextBinder.GetBinding<UIModel>())
            {
                InjectionBinder.CrossContextBinder.Bind<UIModel>().ToValue(Model);
            }

            // A root cached from an earlier start is reused; the tag search runs only when none is
            // cached.
            var root = Model.UICanvasGo;
            if (null == root)
            {
                root = GameObject.FindWithTag(Tag.UIRoot.ToString());
                Model.UICanvasGo = root;
            }
            // Without a root the method stops before any reset, leaving earlier model state as it
            // was.
            if (null == root)
            {
                LogManager.LogError("找不到UIRoot");
                return;
            }

            // Reset happens before lookup so loading flags, remembered parameters and canvases
            // from an earlier start are gone.
            Model.Clear();
            OpenUICommand.ClearStates();
            Model.Canvases.Clear();
            Model.RootTransform = root.transform;
            Model.UI2DCamera = TouchCamera(root.transform, UI2DCameraName);
            Model.UI2DHighlightCamera = TouchCamera(root.transform, UI2DHighlightCameraName);
            Model.UI3DCamera = TouchCamera(root.transform, UI3DCameraName);
            // The 3D camera starts inactive.
            Model.UI3DCamera.gameObject.SetActiveSilent(false);

            // Each enum value gets one canvas, keyed in Canvases by the value's name string.
            foreach (SortingLayerType sortingLayerType in Enum.GetValues(typeof(SortingLayerType)))
            {
                Model.Canvases[sortingLayerType.ToString()] = TouchCanvas(root.transform, sortingLayerType);
            }
            Model.SceneCanvas = Model.GetCanvas(SortingLayerType.Default);
            Model.BattleCanvas = Model.GetCanvas(SortingLayerType.Default);

            // The masks and the broadcast column are placed under the UITop canvas.
            var topCanvas = Model.GetCanvas(SortingLayerType.UITop).transform;
            Model.UIMask = TouchMask(topCanvas, UIMaskName);
            Model.UIBlockRaycast = TouchMask(topCanvas, UIBlockRaycastName);
            Model.WaitServerResponse = TouchMask(topCanvas, WaitServerResponseName);
            Model.GuangBoColumn = TouchChild(topCanvas, GuangBoColumnName).gameObject;
            // 公告栏里显示公告内容的文字
            TouchChild(Model.GuangBoColumn.transform, "Text").gameObject.TouchComponent<Text>();
            Model.GuangBoColumn.SetActiveSilent(false);
            // Created directly under the root and kept inactive.
            Model.UIPrefabRoot = TouchChild(root.transform, UIPrefabRootName);
            Model.UIPrefabRoot.gameObject.SetActiveSilent(false);
        }

        /// <summary>
        /// Transform.Find with a plain name searches only direct children. A new child gets a
        /// RectTransform and the parent's layer, while an existing one keeps its own layer.
        /// </summary>
        private static Transform TouchChild(Transform parent, string childName)
        {
            var child = parent.Find(childName);
            if (null != child)
            {
                return child;
            }
            var go = new GameObject(childName, typeof(RectTransform));
            go.layer = parent.gameObject.layer;
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        private static Camera TouchCamera(Transform root, string cameraName)
        {
            var camera = TouchChild(root, cameraName).gameObject.TouchComponent<Camera>();
            camera.name = cameraName;
            return camera;
        }

        /// <summary>
        /// 排序层的Canvas：以排序层命名，单独排序
        /// </summary>
        private static Canvas TouchCanvas(Transform root, SortingLayerType sortingLayerType)
        {
            var node = TouchChild(root, sortingLayerType.ToString());
            var canvas = node.gameObject.TouchComponent<Canvas>();
            // overrideSorting lets each nested canvas use its own sorting layer, named after the
            // enum value.
            canvas.overrideSorting = true;
            canvas.sortingLayerName = sortingLayerType.ToString();
            // The GraphicRaycaster lets UI elements under this canvas receive pointer input.
            node.gameObject.TouchComponent<CanvasGroup>();
            node.gameObject.TouchComponent<GraphicRaycaster>();
            return canvas;
        }

        /// <summary>
        /// 遮住全屏、挡住输入的节点，平时隐藏
        /// </summary>
        private static GameObject TouchMask(Transform parent, string maskName)
        {
            var mask = TouchChild(parent, maskName);
            var image = mask.gameObject.TouchComponent<Image>();
            image.color = Global.ColorTransparencyWhite;
            // raycastTarget makes the image catch pointer input whatever its color.
            image.raycastTarget = true;
            // The cast gives null when the found node has a plain Transform; its layout is then
            // left as is.
            var rectTransform = mask as RectTransform;
            if (null != rectTransform)
            {
                // Anchors 0..1 with zero offsets stretch the mask over the whole parent.
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.one;
                rectTransform.offsetMin = Vector2.zero;
                rectTransform.offsetMax = Vector2.zero;
            }
            // Masks start hidden.
            mask.gameObject.SetActiveSilent(false);
            return mask.gameObject;
        }
    }
}
