// Stand-in for StrangeIoC's context API (strange.extensions.context.api): IContext, IContextView and the ContextKeys names.
namespace strange.extensions.context.api
{
    /// <summary>Names of the bindings that every context makes.</summary>
    public enum ContextKeys
    {
        /// <summary>The context itself (IContext).</summary>
        CONTEXT,

        /// <summary>The GameObject of the context view (GameObject).</summary>
        CONTEXT_VIEW,
    }

    public interface IContext
    {
        /// <summary>Makes the bindings (MapBindings, PostBindings), then Launch(); returns the context.</summary>
        IContext Start();

        void Launch();

        /// <summary>Registers a view: injects it and gives it its bound mediators.</summary>
        void AddView(object view);

        /// <summary>Unregisters a view: its mediators get OnRemove() and are destroyed.</summary>
        void RemoveView(object view);

        /// <summary>The GameObject of the context view.</summary>
        object GetContextView();

        /// <summary>The context is going away: its command bindings stop listening.</summary>
        void OnRemove();
    }

    /// <summary>The MonoBehaviour that holds a context; views under it register with that context.</summary>
    public interface IContextView
    {
        IContext context { get; set; }
    }
}
