// Stand-in for StrangeIoC's View (strange.extensions.mediation.impl): a MonoBehaviour that registers with its context in Awake/Start.
using System;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class View : MonoBehaviour, IView
    {
        // Not copied to an Instantiate'd copy (Unity does not serialize them): the copy registers for itself.
        [NonSerialized] private bool _requiresContext = true;
        [NonSerialized] private bool _registeredWithContext;
        [NonSerialized] private bool _autoRegisterWithContext = true;
        [NonSerialized] private IContext _registeredContext;

        public bool requiresContext
        {
            get { return _requiresContext; }
            set { _requiresContext = value; }
        }

        public bool registeredWithContext
        {
            get { return _registeredWithContext; }
            set { _registeredWithContext = value; }
        }

        public virtual bool autoRegisterWithContext
        {
            get { return _autoRegisterWithContext; }
            set { _autoRegisterWithContext = value; }
        }

        /// <summary>True while FindContext() runs from Start(), the view's last chance to find a context.</summary>
        protected bool IsFinalTry { get; private set; }

        protected virtual void Awake()
        {
            if (autoRegisterWithContext && !registeredWithContext)
            {
                RegisterWithContext(false);
            }
        }

        protected virtual void Start()
        {
            if (autoRegisterWithContext && !registeredWithContext)
            {
                RegisterWithContext(true);
            }
        }

        /// <summary>Removes the view from its context: its mediators get OnRemove() and are destroyed.</summary>
        protected virtual void OnDestroy()
        {
            // This removes the view from the context it registered with. StrangeIoC instead
            // searches up the parents again when the view is destroyed.
            IContext context = _registeredContext;
            _registeredContext = null;
            if (context != null && registeredWithContext)
            {
                context.RemoveView(this);
            }
        }

        /// <summary>
        /// The context to register with: the nearest IContextView (this object or up its parents) that holds a
        /// context; on the final try (Start), Context.firstContext if there is none.
        /// </summary>
        protected virtual IContext FindContext()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var holder = t.GetComponent<IContextView>();
                if (holder != null && holder.context != null)
                {
                    return holder.context;
                }
            }
            return IsFinalTry ? Context.firstContext : null;
        }

        private void RegisterWithContext(bool finalTry)
        {
            IContext context;
            IsFinalTry = finalTry;
            try
            {
                context = FindContext();
            }
            finally
            {
                IsFinalTry = false;
            }
            if (context == null)
            {
                if (finalTry && requiresContext)
                {
                    throw new MediationException("View " + GetType().FullName + " on '" + name +
                        "' found no context to register with.");
                }
                return;
            }
            _registeredContext = context;
            context.AddView(this);
        }
    }

    public class MediationException : Exception
    {
        public MediationException(string message) : base(message)
        {
        }
    }
}
