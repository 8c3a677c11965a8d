using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Views;
using C1.Win.Input.Theming;
using C1.Win.Input.Localization;
using C1.Win.Input.Accessibility;
using C1.Util.Licensing;
using C1.Win.Input.Styles;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a C1RangeSlider.
    /// </summary>
    [ToolboxItem(true)]
    [C1Description("C1RangeSlider", "Enables numeric data selection over a range while supporting additional visual styles.")]
    [ToolboxBitmap(typeof(C1RangeSlider), "C1RangeSlider.png")]
    [Designer("C1.Win.Input.Design.C1RangeSliderDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
    [DefaultEvent("ValueChanged")]
    [LicenseProvider()]
    public class C1RangeSlider : GaldaZoControl, IRangeSlider
    {
        #region events
        /// <summary>
        /// Occurs when the LowerValue property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.LowerValueChanged", "Occurs when the LowerValue property changes.")] 
        public event EventHandler LowerValueChanged;

        /// <summary>
        /// Raises the LowerValueChanged event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnLowerValueChanged(EventArgs e)
        {
            if (LowerValueChanged != null)
                LowerValueChanged(this, e);
        }

        /// <summary>
        /// Bound to the view's event. It raises both LowerValueChanged and ValueChanged but does
        /// not go through the protected virtual methods, so overrides of those are not called for
        /// thumb changes.
        /// </summary>
        private void OnLowerValueChanged(object sender, EventArgs e)
        {
            if (LowerValueChanged != null)
                LowerValueChanged(this, e);
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Occurs when the UpperValue property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.UpperValueChanged", "Occurs when the UpperValue property changes.")] 
        public event EventHandler UpperValueChanged;

        /// <summary>
        /// Raises the UpperValueChanged event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnUpperValueChanged(EventArgs e)
        {
            if (UpperValueChanged != null)
                UpperValueChanged(this, e);
        }

        /// <summary>
        /// Bound to the view's UpperValueChanged. Like the lower handler, it skips the virtual
        /// OnUpperValueChanged and OnValueChanged.
        /// </summary>
        private void OnUpperValueChanged(object sender, EventArgs e)
        {
            if (UpperValueChanged != null)
                UpperValueChanged(this, e);
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Occurs when LowerValue or UpperValue properties changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.ValueChanged", "Occurs when LowerValue or UpperValue properties changes.")] 
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Occurs when the Orientation property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.OrientationChanged", "Occurs when the Orientation property changes.")] 
        public event EventHandler OrientationChanged;

        /// <summary>
        /// Raises the OrientationChanged event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnOrientationChanged(EventArgs e)
        {
            if (OrientationChanged != null)
                OrientationChanged(this, e);
        }

        /// <summary>
        /// Occurs when the IsDirectionReversed property changes.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1RangeSlider.DirectionChanged", "Occurs when the IsDirectionReversed property changes.")] 
        public event EventHandler DirectionChanged;

        /// <summary>
        /// Raises the DirectionChanged event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnDirectionChanged(EventArgs e)
        {
            if (DirectionChanged != null)
                DirectionChanged(this, e);
        }


        #endregion

        #region constructor methods

        /// <summary>
        /// Initializes a new instance of the C1RangeSlider.
        /// </summary>
        public C1RangeSlider() : base(new RangeSliderThemeProvider())
        {
            ProviderInfo.Validate(typeof(C1RangeSlider), this);

            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.StandardClick | ControlStyles.CacheText | ControlStyles.OptimizedDoubleBuffer, true);
            // The flag passed to each ThumbElement marks the thumb as upper (true) or lower
            // (false); the lower thumb is passed first.
            View = new RangeSliderView(new ThumbElement(false), new ThumbElement(true));
            Element = (Element)View;
            // Without this subscription, changes made by dragging or by keys would raise none of
            // this control's value events.
            SubscribeOnView();
            ApplyStyle();
        }

        protected override void Dispose(bool disposing)
        {
            // Returns at once on a second call, so the view is disposed and unsubscribed only
            // once.
            if (IsDisposed) return;

            if (disposing)
            {
                View.Dispose();
                // Detaches the handlers so the view's events no longer reach this control.
                UnsubscribeFromView();
            }

            base.Dispose(disposing);
        }
        #endregion constructor methods

        #region properties

        #region Public properties

        #region Data

        /// <summary>
        /// Gets or sets a value indicating the current lower magnitude of the range control.
        /// </summary>
        /// <remarks>
        /// The value of the C1RangeSlider control's lower slider thumb.
        /// </remarks>
        [C1Category("Data")]
        [C1Description("C1RangeSlider.LowerValue", "The current lower magnitude of the range control.")]    
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(0)]
        public double LowerValue
        {
            get
            {
                return View.LowerValue;
            }
            // Any clamping to the range or to the other thumb is left to the view; this setter
            // adds none.
            set
            {
                View.LowerValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the current upper magnitude of the range control. The value of the C1RangeSlider control's upper slider thumb.
        /// </summary>
        /// <remarks>
        /// <para>To allow a user to select an integer or non-integer value from a range using a clickable object that can be dragged, you will typically include a Range control in your Web or Windows Form.</para>
        /// <para>Possible values range from Minimum to Maximum. The default is 100.</para>
        /// </remarks>
        [C1Category("Data")]
        [C1Description("C1RangeSlider.UpperValue", "The current upper magnitude of the range control.")]    
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(100)]
        public double UpperValue
        {
            get
            {
                return View.UpperValue;
            }
            set
            {
                View.UpperValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the minimum possible value of the range element.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1RangeSlider.Minimum", "The minimum possible value of the range element.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(0)]
        public double Minimum
        {
            get
            {
                return View.MinValue;
            }
            set
            {
                View.MinValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the maximum possible value of the range element.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1RangeSlider.Maximum", "The maximum possible value of the range element.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(100)]
        public double Maximum
        {
            get
            {
                return View.MaxValue;
            }
            set
            {
                View.MaxValue = value;
            }
        }
        /// <summary>
        /// Gets or sets value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb changed.
        /// </summary>
        /// <remarks>
        /// <para>Typically, this value represents a small amount or distance, such as 1 unit in a range of values of 1 to 100.</para>
        /// </remarks>
        [C1Category("Data")]
        [C1Description("C1RangeSlider.SmallChange", "The value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(0.1d)]
        public double SmallChange
        {
            get
            {
                return View.SmallChange;
            }
            set
            {
                View.SmallChange = value;
            }
        }

        /// <summary>
        /// Gets or sets value to be added to or subtracted from the LowerValue or UpperValue properties when the PageUp or PageDown key is pressed.
        /// </summary>
        /// <remarks>
        /// <para>The LargeChange property contains the amount by which to increment or decrement the value when the PageUp or PageDown key is pressed.</para>
        /// </remarks>
        [C1Category("Data")]
        [C1Description("C1RangeSlider.LargeChange", "The value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a large distance.")]    
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(5)]
        public double LargeChange
        {
            get
            {
                return View.LargeChange;
            }
            set
            {
                View.LargeChange = value;
            }
        }
        #endregion

        #region Appearance

        /// <summary>
        /// Gets and sets a value indicating the horizontal or vertical orientation of the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.Orientation", "A value indicating the horizontal or vertical orientation of the control.")] 
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get
            {
                return View.Orientation;
            }
            set
            {
                if (View.Orientation != value)
                {
                    View.Orientation = value;
                    OnOrientationChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Behavior

        /// <summary>
        /// Gets and sets the direction of increasing value. The direction that the C1RangeSlider control increases in value.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1RangeSlider.IsDirectionReversed", "The direction of increasing value.")]  
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(false)]
        public bool IsDirectionReversed
        {
            get
            {
                return View.IsDirectionReversed;
            }
            set
            {
                if (View.IsDirectionReversed != value)
                {
                    View.IsDirectionReversed = value;
                    OnDirectionChanged(EventArgs.Empty);
                }
            }
        }

        #region ScrollBehavior
        /// <summary>
        /// Gets and sets a value indicating how thumbs will be moved when mouse click will be performed outside thumb area.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1RangeSlider.ScrollBehavior", "A value indicating how thumbs will be moved when mouse click will be performed outside thumb area.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(RangeSliderScrollBehavior.ThumbDirect)]
        public RangeSliderScrollBehavior ScrollBehavior
        {
            get { return View.ScrollBehavior; }
            set { View.ScrollBehavior = value; }
        }
        #endregion

        #endregion

        #region Thumb Pathes
        /// <summary>
        /// Gets and sets the custom thumb path for lower value.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.LowerThumbPath", "The custom thumb path for lower value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(null)]
        [Browsable(false)]
        public GraphicsPath LowerThumbPath
        {
            get { return View.LowerThumbPath; }
            set { View.LowerThumbPath = value; }
        }

        /// <summary>
        /// Gets and sets the custom thumb path for upper value.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.UpperThumbPath", "The custom thumb path for upper value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(null)]
        [Browsable(false)]
        public GraphicsPath UpperThumbPath
        {
            get { return View.UpperThumbPath; }
            set { View.UpperThumbPath = value; }
        }
        #endregion
        #region styles
        #region Styles

        /// <summary>
        ///  Gets or sets the styles of the control.
        /// </summary>
        /// <remarks>
        /// The C1RangeSlider styles.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("C1RangeSlider.Styles", "The C1RangeSlider styles.")]      
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RangeSliderStyles Styles
        {
            get
            {
                return ThemeProvider.CurrentTheme as RangeSliderStyles;
            }
            // Copies the given styles into the current theme; assigning the current theme object
            // itself is a no-op.
            set
            {
                if (ThemeProvider.CurrentTheme != value)
                {
                    ThemeProvider.CurrentTheme.Copy(value);
                }
            }
        }

        #endregion
        #endregion Appearance
        #endregion Public properties
        #endregion properties

        protected override Size DefaultSize
        {
            get
            {
                return Utils.Consts.Button_DefaultSize;
            }
        }

        #region IRangeSlider
        Element IRangeSlider.CapturedElement
        {
            get
            {
                return CapturedElement;
            }
            set
            {
                CapturedElement = value;
            }
        }

        #region object model

        #region fields
        internal IRangeSliderView View { get; private set; }
        #endregion

        #region methods

        protected override void ApplyStyle()
        {
            ((IInputView)View).ApplyStyle(Styles);
        }

        private void ThemeProvider_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ApplyStyle();
        }

        private void SubscribeOnView()
        {
            View.UpperValueChanged += OnUpperValueChanged;
            View.LowerValueChanged += OnLowerValueChanged;
        }

        private void UnsubscribeFromView()
        {
            View.UpperValueChanged -= OnUpperValueChanged;
            View.LowerValueChanged -= OnLowerValueChanged;
        }

        /// <summary>
        /// Marks the arrow keys as input keys, so they move a thumb instead of focus. Tab is kept
        /// only when TabStop is set and there is a thumb to move to: forward from the lower thumb,
        /// or back with Shift from the upper thumb. In every other case Tab leaves the control as
        /// usual.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            var key = e.KeyCode;
            var revers = (e.Modifiers & Keys.Shift) != 0;
            var tabmove = View.ActiveThumb != null && ((!revers && !View.ActiveThumb.IsUpper) ||
                                                       (revers && View.ActiveThumb.IsUpper));
            if ((key == Keys.Tab && TabStop && tabmove) ||
                key == Keys.Left || key == Keys.Up || key == Keys.Right || key == Keys.Down)
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Tab only reaches here after OnPreviewKeyDown has claimed it. It switches thumbs forward,
        /// or backward when Shift is held.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Tab)
            {
                View.NextThumb((e.Modifiers & Keys.Shift) == 0);
            }
            else
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
                {
                    View.DecreaseValue(SmallChange, View.ActiveThumb);
                }
                else
                    if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
                    {
                        View.IncreaseValue(SmallChange, View.ActiveThumb);
                    }
                    else
                        if (e.KeyCode == Keys.PageDown)
                        {
                            View.IncreaseValue(LargeChange, View.ActiveThumb);
                        }
                        else
                            if (e.KeyCode == Keys.PageUp)
                            {
                                View.DecreaseValue(LargeChange, View.ActiveThumb);
                            }
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseWheel event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each wheel notch moves the active thumb by SmallChange, whatever the Delta size. A
            // Delta of zero counts as a decrease. With the default of 0.1, one notch up adds 0.1.
            if (e.Delta > 0)
            {
                View.IncreaseValue(SmallChange, View.ActiveThumb);
            }
            else
            {
                View.DecreaseValue(SmallChange, View.ActiveThumb);
            }
        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Creates the accessibility instance.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new RangeSliderAccessibleObject(this);
        }
    }
}
