// Stand-in for UnityEngine's Animation: no curves are sampled; playing a clip lasts the clip's length (a clip with no asset ends at once).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;

        private readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        private string m_Playing;
        private double m_EndTime;

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips[newName] = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip found;
            if (m_Clips.TryGetValue(name, out found))
            {
                return found;
            }
            return clip != null && clip.name == name ? clip : null;
        }

        public bool Play()
        {
            return Play(clip != null ? clip.name : string.Empty);
        }

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            m_Playing = animation;
            m_EndTime = Time.s_Time + (c == null ? 0f : c.length);
            return true;
        }

        public void Stop()
        {
            m_Playing = null;
        }

        public void Stop(string name)
        {
            if (m_Playing == name)
            {
                m_Playing = null;
            }
        }

        public bool isPlaying
        {
            get { return m_Playing != null && Time.s_Time < m_EndTime; }
        }

        public bool IsPlaying(string name)
        {
            return m_Playing == name && isPlaying;
        }
    }
}
