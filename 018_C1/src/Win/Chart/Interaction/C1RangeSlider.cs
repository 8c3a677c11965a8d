/*
 * Implements a two-thumb range slider control that keeps a lower and an upper value inside a
 * minimum-to-maximum range and lets the mouse and the keyboard move either thumb or the whole
 * selection. Property setters clamp each value, raise change events only on a real change, and
 * call Invalidate. All geometry is rebuilt in each paint: the working area, then the thumb
 * rectangles in two passes around building the thumb paths, then the bar rectangle. The mouse
 * handlers hit-test against the rectangles from the last paint and convert pointer positions back
 * into values, so they depend on a paint having run first. Nested style classes hold colors,
 * corner radius and padding, fall back to system colors when unset, and invalidate the owning
 * slider; ThemeChanged fills them from a theme proxy.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Represents a range slider control used in FlexChart's RangeSelector and AxisScrollbar.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [C1Description("Interaction.C1RangeSlider", "Represents a range slider control used in FlexChart's RangeSelector and AxisScrollbar.")]
    [DefaultEvent("ValueChanged")]
    [ToolboxItem(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]

    public class C1RangeSlider : Control, Themes.Shared.IC1ThemeControl
    {
        #region Static and Private Fields
        /// <summary>
        /// Thickness in pixels of the track bar across the slide axis; CalculateBarRect centers a
        /// strip of this thickness in the working area.
        /// </summary>
        private const int _barSize = 2;
        /// <summary>
        /// Default thumb length along the slide axis when no custom path is set. DrawSlider also
        /// uses twice this value as the smallest working-area width and height.
        /// </summary>
        private const int _thumbSize = 10;

        /// <summary>
        /// Current lower value. The setters keep it at or above _minimum and at or below
        /// _upperValue, apart from the moments traced at the Minimum setter.
        /// </summary>
        private double _lowerValue;
        /// <summary>
        /// Starts equal to the default _maximum, so a new slider selects the whole 0..100 range.
        /// </summary>
        private double _upperValue = 100d;
        private double _minimum;
        private double _maximum = 100d;
        /// <summary>
        /// Step used by the arrow keys in OnKeyDown. The SmallChange setter clamps it to
        /// 0.._largeChange.
        /// </summary>
        private double _smallChange = 0.1;
        /// <summary>
        /// Step used when a mouse click lands outside both thumbs and outside the space between
        /// them.
        /// </summary>
        private double _largeChange = 5d;
        private bool _isRangeBarVisible = true;
        private Orientation _orientation;
        private bool _isDirectionReversed;
        /// <summary>
        /// Decides whether paging and keyboard steps move one thumb (Thumb), both thumbs together
        /// (Range), or, for paging, nothing (None).
        /// </summary>
        private RangeSliderScrollBehavior _scrollBehavior = RangeSliderScrollBehavior.Thumb;
        /// <summary>
        /// Optional caller-supplied thumb shape. When it is null, CreateRectPath builds a rectangle
        /// or rounded rectangle instead. CreateThumbsShapes works on a clone, so the caller's path
        /// is never transformed.
        /// </summary>
        private GraphicsPath _lowerThumbPath;
        private GraphicsPath _upperThumbPath;

        /// <summary>
        /// Bar and thumb style settings. The collection holds a back-reference to this control so
        /// that its setters can invalidate it.
        /// </summary>
        private RangeSliderStyleCollection _rangeSliderStyle;

        // Private field for SizeRectagles
        private Rectangle _workingArea;
        /// <summary>
        /// Track bar rectangle, rebuilt by CalculateBarRect only when the bar is visible.
        /// </summary>
        private Rectangle _bar;

        /// <summary>
        /// Thumb rectangles from the first layout pass, which uses the default _thumbSize.
        /// CreateThumbsShapes sizes the default paths from these.
        /// </summary>
        private Rectangle _lowerThumbRectPreviewWorkingArea;
        private Rectangle _upperThumbRectPreviewWorkingArea;

        /// <summary>
        /// The preview rectangles inset by ThumbStyle.Padding. DrawThumb compares their size with
        /// the final inset rectangles to center the border polygon.
        /// </summary>
        private Rectangle _lowerThumbRectPreview;
        private Rectangle _upperThumbRectPreview;

        /// <summary>
        /// Final full thumb rectangles from the second layout pass. They drive the between-thumb
        /// and paging hit tests, the drag grab offset, the focus rectangles, the bar and the
        /// selected-area fill.
        /// </summary>
        private Rectangle _lowerThumbRectWorkingArea;
        private Rectangle _upperThumbRectWorkingArea;
        /// <summary>
        /// Final thumb rectangles inset by ThumbStyle.Padding. They are used for the press and
        /// hover hit tests, so a click on the padding margin of a thumb counts as a click beside
        /// it.
        /// </summary>
        private Rectangle _lowerThumbRect;
        private Rectangle _upperThumbRect;

        /// <summary>
        /// Thumb paths rebuilt on each paint. The previous paths are disposed before new ones are
        /// created.
        /// </summary>
        private GraphicsPath _lowerThumbWorkingArea;
        private GraphicsPath _upperThumbWorkingArea;

        /// <summary>
        /// Same path objects as the working-area paths above: CreateThumbsShapes assigns the
        /// references and then transforms them in place for padding.
        /// </summary>
        private GraphicsPath _lowerThumb;
        private GraphicsPath _upperThumb;

        // private field for MouseEvent
        private bool _isMouseLowerThumbPressed;
        /// <summary>
        /// Set by OnMouseDown when the press lands on the upper thumb. Cleared on mouse up and on
        /// mouse leave.
        /// </summary>
        private bool _isMouseUpperThumbPressed;
        /// <summary>
        /// Set when the press lands between the thumbs. While it is set, dragging moves both thumbs
        /// and keeps the selection width.
        /// </summary>
        private bool _isMouseBetweenThumbsPressed;
        /// <summary>
        /// Hover flags, refreshed on each mouse move and on mouse up. They pick the hot brush and
        /// the hot border pen.
        /// </summary>
        private bool _isMouseLowerThumbHot;
        private bool _isMouseUpperThumbHot;
        /// <summary>
        /// Distance in pixels from the press point to the left or top edge of the grabbed thumb's
        /// full rectangle. It is subtracted when converting the pointer back to a value, so the
        /// thumb does not jump to put its edge under the cursor.
        /// </summary>
        private int _mouseClickThumbOffset;
        /// <summary>
        /// Selection width (UpperValue - LowerValue) captured when a drag starts between the
        /// thumbs, and reapplied on each move.
        /// </summary>
        private double _diffBetweenValues;

        // Prev mouse position, need for moving lower or upper thumb together.
        private Point _previousMousePosition;

        /// <summary>
        /// Which part receives arrow keys and shows the focus rectangle: the whole control, the
        /// lower thumb or the upper thumb.
        /// </summary>
        private RangeSliderFocusedPart _focusedPart;
        /// <summary>
        /// True when focus arrived through a directed (Tab) selection. It is read in OnGotFocus and
        /// cleared in OnLostFocus.
        /// </summary>
        private bool _focusedWithTab;
        /// <summary>
        /// True when Shift was not held on entry, meaning forward Tab. OnGotFocus then focuses the
        /// lower thumb, and Shift+Tab focuses the upper thumb instead.
        /// </summary>
        private bool _focusedWithDirectTab;

        /// <summary>
        /// When true, the horizontal layout lets the thumbs overlap by half their widths, and the
        /// paths are nudged one pixel toward each other.
        /// </summary>
        protected bool _isRangeSelector;

        private static readonly object EVENT_VisualStyleChanged = new object();

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor that initialzies new instance of <see cref="C1RangeSlider"/> class.
        /// </summary>
        public C1RangeSlider()
        {
            // Double-buffered user painting avoids flicker. ResizeRedraw repaints on size changes,
            // because all layout is computed in paint. Selectable lets the control take focus and
            // keyboard input.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
            // Clears the Opaque style so that the background is painted before OnPaint draws on
            // top of it.
            SetStyle(ControlStyles.Opaque, false);

            // Created first so that every later property access finds a style collection. The
            // back-reference lets style setters repaint this control.
            _rangeSliderStyle = new RangeSliderStyleCollection(this);

            //Set the general properties
            SmallChange = 0.1d;
            LargeChange = 5d;
            // The field already holds Thumb, so this setter returns without changing focus state.
            ScrollBehavior = RangeSliderScrollBehavior.Thumb;
        }

        // Clean up any resources being used.
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// is reclaimed by garbage collection. 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets or sets the current lower magnitude of the range control.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.LowerValue", "Gets or sets the current lower magnitude of the range control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(0.0)]
        public double LowerValue
        {
            get
            {
                return _lowerValue;
            }
            set
            {
                double old = _lowerValue;
                // Clamps to the current upper value first and to the minimum second. With
                // _upperValue 60 and _minimum 0, setting 75 stores 60 and setting -5 stores 0. No
                // direct check against _maximum is needed while _upperValue stays at or below it.
                _lowerValue = Math.Min(value, _upperValue);
                if (_lowerValue < _minimum)
                    _lowerValue = _minimum;

                // Events are raised only for a real change, in a fixed order: LowerValueChanged,
                // then ValueChanged, then a repaint. Setting the same value again raises nothing.
                if (old != _lowerValue)
                {
                    OnLowerValueChanged(EventArgs.Empty);
                    OnValueChanged(EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current upper magnitude of the range control.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.UpperValue", "Gets or sets the current upper magnitude of the range control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(100.0)]
        public double UpperValue
        {
            get
            {
                return _upperValue;
            }
            set
            {
                double old = _upperValue;
                // Clamps to the maximum and then not below the lower value. With _lowerValue 30
                // and _maximum 100, setting 120 stores 100 and setting 10 stores 30.
                _upperValue = Math.Max(Math.Min(_maximum, value), _lowerValue);
                // As with LowerValue, an unchanged result raises no events, so handlers see only
                // real moves of the upper thumb.
                if (old != _upperValue)
                {
                    OnUpperValueChanged(EventArgs.Empty);
                    OnValueChanged(EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum possible value of the range element.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.Minimum", "Gets or sets the minimum possible value of the range element.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(0.0)]
        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                double old = _minimum;
                // The minimum is stored before anything else. When it passes the maximum, the
                // maximum is raised to match, so the range never inverts.
                _minimum = value;
                if (value > _maximum)
                    _maximum = value;

                // Reapplies both values through their setters so that clamping and events happen.
                // Starting from 0..100 with 10/20 and setting Minimum to 50, LowerValue first
                // becomes 50 while UpperValue is still 20, then UpperValue becomes 50.
                // LowerValueChanged handlers therefore run while LowerValue exceeds UpperValue.
                LowerValue = Math.Max(_minimum, _lowerValue);
                UpperValue = Math.Max(_minimum, _upperValue);
                // The value setters repaint on their own when they change something; this call
                // covers a change of the bound alone.
                if (old != _minimum)
                    Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the maximum possible value of the range element.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.Maximum", "Gets or sets the maximum possible value of the range element.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(100.0)]
        public double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                double old = _maximum;
                // Mirrors Minimum: the maximum is stored, and a maximum below the minimum drags
                // the minimum down with it.
                _maximum = value;
                if (value < _minimum)
                    _minimum = value;

                // Lower is reclamped first, then upper. With 10/80 and Maximum set to 40,
                // LowerValue stays 10 and UpperValue becomes 40. With Maximum set to 5, both
                // become 5.
                LowerValue = Math.Min(_maximum, _lowerValue);
                UpperValue = Math.Min(_maximum, _upperValue);
                if (old != _maximum)
                    Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the value to be added to or subtracted from the <see cref="LowerValue"/>
        /// or <see cref="UpperValue"/> properties when the lower value thumb or upper value thumb is moved a small distance.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.SmallChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(0.1)]
        public double SmallChange
        {
            get
            {
                return _smallChange;
            }
            set
            {
                // Keeps the step between 0 and the current large step. With LargeChange 5, setting
                // 8 stores 5 and setting -1 stores 0. It is not reclamped when LargeChange later
                // changes.
                double val = Math.Max(0.0, Math.Min(value, _largeChange));

                _smallChange = val;
            }
        }

        /// <summary>
        /// Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.LargeChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(5.0)]
        public double LargeChange
        {
            get
            {
                return _largeChange;
            }
            set
            {
                // Keeps the step between SmallChange and the span of the range; SmallChange wins
                // if the two conflict. On 0..100, setting 500 stores 100. On a zero-width range
                // with SmallChange 0.1, the result is 0.1.
                double val = Math.Max(_smallChange, Math.Min(value, _maximum - _minimum));

                _largeChange = val;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether C1RangeSlider bar should be displayed.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.IsRangeBarVisible", "Gets or sets a value that indicates whether C1RangeSlider bar should be displayed.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(true)]
        public bool IsRangeBarVisible
        {
            get
            {
                return _isRangeBarVisible;
            }
            set
            {
                // Hiding the bar skips both CalculateBarRect and DrawBar. The thumbs and the
                // selected-area fill are still drawn.
                if (IsRangeBarVisible != value)
                {
                    _isRangeBarVisible = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the horizontal or vertical orientation of the <see cref="C1RangeSlider"/>.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if (Orientation != value)
                {
                    // The field is stored before the event is raised, so handlers already read the
                    // new orientation.
                    _orientation = value;

                    //// NOTE: we fire the event first in order to let all subscribed
                    //// handlers perform their logic prior to recalculating size.
                    OnOrientationChanged(EventArgs.Empty);

                    // The next paint recomputes every rectangle and path for the new axis.
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the direction of increasing value.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.IsDirectionReversed", "Gets or sets the direction of increasing value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(false)]
        public bool IsDirectionReversed
        {
            get
            {
                return _isDirectionReversed;
            }
            set
            {
                if (IsDirectionReversed != value)
                {
                    // Stored before OnDirectionChanged, so handlers see the new direction. The
                    // layout formulas swap which thumb sits at the start of the axis.
                    _isDirectionReversed = value;

                    //// NOTE: we fire the event first in order to let all subscribed
                    //// handlers perform their logic prior to recalculating size.
                    OnDirectionChanged(EventArgs.Empty);

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets how thumbs will be moved when mouse click will be performed outside selected area.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.ScrollBehavior", "Gets or sets how thumbs will be moved when mouse click will be performed outside selected area.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(RangeSliderScrollBehavior.Thumb)]
        public RangeSliderScrollBehavior ScrollBehavior
        {
            get
            {
                return _scrollBehavior;
            }
            set
            {
                if (_scrollBehavior != value)
                {
                    _scrollBehavior = value;

                    // Focus is adjusted only while the control is focused. None and Range cannot
                    // focus a single thumb, so focus moves to the whole control. Thumb moves focus
                    // to the lower thumb.
                    if (Focused)
                    {
                        if (_scrollBehavior == RangeSliderScrollBehavior.None || _scrollBehavior == RangeSliderScrollBehavior.Range) 
                        {
                            _focusedPart = RangeSliderFocusedPart.Control;
                            
                        }
                        else
                        {
                            _focusedPart = RangeSliderFocusedPart.LowerThumb;
                        }

                        // Repaints only in the focused case, because the scroll behavior itself is
                        // not drawn; only the focus cue changes.
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets custom thumb path for lower value.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.LowerThumbPath", "Gets or sets custom thumb path for lower value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(null)]
        [Browsable(false)]
        public GraphicsPath LowerThumbPath
        {
            get
            {
                return _lowerThumbPath;
            }
            set
            {
                // Compares references. Editing the same path object in place does not trigger a
                // repaint by itself.
                if (LowerThumbPath != value)
                {
                    // The next paint measures this path's bounds for the thumb size, centers it
                    // across the bar, and draws a transformed clone.
                    _lowerThumbPath = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets custom thumb path for upper value.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.UpperThumbPath", "Gets or sets custom thumb path for upper value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(null)]
        [Browsable(false)]
        public GraphicsPath UpperThumbPath
        {
            get
            {
                return _upperThumbPath;
            }
            set
            {
                // Same rules as LowerThumbPath: reference comparison, and a clone is drawn so the
                // supplied path keeps its coordinates.
                if (UpperThumbPath != value)
                {
                    _upperThumbPath = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control can respond to user interaction.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.Enabled", "Gets or sets a value indicating whether the control can respond to user interaction.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(true)]
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Declared with new, so only calls through this type reach this setter and its
                // repaint; a Control-typed reference goes straight to the base property.
                if (Enabled != value)
                {
                    base.Enabled = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a collection of named Style objects.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.Styles", "Gets or sets a collection of named Style objects.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RangeSliderStyleCollection Styles
        {
            // Returns the collection created in the constructor. Nested style setters repaint
            // through its back-reference.
            get { return _rangeSliderStyle; }
            set
            {
                _rangeSliderStyle = value;

                if (Styles != value)
                {
                    _rangeSliderStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Resets the style
        /// </summary>
        protected virtual void ResetStyles()
        {
        }

        #endregion Properties

        #region Methods

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void ChangeLowerValueByAmount(double amount)
        {
            // Thumb mode moves only the lower thumb; Range moves both; None leaves both values
            // alone.
            if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
            {
                LowerValue += amount;
            }
            else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
            {
                // Range mode shifts the upper value by the distance the lower value actually moved
                // after clamping. With Minimum 0, lower 2 and upper 20, a step of -5 stops lower
                // at 0, a move of -2, so upper becomes 18 and the width of 18 is kept. Each step
                // raises ValueChanged twice, once per thumb.
                double old = LowerValue;
                LowerValue += (amount);
                UpperValue += (LowerValue - old);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void ChangeUpperValueByAmount(double amount)
        {
            // Mirrors ChangeLowerValueByAmount for the upper thumb. Callers pass positive amounts
            // here and negative ones to the lower variant.
            if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
            {
                UpperValue += amount;
            }
            else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
            {
                // Upper moves first and lower follows by the clamped distance. With Maximum 100,
                // lower 70 and upper 98, a step of +5 stops upper at 100, so lower becomes 72.
                double old = UpperValue;
                UpperValue += (amount);
                LowerValue += (UpperValue - old);
            }
        }

        #region Paint
        private void DrawSlider(PaintEventArgs e)
        {
            // The working area is the client rectangle minus Padding, at least 20 pixels each way.
            // A 200x30 client with padding 5 gives (5,5,190,20); a 15-pixel-tall client with no
            // padding still gets height 20.
            _workingArea = new Rectangle(
                ClientRectangle.X + Padding.Left,
                ClientRectangle.Y + Padding.Top,
                Math.Max(_thumbSize * 2, ClientRectangle.Width - (Padding.Left + Padding.Right)),
                Math.Max(_thumbSize * 2, ClientRectangle.Height - (Padding.Top + Padding.Bottom)));

            // The layout has two passes. This call fills the preview rectangles using the default
            // thumb length. CreateThumbsShapes then builds paths from them and runs the second
            // pass for the final rectangles. Both must finish before the bar, selected area and
            // thumbs are drawn, because those read the final rectangles.
            CalculateThumbsRects(false);
            CreateThumbsShapes();

            // Anti-aliasing is on for the bar. It is switched off for the selected-area fill and
            // the focus rectangles so that they land on whole pixels, then switched back on for
            // the thumbs.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            //Draw the focus cues
            if (ShowFocusCues && Focused && _focusedPart == RangeSliderFocusedPart.Control)
                ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);

            // Passed through to the style brush methods for both bar and thumbs.
            int angle = _orientation == Orientation.Horizontal ? 90 : 0;

            // Calculate and Draw the slider bar
            if (_isRangeBarVisible)
            {
                CalculateBarRect();
                DrawBar(e.Graphics, angle);
            }

            e.Graphics.SmoothingMode = SmoothingMode.None;
            // The selected area is painted only when a color is set; the default field is Empty.
            // It is drawn after the bar and before the thumbs, so the thumbs cover its ends.
            if (Styles.BarStyle.SelectedAreaColor != Color.Empty)
            {
                DrawSelectedArea(e.Graphics);
            }

            //Draw the focus cues
            if (Focused)
            {
                // The focus rectangle surrounds the focused thumb's full rectangle. It is drawn
                // before the thumbs, so the thumb fill covers its inside.
                if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
                    ControlPaint.DrawFocusRectangle(e.Graphics, _lowerThumbRectWorkingArea);
                else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
                    ControlPaint.DrawFocusRectangle(e.Graphics, _upperThumbRectWorkingArea);

            }

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            //Draw the thumbs
            DrawThumbs(e.Graphics, angle);
        }

        private double CalculateSliderSize() 
        {
            // Span of values mapped onto the track. A zero span returns _maximum instead, so
            // Minimum = Maximum = 50 divides by 50 rather than by 0.
            double sliderSize = _maximum - _minimum;
            if (sliderSize == 0)
                return _maximum;
            return sliderSize;
        }

        private double CalculateThumnPosOnSliderHorizontal(Point mousePosition)
        {
            // Converts the pointer into the thumb's leading edge relative to the working area:
            // pointer minus grab offset minus left padding. Pointer 105, offset 5 and padding 0
            // give 100.
            return mousePosition.X - _mouseClickThumbOffset - Padding.Left;
        }

        private double CalculateThumbPosDiffSizeHorizontal(double sliderSize)
        {
            // Values per pixel: the span divided by the track length, which excludes both thumbs.
            // Span 100, width 220 and two thumbs 10 wide give 100 / 200 = 0.5. It inverts the
            // non-range-selector layout in CalculateThumbsRects.
            return (double)sliderSize / (_workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width));
        }

        private double CalculateMouseLowerValueHorizontalNotReversed(Point mousePosition) 
        {
            double thumbPosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);
            
            // Lower edge at (v - min) * pixelsPerValue + X, inverted. Edge 100 at 0.5 values per
            // pixel gives 50.
            return thumbPosOnSlider * thumbPosDiffSize + _minimum;
        }

        private double CalculateMouseLowerValueHorizontalReversed(Point mousePosition)
        {
            double thumbPosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);

            // Reversed, the lower thumb sits after the upper thumb's width, and values grow
            // leftward. Edge 110, upper width 10 and 0.5 values per pixel give 100 - (110 - 10) *
            // 0.5 = 50.
            return sliderSize - (thumbPosOnSlider - _upperThumbRectWorkingArea.Width) * thumbPosDiffSize + _minimum;
        }

        private double CalculateMouseUpperValueHorizontalNotReversed(Point mousePosition)
        {
            double thumbPosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);

            // The upper thumb is laid out after the lower thumb's width, so that width is removed
            // first. Edge 160 with a 10-pixel lower thumb gives (160 - 10) * 0.5 = 75.
            return (thumbPosOnSlider - _lowerThumbRectWorkingArea.Width) * thumbPosDiffSize + _minimum;
        }

        private double CalculateMouseUpperValueHorizontalReversed(Point mousePosition)
        {
            double thumbPosOnSlider = CalculateThumnPosOnSliderHorizontal(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeHorizontal(sliderSize);

            // Reversed, the upper thumb starts at the beginning of the axis and its value falls as
            // the edge moves right. Edge 50 gives 100 - 25 = 75.
            return (sliderSize - thumbPosOnSlider * thumbPosDiffSize) + _minimum;
        }

        private double CalculateThumnPosOnSliderVertical(Point mousePosition)
        {
            // Vertical counterpart of the horizontal edge calculation, using Y and the top
            // padding.
            return mousePosition.Y - _mouseClickThumbOffset - Padding.Top;
        }

        private double CalculateThumbPosDiffSizeVertical(double sliderSize)
        {
            // Values per pixel along the height. Span 100, height 120 and two 10-pixel thumbs give
            // 1.
            return (double)sliderSize / (_workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height));
        }

        private double CalculateMouseLowerValueVerticalNotReversed(Point mousePosition)
        {
            double thumbPosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);

            // Not reversed, values grow upward and the lower thumb sits below the upper thumb's
            // height. Edge 90 with a 10-pixel upper thumb and 1 value per pixel gives 100 - 80 =
            // 20.
            return sliderSize - (thumbPosOnSlider - _upperThumbRectWorkingArea.Height) * thumbPosDiffSize + _minimum;
        }

        private double CalculateMouseLowerValueVerticalReversed(Point mousePosition)
        {
            double thumbPosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);

            // Reversed vertical: values grow downward, and the lower thumb starts at the top with
            // no offset.
            return thumbPosOnSlider * thumbPosDiffSize + _minimum;
        }

        private double CalculateMouseUpperValueVerticalNotReversed(Point mousePosition)
        {
            double thumbPosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);

            // Not reversed: the upper thumb starts at the top and its value falls as it moves
            // down. Edge 20 gives 100 - 20 = 80.
            return (sliderSize - thumbPosOnSlider * thumbPosDiffSize) + _minimum;
        }

        private double CalculateMouseUpperValueVerticalReversed(Point mousePosition)
        {
            double thumbPosOnSlider = CalculateThumnPosOnSliderVertical(mousePosition);
            double sliderSize = CalculateSliderSize();
            double thumbPosDiffSize = CalculateThumbPosDiffSizeVertical(sliderSize);

            // Reversed vertical: the upper thumb is laid out below the lower thumb's height, so
            // that height is removed first.
            return (thumbPosOnSlider - _lowerThumbRectWorkingArea.Height) * thumbPosDiffSize + _minimum;
        }

        /// <summary>
        /// recalculate false writes only the preview rectangles, using _thumbSize for default
        /// thumbs. recalculate true reads the lengths from the paths CreateThumbsShapes just built
        /// and writes the final rectangles. Custom paths take their size from their own bounds in
        /// both passes.
        /// </summary>
        private void CalculateThumbsRects(bool recalculate)
        {
            double sliderSize = CalculateSliderSize();
            double posDiffSize;
            int xThumbPos;
            int xThumbPos2;
            int yThumbPos;
            int yThumbPos2;
            int wThumb;
            int wThumb2;
            int hThumb;
            int hThumb2;
            Rectangle b;
            Rectangle b2;
            if (_orientation == Orientation.Horizontal)
            {
                // A default thumb fills the whole working height. Its length is _thumbSize in the
                // first pass and the built path's rounded bound width in the second.
                if (_lowerThumbPath == null)
                {
                    yThumbPos = _workingArea.Y;
                    wThumb = recalculate ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Width : _thumbSize;
                    hThumb = _workingArea.Height;
                }
                else
                {
                    b = Rectangle.Round(_lowerThumbPath.GetBounds());
                    // A custom path is centered across the working height. A height of 20 and a
                    // path 12 tall give an offset of 4.
                    yThumbPos = (_workingArea.Height - b.Height) / 2;
                    wThumb = b.Width;
                    hThumb = b.Height;
                }

                if (_upperThumbPath == null)
                {
                    yThumbPos2 = _workingArea.Y;
                    wThumb2 = recalculate ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Width : _thumbSize;
                    hThumb2 = _workingArea.Height;
                }
                else
                {
                    b2 = Rectangle.Round(_upperThumbPath.GetBounds());
                    yThumbPos2 = (_workingArea.Height - b2.Height) / 2;
                    wThumb2 = b2.Width;
                    hThumb2 = b2.Height;
                }

                // Pixels per value. Normally both thumb lengths come off the track, so equal
                // values put the thumbs side by side. The range selector removes only half of
                // each, so equal values overlap them. With width 220, thumbs 10 wide and span 100,
                // the factors are 2 and 2.1.
                if (_isRangeSelector)
                    posDiffSize = ((_workingArea.Width - 0.5 * (wThumb + wThumb2)) / sliderSize);
                else
                    posDiffSize = ((_workingArea.Width - (wThumb + wThumb2)) / sliderSize);

                if (!_isDirectionReversed)
                {
                    // Left edge of the lower thumb at its value. At 50 with factor 2 and X 0, the
                    // edge lands at 100.
                    xThumbPos = (int)((_lowerValue - _minimum) * posDiffSize + _workingArea.X);
                    // The range selector aligns the thumb centers: at equal values the upper edge
                    // is lower edge + 0.5*w1 - 0.5*w2 + 1. With factor 2.1 and value 50, lower
                    // starts at 105 and upper at 106. Otherwise the upper thumb is pushed past the
                    // lower thumb's width: 50 gives 110.
                    if (_isRangeSelector)
                        xThumbPos2 = (int)((_upperValue - _minimum) * posDiffSize + 0.5 * wThumb + _workingArea.X - 0.5 * wThumb2 + 1);
                    else
                        xThumbPos2 = (int)((_upperValue - _minimum) * posDiffSize + wThumb + _workingArea.X);
                }
                else
                {
                    // Reversed, the axis is mirrored: larger values sit toward the left, the upper
                    // thumb occupies the start, and the lower thumb is offset by the upper thumb's
                    // width.
                    xThumbPos = (int)(((sliderSize) - (_lowerValue - _minimum)) * posDiffSize + wThumb2 + _workingArea.X);
                    xThumbPos2 = (int)(((sliderSize) - (_upperValue - _minimum)) * posDiffSize + _workingArea.X);
                }
            }
            else
            {
                if (_lowerThumbPath == null)
                {
                    xThumbPos = _workingArea.X;
                    wThumb = _workingArea.Width;
                    hThumb = recalculate ? Rectangle.Round(_lowerThumbWorkingArea.GetBounds()).Height : _thumbSize;
                }
                else
                {
                    b = Rectangle.Round(_lowerThumbPath.GetBounds());
                    // A custom vertical thumb is centered across the working width, in the same
                    // way as the horizontal case.
                    xThumbPos = (_workingArea.Width - b.Width) / 2;
                    wThumb = b.Width;
                    hThumb = b.Height;
                }

                if (_upperThumbPath == null)
                {
                    xThumbPos2 = _workingArea.X;
                    wThumb2 = _workingArea.Width;
                    hThumb2 = recalculate ? Rectangle.Round(_upperThumbWorkingArea.GetBounds()).Height : _thumbSize;
                }
                else
                {
                    b2 = Rectangle.Round(_upperThumbPath.GetBounds());
                    xThumbPos2 = (_workingArea.Width - b2.Width) / 2;
                    wThumb2 = b2.Width;
                    hThumb2 = b2.Height;
                }

                // Vertical layout uses a single formula with both thumb heights removed. Height
                // 120, thumbs 10 tall and span 100 give 1 pixel per value.
                posDiffSize = (_workingArea.Height - (hThumb + hThumb2)) / sliderSize;
                if (!_isDirectionReversed)
                {
                    // Not reversed, higher values sit nearer the top. Lower 20 lands at (100 - 20)
                    // + 10 = 90, and upper 80 lands at 20, so the upper thumb is above the lower
                    // one.
                    yThumbPos = (int)(((sliderSize) - (_lowerValue - _minimum)) * posDiffSize + hThumb2 + _workingArea.Y);
                    yThumbPos2 = (int)(((sliderSize) - (_upperValue - _minimum)) * posDiffSize + _workingArea.Y);
                }
                else
                {
                    // Reversed vertical: values grow downward, and the upper thumb is offset by
                    // the lower thumb's height.
                    yThumbPos = (int)((_lowerValue - _minimum) * posDiffSize + _workingArea.Y);
                    yThumbPos2 = (int)((_upperValue - _minimum) * posDiffSize + hThumb + _workingArea.Y);
                }
            }
            Rectangle newRect = default(Rectangle);
            if (!recalculate)
            {
                // First pass: stores the full rectangles, then the rectangles inset by
                // ThumbStyle.Padding, and returns before touching the final fields. With padding 2
                // on all sides, (100,0,10,20) becomes (102,2,6,16).
                _lowerThumbRectPreviewWorkingArea = new Rectangle(xThumbPos, yThumbPos, wThumb, hThumb);
                _upperThumbRectPreviewWorkingArea = new Rectangle(xThumbPos2, yThumbPos2, wThumb2, hThumb2);

                newRect = new Rectangle(xThumbPos + _rangeSliderStyle.ThumbStyle.Padding.Left,
                    yThumbPos + _rangeSliderStyle.ThumbStyle.Padding.Top,
                    wThumb - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
                    hThumb - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));

                _lowerThumbRectPreview = new Rectangle(newRect.Left, newRect.Top, newRect.Width, newRect.Height);

                newRect = new Rectangle(xThumbPos2 + _rangeSliderStyle.ThumbStyle.Padding.Left,
                    yThumbPos2 + _rangeSliderStyle.ThumbStyle.Padding.Top,
                    wThumb2 - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
                    hThumb2 - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));

                _upperThumbRectPreview = new Rectangle(newRect.Left,
                    newRect.Top,
                    newRect.Width,
                    newRect.Height);

                return;
            }

            // Second pass: the same insetting, written into the final rectangles used for hit
            // tests and drawing.
            _lowerThumbRectWorkingArea = new Rectangle(xThumbPos, yThumbPos, wThumb, hThumb);
            _upperThumbRectWorkingArea = new Rectangle(xThumbPos2, yThumbPos2, wThumb2, hThumb2);

            newRect = new Rectangle(xThumbPos + _rangeSliderStyle.ThumbStyle.Padding.Left,
                yThumbPos + _rangeSliderStyle.ThumbStyle.Padding.Top,
                wThumb - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
                hThumb - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));

            _lowerThumbRect = new Rectangle(newRect.Left, newRect.Top, newRect.Width, newRect.Height);

            newRect = new Rectangle(xThumbPos2 + _rangeSliderStyle.ThumbStyle.Padding.Left,
                yThumbPos2 + _rangeSliderStyle.ThumbStyle.Padding.Top,
                wThumb2 - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right),
                hThumb2 - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom));
            
            _upperThumbRect = new Rectangle(newRect.Left,
                newRect.Top,
                newRect.Width,
                newRect.Height);
        }
       
        private void CreateThumbsShapes()
        {
            
            // The previous paint's paths are disposed here. _lowerThumb and _upperThumb refer to
            // the same objects, so they need no separate disposal.
            if (_lowerThumbWorkingArea != null)
                _lowerThumbWorkingArea.Dispose();
            if (_upperThumbWorkingArea != null)
                _upperThumbWorkingArea.Dispose();

            //Build the lower thumb shape
            if (_lowerThumbPath == null)
            {
                // The default shape is built at the origin with the preview rectangle's size; the
                // transforms below move it into place.
                _lowerThumbWorkingArea = CreateRectPath(_lowerThumbRectPreviewWorkingArea);
            }
            else
                _lowerThumbWorkingArea = (GraphicsPath)_lowerThumbPath.Clone();
            
            //Build the upper thumb shape
            if (_upperThumbPath == null)
            {
                _upperThumbWorkingArea = CreateRectPath(_upperThumbRectPreviewWorkingArea);
            }
            else
                _upperThumbWorkingArea = (GraphicsPath)_upperThumbPath.Clone();

            // Second layout pass, which needs the paths just built because it reads their bounds
            // for the thumb lengths.
            CalculateThumbsRects(true);
            RectangleF b = _lowerThumbWorkingArea.GetBounds();
            // Translate is applied first and Scale is prepended, so points are shrunk toward the
            // origin by (w - 1) / w and then moved onto the final rectangle's corner. A 10-wide
            // thumb becomes 9 wide so that its outline stays inside the rectangle. For the range
            // selector, k nudges the lower thumb 1 pixel right and the upper thumb 1 pixel left.
            Matrix m = new Matrix();
            int k = _isRangeSelector ? 1 : 0;
            m.Translate(_lowerThumbRectWorkingArea.Left - b.Left + k, _lowerThumbRectWorkingArea.Top - b.Top);
            m.Scale((b.Width - 1) / b.Width, (b.Height - 1) / b.Height);
            _lowerThumbWorkingArea.Transform(m);
            m.Dispose();
            
            RectangleF b2 = _upperThumbWorkingArea.GetBounds();
            Matrix m2 = new Matrix();
            m2.Translate(_upperThumbRectWorkingArea.Left - b2.Left - k, _upperThumbRectWorkingArea.Top - b2.Top);
            m2.Scale((b2.Width - 1) / b2.Width, (b2.Height - 1) / b2.Height);
            _upperThumbWorkingArea.Transform(m2);
            m2.Dispose();

            // The padded shapes are the same objects as the working-area shapes, which are
            // transformed again below.
            _lowerThumb = _lowerThumbWorkingArea;
            _upperThumb = _upperThumbWorkingArea;
            
            // Padding.All is -1 when the sides differ, so this branch runs whenever any side is
            // nonzero.
            if (_rangeSliderStyle.ThumbStyle.Padding.All != 0)
            {
                RectangleF r = _lowerThumb.GetBounds();
                Matrix m3 = new Matrix();
                // Shrinks the path by the horizontal and vertical padding, then re-measures it and
                // moves it so that its bounds start at the rectangle corner plus the left and top
                // padding. A 9-wide path with 2 pixels on each side becomes 5 wide, starting 2
                // pixels in.
                m3.Scale((r.Width - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right)) / r.Width,
                    (r.Height - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)) / r.Height);
                _lowerThumb.Transform(m3);
                m3.Reset();
                r = _lowerThumb.GetBounds();
                m3.Translate(_lowerThumbRectWorkingArea.Left - r.Left + _rangeSliderStyle.ThumbStyle.Padding.Left, _lowerThumbRectWorkingArea.Top - r.Top + _rangeSliderStyle.ThumbStyle.Padding.Top);
                _lowerThumb.Transform(m3);
                m3.Dispose();

                RectangleF g = _upperThumb.GetBounds();
                Matrix m4 = new Matrix();
                // The same shrink-and-place step for the upper thumb, with its own matrix.
                m4.Scale((g.Width - (_rangeSliderStyle.ThumbStyle.Padding.Left + _rangeSliderStyle.ThumbStyle.Padding.Right)) / g.Width,
                    (g.Height - (_rangeSliderStyle.ThumbStyle.Padding.Top + _rangeSliderStyle.ThumbStyle.Padding.Bottom)) / g.Height);
                _upperThumb.Transform(m4);
                m4.Reset();
                g = _upperThumb.GetBounds();
                m4.Translate(_upperThumbRectWorkingArea.Left - g.Left + _rangeSliderStyle.ThumbStyle.Padding.Left, _upperThumbRectWorkingArea.Top - g.Top + _rangeSliderStyle.ThumbStyle.Padding.Top);
                _upperThumb.Transform(m4);
                m4.Dispose();
            }
        }

        private GraphicsPath CreateRectPath(Rectangle rect)
        {
            // The caller owns the returned path; CreateThumbsShapes disposes it on the next paint.
            // The shape always starts at (0,0), whatever the rectangle's position.
            GraphicsPath makeRectPath = new GraphicsPath();
            int radius = _rangeSliderStyle.ThumbStyle.CornerRadius;
            // A positive radius gives four quarter arcs of diameter 2r, joined by straight edges
            // and walked clockwise from the top-left. A 10x20 shape with r 3 places its arcs at
            // (0,0), (4,0), (4,14) and (0,14).
            if (radius > 0)
            {
                int x = 0;
                int y = 0;
                int width = rect.Width;
                int height = rect.Height;
                int right = x + width;
                int bottom = y + height;
                int right2 = right - radius;
                int bottom2 = bottom - radius;
                int left = x + radius;
                int top = y + radius;
                int xw = radius * 2;
                int right2xw = right - xw;
                int bottom2xw = bottom - xw;

                makeRectPath.StartFigure();
                makeRectPath.AddArc(x, y, xw, xw, 180, 90);
                makeRectPath.AddLine(left, y, right2, y);
                makeRectPath.AddArc(right2xw, y, xw, xw, 270, 90);
                makeRectPath.AddLine(right, top, right, bottom2);
                makeRectPath.AddArc(right2xw, bottom2xw, xw, xw, 0, 90);
                makeRectPath.AddLine(right2, bottom, left, bottom);
                makeRectPath.AddArc(x, bottom2xw, xw, xw, 90, 90);
                makeRectPath.AddLine(x, bottom2, x, top);
                makeRectPath.CloseFigure();
            }
            else
            {
                // Radius 0 or less gives a plain rectangle of the same size.
                Rectangle bounds = new Rectangle(0, 0, rect.Width, rect.Height);
                makeRectPath.AddRectangle(bounds);
            }
            return makeRectPath;
        }

        private void CalculateBarRect()
        {
            int x, y, width, height;
            if (_orientation == Orientation.Horizontal)
            {
                // The bar is centered across the working height and runs from the lower thumb's
                // center at the minimum to the upper thumb's center at the maximum. Width 220 with
                // 10-pixel thumbs starts 5 pixels in and is 210 long.
                y = Padding.Top + (_workingArea.Height - _barSize) / 2;
                width = _workingArea.Width - (_lowerThumbRectWorkingArea.Width + _upperThumbRectWorkingArea.Width) / 2;
                height = _barSize;

                if (!_isDirectionReversed)
                    x = _lowerThumbRectWorkingArea.Width / 2 + _workingArea.X;
                else
                    x = _upperThumbRectWorkingArea.Width / 2 + _workingArea.X;
            }
            else
            {
                // Vertical bar: centered across the width, and shortened by half of both thumb
                // heights.
                x = Padding.Left + (_workingArea.Width - _barSize) / 2;
                width = _barSize;
                height = _workingArea.Height - (_lowerThumbRectWorkingArea.Height + _upperThumbRectWorkingArea.Height) / 2;

                // Not reversed, the upper thumb is at the top, so its half-height sets the start.
                // Reversed, the lower thumb is.
                if (!_isDirectionReversed)
                    y = _upperThumbRectWorkingArea.Height / 2 + _workingArea.Y;
                else
                    y = _lowerThumbRectWorkingArea.Height / 2 + _workingArea.Y;
            }

            _bar = new Rectangle(x, y, width, height);
        }

        private void DrawBar(Graphics g, int angle)
        {
            // The brush and the pen are created for this paint and disposed at the end. The border
            // color follows Enabled.
            Brush barBackColorBrush = _rangeSliderStyle.BarStyle.GetBackColorBrush(_bar, Enabled, angle);
            if (barBackColorBrush != null)
                g.FillRectangle(barBackColorBrush, _bar);

            Pen p;
            if (Enabled)
                p = new Pen(_rangeSliderStyle.BarStyle.BorderColor);
            else
                p = new Pen(_rangeSliderStyle.BarStyle.DisabledBorderColor);

            if (p != null)
                g.DrawRectangle(p, _bar);

            p.Dispose();
            if (barBackColorBrush != null)
                barBackColorBrush.Dispose();
        }

        private void DrawSelectedArea(Graphics g)
        {
            Rectangle _barRect = new Rectangle();
            if (Orientation == Orientation.Horizontal)
            {
                if (!_isDirectionReversed)
                {
                    // Spans from the lower thumb's center to the upper thumb's right edge minus
                    // half the lower thumb's width, which is center to center when the widths
                    // match. Lower (100,0,10,20) and upper (150,0,10,20) give x 105 and width 50.
                    // The fill covers the full control height, not just the working area.
                    _barRect.X = _lowerThumbRectWorkingArea.Left + _lowerThumbRectWorkingArea.Width/2;
                    _barRect.Width = _upperThumbRectWorkingArea.Left - _lowerThumbRectWorkingArea.Right + _upperThumbRectWorkingArea.Width;
                    _barRect.Height = Height;
                }
                else
                {
                    // Reversed, the upper thumb comes first, so the roles of the two rectangles
                    // swap.
                    _barRect.X = _upperThumbRectWorkingArea.Left + _upperThumbRectWorkingArea.Width/2;
                    _barRect.Width = _lowerThumbRectWorkingArea.Left - _upperThumbRectWorkingArea.Right + _lowerThumbRectWorkingArea.Width;
                    _barRect.Height = Height;
                }
            }
            else
            {
                if (!_isDirectionReversed)
                {
                    // Vertical, the fill runs from the upper thumb's center down to the lower one
                    // and spans the full control width. Reversed, the order flips.
                    _barRect.Y = _upperThumbRectWorkingArea.Top + _upperThumbRectWorkingArea.Height/2;
                    _barRect.Height = _lowerThumbRectWorkingArea.Top - _upperThumbRectWorkingArea.Bottom + _lowerThumbRectWorkingArea.Height;
                    _barRect.Width = Width;
                }
                else
                {
                    _barRect.Y = _lowerThumbRectWorkingArea.Top + _lowerThumbRectWorkingArea.Height/2;
                    _barRect.Height = _upperThumbRectWorkingArea.Top - _lowerThumbRectWorkingArea.Bottom + _upperThumbRectWorkingArea.Height;
                    _barRect.Width = Width;
                }
            }

            // A fresh brush per paint, released by the using block.
            using (SolidBrush myBrush = new SolidBrush(Styles.BarStyle.SelectedAreaColor))
            {
                g.FillRectangle(myBrush, _barRect);
            }

        }

        private void DrawThumbs(Graphics g, int angle)
        {
            // A thumb shows as hot only while the other thumb is not pressed, so dragging one
            // thumb across the other does not highlight it.
            Brush lowerThumbBackColorBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(
                            _lowerThumbRect,
                            (_isMouseLowerThumbHot & (!_isMouseUpperThumbPressed)),
                            _isMouseLowerThumbPressed,
                            Enabled,
                            angle);

            Brush upperThumbBackColorBrush = _rangeSliderStyle.ThumbStyle.GetBackColorBrush(
                            _upperThumbRect,
                            (_isMouseUpperThumbHot & (!_isMouseLowerThumbPressed)),
                            _isMouseUpperThumbPressed,
                            Enabled,
                            angle);

            Pen lowerThumbBorderColorPen,
                upperThumbBorderColorPen;
            // The border color priority is pressed, then hot, then normal. A disabled control uses
            // one pen for both thumbs.
            if (Enabled)
            {
                if (_isMouseLowerThumbPressed)
                    lowerThumbBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.PressedBorderColor);
                else if (_isMouseLowerThumbHot && (!_isMouseUpperThumbPressed))
                    lowerThumbBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.HotBorderColor);
                else
                    lowerThumbBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.BorderColor);
                
                if (_isMouseUpperThumbPressed)
                    upperThumbBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.PressedBorderColor);
                else if (_isMouseUpperThumbHot && (!_isMouseLowerThumbPressed))
                    upperThumbBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.HotBorderColor);
                else
                    upperThumbBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.BorderColor);
            }
            else
            {
                upperThumbBorderColorPen = lowerThumbBorderColorPen = new Pen(_rangeSliderStyle.ThumbStyle.DisabledBorderColor);
            }

            // The lower thumb is drawn before the upper one, so where they overlap the upper thumb
            // appears on top.
            DrawThumb(
                g,
                lowerThumbBackColorBrush,
                lowerThumbBorderColorPen,
                _lowerThumbRectPreview,
                _lowerThumbRect,
                _lowerThumb,
                _lowerThumbPath != null);

            DrawThumb(
                g,
                upperThumbBackColorBrush,
                upperThumbBorderColorPen,
                _upperThumbRectPreview,
                _upperThumbRect,
                _upperThumb,
                _upperThumbPath != null);

            // Disposes every brush and pen created above.
            lowerThumbBackColorBrush.Dispose();
            upperThumbBackColorBrush.Dispose();
            lowerThumbBorderColorPen.Dispose();
            upperThumbBorderColorPen.Dispose();
        }

        private void DrawThumb(
            Graphics g,
            Brush backColorBrush,
            Pen borderColorPen,
            Rectangle thumbRectPreview,
            Rectangle thumbRect,
            GraphicsPath thumb,
            bool isThumbCustomPath)
        {
            //Fill the thumb thumb
            if (backColorBrush != null)
            {
                g.FillPath(backColorBrush, thumb);
            }

            //Draw the thumb border
            if (borderColorPen != null)
            {
                // Default thumbs get an eight-point polygon border whose corners are cut by
                // CornerRadius; custom paths outline their own transformed path.
                if (!isThumbCustomPath)
                {
                    int r = _rangeSliderStyle.ThumbStyle.CornerRadius;
                    // The difference between the final and the preview inset sizes centers the
                    // border inside the final rectangle. The polygon uses the preview size minus 1
                    // so that it fits within the pixels.
                    int dw = thumbRect.Width - thumbRectPreview.Width;
                    int dh = thumbRect.Height - thumbRectPreview.Height;

                    Rectangle rect = new Rectangle(thumbRect.X + dw / 2, thumbRect.Y + dh / 2, thumbRectPreview.Width - 1, thumbRectPreview.Height - 1);

                    borderColorPen.LineJoin = LineJoin.Round; //set Point[] Array
                    // With CornerRadius 0 the points pair up on the four corners and the polygon
                    // is a plain rectangle.
                    Point[] p = new Point[] { 
                new Point(rect.Left + r, rect.Top),         //0  top left corner
                new Point(rect.Right - r, rect.Top),        //1  top side right 
                new Point(rect.Right, rect.Top + r),        //2  top right corner
                new Point(rect.Right, rect.Bottom - r),     //3  right side bottom 
                new Point(rect.Right - r, rect.Bottom),     //4  bottom right corner
                new Point(rect.Left + r, rect.Bottom),      //5  bottom left side
                new Point(rect.Left, rect.Bottom - r),      //6  bottom left corner
                new Point(rect.Left, rect.Top + r),         //7  left side top 
                new Point(rect.Left + r, rect.Top)          //8  the same point as 0
                };

                    g.DrawPolygon(borderColorPen, p);
                }
                else
                {
                    g.DrawPath(borderColorPen, thumb);
                }
            }

        }
        #endregion

        #region Theme
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object theme)
        {
            // A null theme restores the built-in look instead of reading theme values.
            if (theme == null)
            {
                ResetTheme();
                return;
            }

            Themes.Shared.C1ThemeProxy tp = new Themes.Shared.C1ThemeProxy(theme);
            // Each theme lookup passes a fallback, Color.Empty or 0. Missing entries leave empty
            // values, and the style getters then turn those into system colors.
            BackColor = tp.GetColor("WinForms\\Containers\\BackColor", Color.Empty);

            Styles.ThumbStyle.CornerRadius = tp.GetInt("GaldaZo\\C1RangeSlider\\Corners", 0);

            Styles.BarStyle.BackColor = GetBackgroundColor(tp, "GaldaZo\\C1RangeSlider\\Bar\\Default\\Background");
            Styles.BarStyle.BorderColor = tp.GetColor("GaldaZo\\C1RangeSlider\\Bar\\Default\\Border\\Color", Color.Empty);
            Styles.BarStyle.DisabledBorderColor = tp.GetColor("GaldaZo\\C1RangeSlider\\Bar\\Disabled\\Border\\Color", Color.Empty);

            Styles.BarStyle.SelectedAreaColor = tp.GetColor("GaldaZo\\C1RangeSlider\\Bar\\SelectedAreaColor", Color.Empty);
            // When the theme gives no selected-area color, one is derived from BackColor: a light
            // back color is darkened, a dark one lightened. White becomes (204,204,204) and black
            // becomes (51,51,51).
            if (Styles.BarStyle.SelectedAreaColor.IsEmpty)
            {
                Styles.BarStyle.SelectedAreaColor = IsLightColor(BackColor) ? this.ChangeColorBrightness(BackColor, -0.8f) :
                    this.ChangeColorBrightness(BackColor, 0.8f);
            }

            // Theme brushes may be gradients; GetBackgroundColor reduces each one to a single
            // color for the solid-brush drawing.
            Styles.ThumbStyle.BackColor = GetBackgroundColor(tp, "GaldaZo\\C1RangeSlider\\Thumb\\Default\\Background");
            Styles.ThumbStyle.BorderColor = tp.GetColor("GaldaZo\\C1RangeSlider\\Thumb\\Default\\Border\\Color", Color.Empty);
            Styles.ThumbStyle.HotBackColor = GetBackgroundColor(tp, "GaldaZo\\C1RangeSlider\\Thumb\\Hot\\Background");
            Styles.ThumbStyle.HotBorderColor = tp.GetColor("GaldaZo\\C1RangeSlider\\Thumb\\Hot\\Border\\Color", Color.Empty);
            Styles.ThumbStyle.PressedBackColor = GetBackgroundColor(tp, "GaldaZo\\C1RangeSlider\\Thumb\\HotPressed\\Background");
            Styles.ThumbStyle.PressedBorderColor = tp.GetColor("GaldaZo\\C1RangeSlider\\Thumb\\HotPressed\\Border\\Color", Color.Empty);
            Styles.ThumbStyle.DisabledBackColor = GetBackgroundColor(tp, "GaldaZo\\C1RangeSlider\\Thumb\\Disabled\\Background");
            Styles.ThumbStyle.DisabledBorderColor = tp.GetColor("GaldaZo\\C1RangeSlider\\Thumb\\Disabled\\Border\\Color", Color.Empty);
            // A theme padding shrinks the thumb shapes inside their rectangles in
            // CreateThumbsShapes.
            Styles.ThumbStyle.Padding = tp.GetThickness("GaldaZo\\C1RangeSlider\\Thumb\\Padding", Padding.Empty);

        }

        private bool IsLightColor(Color color)
        {
            // Weighted brightness of red, green and blue on a 0..1 scale; a color is light when
            // the inverse is below 0.5. (200,200,200) gives 0.22 and is light; (50,50,50) gives
            // 0.80 and is dark. Alpha is ignored.
            return 1 - (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255 < 0.5;
        }
        private void ResetTheme()
        {
            // Restores Control.BackColor to its default.
            ResetBackColor();

            Styles.ThumbStyle.CornerRadius = 0;

            // Empty bar colors make the getters return system colors, so the bar uses Control fill
            // and WindowFrame borders.
            Styles.BarStyle.BackColor = Color.Empty;
            Styles.BarStyle.BorderColor = Color.Empty;
            Styles.BarStyle.DisabledBorderColor = Color.Empty;
            // Gives the selected area a visible default, because DrawSlider skips the fill while
            // this color is Empty.
            Styles.BarStyle.SelectedAreaColor = SystemColors.ControlDark;

            // Thumb setters compare against the resolved getter value and set the state-color
            // flags when a value changes. After this block, hot and pressed thumbs use these
            // grays.
            Styles.ThumbStyle.BackColor = Color.LightGray;
            Styles.ThumbStyle.BorderColor = Color.Gray;
            Styles.ThumbStyle.HotBackColor = Color.LightGray;
            Styles.ThumbStyle.HotBorderColor = Color.Gray;
            Styles.ThumbStyle.PressedBackColor = Color.LightGray;
            Styles.ThumbStyle.PressedBorderColor = Color.Gray;
            // Assigning Empty still counts as a change, because the getter reports
            // InactiveCaption. The field stays Empty, the disabled flag is set, and disabled
            // thumbs fill with InactiveCaption.
            Styles.ThumbStyle.DisabledBackColor = Color.Empty;
            Styles.ThumbStyle.DisabledBorderColor = Color.Empty;
            Styles.ThumbStyle.Padding = Padding.Empty;

        }

        private Color GetBackgroundColor(Themes.Shared.C1ThemeProxy tp, string path)
        {
            // No brush at the path gives Color.Empty. Each known brush type gives its single,
            // start, center or first interpolation color, and an unknown type also gives Empty.
            Themes.Shared.ThemeBrushBase brush = tp.GetBrush(path, null);
            if (brush == null)
                return Color.Empty;
            Themes.Shared.ThemeSolidBrush sb = brush as Themes.Shared.ThemeSolidBrush;
            if (sb != null)
                return sb.Color;
            Themes.Shared.ThemeTwoColorLinearBrush b1 = brush as Themes.Shared.ThemeTwoColorLinearBrush;
            if (b1 != null)
                return b1.StartColor;
            Themes.Shared.ThemeTwoColorRadialBrush b2 = brush as Themes.Shared.ThemeTwoColorRadialBrush;
            if (b2 != null)
                return b2.CenterColor;
            Themes.Shared.ThemeMultiColorLinearBrush b3 = brush as Themes.Shared.ThemeMultiColorLinearBrush;
            if (b3 != null)
                return b3.InterpolationColors.Colors[0];
            Themes.Shared.ThemeMultiColorRadialBrush b4 = brush as Themes.Shared.ThemeMultiColorRadialBrush;
            if (b4 != null)
                return b4.InterpolationColors.Colors[0];
            return Color.Empty;
        }
        private Color ChangeColorBrightness(Color color, float percOfDefault)
        {
            float r = (float)color.R;
            float g = (float)color.G;
            float b = (float)color.B;

            // A negative factor scales each channel toward black. A positive factor keeps that
            // fraction of each channel's distance from white. (100,150,200) becomes (80,120,160)
            // at -0.8 and (131,171,211) at 0.8; alpha is kept and fractions are truncated.
            if (percOfDefault < 0)
            {
                float multRatio = -1f * percOfDefault;
                r *= multRatio;
                g *= multRatio;
                b *= multRatio;
            }
            else
            {
                r = 255f - (255f - r) * percOfDefault;
                g = 255f - (255f - g) * percOfDefault;
                b = 255f - (255f - b) * percOfDefault;
            }
            return Color.FromArgb((int)color.A, (int)r, (int)g, (int)b);
        }
        #endregion Theme

        #endregion

        #region Events

        #region Overrided Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, raising Paint for subscribers; the slider is then drawn
            // over it with freshly computed geometry.
            base.OnPaint(e);

            DrawSlider(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving the control clears every press and hover flag, so later moves do not drag
            // until the next press.
            if (Enabled)
            {
                base.OnMouseLeave(e);

                _isMouseLowerThumbPressed = false;
                _isMouseUpperThumbPressed = false;
                _isMouseBetweenThumbsPressed = false;

                _isMouseLowerThumbHot = false;
                _isMouseUpperThumbHot = false;

                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseDown(e);

                if (e.Button == MouseButtons.Left)
                {
                    // Capture keeps mouse moves arriving while the drag leaves the control, and
                    // Focus makes the arrow keys act on the slider.
                    Capture = true;
                    Focus();

                    Point ptMouse = new Point(e.Location.X, e.Location.Y);

                    // The lower thumb is tested first against its inset rectangle, so where the
                    // thumbs overlap the lower one wins.
                    _isMouseLowerThumbPressed = _lowerThumbRect.Contains(ptMouse);

                    if (_isMouseLowerThumbPressed)
                    {
                        if (_orientation == Orientation.Horizontal)
                        {
                            // The grab offset is measured from the full rectangle's leading edge,
                            // matching how the value helpers subtract it.
                            _mouseClickThumbOffset = ptMouse.X - _lowerThumbRectWorkingArea.X;
                        }
                        else
                        {
                            _mouseClickThumbOffset = ptMouse.Y - _lowerThumbRectWorkingArea.Y;
                        }
                        // Only Thumb mode hands keyboard focus to the clicked thumb. Range and
                        // None keep focus on the control.
                        if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
                        { 
                            _focusedPart = RangeSliderFocusedPart.LowerThumb;
                        }

                        Invalidate();

                        return;
                    }

                    // Tested only when the lower thumb was missed, so at most one thumb is
                    // pressed.
                    _isMouseUpperThumbPressed = _upperThumbRect.Contains(ptMouse);
                    if (_isMouseUpperThumbPressed)
                    {
                        if (_orientation == Orientation.Horizontal)
                        {
                            _mouseClickThumbOffset = ptMouse.X - _upperThumbRectWorkingArea.X;
                        }
                        else
                        {
                            _mouseClickThumbOffset = ptMouse.Y - _upperThumbRectWorkingArea.Y;
                        }
                        if (_scrollBehavior == RangeSliderScrollBehavior.Thumb)
                        {
                            _focusedPart = RangeSliderFocusedPart.UpperThumb;
                        }

                        Invalidate();

                        return;
                    }

                    if (_orientation == Orientation.Horizontal)
                    {
                        if (!_isDirectionReversed)
                        {
                            // A press between the thumbs starts a whole-selection drag, measured
                            // from the lower thumb, whatever the ScrollBehavior.
                            if (_lowerThumbRectWorkingArea.X < ptMouse.X && ptMouse.X < _upperThumbRectWorkingArea.X)
                            {
                                _isMouseBetweenThumbsPressed = true;
                                _mouseClickThumbOffset = ptMouse.X - _lowerThumbRectWorkingArea.X;
                                _diffBetweenValues = UpperValue - LowerValue;

                                Invalidate();

                                return;
                            }
                            else if (ptMouse.X < _lowerThumbRectWorkingArea.X)
                            {
                                // A click before the lower thumb pages it down by LargeChange.
                                // Range mode carries the upper thumb along, and None moves
                                // nothing.
                                ChangeLowerValueByAmount(-LargeChange);
                                return;
                            }
                            else if (_upperThumbRectWorkingArea.X < ptMouse.X)
                            {
                                // A click after the upper thumb pages it up by LargeChange, under
                                // the same ScrollBehavior rules.
                                ChangeUpperValueByAmount(LargeChange);
                                return;
                            }
                        }
                        else
                        {
                            // Reversed, the upper thumb is on the left, so the tests swap. A click
                            // left of it raises UpperValue, and a click right of the lower thumb
                            // lowers LowerValue.
                            if (_upperThumbRectWorkingArea.X < ptMouse.X && ptMouse.X < _lowerThumbRectWorkingArea.X)
                            {
                                _isMouseBetweenThumbsPressed = true;
                                _mouseClickThumbOffset = ptMouse.X - _lowerThumbRectWorkingArea.X;
                                _diffBetweenValues = UpperValue - LowerValue;

                                Invalidate();

                                return;
                            }
                            else if (ptMouse.X < _upperThumbRectWorkingArea.X)
                            {
                                ChangeUpperValueByAmount(LargeChange);
                                return;
                            }
                            else if (_lowerThumbRectWorkingArea.X < ptMouse.X)
                            {
                                ChangeLowerValueByAmount(-LargeChange);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (!_isDirectionReversed)
                        {
                            // Vertical and not reversed, the upper thumb is on top. A click above
                            // it raises UpperValue, and a click below the lower thumb lowers
                            // LowerValue.
                            if (_upperThumbRectWorkingArea.Y < ptMouse.Y && ptMouse.Y < _lowerThumbRectWorkingArea.Y)
                            {
                                _isMouseBetweenThumbsPressed = true;
                                _mouseClickThumbOffset = ptMouse.Y - _lowerThumbRectWorkingArea.Y;
                                _diffBetweenValues = UpperValue - LowerValue;

                                Invalidate();

                                return;
                            }
                            else if (ptMouse.Y < _upperThumbRectWorkingArea.Y)
                            {
                                ChangeUpperValueByAmount(LargeChange);
                                return;
                            }
                            else if (_lowerThumbRectWorkingArea.Y < ptMouse.Y)
                            {
                                ChangeLowerValueByAmount(-LargeChange);
                                return;
                            }
                        }
                        else
                        {
                            // Reversed vertical: the lower thumb is on top. Clicks above it lower
                            // LowerValue, and clicks below the upper thumb raise UpperValue.
                            if (_lowerThumbRectWorkingArea.Y < ptMouse.Y && ptMouse.Y < _upperThumbRectWorkingArea.Y)
                            {
                                _isMouseBetweenThumbsPressed = true;
                                _mouseClickThumbOffset = ptMouse.Y - _lowerThumbRectWorkingArea.Y;
                                _diffBetweenValues = UpperValue - LowerValue;

                                Invalidate();

                                return;
                            }
                            else if (ptMouse.Y < _lowerThumbRectWorkingArea.Y)
                            {
                                ChangeLowerValueByAmount(-LargeChange);
                                return;
                            }
                            else if (_upperThumbRectWorkingArea.Y < ptMouse.Y)
                            {
                                ChangeUpperValueByAmount(LargeChange);
                                return;
                            }
                        }
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseMove(e);

                Point ptMouse = new Point(e.Location.X, e.Location.Y);

                bool lowerThumbWasHot = _isMouseLowerThumbHot;
                bool upperThumbWasHot = _isMouseUpperThumbHot;

                // Hover is tested against the inset rectangles, matching the press test. The
                // control repaints only when a hover state flips, not on every move.
                _isMouseLowerThumbHot = _lowerThumbRect.Contains(ptMouse);
                _isMouseUpperThumbHot = _upperThumbRect.Contains(ptMouse);

                if ((lowerThumbWasHot != _isMouseLowerThumbHot) || (upperThumbWasHot != _isMouseUpperThumbHot))
                {
                    Invalidate();
                }

                // Dragging requires that this control captured the mouse on a left press and that
                // the left button is still held.
                if (Capture && e.Button == MouseButtons.Left)
                {
                    if (_orientation == Orientation.Horizontal)
                    {
                        if (_isMouseLowerThumbPressed)
                        {
                            // Each move assigns through the value setters, so clamping and change
                            // events apply on every step, and the lower thumb stops at the upper
                            // value.
                            if (!_isDirectionReversed)
                                LowerValue = this.CalculateMouseLowerValueHorizontalNotReversed(ptMouse);
                            else
                                LowerValue = this.CalculateMouseLowerValueHorizontalReversed(ptMouse);
                        }
                        else if (_isMouseUpperThumbPressed)
                        {
                            if (!_isDirectionReversed)
                                UpperValue = this.CalculateMouseUpperValueHorizontalNotReversed(ptMouse);
                            else
                                UpperValue = this.CalculateMouseUpperValueHorizontalReversed(ptMouse);
                        }
                        else if (_isMouseBetweenThumbsPressed)
                        {
                            // Skips moves that did not change the pointer position since the last
                            // event.
                            if (_previousMousePosition != ptMouse)
                            {
                                if (!_isDirectionReversed)
                                    LowerValue = this.CalculateMouseLowerValueHorizontalNotReversed(ptMouse);
                                else
                                    LowerValue = this.CalculateMouseLowerValueHorizontalReversed(ptMouse);

                                // Lower follows the pointer and upper keeps the captured width. If
                                // upper hits the maximum, lower is set back from it. With width
                                // 30, max 100 and the pointer giving 75, upper clamps to 100 and
                                // lower returns to 70.
                                UpperValue = LowerValue + _diffBetweenValues;
                                if (UpperValue >= this.Maximum)
                                {
                                    LowerValue = UpperValue - _diffBetweenValues;
                                }
                            }
                        }
                    }
                    else //Vertical
                    {
                        if (_isMouseLowerThumbPressed)
                        {
                            if (!_isDirectionReversed)
                                LowerValue = this.CalculateMouseLowerValueVerticalNotReversed(ptMouse);
                            else
                                LowerValue = this.CalculateMouseLowerValueVerticalReversed(ptMouse);
                        }
                        else if (_isMouseUpperThumbPressed)
                        {
                            if (!_isDirectionReversed)
                                UpperValue = this.CalculateMouseUpperValueVerticalNotReversed(ptMouse);
                            else
                                UpperValue = this.CalculateMouseUpperValueVerticalReversed(ptMouse);
                        }
                        else if (_isMouseBetweenThumbsPressed)
                        {
                            if (_previousMousePosition != ptMouse)
                            {
                                if (!_isDirectionReversed)
                                    LowerValue = this.CalculateMouseLowerValueVerticalNotReversed(ptMouse);
                                else
                                    LowerValue = this.CalculateMouseLowerValueVerticalReversed(ptMouse);

                                // Vertical version of the width-keeping drag. Lower is still
                                // limited by the current upper value, so a single large move is
                                // limited per event.
                                UpperValue = LowerValue + _diffBetweenValues;
                                if (UpperValue >= this.Maximum)
                                {
                                    LowerValue = UpperValue - _diffBetweenValues;
                                }
                            }
                        }
                    }
                }

                // Stored after every move, dragging or not, for the unchanged-position check
                // above.
                _previousMousePosition = ptMouse;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseUp(e);
                // Releases capture and ends any drag. Hover is recomputed at the release point, so
                // a thumb under the pointer stays highlighted.
                Capture = false;

                Point ptMouse = new Point(e.Location.X, e.Location.Y);

                _isMouseLowerThumbPressed = false;
                _isMouseUpperThumbPressed = false;
                _isMouseBetweenThumbsPressed = false;

                _isMouseLowerThumbHot = _lowerThumbRect.Contains(ptMouse);
                _isMouseUpperThumbHot = _upperThumbRect.Contains(ptMouse);

                Invalidate();
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // ModifierKeys is read at entry: Shift held means reverse Tab, which later puts focus
            // on the upper thumb.
            _focusedWithDirectTab = (ModifierKeys & Keys.Shift) == 0;
        }

        protected override void Select(bool directed, bool forward)
        {
            // A directed selection comes from tab navigation.
            _focusedWithTab = directed;
            base.Select(directed, forward);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Mouse focus through Focus() does not pass through Select(bool, bool), so
            // _focusedWithTab stays false from the last focus loss and MouseDown sets the focused
            // part itself.
            base.OnGotFocus(e);

            // Range and None always focus the whole control. In Thumb mode, forward Tab lands on
            // the lower thumb and Shift+Tab on the upper thumb.
            if (_scrollBehavior == RangeSliderScrollBehavior.None || _scrollBehavior == RangeSliderScrollBehavior.Range)
            {
                _focusedPart = RangeSliderFocusedPart.Control;
            }
            else if (_focusedWithTab)
            {
                if (_focusedWithDirectTab)
                {
                    _focusedPart = RangeSliderFocusedPart.LowerThumb;
                }
                else
                {
                    _focusedPart = RangeSliderFocusedPart.UpperThumb;
                }
            }

            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Losing focus returns to the whole-control state and clears the Tab origin.
            _focusedPart = RangeSliderFocusedPart.Control;
            _focusedWithTab = false;
            Invalidate();
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            Keys key = e.KeyCode;
            bool shift = (e.Modifiers & Keys.Shift) != 0;

            // Tab is kept as an input key only while it can still move between thumbs: forward
            // from the lower thumb, or Shift+Tab from the upper thumb. Otherwise it leaves the
            // control. Arrow keys are always kept so they reach OnKeyDown instead of moving focus.
            if (
                (key == Keys.Tab && TabStop &&
                ((!shift && _focusedPart == RangeSliderFocusedPart.LowerThumb) ||
                (shift && _focusedPart == RangeSliderFocusedPart.UpperThumb)))
                || (key == Keys.Left || key == Keys.Up || key == Keys.Right || key == Keys.Down)
            )
            {
                e.IsInputKey = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Tab)
            {
                bool shift = (e.Modifiers & Keys.Shift) != 0;
                // Tab walks from the lower to the upper thumb and Shift+Tab walks back. In Range
                // and None, focus stays on the control, so Tab passes on.
                if (_focusedPart == RangeSliderFocusedPart.LowerThumb && !shift)
                {
                    _focusedPart = RangeSliderFocusedPart.UpperThumb;
                    Invalidate();
                }
                else if (_focusedPart == RangeSliderFocusedPart.UpperThumb & shift)
                {
                    _focusedPart = RangeSliderFocusedPart.LowerThumb;
                    Invalidate();
                }
            }

            // Left and Down mean a smaller value in screen direction. With IsDirectionReversed,
            // that is a larger value for the focused thumb.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
            {
                // In Range mode with control focus the whole selection shifts by SmallChange:
                // lower 20 and upper 40 become 19.9 and 39.9. Control focus in Thumb or None mode
                // ignores arrows.
                if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
                {
                    if (!_isDirectionReversed)
                        ChangeLowerValueByAmount(-SmallChange);
                    else
                        ChangeUpperValueByAmount(SmallChange);
                    return;
                }
                else if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
                {
                    // A focused thumb moves alone through its setter, so it stops at the other
                    // thumb or at the range bound.
                    if (!_isDirectionReversed)
                        LowerValue -= SmallChange;
                    else
                        LowerValue += SmallChange;
                    return;
                }
                else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
                {
                    if (!_isDirectionReversed)
                        UpperValue -= SmallChange;
                    else
                        UpperValue += SmallChange;
                    return;
                }
            }
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
            {
                // Right and Up are the mirror of Left and Down: in Range mode the whole selection
                // shifts toward larger screen values.
                if (_focusedPart == RangeSliderFocusedPart.Control && _scrollBehavior == RangeSliderScrollBehavior.Range)
                {
                    if (!_isDirectionReversed)
                        ChangeUpperValueByAmount(SmallChange);
                    else
                        ChangeLowerValueByAmount(-SmallChange);
                    return;
                }
                else if (_focusedPart == RangeSliderFocusedPart.LowerThumb)
                {
                    if (!_isDirectionReversed)
                        LowerValue += SmallChange;
                    else
                        LowerValue -= SmallChange;
                    return;
                }
                else if (_focusedPart == RangeSliderFocusedPart.UpperThumb)
                {
                    if (!_isDirectionReversed)
                        UpperValue += SmallChange;
                    else
                        UpperValue -= SmallChange;
                    return;
                }
            }
        }
        #endregion

        #region Properties Change
        /// <summary>
        /// Occurs when the <see cref="LowerValue"/> property changes.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.LowerValueChanged", "Fires when the property changes.")]
        public event EventHandler LowerValueChanged;

        /// <summary>
        /// Raises the <see cref="LowerValueChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="System.EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnLowerValueChanged(EventArgs e)
        {
            // Raised only by the LowerValue setter after a real change, before ValueChanged.
            if (LowerValueChanged != null)
            {
                LowerValueChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when <see cref="UpperValue"/> property changes.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.UpperValueChanged", "Fires when the property changes.")]
        public event EventHandler UpperValueChanged;

        /// <summary>
        /// Raises the <see cref="UpperValueChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnUpperValueChanged(EventArgs e)
        {
            // Raised only by the UpperValue setter after a real change, before ValueChanged.
            if (UpperValueChanged != null)
            {
                UpperValueChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when any of the properties: <see cref="LowerValue"/> or <see cref="UpperValue"/> changes.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.ValueChanged", "Fires when any of the properties: LowerValue or UpperValue changes.")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Raised after each specific value event. A drag or step that moves both thumbs raises
            // it once per thumb.
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Orientation"/> property changes.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.OrientationChanged", "Fires when the property changes.")]
        public event EventHandler OrientationChanged;

        /// <summary>
        /// Raises the <see cref="OrientationChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="System.EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnOrientationChanged(EventArgs e)
        {
            if (OrientationChanged != null)
            {
                OrientationChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="IsDirectionReversed"/> property changes.
        /// </summary>
        [C1Description("Interaction.C1RangeSlider.DirectionChanged", "Fires when the property changes.")]
        public event EventHandler DirectionChanged;

        /// <summary>
        /// Raises the <see cref="DirectionChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="System.EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnDirectionChanged(EventArgs e)
        {
            if (DirectionChanged != null)
            {
                DirectionChanged(this, e);
            }
        }
        #endregion

        #endregion

        #region Enums

        /// <summary>
        /// Which part of the slider owns keyboard focus. Control draws the focus rectangle around
        /// the whole client area; the thumb values draw it around that thumb.
        /// </summary>
        private enum RangeSliderFocusedPart
        {
            /// <summary>
            /// No part of the <see cref="C1RangeSlider"/>.
            /// </summary>
            Control = 0,

            /// <summary>
            /// The lower thumb part of the <see cref="C1RangeSlider"/>.
            /// </summary>
            LowerThumb = 1,

            /// <summary>
            /// The upper thumb part of the <see cref="C1RangeSlider"/>.
            /// </summary>
            UpperThumb = 2,
        }
        #endregion
        #region Style Collection
        /// <summary>
        /// Represents a collection of named <see cref="Style"/> objects.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class RangeSliderStyleCollection
        {
            /// <summary>
            /// Back-reference used by this collection and by the nested bar and thumb styles to
            /// repaint the slider.
            /// </summary>
            internal C1RangeSlider _rangeSlider;

            private BarStyleCollection _barStyle;
            private ThumbStyleCollection _thumbStyle;

            /// <summary>
            /// Internal, so only the slider creates this collection. Each nested style receives
            /// this collection as its back-reference.
            /// </summary>
            internal RangeSliderStyleCollection(C1RangeSlider rangeSlider)
            {
                _rangeSlider = rangeSlider;
                _barStyle = new BarStyleCollection(this);
                _thumbStyle = new ThumbStyleCollection(this);
            }

            /// <summary>
            /// Gets or sets the styles that determine the look of the <see cref="C1RangeSlider"/> bar.
            /// </summary>
            [RefreshProperties(RefreshProperties.Repaint)]
            [MergableProperty(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public BarStyleCollection BarStyle
            {
                get
                {
                    return _barStyle;
                }
                set
                {
                    // Compares references and repaints only when a different object is assigned.
                    if (BarStyle != value)
                    {
                        _barStyle = value;
                        _rangeSlider.Invalidate();
                    }
                }
            }

            /// <summary>
            /// Gets or sets the styles that determine the look of the <see cref="C1RangeSlider"/> thumbs.
            /// </summary>
            [RefreshProperties(RefreshProperties.Repaint)]
            [MergableProperty(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public ThumbStyleCollection ThumbStyle
            {
                get
                {
                    return _thumbStyle;
                }
                set
                {
                    if (ThumbStyle != value)
                    {
                        _thumbStyle = value;
                        _rangeSlider.Invalidate();
                    }
                }
            }

            /// <summary>
            /// Represents sytles for the <see cref="BarStyle"/> collection.
            /// </summary>
            [TypeConverter(typeof(ExpandableObjectConverter))]
            public class BarStyleCollection
            {
                /// <summary>
                /// Link to the parent collection, through which every setter reaches the slider to
                /// repaint it.
                /// </summary>
                internal RangeSliderStyleCollection _rangeSliderStyle;

                private Color _backColor;
                private Color _borderColor;
                private Color _disabledBackColor;
                private Color _disabledBorderColor;
                /// <summary>
                /// GetBackColorBrush uses the disabled back color only when this flag is set.
                /// </summary>
                internal bool _useVisualStyleBackColor;
                internal bool _useVisualStyleDisabledBackColor;
                /// <summary>
                /// Starts Empty; DrawSlider skips the selected-area fill until a color is assigned.
                /// </summary>
                private Color _selectedAreaColor = Color.Empty;

                internal BarStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
                {
                    _rangeSliderStyle = rangeSliderStyle;
                }

                /// <summary>
                /// Gets or sets the color for the background of the
                /// bar in the normal state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color BackColor
                {
                    get
                    {
                        // An unset color resolves to the Control system color, so the getter never
                        // returns Empty.
                        if (_backColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.Control);
                        }
                        else
                        {
                            return _backColor;
                        }
                    }
                    set
                    {
                        // Compares against the resolved value. Assigning the system Control color
                        // while unset changes nothing, and assigning Empty clears a stored color
                        // back to the fallback.
                        if (BackColor != value)
                        {
                            _backColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the BackColor.
                /// </summary>
                protected virtual void ResetBackColor()
                {
                    // The designer finds Reset and ShouldSerialize methods by name. This one
                    // clears the stored color without repainting.
                    _backColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="BackColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeBackColor()
                {
                    // Only an explicitly stored color is persisted; the fallback is not.
                    return _backColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the border of the
                /// bar in the normal state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color BorderColor
                {
                    get
                    {
                        // An unset border resolves to the WindowFrame system color; DrawBar uses
                        // it while the control is enabled.
                        if (_borderColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.WindowFrame);
                        }
                        else
                        {
                            return _borderColor;
                        }
                    }
                    set
                    {
                        if (BorderColor != value)
                        {
                            _borderColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the BorderColor.
                /// </summary>
                protected virtual void ResetBorderColor()
                {
                    _borderColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="BorderColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeBorderColor()
                {
                    return _borderColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the background of the
                /// control when it is disabled
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color DisabledBackColor
                {
                    get
                    {
                        // An unset disabled fill resolves to the InactiveCaption system color.
                        if (_disabledBackColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.InactiveCaption);
                        }
                        else
                        {
                            return _disabledBackColor;
                        }
                    }
                    set
                    {
                        if (DisabledBackColor != value)
                        {
                            _disabledBackColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// Resets the DisabledBackColor.
                /// </summary>
                protected virtual void ResetDisabledBackColor()
                {
                    _disabledBackColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="DisabledBackColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeDisabledBackColor()
                {
                    return _disabledBackColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the border of the
                /// control when it is disabled.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color DisabledBorderColor
                {
                    get
                    {
                        // An unset disabled border resolves to WindowFrame; DrawBar uses it when
                        // the control is disabled.
                        if (_disabledBorderColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.WindowFrame);
                        }
                        else
                        {
                            return _disabledBorderColor;
                        }
                    }
                    set
                    {
                        if (DisabledBorderColor != value)
                        {
                            _disabledBorderColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the DisabledBorderColor.
                /// </summary>
                protected virtual void ResetDisabledBorderColor()
                {
                    _disabledBorderColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="DisabledBorderColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeDisabledBorderColor()
                {
                    return _disabledBorderColor != Color.Empty;
                }
                
                /// <summary>
                /// Returns a new solid brush that the caller must dispose. The disabled fill is
                /// used only when the control is disabled and the flag is set; otherwise it is the
                /// resolved BackColor.
                /// </summary>
                internal Brush GetBackColorBrush(Rectangle rect, bool enabled, int angle)
                {
                    if (!enabled && _useVisualStyleDisabledBackColor)
                    {
                        return new SolidBrush(DisabledBackColor);
                    }
                    else
                    {
                        return new SolidBrush(BackColor);
                    }
                }

                /// <summary>
                /// Gets or sets the color for the background of the selected area
                /// in the normal state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color SelectedAreaColor
                {
                    get
                    {
                        // No fallback here: Empty means the selected area is not drawn.
                        return _selectedAreaColor;
                    }
                    set
                    {
                        if (_selectedAreaColor != value)
                        {
                            _selectedAreaColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the SelectedAreaColor.
                /// </summary>
                protected virtual void ResetSelectedAreaColor()
                {
                    _selectedAreaColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="SelectedAreaColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeSelectedAreaColor()
                {
                    return _selectedAreaColor != Color.Empty;
                }
            }

            /// <summary>
            /// Represents sytles for the <see cref="ThumbStyle"/> collection.
            /// </summary>
            [TypeConverter(typeof(ExpandableObjectConverter))]
            public class ThumbStyleCollection
            {
                /// <summary>
                /// Link to the parent collection, used to repaint the slider on every change.
                /// </summary>
                internal RangeSliderStyleCollection _rangeSliderStyle;

                private Color _backColor;
                private Color _borderColor;
                private Color _hotBackColor;
                private Color _hotBorderColor;
                private Color _pressedBackColor;
                private Color _pressedBorderColor;
                private Color _disabledBackColor;
                private Color _disabledBorderColor;
                private int _cornerRadius;
                /// <summary>
                /// Zero padding leaves the thumb shapes the full size of their rectangles.
                /// </summary>
                private Padding _padding = new Padding(0);
                /// <summary>
                /// Each state color takes effect only once its flag is set by a changing
                /// assignment. Reset methods do not clear the flags.
                /// </summary>
                internal bool _useVisualStyleBackColor;
                internal bool _useVisualStyleHotBackColor;
                internal bool _useVisualStylePressedBackColor;
                internal bool _useVisualStyleDisabledBackColor;

                internal ThumbStyleCollection(RangeSliderStyleCollection rangeSliderStyle)
                {
                    _rangeSliderStyle = rangeSliderStyle;
                }

                /// <summary>
                /// Gets or sets the color for the background of the
                /// thumb in the normal state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color BackColor
                {
                    get
                    {
                        // An unset normal fill resolves to the Control system color.
                        if (_backColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.Control);
                        }
                        else
                        {
                            return _backColor;
                        }
                    }
                    set
                    {
                        if (BackColor != value)
                        {
                            // Marks the normal fill as assigned. GetBackColorBrush falls back to
                            // BackColor in any case.
                            _useVisualStyleBackColor = true;
                            _backColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the BackColor.
                /// </summary>
                protected virtual void ResetBackColor()
                {
                    _backColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="BackColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeBackColor()
                {
                    return _backColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the border of the
                /// thumb in the normal state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color BorderColor
                {
                    get
                    {
                        if (_borderColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.WindowFrame);
                        }
                        else
                        {
                            return _borderColor;
                        }
                    }
                    set
                    {
                        if (BorderColor != value)
                        {
                            _borderColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the BorderColor.
                /// </summary>
                protected virtual void ResetBorderColor()
                {
                    _borderColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="BorderColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeBorderColor()
                {
                    return _borderColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the background of the
                /// thumb in the hot state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color HotBackColor
                {
                    get
                    {
                        if (_hotBackColor == Color.Empty)
                        {
                            // An unset hot fill resolves to ControlLightLight. Until a hot color
                            // is assigned, GetBackColorBrush skips the hot state and uses
                            // BackColor.
                            return Color.FromKnownColor(KnownColor.ControlLightLight);
                        }
                        else
                        {
                            return _hotBackColor;
                        }
                    }
                    set
                    {
                        if (HotBackColor != value)
                        {
                            _hotBackColor = value;
                            // Enables the hot fill for hovered thumbs from now on.
                            _useVisualStyleHotBackColor = true;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the HotBackColor.
                /// </summary>
                protected virtual void ResetHotBackColor()
                {
                    _hotBackColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="HotBackColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeHotBackColor()
                {
                    return _hotBackColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the border of the
                /// thumb in the hot state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color HotBorderColor
                {
                    get
                    {
                        if (_hotBorderColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.WindowFrame);
                        }
                        else
                        {
                            return _hotBorderColor;
                        }
                    }
                    set
                    {
                        if (HotBorderColor != value)
                        {
                            _hotBorderColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the HotBorderColor.
                /// </summary>
                protected virtual void ResetHotBorderColor()
                {
                    _hotBorderColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="HotBorderColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeHotBorderColor()
                {
                    return _hotBorderColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the background of the
                /// thumb in the pressed state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color PressedBackColor
                {
                    get
                    {
                        if (_pressedBackColor == Color.Empty)
                        {
                            // An unset pressed fill resolves to ControlDarkDark, used only after a
                            // pressed color has been assigned.
                            return Color.FromKnownColor(KnownColor.ControlDarkDark);
                        }
                        else
                        {
                            return _pressedBackColor;
                        }
                    }
                    set
                    {
                        if (PressedBackColor != value)
                        {
                            _pressedBackColor = value;
                            // Enables the pressed fill, which takes priority over the hot and
                            // disabled fills.
                            _useVisualStylePressedBackColor = true;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the PressedBackColor.
                /// </summary>
                protected virtual void ResetPressedBackColor()
                {
                    _pressedBackColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="PressedBackColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializePressedBackColor()
                {
                    return _pressedBackColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the border of the
                /// thumb in the pressed state.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color PressedBorderColor
                {
                    get
                    {
                        if (_pressedBorderColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.WindowFrame);
                        }
                        else
                        {
                            return _pressedBorderColor;
                        }
                    }
                    set
                    {
                        if (PressedBorderColor != value)
                        {
                            _pressedBorderColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the PressedBorderColor.
                /// </summary>
                protected virtual void ResetPressedBorderColor()
                {
                    _pressedBorderColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="PressedBorderColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializePressedBorderColor()
                {
                    return _pressedBorderColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the background of the
                /// thumb when the control is disabled.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color DisabledBackColor
                {
                    get
                    {
                        if (_disabledBackColor == Color.Empty)
                        {
                            // An unset disabled fill resolves to InactiveCaption. ResetTheme
                            // assigns Empty and thereby enables that fallback.
                            return Color.FromKnownColor(KnownColor.InactiveCaption);
                        }
                        else
                        {
                            return _disabledBackColor;
                        }
                    }
                    set
                    {
                        if (DisabledBackColor != value)
                        {
                            _disabledBackColor = value;
                            _useVisualStyleDisabledBackColor = true;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the DisabledBackColor.
                /// </summary>
                protected virtual void ResetDisabledBackColor()
                {
                    _disabledBackColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="DisabledBackColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeDisabledBackColor()
                {
                    return _disabledBackColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the color for the border of the
                /// thumb when the control is disabled.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Color DisabledBorderColor
                {
                    get
                    {
                        if (_disabledBorderColor == Color.Empty)
                        {
                            return Color.FromKnownColor(KnownColor.WindowFrame);
                        }
                        else
                        {
                            return _disabledBorderColor;
                        }
                    }
                    set
                    {
                        if (DisabledBorderColor != value)
                        {
                            _disabledBorderColor = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the DisabledBorderColor.
                /// </summary>
                protected virtual void ResetDisabledBorderColor()
                {
                    _disabledBorderColor = Color.Empty;
                }

                /// <summary>
                /// Indicates whether the <see cref="DisabledBorderColor" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeDisabledBorderColor()
                {
                    return _disabledBorderColor != Color.Empty;
                }

                /// <summary>
                /// Gets or sets the corner radius.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public int CornerRadius
                {
                    // Read by CreateRectPath for the default shape and by DrawThumb for the border
                    // polygon; 0 gives square corners.
                    get { return _cornerRadius; }
                    set
                    {
                        if (CornerRadius != value)
                        {
                            _cornerRadius = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the CornerRadius.
                /// </summary>
                protected virtual void ResetCornerRadius()
                {
                    _cornerRadius = 0;
                }

                /// <summary>
                /// Indicates whether the <see cref="CornerRadius" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializeCornerRadius()
                {
                    return _cornerRadius != 0;
                }

                /// <summary>
                /// Gets or sets the padding.
                /// </summary>
                [RefreshProperties(RefreshProperties.Repaint)]
                [MergableProperty(true)]
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
                public Padding Padding
                {
                    // Shrinks each thumb shape inside its rectangle, and insets the rectangles
                    // used for hover and press tests.
                    get { return _padding; }
                    set
                    {
                        if (_padding != value)
                        {
                            _padding = value;
                            _rangeSliderStyle._rangeSlider.Invalidate();
                        }
                    }
                }
                /// <summary>
                /// Resets the Padding.
                /// </summary>
                protected virtual void ResetPadding()
                {
                    _padding = new Padding(0);
                }

                /// <summary>
                /// Indicates whether the <see cref="Padding" /> property should be persisted.
                /// </summary>
                protected virtual bool ShouldSerializePadding()
                {
                    // Padding.All is -1 for uneven sides, so any nonzero or uneven padding is
                    // persisted and only a uniform zero is skipped.
                    return _padding.All != 0;
                }

                /// <summary>
                /// Priority is pressed, then hot, then disabled, then normal, and each state
                /// applies only when its flag is set. A pressed thumb without a pressed color but
                /// with a hot color set, while hovered, uses HotBackColor. The caller disposes the
                /// brush.
                /// </summary>
                internal Brush GetBackColorBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
                {
                    if (pressed && _useVisualStylePressedBackColor)
                    {
                        return new SolidBrush(PressedBackColor);
                    }
                    else if (hot && _useVisualStyleHotBackColor)
                    {
                        return new SolidBrush(HotBackColor);
                    }
                    else if (!enabled && _useVisualStyleDisabledBackColor)
                    {
                        return new SolidBrush(DisabledBackColor);
                    }
                    else
                    {
                        return new SolidBrush(BackColor);
                    }
                    
                }
            }
        }
        #endregion
    }
}
