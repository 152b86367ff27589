// Stand-in for Unity's Canvas, RenderMode and RectTransformUtility: own code, written from the documented behaviour.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    /// <summary>Holds the canvas settings. An overlay canvas is laid out in screen pixels.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float planeDistance { get; set; } = 100f;

        void OnEnable() => Place();
        void LateUpdate() => Place();

        /// <summary>A root screen-space canvas covers the screen: an overlay one in pixels around the screen's centre, a camera
        /// one over its camera's view at planeDistance, one canvas unit a pixel.</summary>
        void Place()
        {
            var rt = (RectTransform)transform;
            if (rt.parent != null || renderMode == RenderMode.WorldSpace) return;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            Camera cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            if (cam == null)
            {
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                rt.localScale = Vector3.one;
                return;
            }
            Vector3 c = cam.transform.position;
            rt.position = new Vector3(c.x, c.y, c.z + planeDistance);
            rt.rotation = cam.transform.rotation;
            rt.localScale = Vector3.one * (2f * cam.orthographicSize / Screen.height);
        }

        /// <summary>The camera that maps this canvas's world points to the screen: none for an overlay
        /// (or a screen-space canvas without a camera), the event camera or the main camera for world space.</summary>
        internal Camera EventCamera()
        {
            if (renderMode == RenderMode.ScreenSpaceOverlay) return null;
            if (worldCamera != null) return worldCamera;
            return renderMode == RenderMode.WorldSpace ? Camera.main : null;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen pixel of a world point: with no camera (an overlay canvas) the point is already in pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 s = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(s.x, s.y);
        }
    }
}
