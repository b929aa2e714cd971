// Stand-in for StrangeIoC's SignalCommandBinder (strange.extensions.command.impl): runs bound commands on each dispatch of a signal.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.api;

namespace strange.extensions.command.impl
{
    public class SignalCommandBinder : ICommandBinder
    {
        private readonly CrossContextInjectionBinder _injectionBinder;
        private readonly Dictionary<IBaseSignal, CommandBinding> _bindings = new Dictionary<IBaseSignal, CommandBinding>();
        // Commands that called Retain() and have not released yet.
        private readonly HashSet<Command> _retained = new HashSet<Command>();

        public SignalCommandBinder(CrossContextInjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public ICommandBinding Bind(object signal)
        {
            IBaseSignal baseSignal = ToSignal(signal);
            CommandBinding binding;
            if (!_bindings.TryGetValue(baseSignal, out binding))
            {
                binding = new CommandBinding(baseSignal);
                _bindings.Add(baseSignal, binding);
                baseSignal.BaseListener += OnDispatched;
            }
            return binding;
        }

        public ICommandBinding Bind<TSignal>()
        {
            if (_injectionBinder.GetBinding<TSignal>() == null)
            {
                _injectionBinder.Bind<TSignal>().ToSingleton();
            }
            return Bind(_injectionBinder.GetInstance<TSignal>());
        }

        public void Unbind(object signal)
        {
            IBaseSignal baseSignal = ToSignal(signal);
            if (_bindings.Remove(baseSignal))
            {
                baseSignal.BaseListener -= OnDispatched;
            }
        }

        /// <summary>Drops every binding (the context is going away).</summary>
        internal void UnbindAll()
        {
            foreach (IBaseSignal signal in new List<IBaseSignal>(_bindings.Keys))
            {
                Unbind(signal);
            }
            _retained.Clear();
        }

        internal void Keep(Command command)
        {
            _retained.Add(command);
        }

        internal void Drop(Command command)
        {
            _retained.Remove(command);
        }

        private IBaseSignal ToSignal(object signal)
        {
            var type = signal as Type;
            if (type != null)
            {
                signal = _injectionBinder.GetInstance(type);
            }
            var baseSignal = signal as IBaseSignal;
            if (baseSignal == null)
            {
                throw new ArgumentException("CommandBinder binds signals; got " + (signal == null ? "null" : signal.GetType().FullName) + ".");
            }
            return baseSignal;
        }

        private void OnDispatched(IBaseSignal signal, object[] values)
        {
            CommandBinding binding;
            if (!_bindings.TryGetValue(signal, out binding))
            {
                return;
            }
            if (binding.IsOnce)
            {
                Unbind(signal);
            }
            foreach (Type commandType in binding.CommandTypes.ToArray())
            {
                Run(commandType, signal, values);
            }
        }

        private void Run(Type commandType, IBaseSignal signal, object[] values)
        {
            // The signal's values, bound by the signal's parameter types, over the context's bindings.
            var valueBinder = new InjectionBinder(_injectionBinder);
            List<Type> types = signal.GetTypes();
            var boundTypes = new HashSet<Type>();
            for (int i = 0; i < types.Count && i < values.Length; i++)
            {
                if (!boundTypes.Add(types[i]))
                {
                    throw new InjectionException(signal.GetType().FullName + " carries two values of type " + types[i].FullName +
                        ": a command cannot tell them apart by type.");
                }
                ((InjectionBinding)valueBinder.Bind(types[i]).ToValue(values[i])).InjectsValue = false;
            }

            var command = (Command)InjectionInfo.Create(commandType);
            command.InjectionBinder = _injectionBinder;
            command.CommandBinder = this;
            command.Owner = this;
            valueBinder.Injector.Inject(command);
            command.Execute();
        }
    }

    public class CommandBinding : ICommandBinding
    {
        internal CommandBinding(IBaseSignal signal)
        {
            Signal = signal;
            CommandTypes = new List<Type>();
        }

        public IBaseSignal Signal { get; private set; }

        internal List<Type> CommandTypes { get; private set; }

        internal bool IsOnce { get; private set; }

        public ICommandBinding To<T>()
        {
            return To(typeof(T));
        }

        public ICommandBinding To(Type commandType)
        {
            if (!typeof(Command).IsAssignableFrom(commandType) || commandType.IsAbstract)
            {
                throw new ArgumentException(commandType.FullName + " is not a concrete Command.");
            }
            CommandTypes.Add(commandType);
            return this;
        }

        public ICommandBinding Once()
        {
            IsOnce = true;
            return this;
        }
    }
}
