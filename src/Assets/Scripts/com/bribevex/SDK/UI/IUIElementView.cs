/*
 * Declares what a sub-view exposes: its transforms and an OnRegister hook. Separately, it declares
 * what a view with scrolling content provides: the element prefab's resource path, the element
 * count, and callbacks to initialise, await and destroy each element by data index.
 */
using System.Collections;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 界面里的子界面：由AutoUIInjectFactory以(Transform, PointerDelegate)创建并注入
    /// </summary>
    public interface IUIElementView
    {
        Transform Transform { get; }

        RectTransform RectTransform { get; }

        void OnRegister();
    }

    /// <summary>
    /// 带滚动内容的子界面：内容的元素预设、个数与初始化
    /// </summary>
    public interface IUIContentElementView
    {
        string GetElementPrefabResourcePath();

        int ElementCount();

        void OnInitializeElement(GameObject go, int dataIndex);

        IEnumerator WaitForFinishInitializeElementAsync();

        void OnDestroyElement(GameObject go, int dataIndex);
    }
}
