/*
 * Controls Canvas sorting for UI nodes. SortingLayerComponent stores a layer and order and writes
 * them to its node's Canvas. SetOrderInLayerComponent places its node a fixed offset above the
 * root canvas of its parent. AutoSetSortingLayerComponent re-applies both kinds under a view after
 * the view moves to another Canvas.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 给节点单独设置排序层与层内顺序（节点上加一个覆盖排序的Canvas）
    /// </summary>
    public class SortingLayerComponent : MonoBehaviour
    {
        public bool IsOverrideSorting;
        public SortingLayerType SortingLayerType;
        public int OrderInLayer;

        public void SetSortingLayer(bool isOverrideSorting, SortingLayerType sortingLayerType, int orderInLayer)
        {
            IsOverrideSorting = isOverrideSorting;
            SortingLayerType = sortingLayerType;
            OrderInLayer = orderInLayer;
            // The values are stored before Apply, so a later Apply, such as the one from
            // AutoReset, reuses them.
            Apply();
        }

        public void Apply()
        {
            var canvas = gameObject.TouchComponent<Canvas>();
            canvas.overrideSorting = IsOverrideSorting;
            // The enum name is used as the sorting layer name, so each SortingLayerType member
            // must match a layer defined in the project.
            canvas.sortingLayerName = SortingLayerType.ToString();
            canvas.sortingOrder = OrderInLayer;
        }
    }

    /// <summary>
    /// 界面换了Canvas后，把子节点里单独排序的Canvas放到界面所在的排序层
    /// </summary>
    public class AutoSetSortingLayerComponent : MonoBehaviour
    {
        public void AutoReset()
        {
            // The search starts at this node and includes inactive parents; the layer comes from
            // the topmost canvas, not from the nearest one.
            var rootCanvas = transform.GetComponentInParent<Canvas>(true);
            if (null == rootCanvas)
            {
                return;
            }
            var layerName = rootCanvas.rootCanvas.sortingLayerName;
            foreach (var sortingLayer in GetComponentsInChildren<SortingLayerComponent>(true))
            {
                // Only the layer changes; each component's order and override flag stay as stored,
                // and Default is passed to ToEnum as the fallback.
                sortingLayer.SortingLayerType = StringUtils.ToEnum(layerName, SortingLayerType.Default);
                sortingLayer.Apply();
            }
            foreach (var setOrder in GetComponentsInChildren<SetOrderInLayerComponent>(true))
            {
                setOrder.AutoSet();
            }
        }
    }

    /// <summary>
    /// 让节点（特效）显示在所在界面之上：同一排序层，顺序比界面的Canvas高Offset
    /// </summary>
    public class SetOrderInLayerComponent : MonoBehaviour
    {
        public int Offset = 1;

        public void AutoSet()
        {
            var parent = transform.parent;
            // The search starts from the parent, so this node's own Canvas is not found; for
            // example, a root canvas with order 10 and Offset 1 gives 11.
            var parentCanvas = null == parent ? null : parent.GetComponentInParent<Canvas>(true);
            var canvas = gameObject.TouchComponent<Canvas>();
            canvas.overrideSorting = true;
            // Without a parent canvas, the override is already on, but the layer and order keep
            // their current values.
            if (null == parentCanvas)
            {
                return;
            }
            canvas.sortingLayerName = parentCanvas.rootCanvas.sortingLayerName;
            canvas.sortingOrder = parentCanvas.rootCanvas.sortingOrder + Offset;
        }
    }
}
