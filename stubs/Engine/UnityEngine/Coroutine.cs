// Stand-in for UnityEngine's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitUntil, WaitWhile, WaitForEndOfFrame, CustomYieldInstruction...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal double m_ResumeTime;
        internal int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal void Finish()
        {
            m_Done = true;
            m_Stack.Clear();
            m_Waiting = null;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return m_Predicate(); }
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly double m_Until;

        public WaitForSecondsRealtime(float time)
        {
            m_Until = Time.s_Realtime + time;
        }

        public override bool keepWaiting
        {
            get { return Time.s_Realtime + 1e-6 < m_Until; }
        }
    }

    // The scheduler: runs each coroutine up to its next yield and resumes it when what it waits for is done.
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();
        private static readonly object s_NextFrame = new object();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            s_Running.Add(c);
            Step(c);
            return c;
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Owner == owner && c.m_Routine == routine)
                {
                    c.Finish();
                }
            }
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner))
                {
                    c.Finish();
                }
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        public static void Clear()
        {
            foreach (Coroutine c in s_Running)
            {
                c.Finish();
            }
            s_Running.Clear();
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        private static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    c.Finish();
                    break;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    c.Finish();
                    break;
                }
                if (c.m_Done)
                {
                    break;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object yielded = top is CustomYieldInstruction ? s_NextFrame : top.Current;
                c.m_YieldFrame = Time.frameCount;
                if (yielded is IEnumerator nested)
                {
                    // A nested routine (or a CustomYieldInstruction) runs at once, inside this coroutine.
                    c.m_Stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds wait)
                {
                    c.m_ResumeTime = Time.s_Time + wait.m_Seconds;
                }
                c.m_Waiting = yielded ?? s_NextFrame;
                break;
            }
            if (c.m_Done)
            {
                s_Running.Remove(c);
            }
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.m_Waiting;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (w is Coroutine other)
            {
                return other.m_Done;
            }
            if (w is AsyncOperation op)
            {
                return op.isDone && c.m_YieldFrame < Time.frameCount;
            }
            if (c.m_YieldFrame >= Time.frameCount)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.s_Time + 1e-6 >= c.m_ResumeTime;
            }
            // Any other yielded value resumes on the next frame, WaitForFixedUpdate included,
            // which Unity instead resumes after the next physics step.
            return true;
        }

        // One pass over the coroutines started before it (in start order).
        public static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                MonoBehaviour owner = c.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
                {
                    c.Finish();
                    s_Running.Remove(c);
                    continue;
                }
                if (Ready(c, endOfFrame))
                {
                    c.m_Waiting = null;
                    Step(c);
                }
            }
        }
    }
}
