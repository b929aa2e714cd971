// Stand-in for UnityEngine.UI's Mask: marks a rect that clips its children (nothing is drawn here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The graphic on the same object that gives the mask its shape.
        public Graphic graphic
        {
            get
            {
                Graphic[] graphics = GetComponents<Graphic>();
                return graphics.Length > 0 ? graphics[0] : null;
            }
        }

        public virtual bool MaskEnabled()
        {
            return IsActive() && graphic != null;
        }
    }
}
