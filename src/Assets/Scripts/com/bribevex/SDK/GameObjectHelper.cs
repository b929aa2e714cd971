/*
 * Extension helpers for GameObject and Transform. They change active state or parent only when it
 * differs and get or add components. They set layers recursively, instantiate with local-space
 * parenting and an optional name, and destroy objects while tolerating null.
 * TransformHelper.TransformData snapshots local position, rotation and scale for later reapplying,
 * as UI3DActorController does with its spawned model.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// GameObject工具：静态与扩展两种写法
    /// </summary>
    public static class GameObjectHelper
    {
        /// <summary>
        /// 状态不同才设置，避免重复触发OnEnable/OnDisable
        /// </summary>
        public static void SetActiveSilent(this GameObject gameObject, bool isActive)
        {
            // A null object is ignored, and an unchanged state makes no SetActive call.
            if (null == gameObject || gameObject.activeSelf == isActive)
            {
                return;
            }
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 取得组件，没有就加上
        /// </summary>
        public static T TouchComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            // The null check uses UnityEngine.Object equality because T is constrained to
            // Component.
            return null != component ? component : gameObject.AddComponent<T>();
        }

        public static void RemoveComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (null != component)
            {
                // Object.Destroy takes effect at the end of the frame, so GetComponent can still
                // return the component until then.
                Object.Destroy(component);
            }
        }

        public static void SetParentSilent(this Transform transform, Transform parent)
        {
            if (transform.parent == parent)
            {
                return;
            }
            // false keeps the local position, rotation and scale under the new parent.
            transform.SetParent(parent, false);
        }

        public static void SetLayer(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            // Enumerating a Transform yields its direct children; the recursion reaches all
            // descendants.
            foreach (Transform child in gameObject.transform)
            {
                child.gameObject.SetLayer(layer);
            }
        }

        public static GameObject Instantiate(this GameObject original, Transform parent, string name = null)
        {
            // false keeps the original's local values relative to the parent; a null name keeps
            // Unity's default clone name.
            var instance = Object.Instantiate(original, parent, false);
            if (null != name)
            {
                instance.name = name;
            }
            return instance;
        }

        public static GameObject Instantiate(this GameObject original, Transform parent, Vector3 position, Quaternion rotation)
        {
            // Unlike the overload above, this one places the instance at the given world position
            // and rotation.
            return Object.Instantiate(original, position, rotation, parent);
        }

        public static void Destroy(this GameObject gameObject)
        {
            if (null != gameObject)
            {
                Object.Destroy(gameObject);
            }
        }

        public static void DestroyImmediate(this GameObject gameObject)
        {
            if (null != gameObject)
            {
                // Removed at once, unlike Destroy, which waits for the end of the frame.
                Object.DestroyImmediate(gameObject);
            }
        }
    }

    /// <summary>
    /// Transform工具
    /// </summary>
    public static class TransformHelper
    {
        /// <summary>
        /// 自己或父节点上的组件
        /// </summary>
        public static T GetComponentInSelfAndParent<T>(Transform transform, bool includeInactive) where T : Component
        {
            // GetComponentInParent checks the object itself before its ancestors.
            return transform.GetComponentInParent<T>(includeInactive);
        }

        /// <summary>
        /// 一份Transform的位置、旋转与缩放
        /// </summary>
        public class TransformData
        {
            public Vector3 LocalPosition;
            public Quaternion LocalRotation;
            public Vector3 LocalScale;

            public TransformData(Transform transform)
            {
                // Vector3 and Quaternion are structs, so the snapshot is unaffected by later
                // changes to the source transform.
                LocalPosition = transform.localPosition;
                LocalRotation = transform.localRotation;
                LocalScale = transform.localScale;
            }

            public void ApplyTo(Transform transform)
            {
                transform.localPosition = LocalPosition;
                transform.localRotation = LocalRotation;
                transform.localScale = LocalScale;
            }
        }
    }
}
