// Stand-in for UnityEngine's ParticleSystem: no particles are drawn; Play/Stop/Clear and isPlaying over the system's duration.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        // A blank system (no asset) lasts 0 s unless it loops.
        public float duration;
        public bool loop;

        private bool m_Playing;
        private double m_StartTime;

        public bool isPlaying
        {
            get { return m_Playing && (loop || Time.s_Time - m_StartTime < duration); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (!isPlaying)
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
            if (withChildren)
            {
                ForChildren(p => p.Stop(false));
            }
        }

        // Removes the particles alive; there are none to draw here.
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
