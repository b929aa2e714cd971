/*
 * Contract for per-module model singletons and helpers that start module roots. StartContext with
 * a parent registers the module's model in AllModelSingletons. That list, in registration order,
 * drives the login callbacks in HumanLogin and the per-frame TickModel. ViewContexts is a shared
 * map from view type to the context that binds it.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace com.bribevex.Context
{
    /// <summary>
    /// 模块的数据（单例），随游戏启动初始化并每帧Tick
    /// </summary>
    public interface IModelSingleton
    {
        void Init();
        void Clear();
        void OnLoadData();
        void OnHumanLoginBefore();
        void OnHumanLogin();
        void OnHumanLoginAfter();
        void AfterEnterHallScene();
        void Tick(float deltaTimeInSecond);
    }

    /// <summary>
    /// 处理消息的命令：消息内容注入为MessageContent
    /// </summary>
    public interface IMessageHandleCommand
    {
        object MessageContent { get; set; }
    }

    /// <summary>
    /// 命令的基类
    /// </summary>
    public abstract class CommandBase : Command
    {
    }

    /// <summary>
    /// 启动各模块的Context
    /// </summary>
    public static class ContextUtils
    {
        /// <summary>
        /// 已启动模块的Model
        /// </summary>
        public static readonly List<IModelSingleton> AllModelSingletons = new List<IModelSingleton>();

        /// <summary>
        /// 界面类型 → 绑定它的Context
        /// </summary>
        public static readonly Dictionary<Type, IContext> ViewContexts = new Dictionary<Type, IContext>();

        public static T StartContext<T>() where T : MonoBehaviour
        {
            var root = new GameObject(typeof(T).Name);
            // This root has no parent and is kept across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(root);
            return root.AddComponent<T>();
        }

        public static T StartContext<T>(Transform parent, IModelSingleton model) where T : MonoBehaviour
        {
            // A null model is skipped and the same model is never added twice, so it gets only one
            // set of login callbacks and one Tick per call.
            if (null != model && !AllModelSingletons.Contains(model))
            {
                AllModelSingletons.Add(model);
            }
            var root = new GameObject(typeof(T).Name);
            // worldPositionStays is false, so the new root takes its local transform under the
            // parent.
            root.transform.SetParent(parent, false);
            return root.AddComponent<T>();
        }

        /// <summary>
        /// 玩家登录：依次执行各模块Model的登录回调
        /// </summary>
        public static void HumanLogin()
        {
            foreach (var model in AllModelSingletons)
            {
                // Each model runs Before, Login and After in that order. If one step throws, that
                // model's remaining steps are skipped, the error is logged, and the next model
                // still runs.
                try
                {
                    model.OnHumanLoginBefore();
                    model.OnHumanLogin();
                    model.OnHumanLoginAfter();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }
        }

        public static void TickModel(float deltaTimeInSecond)
        {
            // No try/catch here: a model that throws stops the remaining models from ticking in
            // that call.
            foreach (var model in AllModelSingletons)
            {
                model.Tick(deltaTimeInSecond);
            }
        }
    }
}
