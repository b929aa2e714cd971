/*
 * Declares the actor controller interfaces and builds 3D models shown in the UI.
 * ActorObjectManager creates a UI3DActorController from a model id or resources path without
 * loading anything. Running InstantiateAsync as a coroutine then spawns the model through a prefab
 * pool, under the camera, and applies the stored transform. Show and Hide toggle it, and Destroy
 * hands it back to the pool that spawned it. The pool caches each loaded prefab by path and
 * instantiates a new copy on every Spawn.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 一个模型的控制：异步实例化、销毁
    /// </summary>
    public interface IActorController
    {
        GameObject GameObject { get; }

        /// <summary>
        /// A null pool means the singleton pool.
        /// </summary>
        IEnumerator InstantiateAsync(UIModelPreloadedPrefabPoolManager prefabPool = null);

        void Destroy();
    }

    /// <summary>
    /// 显示在界面3D相机前的模型
    /// </summary>
    public interface IUI3DActorController : IActorController
    {
        void Show();

        void Hide();
    }

    /// <summary>
    /// 界面3D模型：从预设实例化到相机下，按TransformData摆放
    /// </summary>
    public class UI3DActorController : IUI3DActorController
    {
        private readonly string _prefabResourcePath;
        private readonly Camera _camera;
        private readonly TransformHelper.TransformData _transformData;
        /// <summary>
        /// Remembered by InstantiateAsync so Destroy despawns through the same pool; null until
        /// then.
        /// </summary>
        private UIModelPreloadedPrefabPoolManager _prefabPool;

        public GameObject GameObject { get; private set; }

        public UI3DActorController(string prefabResourcePath, Camera camera, TransformHelper.TransformData transformData)
        {
            _prefabResourcePath = prefabResourcePath;
            _camera = camera;
            _transformData = transformData;
        }

        public IEnumerator InstantiateAsync(UIModelPreloadedPrefabPoolManager prefabPool = null)
        {
            // 下一帧实例化，与异步加载一致
            yield return null;
            _prefabPool = prefabPool ?? Singleton<UIModelPreloadedPrefabPoolManager>.Instance;
            // A null camera spawns at the scene root. Spawn returns null when the prefab cannot be
            // loaded, leaving GameObject null.
            GameObject = _prefabPool.Spawn(_prefabResourcePath, null == _camera ? null : _camera.transform);
            if (null != GameObject && null != _transformData)
            {
                // Applies local values, so the pose is relative to the camera.
                _transformData.ApplyTo(GameObject.transform);
            }
        }

        public void Show()
        {
            GameObjectHelper.SetActiveSilent(GameObject, true);
        }

        public void Hide()
        {
            GameObjectHelper.SetActiveSilent(GameObject, false);
        }

        public void Destroy()
        {
            // Before InstantiateAsync has run nothing was spawned, and only the reference is
            // cleared.
            if (null != _prefabPool)
            {
                _prefabPool.Despawn(GameObject);
            }
            GameObject = null;
        }
    }

    /// <summary>
    /// 场景里的坦克模型（本游戏没有场景模型，只是界面判断用的类型）
    /// </summary>
    public class SceneTankActorController : UI3DActorController
    {
        /// <summary>
        /// Behaves exactly like its base; only the type differs.
        /// </summary>
        public SceneTankActorController(string prefabResourcePath, Camera camera, TransformHelper.TransformData transformData)
            : base(prefabResourcePath, camera, transformData)
        {
        }
    }

    /// <summary>
    /// 模型对象管理：创建与销毁界面3D模型
    /// </summary>
    public class ActorObjectManager
    {
        public IActorController CreateUI3DActor(int modelId, Camera camera, TransformHelper.TransformData transformData)
        {
            // The id becomes the last path segment; e.g. model 101 loads the prefab named 101
            // under PrefabsRolesTankResourcePath.
            return CreateUI3DActor(PathUtils.CombinePath(PathUtils.PrefabsRolesTankResourcePath, modelId.ToString()), camera, transformData);
        }

        public IActorController CreateUI3DActor(string prefabResourcePath, Camera camera, TransformHelper.TransformData transformData)
        {
            // Only constructs the controller; nothing loads until InstantiateAsync.
            return new UI3DActorController(prefabResourcePath, camera, transformData);
        }

        public void DestroyObjectImmediately(IActorController actorController)
        {
            // A null controller is ignored.
            if (null == actorController)
            {
                return;
            }
            actorController.Destroy();
        }
    }

    /// <summary>
    /// 界面模型的预设池：预设加载一次，实例化多次
    /// </summary>
    public class UIModelPreloadedPrefabPoolManager
    {
        private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public GameObject Spawn(string prefabResourcePath, Transform parent)
        {
            GameObject prefab;
            // Also reloads when the cached reference compares equal to null, as a destroyed Unity
            // object does.
            if (!_prefabs.TryGetValue(prefabResourcePath, out prefab) || null == prefab)
            {
                prefab = Resources.Load<GameObject>(prefabResourcePath);
                if (null == prefab)
                {
                    // Failed loads are not cached, so each later Spawn with this path tries again.
                    LogManager.LogError("无法加载模型", prefabResourcePath);
                    return null;
                }
                _prefabs[prefabResourcePath] = prefab;
            }
            // The instance gets the prefab's own name instead of Unity's clone name.
            return GameObjectHelper.Instantiate(prefab, parent, prefab.name);
        }

        public void Despawn(GameObject instance)
        {
            // The instance is destroyed at once, not kept for reuse; a null instance is ignored.
            GameObjectHelper.DestroyImmediate(instance);
        }
    }
}
