// Replacement for the EnhancedScroller library: a scroller that asks its delegate for the number of
// cells, their sizes and their views, shows the cells that fall in its view, recycles the views of
// cells that leave it, and jumps to a data index at once or over a tween, with a completion callback.
// A finger drags it as the real library's does: press, drag (the finger's offset from where it was
// pressed) and release; with snapping on, letting go settles on the nearest cell and calls scrollerSnapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        [NonSerialized] public int cellIndex, dataIndex;
        [NonSerialized] public bool active;
        public virtual void RefreshCellView() { }
    }

    public class EnhancedScroller : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public enum TweenType { immediate, linear, spring, easeInQuad, easeOutQuad, easeInOutQuad }
        public enum ScrollDirectionEnum { Vertical, Horizontal }

        public ScrollDirectionEnum scrollDirection;
        public RectTransform container;
        public float spacing;
        public bool snapping;
        public ScrollerSnappedDelegate scrollerSnapped;
        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
        public CellViewWillRecycleDelegate cellViewWillRecycle;
        public ScrollerScrolledDelegate scrollerScrolled;
        public ScrollerTweeningChangedDelegate scrollerTweeningChanged;

        public IEnhancedScrollerDelegate Delegate { get; set; }
        public bool IsTweening { get; private set; }

        readonly List<float> sizes = new List<float>();
        readonly List<EnhancedScrollerCellView> visible = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();
        float scrollPosition, pressPosition;

        public int NumberOfCells { get { return Delegate == null ? 0 : Delegate.GetNumberOfCells(this); } }
        public float ViewSize { get { Rect r = ((RectTransform)transform).rect; return scrollDirection == ScrollDirectionEnum.Horizontal ? r.width : r.height; } }
        public float ScrollSize { get { return Mathf.Max(0, sizes.Sum() + spacing * Mathf.Max(0, sizes.Count - 1) - ViewSize); } }
        /// <summary>The views of the cells in view, in data order.</summary>
        public IList<EnhancedScrollerCellView> VisibleCellViews { get { return visible.AsReadOnly(); } }

        public float ScrollPosition
        {
            get { return scrollPosition; }
            set
            {
                scrollPosition = Mathf.Clamp(value, 0, ScrollSize);
                RefreshVisible();
                // Here scrollerScrolled always gets Vector2.zero as its second argument; the
                // library passes the ScrollRect's normalized scroll position there.
                if (scrollerScrolled != null) scrollerScrolled(this, Vector2.zero, scrollPosition);
            }
        }

        Transform Container { get { return container != null ? container : transform; } }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (EnhancedScrollerCellView view in visible.ToList()) Recycle(view);
            visible.Clear();
            sizes.Clear();
            for (int i = 0; i < NumberOfCells; i++) sizes.Add(Delegate.GetCellViewSize(this, i));
            scrollPosition = scrollPositionFactor * ScrollSize;
            RefreshVisible();
        }

        public void RefreshActiveCellViews() { foreach (EnhancedScrollerCellView v in visible) v.RefreshCellView(); }

        /// <summary>A recycled view made from the same prefab, or a new copy of the prefab.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView view = recycled.FirstOrDefault(v => v.cellIdentifier == cellPrefab.cellIdentifier);
            if (view != null) recycled.Remove(view);
            else view = Instantiate(cellPrefab, Container);
            view.transform.SetParent(Container, false);
            view.gameObject.SetActive(true);
            return view;
        }

        float Offset(int dataIndex)
        {
            float offset = 0;
            for (int i = 0; i < dataIndex && i < sizes.Count; i++) offset += sizes[i] + spacing;
            return offset;
        }

        void RefreshVisible()
        {
            float start = scrollPosition, end = scrollPosition + Mathf.Max(ViewSize, 1e-3f);
            List<int> wanted = Enumerable.Range(0, sizes.Count).Where(i => Offset(i) < end && Offset(i) + sizes[i] > start).ToList();
            foreach (EnhancedScrollerCellView view in visible.Where(v => !wanted.Contains(v.dataIndex)).ToList()) { visible.Remove(view); Recycle(view); }
            foreach (int i in wanted)
            {
                if (visible.Any(v => v.dataIndex == i)) continue;
                EnhancedScrollerCellView view = Delegate.GetCellView(this, i, i);
                view.name = "Cell" + i;
                view.dataIndex = i;
                view.cellIndex = i;
                view.active = true;
                visible.Add(view);
                if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(view);
            }
            visible.Sort((a, b) => a.dataIndex.CompareTo(b.dataIndex));
        }

        void Recycle(EnhancedScrollerCellView view)
        {
            if (cellViewWillRecycle != null) cellViewWillRecycle(view);
            view.active = false;
            view.gameObject.SetActive(false);
            recycled.Add(view);
            if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(view);
        }

        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            // useSpacing is never read, so the target always counts the spacing after every
            // earlier cell; the library takes spacing into the jump only when useSpacing is true.
            float target = Offset(dataIndex) - scrollerOffset * ViewSize + cellOffset * (dataIndex < sizes.Count ? sizes[dataIndex] : 0);
            if (tweenType == TweenType.immediate || tweenTime <= 0)
            {
                ScrollPosition = target;
                if (jumpComplete != null) jumpComplete();
                return;
            }
            // Every tween type other than immediate runs here as the linear interpolation in
            // Tween, while the library eases by the TweenType it is given, such as spring or a
            // quadratic ease.
            StartCoroutine(Tween(target, tweenTime, jumpComplete));
        }

        public void OnPointerDown(PointerEventData eventData) { pressPosition = scrollPosition; }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 moved = eventData.position - eventData.pressPosition;
            ScrollPosition = pressPosition - (scrollDirection == ScrollDirectionEnum.Horizontal ? moved.x : -moved.y);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!snapping || sizes.Count == 0) return;
            // With snapping on, the library waits until the scroll slows below its snap velocity
            // threshold and then tweens to the snap point; here letting go jumps at once to the
            // cell whose start offset is nearest.
            int nearest = Enumerable.Range(0, sizes.Count).OrderBy(i => Mathf.Abs(Offset(i) - scrollPosition)).First();
            ScrollPosition = Offset(nearest);
            if (scrollerSnapped != null) scrollerSnapped(this, nearest, nearest);
        }

        IEnumerator Tween(float target, float time, Action jumpComplete)
        {
            IsTweening = true;
            if (scrollerTweeningChanged != null) scrollerTweeningChanged(this, true);
            float from = scrollPosition;
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                ScrollPosition = Mathf.Lerp(from, target, t / time);
                yield return null;
            }
            ScrollPosition = target;
            IsTweening = false;
            if (scrollerTweeningChanged != null) scrollerTweeningChanged(this, false);
            if (jumpComplete != null) jumpComplete();
        }
    }
}
