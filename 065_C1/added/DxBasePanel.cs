using System;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Base of the panels that hold several children (in no part, written from DxStackPanel, DxFlowPanel,
    /// DxGridPanel, DxDockPanel and the element collections): the children, the padding, and what every panel does
    /// to its children alike: hand them the host and the effective state, lay out dirty ones again, render them
    /// (each at its bounds, offset by the panel's position) and hit-test them from the top one down. The layout of
    /// a panel (where its children go) is each subclass's.
    /// </summary>
    internal class DxBasePanel : DxElement
    {
        private readonly DxElementCollection _elements;
        private readonly DxPadding _padding;
        private float _horizontalSpacing;
        private float _verticalSpacing;

        public DxBasePanel()
        {
            _elements = CreateElementCollection();
            _padding = new DxPadding(this);
        }

        /// <summary>
        /// The children; a panel that keeps per-child keys returns a keyed collection.
        /// </summary>
        protected virtual DxElementCollection CreateElementCollection()
        {
            return new DxElementCollection(this);
        }

        public DxElementCollection Elements
        {
            get { return _elements; }
        }

        public DxPadding Padding
        {
            get { return _padding; }
        }

        /// <summary>
        /// The gap between neighbouring children across columns, in device-independent pixels.
        /// </summary>
        public float HorizontalSpacing
        {
            get { return _horizontalSpacing; }
            set
            {
                if (_horizontalSpacing != value)
                {
                    _horizontalSpacing = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// The gap between neighbouring children across rows, in device-independent pixels.
        /// </summary>
        public float VerticalSpacing
        {
            get { return _verticalSpacing; }
            set
            {
                if (_verticalSpacing != value)
                {
                    _verticalSpacing = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Per-child keys (dock styles, grid cells) of keyed panels: a child removed without being disposed may
        /// still be keyed; the panel drops such keys when it next lays out.
        /// </summary>
        internal virtual void CheckOrphanedKeys()
        {
        }

        internal virtual void RemoveFromKeys(DxElement e)
        {
        }

        internal virtual void ClearKeys()
        {
        }

        protected override void RemoveChild(DxElement element)
        {
            _elements.Remove(element);
        }

        public override void Dispose()
        {
            _elements.Clear(true);
            base.Dispose();
        }

        internal override void SetHostControl(IDxHostControl hostControl)
        {
            base.SetHostControl(hostControl);
            foreach (var e in _elements)
                e.SetHostControl(hostControl);
        }

        internal override void UpdateRightToLeft(bool value)
        {
            base.UpdateRightToLeft(value);
            foreach (var e in _elements)
                if (e.InheritedRtl)
                    e.UpdateRightToLeft(value);
        }

        internal override void UpdateIsEnabled(bool value)
        {
            base.UpdateIsEnabled(value);
            foreach (var e in _elements)
                if (e.Enabled)
                    e.UpdateIsEnabled(value);
        }

        internal override void UpdateIsVisible(bool value)
        {
            foreach (var e in _elements)
                if (e.Visible)
                    e.UpdateIsVisible(value);
            base.UpdateIsVisible(value);
        }

        internal override void DiscardDeviceResources()
        {
            foreach (var e in _elements)
                e.DiscardDeviceResources();
            base.DiscardDeviceResources();
        }

        internal override void DiscardDeviceIndependentResources()
        {
            foreach (var e in _elements)
                e.DiscardDeviceIndependentResources();
            base.DiscardDeviceIndependentResources();
        }

        internal override void InvalidateChildren()
        {
            foreach (var e in _elements)
                e.InvalidateChildren();
        }

        /// <summary>
        /// A dirty panel lays itself out again; otherwise the children that are dirty do.
        /// </summary>
        internal override void Layout(float k)
        {
            if (DirtyLayout)
            {
                base.Layout(k);
                return;
            }
            foreach (var e in _elements)
                if (e.IsVisible && !e.EmptyBounds)
                    e.Layout(k);
        }

        internal override bool LayoutCompleted()
        {
            bool completed = true;
            foreach (var e in _elements)
                if (e.IsVisible && !e.LayoutCompleted())
                    completed = false;
            return completed;
        }

        internal override DxElement HitTest(float x, float y)
        {
            if (!IsVisible || EmptyBounds || !Bounds.Contains(x, y))
                return null;
            float cx = x - Bounds.Left, cy = y - Bounds.Top;
            for (int i = _elements.Count - 1; i >= 0; i--)
            {
                var hit = _elements[i].HitTest(cx, cy);
                if (hit != null)
                    return hit;
            }
            return HitTestable ? this : null;
        }

        internal override bool HasTopLayer
        {
            get
            {
                foreach (var e in _elements)
                    if (e.IsVisible && !e.EmptyBounds && e.HasTopLayer)
                        return true;
                return false;
            }
        }

        internal override bool HasBottomLayer
        {
            get
            {
                foreach (var e in _elements)
                    if (e.IsVisible && !e.EmptyBounds && e.HasBottomLayer)
                        return true;
                return false;
            }
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            RectF rc = Bounds;
            rc.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref rc);
            if (!clipRect.HasSpace)
                return;
            foreach (var e in _elements)
                if (e.IsVisible && !e.EmptyBounds)
                    e.Render(rc.Left, rc.Top, clipRect);
        }

        internal override void RenderTopLayer(float offsetX, float offsetY, RectF clipRect)
        {
            RectF rc = Bounds;
            rc.Offset(offsetX, offsetY);
            foreach (var e in _elements)
                if (e.IsVisible && !e.EmptyBounds && e.HasTopLayer)
                    e.RenderTopLayer(rc.Left, rc.Top, clipRect);
        }

        internal override void RenderBottomLayer(float offsetX, float offsetY, RectF clipRect)
        {
            RectF rc = Bounds;
            rc.Offset(offsetX, offsetY);
            foreach (var e in _elements)
                if (e.IsVisible && !e.EmptyBounds && e.HasBottomLayer)
                    e.RenderBottomLayer(rc.Left, rc.Top, clipRect);
        }
    }
}
