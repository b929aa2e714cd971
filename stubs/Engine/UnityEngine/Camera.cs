// Stand-in for UnityEngine's Camera: no rendering; Camera.main, its settings, and the world/screen projections computed for real.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        // The first enabled camera tagged "MainCamera" on an active GameObject.
        public static Camera main
        {
            get
            {
                foreach (Object o in SceneRegistry.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            // Unity takes the camera's normalized viewport rect into account here; this stub has
            // no rect, so the camera always spans the whole screen or the whole target texture.
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where aspect can be set; here a zero pixel height
        /// gives 1.
        /// </summary>
        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight; }
        }

        private float HalfHeightAt(float z)
        {
            return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = new Vector3(position.x - t.position.x, position.y - t.position.y, position.z - t.position.z);
            Vector3 local = TransformMath.Rotate(TransformMath.Inverse(t.rotation), d);
            float halfHeight = HalfHeightAt(local.z);
            if (halfHeight == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            float halfWidth = halfHeight * aspect;
            return new Vector3(local.x / halfWidth * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            Transform t = transform;
            Vector3 r = TransformMath.Rotate(t.rotation, local);
            Vector3 p = t.position;
            return new Vector3(p.x + r.x, p.y + r.y, p.z + r.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = pixelWidth;
            float h = pixelHeight;
            return ViewportToWorldPoint(new Vector3(w == 0f ? 0f : position.x / w, h == 0f ? 0f : position.y / h, position.z));
        }

    }
}
