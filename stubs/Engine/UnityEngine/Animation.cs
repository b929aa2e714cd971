// Stand-in for UnityEngine's Animation: no curves are sampled; playing a clip lasts the clip's length (a clip with no asset ends at once).
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;

        private string m_Playing;
        private double m_EndTime;

        public bool Play()
        {
            return Play(clip != null ? clip.name : string.Empty);
        }

        public bool Play(string animation)
        {
            float length = clip != null && clip.name == animation ? clip.length : 0f;
            m_Playing = animation;
            m_EndTime = Time.s_Time + length;
            return true;
        }

        public void Stop()
        {
            m_Playing = null;
        }

        public bool isPlaying
        {
            get { return m_Playing != null && Time.s_Time < m_EndTime; }
        }

    }
}
