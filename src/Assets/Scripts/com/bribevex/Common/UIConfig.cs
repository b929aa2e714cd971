/*
 * Serializable settings for every UI screen: prefab path, how it opens, its sorting layer, its
 * cache rules, auto-hide time and 3D camera field of view. Screens are looked up by UIDefine.Name
 * with a linear search over UIDatas.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Context.UI;

namespace com.bribevex.Common
{
    /// <summary>
    /// 界面配置：每个界面的预设、层级、打开方式与缓存
    /// </summary>
    [Serializable]
    public class UIConfig : JsonData
    {
        [Serializable]
        public class UIData
        {
            public UIDefine.Name Name;
            public string PrefabPath;
            public UIDefine.OpenType Type;
            public SortingLayerType SortingLayerType;
            public UIDefine.UICacheType CacheType;
            /// <summary>
            /// 业务扩展的缓存时间（秒）
            /// </summary>
            public long ExtraCacheTime;
            /// <summary>
            /// 大于0时，打开后自动关闭的时间（秒）
            /// </summary>
            public float AutoHideTime;
            public float UI3DCameraFieldOfView;
            public bool IsRecyleImmediatelyOnChangeScene;
        }

        public List<UIData> UIDatas = new List<UIData>();

        public UIData Find(UIDefine.Name name)
        {
            // Returns the first entry with that name, or null if none matches, so with duplicate
            // names only the first entry is used.
            return UIDatas.Find(data => data.Name == name);
        }
    }
}
