/*
 * Maps a two-thumb range slider between values and pixels, and turns mouse clicks, drags and value
 * steps into changes of its lower and upper values. Values lead: the LowerValue and UpperValue
 * setters clamp each value between the range limit and the other thumb, and UpdateThumbPosition
 * then derives each thumb's Position from its value. Mouse input runs the other way: a raw pixel
 * Position is set, UpdateThumbValue clamps it and derives a value, and the next layout recomputes
 * Position from that value. A press between the thumbs starts a range drag; any other press goes
 * to ProcessScrollBehaviour. ApplyStyle must set Theme before the bar is rendered.
 */
using C1.Win.Input.Accessibility;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Utils;
using C1.Framework.Accessibility;

namespace C1.Win.Input.Views
{
    /// <summary>
    /// Represents visual part of RangeSlider control.
    /// </summary>
    internal class RangeSliderView : BasePanel, IRangeSliderView, IAccessibleElementsHolder
    {
        #region Constructor/Destructor

        /// <summary>
        /// Both thumbs become children, and their ValueChanged events are forwarded as
        /// LowerValueChanged and UpperValueChanged. LowerValue and UpperValue start at the ends of
        /// the default 0..100 range. ThumbWidth 6 holds until ApplyStyle replaces it with the
        /// theme's DPI-scaled width.
        /// </summary>
        public RangeSliderView(ThumbElement lowerThumb, ThumbElement upperThumb)
        {
            _thumbLower = lowerThumb;
            _thumbLower.ValueChanged += ThumbLower_ValueChanged;
            Children.Add(_thumbLower);

            _thumbUpper = upperThumb;
            _thumbUpper.ValueChanged += ThumbUpper_ValueChanged;
            Children.Add(_thumbUpper);

            HitTestable = true;
            ThumbWidth = 6;
            LowerValue = MinValue;
            UpperValue = MaxValue;
            Style = new Style();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes the instance of the <see cref="RangeSliderView"/> object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Children are cleared and Style is disposed only when called from Dispose(). _disposed
        /// makes any repeated call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    this.ClearChildren();
                    Style?.Dispose();
                }
                _disposed = true;
            }
        }

        #endregion

        #region Events

        public event EventHandler UpperValueChanged;
        protected void OnUpperValueChanged()
        {
            UpperValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler LowerValueChanged;
        protected void OnLowerValueChanged()
        {
            LowerValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Public so that thumbs can raise it from their ToolTipText. The thumb reads Cancel and
        /// ToolTip back from the arguments after the handlers run.
        /// </summary>
        public event EventHandler<TooltipShowingEventArgs> TooltipShowing;
        public void RaiseTooltipShowing(TooltipShowingEventArgs e)
        {
            TooltipShowing?.Invoke(this, e);
        }

        #endregion

        #region Public

        /// <summary>
        /// Decides what a press outside the span between the thumbs does, and what a click between
        /// them does when there is no drag.
        /// </summary>
        public RangeSliderScrollBehavior ScrollBehavior { get; set; } = RangeSliderScrollBehavior.ThumbDirect;
        /// <summary>
        /// The thumb last pressed, or picked by a track click or NextThumb; null until one of these
        /// runs.
        /// </summary>
        public IThumbElement ActiveThumb { get; set; }

        public double MinValue
        {
            get { return _min; }
            set
            {
                if (_min != value)
                {
                    var oldValue = _min;
                    // The minimum is never stored above the maximum: with max 100, setting 150
                    // stores 100, and both values then end at 100.
                    _min = _max < value ? _max : value;
                    // Upper is raised before lower. LowerValue refuses to go above UpperValue, so
                    // both end at the new minimum when the whole range falls below it.
                    if (UpperValue < _min)
                        UpperValue = _min;
                    if (LowerValue < _min)
                        LowerValue = _min;
                    // Compared against the requested value rather than the stored one, so
                    // positions are refreshed even when the request was clamped.
                    if (oldValue != value)
                    {
                        UpdateThumbPosition(_thumbLower);
                        UpdateThumbPosition(_thumbUpper);
                    }
                }
            }
        }

        /// <summary>
        /// The mirror of MinValue. The maximum is never set below the minimum, and lower is clamped
        /// before upper.
        /// </summary>
        public double MaxValue
        {
            get { return _max; }
            set
            {
                if (_max != value)
                {
                    var oldValue = _max;
                    // With min 20, setting 10 stores 20.
                    _max = _min > value ? _min : value;
                    if (LowerValue > _max)
                        LowerValue = _max;
                    if (UpperValue > _max)
                        UpperValue = _max;
                    if (oldValue != value)
                    {
                        UpdateThumbPosition(_thumbLower);
                        UpdateThumbPosition(_thumbUpper);
                    }
                }
            }
        }

        public double SmallChange
        {
            get { return _smallChange; }
            // Kept between 0 and LargeChange, so LargeChange must be raised first when both grow:
            // 8 with LargeChange 5 stores 5.
            set { _smallChange = Math.Max(0.0, Math.Min(value, _largeChange)); }
        }

        public double LargeChange
        {

            get { return _largeChange; }
            // Kept between SmallChange and the current span MaxValue - MinValue: with range
            // 0..100, setting 500 stores 100. It is not clamped again when the range later
            // changes.
            set { _largeChange = Math.Max(_smallChange, Math.Min(value, MaxValue - MinValue)); }
        }

        public bool IsDirectionReversed
        {
            get { return _isDirectionReversed; }
            set
            {
                if (_isDirectionReversed != value)
                {
                    _isDirectionReversed = value;
                    // Reversal changes the pixel mapping of both thumbs, so the whole view is
                    // marked dirty.
                    SetDirty(true);
                }
            }
        }

        public Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation != value)
                {
                    _orientation = value;
                    SetDirty(true);
                }
            }
        }

        /// <summary>
        /// Custom outline for the lower thumb, which ThumbElement.RenderContent scales to the thumb
        /// bounds. Null gives the default rendering.
        /// </summary>
        public GraphicsPath LowerThumbPath
        {
            get { return _thumbLower.Path; }
            set
            {
                if (_thumbLower.Path != value)
                {
                    _thumbLower.Path = value;
                    _thumbLower.SetDirty(true);
                }
            }
        }

        public GraphicsPath UpperThumbPath
        {
            get { return _thumbUpper.Path; }
            set
            {
                if (_thumbUpper.Path != value)
                {
                    _thumbUpper.Path = value;
                    _thumbUpper.SetDirty(true);
                }
            }
        }

        /// <summary>
        /// Clamped to MinValue..UpperValue, with the upper bound checked first. Position is
        /// refreshed only when the stored value actually changes.
        /// </summary>
        public double LowerValue
        {
            get { return _thumbLower.Value; }
            set
            {
                var oldValue = _thumbLower.Value;
                if (value > UpperValue)
                {
                    _thumbLower.Value = UpperValue;
                }
                else
                    if (value < MinValue)
                    {
                        _thumbLower.Value = MinValue;
                    }
                    else
                    {
                        _thumbLower.Value = value;
                    }
                if (oldValue != _thumbLower.Value)
                {
                    UpdateThumbPosition(_thumbLower);
                }
            }
        }

        /// <summary>
        /// Mirror of LowerValue: clamped to LowerValue..MaxValue, with the lower bound checked
        /// first.
        /// </summary>
        public double UpperValue
        {
            get { return _thumbUpper.Value; }
            set
            {
                var oldValue = _thumbUpper.Value;
                if (value < LowerValue)
                {
                    _thumbUpper.Value = LowerValue;
                }
                else
                    if (value > MaxValue)
                    {
                        _thumbUpper.Value = MaxValue;
                    }
                    else
                    {
                        _thumbUpper.Value = value;
                    }
                if (oldValue != _thumbUpper.Value)
                {
                    UpdateThumbPosition(_thumbUpper);
                }
            }
        }

        /// <summary>
        /// Derives a thumb's value from its raw pixel Position. Position is first clamped to
        /// 0..RangeWidth and kept from crossing the other thumb. With RangeWidth 194 and range
        /// 0..100 the coefficient is 1.94, so Position 97 gives 50; reversed, Position 0 gives (194
        /// - 0) / 1.94 = 100. The value is set on the thumb directly, bypassing the LowerValue and
        /// UpperValue setters, so Position is not recomputed here. The final Min or Max against the
        /// other thumb's value keeps the values in order.
        /// </summary>
        public void UpdateThumbValue(IThumbElement thumb)
        {
            if (thumb.Position < 0)
            {
                thumb.Position = 0;
            }
            if (thumb.Position > RangeWidth)
            {
                thumb.Position = RangeWidth;
            }

            var isReversed = IsPositionReversed();

            // Only the thumb being moved is corrected. With positions reversed, the lower thumb
            // sits at larger pixels than the upper one, so the tests flip.
            if (!thumb.IsUpper)
            {
                if (_thumbLower.Position > _thumbUpper.Position && !isReversed)
                {
                    _thumbLower.Position = _thumbUpper.Position;
                }
                else
                    if (_thumbLower.Position < _thumbUpper.Position && isReversed)
                    {
                        _thumbLower.Position = _thumbUpper.Position;
                    }
            }
            else
            {
                if (_thumbUpper.Position < _thumbLower.Position && !isReversed)
                {
                    _thumbUpper.Position = _thumbLower.Position;
                }
                else
                    if (_thumbUpper.Position > _thumbLower.Position && isReversed)
                    {
                        _thumbUpper.Position = _thumbLower.Position;
                    }
            }

            var thumbCoefficient = RangeWidth / RangeValue;
            double value;

            if (isReversed)
            {
                value = ((RangeWidth - thumb.Position) / thumbCoefficient) + MinValue;
            }
            else
            {
                value = (thumb.Position / thumbCoefficient) + MinValue;
            }
            thumb.Value = !thumb.IsUpper ? Math.Min(value, _thumbUpper.Value) : Math.Max(value, _thumbLower.Value);
        }

        /// <summary>
        /// Descending from the upper thumb selects the lower one, and ascending from the lower
        /// thumb or from none selects the upper one. Any other call leaves ActiveThumb unchanged,
        /// including descending while none is active.
        /// </summary>
        public void NextThumb(bool isAscending)
        {
            if (ActiveThumb != null && ActiveThumb.IsUpper && !isAscending)
            {
                ActiveThumb = _thumbLower;
            }
            else
                if ((ActiveThumb == null || !ActiveThumb.IsUpper) && isAscending)
                {
                    ActiveThumb = _thumbUpper;
                }
        }

        /// <summary>
        /// Steps go through the value setters, so all clamps apply. The sign flips when
        /// CheckDirectionReversed is true, so on a right-to-left horizontal slider a decrease of 5
        /// raises the value by 5.
        /// </summary>
        public void DecreaseValue(double value, IThumbElement thumb)
        {
            value = CheckDirectionReversed() ? value * -1.0 : value;

            if (thumb.IsUpper)
            {
                UpperValue -= value;
            }
            else
            {
                LowerValue -= value;
            }
        }

        /// <summary>
        /// The same sign rule as DecreaseValue applies, in the opposite direction.
        /// </summary>
        public void IncreaseValue(double value, IThumbElement thumb)
        {
            value = CheckDirectionReversed() ? value * -1.0 : value;

            if (thumb.IsUpper)
            {
                UpperValue += value;
            }
            else
            {
                LowerValue += value;
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// style must be a RangeSliderStyles. It becomes Theme, which GetLineBounds and DrawBar
        /// read during rendering, and both thumbs build their state styles from the same object.
        /// </summary>
        public virtual void ApplyStyle(C1.Win.Themes.BaseStyle style)
        {
            Theme = style as RangeSliderStyles;
            Theme.Common.ApplyToStyle(Style);

            ThumbWidth = ScaleToDeviceDPI(Theme.Thumb.Width);

            _thumbLower.ApplyStyle(style);
            _thumbUpper.ApplyStyle(style);

            SetDirty(true);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            var bounds = ContentBounds;

            if (bounds.Contains(e.Location))
            {
                // Subtracting one thumb width makes a press one thumb width in from the content
                // edge map to 0, the start of the 0..RangeWidth travel.
                var pos = (Orientation == Orientation.Horizontal) ? e.X - bounds.X - ThumbWidth : e.Y - bounds.Y - ThumbWidth;
                // The XOR inverts both comparisons on sliders whose positions run
                // opposite to values. A press strictly between the thumbs begins a range drag;
                // anything else is treated as a track click.
                var isReversed = IsPositionReversed();
                if ((pos > _thumbLower.Position ^ isReversed)
                    && (pos < _thumbUpper.Position ^ isReversed))
                {
                    // The offsets from the press to each thumb let the span follow the pointer
                    // without jumping. Pressing at 120 with thumbs at 94 and 150 stores 26 and 30.
                    _lastMouseClickPos = pos;
                    _mouseClickLowerOffset = pos - _thumbLower.Position;
                    _mouseClickUpperOffset = _thumbUpper.Position - pos;
                }
                else
                {
                    ProcessScrollBehaviour(pos);
                }
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Only a press that started a range drag is handled here. If the pointer never moved,
            // the press between the thumbs counts as a track click at release; RangeStep, for
            // example, then narrows the span.
            if (_lastMouseClickPos != null)
            {
                var bounds = ContentBounds;

                if (bounds.Contains(e.Location))
                {
                    var pos = (Orientation == Orientation.Horizontal) ? e.X - bounds.X - ThumbWidth : e.Y - bounds.Y - ThumbWidth;
                    if (!_isRangeMoved)
                    {
                        ProcessScrollBehaviour(pos);
                    }
                }
                // The drag ends even when the release is outside ContentBounds.
                _lastMouseClickPos = null;
                _isRangeMoved = false;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_lastMouseClickPos != null)
            {
                var bounds = ContentBounds;

                if (bounds.Contains(e.Location))
                {
                    var pos = (Orientation == Orientation.Horizontal) ? e.X - bounds.X - ThumbWidth : e.Y - bounds.Y - ThumbWidth;

                    // dif is measured from the previous move, not from the press, because
                    // _lastMouseClickPos is updated after each move.
                    if (_lastMouseClickPos != pos)
                    {
                        _isRangeMoved = true;

                        // range is the value span. It stays fixed because the follower is set from
                        // the moved thumb, so when MoveThumb clamps the leading thumb at the track
                        // end the follower still keeps the span.
                        var range = _thumbUpper.Value - _thumbLower.Value;
                        var dif = pos - _lastMouseClickPos.Value;

                        // The leading thumb is moved first so that it hits the range end before
                        // the other thumb follows. Which thumb leads depends on the pixel direction,
                        // because reversed positions run backward.
                        if (!IsPositionReversed())
                        {
                            if (dif > 0)
                            {
                                // With upper offset 30, a move to 130 targets 160. The thumb only
                                // advances when the target lies beyond its current position.
                                var p = pos + _mouseClickUpperOffset;
                                if (p > _thumbUpper.Position)
                                {
                                    MoveThumb(p, _thumbUpper);
                                    LowerValue = _thumbUpper.Value - range;
                                }
                            }
                            else
                            {
                                var p = pos - _mouseClickLowerOffset;
                                if (p < _thumbLower.Position)
                                {
                                    MoveThumb(p, _thumbLower);
                                    UpperValue = _thumbLower.Value + range;
                                }
                            }
                        }
                        else
                        {
                            if (dif > 0)
                            {
                                var p = pos - _mouseClickLowerOffset;
                                if (p > _thumbLower.Position)
                                {
                                    MoveThumb(p, _thumbLower);
                                    UpperValue = _thumbLower.Value + range;
                                }
                            }
                            else
                            {
                                var p = pos + _mouseClickUpperOffset;
                                if (p < _thumbUpper.Position)
                                {
                                    MoveThumb(p, _thumbUpper);
                                    LowerValue = _thumbUpper.Value - range;
                                }
                            }
                        }

                        _lastMouseClickPos = pos;
                    }
                }
            }
        }

        /// <summary>
        /// Leaving the view cancels a range drag. With no recorded press, later moves and releases
        /// are ignored.
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            _lastMouseClickPos = null;
        }

        /// <summary>
        /// LayoutThumb skips thumbs that are not dirty.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            LayoutThumb(g, _thumbLower);
            LayoutThumb(g, _thumbUpper);
        }

        /// <summary>
        /// The full track is drawn in the Default bar style, then the part between the thumb
        /// centres is drawn in Selected. When the slider is disabled, only the Disabled track is
        /// drawn.
        /// </summary>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            base.RenderContent(g, r);

            if (_isRangeBarVisible)
            {
                var bounds = GetLineBounds();

                if (IsEnabled)
                {
                    DrawBar(g, bounds, Theme.Bar.Default);

                    if (LowerValue != UpperValue)
                    {
                        // A centre is Left plus half ThumbWidth. Min and Abs keep the rectangle
                        // valid when reversed positions put the upper thumb before the lower.
                        var width = ThumbWidth / 2;
                        if (Orientation == Orientation.Horizontal)
                        {
                            var lower = _thumbLower.Left + width;
                            var upper = _thumbUpper.Left + width;
                            bounds.X = Math.Min(lower, upper);
                            bounds.Width = Math.Abs(lower - upper);
                        }
                        else
                        {
                            var lower = _thumbLower.Top + width;
                            var upper = _thumbUpper.Top + width;
                            bounds.Y = Math.Min(lower, upper);
                            bounds.Height = Math.Abs(lower - upper);
                        }

                        DrawBar(g, bounds, Theme.Bar.Selected);
                    }
                }
                else
                {
                    DrawBar(g, bounds, Theme.Bar.Disabled);
                }
            }
        }

        #endregion

        #region Private

        private int _thumbWidth;
        private bool _isDirectionReversed;
        private double _min;
        private Orientation _orientation;
        private readonly ThumbElement _thumbLower;
        private readonly ThumbElement _thumbUpper;
        /// <summary>
        /// Set once the pointer moves during a range drag, so OnMouseUp does not treat the press as
        /// a click.
        /// </summary>
        private bool _isRangeMoved;
        private bool _disposed;
        /// <summary>
        /// Non-null only while a press between the thumbs is tracked; it holds the last pointer
        /// pos.
        /// </summary>
        private int? _lastMouseClickPos;

        private bool _isRangeBarVisible = true;
        /// <summary>
        /// Pixel distances from the press to the lower and upper thumb positions.
        /// </summary>
        private int _mouseClickLowerOffset;
        private int _mouseClickUpperOffset;

        private double _smallChange = 0.1;
        private double _largeChange = 5.0;
        private double _max = 100.0;

        private double RangeValue
        {
            get { return MaxValue - MinValue; }
        }

        private RangeSliderStyles Theme { get; set; }

        /// <summary>
        /// Travel length for Position: the content length minus two thumb widths, for example 206 -
        /// 12 = 194.
        /// </summary>
        private int RangeWidth
        {
            get
            {
                var bounds = ContentBounds;
                return Orientation == Orientation.Horizontal ? bounds.Width - ThumbWidth * 2 : bounds.Height - ThumbWidth * 2;
            }
        }

        private int ThumbWidth
        {
            get => _thumbWidth;
            set
            {
                if (_thumbWidth != value)
                {
                    _thumbWidth = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Returns True, if direction is reversed; otherwise False
        /// </summary>
        private bool CheckDirectionReversed()
        {
            // Sign rule for value steps: horizontally, a right-to-left layout flips
            // IsDirectionReversed; vertically, only IsDirectionReversed counts.
            return (Orientation == Orientation.Horizontal) ? IsDirectionReversed ^ RightToLeft : IsDirectionReversed;
        }

        /// <summary>
        /// True when pixel positions grow as values fall. Vertical sliders are reversed by default
        /// because pixels grow downward, IsDirectionReversed flips that, and a right-to-left
        /// horizontal slider flips it again. Horizontal, left-to-right and not reversed gives
        /// false; vertical and not reversed gives true.
        /// </summary>
        private bool IsPositionReversed()
        {
            return (Orientation == Orientation.Vertical ^ IsDirectionReversed) ^ (Orientation == Orientation.Horizontal && RightToLeft);
        }

        /// <summary>
        /// Shifts both values by the same signed amount, moving the leading thumb first. Clamps can
        /// still shrink the span at the ends: lower 20, upper 30, MaxValue 35 and shift +10 give
        /// upper 35, then lower 30.
        /// </summary>
        private void ShiftRange(double value)
        {
            value = CheckDirectionReversed() ? value * -1.0 : value;

            if (value > 0)
            {
                UpperValue += value;
                LowerValue += value;
            }
            else
            {
                LowerValue += value;
                UpperValue += value;
            }
        }

        /// <summary>
        /// Activates thumb
        /// </summary>
        internal void ActivateThumb(int position, ThumbElement thumb)
        {
            // Marks the thumb hot and pressed, jumps it to the click and records it as the host's
            // captured element. IsPressed is what ThumbElement.OnMouseMove requires before it
            // drags.
            var hostControl = HostControl as IRangeSlider;
            thumb.IsHot = true;
            thumb.IsPressed = true;
            MoveThumb(position, thumb);
            ActiveThumb = thumb;

            hostControl.CapturedElement = thumb;
        }

        /// <summary>
        /// Sets a raw pixel Position and derives the value from it. Marking the thumb dirty makes
        /// LayoutThumb recompute Position from that value, so the stored value, not the pointer
        /// pixel, decides where the thumb is drawn.
        /// </summary>
        private void MoveThumb(int position, ThumbElement thumb)
        {
            thumb.Position = position;
            UpdateThumbValue(thumb);
            thumb.SetDirty(true);
        }

        /// <summary>
        /// Inverse of UpdateThumbValue. Position is the scaled value, mirrored when reversed, then
        /// offset by half a thumb width away from the other thumb, so equal values leave the thumbs
        /// side by side. With RangeWidth 194, range 0..100, ThumbWidth 6 and value 50, the lower
        /// thumb gets 97 - 3 = 94 and the upper gets 97 + 3 = 100. A zero span uses coefficient 0,
        /// which puts both thumbs at the value-minimum end instead of dividing by zero.
        /// </summary>
        private void UpdateThumbPosition(ThumbElement thumb)
        {
            var isReversed = IsPositionReversed();

            var coefficient = RangeValue == 0 ? 0 : RangeWidth / RangeValue;
            int revp;

            if (isReversed)
            {
                thumb.Position = RangeWidth - (int)((thumb.Value - MinValue) * coefficient);
                revp = thumb.IsUpper ? -1 : 1;
            }
            else
            {
                thumb.Position = (int)((thumb.Value - MinValue) * coefficient);
                revp = !thumb.IsUpper ? -1 : 1;
            }
            thumb.Position += ((ThumbWidth / 2) * revp);
            thumb.SetDirty(true);
        }

        /// <summary>
        /// The track spans the full content length. Its thickness is Theme.Bar.Thickness times the
        /// cross size, at least 1 pixel, and it is centred: height 20 and thickness 0.2 give a
        /// 4-pixel bar at offset 10 - 2 = 8.
        /// </summary>
        private Rectangle GetLineBounds()
        {
            var bounds = ContentBounds;
            var x = bounds.X;
            var y = bounds.Y;
            int width, height;

            if (Orientation == Orientation.Horizontal)
            {
                width = bounds.Width;
                height = (int)Math.Max(1, bounds.Height * Theme.Bar.Thickness);
                y += bounds.Height / 2 - height / 2;
                return new Rectangle(x, y, width, height);
            }
            else
            {
                height = bounds.Height;
                width = (int)Math.Max(1, bounds.Width * Theme.Bar.Thickness);
                x += bounds.Width / 2 - width / 2;
                return new Rectangle(x, y, width, height);
            }
        }

        /// <summary>
        /// A thumb fills the content's cross size and is ThumbWidth long along the track. Position
        /// is recomputed from the value, then the drawn edge is Position plus the content start
        /// plus half ThumbWidth. Location is assigned only when it changes.
        /// </summary>
        private void LayoutThumb(Graphics g, ThumbElement thumb)
        {
            if (thumb.IsDirty)
            {
                var bounds = ContentBounds;
                if (Orientation == Orientation.Horizontal)
                {
                    var location = bounds.Y;
                    thumb.Height = bounds.Height;
                    thumb.Width = ThumbWidth;

                    thumb.Layout(g);
                    UpdateThumbPosition(thumb);
                    var left = thumb.Position + bounds.X + (ThumbWidth / 2);
                    var thumbLocation = new Point(left, location);
                    if (thumb.Location != thumbLocation)
                        thumb.Location = thumbLocation;
                }
                else
                {
                    var location = bounds.X;
                    thumb.Height = ThumbWidth;
                    thumb.Width = bounds.Width;

                    thumb.Layout(g);
                    UpdateThumbPosition(thumb);
                    var top = thumb.Position + bounds.Y + (ThumbWidth / 2);
                    var thumbLocation = new Point(location, top);

                    if (thumb.Location != thumbLocation)
                        thumb.Location = thumbLocation;
                }
                thumb.SetDirty(false);
            }
        }

        /// <summary>
        /// Fills the rectangle, then strokes a border inset by half its width so the centred pen
        /// stays inside. An odd width removes one more pixel: width 3 moves the edge by 1 and
        /// shrinks the size by 3. If the inset rectangle has no area, the whole rectangle is filled
        /// with the border colour instead.
        /// </summary>
        private void DrawBar(Graphics g, Rectangle rect, StateBarStyle style)
        {
            using (var brush = new SolidBrush(style.BackColor))
            {
                g.FillRectangle(brush, rect);
            }
            var borderWidth = Theme.Bar.Border;
            var borderColor = style.BorderColor;

            if (borderWidth > 0 && (borderColor != Color.Transparent) && !borderColor.IsEmpty)
            {
                // determine border rectangle:
                var r = rect;
                var d = borderWidth / 2;
                var m = borderWidth % 2 > 0 ? 1 : 0;
                r.X += d;
                r.Y += d;
                r.Width -= d * 2 + m;
                r.Height -= d * 2 + m;

                // draw border:
                if (r.Width > 0 && r.Height > 0 && r.X < r.Right && r.Y < r.Bottom)
                {
                    using (var pen = new Pen(borderColor, borderWidth))
                    {
                        g.DrawRectangle(pen, r);
                    }
                }
                else
                {
                    // fill rectangle if border does not fit it:
                    using (var brush = new SolidBrush(borderColor))
                    {
                        g.FillRectangle(brush, rect);
                    }
                }
            }
        }

        #endregion

        #region Scrolling

        /// <summary>
        /// Renders direct execution of scrolling command.
        /// </summary>
        /// <param name="pos">Scrolling command.</param>
        private void ProcessScrollBehaviour(int pos)
        {
            // The distances pick the nearer thumb, and a tie goes to the lower one.
            var lowerDiff = Math.Abs(pos - _thumbLower.Position);
            var upperDiff = Math.Abs(pos - _thumbUpper.Position);

            switch (ScrollBehavior)
            {
                case RangeSliderScrollBehavior.RangeStep:
                    {
                        // The XOR with Vertical flips the side test for vertical sliders, whose
                        // pixel positions run opposite to values by default.
                        if (pos < _thumbLower.Position ^ Orientation == Orientation.Vertical)
                        {
                            // In RangeStep mode a click outside the span shifts the whole span by
                            // LargeChange. The thumb leading in the direction of the move is
                            // changed first, so the clamps against each other don't block the
                            // move.
                            ShiftRange(-LargeChange);
                            ActiveThumb = _thumbLower;
                        }
                        else
                            if (pos > _thumbUpper.Position ^ Orientation == Orientation.Vertical)
                            {
                                ShiftRange(LargeChange);
                                ActiveThumb = _thumbUpper;
                            }
                            else
                            {
                                // A click between the thumbs narrows the span from both sides. If
                                // LargeChange exceeds half the span, the clamps meet: lower 40,
                                // upper 60 and step 15 give lower 55, then upper 45, which is
                                // clamped to 55.
                                IncreaseValue(LargeChange, _thumbLower);
                                DecreaseValue(LargeChange, _thumbUpper);
                                ActiveThumb = lowerDiff <= upperDiff ? _thumbLower : _thumbUpper;
                            }
                        break;
                    }
                case RangeSliderScrollBehavior.RangeDirect:
                    {
                        // The nearer thumb jumps to the click, and the other moves by the same
                        // value change. The span is kept unless a clamp stops either thumb.
                        if (lowerDiff <= upperDiff)
                        {
                            var oldValue = _thumbLower.Value;
                            MoveThumb(pos, _thumbLower);

                            UpperValue += _thumbLower.Value - oldValue;
                            ActiveThumb = _thumbLower;
                        }
                        else
                        {
                            var oldValue = _thumbUpper.Value;
                            MoveThumb(pos, _thumbUpper);

                            LowerValue += _thumbUpper.Value - oldValue;
                            ActiveThumb = _thumbUpper;
                        }
                        break;
                    }
                case RangeSliderScrollBehavior.ThumbStep:
                    {
                        // Only the nearer thumb moves, by LargeChange toward the click.
                        ActiveThumb = lowerDiff <= upperDiff ? _thumbLower : _thumbUpper;
                        if (pos < ActiveThumb.Position ^ Orientation == Orientation.Vertical)
                        {
                            DecreaseValue(LargeChange, ActiveThumb);
                        }
                        else
                        {
                            IncreaseValue(LargeChange, ActiveThumb);
                        }
                        break;
                    }
                case RangeSliderScrollBehavior.ThumbDirect:
                    {
                        // The nearer thumb jumps to the click and is left pressed, so it can be
                        // dragged further.
                        if (lowerDiff <= upperDiff)
                        {
                            ActivateThumb(pos, _thumbLower);
                        }
                        else
                        {
                            ActivateThumb(pos, _thumbUpper);
                        }
                        break;
                    }
            }
        }
        #endregion

        #region Event handlers

        private void ThumbUpper_ValueChanged(object sender, EventArgs e)
        {
            OnUpperValueChanged();
        }

        private void ThumbLower_ValueChanged(object sender, EventArgs e)
        {
            OnLowerValueChanged();
        } 

        /// <summary>
        /// Exposes the two thumbs, lower first, as the accessible elements.
        /// </summary>
        List<IAccessibleElement> IAccessibleElementsHolder.GetAccessibleElements()
        {
            return new List<IAccessibleElement> { _thumbLower, _thumbUpper };
        }

        #endregion
    }
}
