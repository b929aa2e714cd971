// Stand-in for StrangeIoC's MVCSContext (strange.extensions.context.impl), signal-based, with the PascalCase binder properties of the game's copy.
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.impl
{
    /// <summary>
    /// A context with an injection binder (falling back to the cross-context one), a command binder that runs
    /// commands on signals, and a mediation binder that gives registered views their mediators.
    /// </summary>
    public class MVCSContext : Context
    {
        private readonly CrossContextInjectionBinder _injectionBinder;
        private readonly SignalCommandBinder _commandBinder;
        private readonly MediationBinder _mediationBinder;

        /// <summary>A context for <paramref name="view"/>; with <paramref name="autoStartup"/> it is started at once.</summary>
        public MVCSContext(MonoBehaviour view, bool autoStartup = true) : base(view)
        {
            _injectionBinder = new CrossContextInjectionBinder(CrossContextBinder);
            _commandBinder = new SignalCommandBinder(_injectionBinder);
            _mediationBinder = new MediationBinder(_injectionBinder);
            var holder = view as IContextView;
            if (holder != null)
            {
                holder.context = this;
            }
            if (autoStartup)
            {
                Start();
            }
        }

        public ICrossContextInjectionBinder InjectionBinder
        {
            get { return _injectionBinder; }
        }

        public ICommandBinder CommandBinder
        {
            get { return _commandBinder; }
        }

        public IMediationBinder MediationBinder
        {
            get { return _mediationBinder; }
        }

        /// <summary>Binds the context view and the context, runs MapBindings() and PostBindings(), then Launch().</summary>
        public override IContext Start()
        {
            _injectionBinder.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW);
            _injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
            MapBindings();
            PostBindings();
            // Launch() runs on every Start() here. StrangeIoC's Context launches only when
            // auto-startup is set.
            Launch();
            return this;
        }

        /// <summary>Does nothing by itself: a subclass starts its work here.</summary>
        public override void Launch()
        {
        }

        /// <summary>Where a subclass makes its injection, command and mediation bindings.</summary>
        protected virtual void MapBindings()
        {
        }

        /// <summary>
        /// This is empty here, while StrangeIoC's MVCSContext uses this step to mediate the views
        /// already awake under the context view.
        /// </summary>
        protected virtual void PostBindings()
        {
        }

        public override void AddView(object view)
        {
            var registrable = view as IView;
            if (registrable != null)
            {
                _mediationBinder.RegisterView(registrable);
            }
            else if (view != null)
            {
                _injectionBinder.Injector.Inject(view);
            }
        }

        public override void RemoveView(object view)
        {
            var registrable = view as IView;
            if (registrable != null)
            {
                _mediationBinder.UnregisterView(registrable);
            }
        }

        public override void OnRemove()
        {
            _commandBinder.UnbindAll();
            base.OnRemove();
        }
    }
}
