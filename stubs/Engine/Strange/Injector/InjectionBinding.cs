// Stand-in for StrangeIoC's injection binding (strange.extensions.injector.impl): To / ToValue / ToSingleton / ToName / CrossContext.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    /// <summary>
    /// Gives the object for one key and name, first matching a bound value, then a singleton, then
    /// a new instance of the To type or else of the key, and injects it with the owner's injector;
    /// a value is injected on its first request only, and a singleton is created and injected on
    /// its first request only.
    /// </summary>
    public class InjectionBinding : IInjectionBinding
    {
        private Type _concreteType;
        private bool _hasValue;
        private object _value;
        private bool _valueInjected;
        private bool _isSingleton;
        private object _singleton;

        internal InjectionBinding(InjectionBinder owner, Type key)
        {
            Owner = owner;
            Key = key;
            InjectsValue = true;
        }

        public Type Key { get; private set; }

        public object Name { get; private set; }

        internal InjectionBinder Owner { get; set; }

        /// <summary>False for values that are already complete (a signal's dispatched values, a registered view).</summary>
        internal bool InjectsValue { get; set; }

        public IInjectionBinding To<T>()
        {
            return To(typeof(T));
        }

        public IInjectionBinding To(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (!Key.IsAssignableFrom(type))
            {
                throw new InjectionException("Cannot bind " + Key.FullName + " to " + type.FullName + ": it is not a " + Key.Name + ".");
            }
            _concreteType = type;
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            if (value != null && !Key.IsInstanceOfType(value))
            {
                throw new InjectionException("Cannot bind " + Key.FullName + " to a value of type " + value.GetType().FullName + ".");
            }
            _hasValue = true;
            _value = value;
            _valueInjected = false;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            _isSingleton = true;
            return this;
        }

        public IInjectionBinding ToName(object name)
        {
            Name = name;
            return this;
        }

        public IInjectionBinding CrossContext()
        {
            Owner.MoveToCrossContext(this);
            return this;
        }

        internal bool Matches(Type key, object name)
        {
            return Key == key && EqualityComparer<object>.Default.Equals(Name, name);
        }

        internal object GetInstance(object target, string member)
        {
            if (_hasValue)
            {
                if (!_valueInjected)
                {
                    _valueInjected = true;
                    if (InjectsValue && _value != null)
                    {
                        Owner.Injector.Inject(_value);
                    }
                }
                return _value;
            }
            if (_isSingleton)
            {
                if (_singleton == null)
                {
                    _singleton = Create(target, member, true);
                }
                return _singleton;
            }
            return Create(target, member, false);
        }

        private object Create(object target, string member, bool isSingleton)
        {
            Type type = _concreteType ?? Key;
            if (type.IsAbstract || type.IsInterface)
            {
                string forWhom = target != null ? " (needed by " + target.GetType().FullName + "." + member + ")" : string.Empty;
                throw new InjectionException("Cannot create " + type.FullName + forWhom +
                    ": it is abstract or an interface; bind it To<a concrete type>() or ToValue(...).");
            }
            if (typeof(UnityEngine.Component).IsAssignableFrom(type))
            {
                throw new InjectionException("Cannot create the component " + type.FullName +
                    " with new: bind it ToValue(...) of an existing one.");
            }
            object instance = InjectionInfo.Create(type);
            if (isSingleton)
            {
                // Stored before injecting, so that a dependency that asks back for it gets this one.
                _singleton = instance;
            }
            Owner.Injector.Inject(instance);
            return instance;
        }
    }
}
