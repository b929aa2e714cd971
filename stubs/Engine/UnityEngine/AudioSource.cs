// Stand-in for UnityEngine's AudioSource: no sound output; isPlaying holds while the clip's length runs (a blank clip lasts 0 s),
// or, looping, until the source is stopped.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        private float m_Volume = 1f;
        private bool m_Playing;
        private bool m_Paused;
        private double m_StartTime;
        private readonly List<double> m_OneShotEnds = new List<double>();

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        // Sound runs in real time, not in scaled game time.
        private static double Now
        {
            get { return Time.s_Realtime; }
        }

        private float Length
        {
            get { return clip == null ? 0f : clip.length; }
        }

        public bool isPlaying
        {
            get
            {
                m_OneShotEnds.RemoveAll(end => end <= Now);
                if (m_OneShotEnds.Count > 0)
                {
                    return true;
                }
                if (!m_Playing || m_Paused)
                {
                    return false;
                }
                // A looping source plays until it is stopped, whatever its clip's length.
                return loop || Now - m_StartTime < Length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Now;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnds.Clear();
        }

        public void Pause()
        {
            m_Paused = m_Playing;
        }

    }
}
