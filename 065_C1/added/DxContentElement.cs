using System;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Base of the elements that hold one child (in no part, written from DxRootElement and DxScrollViewer): the
    /// content, its alignment and the padding around it; it hands the content the host and the effective state,
    /// lays it out over the space inside the padding (stretched where the alignment is Spread, else at its own
    /// size, placed by the alignment), renders it and hit-tests it.
    /// </summary>
    internal class DxContentElement : DxElement
    {
        private DxElement _content;
        private DxAlignment _alignH;
        private DxAlignment _alignV;
        private readonly DxPadding _padding;

        public DxContentElement()
        {
            _padding = new DxPadding(this);
        }

        public DxElement Content
        {
            get { return _content; }
            set
            {
                if (_content == value)
                    return;
                if (_content != null)
                    _content.SetParent(null);
                _content = value;
                if (value != null)
                {
                    if (value.Parent != null && value.Parent != this)
                        throw new InvalidOperationException("The element already has a parent.");
                    value.SetParent(this);
                }
                SetDirty();
            }
        }

        public DxPadding Padding
        {
            get { return _padding; }
        }

        public DxAlignment HorizontalAlignment
        {
            get { return _alignH; }
            set
            {
                if (_alignH != value)
                {
                    _alignH = value;
                    SetDirty();
                }
            }
        }

        public DxAlignment VerticalAlignment
        {
            get { return _alignV; }
            set
            {
                if (_alignV != value)
                {
                    _alignV = value;
                    SetDirty();
                }
            }
        }

        protected override void RemoveChild(DxElement element)
        {
            if (_content == element)
                Content = null;
        }

        public override void Dispose()
        {
            var content = _content;
            if (content != null)
            {
                Content = null;
                content.Dispose();
            }
            base.Dispose();
        }

        internal override void SetHostControl(IDxHostControl hostControl)
        {
            base.SetHostControl(hostControl);
            if (_content != null)
                _content.SetHostControl(hostControl);
        }

        internal override void UpdateRightToLeft(bool value)
        {
            base.UpdateRightToLeft(value);
            if (_content != null && _content.InheritedRtl)
                _content.UpdateRightToLeft(value);
        }

        internal override void UpdateIsEnabled(bool value)
        {
            base.UpdateIsEnabled(value);
            if (_content != null && _content.Enabled)
                _content.UpdateIsEnabled(value);
        }

        internal override void UpdateIsVisible(bool value)
        {
            if (_content != null && _content.Visible)
                _content.UpdateIsVisible(value);
            base.UpdateIsVisible(value);
        }

        internal override void DiscardDeviceResources()
        {
            if (_content != null)
                _content.DiscardDeviceResources();
            base.DiscardDeviceResources();
        }

        internal override void DiscardDeviceIndependentResources()
        {
            if (_content != null)
                _content.DiscardDeviceIndependentResources();
            base.DiscardDeviceIndependentResources();
        }

        internal override void InvalidateChildren()
        {
            if (_content != null)
                _content.InvalidateChildren();
        }

        /// <summary>
        /// Width or height 0 (or less) is measured from the content plus the padding.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;

            float padL, padT, padR, padB;
            _padding.Read(out padL, out padT, out padR, out padB, k, RightToLeft);
            bool autoWidth = width <= 0;
            bool autoHeight = height <= 0;
            var content = _content;
            if (content != null && content.IsVisible)
            {
                // As the toolkit's panels do: a spread content fills the space, a content with a target size takes
                // it, and the rest is measured (0).
                float cw = !autoWidth && _alignH == DxAlignment.Spread ? Math.Max(0f, width - padL - padR) : content.AutoWidth ? 0f : content.TargetWidth * k;
                float ch = !autoHeight && _alignV == DxAlignment.Spread ? Math.Max(0f, height - padT - padB) : content.AutoHeight ? 0f : content.TargetHeight * k;
                content.AutoSized = cw == 0f || ch == 0f;
                content.Layout(ref cw, ref ch, k);
                if (autoWidth)
                    width = cw + padL + padR;
                if (autoHeight)
                    height = ch + padT + padB;
                float x = Place(_alignH, padL, width - padR, cw);
                float y = Place(_alignV, padT, height - padB, ch);
                content.Bounds = new RectF(x, y, cw, ch);
            }
            else
            {
                if (autoWidth)
                    width = padL + padR;
                if (autoHeight)
                    height = padT + padB;
            }
        }

        private static float Place(DxAlignment alignment, float start, float end, float size)
        {
            switch (alignment)
            {
                case DxAlignment.Center:
                    return start + (end - start - size) / 2f;
                case DxAlignment.Far:
                    return end - size;
                default:
                    return start;
            }
        }

        internal override void Layout(float k)
        {
            if (DirtyLayout)
            {
                base.Layout(k);
                return;
            }
            if (_content != null && _content.IsVisible && !_content.EmptyBounds)
                _content.Layout(k);
        }

        internal override bool LayoutCompleted()
        {
            return _content == null || !_content.IsVisible || _content.LayoutCompleted();
        }

        internal override DxElement HitTest(float x, float y)
        {
            if (!IsVisible || EmptyBounds || !Bounds.Contains(x, y))
                return null;
            if (_content != null)
            {
                var hit = _content.HitTest(x - Bounds.Left, y - Bounds.Top);
                if (hit != null)
                    return hit;
            }
            return HitTestable ? this : null;
        }

        internal override bool HasTopLayer
        {
            get { return _content != null && _content.IsVisible && !_content.EmptyBounds && _content.HasTopLayer; }
        }

        internal override bool HasBottomLayer
        {
            get { return _content != null && _content.IsVisible && !_content.EmptyBounds && _content.HasBottomLayer; }
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            var content = _content;
            if (content == null || !content.IsVisible || content.EmptyBounds)
                return;
            RectF rc = Bounds;
            rc.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref rc);
            if (!clipRect.HasSpace)
                return;
            if (content.HasBottomLayer)
                content.RenderBottomLayer(rc.Left, rc.Top, clipRect);
            content.Render(rc.Left, rc.Top, clipRect);
            if (content.HasTopLayer)
                content.RenderTopLayer(rc.Left, rc.Top, clipRect);
        }
    }
}
