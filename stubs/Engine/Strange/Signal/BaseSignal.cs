// Stand-in for StrangeIoC's signal base (strange.extensions.signal): every dispatch is also reported, with its values, to the command binder.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.api
{
    /// <summary>What the command binder sees of any signal: its parameter types and every dispatch with its values.</summary>
    public interface IBaseSignal
    {
        /// <summary>Raised after the typed listeners on each dispatch, with the dispatched values in parameter order.</summary>
        event Action<IBaseSignal, object[]> BaseListener;

        /// <summary>The signal's parameter types, in order.</summary>
        List<Type> GetTypes();
    }
}

namespace strange.extensions.signal.impl
{
    using strange.extensions.signal.api;

    /// <summary>
    /// This class only dispatches through the typed Dispatch methods. StrangeIoC's BaseSignal also
    /// has Dispatch(object[]) and AddListener, AddOnce and RemoveListener for base listeners.
    /// </summary>
    public class BaseSignal : IBaseSignal
    {
        public event Action<IBaseSignal, object[]> BaseListener;

        public virtual List<Type> GetTypes()
        {
            return new List<Type>();
        }

        protected void DispatchToBase(object[] args)
        {
            Action<IBaseSignal, object[]> listeners = BaseListener;
            if (listeners != null)
            {
                listeners(this, args);
            }
        }

        /// <summary>Adds a callback to a multicast delegate unless it is already there (a listener is called once per dispatch).</summary>
        protected static TDelegate AddUnique<TDelegate>(TDelegate current, TDelegate callback) where TDelegate : Delegate
        {
            if (callback == null)
            {
                return current;
            }
            if (current != null)
            {
                foreach (Delegate existing in current.GetInvocationList())
                {
                    if (existing.Equals(callback))
                    {
                        return current;
                    }
                }
            }
            return (TDelegate)Delegate.Combine(current, callback);
        }

        protected static bool IsListening(Delegate current, Delegate callback)
        {
            if (current == null)
            {
                return false;
            }
            foreach (Delegate existing in current.GetInvocationList())
            {
                if (existing.Equals(callback))
                {
                    return true;
                }
            }
            return false;
        }

        protected static TDelegate Remove<TDelegate>(TDelegate current, TDelegate callback) where TDelegate : Delegate
        {
            if (current == null || callback == null)
            {
                return current;
            }
            return (TDelegate)Delegate.Remove(current, callback);
        }
    }
}
