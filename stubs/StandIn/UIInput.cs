// Stands in for Unity's UI input module (pointer clicks, slider and dropdown use, drags on scroll snaps), driven by the host's commands. Own code.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class UIInput
    {
        static ScrollSnapBase pressedSnap;
        static Vector2 pressedAt;
        static bool dragging;

        static UIInput()
        {
            Engine.Resetting += () => { pressedSnap = null; dragging = false; };
        }

        /// <summary>Clicks the active, interactable Button (or flips the Toggle) whose object name or path suffix matches,
        /// if an enabled EventSystem is active.</summary>
        public static bool Click(string nameOrPath)
        {
            Button b = FindControl<Button>(nameOrPath);
            if (b != null) return Deliver(() => b.onClick.Invoke());
            Toggle t = FindControl<Toggle>(nameOrPath);
            if (t != null) return Deliver(() => t.isOn = !t.isOn);
            return false;
        }

        /// <summary>Moves a slider to a value as a user would (clamped; fires onValueChanged when it changes).</summary>
        public static bool SetSlider(string nameOrPath, float value)
        {
            Slider s = FindControl<Slider>(nameOrPath);
            return s != null && Deliver(() => s.value = value);
        }

        /// <summary>Picks a dropdown option as a user would (fires onValueChanged when it changes).</summary>
        public static bool SetDropdown(string nameOrPath, int index)
        {
            TMP_Dropdown d = FindControl<TMP_Dropdown>(nameOrPath);
            return d != null && Deliver(() => d.value = index);
        }

        /// <summary>A finger or mouse press at a screen pixel: remembers the top-most scroll snap under it.</summary>
        public static void PointerDown(Vector2 screenPx)
        {
            pressedSnap = null;
            dragging = false;
            if (EventSystem.current == null) return;
            int bestRank = int.MinValue;
            foreach (ScrollSnapBase snap in Object.FindObjectsOfType<ScrollSnapBase>())
            {
                if (!snap.isActiveAndEnabled || !(snap.transform is RectTransform rt)) continue;
                if (!ScreenRect(rt).Contains(screenPx)) continue;
                Canvas canvas = snap.GetComponentInParent<Canvas>();
                int rank = canvas == null ? 0 : (canvas.renderMode == RenderMode.ScreenSpaceOverlay ? 1 << 20 : 0) + canvas.sortingOrder;
                if (rank >= bestRank) { bestRank = rank; pressedSnap = snap; }
            }
            pressedAt = screenPx;
        }

        /// <summary>Starts the drag once the pointer has moved past the EventSystem's drag threshold.</summary>
        public static void PointerMove(Vector2 screenPx)
        {
            if (pressedSnap == null || dragging) return;
            EventSystem es = EventSystem.current;
            if (es == null || (screenPx - pressedAt).magnitude < es.pixelDragThreshold) return;
            dragging = true;
            ScrollSnapBase snap = pressedSnap;
            Deliver(() => snap.BeginUserDrag());
        }

        /// <summary>True while a press that started on a UI control (a scroll snap) is held: that touch is the UI's.</summary>
        public static bool PressedOnControl => pressedSnap != null;

        /// <summary>Ends a drag: pages move by the dragged distance over the page size (at least one page past a
        /// quarter of the snap or 30 px, whichever is less); dragging left (horizontal) or up (vertical) goes to the next page.</summary>
        public static void PointerUp(Vector2 screenPx)
        {
            PointerMove(screenPx);
            ScrollSnapBase snap = pressedSnap;
            bool wasDragging = dragging;
            pressedSnap = null;
            dragging = false;
            if (snap == null || !wasDragging) return;
            bool vertical = snap.IsVertical;
            float moved = vertical ? screenPx.y - pressedAt.y : pressedAt.x - screenPx.x;
            Rect snapRect = ScreenRect((RectTransform)snap.transform);
            float snapSize = vertical ? snapRect.height : snapRect.width;
            float pageSize = snapSize;
            RectTransform content = snap.Container;
            if (content.childCount > 0 && content.GetChild(Mathf.Clamp(snap.CurrentPage, 0, content.childCount - 1)) is RectTransform page)
            {
                Rect pr = ScreenRect(page);
                float s = vertical ? pr.height : pr.width;
                if (s > 0) pageSize = s;
            }
            int pages = pageSize > 0 ? Mathf.RoundToInt(Mathf.Abs(moved) / pageSize) : 0;
            if (pages == 0 && Mathf.Abs(moved) >= Mathf.Min(30f, snapSize / 4f)) pages = 1;
            int signed = moved >= 0 ? pages : -pages;
            Deliver(() => snap.EndUserDrag(signed));
        }

        static T FindControl<T>(string nameOrPath) where T : Selectable
        {
            if (EventSystem.current == null) return null;
            foreach (T c in Object.FindObjectsOfType<T>())
            {
                if (!c.isActiveAndEnabled || !c.IsInteractable()) continue;
                string path = c.transform.GetPath();
                if (c.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath)) return c;
            }
            return null;
        }

        /// <summary>Runs a UI callback, logging an exception as Unity's event system does.</summary>
        static bool Deliver(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        /// <summary>The screen rectangle around a RectTransform's four world corners, projected through its canvas's camera.</summary>
        static Rect ScreenRect(RectTransform rt)
        {
            Canvas canvas = rt.GetComponentInParent<Canvas>();
            Camera cam = canvas != null ? canvas.EventCamera() : Camera.main;
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 w in corners)
            {
                Vector2 s = RectTransformUtility.WorldToScreenPoint(cam, w);
                min = Vector2.Min(min, s);
                max = Vector2.Max(max, s);
            }
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }
    }
}
