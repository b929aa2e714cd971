// Stand-in for StrangeIoC's ContextView (strange.extensions.context.impl): the MonoBehaviour at the root of a context's views.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour, IContextView
    {
        public IContext context { get; set; }

        /// <summary>Removes the context (its command bindings stop listening).</summary>
        protected virtual void OnDestroy()
        {
            if (context != null)
            {
                context.OnRemove();
            }
        }
    }
}
