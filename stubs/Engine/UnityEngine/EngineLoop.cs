// Stand-in for the Unity player's frame loop: the host calls RunFrame once per frame of 1/60 s.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class PendingDestroy
        {
            public Object Target;
            public double Time;
        }

        private static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();
        private static readonly List<AsyncOperation> s_PendingOperations = new List<AsyncOperation>();
        private static readonly List<Action> s_MainThreadQueue = new List<Action>();
        private static readonly object s_QueueLock = new object();
        private static int s_MainThreadId = Environment.CurrentManagedThreadId;
        private static bool s_InFrame;

        // Raised once a frame, after the MonoBehaviour Updates and coroutines, with the frame's (scaled) delta.
        public static event Action<float> Updating;

        // Raised by Reset, so that other stand-ins (DOTween...) clear their state.
        public static event Action Resetting;

        // How long RunFrame waits for HTTP requests in flight before it goes on without them (default 5 s),
        // so that an exchange with a local server completes in the next frame and runs are reproducible.
        public static TimeSpan WebRequestWait { get; set; } = TimeSpan.FromSeconds(5);

        internal static bool IsMainThread
        {
            get { return Environment.CurrentManagedThreadId == s_MainThreadId; }
        }

        public static void RunFrame()
        {
            if (s_InFrame)
            {
                throw new InvalidOperationException("EngineLoop.RunFrame called from inside a frame.");
            }
            s_InFrame = true;
            s_MainThreadId = Environment.CurrentManagedThreadId;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                UnityEngine.Networking.WebTransfer.WaitForInFlight(WebRequestWait);
                RunMainThreadQueue();
                PollOperations();

                // Start of the behaviours that are enabled and have not started (and of the ones those Starts create).
                for (int pass = 0; pass < 8; pass++)
                {
                    bool any = false;
                    foreach (MonoBehaviour mb in SceneRegistry.AllBehaviours())
                    {
                        if (!mb.m_Started && mb.m_EnableSent && !mb.m_Destroyed)
                        {
                            any = true;
                            Lifecycle.SendStart(mb);
                        }
                    }
                    if (!any)
                    {
                        break;
                    }
                }

                SendToAll(m => m.FixedUpdate);
                SendToAll(m => m.Update);
                Coroutines.Resume(false);
                Action<float> updating = Updating;
                if (updating != null)
                {
                    try
                    {
                        updating(Time.deltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                SendToAll(m => m.LateUpdate);
                Coroutines.Resume(true);
                RunDestroys();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        private static void SendToAll(Func<Lifecycle.Messages, System.Reflection.MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in SceneRegistry.AllBehaviours())
            {
                if (!mb.m_Started || !mb.m_EnableSent || mb.m_Destroyed)
                {
                    continue;
                }
                System.Reflection.MethodInfo method = pick(Lifecycle.For(mb.GetType()));
                if (method != null)
                {
                    Lifecycle.Send(mb, method);
                }
            }
        }

        // ---- destroys ----

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (target.m_DestroyScheduled && delay <= 0f)
            {
                foreach (PendingDestroy p in s_PendingDestroys)
                {
                    if (ReferenceEquals(p.Target, target))
                    {
                        p.Time = Math.Min(p.Time, Time.s_Time);
                    }
                }
                return;
            }
            target.m_DestroyScheduled = true;
            s_PendingDestroys.Add(new PendingDestroy { Target = target, Time = Time.s_Time + Math.Max(0f, delay) });
        }

        private static void RunDestroys()
        {
            foreach (PendingDestroy p in s_PendingDestroys.ToArray())
            {
                if (p.Time <= Time.s_Time + 1e-6)
                {
                    s_PendingDestroys.Remove(p);
                    Lifecycle.DestroyNow(p.Target);
                }
            }
        }

        // ---- asynchronous operations and work handed from other threads ----

        internal static void Track(AsyncOperation operation)
        {
            s_PendingOperations.Add(operation);
        }

        private static void PollOperations()
        {
            foreach (AsyncOperation op in s_PendingOperations.ToArray())
            {
                if (op.Poll())
                {
                    s_PendingOperations.Remove(op);
                    op.Complete();
                }
            }
        }

        // Runs the action on the main thread at the start of the next frame.
        internal static void Post(Action action)
        {
            lock (s_QueueLock)
            {
                s_MainThreadQueue.Add(action);
            }
        }

        private static void RunMainThreadQueue()
        {
            Action[] actions;
            lock (s_QueueLock)
            {
                actions = s_MainThreadQueue.ToArray();
                s_MainThreadQueue.Clear();
            }
            foreach (Action a in actions)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // ---- host helpers ----

        // The player's quit notice, sent to every active MonoBehaviour as Unity does.
        public static void SendApplicationQuit()
        {
            Lifecycle.SendApplicationMessage("OnApplicationQuit", false);
        }

        // For tests: destroys every object, stops coroutines, time back to 0, PlayerPrefs re-read on next access,
        // Application's log and quit handlers dropped, Input released; raises Resetting first.
        public static void Reset()
        {
            Action resetting = Resetting;
            if (resetting != null)
            {
                resetting();
            }
            Coroutines.Clear();
            foreach (GameObject go in SceneRegistry.AllGameObjects())
            {
                if (go && go.m_Transform.m_Parent == null)
                {
                    Lifecycle.DestroyNow(go);
                }
            }
            SceneRegistry.Clear();
            s_PendingDestroys.Clear();
            s_PendingOperations.Clear();
            lock (s_QueueLock)
            {
                s_MainThreadQueue.Clear();
            }
            Resources.ClearCache();
            PlayerPrefs.DropCache();
            Input.Reset();
            Time.Reset();
            Application.ResetState();
            s_InFrame = false;
            s_MainThreadId = Environment.CurrentManagedThreadId;
        }
    }
}
