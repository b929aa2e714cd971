/*
 * A base class for the module contexts. Launch runs the normal MVCSContext launch, then gets the
 * start signal from the injection binder and dispatches it, which triggers the start command bound
 * in MapBindings. Subclasses override MapBindings and call the generic MapBindings and BindUIView
 * from it.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context
{
    /// <summary>
    /// 以信号驱动的Context：启动时派发TStartSignal，执行一次启动命令
    /// </summary>
    public class SignalMVCSContext<TStartSignal> : MVCSContext where TStartSignal : Signal, new()
    {
        public SignalMVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public override void Launch()
        {
            base.Launch();
            InjectionBinder.GetInstance<TStartSignal>().Dispatch();
        }

        /// <summary>
        /// 绑定信号管理器与Model为单例，启动信号绑定启动命令（只执行一次）
        /// </summary>
        protected void MapBindings<TSignalManager, TModel, TStartCommand>(TSignalManager signalManager, TModel model)
            where TStartCommand : Command
        {
            InjectionBinder.Bind<TSignalManager>().ToValue(signalManager);
            InjectionBinder.Bind<TModel>().ToValue(model);
            // Once() drops the binding after the command first runs, so dispatching the start
            // signal again does not run it a second time.
            CommandBinder.Bind<TStartSignal>().To<TStartCommand>().Once();
        }

        /// <summary>
        /// 绑定界面与它的Mediator，界面注册到绑定它的Context
        /// </summary>
        protected void BindUIView<TView, TMediator>()
        {
            MediationBinder.Bind<TView>().To<TMediator>();
            // The indexer overwrites, so if two contexts bind the same view type, the one bound
            // last is recorded.
            ContextUtils.ViewContexts[typeof(TView)] = this;
        }
    }
}
