/*
 * Implements a horizontal or vertical scroll bar element drawn with Direct2D: two arrow buttons, a
 * track and a proportional thumb that map a float value between a minimum and a maximum. Layout
 * works out every part rectangle from style metrics scaled by display density, and
 * UpdateThumbPosition places the thumb from the value. Render then paints each part by its hover
 * or press state. Pointer and touch input pick a pressed part, then step or drag the value,
 * raising Scroll (whose handler may rewrite the new value) before ValueChanged. A nested timer
 * animation repeats arrow and track steps while the button is held, and a nested Style holds
 * themeable colors, sizes, delays and recolored arrow glyphs.
 */
using C1.Util.DX.Direct2D;
using System;
using C1.Win.Themes.Shared;
using C1.Win.Touch;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Value, range and step sizes are plain floats, and every part rectangle is derived from them
    /// in Layout. The pointer, touch and animation paths all read and mutate the same fields, so
    /// Layout must have run with a host control set before hit testing, input or rendering can use
    /// the bounds.
    /// </summary>
    internal class DxScrollBar : DxElement, ITouchDestination
    {
        /// <summary>
        /// Key under which the host's style set holds the Style used by this element.
        /// </summary>
        internal const string StyleName = "DxScrollBar";

        /// <summary>
        /// Track length used only when Layout has to invent a default length. With the ResetValues
        /// defaults at k = 1, a horizontal bar gets (16 + 1) * 2 + 50 = 84 units wide.
        /// </summary>
        private const float DefaultTrackLength          = 50;  // 換算到一倍顯示密度下。
        /// <summary>
        /// During a thumb drag, a pointer farther than this across the bar (times ActualZoom)
        /// zeroes the drag offset, so the thumb snaps back to where the drag started and the value
        /// returns to the value at press time.
        /// </summary>
        private const float MaxDistanceToThumb          = 150; // 換算到一倍顯示密度下。

        /// <summary>
        /// Identifier of the repeat animation. The press handler, the release handler and the
        /// animation constructor all use it, so the host lookup on release finds the instance that
        /// the press added.
        /// </summary>
        private const int DxScrollBarAnimationID        = -601;

        /// <summary>
        /// Thin strip on the content side, painted with the MarginInner color. Horizontal bars have
        /// it along the top edge with height marginInner; vertical bars have it on the left edge,
        /// or on the right edge in right-to-left mode.
        /// </summary>
        private C1.Util.DX.RectF _marginBounds;
        /// <summary>
        /// Area inside all margins that holds both arrows and the track. Layout leaves it Empty
        /// when there is too little room, so every Contains test against it fails and no press is
        /// accepted.
        /// </summary>
        private C1.Util.DX.RectF _activeBounds;
        private C1.Util.DX.RectF _lowerArrBounds;
        private C1.Util.DX.RectF _upperArrBounds;
        /// <summary>
        /// Hit area and position of the thumb, including its along-axis padding. _thumbBounds below
        /// is the inset rectangle that is actually painted; UpdateThumbPosition and HandleThumbMove
        /// shift both by the same amount so the padding offset between them is kept.
        /// </summary>
        private C1.Util.DX.RectF _thumbActiveBounds;
        private C1.Util.DX.RectF _thumbBounds;
        /// <summary>
        /// Per-part visual states. A part in Pressed keeps that state through UpdatePartStates
        /// until the release handler sets it back to Normal.
        /// </summary>
        private PartState _lowerArrState;
        private PartState _upperArrState;
        private PartState _lowerTrackState;
        private PartState _upperTrackState;
        private PartState _trackState;
        private PartState _thumbState;
        /// <summary>
        /// Part on which the left button went down, or None when nothing is held. The repeat
        /// animation reads it on every tick to decide what to step.
        /// </summary>
        private SBPart _pressedPart;
        private float _maximum = 100;
        private float _minimum;
        private float _smallChange = 1;
        /// <summary>
        /// The raw value is what Layout, PerformClick, UpdateThumbPosition and the drag code use,
        /// while the LargeChange getter caps it at the range. With a page of 10 on 0..100, arrows,
        /// tracks and dragging can reach only values 0 through 90.
        /// </summary>
        private float _largeChange = 10;   // 一整頁與一半頁的差距就在於這裡，一整頁時會大於_maximum - _minimum
        private float _value;
        /// <summary>
        /// Last pointer position in element-local coordinates. Render uses it to refresh hover
        /// states, and the animation uses it to test whether the pointer is still over the held
        /// track segment.
        /// </summary>
        private float _lastX;
        private float _lastY;
        private bool _vertical;
        /// <summary>
        /// Set by UpdatePartStates when the element is disabled or the range fits in one page. It
        /// blocks new presses and makes Render draw one plain track with no thumb.
        /// </summary>
        private bool _disabledScroll;
        /// <summary>
        /// True only when the last Layout found room for a thumb and the page was smaller than the
        /// range.
        /// </summary>
        private bool _thumbVisible;
        /// <summary>
        /// Set when the active area is shorter than two arrow buttons or thinner than half a unit.
        /// Render then paints only the background and the margin strip.
        /// </summary>
        private bool _empty;
        /// <summary>
        /// Drag anchor: the pointer position and thumb location at press time, plus the value at
        /// press time in _thumbValue. HandleThumbMove measures each move from this anchor rather
        /// than from the previous move, so returning the pointer to the press point restores the
        /// starting value exactly.
        /// </summary>
        private C1.Util.DX.Point2F _thumbClickXY;
        private C1.Util.DX.Point2F _thumbClickAB;
        private float _thumbValue;
        /// <summary>
        /// Content element tied to this bar. It receives focus on press and wheel events not
        /// modified by Control. PerformClick searches it and its ancestors for a DxScrollViewer.
        /// </summary>
        private DxElement _scrollableElement;
        /// <summary>
        /// Null until a host control is attached. Layout, Render and the drawing helpers read it
        /// without a null check, so they require a host.
        /// </summary>
        private Style _style;

        /// <summary>
        /// Orientation is fixed at construction; nothing changes _vertical afterwards.
        /// </summary>
        public DxScrollBar(bool vertical)
        {
            _vertical = vertical;
        }

        public bool VerticalScroll => _vertical;

        public DxElement ScrollableElement
        {
            get => _scrollableElement; set => _scrollableElement = value;
        }

        /// <summary>
        /// The setter clamps to [Minimum, Maximum], unlike the input paths, which stop at Maximum
        /// minus the raw page. It raises ValueChanged only on a real change and never raises
        /// Scroll. The thumb is moved here only when visible and shown; otherwise the next Layout
        /// repositions it through UpdateThumbPosition.
        /// </summary>
        public float Value
        {
            get => _value;
            set
            {
                if (value < _minimum)
                    value = _minimum;
                if (value > _maximum)
                    value = _maximum;
                if (_value != value)
                {
                    _value = value;
                    if (_thumbVisible && IsVisible && UpdateThumbPosition())
                        Invalidate();
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Raising the minimum above the maximum drags the maximum along. A value below the new
        /// minimum is pulled up through the Value setter, so ValueChanged fires before _minimum is
        /// stored. Example: min 0 to 50 with max 30 and value 10 gives max 50, value 50, then min
        /// 50. SetDirty is called because thumb length depends on the range.
        /// </summary>
        public float Minimum
        {
            get => _minimum;
            set
            {
                if (_minimum != value)
                {
                    if (_maximum < value)
                        _maximum = value;
                    if (_value < value)
                        Value = value;
                    _minimum = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Mirror of Minimum: lowering the maximum below the minimum drags the minimum down, and a
        /// larger value is pulled down through Value before _maximum is stored. For example, max
        /// 100 to 40 with value 70 sets value 40 first. SetDirty triggers relayout because thumb
        /// size and visibility depend on the range.
        /// </summary>
        public float Maximum
        {
            get => _maximum;
            set
            {
                if (_maximum != value)
                {
                    if (_minimum > value)
                        _minimum = value;
                    if (_value > value)
                        Value = value;
                    _maximum = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// The getter never returns more than the raw large change: small 20 with large 10 reads
        /// back 10. The setter rejects zero or negative steps and does not call SetDirty, since no
        /// bounds depend on the small step.
        /// </summary>
        public float SmallChange
        {
            get => Math.Min(_smallChange, _largeChange); set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(nameof(SmallChange));
                _smallChange = value;
            }
        }

        /// <summary>
        /// Raised only by the user input paths (PerformClick and HandleThumbMove) before the value
        /// is stored. Whatever NewValue holds after the handlers return is what gets applied.
        /// </summary>
        public event EventHandler<DxScrollEventArgs> Scroll;
        internal void OnScroll(DxScrollEventArgs sea)
            => Scroll?.Invoke(this, sea);

        /// <summary>
        /// Raised after every stored value change, including changes made through the Value,
        /// Minimum and Maximum setters.
        /// </summary>
        public event EventHandler ValueChanged;
        internal void OnValueChanged()
            => ValueChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The getter caps the page at the range, so a raw 150 on 0..100 reads back 100. The setter
        /// rejects zero or negative pages and calls SetDirty on change, because thumb length and
        /// visibility are computed from the raw page in Layout.
        /// </summary>
        public float LargeChange
        {
            get => Math.Min(_largeChange, _maximum - _minimum); set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(nameof(LargeChange));
                if (_largeChange != value)
                {
                    _largeChange = value;
                    SetDirty();
                }
            }
        }

        internal override bool CanCapture => true;
        internal override int Cursor => 0;

        internal override bool HitTestable => true;
        internal override bool HotRedraw => true;

        /// <summary>
        /// The style comes from the host's StyleSet under StyleName, with a factory that supplies a
        /// new Style. Detaching from a host clears it, after which layout and drawing cannot run.
        /// </summary>
        internal override void SetHostControl(IDxHostControl hostControl)
        {
            base.SetHostControl(hostControl);
            if (hostControl != null)
            {
                _style = (Style)hostControl.StyleSet.GetStyle(StyleName, () => new Style());
            }
            else
            {
                _style = null;
            }
        }

        /// <summary>
        /// Refreshing hover states is a side effect of hit testing, and the element repaints only
        /// when a state actually changed. x and y are in the same space as Bounds, so subtracting
        /// its origin gives the element-local point used by UpdatePartStates. The element is
        /// returned only when visible and the point lies inside Bounds.
        /// </summary>
        internal override DxElement HitTest(float x, float y)
        {
            var rc = Bounds;
            if (IsVisible)
            {
                // 如果是觸控這裡傳出去的x, y並非以螢幕為座標，因此不做終止滑鼠移過來的互動
                if (!HostControl.HitTestFromTouch && UpdatePartStates(x - rc.Left, y - rc.Top))
                    Invalidate();
                if (rc.Contains(x, y))
                    return this;
            }
            return null;
        }

        /// <summary>
        /// width and height are both input and output: non-positive requests are replaced by the
        /// default thickness and length. k scales every style metric. Margins then shrink the
        /// working rectangle, arrows are placed at both ends, and a thumb whose length is
        /// proportional to page/range is placed between them.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            // When CheckLayout returns true, the method returns at once and every bound computed
            // earlier is kept.
            if (CheckLayout(ref width, ref height, k))
                return;

            // Cleared first so that every early return below leaves no clickable area behind.
            _activeBounds = C1.Util.DX.RectF.Empty;

            var style = _style;
            if (!_vertical)
            {
                if (width <= 0)
                    width = ((style[StyleFloat.ButtonSize] + style[StyleFloat.MarginOuter]) * 2 + DefaultTrackLength) * k;
                if (height <= 0)
                    height = style[StyleFloat.DefaultThickness] * k;
            }
            else
            {
                if (height <= 0)
                    height = ((style[StyleFloat.ButtonSize] + style[StyleFloat.MarginOuter]) * 2 + DefaultTrackLength) * k;
                if (width <= 0)
                    width = style[StyleFloat.DefaultThickness] * k;
            }


            _marginBounds = new C1.Util.DX.RectF(0, 0, width, height);
            var rc = _marginBounds;
            var marginAlong = style[StyleFloat.MarginAlong] * k;
            var marginInner = style[StyleFloat.MarginInner] * k;
            var marginOuter = style[StyleFloat.MarginOuter] * k;
            // Button and minimum thumb sizes are floored at 3 units so that a zero theme metric
            // still leaves a visible, hittable part.
            var buttonSize  = Math.Max(3, style[StyleFloat.ButtonSize] * k);
            var thumbMinSize = Math.Max(3, style[StyleFloat.ThumbMinSize] * k);
            var thumbPaddingAlong = style[StyleFloat.ThumbPaddingAlong] * k;
            var thumbPaddingAside = style[StyleFloat.ThumbPaddingAside] * k;

            // The minimum includes the padding at both thumb ends, so the painted thumb, once
            // inset by that padding, still spans at least ThumbMinSize.
            thumbMinSize += thumbPaddingAlong * 2;
            // MarginAlong is taken at both ends of the bar, MarginInner on the content side and
            // MarginOuter on the far edge. Example with defaults, horizontal, height 17: rc starts
            // at y 1 and is 15 high.
            if (!_vertical)
            {
                (_marginBounds).Height = marginInner;
                rc.X += marginAlong;
                rc.Width -= marginAlong + marginAlong;
                rc.Y += marginInner;
                rc.Height -= marginInner + marginOuter;
            }
            else
            {
                (_marginBounds).Width = marginInner;
                rc.Width -= marginInner + marginOuter;
                rc.Y += marginAlong;
                rc.Height -= marginAlong + marginAlong;
                // In right-to-left mode a vertical bar puts the outer margin on the left and moves
                // the inner strip to the right edge. rc.Right here equals width minus marginInner.
                if (!RightToLeft)
                    rc.X += marginInner;
                else
                {
                    rc.X += marginOuter;
                    (_marginBounds).X = rc.Right;
                }
            }

            // The bar is treated as empty when the long side cannot hold both buttons or the
            // thickness is under half a unit. Returning here skips arrow and thumb placement
            // entirely.
            _empty = false;
            if (!_vertical)
            {
                if (rc.Width < buttonSize * 2 || rc.Height < 0.5f)
                {
                    _empty = true;
                    return;
                }
            }
            else
            {
                if (rc.Height < buttonSize * 2 || rc.Width < 0.5f)
                {
                    _empty = true;
                    return;
                }
            }

            _activeBounds = rc;
            // Hidden by default and shown only when the page, track length and thickness checks
            // below all pass.
            _thumbVisible = false;
            var diff = _maximum - _minimum;
            if (!_vertical)
            {
                _lowerArrBounds = new C1.Util.DX.RectF(rc.X, rc.Y, buttonSize, rc.Height);
                _upperArrBounds = new C1.Util.DX.RectF(rc.Right - buttonSize, rc.Y, buttonSize, rc.Height);
                // A thumb exists only when 0 < page < range; a page equal to or larger than the
                // range leaves just arrows and a plain track.
                if (_largeChange < diff && _largeChange > 0)
                {
                    rc.X += buttonSize;
                    rc.Width -= buttonSize * 2;
                    // The track between the arrows must be longer than the minimum thumb, and the
                    // thickness must hold the aside padding on both sides plus 3 units.
                    if (rc.Width > thumbMinSize && rc.Height >= thumbPaddingAside * 2 + 3)
                    {
                        _thumbVisible = true;
                        // Thumb length is page/range of the track, floored at the minimum.
                        // Example: a 200-wide track area minus two 16 buttons is 168; page 10 on
                        // range 100 gives max(16, 16.8) = 16.8.
                        rc.Width = Math.Max(thumbMinSize, _largeChange * rc.Width / diff);
                        _thumbActiveBounds = rc;
                        rc.X += thumbPaddingAlong;
                        rc.Width -= thumbPaddingAlong * 2;
                        rc.Y += thumbPaddingAside;
                        rc.Height -= thumbPaddingAside * 2;
                        _thumbBounds = rc;
                        // Positioning needs the thumb length and the lower arrow length set just
                        // above, so this call must come after them.
                        UpdateThumbPosition();
                    }
                }
            }
            else
            {
                _lowerArrBounds = new C1.Util.DX.RectF(rc.X, rc.Y, rc.Width, buttonSize);
                _upperArrBounds = new C1.Util.DX.RectF(rc.X, rc.Bottom - buttonSize, rc.Width, buttonSize);
                if (_largeChange < diff && _largeChange > 0)
                {
                    rc.Y += buttonSize;
                    rc.Height -= buttonSize * 2;
                    if (rc.Height > thumbMinSize && rc.Width >= thumbPaddingAside * 2 + 3)
                    {
                        _thumbVisible = true;
                        rc.Height = Math.Max(thumbMinSize, _largeChange * rc.Height / diff);
                        _thumbActiveBounds = rc;
                        rc.Y += thumbPaddingAlong;
                        rc.Height -= thumbPaddingAlong * 2;
                        rc.X += thumbPaddingAside;
                        rc.Width -= thumbPaddingAside * 2;
                        _thumbBounds = rc;
                        UpdateThumbPosition();
                    }
                }
            }
        }

        /// <summary>
        /// offsetX and offsetY move the element bounds into render-target space. After the
        /// background, everything is drawn in element-local coordinates through a translation
        /// transform. The clip and transform are pushed and reset again at the end.
        /// </summary>
        internal override void Render(float offsetX, float offsetY, C1.Util.DX.RectF clipRect)
        {
            var rc = Bounds;
            rc.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref rc);
            if (!clipRect.HasSpace)
                return;

            var hc = HostControl;
            var brush = hc.SolidBrush;
            var rt = hc.DeviceContext;

            var style = _style;

            // While a part is held, the pointer handlers drive the states, so they are refreshed
            // here only when nothing is pressed. The point (-1, -1) lies outside the active area
            // and returns every part to Normal, or Disabled when scrolling is off.
            if (_pressedPart == SBPart.None)
            {
                if (IsHot)
                {
                    UpdatePartStates(_lastX, _lastY);
                }
                else
                {
                    UpdatePartStates(-1, -1);
                }
            }
            rt.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);

            // 背景
            var color = style[StyleColor.Background];
            // Fills with alpha at or below 0.003 are skipped, which is under one 8-bit alpha step
            // (1/255 ≈ 0.0039). Transparent Empty style colors therefore cost no draw call.
            if (color.A > 0.003f)
            {
                brush.SetColor(color);
                rt.FillRectangle(rc, brush);
            }

            // The element origin is saved because DrawArrow replaces the transform and must add
            // this origin back itself.
            var dx = rc.Left;
            var dy = rc.Top;
            rt.Transform = C1.Util.DX.Matrix3x2.Translation(rc.Left, rc.Top);

            // MarginInner
            color = style[StyleColor.MarginInner];
            if (color.A > 0.003f)
            {
                rc = _marginBounds;
                if (rc.Width > 0.5f && rc.Height > 0.5f)
                {
                    brush.SetColor(color);
                    rt.FillRectangle(rc, brush);
                }
            }

            if (!_empty)
            {
                DrawArrow(rt, brush, _lowerArrState, false, dx, dy);
                DrawArrow(rt, brush, _upperArrState, true, dx, dy);

                var lowerArr = _lowerArrBounds;
                var upperArr = _upperArrBounds;
                // A disabled or thumbless bar draws one continuous track between the arrows, and
                // the thumb is not drawn at all.
                if (_thumbVisible && !_disabledScroll)
                {
                    var rcThumb = _thumbActiveBounds;
                    // The thumb span is first filled with the whole-track state and the thumb is
                    // drawn over it. Then the two segments on either side of the thumb are filled
                    // with their own hover or pressed states.
                    DrawTrack(rt, brush, _trackState, rcThumb);
                    DrawThumb(rt, brush);

                    C1.Util.DX.RectF bTrackLower, bTrackUpper;
                    if (!_vertical)
                    {
                        bTrackLower = new C1.Util.DX.RectF(lowerArr.Right, lowerArr.Top, rcThumb.Left - lowerArr.Right, lowerArr.Height);
                        bTrackUpper = new C1.Util.DX.RectF(rcThumb.Right, lowerArr.Top, upperArr.Left - rcThumb.Right, lowerArr.Height);
                    }
                    else
                    {
                        bTrackLower = new C1.Util.DX.RectF(lowerArr.Left, lowerArr.Bottom, lowerArr.Width, rcThumb.Top - lowerArr.Bottom);
                        bTrackUpper = new C1.Util.DX.RectF(lowerArr.Left, rcThumb.Bottom, lowerArr.Width, upperArr.Top - rcThumb.Bottom);
                    }
                    DrawTrack(rt, brush, _lowerTrackState, bTrackLower);
                    DrawTrack(rt, brush, _upperTrackState, bTrackUpper);
                }
                else
                {
                    C1.Util.DX.RectF bTrack;
                    if (!_vertical)
                        bTrack = new C1.Util.DX.RectF(lowerArr.Right, lowerArr.Top, upperArr.Left - lowerArr.Right, lowerArr.Height);
                    else
                        bTrack = new C1.Util.DX.RectF(lowerArr.Left, lowerArr.Bottom, lowerArr.Width, upperArr.Top - lowerArr.Bottom);
                    DrawTrack(rt, brush, _trackState, bTrack);
                }
            }

            rt.Transform = C1.Util.DX.Matrix3x2.Identity;
            rt.PopAxisAlignedClip();
        }

        /// <summary>
        /// The state selects the background, border and glyph. Any state not listed, which is
        /// Hover, falls to the default case. The glyph is drawn under its own transform, so dx and
        /// dy carry the element origin that the transform replacement would otherwise drop.
        /// </summary>
        private void DrawArrow(DeviceContext rt, SolidColorBrush brush, PartState arrState, bool upper, float dx, float dy)
        {
            StyleColor trackColor, borderColor;
            var pArr = upper ? _upperArrBounds : _lowerArrBounds;
            switch (arrState)
            {
                case PartState.Normal:
                    {
                        trackColor = StyleColor.ButtonBackgroundNormal;
                        borderColor = StyleColor.ButtonBorderNormal;
                        break;
                    }
                case PartState.Disabled:
                    {
                        trackColor = StyleColor.ButtonBackgroundDisabled;
                        borderColor = StyleColor.ButtonBorderDisabled;
                        break;
                    }
                case PartState.Hot:
                    {
                        trackColor = StyleColor.ButtonBackgroundHot;
                        borderColor = StyleColor.ButtonBorderHot;
                        break;
                    }
                case PartState.Pressed:
                    {
                        trackColor = StyleColor.ButtonBackgroundPressed;
                        borderColor = StyleColor.ButtonBorderPressed;
                        break;
                    }
                default:
                    {
                        trackColor = StyleColor.ButtonBackgroundHover;
                        borderColor = StyleColor.ButtonBorderHover;
                        break;
                    }
            }

            // 按鈕背景
            var color = this._style[trackColor];
            if (color.A > 0.003f)
            {
                brush.SetColor(color);
                rt.FillRectangle(pArr, brush);
            }

            // 按鈕邊框
            color = this._style[borderColor];
            var zoom = ActualZoom;
            if (color.A > 0.003f)
            {
                brush.SetColor(color);
                var bp = pArr;
                // Insetting by half a unit keeps a one-unit stroke centered on the rectangle
                // inside the button at zoom 1.
                bp.Inflate(-0.5f, -0.5f);
                rt.DrawRectangle(bp, brush, zoom);
            }

            // 按鈕箭頭圖示
            StyleEffect styleEffect;
            // Horizontal bars use left and right glyphs and vertical bars use up and down glyphs;
            // the upper button gets right or down.
            if (!this._vertical)
            {
                switch (arrState)
                {
                    case PartState.Normal:
                        {
                            styleEffect = upper ? StyleEffect.ArrowRightNormal : StyleEffect.ArrowLeftNormal;
                            break;
                        }
                    case PartState.Disabled:
                        {
                            styleEffect = upper ? StyleEffect.ArrowRightDisabled : StyleEffect.ArrowLeftDisabled;
                            break;
                        }
                    case PartState.Hot:
                        {
                            styleEffect = upper ? StyleEffect.ArrowRightHot : StyleEffect.ArrowLeftHot;
                            break;
                        }
                    case PartState.Pressed:
                        {
                            styleEffect = upper ? StyleEffect.ArrowRightPressed : StyleEffect.ArrowLeftPressed;
                            break;
                        }
                    default:
                        {
                            styleEffect = upper ? StyleEffect.ArrowRightHover : StyleEffect.ArrowLeftHover;
                            break;
                        }
                }
            }
            else
            {
                switch (arrState)
                {
                    case PartState.Normal:
                        {
                            styleEffect = upper ? StyleEffect.ArrowDownNormal : StyleEffect.ArrowUpNormal;
                            break;
                        }
                    case PartState.Disabled:
                        {
                            styleEffect = upper ? StyleEffect.ArrowDownDisabled : StyleEffect.ArrowUpDisabled;
                            break;
                        }
                    case PartState.Hot:
                        {
                            styleEffect = upper ? StyleEffect.ArrowDownHot : StyleEffect.ArrowUpHot;
                            break;
                        }
                    case PartState.Pressed:
                        {
                            styleEffect = upper ? StyleEffect.ArrowDownPressed : StyleEffect.ArrowUpPressed;
                            break;
                        }
                    default:
                        {
                            styleEffect = upper ? StyleEffect.ArrowDownHover : StyleEffect.ArrowUpHover;
                            break;
                        }
                }
            }
            var effect = this._style[styleEffect];
            var size = new C1.Util.DX.Size2F(effect.ImagePixelWidth, effect.ImagePixelHeight);

            // 箭頭資源中的每一個箭頭圖示都是基於 192dpi，因此寬高必須進行調整再繪製
            float dpiX, dpiY;
            this._style[StyleBitmap.Arrows].GetDpi(out dpiX, out dpiY);
            const float systemDpi = 192f;
            // Glyph scale combines element zoom with the bitmap's own DPI against 192 summed over
            // both axes. A bitmap at 192 dpi on both axes gives 192 / 384 = 0.5, so at zoom 1.5
            // the glyph is drawn at 0.75 of its pixel size.
            var arrowDpiZoom = zoom * (systemDpi / (dpiX + dpiY));
            size.Scale(arrowDpiZoom);
            // Centers the scaled glyph inside the button rectangle.
            var arrX = (pArr.Width - size.Width) / 2 + pArr.X;
            var arrY = (pArr.Height - size.Height) / 2 + pArr.Y;

            // The current transform is saved and replaced by scale-then-translate; the element
            // translation is included through dx and dy. The saved transform is restored
            // afterwards so later drawing stays in element-local coordinates.
            var matrix = rt.Transform;
            var matrix0 = C1.Util.DX.Matrix3x2.Scale(arrowDpiZoom);
            var matrix1 = C1.Util.DX.Matrix3x2.Translation(dx + arrX, dy + arrY);
            rt.Transform = C1.Util.DX.Matrix3x2.Multiply(ref matrix0, ref matrix1);
            rt.DrawImage(effect.Image, C1.Util.DX.Point2F.Empty, InterpolationMode.Linear, CompositeMode.SourceOver);
            rt.Transform = matrix;
        }

        /// <summary>
        /// Slivers thinner than half a unit are skipped, for example the zero-width lower segment
        /// when the thumb sits against the lower arrow.
        /// </summary>
        private void DrawTrack(RenderTarget rt, SolidColorBrush brush, PartState state, C1.Util.DX.RectF track)
        {
            if (track.Width < 0.5f || track.Height < 0.5f)
                return;

            StyleColor trackColor;
            switch (state)
            {
                case PartState.Normal:
                    {
                        trackColor = StyleColor.TrackBackgroundNormal;
                        break;
                    }
                case PartState.Hot:
                    {
                        trackColor = StyleColor.TrackBackgroundHot;
                        break;
                    }
                case PartState.Pressed:
                    {
                        trackColor = StyleColor.TrackBackgroundPressed;
                        break;
                    }
                case PartState.Disabled:
                    {
                        trackColor = StyleColor.TrackBackgroundDisabled;
                        break;
                    }
                default:
                    {
                        trackColor = StyleColor.TrackBackgroundHover;
                        break;
                    }
            }

            var color = this._style[trackColor];
            if (color.A > 0.003f)
            {
                brush.SetColor(color);
                rt.FillRectangle(track, brush);
            }
        }

        /// <summary>
        /// A Disabled thumb state reaches the default branch and returns without drawing anything.
        /// </summary>
        private void DrawThumb(RenderTarget rt, SolidColorBrush brush)
        {
            StyleColor tColor, brushColor;

            switch (_thumbState)
            {
                case PartState.Normal:
                    {
                        tColor = StyleColor.ThumbBackgroundNormal;
                        brushColor = StyleColor.ThumbBorderNormal;
                        break;
                    }
                case PartState.Hover:
                    {
                        tColor = StyleColor.ThumbBackgroundHover;
                        brushColor = StyleColor.ThumbBorderHover;
                        break;
                    }
                case PartState.Hot:
                    {
                        tColor = StyleColor.ThumbBackgroundHot;
                        brushColor = StyleColor.ThumbBorderHot;
                        break;
                    }
                case PartState.Pressed:
                    {
                        tColor = StyleColor.ThumbBackgroundPressed;
                        brushColor = StyleColor.ThumbBorderPressed;
                        break;
                    }
                default:
                    {
                        return;
                    }
            }

            // Thumb背景色
            var color = this._style[tColor];
            if (color.A > 0.003f)
            {
                brush.SetColor(color);
                rt.FillRectangle(_thumbBounds, brush);
            }

            // Thumb邊框色
            color = this._style[brushColor];
            if (color.A > 0.003f)
            {
                brush.SetColor(color);
                var rc = _thumbBounds;
                rc.Inflate(-0.5f, -0.5f);
                // As with the arrow border, the half-unit inset keeps the stroke inside the thumb
                // rectangle at zoom 1.
                rt.DrawRectangle(rc, brush, ActualZoom);
            }
        }

        /// <summary>
        /// The desired state of each part is computed from an element-local point: Disabled
        /// everywhere when the element is off or the range fits one page, Hover everywhere when the
        /// point is inside the active area, and Hot for the single part under the point. Stored
        /// states change only when they differ and are not Pressed, except the whole-track state.
        /// Returns true when anything changed, so callers repaint only then.
        /// </summary>
        internal bool UpdatePartStates(float x, float y)
        {
            var pState = PartState.Normal;
            var trackState = PartState.Normal;
            var lowerTrackState = PartState.Normal;
            var upperTrackState = PartState.Normal;
            var lowerArrState = PartState.Normal;
            var upperArrState = PartState.Normal;

            // The point is stored even when no state changes, so Render can later repeat this same
            // evaluation.
            this._lastX = x;
            this._lastY = y;
            this._disabledScroll = false;

            // Because the LargeChange getter caps at the range, this test is true whenever the raw
            // page is at least the range. Example: range 100 with page 150 reads 100, and 100 <=
            // 100 disables scrolling.
            if (!IsEnabled || this._maximum - this._minimum <= LargeChange)
            {
                this._disabledScroll = true;
                pState = PartState.Disabled;
                trackState = PartState.Disabled;
                lowerTrackState = PartState.Disabled;
                upperTrackState = PartState.Disabled;
                lowerArrState = PartState.Disabled;
                upperArrState = PartState.Disabled;
            }
            else if (this._activeBounds.Contains(x, y))
            {
                pState = PartState.Hover;
                trackState = PartState.Hover;
                lowerTrackState = PartState.Hover;
                upperTrackState = PartState.Hover;
                lowerArrState = PartState.Hover;
                upperArrState = PartState.Hover;

                var bLowerArr = this._lowerArrBounds;
                var bUpperArr = this._upperArrBounds;
                if (bLowerArr.Contains(x, y))
                {
                    lowerArrState = PartState.Hot;
                }
                else if (bUpperArr.Contains(x, y))
                {
                    upperArrState = PartState.Hot;
                }
                else if (this._thumbVisible)
                {
                    var bThumb = this._thumbActiveBounds;
                    if (bThumb.Contains(x, y))
                    {
                        pState = PartState.Hot;
                    }
                    else
                    {
                        // Track segments are rebuilt from the current thumb position, matching the
                        // rectangles used by Render and by GetLowerTrackBounds and
                        // GetUpperTrackBounds.
                        C1.Util.DX.RectF bTrackLower, bTrackUpper;
                        if (!this._vertical)
                        {
                            bTrackLower = new C1.Util.DX.RectF(bLowerArr.Right, bLowerArr.Top, bThumb.Left - bLowerArr.Right, bLowerArr.Height);
                            bTrackUpper = new C1.Util.DX.RectF(bThumb.Right, bLowerArr.Top, bUpperArr.Left - bThumb.Right, bLowerArr.Height);
                        }
                        else
                        {
                            bTrackLower = new C1.Util.DX.RectF(bLowerArr.Left, bLowerArr.Bottom, bLowerArr.Width, bThumb.Top - bLowerArr.Bottom);
                            bTrackUpper = new C1.Util.DX.RectF(bLowerArr.Left, bThumb.Bottom, bLowerArr.Width, bUpperArr.Top - bThumb.Bottom);
                        }
                        if (bTrackLower.Contains(x, y))
                        {
                            lowerTrackState = PartState.Hot;
                        }
                        else if (bTrackUpper.Contains(x, y))
                        {
                            upperTrackState = PartState.Hot;
                        }
                    }
                }
            }

            PartState ps;
            var redraw = false;

            ps = this._lowerArrState;
            if (ps != lowerArrState && ps != PartState.Pressed)
            {
                this._lowerArrState = lowerArrState;
                redraw = true;
            }

            ps = this._upperArrState;
            if (ps != upperArrState && ps != PartState.Pressed)
            {
                this._upperArrState = upperArrState;
                redraw = true;
            }

            if (this._trackState != trackState)
            {
                this._trackState = trackState;
                redraw = true;
            }

            // Thumb and segment states are updated only when a thumb exists; without one the whole
            // track uses _trackState.
            if (this._thumbVisible)
            {
                ps = this._thumbState;
                if (ps != pState && ps != PartState.Pressed)
                {
                    this._thumbState = pState;
                    redraw = true;
                }

                ps = this._lowerTrackState;
                if (ps != lowerTrackState && ps != PartState.Pressed)
                {
                    this._lowerTrackState = lowerTrackState;
                    redraw = true;
                }

                ps = this._upperTrackState;
                if (ps != upperTrackState && ps != PartState.Pressed)
                {
                    this._upperTrackState = upperTrackState;
                    redraw = true;
                }
            }
            return redraw;
        }

        /// <summary>
        /// Places the thumb along the track from the value and returns whether it moved, so callers
        /// invalidate only when needed. Only the along-axis coordinate changes; length and
        /// cross-axis position come from Layout.
        /// </summary>
        internal bool UpdateThumbPosition()
        {
            var bLowerArr = this._lowerArrBounds;
            var rc = this._activeBounds;
            // The fraction is measured over the reachable range minimum..maximum-page. Example:
            // value 45 on 0..100 with page 10 gives 45 / 90 = 0.5.
            var percent = (this._value - this._minimum) / (this._maximum - this._minimum - this._largeChange);
            var moved = false;
            if (!_vertical)
            {
                var btSize = bLowerArr.Width;
                var x = this._thumbActiveBounds.X;
                var dx = this._thumbBounds.X - x;
                // Free travel is the track minus both buttons minus the thumb. Continuing the
                // example with a 200 track and a 16.8 thumb: (200 - 32 - 16.8) * 0.5 = 75.6, so tx
                // = 0 + 16 + 75.6 = 91.6.
                var point = (rc.Width - btSize - btSize - this._thumbActiveBounds.Width) * percent;

                float tx;
                // In right-to-left mode a horizontal bar is mirrored, so the minimum value puts
                // the thumb against the right arrow.
                if (RightToLeft)
                {
                    tx = (float)(rc.Right - btSize - point - this._thumbActiveBounds.Width);
                }
                else
                {
                    tx = (float)(rc.X + btSize + point);
                }
                if (x != tx)
                {
                    this._thumbActiveBounds.X = tx;
                    // The painted rectangle follows with the same padding offset it had before the
                    // move.
                    this._thumbBounds.X = (float)(tx + dx);
                    moved = true;
                }
            }
            else
            {
                var btSize = bLowerArr.Height;
                var y = this._thumbActiveBounds.Y;
                var dy = this._thumbBounds.Y - y;
                var diff = (rc.Height - btSize - btSize - this._thumbActiveBounds.Height) * percent;
                var ty = (float)(rc.Y + btSize + diff);
                if (y != ty)
                {
                    this._thumbActiveBounds.Y = ty;
                    this._thumbBounds.Y = (float)(ty + dy);
                    moved = true;
                }
            }
            return moved;
        }

        /// <summary>
        /// Performs one step for the held arrow or track part. A nearby scroll viewer is scrolled
        /// in pixels directly; otherwise the value is stepped, clamped, offered to Scroll handlers
        /// and stored. Both the press handler and the repeat animation call it.
        /// </summary>
        private void PerformClick()
        {
            float diff = 0;
            // Only horizontal right-to-left bars flip direction, so the left arrow and left track
            // segment increase the value, matching the mirrored thumb position.
            var rtl = !_vertical && RightToLeft;
            var dir = rtl ? -1 : 1;

            // Walks up from the content element, including the element itself, to the nearest
            // DxScrollViewer. When one is found, arrows and tracks scroll it by its own pixel step
            // or viewport size, and diff stays zero, so the method returns before touching _value.
            var element = this._scrollableElement;
            DxScrollViewer sv = null;
            while (element != null && sv == null)
            {
                sv = element as DxScrollViewer;
                element = element.Parent;
            }
            switch (this._pressedPart)
            {
                case SBPart.LowerArrow:
                    {
                        if (sv == null)
                        {
                            diff = -SmallChange * dir;
                        }
                        else
                        {
                            if (!_vertical)
                                sv.PixelScrollBy(-sv.PixelSmallChangeX * dir, true);
                            else
                                sv.PixelScrollBy(-sv.PixelSmallChangeY * dir, false);
                        }
                        break;
                    }
                case SBPart.UpperArrow:
                    {
                        if (sv == null)
                        {
                            diff = SmallChange * dir;
                        }
                        else
                        {
                            if (!_vertical)
                                sv.PixelScrollBy(sv.PixelSmallChangeX * dir, true);
                            else
                                sv.PixelScrollBy(sv.PixelSmallChangeY * dir, false);
                        }
                        break;
                    }
                case SBPart.LowerTrack:
                    {
                        if (sv == null)
                        {
                            // Track paging is multiplied by dir, like the arrow steps above.
                            diff = -LargeChange * dir;
                        }
                        else
                        {
                            if (!_vertical)
                                sv.PixelScrollBy(-sv.PixelWidth * dir, true);
                            else
                                sv.PixelScrollBy(-sv.PixelHeight * dir, false);
                        }
                        break;
                    }
                case SBPart.UpperTrack:
                    {
                        if (sv == null)
                        {
                            diff = LargeChange * dir;
                        }
                        else
                        {
                            if (!_vertical)
                                sv.PixelScrollBy(sv.PixelWidth * dir, true);
                            else
                                sv.PixelScrollBy(sv.PixelHeight * dir, false);
                        }
                        break;
                    }
            }
            if (diff == 0)
                return;

            // The result is clamped to minimum..maximum-page. Example: value 85 on 0..100 with
            // page 10, clicking the upper track gives 95, capped to 90.
            var value = _value;
            var newValue = value + diff;
            if (newValue < _minimum)
                newValue = _minimum;
            var max = _maximum - _largeChange;
            if (newValue > max)
                newValue = max;

            // Scroll handlers may rewrite NewValue, and the rewritten value is what gets compared
            // and stored.
            var sea = new DxScrollEventArgs(value, newValue);
            OnScroll(sea);
            newValue = sea.NewValue;

            if (newValue != value)
            {
                _value = newValue;
                if (_thumbVisible && IsVisible && UpdateThumbPosition())
                    Invalidate();
                OnValueChanged();
            }
        }

        /// <summary>
        /// The lower segment runs from the lower arrow to the thumb hit area. It is recomputed from
        /// the current thumb position on each call, so a held track repeat stops once the thumb
        /// reaches the pointer.
        /// </summary>
        private C1.Util.DX.RectF GetLowerTrackBounds()
        {
            if (!_vertical)
                return new C1.Util.DX.RectF(_lowerArrBounds.Right, _lowerArrBounds.Top,
                    _thumbActiveBounds.Left - _lowerArrBounds.Right, _lowerArrBounds.Height);
            return new C1.Util.DX.RectF(_lowerArrBounds.Left, _lowerArrBounds.Bottom,
                    _lowerArrBounds.Width, _thumbActiveBounds.Top - _lowerArrBounds.Bottom);
        }

        /// <summary>
        /// The upper segment runs from the thumb hit area to the upper arrow, rebuilt from the
        /// current thumb position like the lower one.
        /// </summary>
        private C1.Util.DX.RectF GetUpperTrackBounds()
        {
            if (!_vertical)
                return new C1.Util.DX.RectF(_thumbActiveBounds.Right, _upperArrBounds.Top,
                    _upperArrBounds.Left - _thumbActiveBounds.Right, _upperArrBounds.Height);
            return new C1.Util.DX.RectF(_upperArrBounds.Left, _thumbActiveBounds.Bottom,
                _upperArrBounds.Width, _upperArrBounds.Top - _thumbActiveBounds.Bottom);
        }

        /// <summary>
        /// Touch translation along the bar axis is enabled only when a press has already grabbed a
        /// visible thumb; every other touch gets no manipulation.
        /// </summary>
        void ITouchDestination.StartManipulation(TouchManipulation mp)
        {
            if (this._thumbVisible && this._pressedPart == SBPart.Thumb)
            {
                mp.Configuration.SupportedManipulations = _vertical ? Manipulations.TranslateY : Manipulations.TranslateX;
            }
            else
            {
                mp.Configuration.SupportedManipulations = Manipulations.None;
            }
        }

        /// <summary>
        /// Each intermediate manipulation drags the thumb, and the final one is ignored. The origin
        /// is scaled by DxConst.DpiK and made element-local, which matches the coordinates the
        /// pointer handler passes to HandleThumbMove.
        /// </summary>
        void ITouchDestination.ProcessManipulation(TouchManipulation mp)
        {
            if (this._thumbVisible && this._pressedPart == SBPart.Thumb && !mp.End)
            {
                C1.Util.DX.RectF rc;
                var hc = HostControl;
                hc.GetElementBounds(this, false, out rc);
                var x = mp.OriginX * DxConst.DpiK - rc.Left;
                var y = mp.OriginY * DxConst.DpiK - rc.Top;
                HandleThumbMove(x, y);
            }
        }

        /// <summary>
        /// Converts client coordinates to element-local ones, then handles mouse or touch presses,
        /// releases, moves and wheel events. Handled events set e.Handled. Wheel events are
        /// forwarded to the content element, and everything not returned early also reaches the
        /// base handler.
        /// </summary>
        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            C1.Util.DX.RectF rc;
            var hc = HostControl;
            hc.GetElementBounds(this, false, out rc);
            var x = e.ClientX - rc.X;
            var y = e.ClientY - rc.Y;

            // The position is stored for every event type, so Render and the repeat animation see
            // the latest pointer even for events this method does not handle.
            this._lastX = x;
            this._lastY = y;

            if (e.FromMouse || e.FromTouch)
            {
                switch (e.EventType)
                {
                    case DxPointerEventType.Pressed:
                        {
                            // _disabledScroll comes from the last UpdatePartStates call, so the
                            // disabled check reflects the most recent hover or render pass.
                            if (e.LeftButton && !this._disabledScroll)
                            {
                                if (this._activeBounds.Contains(x, y))
                                {
                                    // Focus goes to the content element rather than to the bar.
                                    if (this._scrollableElement != null)
                                        this._scrollableElement.Focus();
                                    var part = SBPart.None;
                                    if (this._lowerArrBounds.Contains(x, y))
                                    {
                                        part = SBPart.LowerArrow;
                                        this._lowerArrState = PartState.Pressed;
                                    }
                                    else if (this._upperArrBounds.Contains(x, y))
                                    {
                                        part = SBPart.UpperArrow;
                                        this._upperArrState = PartState.Pressed;
                                    }
                                    else if (this._thumbVisible)
                                    {
                                        var bThumb = this._thumbActiveBounds;
                                        if (bThumb.Contains(x, y))
                                        {
                                            this._pressedPart = SBPart.Thumb;
                                            this._thumbState = PartState.Pressed;
                                            this._thumbClickXY = new C1.Util.DX.Point2F(x, y);
                                            this._thumbClickAB = _thumbActiveBounds.Location;
                                            // The Value setter allows values up to Maximum, but
                                            // dragging can only reach maximum-page. Clamping the
                                            // starting value keeps the first move from jumping:
                                            // value 100 on 0..100 with page 10 starts the drag at
                                            // 90.
                                            this._thumbValue = this._value;
                                            var max = this._maximum - this._largeChange;
                                            if (this._thumbValue > max)
                                                this._thumbValue = max;
                                            Invalidate();
                                        }
                                        else
                                        {
                                            if (GetLowerTrackBounds().Contains(x, y))
                                            {
                                                part = SBPart.LowerTrack;
                                                this._lowerTrackState = PartState.Pressed;
                                            }
                                            else if (GetUpperTrackBounds().Contains(x, y))
                                            {
                                                part = SBPart.UpperTrack;
                                                this._upperTrackState = PartState.Pressed;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When there is no thumb, a press on the track still marks
                                        // Thumb as the held part, so the press counts as held
                                        // until release. Moves then do nothing because
                                        // HandleThumbMove requires a visible thumb.
                                        this._pressedPart = SBPart.Thumb;
                                    }
                                    if (part != SBPart.None)
                                    {
                                        this._pressedPart = part;
                                        // The first step happens immediately on press; the
                                        // animation adds the repeated steps after the style's
                                        // first delay.
                                        PerformClick();
                                        // An instance already held by the host is reused,
                                        // otherwise a new one is created. StartTick is set to the
                                        // host's last tick so the first delay is counted from this
                                        // press.
                                        var animation = hc.PullOutAnimation(this, DxScrollBarAnimationID);
                                        if (animation == null)
                                            animation = new DxScrollBarAnimation(this);
                                        animation.StartTick = hc.LastTick;
                                        hc.AddAnimation(animation);
                                        Invalidate();
                                    }

                                    // Any press inside the active area is marked handled, even one
                                    // that hits no part.
                                    e.Handled = true;
                                }
                            }
                            break;
                        }
                    case DxPointerEventType.Released:
                        {
                            if (e.LeftButton && this._pressedPart != SBPart.None)
                            {
                                // Release makes the same host call used on press, and its result
                                // is dropped here. The held part is then reset to Normal and
                                // cleared.
                                hc.PullOutAnimation(this, DxScrollBarAnimationID);
                                switch (this._pressedPart)
                                {
                                    case SBPart.LowerArrow:
                                        {
                                            this._lowerArrState = PartState.Normal;
                                            break;
                                        }
                                    case SBPart.UpperArrow:
                                        {
                                            this._upperArrState = PartState.Normal;
                                            break;
                                        }
                                    case SBPart.LowerTrack:
                                        {
                                            this._lowerTrackState = PartState.Normal;
                                            break;
                                        }
                                    case SBPart.UpperTrack:
                                        {
                                            this._upperTrackState = PartState.Normal;
                                            break;
                                        }
                                    case SBPart.Thumb:
                                        {
                                            this._thumbState = PartState.Normal;
                                            break;
                                        }
                                }
                                this._pressedPart = SBPart.None;
                                Invalidate();
                                e.Handled = true;
                            }
                            break;
                        }
                    case DxPointerEventType.Moved:
                        {
                            if (e.LeftButton && this._pressedPart != SBPart.None)
                            {
                                PartState ps;
                                switch (this._pressedPart)
                                {
                                    case SBPart.LowerArrow:
                                        {
                                            // Leaving the held arrow turns it Hot, which makes the
                                            // animation skip steps without ending the press.
                                            // Coming back turns it Pressed again and stepping
                                            // resumes.
                                            ps = _lowerArrBounds.Contains(x, y) ? PartState.Pressed : PartState.Hot;
                                            if (ps != this._lowerArrState)
                                            {
                                                this._lowerArrState = ps;
                                                Invalidate();
                                            }
                                            break;
                                        }
                                    case SBPart.UpperArrow:
                                        {
                                            ps = _upperArrBounds.Contains(x, y) ? PartState.Pressed : PartState.Hot;
                                            if (ps != this._upperArrState)
                                            {
                                                this._upperArrState = ps;
                                                Invalidate();
                                            }
                                            break;
                                        }
                                    case SBPart.LowerTrack:
                                        {
                                            // The segment is recomputed each time because the
                                            // thumb keeps moving during a track repeat.
                                            ps = GetLowerTrackBounds().Contains(x, y) ? PartState.Pressed : PartState.Hot;
                                            if (ps != this._lowerTrackState)
                                            {
                                                this._lowerTrackState = ps;
                                                Invalidate();
                                            }
                                            break;
                                        }
                                    case SBPart.UpperTrack:
                                        {
                                            ps = GetUpperTrackBounds().Contains(x, y) ? PartState.Pressed : PartState.Hot;
                                            if (ps != this._upperTrackState)
                                            {
                                                this._upperTrackState = ps;
                                                Invalidate();
                                            }
                                            break;
                                        }
                                    case SBPart.Thumb:
                                        {
                                            if (this._thumbVisible)
                                            {
                                                HandleThumbMove(x, y);
                                            }
                                            break;
                                        }
                                }
                                e.Handled = true;
                            }
                            break;
                        }
                    case DxPointerEventType.WheelChanged:
                        {
                            // Wheel input is passed to the content element unless the modifiers
                            // are exactly Control. The early return skips the base handler for
                            // forwarded events.
                            if (this._scrollableElement != null && e.KeyModifiers != DxKeys.Control)
                            {
                                _scrollableElement.OnPointerEvent(e);
                                return;
                            }
                            break;
                        }
                }
            }
            base.OnPointerEvent(e);
        }

        /// <summary>
        /// Drags the thumb from the press anchor, clamps it into the track between the arrows, and
        /// converts the pixel offset into a value offset that is applied to the value at press
        /// time. The result is offered to Scroll handlers before it is stored.
        /// </summary>
        private void HandleThumbMove(float x, float y)
        {
            float diff = 0;
            // Despite its name, this local holds maximum-page, the largest value a drag can
            // produce; later it is reused to hold the old value.
            var percent = _maximum - _largeChange;

            C1.Util.DX.RectF rc = this._activeBounds;
            if (!_vertical)
            {
                // The drag offset counts only while the pointer stays within the cross-axis
                // distance; otherwise it stays zero and the thumb returns to its anchor.
                if (Math.Abs(y - _thumbClickXY.Y) <= MaxDistanceToThumb * ActualZoom)
                    diff = x - _thumbClickXY.X;

                var lowerArr = _lowerArrBounds.Width;
                rc.X += lowerArr;
                rc.Width -= lowerArr + lowerArr;

                // The thumb is kept inside the track between the arrows; clamping the value
                // further down handles any remaining overshoot.
                float tx = _thumbClickAB.X + diff;
                if (tx < rc.X)
                    tx = rc.X;
                if (tx + _thumbActiveBounds.Width > rc.Right)
                    tx = rc.Right - _thumbActiveBounds.Width;

                if (tx != _thumbActiveBounds.X)
                {
                    lowerArr = _thumbBounds.X - _thumbActiveBounds.X;
                    _thumbActiveBounds.X = tx;
                    _thumbBounds.X = tx + lowerArr;
                    Invalidate();
                }

                lowerArr = rc.Width - _thumbActiveBounds.Width;
                // Pixels are converted to value units as (maximum-page minus minimum) over the
                // free track length. Example: track 168, thumb 16.8, range 0..90 reachable, so a
                // 20-pixel drag gives 20 * 90 / 151.2 ≈ 11.9.
                diff *= (percent - _minimum) / lowerArr;
                // In a mirrored horizontal bar, dragging right lowers the value.
                if (RightToLeft)
                    diff = -diff;
            }
            else
            {
                if (Math.Abs(x - _thumbClickXY.X) <= MaxDistanceToThumb * ActualZoom)
                    diff = y - _thumbClickXY.Y;

                var lowerArr = _lowerArrBounds.Height;
                rc.Y += lowerArr;
                rc.Height -= lowerArr + lowerArr;

                float ty = _thumbClickAB.Y + diff;
                if (ty < rc.Y)
                    ty = rc.Y;
                if (ty + _thumbActiveBounds.Height > rc.Bottom)
                    ty = rc.Bottom - _thumbActiveBounds.Height;

                if (ty != _thumbActiveBounds.Y)
                {
                    lowerArr = _thumbBounds.Y - _thumbActiveBounds.Y;
                    _thumbActiveBounds.Y = ty;
                    _thumbBounds.Y = ty + lowerArr;
                    this.Invalidate();
                }

                lowerArr = rc.Height - _thumbActiveBounds.Height;
                diff *= (percent - _minimum) / lowerArr;
            }

            // The value is rebuilt from the press-time value plus the converted offset, then
            // clamped to minimum..maximum-page.
            float value = _thumbValue + diff;
            if (value < _minimum)
                value = _minimum;
            if (value > percent)
                value = percent;

            if (_value != value)
            {
                percent = _value;
                var sea = new DxScrollEventArgs(percent, value);
                OnScroll(sea);
                value = sea.NewValue;
                if (value != percent)
                {
                    _value = value;
                    if (_thumbVisible && IsVisible && UpdateThumbPosition())
                        this.Invalidate();
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Timer-driven repeat for a held arrow or track part. It waits the style's first delay and
        /// then steps at the arrow or track interval. Each step goes through PerformClick, and only
        /// while the held part is still shown as Pressed.
        /// </summary>
        internal class DxScrollBarAnimation : DxAnimation
        {
            private DxScrollBar _sb;
            private long _nextTickDelta;

            internal DxScrollBarAnimation(DxElement element)
                : base(element, DxScrollBarAnimationID)
            {
                this._sb = (DxScrollBar)element;
                // The first wait uses the first-scroll delay; later waits switch to the repeat
                // interval on the first step.
                this._nextTickDelta = this._sb._style[StyleTimeSpan.FirstScrollDelay].Ticks;
            }

            /// <summary>
            /// When more than _nextTickDelta has passed since StartTick, StartTick is moved to now
            /// and the held part is stepped. With the defaults that means a first step after 500
            /// ms, then every 50 ms for arrows or 70 ms for tracks.
            /// </summary>
            internal override bool ProcessTimerTick(long tick)
            {
                if (tick - this.StartTick > this._nextTickDelta)
                {
                    this.StartTick = tick;
                    switch (_sb._pressedPart)
                    {
                        case SBPart.LowerArrow:
                            {
                                this._nextTickDelta = _sb._style[StyleTimeSpan.ArrowScrollInterval].Ticks;
                                if (_sb._lowerArrState == PartState.Pressed)
                                    _sb.PerformClick();
                                break;
                            }
                        case SBPart.UpperArrow:
                            {
                                this._nextTickDelta = _sb._style[StyleTimeSpan.ArrowScrollInterval].Ticks;
                                if (_sb._upperArrState == PartState.Pressed)
                                    _sb.PerformClick();
                                break;
                            }
                        case SBPart.LowerTrack:
                            {
                                // Returns true once the pointer is no longer over the lower
                                // segment, for example when the thumb has advanced under it,
                                // before any further step.
                                if (!_sb.GetLowerTrackBounds().Contains(this._sb._lastX, _sb._lastY))
                                    return true;
                                this._nextTickDelta = _sb._style[StyleTimeSpan.TrackScrollInterval].Ticks;
                                if (_sb._lowerTrackState == PartState.Pressed)
                                    _sb.PerformClick();
                                break;
                            }
                        case SBPart.UpperTrack:
                            {
                                // Same stop rule for the upper segment: once the thumb covers the
                                // pointer, the method returns true without stepping.
                                if (!_sb.GetUpperTrackBounds().Contains(_sb._lastX, _sb._lastY))
                                    return true;
                                this._nextTickDelta = _sb._style[StyleTimeSpan.TrackScrollInterval].Ticks;
                                if (_sb._upperTrackState == PartState.Pressed)
                                    _sb.PerformClick();
                                break;
                            }
                    }
                }
                return false;
            }

            /// <summary>
            /// Nothing to undo here; the release handler resets the part states.
            /// </summary>
            internal override void CompleteAnimation()
            {
            }
        }

        /// <summary>
        /// Holds the themeable colors, metrics, delays, the arrow bitmap and the recolored arrow
        /// glyphs for the bar, stored in index-based tables keyed by the nested enums. Glyph
        /// effects are built by creators and discarded whenever the arrow colors or the bitmap
        /// change, so they follow the current theme.
        /// </summary>
        internal class Style : DxStyle
        {
            /// <summary>
            /// The storage sizes are the member counts of the matching enums, taken once per type
            /// in the static constructor, so a new enum member gets a slot automatically.
            /// </summary>
            private static int _bitmapCount;
            private static int _colorCount;
            private static int _effectCount;
            private static int _floatCount;
            private static int _timeSpanCount;

            private DxStyle.Bitmaps _bitmaps;
            private DxStyle.Colors _colors;
            private DxStyle.Effects _effects;
            private DxStyle.Floats _floats;
            private DxStyle.TimeSpans _timeSpans;

            private const string sRoot = "C1ScrollBar\\";
            private const string sCommon = "C1ScrollBar\\Common\\";
            private const string sTrack = "C1ScrollBar\\Track\\";
            private const string sButtons = "C1ScrollBar\\Buttons\\";
            private const string sThumb = "C1ScrollBar\\Thumb\\";
            private const string sDefault = "Default\\";
            private const string sDisabled = "Disabled\\";
            private const string sHot = "Hot\\";
            private const string sHotPressed = "HotPressed\\";
            private const string sHover = "Hover\\";

            private const int CachedPropertyIndex = unchecked((int)0x80000006);

            static Style()
            {
                _bitmapCount = Enum.GetNames(typeof(StyleBitmap)).Length;
                _colorCount = Enum.GetNames(typeof(StyleColor)).Length;
                _effectCount = Enum.GetNames(typeof(StyleEffect)).Length;
                _floatCount = Enum.GetNames(typeof(StyleFloat)).Length;
                _timeSpanCount = Enum.GetNames(typeof(StyleTimeSpan)).Length;
            }

            /// <summary>
            /// Every Style instance gets its own storage tables sized by the static counts.
            /// </summary>
            public Style()
            {
                this._bitmaps = new DxStyle.Bitmaps(this, _bitmapCount);
                this._colors = new DxStyle.Colors(this, _colorCount);
                this._effects = new DxStyle.Effects(this, _effectCount);
                this._floats = new DxStyle.Floats(this, _floatCount);
                this._timeSpans = new DxStyle.TimeSpans(this, _timeSpanCount);
            }

            /// <summary>
            /// Each enum-typed indexer casts its key to the table index, so an enum member's
            /// position is its storage slot.
            /// </summary>
            public Bitmap this[StyleBitmap styleBitmap]
            {
                get => this._bitmaps[(int)styleBitmap];
            }

            public C1.Util.DX.ColorF this[StyleColor styleColor]
            {
                get => this._colors[(int)styleColor];
                set => this._colors[(int)styleColor] = value;
            }

            public IEffect this[StyleEffect styleEffect]
            {
                get => this._effects[(int)styleEffect];
            }

            public float this[StyleFloat styleFloat]
            {
                get => this._floats[(int)styleFloat];
                set => this._floats[(int)styleFloat] = value;
            }

            public TimeSpan this[StyleTimeSpan styleTimeSpan]
            {
                get => this._timeSpans[(int)styleTimeSpan];
                set => this._timeSpans[(int)styleTimeSpan] = value;
            }

            /// <summary>
            /// These overrides expose the typed storage to the base class and to the update and
            /// reset actions registered in Initialize.
            /// </summary>
            internal override DxStyle.Bitmaps GetBitmaps()
            {
                return this._bitmaps;
            }

            internal override DxStyle.Colors GetColors()
            {
                return this._colors;
            }

            internal override DxStyle.Effects GetEffects()
            {
                return this._effects;
            }

            internal override DxStyle.Floats GetFloats()
            {
                return this._floats;
            }

            internal override DxStyle.TimeSpans GetTimeSpans()
            {
                return this._timeSpans;
            }

            /// <summary>
            /// Restores the built-in look. Most button, border and track colors are transparent
            /// Empty, which the drawing code skips, so by default only the background, margin
            /// strip, hot and pressed button fills, arrows and thumb fill are visible.
            /// </summary>
            private void ResetValues()
            {
                var background = C1.Util.DX.ColorF.FromArgb(240, 240, 240);
                var buttonArrowNormal = C1.Util.DX.ColorF.FromArgb(96, 96, 96);
                var buttonArrowPressed = C1.Util.DX.ColorF.White;
                var buttonArrowDisabled = C1.Util.DX.ColorF.FromArgb(191, 191, 191);
                var buttonArrowHot = C1.Util.DX.ColorF.FromArgb(32, 32, 32);
                var buttonArrowHover = C1.Util.DX.ColorF.White;

                var thumbHover = C1.Util.DX.ColorF.FromArgb(205, 205, 205);
                var thumbNormal = C1.Util.DX.ColorF.FromArgb(192, 192, 192);
                var thumbHot = C1.Util.DX.ColorF.FromArgb(166, 166, 166);
                var thumbPressed = C1.Util.DX.ColorF.FromArgb(96, 96, 96);
                var buttonBackgroundHot = C1.Util.DX.ColorF.FromArgb(218, 218, 218);
                var buttonBackgroundPressed = C1.Util.DX.ColorF.FromArgb(96, 96, 96);
                var color_none = C1.Util.DX.ColorF.Empty;

                // General
                this[StyleColor.Background] = background;
                this[StyleColor.MarginInner] = buttonArrowHover;

                // Button
                this[StyleColor.ButtonBackgroundNormal] =
                this[StyleColor.ButtonBackgroundDisabled] =
                this[StyleColor.ButtonBackgroundHover] =
                this[StyleColor.ButtonBorderNormal] =
                this[StyleColor.ButtonBorderDisabled] =
                this[StyleColor.ButtonBorderHover] =
                this[StyleColor.TrackBackgroundNormal] =
                this[StyleColor.TrackBackgroundDisabled] =
                this[StyleColor.TrackBackgroundHot] =
                this[StyleColor.TrackBackgroundPressed] =
                this[StyleColor.TrackBackgroundHover] =
                this[StyleColor.ButtonBorderHot] =
                this[StyleColor.ButtonBorderPressed] =
                this[StyleColor.ThumbBackgroundNormal] =
                this[StyleColor.ThumbBorderNormal] =
                this[StyleColor.ThumbBorderHot] =
                this[StyleColor.ThumbBorderPressed] =
                this[StyleColor.ThumbBorderHover] =
                    color_none;
                this[StyleColor.ButtonBackgroundHot] = buttonBackgroundHot;
                this[StyleColor.ButtonBackgroundPressed] = buttonBackgroundPressed;

                // button arrow
                this[StyleColor.ArrowNormal] = buttonArrowNormal;
                this[StyleColor.ArrowDisabled] = buttonArrowDisabled;
                this[StyleColor.ArrowHot] = buttonArrowHot;
                this[StyleColor.ArrowPressed] = buttonArrowPressed;
                this[StyleColor.ArrowHover] = buttonArrowNormal;

                // thumb
                this[StyleColor.ThumbBackgroundNormal] = thumbHover;
                this[StyleColor.ThumbBackgroundHot] = thumbHot;
                this[StyleColor.ThumbBackgroundPressed] = thumbPressed;
                this[StyleColor.ThumbBackgroundHover] = thumbNormal;

                // float
                this[StyleFloat.ButtonSize] = 16;
                this[StyleFloat.DefaultThickness] = 17;
                this[StyleFloat.ThumbMinSize] = 16;
                this[StyleFloat.ThumbPaddingAlong] = 0;
                this[StyleFloat.ThumbPaddingAside] = 0;
                this[StyleFloat.MarginAlong] = 0;
                this[StyleFloat.MarginInner] = 1;
                this[StyleFloat.MarginOuter] = 1;

                // time span
                this[StyleTimeSpan.FirstScrollDelay] = TimeSpan.FromMilliseconds(500);
                this[StyleTimeSpan.ArrowScrollInterval] = TimeSpan.FromMilliseconds(50);
                this[StyleTimeSpan.TrackScrollInterval] = TimeSpan.FromMilliseconds(70);
            }

            /// <summary>
            /// Loads the defaults, then registers dependencies. Changing an arrow color discards
            /// the four glyph effects that use it, and resetting the arrow bitmap discards all
            /// twenty. Each effect has a creator, so a discarded glyph is rebuilt with the current
            /// color and bitmap.
            /// </summary>
            protected override void Initialize()
            {
                ResetValues();

                this._colors.SetUpdateAction((int)StyleColor.ArrowNormal, (style) => { style.GetEffects().Discard(new[] { (int)StyleEffect.ArrowLeftNormal, (int)StyleEffect.ArrowRightNormal, (int)StyleEffect.ArrowUpNormal, (int)StyleEffect.ArrowDownNormal }); });
                this._colors.SetUpdateAction((int)StyleColor.ArrowDisabled, (style) => { style.GetEffects().Discard(new[] { (int)StyleEffect.ArrowLeftDisabled, (int)StyleEffect.ArrowRightDisabled, (int)StyleEffect.ArrowUpDisabled, (int)StyleEffect.ArrowDownDisabled }); });
                this._colors.SetUpdateAction((int)StyleColor.ArrowHot, (style) => { style.GetEffects().Discard(new[] { (int)StyleEffect.ArrowLeftHot, (int)StyleEffect.ArrowRightHot, (int)StyleEffect.ArrowUpHot, (int)StyleEffect.ArrowDownHot }); });
                this._colors.SetUpdateAction((int)StyleColor.ArrowPressed, (style) => { style.GetEffects().Discard(new[] { (int)StyleEffect.ArrowLeftPressed, (int)StyleEffect.ArrowRightPressed, (int)StyleEffect.ArrowUpPressed, (int)StyleEffect.ArrowDownPressed }); });
                this._colors.SetUpdateAction((int)StyleColor.ArrowHover, (style) => { style.GetEffects().Discard(new[] { (int)StyleEffect.ArrowLeftHover, (int)StyleEffect.ArrowRightHover, (int)StyleEffect.ArrowUpHover, (int)StyleEffect.ArrowDownHover }); });

                // bitmaps
                this._bitmaps.SetCreator((int)StyleBitmap.Arrows, (hc, style) => hc.LoadBitmap("Glyphs.ScrollBarArrows.png", C1.Util.DX.WIC.ContainerFormatGuids.Png));
                this._bitmaps.SetResetAction((int)StyleBitmap.Arrows, (style) => { style.GetEffects().Discard(new[] { (int)StyleEffect.ArrowLeftNormal, (int)StyleEffect.ArrowLeftDisabled, (int)StyleEffect.ArrowLeftHot, (int)StyleEffect.ArrowLeftPressed, (int)StyleEffect.ArrowLeftHover, (int)StyleEffect.ArrowRightNormal, (int)StyleEffect.ArrowRightDisabled, (int)StyleEffect.ArrowRightHot, (int)StyleEffect.ArrowRightPressed, (int)StyleEffect.ArrowRightHover, (int)StyleEffect.ArrowUpNormal, (int)StyleEffect.ArrowUpDisabled, (int)StyleEffect.ArrowUpHot, (int)StyleEffect.ArrowUpPressed, (int)StyleEffect.ArrowUpHover, (int)StyleEffect.ArrowDownNormal, (int)StyleEffect.ArrowDownDisabled, (int)StyleEffect.ArrowDownHot, (int)StyleEffect.ArrowDownPressed, (int)StyleEffect.ArrowDownHover }); });

                // effects
                this._effects.SetCreator((int)StyleEffect.ArrowLeftNormal, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowLeftNormal));
                this._effects.SetCreator((int)StyleEffect.ArrowLeftDisabled, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowLeftDisabled));
                this._effects.SetCreator((int)StyleEffect.ArrowLeftHot, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowLeftHot));
                this._effects.SetCreator((int)StyleEffect.ArrowLeftPressed, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowLeftPressed));
                this._effects.SetCreator((int)StyleEffect.ArrowLeftHover, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowLeftHover));
                this._effects.SetCreator((int)StyleEffect.ArrowRightNormal, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowRightNormal));
                this._effects.SetCreator((int)StyleEffect.ArrowRightDisabled, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowRightDisabled));
                this._effects.SetCreator((int)StyleEffect.ArrowRightHot, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowRightHot));
                this._effects.SetCreator((int)StyleEffect.ArrowRightPressed, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowRightPressed));
                this._effects.SetCreator((int)StyleEffect.ArrowRightHover, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowRightHover));
                this._effects.SetCreator((int)StyleEffect.ArrowUpNormal, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowUpNormal));
                this._effects.SetCreator((int)StyleEffect.ArrowUpDisabled, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowUpDisabled));
                this._effects.SetCreator((int)StyleEffect.ArrowUpHot, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowUpHot));
                this._effects.SetCreator((int)StyleEffect.ArrowUpPressed, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowUpPressed));
                this._effects.SetCreator((int)StyleEffect.ArrowUpHover, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowUpHover));
                this._effects.SetCreator((int)StyleEffect.ArrowDownNormal, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowDownNormal));
                this._effects.SetCreator((int)StyleEffect.ArrowDownDisabled, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowDownDisabled));
                this._effects.SetCreator((int)StyleEffect.ArrowDownHot, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowDownHot));
                this._effects.SetCreator((int)StyleEffect.ArrowDownPressed, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowDownPressed));
                this._effects.SetCreator((int)StyleEffect.ArrowDownHover, (hc, style) => ((Style)style).CreateArrowEffect(hc, StyleEffect.ArrowDownHover));
            }

            /// <summary>
            /// The arrow bitmap is a strip of four equal cells, ordered left, right, up, down. The
            /// cell is chosen by direction and the tint color by state. For example, a
            /// 128-pixel-wide strip gives w = 32, so any Up glyph reads the cell at x = 64.
            /// </summary>
            private IEffect CreateArrowEffect(IDxHostControl hc, StyleEffect styleEffect)
            {
                var bManipulation = this[StyleBitmap.Arrows];
                var size = bManipulation.GetPixelSize();
                var w = size.Width / 4;
                var h = size.Height;

                int x = 0, y = 0;
                // Magenta stays only for a value matched by no case; each of the twenty listed
                // effects sets its own color.
                var color = C1.Util.DX.ColorF.Magenta;
                switch (styleEffect)
                {
                    case StyleEffect.ArrowLeftNormal:
                        {
                            x = 0;
                            y = 0;
                            color = this[StyleColor.ArrowNormal];
                            break;
                        }
                    case StyleEffect.ArrowLeftDisabled:
                        {
                            x = 0;
                            y = 0;
                            color = this[StyleColor.ArrowDisabled];
                            break;
                        }
                    case StyleEffect.ArrowLeftHot:
                        {
                            x = 0;
                            y = 0;
                            color = this[StyleColor.ArrowHot];
                            break;
                        }
                    case StyleEffect.ArrowLeftPressed:
                        {
                            x = 0;
                            y = 0;
                            color = this[StyleColor.ArrowPressed];
                            break;
                        }
                    case StyleEffect.ArrowLeftHover:
                        {
                            x = 0;
                            y = 0;
                            color = this[StyleColor.ArrowHover];
                            break;
                        }
                    case StyleEffect.ArrowRightNormal:
                        {
                            x = w;
                            y = 0;
                            color = this[StyleColor.ArrowNormal];
                            break;
                        }
                    case StyleEffect.ArrowRightDisabled:
                        {
                            x = w;
                            y = 0;
                            color = this[StyleColor.ArrowDisabled];
                            break;
                        }
                    case StyleEffect.ArrowRightHot:
                        {
                            x = w;
                            y = 0;
                            color = this[StyleColor.ArrowHot];
                            break;
                        }
                    case StyleEffect.ArrowRightPressed:
                        {
                            x = w;
                            y = 0;
                            color = this[StyleColor.ArrowPressed];
                            break;
                        }
                    case StyleEffect.ArrowRightHover:
                        {
                            x = w;
                            y = 0;
                            color = this[StyleColor.ArrowHover];
                            break;
                        }
                    case StyleEffect.ArrowUpNormal:
                        {
                            x = w * 2;
                            y = 0;
                            color = this[StyleColor.ArrowNormal];
                            break;
                        }
                    case StyleEffect.ArrowUpDisabled:
                        {
                            x = w * 2;
                            y = 0;
                            color = this[StyleColor.ArrowDisabled];
                            break;
                        }
                    case StyleEffect.ArrowUpHot:
                        {
                            x = w * 2;
                            y = 0;
                            color = this[StyleColor.ArrowHot];
                            break;
                        }
                    case StyleEffect.ArrowUpPressed:
                        {
                            x = w * 2;
                            y = 0;
                            color = this[StyleColor.ArrowPressed];
                            break;
                        }
                    case StyleEffect.ArrowUpHover:
                        {
                            x = w * 2;
                            y = 0;
                            color = this[StyleColor.ArrowHover];
                            break;
                        }
                    case StyleEffect.ArrowDownNormal:
                        {
                            x = w * 3;
                            y = 0;
                            color = this[StyleColor.ArrowNormal];
                            break;
                        }
                    case StyleEffect.ArrowDownDisabled:
                        {
                            x = w * 3;
                            y = 0;
                            color = this[StyleColor.ArrowDisabled];
                            break;
                        }
                    case StyleEffect.ArrowDownHot:
                        {
                            x = w * 3;
                            y = 0;
                            color = this[StyleColor.ArrowHot];
                            break;
                        }
                    case StyleEffect.ArrowDownPressed:
                        {
                            x = w * 3;
                            y = 0;
                            color = this[StyleColor.ArrowPressed];
                            break;
                        }
                    case StyleEffect.ArrowDownHover:
                        {
                            x = w * 3;
                            y = 0;
                            color = this[StyleColor.ArrowHover];
                            break;
                        }
                }

                // A recoloring effect takes the whole bitmap as input; the input rectangle below
                // narrows it to one cell.
                var recoloringEffect = Effect.RegisterAndCreateCustom<RecoloringEffect>(hc.D2DFactory, hc.DeviceContext);
                recoloringEffect.SetInput(0, bManipulation, true);
                ((Properties)recoloringEffect).SetValue(CachedPropertyIndex, true);

                // The returned object is the custom effect interface; ChannelBlack receives the
                // state color, and SetEffect links the interface to its Direct2D effect.
                var effect = (IRecoloringEffect)recoloringEffect.CustomEffect;
                effect.InputRect = new C1.Util.DX.RectL(x, y, w, h);
                effect.ChannelBlack = color;
                effect.SetEffect(recoloringEffect);
                return effect;
            }

            /// <summary>
            /// Restores the defaults inside an update batch; the finally block ends the batch even
            /// if resetting throws.
            /// </summary>
            internal void ResetThemeProperties()
            {
                BeginUpdate();
                try
                {
                    ResetValues();
                }
                finally
                {
                    EndUpdate();
                }
            }

            /// <summary>
            /// 載入主題判定數值，將手動修改時採用的數值，替換成主題判定的數值
            /// </summary>
            internal void UpdateThemeProperties(C1ThemeProxy tp)
            {
                // The batch is closed in finally, so a failing theme lookup still ends it.
                BeginUpdate();
                try
                {
                    // Defaults are reset first, so any key missing from the theme falls back to
                    // the built-in value and not to the previous theme's value.
                    ResetValues();

                    // 捲軸
                    LoadTimeSpan(tp, StyleTimeSpan.FirstScrollDelay, "C1ScrollBar\\Common\\FirstScrollDelay");
                    LoadTimeSpan(tp, StyleTimeSpan.ArrowScrollInterval, "C1ScrollBar\\Common\\ArrowScrollInterval");
                    LoadTimeSpan(tp, StyleTimeSpan.TrackScrollInterval, "C1ScrollBar\\Common\\TrackScrollInterval");

                    // Margin
                    LoadFloat(tp, StyleFloat.MarginInner, "C1ScrollBar\\Common\\MarginInner");
                    LoadFloat(tp, StyleFloat.MarginOuter, "C1ScrollBar\\Common\\MarginOuter");
                    LoadFloat(tp, StyleFloat.MarginAlong, "C1ScrollBar\\Common\\MarginAlong");
                    LoadBrush(tp, StyleColor.MarginInner, "C1ScrollBar\\Common\\MarginInnerBrush");
                    LoadBrush(tp, StyleColor.Background, "C1ScrollBar\\Common\\Background");

                    // Track
                    LoadBrush(tp, StyleColor.TrackBackgroundNormal, "C1ScrollBar\\Track\\Default\\Background");
                    LoadBrush(tp, StyleColor.TrackBackgroundDisabled, "C1ScrollBar\\Track\\Disabled\\Background");
                    LoadBrush(tp, StyleColor.TrackBackgroundHot, "C1ScrollBar\\Track\\Hot\\Background");
                    LoadBrush(tp, StyleColor.TrackBackgroundPressed, "C1ScrollBar\\Track\\HotPressed\\Background");
                    LoadBrush(tp, StyleColor.TrackBackgroundHover, "C1ScrollBar\\Track\\Hover\\Background");

                    // Buttons
                    LoadFloat(tp, StyleFloat.ButtonSize, "C1ScrollBar\\Buttons\\Size");
                    // Default
                    LoadBrush(tp, StyleColor.ButtonBackgroundNormal, "C1ScrollBar\\Buttons\\Default\\Background");
                    LoadColor(tp, StyleColor.ButtonBorderNormal, "C1ScrollBar\\Buttons\\Default\\BorderColor");
                    LoadColor(tp, StyleColor.ArrowNormal, "C1ScrollBar\\Buttons\\Default\\ArrowColor");
                    // Disable
                    LoadBrush(tp, StyleColor.ButtonBackgroundDisabled, "C1ScrollBar\\Buttons\\Disabled\\Background");
                    LoadColor(tp, StyleColor.ButtonBorderDisabled, "C1ScrollBar\\Buttons\\Disabled\\BorderColor");
                    LoadColor(tp, StyleColor.ArrowDisabled, "C1ScrollBar\\Buttons\\Disabled\\ArrowColor");
                    // Hot
                    LoadBrush(tp, StyleColor.ButtonBackgroundHot, "C1ScrollBar\\Buttons\\Hot\\Background");
                    LoadColor(tp, StyleColor.ButtonBorderHot, "C1ScrollBar\\Buttons\\Hot\\BorderColor");
                    LoadColor(tp, StyleColor.ArrowHot, "C1ScrollBar\\Buttons\\Hot\\ArrowColor");
                    // HotPressed
                    LoadBrush(tp, StyleColor.ButtonBackgroundPressed, "C1ScrollBar\\Buttons\\HotPressed\\Background");
                    LoadColor(tp, StyleColor.ButtonBorderPressed, "C1ScrollBar\\Buttons\\HotPressed\\BorderColor");
                    LoadColor(tp, StyleColor.ArrowPressed, "C1ScrollBar\\Buttons\\HotPressed\\ArrowColor");
                    // Hover
                    LoadBrush(tp, StyleColor.ButtonBackgroundHover, "C1ScrollBar\\Buttons\\Hover\\Background");
                    LoadColor(tp, StyleColor.ButtonBorderHover, "C1ScrollBar\\Buttons\\Hover\\BorderColor");
                    LoadColor(tp, StyleColor.ArrowHover, "C1ScrollBar\\Buttons\\Hover\\ArrowColor");

                    // Thumb
                    LoadFloat(tp, StyleFloat.ThumbMinSize, "C1ScrollBar\\Thumb\\MinSize");
                    LoadFloat(tp, StyleFloat.ThumbPaddingAlong, "C1ScrollBar\\Thumb\\PaddingAlong");
                    LoadFloat(tp, StyleFloat.ThumbPaddingAside, "C1ScrollBar\\Thumb\\PaddingAside");
                    // Default
                    LoadBrush(tp, StyleColor.ThumbBackgroundNormal, "C1ScrollBar\\Thumb\\Default\\Background");
                    LoadColor(tp, StyleColor.ThumbBorderNormal, "C1ScrollBar\\Thumb\\Default\\BorderColor");
                    // Hot
                    LoadBrush(tp, StyleColor.ThumbBackgroundHot, "C1ScrollBar\\Thumb\\Hot\\Background");
                    LoadColor(tp, StyleColor.ThumbBorderHot, "C1ScrollBar\\Thumb\\Hot\\BorderColor");
                    // HotPressed
                    LoadBrush(tp, StyleColor.ThumbBackgroundPressed, "C1ScrollBar\\Thumb\\HotPressed\\Background");
                    LoadColor(tp, StyleColor.ThumbBorderPressed, "C1ScrollBar\\Thumb\\HotPressed\\BorderColor");
                    // Hover
                    LoadBrush(tp, StyleColor.ThumbBackgroundHover, "C1ScrollBar\\Thumb\\Hover\\Background");
                    LoadColor(tp, StyleColor.ThumbBorderHover, "C1ScrollBar\\Thumb\\Hover\\BorderColor");
                }
                finally
                {
                    EndUpdate();
                }
            }

            /// <summary>
            /// A theme integer is taken as milliseconds. A key the theme does not have leaves the
            /// current value unchanged.
            /// </summary>
            private void LoadTimeSpan(C1ThemeProxy tp, StyleTimeSpan sts, string path)
            {
                if (tp.HasValue(path))
                    this[sts] = TimeSpan.FromMilliseconds(tp.GetInt(path));
            }

            /// <summary>
            /// Metrics are read as integers and stored as floats in 1x units; absent keys leave the
            /// current value.
            /// </summary>
            private void LoadFloat(C1ThemeProxy tp, StyleFloat sf, string path)
            {
                if (tp.HasValue(path))
                    this[sf] = tp.GetInt(path);
            }

            /// <summary>
            /// Gradient brushes collapse to a single color: the start color, the first
            /// interpolation color or the center color. A fully transparent result becomes Empty,
            /// which the drawing code skips. An unrecognized brush type keeps Color.Empty, so it
            /// also becomes Empty.
            /// </summary>
            private void LoadBrush(C1ThemeProxy tp, StyleColor sc, string path)
            {
                if (tp.HasValue(path))
                {
                    var tb = ThemeBrushHelper.CreateThemeBrush(tp, path);
                    if (tb != null)
                    {
                        var color = System.Drawing.Color.Empty;
                        ThemeSolidBrush tsb;
                        if ((tsb = tb as ThemeSolidBrush) != null)
                        {
                            color = tsb.Color;
                        }
                        else if (tb is ThemeTwoColorLinearBrush)
                        {
                            color = ((ThemeTwoColorLinearBrush)tb).StartColor;
                        }
                        else if (tb is ThemeMultiColorLinearBrush)
                        {
                            color = ((ThemeMultiColorLinearBrush)tb).InterpolationColors.Colors[0];
                        }
                        else if (tb is ThemeTwoColorRadialBrush)
                        {
                            color = ((ThemeTwoColorRadialBrush)tb).CenterColor;
                        }
                        else if (tb is ThemeMultiColorRadialBrush)
                        {
                            color = ((ThemeMultiColorRadialBrush)tb).InterpolationColors.Colors[0];
                        }
                        this[sc] = color.A != 0 ? new C1.Util.DX.ColorF(color) : C1.Util.DX.ColorF.Empty;
                    }
                }
            }

            /// <summary>
            /// A color with alpha zero is stored as Empty, so the part is not drawn.
            /// </summary>
            private void LoadColor(C1ThemeProxy tp, StyleColor sc, string path)
            {
                if (tp.HasValue(path))
                {
                    var color = tp.GetColor(path);
                    this[sc] = color.A != 0 ? new C1.Util.DX.ColorF(color) : C1.Util.DX.ColorF.Empty;
                }
            }
        }

        /// <summary>
        /// Hover means the pointer is over the bar but not over this part, Hot means it is over
        /// this part, and Pressed means this part is held.
        /// </summary>
        private enum PartState
        {
            Normal,
            Hot,
            Pressed,
            Disabled,
            Hover,
        }

        /// <summary>
        /// Lower parts sit at the minimum end in left-to-right layout (left or top), upper parts at
        /// the other end.
        /// </summary>
        private enum SBPart
        {
            None,
            Thumb,
            LowerArrow,
            LowerTrack,
            UpperTrack,
            UpperArrow,
        }

        internal enum StyleBitmap
        {
            Arrows,
        }

        /// <summary>
        /// Order defines storage indices. Changing one of the five Arrow colors triggers discarding
        /// of the glyph effects that use it.
        /// </summary>
        internal enum StyleColor
        {
            Background,
            MarginInner,
            ButtonBackgroundNormal,
            ButtonBackgroundDisabled,
            ButtonBackgroundHot,
            ButtonBackgroundPressed,
            ButtonBackgroundHover,
            ButtonBorderNormal,
            ButtonBorderHot,
            ButtonBorderPressed,
            ButtonBorderDisabled,
            ButtonBorderHover,
            ArrowNormal,
            ArrowDisabled,
            ArrowHot,
            ArrowPressed,
            ArrowHover,
            ThumbBackgroundNormal,
            ThumbBackgroundHot,
            ThumbBackgroundPressed,
            ThumbBackgroundHover,
            ThumbBorderNormal,
            ThumbBorderHot,
            ThumbBorderPressed,
            ThumbBorderHover,
            TrackBackgroundNormal,
            TrackBackgroundDisabled,
            TrackBackgroundHot,
            TrackBackgroundPressed,
            TrackBackgroundHover,
        }

        /// <summary>
        /// Four directions times five states; CreateArrowEffect maps each direction to a bitmap
        /// cell and each state to an Arrow color.
        /// </summary>
        internal enum StyleEffect
        {
            ArrowLeftNormal,
            ArrowLeftDisabled,
            ArrowLeftHot,
            ArrowLeftPressed,
            ArrowLeftHover,
            ArrowRightNormal,
            ArrowRightDisabled,
            ArrowRightHot,
            ArrowRightPressed,
            ArrowRightHover,
            ArrowUpNormal,
            ArrowUpDisabled,
            ArrowUpHot,
            ArrowUpPressed,
            ArrowUpHover,
            ArrowDownNormal,
            ArrowDownDisabled,
            ArrowDownHot,
            ArrowDownPressed,
            ArrowDownHover,
        }

        /// <summary>
        /// Sizes in 1x density units, multiplied by k in Layout.
        /// </summary>
        internal enum StyleFloat
        {
            ButtonSize,
            DefaultThickness,
            MarginAlong,
            MarginInner,
            MarginOuter,
            ThumbMinSize,
            ThumbPaddingAlong,
            ThumbPaddingAside,
        }

        /// <summary>
        /// Repeat timing for held arrows and tracks: the first delay, then the per-part intervals.
        /// </summary>
        internal enum StyleTimeSpan
        {
            FirstScrollDelay,
            ArrowScrollInterval,
            TrackScrollInterval,
        }
    }
}
