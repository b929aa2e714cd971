/*
 * Defines the per-frame tick signal, whose argument is the frame's seconds, and a view base class
 * that moves Strange context registration from Awake to Start. Actions queued with
 * AddRegisterBeforeStart run once in Start. IsStarted is then set, and base.Start registers the
 * view. FindContext looks up the context bound to the concrete view type in
 * ContextUtils.ViewContexts and falls back to the default search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 界面的帧更新信号：参数是这一帧的秒数
    /// </summary>
    public class TickSignal : Signal<float>
    {
    }

    /// <summary>
    /// 界面的基类：在Start里（第一次显示之后、第一次Update之前）注册到绑定它的Context，
    /// 这样[PostConstruct]里第一次InitAfterShow就能拿到Show保存的参数
    /// </summary>
    public class UIViewBase : View
    {
        /// <summary>
        /// Null while nothing is queued, and again after Start has run the queued actions.
        /// </summary>
        [NonSerialized] private List<Action> _registersBeforeStart;

        /// <summary>
        /// 已经注册到Context
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// 界面显示后、注册到Context前要做的事（子界面的OnRegister）
        /// </summary>
        public void AddRegisterBeforeStart(Action action)
        {
            if (null == _registersBeforeStart)
            {
                _registersBeforeStart = new List<Action>();
            }
            // Actions added after Start are stored but never run, because Unity calls Start only
            // once.
            _registersBeforeStart.Add(action);
        }

        /// <summary>
        /// 不在Awake注册：Show先显示界面再保存参数
        /// </summary>
        protected override void Awake()
        {
        }

        protected override void Start()
        {
            if (null != _registersBeforeStart)
            {
                // The list is detached before the loop runs. An action that queues another during
                // Start therefore adds to a fresh list that is never run.
                var registers = _registersBeforeStart;
                _registersBeforeStart = null;
                foreach (var register in registers)
                {
                    try
                    {
                        register();
                    }
                    catch (Exception e)
                    {
                        // A failing action is logged, and the remaining actions and the
                        // registration still go ahead.
                        LogManager.LogException(e);
                    }
                }
            }
            IsStarted = true;
            // Registration with the context happens in base.Start, after IsStarted is already
            // true.
            base.Start();
        }

        /// <summary>
        /// 注册到绑定这个界面类型的Context，没有绑定就按默认的查找
        /// </summary>
        protected override IContext FindContext()
        {
            IContext context;
            // A binding that maps the type to null also falls through to the default search.
            if (ContextUtils.ViewContexts.TryGetValue(GetType(), out context) && null != context)
            {
                return context;
            }
            return base.FindContext();
        }

        /// <summary>
        /// 在入口节点上跑协程：界面隐藏后协程也不会停
        /// </summary>
        public static Coroutine StaticStartCoroutine(IEnumerator routine)
        {
            return ContextEntranceUtils.StaticStartCoroutine(routine);
        }
    }
}
