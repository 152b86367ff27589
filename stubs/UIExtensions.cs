// Stand-in for the Unity UI Extensions scroll snaps (ScrollSnapBase, HorizontalScrollSnap, VerticalScrollSnap) in the copy modified by this
// project (RemoveChild returns the page, FullDragLifecycleHack, page-changed event with the snap, MyBuddy, Slider, InstantGoToScreen).
// Own code, written from the documented behaviour.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    /// <summary>Pages are the children of the ScrollRect's content. Changing page is instant: the content is moved so the
    /// current page sits at the snap's centre, and the page-changed event fires with the new page.</summary>
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollSnapBase : MonoBehaviour
    {
        [Serializable] public class SelectionPageChangedEvent : UnityEvent<int, ScrollSnapBase> { }
        [Serializable] public class SelectionChangeEndEvent : UnityEvent<int> { }

        public ScrollRect _scroll_rect;
        public float currentTransitionSpeed;
        public bool _settled = true;
        /// <summary>True from the start of a user's drag until the page change it causes has been announced.</summary>
        public bool FullDragLifecycleHack;
        /// <summary>The game object this snap drives (a dial).</summary>
        public GameObject MyBuddy;
        /// <summary>The game's slider component that owns this snap.</summary>
        public Component Slider;
        public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();
        public SelectionChangeEndEvent OnSelectionChangeEndEvent = new SelectionChangeEndEvent();
        int currentPage;

        internal virtual bool IsVertical => false;

        public int CurrentPage => currentPage;
        public int _screens => Container.childCount;
        public GameObject[] ChildObjects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (Transform t in Container) list.Add(t.gameObject);
                return list.ToArray();
            }
        }

        /// <summary>The ScrollRect's content; a "Content" child is made for it when none is set.</summary>
        internal RectTransform Container
        {
            get
            {
                if (_scroll_rect == null) _scroll_rect = GetComponent<ScrollRect>();
                if (_scroll_rect.content == null)
                {
                    var go = new GameObject("Content", typeof(RectTransform));
                    go.transform.SetParent(transform, false);
                    _scroll_rect.content = (RectTransform)go.transform;
                }
                return _scroll_rect.content;
            }
        }

        void Awake()
        {
            if (_scroll_rect == null) _scroll_rect = GetComponent<ScrollRect>();
        }

        public void AddChild(GameObject GO) => AddChild(GO, false);
        public void AddChild(GameObject GO, bool WorldPositionStays)
        {
            if (GO == null) return;
            GO.transform.SetParent(Container, WorldPositionStays);
            Layout();
        }

        /// <summary>Detaches the page at index and returns it; the current page moves back if it is now past the end.</summary>
        public GameObject RemoveChild(int index)
        {
            if (index < 0 || index >= _screens) return null;
            GameObject removed = Container.GetChild(index).gameObject;
            removed.transform.SetParent(null, true);
            if (currentPage > _screens - 1) SetPage(Math.Max(0, _screens - 1));
            Layout();
            return removed;
        }

        public void RemoveAllChildren(out GameObject[] ChildrenRemoved)
        {
            ChildrenRemoved = ChildObjects;
            foreach (GameObject go in ChildrenRemoved) go.transform.SetParent(null, true);
            SetPage(0);
            Layout();
        }

        /// <summary>Moves to a page: page-changed event (when the page changes), then end event.</summary>
        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < 0 || screenIndex >= _screens) return;
            SetPage(screenIndex);
            Layout();
            OnSelectionChangeEndEvent.Invoke(currentPage);
        }

        /// <summary>Moves to a page at once (movement is always instant here).</summary>
        public void InstantGoToScreen(int screenIndex) => GoToScreen(screenIndex);

        public void NextScreen()
        {
            if (currentPage < _screens - 1) GoToScreen(currentPage + 1);
        }

        public void PreviousScreen()
        {
            if (currentPage > 0) GoToScreen(currentPage - 1);
        }

        void SetPage(int page)
        {
            if (page == currentPage) return;
            currentPage = page;
            OnSelectionPageChangedEvent.Invoke(currentPage, this);
        }

        /// <summary>Lines the pages up along the axis (each by its own size) and moves the content so the current page is centred.</summary>
        void Layout()
        {
            RectTransform content = Container;
            float offset = 0f, currentOffset = 0f;
            for (int i = 0; i < content.childCount; i++)
            {
                Transform page = content.GetChild(i);
                float size = page is RectTransform rt ? (IsVertical ? rt.sizeDelta.y * rt.localScale.y : rt.sizeDelta.x * rt.localScale.x) : 0f;
                if (i > 0) offset += size / 2f;
                if (i == currentPage) currentOffset = offset;
                Vector3 p = page.localPosition;
                page.localPosition = IsVertical ? new Vector3(0f, -offset, p.z) : new Vector3(offset, 0f, p.z);
                offset += size / 2f;
            }
            Vector3 c = content.localPosition;
            content.localPosition = IsVertical ? new Vector3(c.x, currentOffset, c.z) : new Vector3(-currentOffset, c.y, c.z);
        }

        // ---- a user's drag, fed by StandIn.UIInput ----
        internal void BeginUserDrag()
        {
            FullDragLifecycleHack = true;
        }

        /// <summary>Ends a drag that moved the given number of pages (positive: towards the next page),
        /// one page at a time through NextScreen/PreviousScreen as the content passes them.</summary>
        internal void EndUserDrag(int pages)
        {
            try
            {
                for (int i = 0; i < Math.Abs(pages); i++)
                {
                    if (pages > 0) NextScreen();
                    else PreviousScreen();
                }
                if (pages == 0) OnSelectionChangeEndEvent.Invoke(currentPage);
            }
            finally { FullDragLifecycleHack = false; }
        }
    }

    public class HorizontalScrollSnap : ScrollSnapBase { }

    public class VerticalScrollSnap : ScrollSnapBase
    {
        internal override bool IsVertical => true;
    }
}
