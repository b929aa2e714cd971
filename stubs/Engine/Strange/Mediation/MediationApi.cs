// Stand-in for StrangeIoC's mediation API (strange.extensions.mediation.api): views, mediators and the binder between them.
using System;

namespace strange.extensions.mediation.api
{
    public interface IView
    {
        /// <summary>A view that finds no context on its final try (Start) raises an error.</summary>
        bool requiresContext { get; set; }

        bool registeredWithContext { get; set; }

        /// <summary>The view registers itself with its context in Awake/Start.</summary>
        bool autoRegisterWithContext { get; }
    }

    public interface IMediator
    {
        /// <summary>Called after injection, before OnRegister().</summary>
        void PreRegister();

        void OnRegister();

        void OnRemove();
    }

    /// <summary>The mediators that a registered view of the bound type gets, in order.</summary>
    public interface IMediationBinding
    {
        IMediationBinding To<T>();

        IMediationBinding To(Type mediatorType);
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();

        IMediationBinding Bind(Type viewType);
    }
}
