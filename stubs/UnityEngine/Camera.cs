// Stand-in for Unity's Camera: own code, written from the documented behaviour. An orthographic projection from the camera's
// position (its rotation is ignored) onto its viewport rect of the screen; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float aspectOverride = -1f;

        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;
        /// <summary>The viewport rect, as fractions of the screen.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        /// <summary>Width over height of the view: from the screen and the viewport rect unless set.</summary>
        public float aspect
        {
            get => aspectOverride > 0f ? aspectOverride : Screen.width * rect.width / (Screen.height * rect.height);
            set => aspectOverride = value;
        }
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)Math.Round(pixelRect.width);
        public int pixelHeight => (int)Math.Round(pixelRect.height);

        /// <summary>A point in the camera's viewport (0..1, z = distance) to world space.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x * 2f - 1f) * orthographicSize * aspect, p.y + (v.y * 2f - 1f) * orthographicSize, p.z + v.z);
        }
        /// <summary>A world point to the camera's viewport (0..1, z = distance from the camera).</summary>
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / (orthographicSize * aspect) * 0.5f + 0.5f, (w.y - p.y) / orthographicSize * 0.5f + 0.5f, w.z - p.z);
        }
        /// <summary>A screen pixel (z = distance from the camera) to world space, through the camera's pixel rect.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return ViewportToWorldPoint(new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z));
        }
        /// <summary>A world point to screen pixels (z = distance from the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Rect r = pixelRect;
            Vector3 v = WorldToViewportPoint(w);
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
    }
}
