using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Gauge.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Represents the control that implements the bullet graph.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1Gauge), "C1Gauge.png")]
    [LicenseProvider]
    [C1Description("C1BulletGraph", "Control that shows a bullet graph.")]
    [Designer("C1.Win.Design.C1ControlDesigner")]
    public class C1BulletGraph : Control, IGaugeHost, ISupportInitialize, IC1ThemeControl
    {
        #region Private fields
        /// <summary>
        /// The model holds all graph data and appearance; the public properties below only forward
        /// to it.
        /// </summary>
        private BulletGraph.BulletGraphModel _model;
        private GaugeContainer _container;
        /// <summary>
        /// These constants only serve the DefaultValue attributes; they have to match the model's
        /// initial values, or the designer would serialize values that are already default or skip
        /// ones that are not.
        /// </summary>
        private const double c_min = 0;
        private const double c_max = 100;
        private const double c_targetValue = 75;
        /// <summary>
        /// Empty means no theme color is currently applied.
        /// </summary>
        private Color _themedBackColor = Color.Empty;
        #endregion Private fields

        #region Constructors & Initializers
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1BulletGraph()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1BulletGraph), this);
            // Double buffering avoids flicker when the graph is redrawn on every change of value,
            // color or size.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // The control is not selectable, so it never takes keyboard focus.
            this.SetStyle(ControlStyles.Selectable, false);

            // The container is created first because the model is built on it; Initializing is
            // cleared only after the model exists, so setup done by the model does not trigger
            // binding or redraw work.
            _container = new GaugeContainer(this);
            _model = new BulletGraph.BulletGraphModel(_container);
            _container.Initializing = false;
        }

        #endregion

        #region Public functionality

        #region Common Properties
        /// <summary>
        /// Gets or sets the minimum value of the bullet graph.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1BulletGraph.Minimum", "The smallest value that can be displayed."),
        DefaultValue(c_min),
        ]
        public double Minimum
        {
            get
            {
                return _model.Minimum;
            }
            set
            {
                _model.Minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the bullet graph.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1BulletGraph.Maximum", "The largest value that can be displayed on the gauge."),
        DefaultValue(c_max),
        ]
        public double Maximum
        {
            get
            {
                return _model.Maximum;
            }
            set
            {
                _model.Maximum = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="BulletGraphRange"/> that is considered to be good for your measure.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1BulletGraph.Good", "A reference value considered good for the measure."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter)),
        ]
        public BulletGraphRange Good
        {
            get { return _model.Good; }
        }

        /// <summary>
        /// Determines whether the <see cref="Good"/> range should be serialized.
        /// </summary>
        /// <returns>Value that determines the need to serialize the range.</returns>
        protected internal bool ShouldSerializeGood()
        {
            return _model.Good.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="Good"/> range to its default values.
        /// </summary>
        protected internal void ResetGood()
        {
            _model.Good.Reset();
        }

        /// <summary>
        /// Gets a <see cref="BulletGraphRange"/> that is considered to be bad for your measure.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1BulletGraph.Bad", "A reference value considered bad for the measure."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter)),
        ]
        public BulletGraphRange Bad
        {
           get { return _model.Bad; }
        }

        /// <summary>
        /// Determines whether the <see cref="Bad"/> range should be serialized.
        /// </summary>
        /// <returns>Value that determines the need to serialize the range.</returns>
        protected internal bool ShouldSerializeBad()
        {
            return _model.Bad.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="Bad"/> range to its default values.
        /// </summary>
        protected internal void ResetBad()
        {
            _model.Bad.Reset();
        }

        /// <summary>
        /// Gets or sets target value for the measure.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1BulletGraph.Target", "The target value for the measure."),
        DefaultValue(c_targetValue)
        ]
        public double Target
        {
            get
            {
                return _model.Target;
            }
            set
            {
                _model.Target = value;
            }
        }

        /// <summary>
        /// Gets C1BulletGraph GraphScale.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1BulletGraph.GraphScale", "BulletGraphCaption object that defines the appearance of the graph scale."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public BulletGraphScale GraphScale
        {
            get { return _model.Scale; }
        }

        /// <summary>
        /// Determines whether the <see cref="GraphScale"/> object should be serialized.
        /// </summary>
        /// <returns>Value that determines the need to serialize the scale.</returns>
        protected internal bool ShouldSerializeGraphScale()
        {
            return _model.Scale.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="GraphScale"/> object to its default values.
        /// </summary>
        protected internal void ResetGraphScale()
        {
            _model.Scale.Reset();
        }

        /// <summary>
        /// Gets or sets the current value of BulletGraph.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1BulletGraph.Value", "Current value of the graph."),
        DefaultValue(0d)
        ]
        public double Value
        {
            get
            {
                return _model.Value;
            }
            set
            {
                _model.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the graph's origin.
        /// </summary>
        /// <remarks>
        /// Default value is 0.
        /// </remarks>
        [
        C1Category("Data"),
        C1Description("C1BulletGraph.Origin", "Gets or sets the graph origin."),
        DefaultValue(0d)
        ]
        public double Origin
        {
            get
            {
                return _model.Origin;
            }
            set
            {
                _model.Origin = value;
            }
        }

        /// <summary>
        /// Gets or sets the orientation (vertical or horizontal) of the gauge.
        /// </summary>
        /// <remarks>
        /// Gets or sets the orientation (vertical or horizontal) of the gauge.
        /// <br>Property applicable to <see cref="C1LinearGauge">C1LinearGauges</see> only.</br>
        /// Default value is <see cref="C1GaugeOrientation.Horizontal"/>.
        /// </remarks>
        [
        C1Category("Appearance"),
        C1Description("C1LinearGauge.Orientation", "Orientation of a C1LinearGauge."),
        DefaultValue(C1GaugeOrientation.Horizontal)
        ]
        public C1GaugeOrientation Orientation
        {
            get
            {
                return _model.Orientation;
            }
            set
            {
                _model.Orientation = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the scale should appear in reverse order.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.IsReversed", "Indicates whether scale values should appear in reversed order (from Maximum to Minimum)."),
        DefaultValue(false)
        ]
        public bool IsReversed
        {
            get
            {
                return _model.IsReversed;
            }
            set
            {
                _model.IsReversed = value;
            }
        }

        /// <summary>
        /// Gets C1BulletGraph Caption.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1BulletGraph.Caption", "BulletGraphCaption object that defines the appearance of the graph caption."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ExpandableObjectConverter))
        ]
        public BulletGraphCaption Caption
        {
            get { return _model.Caption; }
        }

        /// <summary>
        /// Determines whether the <see cref="Caption"/> object should be serialized.
        /// </summary>
        /// <returns>Value that determines the need to serialize the caption.</returns>
        protected internal bool ShouldSerializeCaption()
        {
            return _model.Caption.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="Caption"/> object to its default values.
        /// </summary>
        protected internal void ResetCaption()
        {
            _model.Caption.Reset();
        }
        #endregion

        #region Styles
        /// <summary>
        /// Gets C1BulletGraph styles.
        /// </summary>
        [
        TypeConverter(typeof(ExpandableObjectConverter)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Description("C1BulletGraph.Styles", "Gets C1BulletGraph styles."),
        C1Category("Appearance"),
        ]
        public BulletGraph.BulletGraphTheme Styles
        {
            get { return _model.Styles; }
        }

        /// <summary>
        /// Determines whether the <see cref="Styles"/> object should be serialized.
        /// </summary>
        /// <returns>Value that determines the need to serialize the styles.</returns>
        protected internal bool ShouldSerializeStyles()
        {
            // Styles are serialized only when they differ from the default theme.
            return !_model.Styles.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Styles"/> object to its default values.
        /// </summary>
        protected internal void ResetStyles()
        {
            _model.Styles.Reset();
        }
        #endregion

        #region Actual value
        /// <summary>
        /// Gets or sets a value indicating whether to display the graph's current value.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1BulletGraph.ShowValue", "Indicates whether the control displays value text at runtime."),
        DefaultValue(false)
        ]
        public bool ShowValue
        {
            get
            {
                return _model.ShowValueText;
            }

            set
            {
                _model.ShowValueText = value;
            }
        }

        internal C1LinearGauge Gauge
        {
            get
            {
                // The first gauge in the container is read as a C1LinearGauge; if it is of another
                // type, this returns null and Decorators and FaceShapes throw.
                var gauge = _container.Gauges[0] as C1LinearGauge;
                return gauge;
            }
        }
        #endregion

        #region Custom drawing
        /// <summary>
        /// Gets collection of decorators.
        /// </summary>
        /// <remarks>
        /// Decorator is a shape displayed right behind a scale. Use decorators as a background, especially when you have side decorator tick marks.
        /// </remarks>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        public DecoratorCollection Decorators
        {
            get
            {
                return this.Gauge.Decorators;
            }
        }

        /// <summary>
        /// Gets collection of faceShapes.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        public ShapeCollection FaceShapes
        {
            get
            {
                return this.Gauge.FaceShapes;
            }
        }
        #endregion
        #endregion

        #region Public methods
        /// <summary>
        /// Returns an image of the control.
        /// </summary>
        /// <returns>An image of the control.</returns>
        public Image GetImage()
        {
            // The image takes the control's current size; a control of zero width or height gives
            // a zero-sized request.
            return this.GetImage(this.Width, this.Height);
        }

        /// <summary>
        /// Returns an image of the control in the specified size.
        /// </summary>
        /// <param name="width">Desired image width.</param>
        /// <param name="height">Desired image height.</param>
        /// <returns>An image of the control with the specified dimensions.</returns>
        public Image GetImage(int width, int height)
        {
            return GetImage(width, height, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Returns an image of the control in the specified size.
        /// </summary>
        /// <param name="width">Desired image width.</param>
        /// <param name="height">Desired image height.</param>
        /// <param name="format">Desired image format.</param>
        /// <returns>An image of the control with the specified dimensions and format.</returns>
        public Image GetImage(int width, int height, PixelFormat format)
        {
            // The control's background image and layout are included, so the image matches what
            // the control shows.
            return _model.GetImage(width, height, format, BackgroundImage, BackgroundImageLayout);
        }

        /// <summary>
        /// Renders the bullet graph gauge on the specified <see cref="Graphics"></see> surface.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"></see> surface for the gauge.</param>
        /// <param name="width">The width of the image produced.</param>
        /// <param name="height">The height of the image produced.</param>
        public void Render(Graphics g, int width, int height)
        {
            // Only this overload draws the background image; the one taking x and y passes none.
            _model.Render(g, width, height, false, BackgroundImage, BackgroundImageLayout);
        }

        /// <summary>
        /// Renders the bullet graph gauge on the specified <see cref="Graphics"></see> surface.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"></see> surface for the gauge.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the image produced.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the image produced.</param>
        /// <param name="width">The width of the image produced.</param>
        /// <param name="height">The height of the image produced.</param>
        public void Render(Graphics g, int x, int y, int width, int height)
        {
            // No background image is drawn at the given offset, unlike the overload without x and
            // y.
            _model.Render(g, x, y, width, height, false, null, ImageLayout.None);
        }

        /// <summary>
        /// Shows a dialog box with control's about information.
        /// </summary>
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Specifies the default size of a control.
        /// </summary>
        /// <value><see cref="Size"/></value>
        protected override Size DefaultSize
        {
            get
            {
                // A wide, short default size fits the horizontal default orientation.
                return new Size(200, 50);
            }
        }
 
        /// <summary>
        /// Raises the BindingContextChanged event.
        /// </summary>
        /// <param name="e">An EventArgs containing the event data.</param>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);

            // While the container is initializing, or after disposal, the new binding context is
            // not passed on; a null context is never passed on, so the container keeps its last
            // non-null one.
            if (!_container.Initializing && !IsDisposed)
            {
                var newValue = this.BindingContext;
                if (newValue != null)
                {
                    _container.BindingContext = newValue;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.Paint"/> event.
        /// </summary>
        /// <param name="pe">A <see cref="PaintEventArgs"/> that contains event data.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            GaugeContainer container = this._container;
            // Pending work is checked before the UpdatingSuppressed test, so it is handled even
            // when the paint itself is skipped.
            container.CheckWaiting();
            // While updates are suppressed, neither the gauge nor the base Paint event is drawn,
            // so handlers of Paint see no call for that pass.
            if (!container.UpdatingSuppressed)
            {
                Render(pe.Graphics, Width, Height);
                // The base call comes after Render so that Paint handlers draw over the gauge.
                base.OnPaint(pe);
            }
            // The state and enabled checks run after drawing, and only while the control is not
            // disposed, since painting can happen during teardown.
            if (!IsDisposed)
            {
                container.CheckStateList();
                container.CheckEnabled();
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The caption is updated before the redraw so the new size is reflected in its layout
            // on the same pass.
            _model.UpdateCaption();
            // Resizing redraws at once instead of waiting, so the graph never shows the old layout
            // at the new size.
            _container.RedrawImmediately();
        }

        /// <summary>
        /// Raises the <see cref="Control.FontChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The font is passed to the model only while both the control and the model's theme
            // provider are alive; the redraw below is requested in any case.
            if (!IsDisposed && !_model.ThemeProvider.IsDisposed)
            {
                _model.ControlFont = Font;
            }
            _container.Redraw(true);
        }

        /// <summary>
        /// Raises the <see cref="Control.ForeColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            _container.Redraw(true);
        }

        /// <summary>
        /// Raises the <see cref="Control.BackColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            _container.Redraw(true);
        }

        /// <summary>
        /// Raises the <see cref="Control.BackgroundImageChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            _container.Redraw(true);
        }

        /// <summary>
        /// Raises the <see cref="Control.BackgroundImageLayoutChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            base.OnBackgroundImageLayoutChanged(e);
            _container.Redraw(true);
        }

        /// <summary>
        /// Raises the <see cref="Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (!IsDisposed)
            {
                GaugeContainer container = _container;
                if (Enabled)
                {
                    container.ControlEnabled = true;
                }
                else
                {
                    // Disabling drops all hover, press and drag state, so no item stays
                    // highlighted or mid-drag and a later enable starts from a clean state.
                    container.HoveredItem = null;
                    container.PressedItem = null;
                    container.LeftButtonPressed = false;
                    container.CheckDragging = false;
                    container.DraggingMode = false;
                    container.ControlEnabled = false;
                    container.ClearEnabledGauges();
                    container.HotSpotList.OnEnabledChanged();
                }
                container.Redraw(true);
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!IsDisposed)
            {
                // Becoming visible re-enables the container only when the control is enabled; a
                // disabled control leaves ControlEnabled as it was.
                if (Enabled)
                {
                    _container.ControlEnabled = true;
                }
            }
        }

        #endregion

        #region Explicit interface implementation - ISupportInitialize
        void ISupportInitialize.BeginInit()
        {
            // Between BeginInit and EndInit, binding context changes are ignored; the redraw in
            // EndInit shows all properties set during initialization at once.
            _container.Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _container.Initializing = false;
            _container.RedrawImmediately();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the unmanaged resources used by the C1BulletGraph control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The model is disposed before the container it was built on.
                _model?.Dispose();
                _container?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Themes
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            if (newTheme != null)
            {
                // The path is looked up in the theme passed in; when the theme has no entry for
                // it, the themed back color is dropped rather than kept from a previous theme.
                const string pathBackColor = "C1Gauge\\BulletGraph\\Common\\BackColor";
                var proxy = new C1ThemeProxy(newTheme);

                if (proxy.HasValue(pathBackColor))
                {
                    // The theme color is stored in _themedBackColor as well as BackColor, so that
                    // a later theme without this entry can tell whether BackColor still holds the
                    // themed value or was set by the user.
                    BackColor = _themedBackColor = proxy.GetColor(pathBackColor);
                }
                else
                {
                    ResetThemedBackColor();
                }
            }
            else
            {
                ResetThemedBackColor();
            }

            // The model gets the theme even when it is null, so its own styles are cleared along
            // with the back color.
            _model.ApplyTheme(newTheme);
        }

        private void ResetThemedBackColor()
        {
            // BackColor is reset only while it still equals the color the last theme applied; a
            // color set by the user after the theme is left as it is.
            if (BackColor.Equals(_themedBackColor))
            {
                _themedBackColor = Color.Empty;
                this.ResetBackColor();
            }
        }
        #endregion Themes

        #region IGaugeHost
        /// <summary>
        /// The gauge host interface is mapped to the control's own Invalidate, so a gauge asks for
        /// repainting through the normal Windows Forms paint cycle.
        /// </summary>
        void IGaugeHost.Invalidate()
        {
            this.Invalidate();
        }
        #endregion IGaugeHost
    }
}
