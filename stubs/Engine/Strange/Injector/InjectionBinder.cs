// Stand-in for StrangeIoC's injection binders (strange.extensions.injector.impl): a context's bindings, falling back to the cross-context ones.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinder : IInjectionBinder
    {
        // In binding order: a later binding of the same key and name shadows an earlier one.
        private readonly List<InjectionBinding> _bindings = new List<InjectionBinding>();
        private readonly Injector _injector;

        public InjectionBinder() : this(null)
        {
        }

        /// <summary>A binder that asks <paramref name="fallback"/> for what it does not bind itself.</summary>
        public InjectionBinder(InjectionBinder fallback)
        {
            Fallback = fallback;
            _injector = new Injector(this);
        }

        public IInjector Injector
        {
            get { return _injector; }
        }

        internal InjectionBinder Fallback { get; set; }

        /// <summary>Where CrossContext() moves a binding of this binder; null keeps it here.</summary>
        internal virtual InjectionBinder CrossContextTarget
        {
            get { return null; }
        }

        public IInjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public IInjectionBinding Bind(Type key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            var binding = new InjectionBinding(this, key);
            _bindings.Add(binding);
            return binding;
        }

        public IInjectionBinding GetBinding<T>()
        {
            return FindBinding(typeof(T), null);
        }

        public IInjectionBinding GetBinding<T>(object name)
        {
            return FindBinding(typeof(T), name);
        }

        public IInjectionBinding GetBinding(Type key, object name = null)
        {
            return FindBinding(key, name);
        }

        public void Unbind<T>()
        {
            Unbind(typeof(T), null);
        }

        public void Unbind<T>(object name)
        {
            Unbind(typeof(T), name);
        }

        /// <summary>Removes this binder's bindings of the key and name, or, if it has none, the cross-context ones.</summary>
        public void Unbind(Type key, object name = null)
        {
            int removed = _bindings.RemoveAll(b => b.Matches(key, name));
            if (removed == 0 && CrossContextTarget != null)
            {
                CrossContextTarget.Unbind(key, name);
            }
        }

        public T GetInstance<T>()
        {
            return (T)Resolve(typeof(T), null, null, null);
        }

        public T GetInstance<T>(object name)
        {
            return (T)Resolve(typeof(T), name, null, null);
        }

        public object GetInstance(Type key)
        {
            return Resolve(key, null, null, null);
        }

        public object GetInstance(Type key, object name)
        {
            return Resolve(key, name, null, null);
        }

        internal InjectionBinding FindBinding(Type key, object name)
        {
            for (int i = _bindings.Count - 1; i >= 0; i--)
            {
                if (_bindings[i].Matches(key, name))
                {
                    return _bindings[i];
                }
            }
            return Fallback != null ? Fallback.FindBinding(key, name) : null;
        }

        /// <summary>The object that a request (or an [Inject] member of <paramref name="target"/>) for the key and name gets.</summary>
        internal object Resolve(Type key, object name, object target, string member)
        {
            InjectionBinding binding = FindBinding(key, name);
            if (binding == null)
            {
                string what = key.FullName + (name != null ? " named " + name : string.Empty);
                string forWhom = target != null ? ", needed by " + target.GetType().FullName + "." + member : string.Empty;
                throw new InjectionException("InjectionBinder has no binding for " + what + forWhom +
                    ". Bind it in the context (Bind<T>().To...) before it is requested.");
            }
            return binding.GetInstance(target, member);
        }

        internal void MoveToCrossContext(InjectionBinding binding)
        {
            InjectionBinder target = CrossContextTarget;
            if (target == null || target == this)
            {
                return;
            }
            _bindings.Remove(binding);
            target._bindings.Add(binding);
            binding.Owner = target;
        }
    }

    /// <summary>A context's binder: its own bindings first, then the cross-context binder shared by every context.</summary>
    public class CrossContextInjectionBinder : InjectionBinder, ICrossContextInjectionBinder
    {
        public CrossContextInjectionBinder(InjectionBinder crossContextBinder) : base(crossContextBinder)
        {
        }

        public IInjectionBinder CrossContextBinder
        {
            get { return Fallback; }
        }

        internal override InjectionBinder CrossContextTarget
        {
            get { return Fallback; }
        }
    }
}
