// Stand-in for UnityEngine.UI's GraphicRaycaster: marks a canvas as clickable (hits are decided by PointerInput).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
        public bool ignoreReversedGraphics = true;
    }
}
