// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic: colour, material and raycast target of a drawn UI element.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;
        protected Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        // Sizes the rect to the graphic's own content; a graphic with none keeps its size.
        public virtual void SetNativeSize()
        {
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The nearest enabled Canvas on this object or above it.
        public Canvas canvas
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    foreach (Canvas c in t.GetComponents<Canvas>())
                    {
                        if (c.enabled)
                        {
                            return c;
                        }
                    }
                    t = t.parent;
                }
                return null;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {

    }
}
