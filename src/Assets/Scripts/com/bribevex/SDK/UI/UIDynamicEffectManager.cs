/*
 * Shows UI effect prefabs by name and removes them after a configured lifetime. Open looks the
 * name up in a config that is read lazily from a Resources JSON text asset, and returns a
 * controller bound to a parent. Play on that controller instantiates the prefab, registers it with
 * the manager and schedules its removal; Destroy unregisters and destroys it. Each controller
 * holds at most one instance, and playing it again first destroys the previous one.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 界面动态特效的名字（UIDynamicEffectConfig里的Name）
    /// </summary>
    public enum UIDynamicEffectName
    {
        QiPao,
        EliminateEffect,
        EliminateGlow,
        YunMove,
        Prompt,
    }

    /// <summary>
    /// 界面动态特效的配置：名字对应的预设与显示时长
    /// </summary>
    [Serializable]
    public class UIDynamicEffectConfig : JsonData
    {
        [Serializable]
        public class EffectData
        {
            public UIDynamicEffectName Name;
            public string PrefabPath;

            /// <summary>
            /// 显示多少秒后销毁，不大于0时一直显示
            /// </summary>
            public float LifeTime;
        }

        public List<EffectData> Effects = new List<EffectData>();

        public EffectData Find(UIDynamicEffectName name)
        {
            // Returns the first entry with this name, or null when none is configured.
            return Effects.Find(data => data.Name == name);
        }
    }

    /// <summary>
    /// 一个打开的动态特效
    /// </summary>
    public interface IUIDynamicEffectController
    {
        UIDynamicEffectName Name { get; }

        /// <summary>
        /// 特效还在显示
        /// </summary>
        bool Active { get; }

        GameObject GameObject { get; }

        /// <summary>
        /// 实例化特效并显示，onShow拿到特效的GameObject（失败时为null）
        /// </summary>
        void Play(Action<GameObject> onShow);
    }

    /// <summary>
    /// 界面动态特效管理：按配置实例化特效，到时销毁
    /// </summary>
    public class UIDynamicEffectManager
    {
        private class Controller : IUIDynamicEffectController
        {
            private readonly UIDynamicEffectManager _manager;
            private readonly UIDynamicEffectConfig.EffectData _data;
            private readonly Transform _parent;

            public Controller(UIDynamicEffectManager manager, UIDynamicEffectName name, UIDynamicEffectConfig.EffectData data, Transform parent)
            {
                _manager = manager;
                Name = name;
                _data = data;
                _parent = parent;
            }

            public UIDynamicEffectName Name { get; private set; }

            public bool Active
            {
                // True from a successful Play until Destroy clears GameObject.
                get { return null != GameObject; }
            }

            public GameObject GameObject { get; set; }

            public void Play(Action<GameObject> onShow)
            {
                if (null == _data || string.IsNullOrEmpty(_data.PrefabPath))
                {
                    LogManager.LogError("没有配置界面特效", Name);
                    // Every path through Play calls onShow once, passing null on failure.
                    Invoke(onShow, null);
                    return;
                }

                // 再次播放时先销毁上一次的特效
                _manager.Destroy(this);
                var loader = RInstancePrefabLoader.Load(_data.PrefabPath, true, _parent);
                GameObject = null == loader ? null : loader.InstanceAsset;
                if (null == GameObject)
                {
                    LogManager.LogError("无法加载界面特效", Name, _data.PrefabPath);
                    Invoke(onShow, null);
                    return;
                }
                GameObject.name = Name.ToString();
                GameObjectHelper.SetActiveSilent(GameObject, true);
                // The controller is registered only after a successful load, so failed plays leave
                // the manager's list unchanged.
                _manager._controllers.Add(this);
                Invoke(onShow, GameObject);

                if (_data.LifeTime > 0)
                {
                    ManagerMediator.TaskQueueManager.DelayAction(() => _manager.Destroy(this), _data.LifeTime);
                }
            }

            private static void Invoke(Action<GameObject> onShow, GameObject go)
            {
                if (null != onShow)
                {
                    onShow(go);
                }
            }
        }

        /// <summary>
        /// Holds controllers that have a live instance. Play adds to it and Destroy removes from
        /// it, and Remove does nothing for a controller not in the list.
        /// </summary>
        private readonly List<Controller> _controllers = new List<Controller>();
        private UIDynamicEffectConfig _config;

        private UIDynamicEffectConfig Config
        {
            get
            {
                if (null == _config)
                {
                    // The config is loaded once. After a missing asset or unparsable JSON, an
                    // empty config is cached, so every later Open finds no data and Play logs that
                    // the effect is not configured.
                    var asset = Resources.Load<TextAsset>(PathUtils.UIDynamicEffectConfigResourcePath);
                    _config = null == asset
                        ? null
                        : JsonUtil.ImportFromJsonContent(asset.text, typeof(UIDynamicEffectConfig)) as UIDynamicEffectConfig;
                    if (null == _config)
                    {
                        LogManager.LogError("找不到界面特效配置", PathUtils.UIDynamicEffectConfigResourcePath);
                        _config = new UIDynamicEffectConfig();
                    }
                }
                return _config;
            }
        }

        /// <summary>
        /// 准备一个特效，Play时显示在parent下（不给parent就显示在最上层的Canvas上）
        /// </summary>
        public IUIDynamicEffectController Open(UIDynamicEffectName name, Transform parent = null)
        {
            if (null == parent)
            {
                // Without a parent, the UITop canvas is used; if that canvas is missing, parent
                // stays null.
                var canvas = Singleton<UIModel>.Instance.GetCanvas(SortingLayerType.UITop);
                parent = null == canvas ? null : canvas.transform;
            }
            // Each Open returns a new controller, so separate opens of the same name can show
            // separate instances.
            return new Controller(this, name, Config.Find(name), parent);
        }

        /// <summary>
        /// 立即销毁特效
        /// </summary>
        public void Destroy(IUIDynamicEffectController controller)
        {
            var effect = controller as Controller;
            // Only this manager's own controllers are handled; any other implementation, or null,
            // is ignored.
            if (null == effect)
            {
                return;
            }
            _controllers.Remove(effect);
            if (null != effect.GameObject)
            {
                GameObjectHelper.Destroy(effect.GameObject);
                // Clearing the reference makes Active false and lets a later Play start fresh.
                effect.GameObject = null;
            }
        }
    }
}
