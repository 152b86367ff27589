// Stand-in for the touch screen that EasyTouch reads (the host-facing finger driver): own code. The host sets one finger's
// state; at the start of each frame the EasyTouch events are raised from it.
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace StandIn
{
    public static class Touch
    {
        /// <summary>Pixels the finger must move from where it went down before the touch becomes a swipe.</summary>
        public const float SwipeThreshold = 15f;
        /// <summary>A release within this many seconds of the press, never swiped, is a simple tap (EasyTouch's long-tap time).</summary>
        public const float TapTime = 1f;

        static bool held, pressPending, releasePending, active, swiping;
        static Vector2 position, startPosition, lastPosition;
        static float startTime;

        static Touch()
        {
            Engine.BeforeUpdate += Dispatch;
            Engine.Resetting += () =>
            {
                held = pressPending = releasePending = active = swiping = false;
                position = startPosition = lastPosition = Vector2.zero;
            };
        }


        /// <summary>The finger goes down at a screen pixel.</summary>
        public static void Down(Vector2 screenPx)
        {
            position = screenPx;
            if (!held) { held = true; pressPending = true; }
        }

        /// <summary>The finger (or, when up, the pointer) moves to a screen pixel.</summary>
        public static void Move(Vector2 screenPx)
        {
            position = screenPx;
        }

        /// <summary>The finger is lifted where it is.</summary>
        public static void Up()
        {
            if (held) { held = false; releasePending = true; }
        }

        /// <summary>Press frame: TouchStart, TouchDown. Each held frame: TouchDown; past the threshold SwipeStart once, then
        /// Swipe every frame. Release frame: SwipeEnd (if swiping), TouchUp, then SimpleTap if it never swiped and was short.</summary>
        static void Dispatch()
        {
            bool pressed = pressPending;
            if (pressPending)
            {
                pressPending = false;
                swiping = false;
                startPosition = lastPosition = position;
                startTime = Time.realtimeSinceStartup;
                // EasyTouch's UI compatibility: a touch that starts on a UI control raises no gestures.
                active = !UIInput.PressedOnControl;
                if (active) EasyTouch.Raise(EasyTouch.Kind.TouchStart, Make());
            }
            if (!active) { releasePending = false; return; }
            if (pressed || !releasePending)
            {
                EasyTouch.Raise(EasyTouch.Kind.TouchDown, Make());
                if (!swiping && (position - startPosition).magnitude > SwipeThreshold)
                {
                    swiping = true;
                    EasyTouch.Raise(EasyTouch.Kind.SwipeStart, Make());
                }
                if (swiping) EasyTouch.Raise(EasyTouch.Kind.Swipe, Make());
            }
            if (releasePending)
            {
                releasePending = false;
                active = false;
                Gesture g = Make();
                if (swiping) EasyTouch.Raise(EasyTouch.Kind.SwipeEnd, g);
                EasyTouch.Raise(EasyTouch.Kind.TouchUp, Make());
                if (!swiping && g.swipeLength <= SwipeThreshold && g.actionTime < TapTime) EasyTouch.Raise(EasyTouch.Kind.SimpleTap, Make());
                swiping = false;
            }
            lastPosition = position;
        }

        static Gesture Make()
        {
            Vector2 swipeVector = position - startPosition;
            return new Gesture
            {
                fingerIndex = 0,
                position = position,
                startPosition = startPosition,
                deltaPosition = position - lastPosition,
                actionTime = Time.realtimeSinceStartup - startTime,
                deltaTime = Time.deltaTime,
                swipeVector = swipeVector,
                swipeLength = swipeVector.magnitude,
                swipe = EasyTouch.Direction(swipeVector),
            };
        }
    }
}
