// Stand-in for StrangeIoC's MediationBinder (strange.extensions.mediation.impl): injects registered views and gives them their mediators.
using System;
using System.Collections.Generic;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    /// <summary>
    /// Keeps, per view type, the mediator types to add. RegisterView injects a view once, adds each
    /// bound mediator to the view's GameObject, injects it through a child binder that also
    /// resolves the view by its type and base types, and records it. UnregisterView calls OnRemove
    /// on those mediators and destroys them.
    /// </summary>
    public class MediationBinder : IMediationBinder
    {
        private readonly InjectionBinder _injectionBinder;
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
        private readonly Dictionary<IView, List<IMediator>> _mediators = new Dictionary<IView, List<IMediator>>();

        public MediationBinder(InjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public IMediationBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public IMediationBinding Bind(Type viewType)
        {
            MediationBinding binding;
            if (!_bindings.TryGetValue(viewType, out binding))
            {
                binding = new MediationBinding();
                _bindings.Add(viewType, binding);
            }
            return binding;
        }

        /// <summary>
        /// Injects the view (its [PostConstruct] runs), then for each mediator bound to the view's type: adds it to the
        /// view's GameObject, injects it with the context's bindings plus the view (by its type and base types), then
        /// PreRegister() and OnRegister().
        /// </summary>
        internal void RegisterView(IView view)
        {
            if (view.registeredWithContext)
            {
                return;
            }
            view.registeredWithContext = true;
            _injectionBinder.Injector.Inject(view);

            MediationBinding binding;
            var behaviour = view as MonoBehaviour;
            if (behaviour == null || !_bindings.TryGetValue(view.GetType(), out binding))
            {
                return;
            }
            var mediators = new List<IMediator>();
            _mediators[view] = mediators;
            foreach (Type mediatorType in binding.MediatorTypes.ToArray())
            {
                var mediator = behaviour.gameObject.AddComponent(mediatorType) as IMediator;
                if (mediator == null)
                {
                    throw new MediationException("Could not add the mediator " + mediatorType.FullName + " to " + behaviour.name + ".");
                }
                var viewBinder = new InjectionBinder(_injectionBinder);
                for (Type type = view.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    ((InjectionBinding)viewBinder.Bind(type).ToValue(view)).InjectsValue = false;
                }
                viewBinder.Injector.Inject(mediator);
                mediators.Add(mediator);
                mediator.PreRegister();
                mediator.OnRegister();
            }
        }

        /// <summary>The view's mediators get OnRemove() and are destroyed.</summary>
        internal void UnregisterView(IView view)
        {
            List<IMediator> mediators;
            if (!_mediators.TryGetValue(view, out mediators))
            {
                return;
            }
            _mediators.Remove(view);
            foreach (IMediator mediator in mediators)
            {
                mediator.OnRemove();
                var component = mediator as UnityEngine.Object;
                if (component)
                {
                    UnityEngine.Object.Destroy(component);
                }
            }
        }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> MediatorTypes = new List<Type>();

        public IMediationBinding To<T>()
        {
            return To(typeof(T));
        }

        public IMediationBinding To(Type mediatorType)
        {
            if (!typeof(IMediator).IsAssignableFrom(mediatorType) || !typeof(Component).IsAssignableFrom(mediatorType) || mediatorType.IsAbstract)
            {
                throw new ArgumentException(mediatorType.FullName + " is not a concrete Mediator component.");
            }
            if (!MediatorTypes.Contains(mediatorType))
            {
                MediatorTypes.Add(mediatorType);
            }
            return this;
        }
    }
}
