using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using C1.Util.Localization;
using C1.Util.Styles;

namespace C1.Win.C1ChartBase
{
    /// <summary>
    /// Provides a foundation for creating a class that implements a customized or optimized visualization.
    /// Used as baseclass by the C1Chart control.
    /// </summary>
    [DockingAttribute(DockingBehavior.Ask)]
    [System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(baseChartCodeDomSerializer),
        typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
    public abstract partial class baseChart : UserControl, iChartRect, System.ComponentModel.ISupportInitialize
    {
        internal baseStyleContext m_styles = new baseStyleContext();

        /// <summary>
        /// Holds the style of the control, from which the styles of the owned objects inherit.
        /// </summary>
        protected internal baseChartStyle m_ctrlStyle;

        /// <summary>
        /// The style of the control's header
        /// </summary>
        protected internal baseChartStyle m_headerStyle;

        /// <summary>
        /// The style of the control's footer
        /// </summary>
        protected internal baseChartStyle m_footerStyle;

        /// <summary>
        /// The style of the control's legend
        /// </summary>
        protected internal baseChartStyle m_legendStyle;

        /// <summary>
        /// The style of the control's area
        /// </summary>
        protected internal baseChartStyle m_areaStyle;

        /// <summary>
        /// The control's header
        /// </summary>
        protected internal baseChartTitle m_header;

        /// <summary>
        /// The control's footer
        /// </summary>
        protected internal baseChartTitle m_footer;

        /// <summary>
        /// The control's legend
        /// </summary>
        internal baseChartLegend m_legend;

        /// <summary>
        /// The control's parent chart area
        /// </summary>
        protected internal baseChartArea m_chartarea;

        /// <summary>
        /// Handles printing operations
        /// </summary>
        internal basePrintHandler m_printHandler;

        internal bool m_allowInvalidate = true;

        /// <summary>
        /// Used to save and load the control's properties
        /// </summary>
        internal baseChartPropBag m_bag;

        /// <summary>
        /// Specifies whether the class is initializing
        /// </summary>
        internal bool m_init = false;

        internal bool m_initCompleted = false;

        internal bool m_anti_aliasing = false;

        protected internal bool m_isWeb = false;

        private static bool m_webchartBehaviors = false;

        // custom messages for eval version nagging PER PRODUCT!
        internal string m_externalNagMsg;

        internal bool m_anti_aliasing_graphics = false;
        internal bool m_anti_aliasing_text = false;

        private Image m_backImg;
        private bool m_inPaintBackground;

        /// <summary>
        /// Used to indicate that painting should be done using double buffer (or not).
        /// </summary>
        protected bool m_useDoubleBuffer = false;

        /// <summary>
        /// Holds the chart image when double buffering is used.
        /// </summary>
        protected Bitmap m_dblBuffer = null; 

        /// <summary>
        /// Used to indicate that the chart will be rendered in shades of gray.
        /// </summary>
        protected bool m_useGrayScale = false;

        /// <summary>
        /// Indicates that the chart needs to be redrawn.
        /// </summary>
        protected bool m_dirty = true;

        internal int m_batchUpdateCount;

        private static ImageAttributes _ia_grayscale;

        /// <summary>
        /// Specifies whether the chart is changing
        /// </summary>
        internal bool changing = false;

        /// <summary>
        /// Incremented when chart is changing deeper DT styles, 
        /// which have their their own update events.
        /// </summary>
        internal int changing_dt = 0;

        [DllImport("gdi32.dll", SetLastError = true)]
        private extern static uint DeleteEnhMetaFile(IntPtr hEnf);

        /// <summary>
        /// Saves the chart settings into an xml string.
        /// </summary>
        /// <returns>An xml string that contains the saved settings</returns>
        public abstract string SaveChartToString();

        /// <summary>
        /// Loads chart settings from an xml string
        /// </summary>
        /// <param name="str"></param>
        public abstract void LoadChartFromString(string str);

        internal event EventHandler NotifyReset;
        
        /// <summary>
        /// Called when the control is about to be reset.
        /// </summary>
        protected void OnReset()
        {
            // Reset raises this after initChart has rebuilt the styles and titles, so listeners
            // see the new objects.
            if (NotifyReset != null) NotifyReset(this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether the chart needs to be redrawn.
        /// </summary>
        internal bool Dirty { get { return m_dirty; } set { m_dirty = value; } }

        internal static bool HasWebChartBehaviors()
        {
            return baseChart.m_webchartBehaviors;
        }

        /// <summary>
        /// Sets the web chart behaviors.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected void SetWebChartBehaviors(string evalMsg)
        {
            // This is a static flag, so once any instance sets it, every chart in the process
            // reports web behaviors, and nothing here clears it. The message is stored only on the
            // first call that passes one.
            baseChart.m_webchartBehaviors = true;
            if (m_externalNagMsg == null && evalMsg != null)
                m_externalNagMsg = evalMsg;
            C1.Util.Localization.StringTables.IsWebChart = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to use
        /// custom double-buffering when repainting the chart.
        /// </summary>
        [C1Description("Gets or sets a value indicating whether to use double buffer when repainting the chart.")]
        [DefaultValue(false)]
        public bool UseDoubleBuffer 
        { 
            get { return m_useDoubleBuffer;} 
            set 
            {
                if (value != m_useDoubleBuffer)
                {
                    m_useDoubleBuffer = value;

                    // Custom double buffering and the framework's ControlStyles.DoubleBuffer are
                    // kept mutually exclusive, so the same frame is not buffered twice.
                    if (!DesignMode) SetStyle(ControlStyles.DoubleBuffer, !value);
                }
            } 
        }

        internal void StartBatchUpdate()
        {
            m_batchUpdateCount++;
        }

        internal void EndBatchUpdate()
        {
            EndBatchUpdate(true);
        }

        internal void EndBatchUpdate(bool invalidate)
        {
            // The count never goes below zero, so an extra EndBatchUpdate is harmless. Only the
            // call that closes the last open batch invalidates.
            if (m_batchUpdateCount > 0) m_batchUpdateCount--;
            // A non-short-circuit & is used here, but both operands are plain bools, so the result
            // is the same as &&.
            if (m_batchUpdateCount == 0 & invalidate) Invalidate();
        }

        /// <summary>
        /// Preferred method to call StartBatchUpdate, since this does not require a balancing call to EndBatchUpdate. 
        /// </summary>
        public void BeginUpdate()
        {
            StartBatchUpdate();
        }

        /// <summary>
        /// Preferred method to call EndBatchUpdate, since this is easily balanced with a call to BeginUpdate. 
        /// </summary>
        public void EndUpdate()
        {
            EndBatchUpdate();
        }

        /// <summary>
        /// Gets a value indicating whether or not the chart is in its initial loading state.
        /// </summary>
        internal bool IsInit
        {
            get { return m_init; }
        }

        /// <summary>
        /// Forces the WS_EX_CONTROLPARENT style to be disabled.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Clears WS_EX_CONTROLPARENT (0x00010000) from the extended window style, so the
                // window manager does not treat this control as a container that tabs into child
                // controls.
                cp.ExStyle &= (~0x00010000);

                return cp;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2111:PointersShouldNotBeVisible")]
        protected override void WndProc(ref Message m)
        {
            // WM_SETFOCUS raises GotFocus and then goes straight to DefWndProc, which bypasses the
            // base WndProc handling of this message.
            if (m.Msg == 0x07 /*WM_SETFOCUS*/)
            {
                base.OnGotFocus(new EventArgs());
                this.DefWndProc(ref m);
            }
            else
                base.WndProc(ref m);
        }

        // initialize the internals to the default values.
        void initChart()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            m_printHandler = new basePrintHandler(this, new basePrintHandler.DrawFunction(DrawWithPrinter));

            initStyles();

            m_header = createTitle(m_headerStyle, CompassEnum.North);
            m_header.m_regionCode = 2;

            m_footer = createTitle(m_footerStyle, CompassEnum.South);
            m_footer.m_regionCode = 3;

            // Control properties are synced from the freshly built style only where they differ,
            // which avoids extra change events.
            if (ForeColor != Style.ForeColor) ForeColor = Style.ForeColor;
            if (BackColor != Style.BackColor) BackColor = Style.BackColor;
            if (!Font.Equals(Style.Font)) Font = Style.Font;
        }

        /// <summary>
        /// Initializes a title object with a specified style and compass direction.
        /// </summary>
        /// <param name="style">The style of the title</param>
        /// <param name="compass">The compass direction</param>
        /// <returns>An initialized title object</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual baseChartTitle createTitle(baseChartStyle style, CompassEnum compass)
        {
            return new baseChartTitle(style, this, compass);
        }

        /// <summary>
        /// Constructs a new instance of the baseChart class.
        /// </summary>
		internal baseChart()
        {
            initChart();
        }

        /// <summary>
        /// Constructs a new instance of the baseChart class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected baseChart(string info)
        {
            initChart();
        }

		/// <summary>
		/// Called by the Visual Studio.NET IDE to signal that you are initializing the control.
		/// </summary>
		public virtual void BeginInit()
		{ 
			// indicates that we're initializing the chart
			m_init = true;
		}

		/// <summary>
		/// Called by the Visual Studio.NET IDE when you are done initializing the control.
		/// </summary>
        public virtual void EndInit()
        {
            // Settings stored through PropBag are applied only once designer initialization is
            // finished.
            if (m_bag != null) m_bag.Load();

            // The obsolete combined flag, if it was set during initialization, is expanded into
            // both the text and graphics flags.
            if (m_anti_aliasing)
            {
                m_anti_aliasing_graphics = m_anti_aliasing_text = true;
            }
            // indicates that we're done initializing chart
            m_init = false;
            m_initCompleted = true;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the control and optionally releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            if (m_header != null) m_header.Dispose();
            if (m_footer != null) m_footer.Dispose();
            if (m_dblBuffer != null) m_dblBuffer.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Completely resets the control to its default status.
        /// </summary>
        public virtual void Reset()
        {
            // The order matters. Styles are cleared and titles are dropped before initChart
            // rebuilds them from scratch. Color and font are then emptied so they fall back to
            // ambient values.
            BackgroundImage = null;
            m_styles.Clear();
            m_header = null;
            m_footer = null;
            m_anti_aliasing_graphics = false;
            m_anti_aliasing_text = false;
            m_useGrayScale = false;
            initChart();
            BackColor = Color.Empty;
            ForeColor = Color.Empty;
            Font = null;
            if (DesignMode)
            {
                Visible = true;
                Enabled = true;
                Dirty = true;
            }

            OnReset();
        }

        /// <summary>
        /// Adds a new style to the control.
        /// </summary>
        /// <param name="s">Name of the style tobe added</param>
        /// <returns>The added style</returns>
        internal C1.Util.Styles.Style AddStyle(string s)
        {
            return m_styles.AddStyle(s);
        }

        /// <summary>
        /// Adds a new style to the control.
        /// </summary>
        /// <param name="s">Name of the style tobe added</param>
        /// <param name="parent">Parent's style name</param>
        /// <returns>The added style</returns>
        internal C1.Util.Styles.Style AddStyle(string s, string parent)
        {
            return m_styles.AddStyle(s, parent);
        }

        /// <summary>
        /// Adds a new style to the control.
        /// </summary>
        /// <param name="s">Name of the style tobe added</param>
        /// <param name="parent">Parent's style object</param>
        /// <returns>The added style</returns>
        internal C1.Util.Styles.Style AddStyle(string s, baseChartStyle parent)
        {
            return m_styles.AddStyle(s, parent.utilStyle());
        }

        internal baseChartStyle makeCtrlStyle(string name)
        {
            return new baseChartStyle(AddStyle(name, m_ctrlStyle));
        }

        internal static string controlStyleName()
        {
            return "Control";
        }

        /// <summary>
        /// This function updates the entire client area of the C1Chart control with a WM_PAINT message. 
        /// </summary>
        public void Invalidate()
        {
            // While a batch is open, both the repaint and the ChartChanged notification are
            // suppressed. Closing the batch calls Invalidate again.
            if (m_batchUpdateCount == 0)
            {
                // m_allowInvalidate stops only the repaint. ChartChanged is still raised.
                if (m_allowInvalidate)
                    base.Invalidate();
                OnChartChanged();
            }
        }

        /// <summary>
        /// Invalidates a specified region of the control (adds it to the control's update region,
        /// which is the area that will be repainted at the next paint operation),
        /// and causes a paint message to be sent to the control.
        /// </summary>
        /// <param name="r">A Rectangle structure that represents the region to invalidate</param>
        public void Invalidate(Rectangle r)
        {
            if (m_batchUpdateCount == 0)
            {
                if (m_allowInvalidate)
                    base.Invalidate(r);
                OnChartChanged();
            }
        }

        /// <summary>
        /// Gets or sets the coordinates of the upper-left corner of the control relative to the upper-left corner of its container.
        /// </summary>
        public Point Location
        {
            get { return base.Location; }
            set
            {
                base.Location = value;
            }
        }

        /// <summary>
        /// Gets or sets the height and width of the control.
        /// </summary>
        public Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                // The style context's limits follow only sizes set through this property. Resizes
                // made by docking or layout do not update it.
                m_styles.m_limits = value;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control and all its child controls are displayed.
        /// </summary>
        public bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
            }
        }

        void initStyles()
        {
            // steal the base style
            C1.Util.Styles.Style baseStyle = m_styles.GetBaseStyle();
            baseStyle.SetAttribute(StyleAttributesEnum.AlignVert, AlignVertEnum.Center);
            baseStyle.SetAttribute(StyleAttributesEnum.AlignHorz, AlignHorzEnum.Center);
            baseStyle.SetAttribute(StyleAttributesEnum.AlignImage, AlignImageEnum.Center);
            m_ctrlStyle = new baseChartStyle(AddStyle(controlStyleName()));

            m_ctrlStyle.BackColor = Color.FromKnownColor(KnownColor.Control);
            m_ctrlStyle.ForeColor = Color.FromKnownColor(KnownColor.ControlText);
            // The control style must be set as the default before the derived styles are created,
            // because makeCtrlStyle parents them on m_ctrlStyle.
            m_ctrlStyle.setAsDefaultStyle();

            m_ctrlStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);

            m_headerStyle = makeCtrlStyle("Header");

            m_footerStyle = makeCtrlStyle("Footer");

            m_legendStyle = makeCtrlStyle("Legend");

            m_legendStyle.VerticalAlignment = AlignVertEnum.Top;
            m_legendStyle.setAsDefaultStyle();

            m_areaStyle = makeCtrlStyle("Area");
        }

        /// <summary>
        /// Raises the SizeChanged event.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.OnPaintBackground event.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // When double buffering or grayscale is on, the background is painted into the buffer
            // inside DoOnPaint. Painting it here as well would cause flicker.
            if (m_useDoubleBuffer || m_useGrayScale) return;

            try
            {
                // m_inPaintBackground makes BackgroundImage return null while the base paints, so
                // the base never draws the image. The image is drawn by m_ctrlStyle in Draw
                // instead.
                m_inPaintBackground = true;

                if (m_ctrlStyle.Border.RadAll > 0 || !m_ctrlStyle.Opaque)
                {
                    m_inStyleChange = true;
		            Color ct = BackColor; BackColor = Color.Transparent;
                    base.OnPaintBackground(e);
                    BackColor = ct;
                    m_inStyleChange = false;
                }
                else
                    base.OnPaintBackground(e);
            }
            finally
            {
                m_inPaintBackground = false;
            }
        }

        public static void SetupGrayscaleAttributes()
        {
            // The attributes are built once and shared as a static by every chart instance, by
            // image export and by printing.
            if (_ia_grayscale == null)
            {
                _ia_grayscale = new ImageAttributes();

                // These are luminance weights (0.3, 0.59, 0.11) repeated in each output color
                // column. Every pixel becomes gray with R = G = B = 0.3R + 0.59G + 0.11B, and
                // alpha passes through unchanged. For example, pure red (255, 0, 0) maps to about
                // 77 in every channel.
                float[][] cmValues ={ new float[]{0.3f, 0.3f, 0.3f, 0, 0},
				                       new float[]{0.59f, 0.59f, 0.59f, 0, 0},
				                       new float[]{0.11f, 0.11f, 0.11f, 0, 0},
				                       new float[]{0, 0, 0, 1, 0, 0},
				                       new float[]{0, 0, 0, 0, 1, 0},
				                       new float[]{0, 0, 0, 0, 0, 1}};
                ColorMatrix cm = new ColorMatrix(cmValues);

                _ia_grayscale.SetColorMatrix(cm);
            }
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.OnPaint event.
        /// </summary>
        /// <param name="eargs">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs eargs)
		{
			DoOnPaint(eargs, ClientRectangle);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void DoOnPaint(PaintEventArgs e, Rectangle clientRectangle)
        {
			Graphics g = e.Graphics;
            Rectangle r = clientRectangle;

            SmoothingMode oldSm = g.SmoothingMode;
            TextRenderingHint oldTrh = g.TextRenderingHint;

			// The bitmap path is taken when double buffering is on or a batch update is open,
			// outside the designer. Grayscale always takes it, even in the designer, because the
			// color matrix can only be applied when the finished bitmap is drawn.
			if (((m_useDoubleBuffer || m_batchUpdateCount > 0) && !DesignMode) || m_useGrayScale) 
			{
				bool forceRender = false;

		        // The buffer is rebuilt whenever the client size changes or the chart is dirty. A
		        // buffer with the wrong size would be drawn unscaled and leave stale edges.
		        if (m_dblBuffer == null || m_dblBuffer.Width != clientRectangle.Width 
                    || m_dblBuffer.Height != clientRectangle.Height || m_dirty) 
		        { 
					if (m_dblBuffer != null) m_dblBuffer.Dispose();
                    // A Bitmap cannot be created with a zero width or height. In that case the
                    // buffer stays null and painting falls through to the direct Draw path below.
                    if (clientRectangle.Width == 0 || clientRectangle.Height == 0)
                        m_dblBuffer = null;
                    else
                    m_dblBuffer = new Bitmap(clientRectangle.Width, clientRectangle.Height, g); 
				    forceRender = true;
		        }
			    if (m_dblBuffer != null)
			    {
				    // During a batch update a dirty chart is not re-rendered, so the last buffer
				    // is shown. This keeps intermediate states from flashing until the batch count
				    // returns to zero.
				    if (forceRender || (m_dirty && m_batchUpdateCount == 0) || (DesignMode && m_useGrayScale))
				    {
                        Graphics dbg = System.Drawing.Graphics.FromImage(m_dblBuffer);
                        if (dbg != null)
					    {
                            PaintEventArgs pea = new PaintEventArgs(dbg, e.ClipRectangle);

                            // Rounded borders (RadAll > 0) or a non-opaque style need the parent
                            // to show through. BackColor is set to Transparent only long enough
                            // for the base to paint the parent background. m_inStyleChange keeps
                            // that temporary swap from being written back into m_ctrlStyle.
                            if (m_ctrlStyle.Border.RadAll > 0 || !m_ctrlStyle.Opaque)
						    {
							    m_inStyleChange = true;
							    Color ct = BackColor; BackColor = Color.Transparent;
							    base.OnPaintBackground(pea);
							    BackColor = ct;
							    m_inStyleChange = false;
						    }
						    else
							    base.OnPaintBackground(pea);

						    // The buffer is drawn at the origin, not at clientRectangle.Location,
						    // because the bitmap's own coordinates start at zero.
						    DrawWithPaint(dbg, new Rectangle(0, 0, clientRectangle.Width, clientRectangle.Height));
						    m_dirty = false;
                            dbg.Dispose();
					    }
				    }

                    if (m_useGrayScale)
                    {
                        SetupGrayscaleAttributes();
                        Rectangle rct = new Rectangle(0, 0, m_dblBuffer.Width, m_dblBuffer.Height);
                        g.DrawImage(m_dblBuffer, rct, rct.X, rct.Y, rct.Width, rct.Height, GraphicsUnit.Pixel, _ia_grayscale);

                        // In the designer, the base OnPaint is still raised after the grayscale
                        // blit, so design-time adornments appear on top.
                        if (DesignMode) base.OnPaint(e);
                    }
                    else
                        g.DrawImageUnscaled(m_dblBuffer, 0, 0);

                    // The buffered image has been drawn, so painting directly as well would draw
                    // the chart twice.
                    return;
			    }
			}

            if (m_anti_aliasing_text) g.TextRenderingHint = TextRenderingHint.AntiAlias;
            if (m_anti_aliasing_graphics) g.SmoothingMode = SmoothingMode.AntiAlias;
            // Exceptions from Draw are swallowed so that a failed paint does not tear down the UI
            // thread. The finally block puts back the caller's smoothing and text hints either
            // way.
            try
            {
			    Draw(g, r);
			    base.OnPaint(e);
            }
            catch { /*swallow!*/ }
            finally
            {
                if (g.SmoothingMode != oldSm) g.SmoothingMode = oldSm;
                if (g.TextRenderingHint != oldTrh) g.TextRenderingHint = oldTrh;
            }
        }

        internal event baseChartStyleEventHandler ChartStyleChanged;

        private bool m_inStyleChange = false;

        internal virtual void OnStyleChanged(object sender, baseChartStyleEventArgs e)
        {
            // Re-entrancy guard. Setting BackColor, ForeColor or Font below fires
            // OnBackColorChanged and the related handlers, which would write back into m_ctrlStyle
            // and raise StyleChanged again.
            if (m_inStyleChange) return;
            m_inStyleChange = true;
            if (ChartStyleChanged != null) ChartStyleChanged(e.style, e);
            base.OnStyleChanged(new EventArgs());
            // Only these three attributes are mirrored onto the Control properties. Any other
            // style attribute just marks the chart dirty.
            if (e.attributeName == "BackColor") BackColor = m_ctrlStyle.BackColor;
            else if (e.attributeName == "ForeColor") ForeColor = m_ctrlStyle.ForeColor;
            else if (e.attributeName == "Font") Font = m_ctrlStyle.Font;
            m_inStyleChange = false;
            Dirty = true; 
            Invalidate();
        }

        /// <summary>
        /// Raises the BackColorChanged event.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
		{
			// Pushes a BackColor change made through the control into the control style. This is
			// skipped when the change came from the style itself, which prevents a loop.
			if (!m_inStyleChange) 
			{
				m_inStyleChange = true;
				m_ctrlStyle.BackColor = BackColor;
				base.OnBackColorChanged(e);
				m_inStyleChange = false;
			}
		}
        
        /// <summary>
        /// Raises the ForeColorChanged event.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
		{
			if (!m_inStyleChange)
			{
				m_inStyleChange = true;
				m_ctrlStyle.ForeColor = ForeColor;
				base.OnForeColorChanged(e);
				m_inStyleChange = false;
			}
		}
        
        /// <summary>
        /// Raises the FontChanged event.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
		{
			if (!m_inStyleChange)
			{
				m_inStyleChange = true;
				m_ctrlStyle.Font = Font;
				base.OnFontChanged(e);
				m_inStyleChange = false;
			}
		}

        /// <summary>
        /// Gets the control's main style.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Gets or sets the control style")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartStyle Style { get { return m_ctrlStyle; } }

        [RefreshProperties(RefreshProperties.Repaint)]
        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }
		
        [RefreshProperties(RefreshProperties.Repaint)]
        public override Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = value; } }

        [RefreshProperties(RefreshProperties.Repaint)]
        public override System.Drawing.Image BackgroundImage 
        { 
            get { 
                // This returns null during OnPaintBackground, so the base class does not draw the
                // image itself. At other times the stored image is returned.
                if (m_inPaintBackground) return null; 
                return m_backImg; 
            } 
            set 
            {
                // The image is kept in a private field rather than the base property, so that Draw
                // can render it through the style.
                m_backImg = value; 
                Dirty = true; 
                OnChartChanged(); 
                OnBackgroundImageChanged(new EventArgs()); 
            } 
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public override Font Font { get { return base.Font; } set { base.Font = value; } }

        /// <summary>
        /// Gets the control's header object.
        /// </summary>
        [C1Category("Titles")]
        [C1Description("Gets the control header object")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartTitle Header { get { return m_header; } }
        
        /// <summary>
        /// Gets the control's footer object.
        /// </summary>
        [C1Category("Titles")]
        [C1Description("Gets the control footer object")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartTitle Footer { get { return m_footer; } }
        
		/// <summary>
        /// Gets the control's legend object.
        /// </summary>
        [C1Category("Titles")]
        [C1Description("Gets the control legend object")]
        [RefreshProperties(RefreshProperties.Repaint)]
		public baseChartLegend Legend { get { return m_legend; }}

        /// <summary>
        /// Gets the control's chart area object.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("Gets the control chart area object")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public baseChartArea ChartArea { get { return m_chartarea; } }
        
        /// <summary>
        /// Gets or sets the serialized settings of the control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PropBag]
        public virtual string PropBag
		{
			get { return (m_bag == null) ? "" : m_bag.Save(); }
            set { if (m_bag != null) m_bag.Data = value; }
        }

        /// <summary>
        /// Gets the printer drawing interpolation factor.
        /// </summary>
        public SizeF DrawFactor 
        { 
            get 
            { 
                // An unset factor (SizeF.Empty) means screen drawing, which is reported as no
                // scaling, (1, 1).
                if (m_drawFactor == SizeF.Empty)
                    return new SizeF(1, 1);
                return m_drawFactor;
            } 
        }

        protected internal Point m_drawLocation = Point.Empty;

        internal SizeF m_drawFactor = SizeF.Empty;

        private void DrawWithPrinter(Graphics g, Rectangle r, SizeF drawFactor)
        {
            // The clip region and draw factor are saved and restored around the print render, so
            // DrawFactor goes back to (1, 1) or to the previous value once printing ends. If
            // DrawWithPaint throws, they are not restored.
            Region oldRegion = g.Clip;
            g.SetClip(r);
            SizeF oldFactor = this.m_drawFactor;
            m_drawFactor = drawFactor;
            DrawWithPaint(g, r);
            m_drawFactor = oldFactor;
            g.Clip = oldRegion;
        }

        private void DrawWithPaint(Graphics g, Rectangle r)
        {
            SmoothingMode oldSm = g.SmoothingMode;
            TextRenderingHint oldTrh = g.TextRenderingHint;

            if (m_anti_aliasing_graphics) g.SmoothingMode = SmoothingMode.AntiAlias;
            if (m_anti_aliasing_text) g.TextRenderingHint = TextRenderingHint.AntiAlias;
            try
            {
                Draw(g, r);
                PaintEventArgs pea = new PaintEventArgs(g, r);
                base.OnPaint(pea);
            }
            catch {}
            finally
            {
                if (g.SmoothingMode != oldSm) g.SmoothingMode = oldSm;
                if (g.TextRenderingHint != oldTrh) g.TextRenderingHint = oldTrh;
            }
        }

        private baseChartImage.DrawFunction drawfunc()
        {
            return new baseChartImage.DrawFunction(DrawWithPaint);
        }

        /// <summary>
        /// Gets an image of the control's current view.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Image C1PrintableGetImage()
        {
            return GetImage();
        }

        private void _grayCheck(baseChartImage bci)
        {
            if (m_useGrayScale)
            {
                SetupGrayscaleAttributes();
                bci.ImageAttributes = _ia_grayscale;
            }
            else
                bci.ImageAttributes = null;
        }

        private void _grayCheck(basePrintHandler bhp)
        {
            if (m_useGrayScale)
            {
                SetupGrayscaleAttributes();
                bhp.ImageAttributes = _ia_grayscale;
            }
            else
                bhp.ImageAttributes = null;
        }

        internal Image GetImage(Size sz)
        {
            baseChartImage bci = new baseChartImage(this, sz);
            _grayCheck(bci);

            Image img = bci.CreateImage(drawfunc());
            // When an image is rendered at a size other than the control's, the layout was
            // computed for that size, so the on-screen view is repainted.
            if (!sz.Equals(Size))
                base.Invalidate(); // better safe than sorry...

            return img;
        }

        internal Image GetImage()
        {
			return GetImage(Size);
        }

        internal Image GetImage(ImageFormat imgfmt, Size sz)
        {
            baseChartImage bci = new baseChartImage(this, sz);
            _grayCheck(bci);

            Image img = bci.CreateImage(drawfunc(), imgfmt);

            if (!sz.Equals(Size))
                base.Invalidate(); // better safe than sorry...

            return img;
        }

        internal Image GetImage(ImageFormat imgfmt)
        {
            return GetImage(imgfmt, this.Size);
        }

        /// <summary>
        /// Convert live chart to Metafile.
        /// </summary>
        /// <param name="sz">Size of the Metafile.</param>
        /// <param name="emfType">Metafile type. Can be one of the following: 
        /// Emf, EmfPlusDual, EmfPlusOnly.
        /// See System.Drawing.Imaging.EmfType for more details.</param>
        /// <returns>Metafile</returns>
        internal Metafile GetMetafile(Size sz, EmfType emfType)
        {
            baseChartImage bci = new baseChartImage(this, sz);
            bci.EmfType = emfType;
            _grayCheck(bci);

            Image img = bci.CreateImage(drawfunc(), ImageFormat.Emf);
            // Invalidate goes through the batch check and raises ChartChanged, unlike
            // base.Invalidate in GetImage.
            Invalidate();

            return (Metafile)img;
        }

        internal void throwOnUnsupportedImageFormat(ImageFormat imgfmt)
        {
            // These formats are rejected before any rendering is done.
            if (imgfmt.Equals(ImageFormat.Exif) || imgfmt.Equals(ImageFormat.Icon) || imgfmt.Equals(ImageFormat.MemoryBmp))
                throw new Exception(C1Localizer.GetString("ImageFormat not supported"));
        }

        /// <summary>
        /// Saves the chart's image to a Stream
        /// </summary>
        /// <param name="stream">Stream object where the image will be saved</param>
        /// <param name="imgfmt">ImageFormat indicating the format to use</param>
        /// <param name="sz">Size of the image to be saved</param>
        internal void SaveImage(System.IO.Stream stream, ImageFormat imgfmt, Size sz)
        {
			throwOnUnsupportedImageFormat(imgfmt);
			// An empty size means the control's current Size.
			if (Size.Empty.Equals(sz)) sz = Size;

            baseChartImage bci = new baseChartImage(this, sz);
            _grayCheck(bci);

            bci.SaveImageToStream(stream, imgfmt, drawfunc());
            Invalidate();
        }

        /// <summary>
        /// Saves the chart's image to a stream
        /// </summary>
        /// <param name="stream">Stream object where the image will be saved</param>
        /// <param name="imgfmt">ImageFormat indicating the format to use</param>
        internal void SaveImage(System.IO.Stream stream, ImageFormat imgfmt)
        {
            SaveImage(stream, imgfmt, Size);
        }

        /// <summary>
        /// Saves the chart's image to a file
        /// </summary>
        /// <param name="filename">Name of the image file</param>
        /// <param name="imgfmt">ImageFormat of the image file</param>
        /// <param name="sz">Size of the image to be saved</param>
        internal void SaveImage(string filename, ImageFormat imgfmt, Size sz)
        {
			throwOnUnsupportedImageFormat(imgfmt);
			if (Size.Empty.Equals(sz)) sz = Size;

            baseChartImage bci = new baseChartImage(this, sz);
            _grayCheck(bci);

            bci.SaveImageToFile(filename, imgfmt, drawfunc());
            Invalidate();
        }

        /// <summary>
        /// Saves the chart's image to a file
        /// </summary>
        /// <param name="filename">Name of the image file</param>
        /// <param name="imgfmt">ImageFormat of the image file</param>
        internal void SaveImage(string filename, ImageFormat imgfmt)
        {
            SaveImage(filename, imgfmt, Size);
        }

        /// <summary>
        /// Saves the chart's image to a byte array
        /// </summary>
        /// <param name="ByteArray">Reference to the byte array</param>
        /// <param name="imgfmt">ImageFormat of the image</param>
        /// <param name="sz">Size of the image to be saved</param>
        internal void SaveImage(ref byte[] ByteArray, ImageFormat imgfmt, Size sz)
        {
			throwOnUnsupportedImageFormat(imgfmt);
			if (Size.Empty.Equals(sz)) sz = Size;

            baseChartImage bci = new baseChartImage(this, sz);
            _grayCheck(bci);

            bci.SaveImageToByteArray(ref ByteArray, imgfmt, drawfunc());
            Invalidate();
        }

        /// <summary>
        /// Saves the chart's image to a byte array
        /// </summary>
        /// <param name="ByteArray">Reference to the byte array</param>
        /// <param name="imgfmt">ImageFormat of the image</param>
        internal void SaveImage(ref byte[] ByteArray, ImageFormat imgfmt)
        {
            SaveImage(ref ByteArray, imgfmt, Size);
        }

        /// <summary>
        /// Saves the chart's image to the default C1Chart image format.
        /// </summary>
        /// <param name="imgfmt">The ImageFormat indicating the format to use</param>
        internal void SaveImage(ImageFormat imgfmt)
        {
			SaveImage(imgfmt, Size);
        }

        /// <summary>
        /// Sends the control's chart to the printer, using a scaling method and specifying a rectangle of the chart to use.
        /// </summary>
        internal virtual void PrintChart(PrintScaleEnum scaling, Rectangle r, PageSettings ps,
            bool bitmap)
        {
            _grayCheck(m_printHandler);
            m_printHandler.PrintCtrl(scaling, r, ps, bitmap);
        }

        /// <summary>
        /// Sends the control's chart to the printer, using a scaling method and specifying a rectangle of the chart to use.
        /// </summary>
        internal virtual void PrintChart(PrintScaleEnum scaling, Rectangle r, PageSettings ps)
        {
            _grayCheck(m_printHandler);
            m_printHandler.PrintCtrl(scaling, r, ps);
        }

        /// <summary>
        /// Sends the control's chart to the printer, using a scaling method and specifying a rectangle of the chart to use.
        /// </summary>
        internal virtual void PrintChart(PrintScaleEnum scaling, Rectangle r)
        {
            _grayCheck(m_printHandler);
            m_printHandler.PrintCtrl(scaling, r);
        }

        /// <summary>
        /// Sends the control's chart to the printer, using a scaling method.
        /// </summary>
        internal virtual void PrintChart(PrintScaleEnum scaling)
        {
            _grayCheck(m_printHandler);
            m_printHandler.PrintCtrl(scaling);
        }

        /// <summary>
        /// Prints the chart.
        /// </summary>
        public virtual void PrintChart()
        {
            _grayCheck(m_printHandler);
            m_printHandler.PrintCtrl();
        }

        [C1.Util.Localization.C1Description("Gets or sets whether a print dialog is used when printing")]
        [DefaultValue(true)]
        public virtual bool PrintDialogUsage
        {
            get { return m_printHandler.PrintDialogUsage; }
            set { m_printHandler.PrintDialogUsage = value; }
        }

        /// <summary>
        /// Displays the appropriate dialog box and allows user to change printer page setup.
        /// </summary>
        public virtual void PageSetup()
        {
            m_printHandler.PageSetup();
        }

        /// <summary>
        /// Displays the system print dialog.
        /// </summary>
        public virtual void PrintSetup()
        {
            m_printHandler.PrintSetup();
        }

        internal string getAssemblyFileVersionString()
        {
			Assembly thisAssemb = System.Reflection.Assembly.GetExecutingAssembly();
			Type t = typeof(AssemblyFileVersionAttribute);
			AssemblyFileVersionAttribute att = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(thisAssemb, t, false);

            if (att == null) return getAssemblyVersionString();

            return att.Version;
        }

        internal string getAssemblyVersionString()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        internal int getRegionFromCoord(int XCoord, int YCoord)
        {
            // Hit testing goes from the chart area to the legend, then the footer, then the
            // header; the first nonzero code wins. Any point inside the control bounds that
            // matches nothing gets 1. Points outside the bounds get 0.
            int ret = m_chartarea.getRegionCode(XCoord, YCoord);
            if (ret == 0) ret = m_legend.getRegionCode(XCoord, YCoord);
            if (ret == 0) ret = m_footer.getRegionCode(XCoord, YCoord);
            if (ret == 0) ret = m_header.getRegionCode(XCoord, YCoord);
            if (ret == 0 && XCoord >= 0 && XCoord <= base.Width && YCoord >= 0 && YCoord <= base.Height) ret = 1;
            return ret;
        }

        protected internal void drawNagText(Graphics g, string text, Size sz) {
            Font f = null; Brush b = null; Brush s = null;
            try
            {
                f = new System.Drawing.Font("Arial", 10);
                b = new System.Drawing.SolidBrush(Color.FromArgb(128, Color.Black));
                s = new System.Drawing.SolidBrush(Color.FromArgb(128, Color.White));

                System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
                sf.Alignment = System.Drawing.StringAlignment.Center;
                sf.LineAlignment = System.Drawing.StringAlignment.Center;

                System.Drawing.SizeF measured = g.MeasureString(text, f, new System.Drawing.PointF(sz.Width / 2, sz.Height / 2), sf);

                // A half-transparent white box the size of the measured text goes behind the
                // centered text, so the text stays readable over the chart.
                g.FillRectangle(s, (sz.Width - measured.Width) / 2, (sz.Height - measured.Height) / 2, measured.Width, measured.Height);
                g.DrawString(text, f, b, new System.Drawing.PointF(sz.Width / 2, sz.Height / 2), sf);

	        }
            finally
            {
                if (b != null) b.Dispose();
                if (s != null) s.Dispose();
                if (f != null) f.Dispose();
            }
        }

        /// <summary>
        /// Draws the control's state using the specified Graphics object, specifying a rectangular work area.
        /// </summary>
        public virtual void Draw(Graphics g, Rectangle r)
        {
            // The background and its image are drawn without a border. The border is added at the
            // end of this method.
            m_ctrlStyle.DrawNoBorder(g, r, null, m_backImg);

            m_drawLocation = r.Location;

            Rectangle cir = m_ctrlStyle.GetInnermostRect(r);

            // Each visible element is positioned inside cir, drawn, and then shrinks cir, so later
            // elements lay out in the space that remains. Header and footer go first, then a
            // docked legend, then the chart area.
            if (m_header.Visible)
            {
                m_header.SetDrawSize(r.Size);
                m_header.AutoPosition(g, cir);
                m_header.Draw(g, r);
                m_header.ResetDrawSize();
                m_header.AdjustContainingRect(ref cir);
            }

            if (m_footer.Visible)
            {
                m_footer.SetDrawSize(r.Size);
                m_footer.AutoPosition(g, cir);
                m_footer.Draw(g, r);
                m_footer.ResetDrawSize();
                m_footer.AdjustContainingRect(ref cir);
            }

            if (m_legend != null && m_legend.Visible && !m_legend.IsFreePosition())
            {
                m_legend.SetDrawSize(r.Size);
                m_legend.AutoPosition(g, cir);
                m_legend.Draw(g, r);
                m_legend.ResetDrawSize();
                m_legend.AdjustContainingRect(ref cir);
            }

            if (m_chartarea != null && m_chartarea.Visible)
            {
                m_chartarea.SetDrawSize(r.Size);
                m_chartarea.AutoPosition(g, cir);
                m_chartarea.Draw(g, r);
                m_chartarea.ResetDrawSize();
            }

            // A free-positioned legend is drawn after the chart area so it sits on top, and it
            // does not shrink cir.
            if (m_legend != null && m_legend.Visible && m_legend.IsFreePosition())
            {
                m_legend.SetDrawSize(r.Size);
                m_legend.AutoPosition(g, cir);
                m_legend.Draw(g, r);
                m_legend.ResetDrawSize();
            }

            // The border is drawn last so that no element paints over it.
            m_ctrlStyle.DrawBorder(g, r);
        }

        [C1Description("Occurs when the chart has changed.")]
        public event EventHandler ChartChanged;
        internal virtual void OnChartChanged()
        {
            // Notifications are dropped while deeper styles are changing, while a ChartChanged
            // handler is already running, or during BeginInit/EndInit.
            if (changing_dt > 0) return;
            if (changing || m_init) return;
            changing = true;
            if (ChartChanged != null) ChartChanged(this, new EventArgs());
            changing = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to use
        /// anti-aliasing when rendering the chart (only available 
        /// for highest color resolutions)
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
        [C1Description("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool UseAntiAlias
		{
			get { return m_anti_aliasing_graphics && m_anti_aliasing_text; }
			set
			{
				if (UseAntiAlias != value)
				{
					m_anti_aliasing = value;
                    m_anti_aliasing_graphics = value;
                    m_anti_aliasing_text = value;
                    Dirty = true; 
                    Invalidate(); 
				}
			}
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to use
        /// anti-aliasing while rendering chart text (only).
        /// </summary>
        [C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseAntiAliasedText
        {
            get { return m_anti_aliasing_text; }
            set
            {
                if (m_anti_aliasing_text != value)
                {
                    m_anti_aliasing_text = value; Dirty = true; Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to use
        /// anti-aliasing while rendering chart graphics (only).
        /// </summary>
        [C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseAntiAliasedGraphics
        {
            get { return m_anti_aliasing_graphics; }
            set
            {
                if (m_anti_aliasing_graphics != value)
                {
                    m_anti_aliasing_graphics = value; Dirty = true; Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to render the chart in grayscale.
        /// </summary>
        [C1Description("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseGrayscale
        {
            get { return m_useGrayScale; }
            set
            {
                if (m_useGrayScale != value)
                {
                    m_useGrayScale = value; Dirty = true; Invalidate();
                }
            }
        }

        [C1Description("Occurs before rendering the labels.")]
        public event EventHandler LayoutLabels;

        internal bool HasLayoutLabels { get { return this.LayoutLabels != null; } }

        protected virtual void OnLayoutLabels(EventArgs e)
        {
            StartBatchUpdate();
            // The event is invoked without a null check, so callers must first confirm that
            // HasLayoutLabels is true.
            this.LayoutLabels(this, e);
            // The count is decremented directly instead of calling EndBatchUpdate. This rebalances
            // StartBatchUpdate without the Invalidate that EndBatchUpdate would issue. If the
            // handler throws, the count stays raised.
            m_batchUpdateCount--;  // Suppress end-batch invalidation even if labels changed.
        }

        protected override Size DefaultSize
        {
            get { return new Size(200, 150); }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            // Setting AutoSize is ignored, so the chart never sizes itself.
            set
            {
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new AutoSizeMode AutoSizeMode
        {
            get
            {
                return base.AutoSizeMode;
            }
            // Setting AutoSizeMode is ignored.
            set
            {
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(ImageLayout.Center)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                // Image alignments that have no ImageLayout equivalent (Hide, Left, Right, Top,
                // Bottom) are reported as None.
                ImageLayout il = ImageLayout.None;
                if (this.Style != null)
                {
                    switch (this.Style.ImageAlignment)
                    {
                        case AlignImageEnum.Scale: il = ImageLayout.Zoom; break;
                        case AlignImageEnum.Stretch: il = ImageLayout.Stretch; break;
                        case AlignImageEnum.Tile: il = ImageLayout.Tile; break;
                        case AlignImageEnum.Center: il = ImageLayout.Center; break;
                        case AlignImageEnum.Hide: break;
                        case AlignImageEnum.Left: break;
                        case AlignImageEnum.Right: break;
                        case AlignImageEnum.Top: break;
                        case AlignImageEnum.Bottom: break;
                    }
                    return il;
                }
                else
                {
                    return base.BackgroundImageLayout;
                }
            }
            set
            {
                if (this.BackgroundImageLayout != value)
                {
                    StartBatchUpdate();
                    switch (value)
                    {
                        // None maps to Left alignment, so reading the property back gives None
                        // again.
                        case ImageLayout.None: this.Style.ImageAlignment = AlignImageEnum.Left; break;
                        case ImageLayout.Center: this.Style.ImageAlignment = AlignImageEnum.Center; break;
                        case ImageLayout.Tile: this.Style.ImageAlignment = AlignImageEnum.Tile; break;
                        case ImageLayout.Stretch: this.Style.ImageAlignment = AlignImageEnum.Stretch; break;
                        case ImageLayout.Zoom: this.Style.ImageAlignment = AlignImageEnum.Scale; break;
                    }
                    base.BackgroundImageLayout = value;
                    // With a background image, Invalidate is called even when an outer batch is
                    // still open, because the inner EndBatchUpdate(false) only decrements.
                    // Invalidate itself still honours the batch count.
                    if (BackgroundImage != null)
                    {
                        EndBatchUpdate(false);
                        Invalidate();
                    }
                    else
                        EndBatchUpdate(true);

                    OnBackgroundImageLayoutChanged(new EventArgs());
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class baseChartRectAccessibleObject : AccessibleObject
        {
            private baseChartRect _bcrect;
            private baseChart _chart;
            private AccessibleObject _parent;
            public baseChartRectAccessibleObject(string name, baseChartRect bcrect, baseChart chart)
                : this(name, bcrect, chart, null)
            {
            }
            private string _name = "";
            public baseChartRectAccessibleObject(string name, baseChartRect bcrect, baseChart chart, AccessibleObject parent)
				
            {
                _name = name;
                _bcrect = bcrect;
                _chart = chart;
                _parent = parent;
            }

            public override AccessibleRole Role
            {
                get
                {
                    switch (_name)
                    {
                        case "ChartArea":
                        case "PlotArea":
                            return AccessibleRole.Chart;
                        default:
                            return AccessibleRole.StaticText;
                    }
                }
            }

            public override AccessibleObject Parent
            {
                get
                {
                    // The parent falls back from the explicit parent to the chart's accessibility
                    // object, and then to the base.
                    return (_parent != null) ? _parent : (_chart != null) ? _chart.AccessibilityObject : base.Parent;
                }
            }

            public override Rectangle Bounds
            {
                get
                {
                    // Hidden elements report empty bounds. Visible ones are converted from client
                    // to screen coordinates.
                    return (_bcrect != null && _bcrect.Visible && _chart != null) ? _chart.RectangleToScreen(_bcrect._rect) : Rectangle.Empty;
                }
            }

            public override string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public override AccessibleStates State
            {
                get
                {
                    return (_bcrect != null && !_bcrect.Visible) ? base.State | AccessibleStates.Invisible : base.State;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		public class baseChartAccessibleObject : Control.ControlAccessibleObject
		{
			public baseChartAccessibleObject(baseChart chart)
				: base(chart)
			{
			}

			public override AccessibleRole Role
			{
				get { return AccessibleRole.Chart; }
			}

			public override string Name
			{
				get
				{
					string name = base.Name;
					// An empty accessible name falls back to the control's Name.
					if (name == null || name.Length == 0)
						if (Owner != null)
							return Owner.Name;
					return name;
				}
				set { base.Name = value; }
			}
		}
	}
}
