namespace C1.Win.Gauge
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Win.Gauge.Localization;

    /// <summary>
    /// Represents a Gauge control.
    /// </summary>
    /// <remarks>
    ///		<para>The <b>C1Gauge</b> represents a Gauge control that enables you to
    ///		show images of linear and radial gauges.</para>
    /// </remarks>
    [
    LicenseProvider,
    ToolboxBitmap(typeof(C1Gauge), "C1Gauge.png"),
    ToolboxItem(true),
    Designer("C1.Win.Design.C1ControlDesigner"),
    DefaultProperty("Gauges"),
    C1Description("C1Gauge", "Provides linear and radial gauge to display information graphically.")
    ]
    [System.Runtime.InteropServices.ComVisible(true)]

    public class C1Gauge : Control, IGaugeHost, ISupportInitialize
    {
        internal GaugeContainer container { get { return _container; } }
        private GaugeContainer _container;	//GaugeContainer implements all the logic of control, painting excluded
        private object _hotElement;
        private bool _suppressStatus;
        private string _cachedStatusText = string.Empty;

        /// <summary>
		/// Initializes a new instance of the <b>C1Gauge</b> control.
		/// </summary>
		public C1Gauge()
		{
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Gauge), this);

            // Double buffering
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Transparent back color is allowed
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // The control does not receive focus by default
            this.SetStyle(ControlStyles.Selectable, false);

			//Delegate event handlers to GaugeContainer
			_container = new GaugeContainer(this);
            // The container is created in initialization mode, and this line ends it, because a
            // control constructed in code gets no EndInit.
            _container.Initializing = false;
		}

        /// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">Indicates whether protected managed resources should be released.</param>
		protected override void Dispose(bool disposing)
		{
			//Release the GaugeContainer's resources
			if (disposing)
				_container.Dispose();			

			// The container is disposed before the base control, so container cleanup runs while
			// the control is still usable.
			base.Dispose(disposing);
		}

        #region ISupportInitialize implementation

        void ISupportInitialize.BeginInit()
        {
            // While Initializing is true, property changes made during designer-generated setup
            // are batched. EndInit clears the flag and then redraws once.
            _container.Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _container.Initializing = false;
            _container.RedrawImmediately();
        }

        #endregion

        #region IGaugeHost implementation

		Font IGaugeHost.Font { get { return this.Font; } }

		Color IGaugeHost.ForeColor { get { return this.ForeColor; } }

		Color IGaugeHost.BackColor { get { return this.BackColor; } }

		void IGaugeHost.Invalidate()
		{
			//A method called by GaugeContainer - base class invalidation
			base.Invalidate();
		}

        #endregion

		#region Load/Save

        /// <summary>
        /// Loads the settings of the gauge from the file with the specified name.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            Load(doc);
        }

        /// <summary>
        /// Loads the settings of the gauge from the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Load(System.IO.Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            Load(doc);
        }

        /// <summary>
        /// Loads the settings of the gauge from the specified XML document.
        /// </summary>
        /// <param name="doc">The XML document.</param>
        public void Load(XmlDocument doc)
        {
            _container.Load(doc);
        }

        /// <summary>
        /// Saves the settings of the gauge to the file with the specified name 
        /// using default encoding (UTF-8).
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void Save(string fileName)
        {
            Save(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// Saves the settings of the gauge to the file with the specified name and encoding.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="encoding">The encoding to use.</param>
        public void Save(string fileName, Encoding encoding)
        {
            _container.Save(fileName, encoding);
        }

        /// <summary>
        /// Saves the settings of the gauge to specified stream using default encoding (UTF-8).
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Save(Stream stream)
        {
            Save(stream, Encoding.UTF8);
        }

        /// <summary>
        /// Saves the settings of the gauge to the specified stream and encoding.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The encoding to use.</param>
        public void Save(Stream stream, Encoding encoding)
        {
            _container.Save(stream, encoding);
        }

        /// <summary>
        /// Saves the settings of the gauge to the specified text writer.
        /// </summary>
        /// <param name="writer">The text writer.</param>
        public void Save(XmlWriter writer)
        {
            _container.Save(writer);
        }

        /// <summary>
        /// Loads the visual settings of the gauge from the file with the specified name.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void LoadView(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            LoadView(doc);
        }

        /// <summary>
        /// Loads the visual settings of the gauge from the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void LoadView(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            LoadView(doc);
        }

        /// <summary>
        /// Loads the visual settings of the gauge from the specified XML document.
        /// </summary>
        /// <param name="doc">The XML document.</param>
        public void LoadView(XmlDocument doc)
        {
            _container.LoadView(doc);
        }

        /// <summary>
        /// Saves the visual settings of the gauge to the file with the specified name using default encoding (UTF-8).
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void SaveView(string fileName)
        {
            SaveView(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// Saves the visual settings of the gauge to the file with the specified name and encoding.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="encoding">The encoding to use.</param>
        public void SaveView(string fileName, Encoding encoding)
        {
            _container.SaveView(fileName, encoding);
        }

        /// <summary>
        /// Saves the visual settings of the gauge to the specified stream using default encoding (UTF-8).
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void SaveView(Stream stream)
        {
            SaveView(stream, Encoding.UTF8);
        }

        /// <summary>
        /// Saves the visual settings of the gauge to the specified stream and encoding.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encoding">The encoding to use.</param>
        public void SaveView(Stream stream, Encoding encoding)
        {
            _container.SaveView(stream, encoding);
        }

        /// <summary>
        /// Saves the visual settings of the gauge to the specified text writer.
        /// </summary>
        /// <param name="writer">The text writer.</param>
        public void SaveView(XmlWriter writer)
        {
            _container.SaveView(writer);
        }

        #endregion

		#region Designer support

		/// <summary>
		/// Indicates settings of the the brush used to paint hot items.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Category("Design"),
		C1Description("C1Gauge.HotBrush", "Specifies the properties of a brush to paint selection on the hot item."),
		TypeConverter(typeof(GenericExpandableConverter))
		]
		public C1GaugeHotBrush HotBrush { get { return _container.HotBrush; } }

		/// <exclude/>
		protected bool ShouldSerializeHotBrush() { return this._container.ShouldSerializeHotBrush(); }

		/// <summary>
		/// Gets or sets the cached status text.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public string CachedStatusText { get { return _cachedStatusText; } set { _cachedStatusText = value; } }

		/// <summary>
		/// Occurs when the status is suppressed.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public event EventHandler StatusSuppressed;

		/// <summary>
		/// Gets or sets whether the status is suppressed.
		/// </summary>
		/// <remarks>
		///		<para>Setting the property to true clears the hot item and the hot element
		///		and raises the <see cref="StatusSuppressed"/> event.</para>
		/// </remarks>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool SuppressStatus
		{
			get { return this._suppressStatus; }
			set
			{
				// Only true has side effects: it clears the hot item and hot element and raises
				// StatusSuppressed. Setting false just stores the flag.
				this._suppressStatus = value;
				if (value)
				{
					SetHotItem(null);
					this.HotElement = null;
					if (this.StatusSuppressed != null)
						this.StatusSuppressed(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Occurs when the <see cref="HotElement"/> property is changed.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public event EventHandler HotElementChanged;

		/// <summary>
		/// Gets or sets the single graphical element related to the visual content.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public object HotElement
		{
			get { return this._hotElement; }
			set
			{
				// Equality here is by reference, so HotElementChanged is raised only when a
				// different object is assigned.
				if (this._hotElement != value)
				{
					this._hotElement = value;
					if (this.HotElementChanged != null)
						this.HotElementChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Occurs when <see cref="OnLaunchEditor"/> is called.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public event EventHandler LaunchEditor;

        /// <summary>
        /// Raises the <see cref="LaunchEditor"/> event.
        /// </summary>
        [
		EditorBrowsable(EditorBrowsableState.Never)
		]
        public void OnLaunchEditor()
        {
            if (LaunchEditor != null)
                LaunchEditor(this, EventArgs.Empty);
        }

        /// <summary>
        /// Specifies the tag that will be associated with current view state.
        /// </summary>
        /// <remarks>
        /// Use <see cref="ViewTag"/> property to check whether
        /// the particular view state tag was previously saved to <b>XmlDocument</b>
        /// and restored from the <b>XmlDocument</b> or supported by the <see cref="Gauge.C1Gauge"/> control
        /// now. Call <see cref="C1Gauge.SaveView"/> method to save
        /// the current view state to <b>XmlDocument</b> and <see cref="C1Gauge.LoadView"/> method
        /// to restore it.
        /// </remarks>
        [ 
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public long ViewTag
        {
            get { return _container.ViewTag; }
            set { _container.ViewTag = value; }
		}

		#endregion

		#region Layout and appearance management

        /// <summary>
        /// Gets the collection of Gauges.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Appearance"),
        C1Description("C1Gauge.Gauges","The collection of Gauges.")
        ]
        public GaugeCollection Gauges { get { return this._container.Gauges; } }

        /// <exclude/>
        protected bool ShouldSerializeGauges() { return this._container.ShouldSerializeGauges(); }

        /// <summary>
        /// Gets the collection of shapes in the bottom layer (between the background and Gauges).
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Appearance"),
        C1Description("C1Gauge.FaceShapes", "Collection of shapes in the bottom layer (between the background and Gauges).")
        ]
        public ShapeCollection FaceShapes { get { return this._container.FaceShapes; } }

        /// <exclude/>
        protected bool ShouldSerializeFaceShapes() { return this._container.ShouldSerializeFaceShapes(); }

        /// <summary>
        /// Gets the collection of shapes in the top layer (over everything).
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Appearance"),
        C1Description("C1Gauge.CoverShapes", "Collection of shapes in the top layer (over everything).")
        ]
        public ShapeCollection CoverShapes { get { return this._container.CoverShapes; } }

        /// <exclude/>
        protected bool ShouldSerializeCoverShapes() { return this._container.ShouldSerializeCoverShapes(); }

        /// <summary>
        /// Gets or sets the quality of text rendering.
        /// </summary>
        [
        DefaultValue(System.Drawing.Text.TextRenderingHint.AntiAlias),
        C1Category("Appearance"),
        C1Description("C1Gauge.TextRenderingHint", "Specifies the quality of text rendering.")
        ]
        public TextRenderingHint TextRenderingHint { get { return this._container.TextRenderingHint; } set { this._container.TextRenderingHint = value; } }

        /// <summary>
        /// Indicates whether antialiasing is used when drawing Gauge elements.
        /// </summary>
        [
        DefaultValue(true),
        C1Category("Appearance"),
        C1Description("C1Gauge.UseAntiAliasing", "Indicates whether antialiasing is used when drawing Gauge elements.")
        ]
        public bool UseAntiAliasing { get { return this._container.UseAntiAliasing; } set { this._container.UseAntiAliasing = value; } }

		/// <summary>
		/// Indicates whether pixels are offset during rendering.
		/// </summary>
		[
		DefaultValue(false),
		C1Category("Appearance"),
		C1Description("C1Gauge.UsePixelOffset", "Indicates whether pixels are offset during rendering.")
		]
		public bool UsePixelOffset { get { return this._container.UsePixelOffset; } set { this._container.UsePixelOffset = value; } }

        /// <summary>
        /// Indicates whether the cache buffer is used for fixed background elements.
        /// </summary>
        [
        DefaultValue(true),
        C1Category("Behavior"),
        C1Description("C1Gauge.CacheBackground", "Indicates whether the cache buffer is used for fixed background elements.")
        ]
        public bool CacheBackground { get { return this._container.CacheBackground; } set { this._container.CacheBackground = value; } }

        /// <summary>
        /// Indicates whether the cache buffer is used for fixed foreground elements.
        /// </summary>
        [
        DefaultValue(true),
        C1Category("Behavior"),
        C1Description("C1Gauge.CacheForeground", "Indicates whether the cache buffer is used for fixed foreground elements.")
        ]
        public bool CacheForeground { get { return this._container.CacheForeground; } set { this._container.CacheForeground = value; } }

        /// <summary>
        /// Specifies how many times per second the C1Gauge control can be repainted.
        /// </summary>
        /// <remarks>
        ///		<para>The default value is 30.</para>
        /// </remarks>
        [
        DefaultValue(30d),
        C1Category("Behavior"),
        C1Description("C1Gauge.FramesPerSecond", "Specifies how many times per second the C1Gauge control can be repainted.")
        ]
        public double FramesPerSecond { get { return this._container.FramesPerSecond; } set { this._container.FramesPerSecond = value; } }

        /// <summary>
        /// Indicates whether the C1Gauge control can receive focus.
        /// </summary>
        [
        DefaultValue(false),
        C1Category("Behavior"),
        C1Description("C1Gauge.Selectable", "Indicates whether the C1Gauge control can receive focus.")
        ]
        public bool Selectable
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set
            {
                if (GetStyle(ControlStyles.Selectable) != value)
                {
                    // UpdateStyles applies the changed style to the existing window handle. The
                    // check above skips it when the value does not change.
                    SetStyle(ControlStyles.Selectable, value);
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// Indicates whether the transition effect after a call to 'EndUpdate(duration)' is enabled.
        /// </summary>
        [
        DefaultValue(false),
        C1Category("Behavior"),
        C1Description("C1Gauge.SupportsTransitionEffect", "Indicates whether the transition effect after a call to 'EndUpdate(duration)' is enabled.")
        ]
        public bool SupportsTransitionEffect { get { return this._container.SupportsTransitionEffect; } set { this._container.SupportsTransitionEffect = value; } }

        /// <summary>
        /// Specifies the bounds of the Gauge container working area.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Appearance"),
        C1Description("C1Gauge.Viewport", "Specifies the bounds of the Gauge container working area."),
        TypeConverter(typeof(GenericExpandableConverter))
        ]
        public C1GaugeViewport Viewport { get { return _container.Viewport; } }

        /// <exclude/>
        protected bool ShouldSerializeViewport() { return this._container.ShouldSerializeViewport(); }

		/// <summary>
		/// Encapsulates properties of the shadow.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Category("Appearance"),
		C1Description("C1Gauge.Shadow", "Encapsulates properties of the shadow."),
		TypeConverter(typeof(GenericExpandableConverter))
		]
		public C1GaugeShadow Shadow { get { return this._container.Shadow; } }

        /// <exclude/>
        protected bool ShouldSerializeShadow() { return this._container.ShouldSerializeShadow(); }

        /// <summary>
        /// Gets the collection of templates for the <see cref="C1.Win.Gauge.C1GaugeBorder"/> object.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Common"),
        C1Description("C1Gauge.CommonBorders", "Gets the collection of templates for the C1GaugeBorder object.")
        ]
        public CommonBorderCollection CommonBorders { get { return this._container.CommonBorders; } }

        /// <exclude/>
        protected bool ShouldSerializeCommonBorders() { return this._container.ShouldSerializeCommonBorders(); }

        /// <summary>
        /// Gets the collection of templates for the <see cref="C1.Win.Gauge.C1GaugeFilling"/> object.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Common"),
        C1Description("C1Gauge.CommonFillings", "Gets the collection of templates for the C1GaugeFilling object.")
        ]
        public CommonFillingCollection CommonFillings { get { return this._container.CommonFillings; } }

        /// <exclude/>
        protected bool ShouldSerializeCommonFillings() { return this._container.ShouldSerializeCommonFillings(); }

        /// <summary>
        /// Gets the collection of templates for text font and color.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Common"),
        C1Description("C1Gauge.CommonFonts", "Gets the collection of templates for text font and color.")
        ]
        public CommonFontCollection CommonFonts { get { return this._container.CommonFonts; } }

        /// <exclude/>
        protected bool ShouldSerializeCommonFonts() { return this._container.ShouldSerializeCommonFonts(); }

        /// <summary>
        /// Gets the collection of templates for the <see cref="C1.Win.Gauge.C1GaugeGradient"/> object.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Common"),
        C1Description("C1Gauge.CommonGradients", "Gets the collection of templates for the C1GaugeGradient object.")
        ]
        public CommonGradientCollection CommonGradients { get { return this._container.CommonGradients; } }

        /// <exclude/>
        protected bool ShouldSerializeCommonGradients() { return this._container.ShouldSerializeCommonGradients(); }

        /// <summary>
        /// Gets the collection of templates for the <see cref="C1.Win.Gauge.C1GaugeCustomImage"/> object.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Common"),
        C1Description("C1Gauge.CommonImages", "Gets the collection of templates for the C1GaugeCustomImage object.")
        ]
        public CommonImageCollection CommonImages { get { return this._container.CommonImages; } }

        /// <exclude/>
        protected bool ShouldSerializeCommonImages() { return this._container.ShouldSerializeCommonImages(); }

        /// <summary>
        /// Gets the collection of templates for the <see cref="C1.Win.Gauge.C1GaugeShadow"/> object.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Common"),
        C1Description("C1Gauge.CommonShadows", "Gets the collection of templates for the C1GaugeShadow object.")
        ]
        public CommonShadowCollection CommonShadows { get { return this._container.CommonShadows; } }

        /// <exclude/>
        protected bool ShouldSerializeCommonShadows() { return this._container.ShouldSerializeCommonShadows(); }

        /// <summary>
        /// Gets the collection of templates for the <see cref="C1.Win.Gauge.C1GaugeCustomShape"/> object.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Common"),
        C1Description("C1Gauge.CommonShapes", "Gets the collection of templates for the C1GaugeCustomShape object.")
        ]
        public CommonShapeCollection CommonShapes { get { return this._container.CommonShapes; } }

        /// <exclude/>
        protected bool ShouldSerializeCommonShapes() { return this._container.ShouldSerializeCommonShapes(); }

        /// <summary>This property is not relevant for this class.</summary>
        /// <value>This property is not relevant for this class.</value>
        /// <remarks>
        ///		This property is not relevant for this class.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImeMode ImeMode { get { return base.ImeMode; } set { } }

        /// <summary>This property is not relevant for this class.</summary>
        /// <value>This property is not relevant for this class.</value>
        /// <remarks>
        ///		This property is not relevant for this class.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding { get { return base.Padding; } set { } }

        
        /// <summary>This property is not relevant for this class.</summary>
        /// <value>This property is not relevant for this class.</value>
        /// <remarks>
        ///		This property is not relevant for this class.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override RightToLeft RightToLeft { get { return base.RightToLeft; } set { } }

        
        /// <summary>This property is not relevant for this class.</summary>
        /// <value>This property is not relevant for this class.</value>
        /// <remarks>
        ///		This property is not relevant for this class.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false)]
        public override string Text { get { return base.Text; } set { } }

		#endregion

		#region Control events: Draw focus rectangle

		/// <summary>
		/// Occurs when the focus rectangle should be drawn.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1Gauge.DrawFocus", "Occurs when the focus rectangle should be drawn.")]
		public event DrawFocusEventHandler DrawFocus;

		/// <summary>
		/// Raises the <see cref="DrawFocus"/> event.
		/// </summary>
		/// <param name="e"><see cref="DrawFocusEventArgs"/> that contains the information related to the event.</param>
		protected virtual void OnDrawFocus(DrawFocusEventArgs e)
		{
			if (DrawFocus != null)
				DrawFocus(this, e);
		}

		#endregion

        #region Control events: item events

        /// <summary>
        /// Occurs when a Gauge item is clicked.
        /// </summary>
        [C1Category("Item"), C1Description("C1Gauge.ItemClick", "Occurs when a Gauge item is clicked.")]
        public event ItemEventHandler ItemClick;

        /// <summary>
        /// Raises the <see cref="ItemClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemEventArgs"/> that contains the event data.</param>
        protected virtual void OnItemClick(ItemEventArgs e)
        {
            if (ItemClick != null)
                ItemClick(this, e);
        }

        internal void RaiseItemClick(object item)
        {
            OnItemClick(new ItemEventArgs(item));
        }

        /// <summary>
        /// Occurs when a Gauge item is double-clicked.
        /// </summary>
        [C1Category("Item"), C1Description("C1Gauge.ItemDoubleClick", "Occurs when a Gauge item is double-clicked.")]
        public event ItemEventHandler ItemDoubleClick;

        /// <summary>
        /// Raises the <see cref="ItemDoubleClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemEventArgs"/> that contains the event data.</param>
        protected virtual void OnItemDoubleClick(ItemEventArgs e)
        {
            if (ItemDoubleClick != null)
                ItemDoubleClick(this, e);
        }

        internal void RaiseItemDoubleClick(object item)
        {
            OnItemDoubleClick(new ItemEventArgs(item));
        }

        /// <summary>
        /// Occurs when the mouse pointer enters a Gauge item.
        /// </summary>
        [C1Category("Item"), C1Description("C1Gauge.ItemMouseEnter", "Occurs when the mouse pointer enters a Gauge item.")]
        public event ItemEventHandler ItemMouseEnter;

        /// <summary>
        /// Raises the <see cref="ItemMouseEnter"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemEventArgs"/> that contains the event data.</param>
        protected virtual void OnItemMouseEnter(ItemEventArgs e)
        {
            if (ItemMouseEnter != null)
                ItemMouseEnter(this, e);
        }

        internal void RaiseItemMouseEnter(object item)
        {
            OnItemMouseEnter(new ItemEventArgs(item));
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves a Gauge item.
        /// </summary>
        [C1Category("Item"), C1Description("C1Gauge.ItemMouseLeave", "Occurs when the mouse pointer leaves a Gauge item.")]
        public event ItemEventHandler ItemMouseLeave;

        /// <summary>
        /// Raises the <see cref="ItemMouseLeave"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemEventArgs"/> that contains the event data.</param>
        protected virtual void OnItemMouseLeave(ItemEventArgs e)
        {
            if (ItemMouseLeave != null)
                ItemMouseLeave(this, e);
        }

        internal void RaiseItemMouseLeave(object item)
        {
            OnItemMouseLeave(new ItemEventArgs(item));
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over a Gauge item.
        /// </summary>
        [C1Category("Item"), C1Description("C1Gauge.ItemMouseMove", "Occurs when the mouse pointer is moved over a Gauge item.")]
        public event ItemMouseEventHandler ItemMouseMove;

        /// <summary>
        /// Raises the <see cref="ItemMouseMove"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemMouseEventArgs"/> that contains the event data.</param>
        protected virtual void OnItemMouseMove(ItemMouseEventArgs e)
        {
            if (ItemMouseMove != null)
                ItemMouseMove(this, e);
        }

        internal void RaiseItemMouseMove(object item, MouseEventArgs e)
        {
            OnItemMouseMove(new ItemMouseEventArgs(item, e));
        }

        /// <summary>
        /// Occurs when the mouse pointer is over a Gauge item and a mouse button is pressed.
        /// </summary>
        [C1Category("Item"), C1Description("C1Gauge.ItemMouseDown", "Occurs when the mouse pointer is over a Gauge item and a mouse button is pressed.")]
        public event ItemMouseEventHandler ItemMouseDown;

        /// <summary>
        /// Raises the <see cref="ItemMouseDown"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemMouseEventArgs"/> that contains the event data.</param>
        protected virtual void OnItemMouseDown(ItemMouseEventArgs e)
        {
            if (ItemMouseDown != null)
                ItemMouseDown(this, e);
        }

        internal void RaiseItemMouseDown(object item, MouseEventArgs e)
        {
            OnItemMouseDown(new ItemMouseEventArgs(item, e));
        }

        /// <summary>
        /// Occurs when the mouse pointer is over a Gauge item and a mouse button is released.
        /// </summary>
        [C1Category("Item"), C1Description("C1Gauge.ItemMouseUp", "Occurs when the mouse pointer is over a Gauge item and a mouse button is released.")]
        public event ItemMouseEventHandler ItemMouseUp;

        /// <summary>
        /// Raises the <see cref="ItemMouseUp"/> event.
        /// </summary>
        /// <param name="e">An <see cref="ItemMouseEventArgs"/> that contains the event data.</param>
        protected virtual void OnItemMouseUp(ItemMouseEventArgs e)
        {
            if (ItemMouseUp != null)
                ItemMouseUp(this, e);
        }

        internal void RaiseItemMouseUp(object item, MouseEventArgs e)
        {
            OnItemMouseUp(new ItemMouseEventArgs(item, e));
        }

		/// <summary>
		/// Occurs when the state of a Gauge item is changed.
		/// </summary>
		[C1Category("Item"), C1Description("C1Gauge.ItemStateChanged", "Occurs when the state of a Gauge item is changed.")]
		public event ItemEventHandler ItemStateChanged;

		/// <summary>
		/// Raises the <see cref="ItemStateChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ItemEventArgs"/> that contains the event data.</param>
		protected virtual void OnItemStateChanged(ItemEventArgs e)
		{
			if (ItemStateChanged != null)
                ItemStateChanged(this, e);
		}

        internal void RaiseItemStateChanged(object item)
        {
            OnItemStateChanged(new ItemEventArgs(item));
        }

		#endregion

		#region Unsupported control events

		/// <summary>This event is not relevant for this class.</summary>
		/// <remarks>
		///		This event is not relevant for this class.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler ImeModeChanged { add { } remove { } }

		/// <summary>This event is not relevant for this class.</summary>
		/// <remarks>
		///		This event is not relevant for this class.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler PaddingChanged { add { } remove { } }

		/// <summary>This event is not relevant for this class.</summary>
		/// <remarks>
		///		This event is not relevant for this class.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler RightToLeftChanged { add { } remove { } }

		/// <summary>This event is not relevant for this class.</summary>
		/// <remarks>
		///		This event is not relevant for this class.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler TextChanged { add { } remove { } }

		#endregion

		#region Miscelaneous public methods

		/// <summary>
		/// Shows the information about the component and the license used for evaluation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Prevents the component from redrawing until <see cref="C1Gauge.EndUpdate"/> is called.
        /// </summary>
        /// <remarks>
        ///		The method is intended to prevent multiple redrawing caused
        ///		by updating properties and adding new items.
        /// </remarks>
        public void BeginUpdate()
        {
            this._container.BeginUpdate();
        }

        /// <summary>
        /// Resumes repainting after a call to <see cref="C1Gauge.BeginUpdate"/>.
        /// </summary>
        public void EndUpdate()
        {
            this._container.EndUpdate();
        }

        /// <summary>
        /// Resumes repainting after a call to <see cref="C1Gauge.BeginUpdate"/> with active animation.
        /// </summary>
        /// <param name="duration">Duration of the animation in seconds.</param>
        public void EndUpdate(double duration)
        {
            this._container.EndUpdate(duration);
        }

        /// <summary>
        /// Clears the old content and forces <see cref="C1Gauge"/> control to redraw.
        /// </summary>
        public void InvalidateCache()
        {
            this._container.RedrawImmediately();
        }

        /// <summary>
        /// Returns the image of the Gauge.
        /// </summary>
        /// <returns>An <b>Image</b> created using the size of the Gauge and default pixel format.</returns>
        public Image GetImage()
        {
            return GetImage(Width, Height, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Returns the image of the Gauge with the specified dimensions.
        /// </summary>
        /// <param name="width">The width of the image, in pixels.</param>
        /// <param name="height">The height of the image, in pixels.</param>
        /// <returns>An <b>Image</b> created using the specified dimensions and default pixel format.</returns>
        public Image GetImage(int width, int height)
        {
            return GetImage(width, height, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Returns the Gauge image with the specified dimensions and pixel format.
        /// </summary>
        /// <param name="width">The width of the image, in pixels.</param>
        /// <param name="height">The height of the image, in pixels.</param>
        /// <param name="format">A PixelFormat enumeration that specifies the format for the new image.</param>
        /// <returns>An <b>Image</b> created using the specified dimensions and pixel format.</returns>
        public Image GetImage(int width, int height, PixelFormat format)
        {
            // Create image
            Bitmap bmp = new Bitmap(width, height, format);
            // GetImage renders with true for the caching argument, unlike screen paints outside
            // the designer. The returned bitmap belongs to the caller, who must dispose it.
            Graphics g = Graphics.FromImage(bmp);

            // Render the image
            this._container.Render(g, width, height, true, this.BackgroundImage, (C1GaugeImageLayout)this.BackgroundImageLayout);

            // Clean up temporary GDI+ resource
            g.Dispose();

            // Return the image
            return bmp;
        }

        /// <summary>
        /// Clears all data and repaints the item.
        /// </summary>
        public void Reset()
        {
            this._container.Reset();
        }

        /// <summary>
        /// Retrieves the item at the specified coordinates.
        /// </summary>
        /// <param name="x">The x-coordinate of the item, in client coordinates.</param>
        /// <param name="y">The y-coordinate of the item, in client coordinates.</param>
        /// <returns>A <see cref="GaugeItem"/> if the specified coordinates represent an item in the Gauge;
        /// otherwise, <see langword="null"/>.</returns>
        public object GetItemAt(int x, int y)
        {
			// A Graphics object is created for each hit test. This runs on every mouse move and
			// after every paint.
			IGaugeHitTestableItem item = null; 
			using (Graphics g = this.CreateGraphics()) 
			{ 
				item = this._container.HotSpotList.HitTest(x, y, g); 
			} 
			return item; 
        }

		/// <summary>
		/// Sets the item highlighted for selection.
		/// </summary>
		/// <param name="gaugeItem">The item that should be hot.</param>
		/// <remarks>
		///		<para>The current "hot" item might be dropped to null.</para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetHotItem(object gaugeItem)
		{
			// Anything that is not an IGaugeHitTestableItem, including null, clears the hot item.
			this._container.HotItem = gaugeItem as IGaugeHitTestableItem;
		}

        #endregion

        #region Public overrides

		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		/// <value>
		///		This property is always 200, 200.
		/// </value>
		/// <remarks>
		///		This property returns the default size of the control.
		/// </remarks>
		protected override Size DefaultSize { get { return new Size(200, 200); } }

        /// <summary>
        /// Raises the <see cref="Control.BindingContextChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);

            // The binding context is passed on only after initialization ends and while the
            // control is alive. A null context is never passed on.
            if (!this._container.Initializing && !this.IsDisposed)
            {
                BindingContext bc = this.BindingContext;
                if (bc != null)
                {
                    this._container.BindingContext = bc;
                }
            }
        }

		#endregion
		
		#region Paint

        /// <summary>
        /// Repaints the Gauge.
        /// </summary>
        /// <param name="pe">A <see cref="PaintEventArgs"/> that contains the event data.</param>
        /// <remarks>
        ///		<para>In design mode and while no transition is in progress the buffered image is drawn;
        ///		if the transition effect is not supported, the image is rendered directly;
        ///		during a transition the intermediate image is drawn.</para>
        /// </remarks>
        protected override void OnPaint(PaintEventArgs pe)
        {
			// CheckWaiting is called before the UpdatingSuppressed test, so any pending state in
			// the container is settled before deciding whether to draw at all.
			GaugeContainer container = this._container;
			container.CheckWaiting();

            // Draw the Gauge only if updating is not suppressed
            if (!container.UpdatingSuppressed)
            {
				Graphics g = pe.Graphics;

				// Remember the clipping region set by calls to BeginPaint and CreateGraphics
				Region oldClip = g.Clip;

				// Clip all drawing to the control's client area
				Region clientClip = new Region(this.ClientRectangle);
				g.Clip = clientClip;

				try
				{
					bool drawDTB = false;
					// Choice of paint path. The designer always uses the buffer and passes true as
					// the caching argument. Without transition support, the gauge is rendered
					// straight to the screen. With transition support, the buffer is used at rest
					// and the blend is used during a fade.
					if (this.DesignMode)
					{
						this.DrawBufferedImage(g, true);
						drawDTB = true;
					}
					else if (!container.SupportsTransitionEffect)
					{
						this.DrawPlainImage(g);
					}
					else if (!container.TransitionInProgress)
					{
						this.DrawBufferedImage(g, false);
					}
					else
					{
						this.DrawTransitional(g);
					}

					// The base paint runs after the gauge image and before the hot item and focus
					// cues, so Paint event handlers draw over the gauge but under those overlays.
					base.OnPaint(pe);

					//Paint hot item and draw focus rectangle
					if (container.HotItem != null)
						container.PaintHotItem(g);

					// The dashed design-time border takes the place of the focus rectangle in the
					// designer. The two are never drawn together.
					if (drawDTB)
						this.DrawDesignTimeBorder(g);
					else if (this.Selectable && this.Focused && this.ShowFocusCues)
						this.DrawFocusRect(g);
				}
				finally
				{
					// Reset clipping region to its original value
					g.Clip = oldClip;
					clientClip.Dispose();
					oldClip.Dispose();
				}
            }

			// The hover state is checked again after every paint, because a repaint can move items
			// under a cursor that has not moved, and MouseMove would not report that.
			if (!this.IsDisposed)
			{
				CheckMouseEnterLeave();
				container.CheckStateList();
				container.CheckEnabled();
			}
        }

        /// <summary>
        /// Paints the background of the Gauge.
        /// </summary>
        /// <param name="pevent">A <see cref="PaintEventArgs"/> that contains the event data.</param>
        /// <remarks>
        ///		<para>If the alpha value of BackColor is less than 255, then the method calls
        ///		base.OnPaintBackground() and the background image of the control
        ///		is painted by framework.</para>
        ///		<para>In other case the background is painted with the Gauge image.</para>
        /// </remarks>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
			// When BackColor is opaque, the standard background is skipped because the gauge image
			// covers it. Painting it too would only cause flicker.
			if (!this._container.UpdatingSuppressed && this.ShouldPaintStandardBackground())
            {
				base.OnPaintBackground(pevent);
			}
        }

        /// <summary>
        /// Raises the <see cref="Control.BackgroundImageChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);

            // The background image is part of the gauge image only when BackColor is opaque, so
            // only then must the gauge be rendered again.
            if (!this.ShouldPaintStandardBackground())
			{
				this._container.Redraw(true);
			}
        }

		/// <summary>
		/// Raises the <see cref="Control.BackgroundImageLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
            base.OnBackgroundImageLayoutChanged(e);

			// A layout change makes a visible difference only when there is an image to lay out.
			if (!this.ShouldPaintStandardBackground() && this.BackgroundImage != null)
            {
				this._container.Redraw(true);
			}
		}

        /// <summary>
        /// Raises the <see cref="Control.Move"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            // Moving or resizing the control drops the cached status text.
            this.CachedStatusText = string.Empty;
        }
        
        /// <summary>
        /// Raises the <see cref="Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            this.CachedStatusText = string.Empty;

			// A resize invalidates cached images sized to the old bounds, so the control redraws
			// at once instead of waiting.
			this._container.RedrawImmediately();
        }

        /// <summary>
        /// Raises the <see cref="Control.FontChanged"/> event. 
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            this._container.Redraw(true);
        }
        
        /// <summary>
        /// Raises the <see cref="Control.ForeColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            this._container.Redraw(true);
        }
        
        /// <summary>
        /// Raises the <see cref="Control.BackColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            this._container.Redraw(true);
        }

        /// <summary>
        /// Raises the <see cref="Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

			if (!this.IsDisposed)
			{
				GaugeContainer container = this._container;
				// Enabling only sets the flag. Disabling also clears hover, press and drag state,
				// so no drag or pressed item survives while input is blocked.
				if (this.Enabled)
				{
					container.ControlEnabled = true;
				}
				else
				{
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
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (!this.IsDisposed)
			{
				// Becoming visible turns the container's enabled flag back on, but only if the
				// control is enabled. Hiding leaves the flag unchanged.
				if (this.Enabled)
				{
					this._container.ControlEnabled = true;
				}
			}
		}

		#endregion

		#region Public mouse event handlers

		/// <summary>
		/// Raises the <see cref="Control.Click"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				GaugeContainer container = this._container;

				IGaugeHitTestableItem hoveredItem = container.HoveredItem;
				if (hoveredItem != null)
				{
					IFaceCoverOwner owner = hoveredItem.GetOwner();
					if (owner != null)
					{
						owner.RaiseItemClick(hoveredItem);
					}
				}

				GaugeCollection col = container.Gauges;
				// The loop walks backwards, so where gauge bounds overlap, the later gauge in the
				// collection gets the click. Only one gauge receives it, and hidden or disabled
				// gauges are skipped.
				for (int i = col.Count - 1; i >= 0; i--)
				{
					C1GaugeBase g = col[i];
					if (g.Visible && g.Enabled)
					{
						if (g.Bounds.Contains(e.X, e.Y))
						{
							g.RaiseMouseClick(e);
							break;
						}
					}
				}
			}

			base.OnMouseClick(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.DoubleClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				GaugeContainer container = this._container;

				IGaugeHitTestableItem hoveredItem = container.HoveredItem;
				if (hoveredItem != null)
				{
					IFaceCoverOwner owner = hoveredItem.GetOwner();
					if (owner != null)
					{
						owner.RaiseItemDoubleClick(hoveredItem);
					}
				}

				GaugeCollection col = container.Gauges;
				// Same back-to-front rule as OnMouseClick: the first visible, enabled gauge whose
				// bounds contain the point gets the double-click.
				for (int i = col.Count - 1; i >= 0; i--)
				{
					C1GaugeBase g = col[i];
					if (g.Visible && g.Enabled)
					{
						if (g.Bounds.Contains(e.X, e.Y))
						{
							g.RaiseMouseDoubleClick(e);
							break;
						}
					}
				}
			}

			base.OnMouseDoubleClick(e);
		}

        /// <summary>
		/// Raises the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (!this.IsDisposed)
			{
				GaugeContainer container = this._container;

				IGaugeHitTestableItem hoveredItem = container.HoveredItem;
				if (hoveredItem != null)
				{
					// The hovered item is cleared before the leave event is raised, so handlers
					// already see no hovered item.
					container.HoveredItem = null;

					IFaceCoverOwner owner = hoveredItem.GetOwner();
					if (owner != null)
					{
						owner.RaiseItemMouseLeave(hoveredItem);
						container.AppendToStateList(owner, hoveredItem, false);
					}
				}
			}

			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				GaugeContainer container = this._container;

				//Process dragging
				if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
				{
					//Obtain the pressed pointer and its gauge
					C1GaugePointer pointer = container.PressedItem as C1GaugePointer;

					C1GaugeBase owner = pointer != null ? pointer.Owner : null;

					// Dragging starts only after the cursor moves SystemInformation.DragSize from
					// the press point on either axis. With a 4 x 4 drag size, a move of 4 pixels
					// in X alone is enough. This keeps a plain click from becoming a drag.
					if (container.CheckDragging)
					{
						Size ds = SystemInformation.DragSize;
						if (Math.Abs(container.DragPosX - e.X) >= ds.Width || Math.Abs(container.DragPosY - e.Y) >= ds.Height)
						{
							//It's dragging now
							container.CheckDragging = false;

							// The drag threshold check is cleared even when the pressed item has
							// no owning gauge. Such a press can never start a drag.
							if (owner != null)
							{
								container.DraggingMode = true;
								owner.RaisePointerDragBegin(pointer, e, pointer.Value);
							}
						}
					}

					if (container.DraggingMode)
					{
						if (owner != null)
						{
							// The value reported during the drag comes from the cursor position,
							// not from the pointer's current Value.
							owner.RaisePointerDragMove(pointer, e, pointer.GetValueAt(e.X, e.Y, true));
						}
					}
				}

				// With no button down, a pressed item left over from a release outside the control
				// is dropped here.
				if (e.Button == MouseButtons.None)
				{
					if (container.PressedItem != null)
					{
						container.PressedItem = null;
					}
				}

				IGaugeHitTestableItem hoveredItem = (IGaugeHitTestableItem)this.GetItemAt(e.X, e.Y);
				IGaugeHitTestableItem pressedItem  = container.PressedItem;
				// While one item is pressed, hovering over a different item does not count as
				// hovering, so enter, leave and move events stay on the pressed item.
				if (hoveredItem != null && pressedItem != null && hoveredItem != pressedItem)
				{
					//Another item is pressed, so no item is hovered
					hoveredItem = null;
				}

				IGaugeHitTestableItem oldHoveredItem = container.HoveredItem;
				// Moving within the same item raises only ItemMouseMove. A change of item raises
				// leave on the old item before enter on the new one.
				if (hoveredItem == oldHoveredItem)
				{
					if (hoveredItem != null)
					{
						IFaceCoverOwner owner = hoveredItem.GetOwner();
						if (owner != null)
						{
							owner.RaiseItemMouseMove(hoveredItem, e);
						}
					}
				}
				else
				{
					container.HoveredItem = hoveredItem;

					if (oldHoveredItem != null)
					{
						IFaceCoverOwner oldOwner = oldHoveredItem.GetOwner();
						if (oldOwner != null)
						{
							oldOwner.RaiseItemMouseLeave(oldHoveredItem);
							container.AppendToStateList(oldOwner, oldHoveredItem, false);
						}
					}

					if (hoveredItem != null)
					{
						IFaceCoverOwner owner = hoveredItem.GetOwner();
						if (owner != null)
						{
							owner.RaiseItemMouseEnter(hoveredItem);
							container.AppendToStateList(owner, hoveredItem, false);
						}
					}
				}
			}
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				bool isPressing = false;
                bool isLeft = (e.Button == MouseButtons.Left);
				GaugeContainer container = this._container;

				// The hovered item becomes pressed only when nothing is already pressed.
				// isPressing marks a new press, and only a new press can start a drag check.
				IGaugeHitTestableItem item = container.PressedItem;
				if (item == null)
				{
					item = container.HoveredItem;
					if (item != null)
					{
						container.PressedItem = item;
						isPressing = true;
					}
				}

				if (isLeft && this.Selectable)
				{
                    if (!Focused)
                    {
                        // The single & means Focus() is always attempted. If focus fails and this
                        // click just pressed an item, the press is undone and no item events are
                        // raised.
                        if (!Focus() & isPressing)
                        {
                            container.PressedItem = null;
                            base.OnMouseDown(e);
                            return;
                        }
                    }
                }
                
				if (item != null)
				{
					IFaceCoverOwner owner = item.GetOwner();
					if (owner != null)
					{
						if (isLeft)
						{
							container.LeftButtonPressed = true;

							//Check if we should start pointer dragging
							if (isPressing && item is C1GaugePointer)
							{
								container.CheckDragging = true;
								container.ValueBeforeDragging = ((C1GaugePointer)item).Value;
								container.DragPosX = e.X;
								container.DragPosY = e.Y;
							}
						}

						owner.RaiseItemMouseDown(item, e);

						if (isLeft) container.AppendToStateList(owner, item, false);
					}
				}
			}

			base.OnMouseDown(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e) 
		{
			GaugeContainer container = this._container;

			if (!this.IsDisposed)
			{
				IGaugeHitTestableItem pressedItem = container.PressedItem;
				if (pressedItem != null)
				{
					// Control.MouseButtons holds the live button state, not the released button.
					// So the pressed item is kept while another button is still held.
					if (Control.MouseButtons == MouseButtons.None)
					{
						container.PressedItem = null;
					}

					IFaceCoverOwner owner = pressedItem.GetOwner();

					if (e.Button == MouseButtons.Left)
					{
						container.LeftButtonPressed = false;

						// If the threshold was never crossed, this was a click. Only the check
						// flag is cleared, and no drag-end event is raised.
						if (container.CheckDragging)
						{
							//Clear pointer dragging check flag
							container.CheckDragging = false;
						}
						else if (container.DraggingMode)
						{
							//Clear dragging flag
							container.DraggingMode = false;

							C1GaugePointer pointer = pressedItem as C1GaugePointer;
							C1GaugeBase visual = owner as C1GaugeBase;
							if (pointer != null && visual != null)
							{
								visual.RaisePointerDragEnd(pointer, e, pointer.Value);
							}
						}
					}

					if (owner != null)
					{
						owner.RaiseItemMouseUp(pressedItem, e);

						if (e.Button == MouseButtons.Left) container.AppendToStateList(owner, pressedItem, false);
					}
				}
			}

			base.OnMouseUp(e);
        }

        #endregion

		#region Keyboard handling

		/// <summary>
		/// Determines whether the specified key is a regular input key or a special key.
		/// </summary>
		/// <param name="keyData">One of the <see cref="Keys"/> values.</param>
		/// <returns>True if the specified key is a regular input key; otherwise, false.</returns>
		protected override bool IsInputKey(Keys keyData)
		{
			GaugeContainer container = this._container;
			// Reporting Escape as an input key during a drag makes it reach OnKeyDown instead of
			// being taken by the form. At other times the base rules apply.
			if (!this.IsDisposed && container.DraggingMode && keyData == Keys.Escape)
			{
				return true;
			}
			else
			{
				return base.IsInputKey(keyData);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.KeyDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			GaugeContainer container = this._container;
			if (!this.IsDisposed && container.DraggingMode && e.KeyData == Keys.Escape)
			{
				//Clear dragging flag
				container.DraggingMode = false;

				C1GaugePointer pointer = container.PressedItem as C1GaugePointer;
				C1GaugeBase geo = pointer != null ? pointer.Owner : null;
				if (geo != null)
				{
					Point pt = this.PointToClient(Cursor.Position);
					// No mouse event drives the cancel, so one is built from the current cursor
					// position and button state, with one click and zero wheel delta.
					MouseEventArgs me = new MouseEventArgs(
						Control.MouseButtons,
						1,
						pt.X,
						pt.Y,
						0
						);
					// Cancel is raised before End, and it carries the value saved at drag start.
					// End reports pointer.Value as it stands after the cancel handlers run.
					geo.RaisePointerDragCancel(pointer,
						me, container.ValueBeforeDragging);
					geo.RaisePointerDragEnd(pointer, me, pointer.Value);
				}

				e.Handled = true;
			}

			base.OnKeyDown(e);
		}

		#endregion

		#region Focus event handlers

		/// <summary>
		/// Raises the <see cref="Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			if (!this.IsDisposed)
			{
				// The control is repainted on focus changes so the focus rectangle appears or
				// disappears.
				this.Invalidate();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			if (!this.IsDisposed)
			{
				this.Invalidate();
			}
		}

		#endregion

        #region Rendering support

		/// <summary>
		/// A BackColor alpha below 255 means the framework paints the background, and the gauge is
		/// rendered transparently over it. Otherwise the gauge render paints the background and the
		/// background image itself.
		/// </summary>
		private bool ShouldPaintStandardBackground()
		{
			return this.BackColor.A < 255;
		}

        /// <summary>
        /// Renders directly without the buffer. It takes the same background rule as the buffered
        /// path.
        /// </summary>
        private void DrawPlainImage(Graphics g)
        {
			if (!this.ShouldPaintStandardBackground())
			{
				this._container.Render(g, this.Width, this.Height, false, this.BackgroundImage, (C1GaugeImageLayout)this.BackgroundImageLayout);
			}
			else
			{
				this._container.Render(g, this.Width, this.Height, false);
			}
        }

        /// <summary>
        /// Paints from the cached bitmap in container.LastImage, rendering it again only when the
        /// container marks the cache invalid. The bitmap is recreated only on a size change, and
        /// the bitmap stored in the container is reused across paints.
        /// </summary>
        private void DrawBufferedImage(Graphics g, bool suppressCaching)
        {
            GaugeContainer container = this._container;

            Bitmap bmp = container.LastImage;

            // Check the buffer
            if (!container.CacheIsValid)
            {
                int width = this.Width, height = this.Height;

                // Recreate buffer image only if the size was changed
                if (bmp != null)
                {
                    // A bitmap of the wrong size cannot be reused, because the render and
                    // DrawImage assume it matches the control's Width and Height.
                    if (bmp.Width != width || bmp.Height != height)
                    {
                        bmp.Dispose();
                        bmp = null;
                    }
                }

                // Create buffer image if it is not exist or invalid
				bool stale = true;
                if (bmp == null)
                {
                    // The premultiplied format is what CopyPixelsToImage and CopyImageToPixels
                    // assume when they convert pixels during a transition.
                    bmp = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                    container.LastImage = bmp;
					stale = false;
                }

                // Create buffer image
                container.CacheIsValid = true;
                Graphics bmpGr = Graphics.FromImage(bmp);

                if (!this.ShouldPaintStandardBackground())
                {
                    // Opaque BackColor, prepare fully opaque image
                    container.Render(bmpGr, width, height, suppressCaching, this.BackgroundImage, (C1GaugeImageLayout)this.BackgroundImageLayout);
                    // LastImageOpaque records which form the buffer holds. DrawTransitional uses
                    // it to decide whether the captured pixels need alpha conversion.
                    container.LastImageOpaque = true;
                }
                else
                {
					if (stale)
					{
						bmpGr.Clear(Color.Transparent);
					}
                    container.Render(bmpGr, width, height, suppressCaching);
                    container.LastImageOpaque = false;
                }

                bmpGr.Dispose();
            }

            // Render cached image
            g.DrawImage(bmp, 0, 0);
        }

		/// <summary>
		/// Draws one frame of the fade between the old buffered image and the new one. On the first
		/// frame that finds no target pixels, the current buffer is captured as the "from" pixels,
		/// and the new state is rendered into the same bitmap and captured as the "to" pixels.
		/// Every frame then blends the two by elapsed time.
		/// </summary>
		private void DrawTransitional(Graphics g)
		{
			GaugeContainer container = this._container;
			int width = this.Width, height = this.Height;

			Bitmap b = container.LastImage;
			bool opaqueAfter = container.NextImageOpaque;
			int[] p1 = container.PixelsFrom;
			int[] p2 = container.PixelsTo;

			// k is the elapsed fraction of the transition: the time since StartTick divided by
			// Duration, both in DateTime ticks. A k of 1 or more means the fade is over.
			double k = (Convert.ToDouble(DateTime.UtcNow.Ticks) - container.StartTick) / container.Duration;

			// Because && binds tighter than ||, this reads: no buffer, a size change, or a
			// transition that is already over before any target was rendered. In all these cases
			// there is nothing to blend from, so the transition is dropped and a normal buffered
			// paint is done.
			if (b == null || b.Width != width || b.Height != height || k >= 1.0d && p2 == null)
			{
				//Fall back to the buffered image
				container.ClearTransition();
				this.DrawBufferedImage(g, false);
				return;
			}

			// The final frame writes the exact target pixels instead of a blend, so the buffer
			// ends equal to the new state. It also marks the cache valid, so later paints reuse it
			// without rendering again.
			if (k >= 1.0d)
			{
				//Transition is finished, show the final image
				CopyPixelsToImage(p2, b, width, height, opaqueAfter);
				container.LastImageOpaque = opaqueAfter;
				container.ClearTransition();
				container.CacheIsValid = true;
				g.DrawImage(b, 0, 0);
			}
			else
			{
				// The "to" image is rendered into the same bitmap that held the "from" image. So
				// the "from" pixels must be copied out first, or they would be overwritten.
				if (p2 == null)
				{
					//Second stage: buffer the basic picture and render the new picture
					p1 = CopyImageToPixels(b, width, height, container.LastImageOpaque);
					container.PixelsFrom = p1;

					//Render the new image
					Graphics bg = Graphics.FromImage(b);
					// This follows the same rule as DrawBufferedImage. An opaque BackColor renders
					// with the background image into a fully opaque image. A translucent BackColor
					// clears to transparent first, so the framework-painted background shows
					// through.
					if (!this.ShouldPaintStandardBackground())
					{
						container.Render(bg, width, height, false, this.BackgroundImage, (C1GaugeImageLayout)this.BackgroundImageLayout);
						opaqueAfter = true;
					}
					else
					{
						bg.Clear(Color.Transparent);
						container.Render(bg, width, height, false);
						opaqueAfter = false;
					}
					bg.Dispose();

					container.NextImageOpaque = opaqueAfter;

					//p2 = pixels of the new image
					p2 = CopyImageToPixels(b, width, height, opaqueAfter);
					container.PixelsTo = p2;
				}

				//Combine images, draw
				CombinePixels(p1, p2, b, k, width, height, container.LastImageOpaque && opaqueAfter);
				g.DrawImage(b, 0, 0);
			}
		}


		/// <summary>
		/// Writes a straight-alpha pixel array back into the bitmap. When the image is not opaque,
		/// each pixel is first converted to premultiplied form. The array must hold at least w * h
		/// entries, and the bitmap must use a 32-bit-per-pixel format with no row padding, because
		/// the copy is a single block of w * h ints.
		/// </summary>
		private static void CopyPixelsToImage(int[] pixels, Bitmap bitmap, int w, int h, bool opaque)
		{
			int len = w * h;
			if (!opaque)
			{
				for (int i = 0; i < len; i ++)
				{
					uint pixel = (uint)pixels[i];
					// Premultiplies one straight-alpha pixel for the bitmap. Alpha is stored as 1
					// to 256 so that a shift right by 8 divides by 256, and full alpha 255 keeps
					// each channel unchanged. For example, alpha 127 gives a = 128, and red 200
					// becomes 200 * 128 / 256 = 100.
					uint a = (pixel >> 24) + 1; // contains 1 - 256 instead of 0 - 255
					uint r = (((pixel & 0xff0000) >> 8) * a) & 0xff0000; // shift 24 to the right, shift 16 to the left and mask; so shift 8 to the right
					uint g = (((pixel & 0xff00) >> 8) * a) & 0xff00; // shift 24 to the right, shift 8 to the left and mask; so there is no shifting
					uint b = ((pixel & 0xff) * a) >> 8; // shift 24 to the right and shift 8 to the left; so shift 16 to the right
					pixel &= 0xff000000;
					pixels[i] = (int)(pixel | r | g | b);
				}
			}

			// The bitmap is locked over its full w x h area, so w and h must match the bitmap
			// size. DrawTransitional checks this before calling.
			BitmapData bd = bitmap.LockBits(
				new Rectangle(0, 0, w, h), 
				ImageLockMode.WriteOnly, 
				bitmap.PixelFormat
				);
			System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bd.Scan0, len);
			bitmap.UnlockBits(bd);
		}

		/// <summary>
		/// Reads the bitmap into a new w * h array. When the image is not opaque, each pixel is
		/// converted from premultiplied to straight alpha, so later blending can mix colour and
		/// alpha separately.
		/// </summary>
		private static int[] CopyImageToPixels(Bitmap bitmap, int w, int h, bool opaque)
		{
			int len = w * h;
			int[] pixels = new int[len];
			BitmapData bd = bitmap.LockBits(
				new Rectangle(0, 0, w, h),
				ImageLockMode.ReadOnly,
				bitmap.PixelFormat
				);
			System.Runtime.InteropServices.Marshal.Copy(bd.Scan0, pixels, 0, len);
			bitmap.UnlockBits(bd);

			if (!opaque)
			{
				for (int i = 0; i < len; i ++)
				{
					uint pixel = (uint)pixels[i];
					// This is the inverse of the premultiply step in CopyPixelsToImage. Each
					// channel is shifted up by 8 and divided by alpha + 1. For example, red 100
					// with alpha 127 gives 25600 / 128 = 200. Integer division truncates, so a
					// round trip can lose a unit per channel.
					uint a = (pixel >> 24) + 1; // contains 1 - 256 instead of 0 - 255
					uint r = ((((pixel & 0xff0000) >> 8) / a) << 16);
					uint g = (((pixel & 0xff00) / a) << 8);
					uint b = (((pixel & 0xff) << 8) / a);
					pixel &= 0xff000000;
					pixels[i] = (int)(pixel | r | g | b);
				}
			}

			return pixels;
		}

		/// <summary>
		/// Blends the straight-alpha arrays p1 and p2 into the bitmap by the fraction k, from 0 to
		/// 1. Both arrays and the bitmap must have w * h pixels. With opaque true, alpha is forced
		/// to 255 and only the colour channels are mixed.
		/// </summary>
		private static void CombinePixels(int[] p1, int[] p2, Bitmap bitmap, double k, int w, int h, bool opaque)
		{
			int len = w * h;
			int[] pixels = new int[len];
			// The two weights always sum to 257, so each channel is about (x1 * d + x2 * c) / 256.
			// When k = 0, c = 1 and d = 256, which is almost all of p1. When k = 1, c = 256 and d
			// = 1. When k = 0.5, Math.Round(127.5) = 128, so c = 129 and d = 128.
			uint c = (uint)(Math.Round(k * 255) + 1.0d), d = 257 - c;
			if (opaque)
			{
				for (int i = 0; i < len; i ++)
				{
					uint p1p = (uint)p1[i];
					uint p2p = (uint)p2[i];

					// Each product is masked to the byte above the channel, which drops the low 8
					// bits, so every term is floor(x * weight / 256). For example, red 200 to 100
					// at k = 0.5 gives 25600 / 256 = 100, plus floor(12900 / 256) = 50, for 150.
					uint bb = (((p1p >> 8) & 0xff00) * d) & 0xff0000;
					bb += (((p2p >> 8) & 0xff00) * c) & 0xff0000;

					uint gg = (((p1p >> 8) & 0xff) * d) & 0xff00;
					gg += (((p2p >> 8) & 0xff) * c) & 0xff00;

					uint rr = ((p1p & 0xff) * d) & 0xff00;
					rr += ((p2p & 0xff) * c) & 0xff00;
					rr >>= 8;
					
					pixels[i] = (int)(bb | gg | rr | 0xff000000);
				}
			}
			else
			{
				for (int i = 0; i < len; i ++)
				{
					uint p1p = (uint)p1[i];
					uint p2p = (uint)p2[i];

					// In the non-opaque path, alpha is blended first. The blended alpha, as 1 to
					// 256, then multiplies each blended colour channel, so the result written to
					// the bitmap is premultiplied again.
					uint aa = (((p1p >> 8) & 0xff0000) * d) & 0xff000000;
					aa += (((p2p >> 8) & 0xff0000) * c) & 0xff000000;
					uint alf = (aa >> 24) + 1;

					// The blended channel is kept in bits 8 to 15 before the multiply by alf. The
					// multiply and mask then leave channel * alf / 256 in bits 16 to 23, which is
					// the red position of the ARGB int.
					uint bb = (((((p1p >> 16) & 0xff) * d) & 0xff00) + (((p2p >> 16) & 0xff) * c & 0xff00)) * alf & 0xff0000;
					uint gg = ((((p1p & 0xff00) * d) & 0xff0000) + ((p2p & 0xff00) * c & 0xff0000)) * alf & 0xff000000;
					gg >>= 16;

					uint rr = (((((p1p & 0xff) * d) & 0xff00) + ((p2p & 0xff) * c & 0xff00)) * alf) & 0xff0000;
					rr >>= 16;

					pixels[i] = (int)(aa | bb | gg | rr);
				}
			}

			BitmapData bd = bitmap.LockBits(
				new Rectangle(0, 0, w, h), 
				ImageLockMode.WriteOnly, 
				bitmap.PixelFormat
				);
			System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bd.Scan0, len);
			bitmap.UnlockBits(bd);
		}

        private void DrawFocusRect(Graphics g)
        {
            Rectangle rc = this.ClientRectangle;
            // The focus rectangle is inset by 2 pixels on every side. A DrawFocus handler can
            // change the rectangle, or set Handled to draw the focus cue itself.
            rc.Inflate(-2, -2);

            DrawFocusEventArgs e = new DrawFocusEventArgs(g, rc);
            this.OnDrawFocus(e);

            if (!e.Handled)
                ControlPaint.DrawFocusRectangle(g, e.FocusRectangle);
        }

        private void DrawDesignTimeBorder(Graphics g)
        {
            Color c = this.BackColor;
            int sum = c.R + c.G + c.B;
            // The sum of R, G and B runs from 0 to 765, and the border colour is chosen to
            // contrast with BackColor. Black (0) gets DimGray, mid-grey (384) gets DimGray, and
            // White (765) gets DarkGray.
            if (sum < 110)
                c = Color.DimGray;
            else if (sum < 380)
                c = Color.LightGray;
            else if (sum < 650)
                c = Color.DimGray;
            else
                c = Color.DarkGray;
            
                ControlPaint.DrawBorder(g, this.ClientRectangle, c, ButtonBorderStyle.Dashed);
        }

        /// <summary>
        /// Updates hover state for the current cursor position without a mouse event. It raises the
        /// same leave and enter events as OnMouseMove, but passes true to AppendToStateList where
        /// OnMouseMove passes false.
        /// </summary>
        private void CheckMouseEnterLeave()
        {
            // Check the state of "hot" item at the current cursor position
            Point pt = this.PointToClient(Cursor.Position);
            GaugeContainer container = this._container;

            IGaugeHitTestableItem hoveredItem = (IGaugeHitTestableItem)this.GetItemAt(pt.X, pt.Y);
            IGaugeHitTestableItem pressedItem = container.PressedItem;
            if (hoveredItem != null && pressedItem != null && hoveredItem != pressedItem)
            {
                hoveredItem = null;
            }

            IGaugeHitTestableItem oldHoveredItem = container.HoveredItem;

            // Update state
            if (hoveredItem != oldHoveredItem)
            {
                container.HoveredItem = hoveredItem;

                if (oldHoveredItem != null)
                {
                    IFaceCoverOwner oldOwner = oldHoveredItem.GetOwner();
                    if (oldOwner != null)
                    {
                        oldOwner.RaiseItemMouseLeave(oldHoveredItem);
                        container.AppendToStateList(oldOwner, oldHoveredItem, true);
                    }
                }

                if (hoveredItem != null)
                {
                    IFaceCoverOwner owner = hoveredItem.GetOwner();
                    if (owner != null)
                    {
                        owner.RaiseItemMouseEnter(hoveredItem);
                        container.AppendToStateList(owner, hoveredItem, true);
                    }
                }
            }
        }
        #endregion
	}
}
