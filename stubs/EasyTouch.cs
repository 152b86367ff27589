// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): own code, written from the documented behaviour. The gesture events are
// raised each frame from the one finger the host drives through StandIn.Touch.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public static class EasyTouch
    {
        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;
        public static event SimpleTapHandler On_SimpleTap;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;

        internal enum Kind { TouchStart, TouchDown, TouchUp, SimpleTap, SwipeStart, Swipe, SwipeEnd }

        static EasyTouch()
        {
            StandIn.Engine.Resetting += () =>
            {
                On_TouchStart = null; On_TouchDown = null; On_TouchUp = null; On_SimpleTap = null;
                On_SwipeStart = null; On_Swipe = null; On_SwipeEnd = null;
            };
        }

        /// <summary>Raises one event; a handler's exception is logged, as Unity logs it, and input goes on.</summary>
        internal static void Raise(Kind kind, Gesture g)
        {
            try
            {
                switch (kind)
                {
                    case Kind.TouchStart: On_TouchStart?.Invoke(g); break;
                    case Kind.TouchDown: On_TouchDown?.Invoke(g); break;
                    case Kind.TouchUp: On_TouchUp?.Invoke(g); break;
                    case Kind.SimpleTap: On_SimpleTap?.Invoke(g); break;
                    case Kind.SwipeStart: On_SwipeStart?.Invoke(g); break;
                    case Kind.Swipe: On_Swipe?.Invoke(g); break;
                    case Kind.SwipeEnd: On_SwipeEnd?.Invoke(g); break;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Up, Down, Left, Right or a diagonal when the direction is within EasyTouch's swipe tolerance (0.85 as a
        /// cosine) of it; otherwise Other; None without movement.</summary>
        internal static SwipeDirection Direction(Vector2 v)
        {
            if (v.sqrMagnitude <= 0f) return SwipeDirection.None;
            const float tolerance = 0.85f;
            Vector2 d = v.normalized;
            if (Vector2.Dot(d, Vector2.up) >= tolerance) return SwipeDirection.Up;
            if (Vector2.Dot(d, Vector2.down) >= tolerance) return SwipeDirection.Down;
            if (Vector2.Dot(d, Vector2.right) >= tolerance) return SwipeDirection.Right;
            if (Vector2.Dot(d, Vector2.left) >= tolerance) return SwipeDirection.Left;
            float k = 0.70710678f;
            if (Vector2.Dot(d, new Vector2(-k, k)) >= tolerance) return SwipeDirection.UpLeft;
            if (Vector2.Dot(d, new Vector2(k, k)) >= tolerance) return SwipeDirection.UpRight;
            if (Vector2.Dot(d, new Vector2(-k, -k)) >= tolerance) return SwipeDirection.DownLeft;
            if (Vector2.Dot(d, new Vector2(k, -k)) >= tolerance) return SwipeDirection.DownRight;
            return SwipeDirection.Other;
        }
    }

    /// <summary>One finger's state at the moment an event is raised. Positions are screen pixels.</summary>
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 startPosition;
        public Vector2 position;
        /// <summary>Movement since the previous frame.</summary>
        public Vector2 deltaPosition;
        /// <summary>Seconds since the finger went down.</summary>
        public float actionTime;
        public float deltaTime;
        /// <summary>Direction from the start position to the current one.</summary>
        public EasyTouch.SwipeDirection swipe;
        public float swipeLength;
        public Vector2 swipeVector;

        /// <summary>The world point under the touch at distance z from the main camera.</summary>
        public Vector3 GetTouchToWorldPoint(float z) => Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));

        /// <summary>The world point under the touch at the depth (in the main camera's space) of position3D.</summary>
        public Vector3 GetTouchToWorldPoint(Vector3 position3D)
        {
            Camera cam = Camera.main;
            return cam.ScreenToWorldPoint(new Vector3(position.x, position.y, cam.transform.InverseTransformPoint(position3D).z));
        }

        /// <summary>The position as fractions (0..1) of the screen size.</summary>
        public Vector2 NormalizedPosition() => new Vector2(position.x / Screen.width, position.y / Screen.height);

        /// <summary>Average swipe speed in pixels per second: swipe length over the time since the finger went down.</summary>
        public float GetSwipeVelocity() => actionTime > 0f ? swipeLength / actionTime : 0f;

        /// <summary>The GameObject of the 2D collider under the touch (through the main camera), or null.</summary>
        public GameObject GetCurrentPickedObject(bool isTwoFinger = false)
        {
            Camera cam = Camera.main;
            if (cam == null) return null;
            Collider2D hit = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)));
            return hit != null ? hit.gameObject : null;
        }
    }
}
