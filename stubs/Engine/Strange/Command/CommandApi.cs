// Stand-in for StrangeIoC's command API (strange.extensions.command.api): commands and the binder of signals to commands.
using System;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        void Execute();

        /// <summary>Keeps the command alive after Execute() until Release().</summary>
        void Retain();

        void Release();

        void Fail();

        void Cancel();

        bool retain { get; }

        bool cancelled { get; }
    }

    /// <summary>The commands that run, in order, each time the bound signal is dispatched.</summary>
    public interface ICommandBinding
    {
        ICommandBinding To<T>();

        ICommandBinding To(Type commandType);

        /// <summary>The binding is removed after its first dispatch.</summary>
        ICommandBinding Once();
    }

    public interface ICommandBinder
    {
        /// <summary>Binds a signal instance (a Type is resolved to its instance through the injection binder).</summary>
        ICommandBinding Bind(object signal);

        /// <summary>Binds the signal that the injection binder gives for TSignal (bound as a singleton if it is not bound yet).</summary>
        ICommandBinding Bind<TSignal>();

        void Unbind(object signal);
    }
}
