// Stand-in for UnityEngine.UI's LayoutRebuilder: runs the layout pass over a rect tree (sizes bottom-up, then
// placement top-down, horizontal before vertical), now or at the frame's end.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        static int s_Frame = -1;
        static readonly HashSet<RectTransform> s_RebuiltThisFrame = new HashSet<RectTransform>();

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null)
            {
                return;
            }
            Calculate(layoutRoot, 0);
            Control(layoutRoot, 0);
            Calculate(layoutRoot, 1);
            Control(layoutRoot, 1);
        }

        // Unity rebuilds a marked layout before the frame is drawn; here the layout components rebuild their
        // layout root in LateUpdate anyway, so marking rebuilds it now.
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            ForceRebuildLayoutImmediate(LayoutRoot(rect));
        }

        // Called by the layout components in LateUpdate: their layout root is rebuilt once a frame.
        internal static void RebuildOncePerFrame(RectTransform rect)
        {
            if (rect == null)
            {
                return;
            }
            if (s_Frame != Time.frameCount)
            {
                s_Frame = Time.frameCount;
                s_RebuiltThisFrame.Clear();
            }
            RectTransform root = LayoutRoot(rect);
            if (s_RebuiltThisFrame.Add(root))
            {
                ForceRebuildLayoutImmediate(root);
            }
        }

        // The topmost rect of an unbroken chain of parents that hold a layout group.
        static RectTransform LayoutRoot(RectTransform rect)
        {
            RectTransform root = rect;
            RectTransform parent = rect == null ? null : rect.parent as RectTransform;
            while (parent != null && HasEnabled<LayoutGroup>(parent))
            {
                root = parent;
                parent = parent.parent as RectTransform;
            }
            return root;
        }

        static bool HasEnabled<T>(RectTransform rect) where T : Behaviour
        {
            foreach (T c in rect.GetComponents<T>())
            {
                if (c.isActiveAndEnabled)
                {
                    return true;
                }
            }
            return false;
        }

        static List<RectTransform> ActiveChildren(RectTransform rect)
        {
            List<RectTransform> children = new List<RectTransform>();
            for (int i = 0; i < rect.childCount; i++)
            {
                RectTransform child = rect.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeInHierarchy)
                {
                    children.Add(child);
                }
            }
            return children;
        }

        // Children first, so a group knows its children's sizes.
        static void Calculate(RectTransform rect, int axis)
        {
            foreach (RectTransform child in ActiveChildren(rect))
            {
                Calculate(child, axis);
            }
            foreach (LayoutGroup group in rect.GetComponents<LayoutGroup>())
            {
                if (!group.isActiveAndEnabled)
                {
                    continue;
                }
                if (axis == 0)
                {
                    group.CalculateLayoutInputHorizontal();
                }
                else
                {
                    group.CalculateLayoutInputVertical();
                }
            }
        }

        // Parents first, so a child is placed inside its parent's final size; a fitter before a group on the same object.
        static void Control(RectTransform rect, int axis)
        {
            foreach (ContentSizeFitter fitter in rect.GetComponents<ContentSizeFitter>())
            {
                if (!fitter.isActiveAndEnabled)
                {
                    continue;
                }
                if (axis == 0)
                {
                    fitter.SetLayoutHorizontal();
                }
                else
                {
                    fitter.SetLayoutVertical();
                }
            }
            foreach (LayoutGroup group in rect.GetComponents<LayoutGroup>())
            {
                if (!group.isActiveAndEnabled)
                {
                    continue;
                }
                if (axis == 0)
                {
                    group.SetLayoutHorizontal();
                }
                else
                {
                    group.SetLayoutVertical();
                }
            }
            foreach (RectTransform child in ActiveChildren(rect))
            {
                Control(child, axis);
            }
        }
    }
}
