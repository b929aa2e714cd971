// Stand-in for StrangeIoC's Context base (strange.extensions.context.impl): the first context, the context view and the cross-context binder.
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.injector.impl;
using UnityEngine;

namespace strange.extensions.context.impl
{
    public class Context : IContext
    {
        /// <summary>The first context created (while its context view lives); it owns the cross-context binder.</summary>
        public static IContext firstContext;

        // Live contexts, so that a reset of the engine can drop them all.
        private static readonly List<Context> s_Contexts = new List<Context>();

        static Context()
        {
            EngineLoop.Resetting += RemoveAll;
        }

        protected Context(MonoBehaviour view)
        {
            contextView = view != null ? view.gameObject : null;
            var first = firstContext as Context;
            if (first == null || first.contextView == null)
            {
                firstContext = this;
                CrossContextBinder = new InjectionBinder();
            }
            else
            {
                CrossContextBinder = first.CrossContextBinder;
            }
            s_Contexts.Add(this);
        }

        /// <summary>The GameObject of the context view.</summary>
        public GameObject contextView { get; private set; }

        /// <summary>The binder shared by every context, where CrossContext() bindings live.</summary>
        internal InjectionBinder CrossContextBinder { get; private set; }

        public virtual IContext Start()
        {
            Launch();
            return this;
        }

        public virtual void Launch()
        {
        }

        public virtual void AddView(object view)
        {
        }

        public virtual void RemoveView(object view)
        {
        }

        public virtual object GetContextView()
        {
            return contextView;
        }

        public virtual void OnRemove()
        {
            s_Contexts.Remove(this);
            if (firstContext == this)
            {
                firstContext = null;
            }
        }

        private static void RemoveAll()
        {
            foreach (Context context in s_Contexts.ToArray())
            {
                context.OnRemove();
            }
            firstContext = null;
        }
    }
}
