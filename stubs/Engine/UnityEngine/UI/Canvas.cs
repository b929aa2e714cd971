// Stand-in for UnityEngine's Canvas: the render mode, camera and sorting settings of a UI root or nested canvas.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public float scaleFactor = 1f;
        public bool overrideSorting;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        // A canvas with no enabled canvas above it.
        public bool isRootCanvas
        {
            get { return ParentCanvas() == null; }
        }

        // The topmost enabled canvas of this canvas's hierarchy (itself when it is a root).
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                Canvas parent = ParentCanvas();
                while (parent != null)
                {
                    root = parent;
                    parent = parent.ParentCanvas();
                }
                return root;
            }
        }

        Canvas ParentCanvas()
        {
            Transform t = transform == null ? null : transform.parent;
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
