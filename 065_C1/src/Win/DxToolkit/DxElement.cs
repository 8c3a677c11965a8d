/*
 * Base node of a tree of elements hosted by an IDxHostControl. It holds the state every element
 * shares: the parent link, packed boolean flags, requested and minimum sizes, and pixel bounds
 * relative to the parent. Own settings such as Visible, Enabled and Hot are kept apart from the
 * effective IsVisible, IsEnabled and IsHot, which SetParent and the Update methods derive from the
 * parent chain or, for IsHot, from the hot descendant. Size changes mark layout dirty up the tree
 * through SetDirty and ask the host for a relayout; Layout and CheckLayout then reuse cached
 * bounds when nothing changed. Hot, pressed, captured and focused elements are kept in step with
 * single fields on the host, and key and pointer events bubble to the parent until handled.
 */
using C1.Util.DX;
using System;

namespace C1.Win.DxToolkit
{
    internal class DxElement: IDisposable
    {
        public DxElement()
        {
            // Elements start with empty bounds, auto-sized in both dimensions, isolated from their
            // parent's hot state and inheriting right-to-left. They are enabled and visible by
            // their own setting, but IsVisible and IsEnabled are set only once the element is
            // attached under an effectively visible or enabled parent.
            _flags = FLAG_EmptyBounds | FLAG_Enabled | FLAG_Visible | FLAG_Isolated | FLAG_InheritedRtl |
                     FLAG_AutoWidth | FLAG_AutoHeight;
        }

        protected virtual void RemoveChild(DxElement element)
        {
        }
        /// <summary>
        /// Disposing only detaches the element, through the parent's RemoveChild hook; the base
        /// RemoveChild does nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (_parent != null)
                _parent.RemoveChild(this);
        }

        public IDxHostControl HostControl
        {
            get{ return _hostControl; }
        }

        public DxElement Parent
        {
            get { return _parent; }
        }

        public virtual bool Enabled
        {
            get { return GetFlags(FLAG_Enabled); }
            set
            {
                // The effective state changes only when the own flag actually changes and the
                // parent is itself effectively enabled; under a disabled parent only the own flag
                // is stored. A visible element then repaints itself and its children.
                if (SetFlags(FLAG_Enabled, value) && _parent != null && _parent.IsEnabled)
                {
                    UpdateIsEnabled(value);
                    if (IsVisible)
                    {
                        InvalidateChildren();
                        Invalidate();
                    }
                }
            }
        }

        public bool IsEnabled
        {
            get { return GetFlags(FLAG_IsEnabled); }
        }

        public bool Isolated
        {
            get{ return GetFlags(FLAG_Isolated); }
            set
            {
                // When a hot element changes isolation, its parent's hot chain follows: becoming
                // non-isolated passes hot state up, becoming isolated withdraws it. The returned
                // level picks the repaint: 1 for layers, 2 for a full invalidate.
                if (SetFlags(FLAG_Isolated, value) && _parent != null && IsHot)
                {
                    switch (_parent.UpdateIsHot(!value))
                    {
                        case 1:
                            _parent.InvalidateLayers();
                            break;
                        case 2:
                            _parent.Invalidate();
                            break;
                    }
                }
            }
        }

        public bool Hot
        {
            get { return GetFlags(FLAG_Hot); }
            set
            {
                var hostControl = HostControl;
                // Requires a host and an effectively visible element, and acts only when the flag
                // changes. Setting it first clears the previous hot element's flag and hot chain,
                // repainting as that chain asks, before marking this element and its chain.
                if (hostControl != null && IsVisible && SetFlags(FLAG_Hot, value))
                {
                    if (value)
                    {
                        var oldHotElement = hostControl.HotElement;
                        if (oldHotElement != null)
                        {
                            oldHotElement.ClearFlags(FLAG_Hot);
                            switch (oldHotElement.UpdateIsHot(false))
                            {
                                case 1:
                                    oldHotElement.InvalidateLayers();
                                    break;
                                case 2:
                                    oldHotElement.Invalidate();
                                    break;
                            }
                        }

                        switch (UpdateIsHot(true))
                        {
                            case 1:
                                InvalidateLayers();
                                break;
                            case 2:
                                Invalidate();
                                break;
                        }

                        hostControl.HotElement = this;
                    }
                    else
                    {
                        switch (UpdateIsHot(false))
                        {
                            case 1:
                                InvalidateLayers();
                                break;
                            case 2:
                                Invalidate();
                                break;
                        }

                        hostControl.HotElement = null;
                    }
                }
            }
        }

        public bool IsHot
        {
            get { return GetFlags(FLAG_IsHot); }
        }

        public bool Capture
        {
            get { return GetFlags(FLAG_Capture); }
            set
            {
                var hostControl = HostControl;
                // While any element holds capture, a request to capture is ignored. Releasing
                // clears the host's reference.
                if (hostControl == null || !IsVisible || (value && hostControl.CaptureElement != null))
                    return;

                if (SetFlags(FLAG_Capture, value))
                    hostControl.CaptureElement = value ? this : null;
            }
        }

        public bool Pressed
        {
            get { return GetFlags(FLAG_Pressed); }
            set
            {
                var hostControl = HostControl;
                // Same single-element rule as Capture, followed by a repaint of the whole element
                // or only its layers as PressRedraw or PressRedrawLayers ask.
                if (hostControl == null || !IsVisible || (value && hostControl.PressedElement != null))
                    return;

                if (SetFlags(FLAG_Pressed, value))
                {
                    hostControl.PressedElement = value ? this : null;
                    if (PressRedraw)
                        Invalidate();
                    else if (PressRedrawLayers)
                        InvalidateLayers();
                }
            }
        }

        public bool Focused
        {
            get { return GetFlags(FLAG_Focused); }
            set
            {
                var hostControl = HostControl;
                // Only losing focus is handled here; setting true changes nothing, and focus is
                // gained through Focus().
                if (!value && hostControl != null && SetFlags(FLAG_Focused, value))
                {
                    hostControl.FocusedElement = null;
                    if (FocusRedraw)
                        Invalidate();
                    else if (FocusRedrawLayers)
                        InvalidateLayers();
                }
            }
        }

        public float ActualZoom
        {
            // The zoom factor k recorded by the last CheckLayout call.
            get { return _lastK; }
        }

        public bool TopMost
        {
            get { return GetFlags(FLAG_TopMost); }
            set
            {
                if (SetFlags(FLAG_TopMost, value))
                    Invalidate();
            }
        }

        public bool InheritedRtl
        {
            get { return GetFlags(FLAG_InheritedRtl); }
            set
            {
                // Turning inheritance on copies the parent's current direction at once; turning it
                // off keeps the present value.
                if (SetFlags(FLAG_InheritedRtl, value) && value && _parent != null)
                    InnerSetRtl(_parent.RightToLeft);
            }
        }

        public bool RightToLeft
        {
            get { return GetFlags(FLAG_RightToLeft); }
            set 
            { 
                // An explicit direction stops inheritance, so SetParent no longer overwrites it
                // with the parent's.
                ClearFlags(FLAG_InheritedRtl);
                InnerSetRtl(value);
            }
        }

        private void InnerSetRtl(bool value)
        {
            // UpdateRightToLeft, which also marks layout dirty, runs only on a real change.
            if (GetFlags(FLAG_RightToLeft) != value)
                UpdateRightToLeft(value);
        }

        public virtual bool Visible
        {
            get { return GetFlags(FLAG_Visible); }
            set
            {
                // Effective visibility changes only when the own flag changes under an effectively
                // visible parent. Hiding releases device resources before UpdateIsVisible(false)
                // drops pressed, capture, focus and hot roles and empties the bounds. In both
                // directions the parent is then marked dirty.
                if (SetFlags(FLAG_Visible, value) && _parent != null && _parent.IsVisible)
                {
                    if (!value)
                        DiscardDeviceResources();

                    UpdateIsVisible(value);
                    _parent.SetDirty();
                }
            }
        }

        public bool IsVisible
        {
            get { return GetFlags(FLAG_IsVisible); }
        }

        public float TargetWidth
        {
            get { return _targetWidth; }
            set
            {
                // Assigning a target size switches AutoWidth off. The parent is dirtied when auto
                // was on or the value differs, so assigning 0 to an auto element still counts as a
                // change.
                if (SetFlags(FLAG_AutoWidth, false) || _targetWidth != value)
                {
                    _targetWidth = value;
                    if (_parent != null)
                        _parent.SetDirty();
                }
            }
        }

        public float TargetHeight
        {
            get { return _targetHeight; }
            set
            {
                if (SetFlags(FLAG_AutoHeight, false) || _targetHeight != value)
                {
                    _targetHeight = value;
                    if (_parent != null)
                        _parent.SetDirty();
                }
            }
        }

        public bool AutoWidth
        {
            get { return GetFlags(FLAG_AutoWidth); }
            set
            {
                // Only true is acted on: it resets the target to 0 and dirties the parent if auto
                // was off. Setting false does nothing; assigning TargetWidth is what turns auto
                // off.
                if (value)
                {
                    _targetWidth = 0f;
                    if (SetFlags(FLAG_AutoWidth, true) && _parent != null)
                        _parent.SetDirty();
                }
            }
        }

        public bool AutoHeight
        {
            get { return GetFlags(FLAG_AutoHeight); }
            set
            {
                if (value)
                {
                    _targetHeight = 0f;
                    if (SetFlags(FLAG_AutoHeight, true) && _parent != null)
                        _parent.SetDirty();
                }
            }
        }

        public float MinWidth
        {
            get { return _minWidth; }
            set
            {
                if (_minWidth != value)
                {
                    _minWidth = value;
                    if (_parent != null)
                        _parent.SetDirty();
                }
            }
        }

        public float MinHeight
        {
            get { return _minHeight; }
            set
            {
                if (_minHeight != value)
                {
                    _minHeight = value;
                    if (_parent != null)
                        _parent.SetDirty();
                }
            }
        }

        public float Left
        {
            // Logical coordinate: the pixel bound divided by the parent's last zoom, or by
            // DxConst.DpiK without a parent. Example: PixelLeft 30 under a parent laid out at k
            // 1.5 gives Left 20.
            get { return _bounds.Left / (_parent != null ? _parent._lastK : DxConst.DpiK); }
        }

        public float Top
        {
            get { return _bounds.Top / (_parent != null ? _parent._lastK : DxConst.DpiK); }
        }

        public float Right
        {
            get { return _bounds.Right / (_parent != null ? _parent._lastK : DxConst.DpiK); }
        }

        public float Bottom
        {
            get { return _bounds.Bottom / (_parent != null ? _parent._lastK : DxConst.DpiK); }
        }

        public float Width
        {
            // Logical size cached by the Bounds setter, whereas PixelWidth and PixelHeight read
            // the bounds directly.
            get { return _width; }
        }

        public float Height
        {
            get { return _height; }
        }

        public bool EmptyBounds
        {
            get { return GetFlags(FLAG_EmptyBounds); }
        }

        public float PixelLeft
        {
            get { return _bounds.Left; }
        }

        public float PixelTop
        {
            get { return _bounds.Top; }
        }

        public float PixelRight
        {
            get { return _bounds.Right; }
        }

        public float PixelBottom
        {
            get { return _bounds.Bottom; }
        }

        public float PixelWidth
        {
            get { return _bounds.Width; }
        }

        public float PixelHeight
        {
            get { return _bounds.Height; }
        }

        public void Invalidate()
        {
            // Elements that are not effectively visible do not repaint. The parent is told its
            // content changed, which by default bubbles to the root, and the host is asked to
            // repaint.
            if (GetFlags(FLAG_IsVisible))
            {
                if (_parent != null)
                    _parent.ContentInvalidated();

                if (_hostControl != null)
                    _hostControl.Invalidate();
            }
        }

        public void InvalidateLayers()
        {
            if (GetFlags(FLAG_IsVisible))
            {
                // Walks up to the nearest DxScrollViewer ancestor and notifies that viewer's
                // parent, skipping the ancestors in between. Without such an ancestor only the
                // host is invalidated.
                for (var p = _parent; p != null; p = p.Parent)
                {
                    if (p is DxScrollViewer)
                    {
                        if ((p = p.Parent) != null)
                            p.ContentInvalidated();

                        break;
                    }
                }

                if (_hostControl != null)
                    _hostControl.Invalidate();
            }
        }

        public bool Focus()
        {
            var hostControl = HostControl;
            if (hostControl != null && IsVisible)
            {
                // Focus goes to this element or its nearest focusable ancestor; if that one is
                // already focused nothing changes. The previous holder loses its flag and repaints
                // first. Returns false without a host, when not effectively visible, or when
                // nothing on the chain is focusable.
                var p = this;
                do
                {
                    if (p.Focusable)
                    {
                        var focusedElement = hostControl.FocusedElement;
                        if (focusedElement == p)
                            return true;

                        if (focusedElement != null)
                        {
                            focusedElement.ClearFlags(FLAG_Focused);
                            if (focusedElement.FocusRedraw)
                                focusedElement.Invalidate();
                            else if (focusedElement.FocusRedrawLayers)
                                focusedElement.InvalidateLayers();
                        }

                        p.SetFlags(FLAG_Focused);
                        hostControl.FocusedElement = p;
                        if (p.FocusRedraw)
                            p.Invalidate();
                        else if (p.FocusRedrawLayers)
                            p.InvalidateLayers();

                        return true;
                    }
                    p = p.Parent;

                } while (p != null);
            }

            return false;
        }

        public bool IsParent(DxElement e)
        {
            // True when e is a strict ancestor of this element. IsChild below answers the reverse:
            // whether e is a strict descendant.
            for (var p = _parent; p != null; p = p.Parent)
                if (p == e)
                    return true;

            return false;
        }

        public bool IsChild(DxElement e)
        {
            for (var p = e._parent; p != null; p = p.Parent)
                if (p == this)
                    return true;

            return false;
        }

        internal bool GetChildBounds(DxElement element, bool cropped, out RectF bounds)
        {
            // Converts element's bounds into this element's coordinates by adding the offset of
            // each ancestor strictly between them; this element's own offset is not added.
            // Example: bounds from (5,5) to (15,15) in a child at (20,30) of this give (25,35) to
            // (35,45). Returns false for empty bounds, or when the walk reaches null because this
            // is not an ancestor, which includes element being this.
            bounds = RectF.Empty;
            if (element.EmptyBounds)
                return false;

            RectF rc = element.Bounds;

            for (DxElement e = element.Parent; e != this; e = e.Parent)
            {
                if (e == null)
                    return false;

                var rect = e.Bounds;

                rc.Offset(rect.Left, rect.Top);
                // With cropped set, the rectangle is clipped to each ancestor's bounds in the same
                // parent space, and the call fails as soon as nothing is left.
                if (cropped)
                {
                    rc.IntersectFast(ref rect);
                    if (!rc.HasSpace)
                        return false;
                }
            }

            bounds = rc;
            return true;
        }

        internal bool AutoSized
        {
            // Set by a parent's layout when the element was measured with an open dimension. It
            // keeps CheckLayout from reusing cached bounds and lets SetDirty continue past this
            // element.
            get { return GetFlags(FLAG_AutoSized); }
            set { SetFlags(FLAG_AutoSized, value); }
        }

        internal void SetBoundsEmpty()
        {
            _bounds = RectF.Empty;
            _width = 0f;
            _height = 0f;
            // Dirty layout is cleared too, so an emptied element stays clean until something marks
            // it again.
            ClearFlags(FLAG_AutoSized|FLAG_DirtyLayout);
            SetFlags(FLAG_EmptyBounds);
        }

        internal RectF Bounds
        {
            get { return _bounds; }
            set
            {
                // A rectangle without positive width and height empties the element instead of
                // being stored.
                if (value.Right <= value.Left || value.Bottom <= value.Top)
                {
                    SetBoundsEmpty();
                    return;
                }

                _bounds = value;
                // The logical size uses the parent's zoom from its own CheckLayout. Example: a
                // pixel width of 150 at k 1.5 gives Width 100.
                var k = _parent != null ? _parent._lastK : DxConst.DpiK;
                _width = value.Width / k;
                _height = value.Height / k;
                ClearFlags(FLAG_EmptyBounds | FLAG_DirtyLayout);
            }
        }

        internal void SetPixelX(float value)
        {
            // Moves the element without touching flags or the cached logical size.
            _bounds.X = value;
        }

        internal void SetPixelY(float value)
        {
            _bounds.Y = value;
        }

        internal void SetParent(DxElement parent)
        {
            // Detaching releases every role held with the host. IsHot can come from a hot
            // descendant, so the host's hot element itself is cleared and its chain withdrawn,
            // which clears IsHot along that chain where it is not isolated.
            if (parent == null)
            {
                if (Pressed)
                {
                    ClearFlags(FLAG_Pressed);
                    _hostControl.PressedElement = null;
                }

                if (Capture)
                {
                    ClearFlags(FLAG_Capture);
                    _hostControl.CaptureElement = null;
                }

                if (Focused)
                {
                    ClearFlags(FLAG_Focused);
                    _hostControl.FocusedElement = null;
                }

                if (IsHot)
                {
                    var hostControl = _hostControl;
                    var hot = hostControl.HotElement;
                    hot.ClearFlags(FLAG_Hot);
                    hot.UpdateIsHot(false);
                    hostControl.HotElement = null;
                }

                if (IsEnabled)
                    UpdateIsEnabled(false);
                if (IsVisible)
                {
                    DiscardDeviceResources();
                    UpdateIsVisible(false);
                }

                // The host is cleared last because the steps above still reach it through
                // _hostControl.
                SetHostControl(null);
            }

            _parent = parent;
            if (parent != null)
            {
                // Attaching takes the parent's host and, when inheriting, its direction. Effective
                // enabled and visible are set only if both the parent's effective state and the
                // own setting allow it.
                SetHostControl(parent._hostControl);
                if (InheritedRtl)
                    InnerSetRtl(parent.RightToLeft);
                if (parent.IsEnabled && Enabled)
                    UpdateIsEnabled(true);
                if (parent.IsVisible && Visible)
                    UpdateIsVisible(true);
            }
        }

        internal bool DirtyLayout
        {
            get { return GetFlags(FLAG_DirtyLayout); }
        }

        internal void SetDirty()
        {
            // Only effectively visible elements propagate. Walking up, each element is marked
            // dirty; reaching one already dirty ends the call with no notification. The walk stops
            // after the first element that is neither empty nor auto-sized, leaving its parent
            // unmarked. Then the content change is reported and the host is asked to update
            // layout.
            if (GetFlags(FLAG_IsVisible))
            {
                var p = this;
                do
                {
                    if (!p.SetFlags(FLAG_DirtyLayout, true))
                        return;

                    if (!p.AnyFlags(FLAG_EmptyBounds | FLAG_AutoSized))
                        break;

                    p = p.Parent;

                } while (p != null);

                ContentInvalidated();

                if (_hostControl != null)
                    _hostControl.UpdateLayout(false);
            }
        }

        internal bool CheckLayout(ref float width, ref float height, float k)
        {
            // Cached bounds are reused only when the element is not empty, auto-sized or dirty,
            // was laid out at the same k, and each requested size is 0 or equal to the cached one.
            // Example: cached 100 by 40 at k 1, called with width 0, height 40 and k 1, returns
            // true with width 100; the same call at k 1.25 returns false and records 1.25.
            if (!AnyFlags(FLAG_EmptyBounds | FLAG_AutoSized | FLAG_DirtyLayout) && _lastK == k)
            {
                var elementWidth = _bounds.Width;
                var elementHeight = _bounds.Height;
                if (width  == 0f || width  == elementWidth)
                {
                    if (height == 0f || height == elementHeight)
                    {
                        width = elementWidth;
                        height = elementHeight;
                        return true;
                    }
                }
            }

            _lastK = k;
            return false;
        }

        private int UpdateIsHot(bool value)
        {
            // Returns the repaint level this element wants: 2 for a full invalidate, 1 for layers,
            // 0 for none. Unless isolated, the change passes to the parent and the higher level
            // wins, except that a DxScrollViewer parent's 2 is lowered to 1. Example: a layer-only
            // child (1) under a scroll viewer with HotRedraw returns 1.
            int result = HotRedraw ? 2 : (HotRedrawLayers ? 1 : 0);
            SetFlags(FLAG_IsHot, value);
            if (_parent != null && !GetFlags(FLAG_Isolated))
            {
                var r = _parent.UpdateIsHot(value);
                if (r == 2 && _parent is DxScrollViewer)
                    r = 1;
                if (result < r)
                     result = r;
            }

            return result;
        }

        internal virtual int Cursor
        {
            // Cursor and tooltip fall back to the parent's values, ending at 0 and an empty string
            // at the root.
            get { return _parent != null ? _parent.Cursor : 0; }
        }

        internal virtual String ToolTipText
        {
            get { return _parent != null ? _parent.ToolTipText : string.Empty; }
        }

        internal virtual void SetHostControl(IDxHostControl hostControl)
        {
            _hostControl = hostControl;
        }

        internal virtual void UpdateRightToLeft(bool value)
        {
            if (value)
                SetFlags(FLAG_RightToLeft);
            else
                ClearFlags(FLAG_RightToLeft);
            SetDirty();
        }

        internal virtual void UpdateIsEnabled(bool value)
        {
            if (value)
                SetFlags(FLAG_IsEnabled);
            else
                ClearFlags(FLAG_IsEnabled);
        }

        internal virtual void UpdateIsVisible(bool value)
        {
            if (value)
                SetFlags(FLAG_IsVisible);
            else
            {
                // Hiding releases the pressed, capture, focus and hot roles as detaching does,
                // then empties the bounds.
                if (Pressed)
                {
                    ClearFlags(FLAG_Pressed);
                    _hostControl.PressedElement = null;
                }

                if (Capture)
                {
                    ClearFlags(FLAG_Capture);
                    _hostControl.CaptureElement = null;
                }

                if (Focused)
                {
                    ClearFlags(FLAG_Focused);
                    _hostControl.FocusedElement = null;
                }

                if (IsHot)
                {
                    var hostControl = _hostControl;
                    var hot = hostControl.HotElement;
                    hot.ClearFlags(FLAG_Hot);
                    hot.UpdateIsHot(false);
                    hostControl.HotElement = null;
                }

                ClearFlags(FLAG_IsVisible);
                SetBoundsEmpty();
            }
        }

        internal virtual void DiscardDeviceResources()
        {
        }

        internal virtual void DiscardDeviceIndependentResources()
        {
        }

        /// <summary>
        /// Capability and repaint switches all default to false in the base element.
        /// </summary>
        internal virtual bool Focusable
        {
            get { return false; }
        }
        internal virtual bool FocusRedraw
        {
            get { return false; }
        }

        internal virtual bool FocusRedrawLayers
        {
            get { return false; }
        }

        internal virtual void OnIsInputKey(DxKeyEventArgs e)
        {
            // Key events bubble up the parent chain until a handler marks them handled.
            if (!e.Handled && _parent != null)
                _parent.OnIsInputKey(e);
        }

        internal virtual void OnKeyDown(DxKeyEventArgs e)
        {
            if (!e.Handled && _parent != null)
                _parent.OnKeyDown(e);
        }

        internal virtual void OnKeyUp(DxKeyEventArgs e)
        {
            if (!e.Handled && _parent != null)
                _parent.OnKeyUp(e);
        }

        internal virtual void OnKeyChar(DxKeyCharEventArgs e)
        {
            if (!e.Handled && _parent != null)
                _parent.OnKeyChar(e);
        }

        internal virtual bool HitTestable
        {
            get { return false; }
        }

        internal virtual bool CanCapture
        {
            get { return false; }
        }

        internal virtual bool HotRedraw
        {
            get { return false; }
        }

        internal virtual bool HotRedrawLayers
        {
            get { return false; }
        }

        internal virtual bool PressRedraw
        {
            get { return false; }
        }

        internal virtual bool PressRedrawLayers
        {
            get { return false; }
        }

        internal virtual bool SupportsPanning
        {
            get { return false; }
        }

        internal virtual DxElement HitTest(float x, float y)
        {
            // The point is in the parent's coordinates, the same space as _bounds.
            return HitTestable && IsVisible && !EmptyBounds && _bounds.Contains(x, y) ? this : null;
        }

        internal virtual void OnPointerEvent(DxPointerEventArgs e)
        {
            if (!e.Handled && _parent != null)
            {
                // Coordinates are shifted by this element's offset before bubbling, so each level
                // receives them relative to itself.
                e.X += _bounds.Left;
                e.Y += _bounds.Top;
                _parent.OnPointerEvent(e);
            }
        }

        internal virtual void Layout(float k)
        {
            // Relayouts only dirty elements, passing the current pixel size as constraints; an
            // empty element passes 0, which leaves it free to size itself.
            if (GetFlags(FLAG_DirtyLayout))
            {
                float width = _bounds.Width;
                float height = _bounds.Height;

                Layout(ref width, ref height, k);
                ClearFlags(FLAG_DirtyLayout);
            }
        }

        internal virtual void Layout(ref float width, ref float height, float k)
        {
            // The base element has no content. It records k through CheckLayout, which may replace
            // the sizes with the cached ones.
            CheckLayout(ref width, ref height, k);
        }

        internal virtual bool LayoutCompleted()
        {
            return true;
        }

        internal virtual bool HasTopLayer
        {
            get { return false; }
        }

        internal virtual bool HasBottomLayer
        {
            get { return false; }
        }

        internal virtual void RenderTopLayer(float offsetX, float offsetY, RectF clipRect)
        {
        }

        internal virtual void RenderBottomLayer(float offsetX, float offsetY, RectF clipRect)
        {
        }

        internal virtual void Render(float offsetX, float offsetY, RectF clipRect)
        {
        }

        internal virtual void ContentInvalidated()
        {
            if (_parent != null)
                _parent.ContentInvalidated();
        }

        internal virtual void InvalidateChildren()
        {
        }

        internal bool GetFlags(uint flags)
        {
            // True only when every bit in flags is set; AnyFlags needs just one.
            return (_flags & flags) == flags;
        }

        internal bool AnyFlags(uint flags)
        {
            return (_flags & flags) != 0;
        }

        internal void SetFlags(uint flags)
        {
            _flags |= flags;
        }

        internal bool SetFlags(uint flags, bool value)
        {
            // Returns whether anything changed: setting reports true if any bit was clear,
            // clearing if any bit was set. Callers rely on this to act only on real transitions.
            if (value)
            {
                if ((_flags & flags) != flags)
                {
                    _flags |= flags;
                    return true;
                }
            }
            else if ((_flags & flags) != 0)
            {
                _flags &= ~flags;
                return true;
            }

            return false;
        }

        internal void ClearFlags(uint flags)
        {
            _flags &= ~flags;
        }

        /// <summary>
        /// Bits of _flags. Visible, Enabled and Hot are the element's own settings; IsVisible,
        /// IsEnabled and IsHot are the effective states. Bits are shared with derived elements, as
        /// DxDockPanel does with FLAG_OrphanedKeys.
        /// </summary>
        internal const uint FLAG_EmptyBounds          = 0x00000001;
        internal const uint FLAG_DirtyLayout          = 0x00000002;
        internal const uint FLAG_LayoutUpdated        = 0x00000004;
        internal const uint FLAG_AutoWidth            = 0x00000008;
        internal const uint FLAG_AutoHeight           = 0x00000010;
        internal const uint FLAG_AutoSized            = 0x00000020;
        internal const uint FLAG_Vertical             = 0x00000040;
        internal const uint FLAG_InverseFlow          = 0x00000080;
        internal const uint FLAG_JustifyToSpread      = 0x00000100;
        internal const uint FLAG_UniformItemWidth     = 0x00000200;
        internal const uint FLAG_UniformItemHeight    = 0x00000400;
        internal const uint FLAG_TopMost              = 0x00000800;
        internal const uint FLAG_Visible              = 0x00001000;
        internal const uint FLAG_IsVisible            = 0x00002000;
        internal const uint FLAG_OrphanedKeys         = 0x00004000;
        internal const uint FLAG_Enabled              = 0x00008000;
        internal const uint FLAG_IsEnabled            = 0x00010000;
        internal const uint FLAG_Isolated             = 0x00020000;
        internal const uint FLAG_Hot                  = 0x00040000;
        internal const uint FLAG_IsHot                = 0x00080000;
        internal const uint FLAG_Capture              = 0x00100000;
        internal const uint FLAG_Pressed              = 0x00200000;
        internal const uint FLAG_Focused              = 0x00400000;
        internal const uint FLAG_InheritedRtl         = 0x00800000;
        internal const uint FLAG_RightToLeft          = 0x01000000;

        private uint _flags;
        private IDxHostControl _hostControl;
        private DxElement _parent;
        private float _targetWidth;
        private float _targetHeight;
        private float _minWidth;
        private float _minHeight;
        /// <summary>
        /// Zoom k of the last layout; children compute their logical coordinates and sizes with
        /// their parent's value.
        /// </summary>
        private float _lastK;
        private float _width;
        private float _height;
        /// <summary>
        /// Pixel rectangle relative to the parent element.
        /// </summary>
        private RectF _bounds;
    }
}
