// Stand-in for UnityEngine.UI's LayoutUtility: the min, preferred and flexible sizes of a rect from its layout
// components (a LayoutElement of higher priority overrides the sizes that groups, Texts and Images give).
namespace UnityEngine.UI
{
    public static class LayoutUtility
    {
        enum Kind
        {
            Min,
            Preferred,
            Flexible
        }

        public static float GetMinSize(RectTransform rect, int axis)
        {
            return Get(rect, axis, Kind.Min);
        }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            // As Unity: the preferred size is never below the min size.
            return Mathf.Max(Get(rect, axis, Kind.Min), Get(rect, axis, Kind.Preferred));
        }

        public static float GetFlexibleSize(RectTransform rect, int axis)
        {
            return Get(rect, axis, Kind.Flexible);
        }

        public static float GetMinWidth(RectTransform rect)
        {
            return GetMinSize(rect, 0);
        }

        public static float GetMinHeight(RectTransform rect)
        {
            return GetMinSize(rect, 1);
        }

        public static float GetPreferredWidth(RectTransform rect)
        {
            return GetPreferredSize(rect, 0);
        }

        public static float GetPreferredHeight(RectTransform rect)
        {
            return GetPreferredSize(rect, 1);
        }

        public static float GetFlexibleWidth(RectTransform rect)
        {
            return GetFlexibleSize(rect, 0);
        }

        public static float GetFlexibleHeight(RectTransform rect)
        {
            return GetFlexibleSize(rect, 1);
        }

        // Among the enabled layout components, the highest priority with a value >= 0 wins; within a priority, the largest.
        static float Get(RectTransform rect, int axis, Kind kind)
        {
            if (rect == null)
            {
                return 0f;
            }
            float result = 0f;
            int priority = int.MinValue;
            foreach (Component c in rect.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (b == null || !b.isActiveAndEnabled)
                {
                    continue;
                }
                float value;
                int p;
                if (!Value(c, axis, kind, out value, out p) || value < 0f)
                {
                    continue;
                }
                if (p > priority)
                {
                    priority = p;
                    result = value;
                }
                else if (p == priority && value > result)
                {
                    result = value;
                }
            }
            return result;
        }

        static bool Value(Component c, int axis, Kind kind, out float value, out int priority)
        {
            value = -1f;
            priority = 0;
            LayoutElement element = c as LayoutElement;
            if (element != null)
            {
                if (element.ignoreLayout)
                {
                    return false;
                }
                priority = element.layoutPriority;
                switch (kind)
                {
                    case Kind.Min: value = axis == 0 ? element.minWidth : element.minHeight; break;
                    case Kind.Preferred: value = axis == 0 ? element.preferredWidth : element.preferredHeight; break;
                    default: value = axis == 0 ? element.flexibleWidth : element.flexibleHeight; break;
                }
                return true;
            }
            LayoutGroup group = c as LayoutGroup;
            if (group != null)
            {
                switch (kind)
                {
                    case Kind.Min: value = group.GetTotalMinSize(axis); break;
                    case Kind.Preferred: value = group.GetTotalPreferredSize(axis); break;
                    default: value = group.GetTotalFlexibleSize(axis); break;
                }
                return true;
            }
            Text text = c as Text;
            if (text != null)
            {
                value = kind == Kind.Preferred ? (axis == 0 ? text.preferredWidth : text.preferredHeight) : (kind == Kind.Min ? 0f : -1f);
                return true;
            }
            Image image = c as Image;
            if (image != null)
            {
                Sprite sprite = image.overrideSprite;
                float size = sprite == null ? 0f : (axis == 0 ? sprite.rect.width : sprite.rect.height);
                value = kind == Kind.Preferred ? size : (kind == Kind.Min ? 0f : -1f);
                return true;
            }
            return false;
        }
    }
}
