// Stand-in for StrangeIoC's injection API (strange.extensions.injector.api): binders, bindings and the injector.
using System;

namespace strange.extensions.injector.api
{
    /// <summary>One binding: a key type (+ optional name) mapped to a value, a singleton or a new instance per request.</summary>
    public interface IInjectionBinding
    {
        Type Key { get; }

        object Name { get; }

        /// <summary>Requests create (or, if singleton, share) an instance of T instead of the key type.</summary>
        IInjectionBinding To<T>();

        /// <summary>
        /// StrangeIoC's binding also has ToInject(false) to leave a value uninjected; here only the
        /// internal InjectsValue does that.
        /// </summary>
        IInjectionBinding To(Type type);

        /// <summary>Requests get this very object (it is injected once, on its first request).</summary>
        IInjectionBinding ToValue(object value);

        /// <summary>One instance, created and injected on the first request.</summary>
        IInjectionBinding ToSingleton();

        /// <summary>Keys the binding by this name too: only [Inject(name)] members get it.</summary>
        IInjectionBinding ToName(object name);

        /// <summary>Moves the binding to the cross-context binder that every context falls back to.</summary>
        IInjectionBinding CrossContext();
    }

    /// <summary>Fills an existing object's [Inject] members, then calls its [PostConstruct] methods.</summary>
    public interface IInjector
    {
        object Inject(object target);
    }

    public interface IInjectionBinder
    {
        IInjector Injector { get; }

        /// <summary>A new binding for T (replaces any binding of T with the same name once named).</summary>
        IInjectionBinding Bind<T>();

        IInjectionBinding Bind(Type key);

        /// <summary>The binding that a request for T would use (this binder, then the cross-context one), or null.</summary>
        IInjectionBinding GetBinding<T>();

        IInjectionBinding GetBinding<T>(object name);

        IInjectionBinding GetBinding(Type key, object name = null);

        void Unbind<T>();

        void Unbind<T>(object name);

        void Unbind(Type key, object name = null);

        T GetInstance<T>();

        T GetInstance<T>(object name);

        object GetInstance(Type key);

        object GetInstance(Type key, object name);
    }

    /// <summary>A context's binder: its own bindings, falling back to the shared cross-context binder.</summary>
    public interface ICrossContextInjectionBinder : IInjectionBinder
    {
        IInjectionBinder CrossContextBinder { get; }
    }
}
