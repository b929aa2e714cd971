// Stand-in for UnityEngine's CanvasGroup: alpha, raycast blocking and interactability for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool blocksRaycasts = true;
        public bool interactable = true;
        public bool ignoreParentGroups = false;

        // Walks the enabled groups from t upwards (stopping after one that ignores its parents) while each allows it.
        static bool AllGroups(Transform t, bool raycasts)
        {
            while (t != null)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                    {
                        continue;
                    }
                    if (raycasts ? !group.blocksRaycasts : !group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
                t = t.parent;
            }
            return true;
        }

        internal static bool AllowsRaycasts(Transform t)
        {
            return AllGroups(t, true);
        }

        internal static bool AllowsInteraction(Transform t)
        {
            return AllGroups(t, false);
        }
    }
}
