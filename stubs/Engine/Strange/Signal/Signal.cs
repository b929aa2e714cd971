// Stand-in for StrangeIoC's signals (strange.extensions.signal.impl): Signal with 0 to 4 typed parameters.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    /// <summary>A signal with no parameter: typed listeners first, once-listeners next, then the command binder.</summary>
    public class Signal : BaseSignal
    {
        private Action _listener;
        private Action _onceListener;

        public void AddListener(Action callback)
        {
            _listener = AddUnique(_listener, callback);
        }

        public void AddOnce(Action callback)
        {
            _onceListener = AddUnique(_onceListener, callback);
        }

        public void RemoveListener(Action callback)
        {
            _listener = Remove(_listener, callback);
            _onceListener = Remove(_onceListener, callback);
        }

        public void RemoveAllListeners()
        {
            _listener = null;
            _onceListener = null;
        }

        public override List<Type> GetTypes()
        {
            return new List<Type>();
        }

        public void Dispatch()
        {
            Action listener = _listener;
            Action once = _onceListener;
            // This is cleared before any listener runs, so a once-listener added during this
            // dispatch waits for the next one. StrangeIoC clears it after calling, which drops
            // such a listener.
            _onceListener = null;
            if (listener != null)
            {
                // StrangeIoC invokes the whole listener delegate at once, so there a listener
                // removed mid-dispatch is still called.
                foreach (Delegate call in listener.GetInvocationList())
                {
                    // A listener removed by an earlier one during this dispatch is not called;
                    // one added during it is called from the next dispatch on.
                    if (IsListening(_listener, call))
                    {
                        ((Action)call)();
                    }
                }
            }
            if (once != null)
            {
                once();
            }
            DispatchToBase(new object[0]);
        }
    }

    /// <summary>A signal with 1 parameter: typed listeners first, once-listeners next, then the command binder.</summary>
    public class Signal<T> : BaseSignal
    {
        private Action<T> _listener;
        private Action<T> _onceListener;

        public void AddListener(Action<T> callback)
        {
            _listener = AddUnique(_listener, callback);
        }

        public void AddOnce(Action<T> callback)
        {
            _onceListener = AddUnique(_onceListener, callback);
        }

        public void RemoveListener(Action<T> callback)
        {
            _listener = Remove(_listener, callback);
            _onceListener = Remove(_onceListener, callback);
        }

        public void RemoveAllListeners()
        {
            _listener = null;
            _onceListener = null;
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T) };
        }

        public void Dispatch(T type1)
        {
            Action<T> listener = _listener;
            Action<T> once = _onceListener;
            _onceListener = null;
            if (listener != null)
            {
                foreach (Delegate call in listener.GetInvocationList())
                {
                    // A listener removed by an earlier one during this dispatch is not called;
                    // one added during it is called from the next dispatch on.
                    if (IsListening(_listener, call))
                    {
                        ((Action<T>)call)(type1);
                    }
                }
            }
            if (once != null)
            {
                once(type1);
            }
            DispatchToBase(new object[] { type1 });
        }
    }

    /// <summary>A signal with 2 parameters: typed listeners first, once-listeners next, then the command binder.</summary>
    public class Signal<T, U> : BaseSignal
    {
        private Action<T, U> _listener;
        private Action<T, U> _onceListener;

        public void AddListener(Action<T, U> callback)
        {
            _listener = AddUnique(_listener, callback);
        }

        public void AddOnce(Action<T, U> callback)
        {
            _onceListener = AddUnique(_onceListener, callback);
        }

        public void RemoveListener(Action<T, U> callback)
        {
            _listener = Remove(_listener, callback);
            _onceListener = Remove(_onceListener, callback);
        }

        public void RemoveAllListeners()
        {
            _listener = null;
            _onceListener = null;
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T), typeof(U) };
        }

        public void Dispatch(T type1, U type2)
        {
            Action<T, U> listener = _listener;
            Action<T, U> once = _onceListener;
            _onceListener = null;
            if (listener != null)
            {
                foreach (Delegate call in listener.GetInvocationList())
                {
                    // A listener removed by an earlier one during this dispatch is not called;
                    // one added during it is called from the next dispatch on.
                    if (IsListening(_listener, call))
                    {
                        ((Action<T, U>)call)(type1, type2);
                    }
                }
            }
            if (once != null)
            {
                once(type1, type2);
            }
            DispatchToBase(new object[] { type1, type2 });
        }
    }

    /// <summary>A signal with 3 parameters: typed listeners first, once-listeners next, then the command binder.</summary>
    public class Signal<T, U, V> : BaseSignal
    {
        private Action<T, U, V> _listener;
        private Action<T, U, V> _onceListener;

        public void AddListener(Action<T, U, V> callback)
        {
            _listener = AddUnique(_listener, callback);
        }

        public void AddOnce(Action<T, U, V> callback)
        {
            _onceListener = AddUnique(_onceListener, callback);
        }

        public void RemoveListener(Action<T, U, V> callback)
        {
            _listener = Remove(_listener, callback);
            _onceListener = Remove(_onceListener, callback);
        }

        public void RemoveAllListeners()
        {
            _listener = null;
            _onceListener = null;
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T), typeof(U), typeof(V) };
        }

        public void Dispatch(T type1, U type2, V type3)
        {
            Action<T, U, V> listener = _listener;
            Action<T, U, V> once = _onceListener;
            _onceListener = null;
            if (listener != null)
            {
                foreach (Delegate call in listener.GetInvocationList())
                {
                    // A listener removed by an earlier one during this dispatch is not called;
                    // one added during it is called from the next dispatch on.
                    if (IsListening(_listener, call))
                    {
                        ((Action<T, U, V>)call)(type1, type2, type3);
                    }
                }
            }
            if (once != null)
            {
                once(type1, type2, type3);
            }
            DispatchToBase(new object[] { type1, type2, type3 });
        }
    }

    /// <summary>A signal with 4 parameters: typed listeners first, once-listeners next, then the command binder.</summary>
    public class Signal<T, U, V, W> : BaseSignal
    {
        private Action<T, U, V, W> _listener;
        private Action<T, U, V, W> _onceListener;

        public void AddListener(Action<T, U, V, W> callback)
        {
            _listener = AddUnique(_listener, callback);
        }

        public void AddOnce(Action<T, U, V, W> callback)
        {
            _onceListener = AddUnique(_onceListener, callback);
        }

        public void RemoveListener(Action<T, U, V, W> callback)
        {
            _listener = Remove(_listener, callback);
            _onceListener = Remove(_onceListener, callback);
        }

        public void RemoveAllListeners()
        {
            _listener = null;
            _onceListener = null;
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T), typeof(U), typeof(V), typeof(W) };
        }

        public void Dispatch(T type1, U type2, V type3, W type4)
        {
            Action<T, U, V, W> listener = _listener;
            Action<T, U, V, W> once = _onceListener;
            _onceListener = null;
            if (listener != null)
            {
                foreach (Delegate call in listener.GetInvocationList())
                {
                    // A listener removed by an earlier one during this dispatch is not called;
                    // one added during it is called from the next dispatch on.
                    if (IsListening(_listener, call))
                    {
                        ((Action<T, U, V, W>)call)(type1, type2, type3, type4);
                    }
                }
            }
            if (once != null)
            {
                once(type1, type2, type3, type4);
            }
            DispatchToBase(new object[] { type1, type2, type3, type4 });
        }
    }
}
