// Stand-in for UnityEngine's ParticleSystem: no particles are drawn; Play/Stop/Pause/Clear and isPlaying over the system's duration.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        // A blank system (no asset) lasts 0 s unless it loops.
        public float duration;
        public bool loop;

        private bool m_Playing;
        private bool m_Paused;
        private double m_StartTime;
        private double m_PausedElapsed;

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && (loop || Time.s_Time - m_StartTime < duration); }
        }

        public bool isPaused
        {
            get { return m_Playing && m_Paused; }
        }

        public bool isStopped
        {
            get { return !isPlaying && !isPaused; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (m_Paused)
            {
                m_StartTime = Time.s_Time - m_PausedElapsed;
                m_Paused = false;
            }
            else if (!isPlaying)
            {
                m_StartTime = Time.s_Time;
            }
            m_Playing = true;
            if (withChildren)
            {
                ForChildren(p => p.Play(false));
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            m_Paused = false;
            if (withChildren)
            {
                ForChildren(p => p.Stop(false));
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            if (isPlaying)
            {
                m_PausedElapsed = Time.s_Time - m_StartTime;
                m_Paused = true;
            }
            if (withChildren)
            {
                ForChildren(p => p.Pause(false));
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            if (withChildren)
            {
                ForChildren(p => p.Clear(false));
            }
        }

        private void ForChildren(System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
            {
                if (p != this)
                {
                    action(p);
                }
            }
        }
    }
}
