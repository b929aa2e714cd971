// Stand-in for UnityEngine's AsyncOperation: done when the frame loop finds its work finished, then raises completed.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;
        private Func<bool> m_Poll;
        private Action<AsyncOperation> m_Completed;

        public AsyncOperation()
        {
        }

        // Tracked by the frame loop: done at the start of the first frame where poll answers true.
        internal AsyncOperation(Func<bool> poll)
        {
            m_Poll = poll;
            EngineLoop.Track(this);
        }

        internal void StartTracking(Func<bool> poll)
        {
            m_Poll = poll;
            EngineLoop.Track(this);
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            // Progress jumps from 0 straight to 1 in this stub, with no values in between, unlike
            // Unity, which reports intermediate progress while the operation runs.
            get { return m_IsDone ? 1f : 0f; }
        }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone)
                {
                    value(this);
                }
                else
                {
                    m_Completed += value;
                }
            }
            remove
            {
                m_Completed -= value;
            }
        }

        internal bool Poll()
        {
            return m_Poll == null || m_Poll();
        }

        internal virtual void Complete()
        {
            m_IsDone = true;
            Action<AsyncOperation> completed = m_Completed;
            m_Completed = null;
            if (completed != null)
            {
                try
                {
                    completed(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
