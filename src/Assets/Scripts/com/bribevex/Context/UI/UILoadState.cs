/*
 * Holds one view's load state (its name, config data, prefab loader and created view) and tears it
 * all down in DoDispose.
 */
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 一个界面的加载状态：配置、预设加载器与创建出的界面
    /// </summary>
    public class UILoadState
    {
        public UIDefine.Name UIName;

        public UIConfig.UIData UIData;

        public RInstancePrefabLoader UIResourceLoader;

        public UIView UIView;

        /// <summary>
        /// 销毁界面并释放资源
        /// </summary>
        public void DoDispose()
        {
            if (null != UIView)
            {
                // The view's resources are released before DestroyUI runs. UIView is then cleared,
                // so a second DoDispose skips this block.
                UIModel.ReleaseUIResource(UIView.transform);
                UIView.DestroyUI();
                UIView = null;
            }
            // This step runs even when no view was ever created. The loader is passed by ref to
            // Release.
            AbstractResourceLoader.Release(ref UIResourceLoader);
        }
    }
}
