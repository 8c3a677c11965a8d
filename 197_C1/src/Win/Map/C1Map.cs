using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using C1.FlexMap;
using C1.Win.Map.Localization;
using C1.Win.Map.Rendering;
using C1.Win.Interop;
using SmartAssembly.Attributes;
using C1.Win.Themes.Shared;
using PointF = C1.Win.Interop.Point;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using MapRenderer = C1.Win.Map.Rendering.MapRenderer;

namespace C1.Win.Map
{
    /// <summary>
	/// Represents a C1Map control.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1Map),"C1Map.png")]
	[Designer("C1.Win.Map.Design.DalneRex, C1.Win.Map.6.Design, Version=6.0.20223.584")]
	[Description("Represents a map with tiles and vectors.")]
	public class C1Map : Control, INotify, ISupportInitialize, IC1ThemeControl
	{
		#region Members

		// default values for properties
		private bool _allowZooming = DefAllowZooming;
		private bool _allowTranslating = DefAllowTranslating;
		private bool _useAntiAliasedGraphics = DefUseAntiAliasedGraphics;
		
		private const bool DefAllowZooming = true;
		private const bool DefAllowTranslating = true;
		private const bool DefUseAntiAliasedGraphics = true;
		
		// boundaries
		public const double MinZoomValue = 0;
		public const double MaxZoomValue = 20;

		private readonly MapViewport _viewport;
		private readonly MapDistanceScale _distanceScale;
		private readonly MapPanTool _panTool;
		private readonly MapZoomTool _zoomTool;

		private ICoordinateSystem _cs = new GeographicCoordinateSystem();
		private readonly MapLayersCollection _layers;
		private readonly TileLayer _tileLayer = new TileLayer();
		private readonly MapLegendsCollection _legends = new MapLegendsCollection();

		private bool _updating;
		private bool _rendered;
		private RenderingContext _context;
		private MapRenderer _renderer;
		
		#endregion

		#region Object Model

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Map"/> class.
		/// </summary>
		public C1Map()
		{
			// validate license
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Map), this);

			// initialize control
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.UserPaint, true);
			UpdateStyles();

			// initialize components
			InitializeComponent();

			// initialize fields
			_layers = new MapLayersCollection(this);
			_tileLayer.ParentMap = this;
			_viewport = new MapViewport(this);
			_distanceScale = new MapDistanceScale(this);
			_panTool = new MapPanTool(this);
			_zoomTool = new MapZoomTool(this);
			AppliedStyles = (DefaultStyles)DefaultStyles.EmptyStyles.Clone();

			// establish subscriptions
			_legends.SetNotify(this);
			_layers.SetNotify(this);
			_viewport.SetNotify(this);
			_distanceScale.SetNotify(this);
			_panTool.SetNotify(this);
			_zoomTool.SetNotify(this);
			_tileLayer.SetNotify(this);
			_tileLayer.TileSourceChanged += new EventHandler(OnTileSourceChanged);
			_panTool.Pan += new EventHandler<PanEventArgs>(OnPanToolPan);
			_zoomTool.ZoomChanged += new EventHandler<ZoomEventArgs>(OnZoomToolZoomChanged);
		}

		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get 
			{
				return new Size(300, 300);
			}
		}

		/// <summary>
		/// Gets or sets whether allow change the zoom by user action.
		/// </summary>
		[C1Category("Map")]
		[DefaultValue(DefAllowZooming)]
		[C1Description("C1Map.AllowZooming", "Gets or sets whether allow change the zoom by user action.")]
		public bool AllowZooming
		{
			get 
			{ 
				return _allowZooming; 
			}
			set
			{
				// Assigning an unchanged value does not repaint.
				if (_allowZooming == value)
					return;
				_allowZooming = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether allow translate the map by user action.
		/// </summary>
		[C1Category("Map")]
		[DefaultValue(DefAllowTranslating)]
		[C1Description("C1Map.AllowTranslating", "Gets or sets whether allow translate the map by user action.")]
		public bool AllowTranslating
		{
			get 
			{ 
				return _allowTranslating; 
			}
			set
			{
				if (_allowTranslating == value)
					return;
				_allowTranslating = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether to use anti-aliasing while rendering map graphics.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(DefUseAntiAliasedGraphics)]
		[C1Description("C1Map.UseAntiAliasedGraphics", "Indicates whether to use anti-aliasing while rendering map graphics.")]
		public bool UseAntiAliasedGraphics
		{
			get 
			{ 
				return _useAntiAliasedGraphics; 
			}
			set
			{
				if (_useAntiAliasedGraphics == value)
					return;
				_useAntiAliasedGraphics = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the coordinate system used by this C1Map.
		/// </summary>
		[C1Category("Map")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(Design.CoordinateSystemConverter))]
		[C1Description("C1Map.CoordinateSystem", "Gets or sets the coordinate system used by this C1Map.")]
		[Browsable(false)]
		public ICoordinateSystem CoordinateSystem
		{
			get
			{
				return _cs;
			}
			set
			{
				// Null is rejected because projection and hit-testing call _cs directly. Every
				// assignment drops the renderer, even when the same instance is assigned again.
				if (value == null)
					throw new ArgumentNullException();
				_cs = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Doesn't serialize the CoordinateSystem property when it is no change.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeCoordinateSystem()
		{
			// A coordinate system that is not geographic is always serialized; a geographic one is
			// serialized only when it differs from its defaults.
			var gcs = _cs as GeographicCoordinateSystem;
			return gcs == null || !gcs.IsDefault;
		}

		/// <summary>
		/// Resets the CoordinateSystem property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetCoordinateSystem()
		{
			this.CoordinateSystem = new GeographicCoordinateSystem();
		}

		/// <summary>
		/// Gets the the viewport settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("C1Map.Viewport", "Gets the the viewport settings for this C1Map.")]
		public MapViewport Viewport
		{
			get
			{
				return _viewport;
			}
		}

		/// <summary>
		/// Doesn't serialize the Viewport property when it is no change.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeViewport()
		{
			return _viewport.ShouldSerialize();
		}

		/// <summary>
		/// Resets the Viewport property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetViewport()
		{
			this._viewport.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the tile layer settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("C1Map.TileLayer", "Gets the tile layer settings for this C1Map.")]
		public TileLayer TileLayer
		{
			get
			{
				return _tileLayer;
			}
		}

		/// <summary>
		/// Doesn't serialize the TileLayer property when it is no change.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeTileLayer()
		{
			return _tileLayer.ShouldSerialize();
		}

		/// <summary>
		/// Resets the TileLayer property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetTileLayer()
		{
			this._tileLayer.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the collection of map layers displayed in this C1Map.
		/// </summary>
		[C1Category("Map")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("C1.Win.Map.Design.MapLayersCollectionEditor, C1.Win.Map.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		[C1Description("C1Map.Layers", "Gets the collection of map layers displayed in this C1Map.")]
		public MapLayersCollection Layers
		{
			get 
			{
				return _layers;
			}
		}

		/// <summary>
		/// Doesn't serialize the Layers property when it is no change.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeLayers()
		{
			return _layers != null && _layers.Count > 0;
		}

		/// <summary>
		/// Resets the Layers property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetLayers()
		{
			this._layers.Clear();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the collection of legends displayed in this C1Map.
		/// </summary>
		[C1Category("Map")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("C1.Win.Map.Design.MapLegendsCollectionEditor, C1.Win.Map.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		[C1Description("C1Map.Legends", "Gets the collection of legends displayed in this C1Map.")]
		public MapLegendsCollection Legends
		{
			get
			{
				return _legends;
			}
		}

		/// <summary>
		/// Doesn't serialize the Legends property when it is no change.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeLegends()
		{
			return _legends != null && _legends.Count > 0;
		}

		/// <summary>
		/// Resets the Legends property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetLegends()
		{
			this._legends.Clear();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the distance scale settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("C1Map.DistanceScale", "Gets the distance scale settings for this C1Map.")]
		public MapDistanceScale DistanceScale
		{
			get 
			{
				return _distanceScale;
			}
		}

		/// <summary>
		/// Doesn't serialize the DistanceScale property when it is no change.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDistanceScale()
		{
			return _distanceScale.ShouldSerialize();
		}

		/// <summary>
		/// Resets the DistanceScale property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetDistanceScale()
		{
			this._distanceScale.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the pan tool settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("C1Map.PanTool", "Gets the pan tool settings for this C1Map.")]
		public MapPanTool PanTool
		{
			get 
			{
				return _panTool;
			}
		}

		/// <summary>
		/// Doesn't serialize the PanTool property when it is no change.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializePanTool()
		{
			return _panTool.ShouldSerialize();
		}

		/// <summary>
		/// Resets the PanTool property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetPanTool()
		{
			this._panTool.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the zoom tool settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("C1Map.ZoomTool", "Gets the zoom tool settings for this C1Map.")]
		public MapZoomTool ZoomTool
		{
			get 
			{
				return _zoomTool;
			}
		}

		/// <summary>
		/// Doesn't serialize the ZoomTool property when it is no change.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeZoomTool()
		{
			return _zoomTool.ShouldSerialize();
		}

		/// <summary>
		/// Resets the ZoomTool property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetZoomTool()
		{
			this._zoomTool.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Defines whether the map will be scrolled to west or east endlessly.
		/// </summary>
		[C1Category("Map")]
		[DefaultValue(false)]
		[C1Description("C1Map.HorizontalLoop", "Defines whether the map will be scrolled to west or east endlessly.")]
		public bool HorizontalLoop { get; set; }

		/// <summary>
		/// Gets or sets the web proxy.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public WebProxy Proxy { get; set; }

		/// <summary>
		/// Occurs when tiles of the background image are downloaded.
		/// </summary>
		public event EventHandler TileLoaded;
		internal void OnTileLoaded()
		{
			if (TileLoaded != null)
				TileLoaded(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the map zoom changes.
		/// </summary>
		public event EventHandler<EventArgs> ZoomChanged;
		internal void OnZoomChanged()
		{
			if (ZoomChanged != null)
				ZoomChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the map center change.
		/// </summary>
		public event EventHandler<EventArgs> CenterChanged;
		internal void OnCenterChanged()
		{
			if (CenterChanged != null)
				CenterChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reset the C1Map style to default.
		/// </summary>
		public void ResetToDefaultStyle()
		{
			BeginUpdate();

			// These values are duplicated in DefaultStyles.EmptyStyles. The two must stay
			// identical, or the applied-value comparisons used during theme loading will miss.
			_viewport.Padding = new Padding(3);

			_panTool.Reset();
			var ps = _panTool.PanStyle;
			ps.BackColor = Color.FromArgb(243, 243, 243);
			ps.BackColor2 = Color.FromArgb(204, 204, 204);
			ps.GradientStyle = GradientStyle.Vertical;
			ps.Stroke.Color = Color.FromArgb(168, 168, 168);
			ps.Stroke.Width = 1F;
			var ms = _panTool.MarkerStyle;
			ms.BackColor = Color.FromArgb(131, 176, 202);
			ms.BackColor2 = Color.FromArgb(185, 224, 245);
			ms.GradientStyle = GradientStyle.Vertical;

			_zoomTool.Reset();
			_zoomTool.Margin = new Padding(20, 70, 0, 0);
			var bs = _zoomTool.ButtonStyle;
			bs.BackColor = Color.FromArgb(243, 243, 243);
			bs.BackColor2 = Color.FromArgb(204, 204, 204);
			bs.GradientStyle = GradientStyle.Vertical;
			bs.Border.Color = Color.FromArgb(168, 168, 168);
			bs.Border.Width = 1F;
			bs.Border.RoundRadius.All = 3;
			var sl = _zoomTool.TrackStyle;
			sl.BackColor = Color.FromArgb(203, 203, 203);
			sl.Border.Color = Color.FromArgb(168, 168, 168);
			sl.Border.Width = 1F;
			sl.Border.RoundRadius.All = 3;
			var st = _zoomTool.ThumbStyle;
			st.BackColor = Color.FromArgb(243, 243, 243);
			st.BackColor2 = Color.FromArgb(131, 176, 202);
			st.GradientStyle = GradientStyle.Vertical;
			st.Border.Color = Color.FromArgb(138, 176, 198);
			st.Border.Width = 1F;
			st.Border.RoundRadius.All = 3;

			_distanceScale.Reset();
			_distanceScale.Alignment = ContentAlignment.BottomLeft;
			_distanceScale.BarStyle.BackColor = Color.Black;

			// Snapshots the values just set, so a later theme load treats them as untouched
			// defaults it may replace.
			AppliedStyles.FromControlStyles(this);

			EndUpdate();
		}

		private DefaultStyles AppliedStyles { get; set; }

		/// <summary>
		/// Loads the current theme for the control.
		/// </summary>
		/// <param name="theme">The new theme.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme restores the built-in look through ResetToDefaultStyle, which also
			// records those values as the applied baseline.
			C1ThemeProxy tp = null;
			if (theme != null)
				tp = new C1ThemeProxy(theme);
			if (tp == null)
			{
				ResetToDefaultStyle();
				return;
			}

			// The theme is layered over the previously applied values. In the nested Load methods,
			// a property is overwritten only where the control still holds the value applied last
			// time, so user edits made since then survive a theme change.
			AppliedStyles.Load(this, DefaultStyles.EmptyStyles, tp);
		}

		private class DefaultStyle : Style, ICloneable
		{
			public DefaultStyle(string root)
			{
				Root = root;
			}

			public string Root { get; private set; }

			public bool HasAlignment { get; set; } = true;

			public bool HasBackColor { get; set; } = true;

			public bool HasBackColor2 { get; set; } = true;

			public bool HasBorder { get; set; } = true;

			public bool HasFont { get; set; } = true;

			public bool HasForeColor { get; set; } = true;

			public bool HasGradientStyle { get; set; } = true;

			public bool HasStroke { get; set; } = true;

			public object Clone()
			{
				var clone = new DefaultStyle(Root);
				clone.FromStyle(this);
				clone.HasAlignment = HasAlignment;
				clone.HasBackColor = HasBackColor;
				clone.HasBackColor2 = HasBackColor2;
				clone.HasBorder = HasBorder;
				clone.HasFont = HasFont;
				clone.HasForeColor = HasForeColor;
				clone.HasGradientStyle = HasGradientStyle;
				clone.HasStroke = HasStroke;
				clone.BackColorPath = BackColorPath;
				clone.ForeColorPath = ForeColorPath;
				clone.StrokePath = StrokePath;
				return clone;
			}

			public string BackColorPath { get; set; } = "\\BackColor";
			public string ForeColorPath { get; set; } = "\\ForeColor";
			public string StrokePath { get; set; } = "\\Stroke";

			public void FromStyle(Style style)
			{
				Alignment = style.Alignment;
				BackColor = style.BackColor;
				BackColor2 = style.BackColor2;
				Border.Color = style.Border.Color;
				Border.Width = style.Border.Width;
				Border.Style = style.Border.Style;
				Border.RoundRadius.All = style.Border.RoundRadius.All;
				Font = style.Font;
				ForeColor = style.ForeColor;
				GradientStyle = style.GradientStyle;
				Stroke.Color = style.Stroke.Color;
				Stroke.Width = style.Stroke.Width;
				Stroke.Style = style.Stroke.Style;
			}

			/// <summary>
			/// Each value is read from the theme at Root plus its path, falling back to
			/// defaultStyle. A control property is replaced only if it still equals the value this
			/// object applied before; afterwards this object remembers the new value as the
			/// baseline.
			/// </summary>
			public void Load(Style style, DefaultStyle defaultStyle, C1ThemeProxy tp)
			{
				if (HasAlignment)
				{
					var vc = tp.GetEnum(Root + @"\Alignment", defaultStyle.Alignment);
					if (style.Alignment == Alignment)
						style.Alignment = vc;
					Alignment = vc;
				}
				if (HasBackColor)
				{
					var bc = tp.GetColor(Root + BackColorPath, defaultStyle.BackColor);
					if (style.BackColor == BackColor)
						style.BackColor = bc;
					BackColor = bc;
				}
				if (HasBackColor2)
				{
					var bc = tp.GetColor(Root + @"\BackColor2", defaultStyle.BackColor2);
					if (style.BackColor2 == BackColor2)
						style.BackColor2 = bc;
					BackColor2 = bc;
				}
				if (HasBorder)
				{
					var bc = tp.GetColor(Root + @"\Border\Color", defaultStyle.Border.Color);
					if (style.Border.Color == Border.Color)
						style.Border.Color = bc;
					Border.Color = bc;
					var bw = tp.GetDouble(Root + @"\Border\Width", defaultStyle.Border.Width.Value);
					if (style.Border.Width == Border.Width)
						style.Border.Width = (float)bw;
					Border.Width = (float)bw;
					var bs = tp.GetEnum(Root + @"\Border\Style", defaultStyle.Border.Style);
					if (style.Border.Style == Border.Style)
						style.Border.Style = bs;
					Border.Style = bs;
					var cn = tp.GetInt(Root + @"\Corners", defaultStyle.Border.RoundRadius.All);
					if (style.Border.RoundRadius.All == Border.RoundRadius.All)
						style.Border.RoundRadius.All = cn;
					Border.RoundRadius.All = cn;
				}
				if (HasFont)
				{
					var ft = tp.GetFont(Root + @"\Font", defaultStyle.Font);
					if (style.Font == Font)
						style.Font = ft;
					Font = ft;
				}
				if (HasForeColor)
				{
					var fc = tp.GetColor(Root + ForeColorPath, defaultStyle.ForeColor);
					if (style.ForeColor == ForeColor)
						style.ForeColor = fc;
					ForeColor = fc;
				}
				if (HasGradientStyle)
				{
					var gs = tp.GetEnum(Root + @"\GradientStyle", defaultStyle.GradientStyle);
					if (style.GradientStyle == GradientStyle)
						style.GradientStyle = gs;
					GradientStyle = gs;
				}
				if (HasStroke)
				{
					var sc = tp.GetColor(Root + StrokePath + @"\Color", defaultStyle.Stroke.Color);
					if (style.Stroke.Color == Stroke.Color)
						style.Stroke.Color = sc;
					Stroke.Color = sc;
					var sw = tp.GetDouble(Root + StrokePath + @"\Width", defaultStyle.Stroke.Width);
					if (style.Stroke.Width == Stroke.Width)
						style.Stroke.Width = (float)sw;
					Stroke.Width = (float)sw;
					var ss = tp.GetEnum(Root + StrokePath + @"\Style", defaultStyle.Stroke.Style);
					if (style.Stroke.Style == Stroke.Style)
						style.Stroke.Style = ss;
					Stroke.Style = ss;
				}
			}
		}

		private class DefaultStyleItem
		{
			public DefaultStyleItem(string root)
			{
				Root = root;
			}

			public string Root { get; private set; }

			public Padding Padding { get; set; }

			public Padding Margin { get; set; }

			public ContentAlignment Alignment { get; set; }
		}

		private class PanStyles : DefaultStyleItem
		{
			public PanStyles(string root)
				: base(root)
			{
				// Pan styles carry no border or font. The Stroke is read from the theme's Border
				// path.
				Style = new DefaultStyle(Root + @"\Style") { HasAlignment = false, HasBorder = false, HasFont = false, StrokePath = @"\Border" };
				Marker = new DefaultStyle(Root + @"\Marker") { HasForeColor = false, HasAlignment = false, HasBorder = false, HasFont = false, StrokePath = @"\Border" };
			}

			public DefaultStyle Style { get; set; }

			public DefaultStyle Marker { get; set; }

			public void Load(MapPanTool pan, PanStyles defaultStyle, C1ThemeProxy tp)
			{
				var p = tp.GetThickness(Root + @"\Padding", defaultStyle.Padding);
				if (pan.Padding == Padding)
					pan.Padding = p;
				Padding = p;
				var m = tp.GetThickness(Root + @"\Margin", defaultStyle.Margin);
				if (pan.Margin == Margin)
					pan.Margin = m;
				Margin = m;
				var a = tp.GetEnum(Root + @"\Alignment", defaultStyle.Alignment);
				if (pan.Alignment == Alignment)
					pan.Alignment = a;
				Alignment = a;
				Style.Load(pan.PanStyle, defaultStyle.Style, tp);
				Marker.Load(pan.MarkerStyle, defaultStyle.Marker, tp);
			}
		}

		private class ZoomStyles : DefaultStyleItem
		{
			public ZoomStyles(string root)
				: base(root)
			{
				Button = new DefaultStyle(Root + @"\Button") { HasAlignment = false, HasStroke = false, HasFont = false };
				Track = new DefaultStyle(Root + @"\Track") { HasAlignment = false, HasStroke = false, HasFont = false };
				Thumb = new DefaultStyle(Root + @"\Thumb") { HasAlignment = false, HasStroke = false, HasFont = false };
			}

			public DefaultStyle Button { get; set; }

			public DefaultStyle Track { get; set; }

			public DefaultStyle Thumb { get; set; }

			public void Load(MapZoomTool zoom, ZoomStyles defaultStyle, C1ThemeProxy tp)
			{
				var p = tp.GetThickness(Root + @"\Padding", defaultStyle.Padding);
				if (zoom.Padding == Padding)
					zoom.Padding = p;
				Padding = p;
				var m = tp.GetThickness(Root + @"\Margin", defaultStyle.Margin);
				if (zoom.Margin == Margin)
					zoom.Margin = m;
				Margin = m;
				var a = tp.GetEnum(Root + @"\Alignment", defaultStyle.Alignment);
				if (zoom.Alignment == Alignment)
					zoom.Alignment = a;
				Alignment = a;
				Button.Load(zoom.ButtonStyle, defaultStyle.Button, tp);
				Track.Load(zoom.TrackStyle, defaultStyle.Track, tp);
				Thumb.Load(zoom.ThumbStyle, defaultStyle.Thumb, tp);
			}
		}

		private class ScaleStyles : DefaultStyleItem
		{
			public ScaleStyles(string root)
				: base(root)
			{
				// The scale bar's line color is stored in BackColor and its text color in
				// ForeColor, matching the LineColor and TextColor theme keys.
				Bar = new DefaultStyle(Root + @"\Bar") { HasBackColor2 = false, HasBorder = false, HasStroke = false, BackColorPath = @"\LineColor", ForeColorPath = @"\TextColor" };
			}

			public DefaultStyle Bar { get; set; }

			public void Load(MapDistanceScale scale, ScaleStyles defaultStyle, C1ThemeProxy tp)
			{
				var p = tp.GetThickness(Root + @"\Padding", defaultStyle.Padding);
				if (scale.Padding == Padding)
					scale.Padding = p;
				Padding = p;
				var m = tp.GetThickness(Root + @"\Margin", defaultStyle.Margin);
				if (scale.Margin == Margin)
					scale.Margin = m;
				Margin = m;
				var a = tp.GetEnum(Root + @"\Alignment", defaultStyle.Alignment);
				if (scale.Alignment == Alignment)
					scale.Alignment = a;
				Alignment = a;
				Bar.Load(scale.BarStyle, defaultStyle.Bar, tp);
			}
		}

		private class DefaultStyles : DefaultStyleItem, ICloneable
		{
			private bool _allowLoad = true;

			public DefaultStyles(string root)
				: base(root)
			{
				Pan = new PanStyles(Root + @"\Pan");
				Zoom = new ZoomStyles(Root + @"\Zoom");
				Scale = new ScaleStyles(Root + @"\Scale");
			}

			public PanStyles Pan { get; set; }

			public ZoomStyles Zoom { get; set; }

			public ScaleStyles Scale { get; set; }

			public object Clone()
			{
				// The Pan Padding, Margin and Alignment are not copied, so the clone keeps the
				// defaults from its constructor for those three values.
				var clone = new DefaultStyles(Root)
				{
					Padding = Padding,
					Margin = Margin,
					Alignment = Alignment,
					Pan =
					{
						Style = (DefaultStyle)Pan.Style.Clone(),
						Marker = (DefaultStyle)Pan.Marker.Clone()
					},
					Zoom =
					{
						Padding = Zoom.Padding,
						Margin = Zoom.Margin,
						Alignment = Zoom.Alignment,
						Button = (DefaultStyle)Zoom.Button.Clone(),
						Track = (DefaultStyle)Zoom.Track.Clone(),
						Thumb = (DefaultStyle)Zoom.Thumb.Clone()
					},
					Scale =
					{
						Padding = Scale.Padding,
						Margin = Scale.Margin,
						Alignment = Scale.Alignment,
						Bar = (DefaultStyle)Scale.Bar.Clone()
					}
				};
				return clone;
			}

			public void FromControlStyles(C1Map map)
			{
				Padding = map.Viewport.Padding;
				Margin = map.Viewport.Margin;
				Pan.Style.FromStyle(map.PanTool.PanStyle);
				Pan.Marker.FromStyle(map.PanTool.MarkerStyle);
				Zoom.Padding = map.ZoomTool.Padding;
				Zoom.Margin = map.ZoomTool.Margin;
				Zoom.Alignment = map.ZoomTool.Alignment;
				Zoom.Button.FromStyle(map.ZoomTool.ButtonStyle);
				Zoom.Track.FromStyle(map.ZoomTool.TrackStyle);
				Zoom.Thumb.FromStyle(map.ZoomTool.ThumbStyle);
				Scale.Padding = map.DistanceScale.Padding;
				Scale.Margin = map.DistanceScale.Margin;
				Scale.Alignment = map.DistanceScale.Alignment;
				Scale.Bar.FromStyle(map.DistanceScale.BarStyle);
			}

			public void Load(C1Map control, DefaultStyles defaultStyles, C1ThemeProxy tp)
			{
				if (_allowLoad)
				{
					var p = tp.GetThickness(Root + @"\Common\Padding", defaultStyles.Padding);
					if (control.Viewport.Padding == Padding)
						control.Viewport.Padding = p;
					Padding = p;
					var m = tp.GetThickness(Root + @"\Common\Margin", defaultStyles.Margin);
					if (control.Viewport.Margin == Margin)
						control.Viewport.Margin = m;
					Margin = m;
					Pan.Load(control.PanTool, defaultStyles.Pan, tp);
					Zoom.Load(control.ZoomTool, defaultStyles.Zoom, tp);
					Scale.Load(control.DistanceScale, defaultStyles.Scale, tp);
				}
			}

			/// <summary>
			/// A single lazily created instance is shared by all maps. It is only ever cloned or
			/// used as the fallback, so it must never be modified after it is built.
			/// </summary>
			private static DefaultStyles _emptyStyles;

			public static DefaultStyles EmptyStyles
			{
				get
				{
					if (_emptyStyles == null)
					{
						_emptyStyles = new DefaultStyles("C1Map")
						{
							// do not load theme
							_allowLoad = false
						};
						_emptyStyles.Padding = new Padding(3);
						var ps = _emptyStyles.Pan.Style;
						ps.Reset();
						ps.BackColor = Color.FromArgb(243, 243, 243);
						ps.BackColor2 = Color.FromArgb(204, 204, 204);
						ps.GradientStyle = GradientStyle.Vertical;
						ps.Stroke.Color = Color.FromArgb(168, 168, 168);
						ps.Stroke.Width = 1F;
						var ms = _emptyStyles.Pan.Marker;
						ms.Reset();
						ms.BackColor = Color.FromArgb(131, 176, 202);
						ms.BackColor2 = Color.FromArgb(185, 224, 245);
						ms.GradientStyle = GradientStyle.Vertical;
						_emptyStyles.Zoom.Margin = new Padding(20, 70, 0, 0);
						var bs = _emptyStyles.Zoom.Button;
						bs.Reset();
						bs.BackColor = Color.FromArgb(243, 243, 243);
						bs.BackColor2 = Color.FromArgb(204, 204, 204);
						bs.GradientStyle = GradientStyle.Vertical;
						bs.Border.Color = Color.FromArgb(168, 168, 168);
						bs.Border.Width = 1F;
						bs.Border.RoundRadius.All = 3;
						var sl = _emptyStyles.Zoom.Track;
						sl.Reset();
						sl.BackColor = Color.FromArgb(203, 203, 203);
						sl.Border.Color = Color.FromArgb(168, 168, 168);
						sl.Border.Width = 1F;
						sl.Border.RoundRadius.All = 3;
						var st = _emptyStyles.Zoom.Thumb;
						st.Reset();
						st.BackColor = Color.FromArgb(243, 243, 243);
						st.BackColor2 = Color.FromArgb(131, 176, 202);
						st.GradientStyle = GradientStyle.Vertical;
						st.Border.Color = Color.FromArgb(138, 176, 198);
						st.Border.Width = 1F;
						st.Border.RoundRadius.All = 3;
						_emptyStyles.Scale.Alignment = ContentAlignment.BottomLeft;
						var bar = _emptyStyles.Scale.Bar;
						bar.Reset();
						bar.BackColor = Color.Black;
					}
					return _emptyStyles;
				}
			}
		}

		private void ResetRenderer()
		{
			_renderer = null;
		}

		#endregion

		#region Export

		/// <summary>
		/// Generate a snapshot image for map on current time.
		/// </summary>
		/// <param name="loadTileAsync">Whether draw background tile asynchronous.</param>
		/// <returns>The snapshot image.</returns>
		public Metafile GetMetafile(bool loadTileAsync)
		{
			Metafile mf;
			var rect = new Rectangle(Point.Empty, Size);

			// A metafile needs a reference device context. A 1x1 bitmap provides one, and the
			// handle must be released before the bitmap's Graphics is disposed. EmfPlusDual also
			// writes plain EMF records so readers without GDI+ can show the image.
			using (var bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				var hdc = g.GetHdc();
				try
				{
					// The caller owns the returned Metafile or Bitmap and must dispose it.
					mf = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
				}
				finally
				{
					g.ReleaseHdc(hdc);
				}
			}

			using (Graphics g = Graphics.FromImage(mf))
			{
				// Tiles are merged only for the metafile; GetBitmap passes false.
				SaveToGraphics(g, loadTileAsync, rect, true);
			}

			return mf;
		}

		/// <summary>
		/// Generate a snapshot image for map on current time.
		/// </summary>
		/// <param name="loadTileAsync">Whether draw background tile asynchronous.</param>
		/// <returns>The snapshot image.</returns>
		public Image GetBitmap(bool loadTileAsync)
		{
			var rect = new Rectangle(Point.Empty, Size);
			var bitmap = new Bitmap(Width, Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				SaveToGraphics(g, loadTileAsync, rect, false);
			}
			return bitmap;
		}

		/// <summary>
		/// The background is filled only when BackColor is opaque or partly opaque, so exports keep
		/// a transparent background where the control has one.
		/// </summary>
		private void SaveToGraphics(Graphics g, bool loadTileAsync, Rectangle rect, bool mergeTiles)
		{
			if (!C1Colors.IsTransparent(BackColor))
			{
				using (var brush = new SolidBrush(BackColor))
				{
					g.FillRectangle(brush, rect);
				}
			}

			// With asynchronous loading the export reuses the on-screen context, so it draws
			// whatever tiles are cached now and may start downloads. Otherwise a separate renderer
			// and SimpleMapDevice are used, and the shared screen state stays untouched.
			if (loadTileAsync)
			{
				RenderToGraphic(g, rect, mergeTiles);
				return;
			}

			if (UseAntiAliasedGraphics)
				g.SmoothingMode = SmoothingMode.AntiAlias;

			var renderer = new MapRenderer(this);
			{
				var generator = new RenderingContext(new SimpleMapDevice(this, g)
				{
					MergeTiles = mergeTiles
				});
				generator.RightToLeft = RightToLeft == RightToLeft.Yes;
				renderer.Render(generator, rect);
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Suspends drawing of the control, typically while performing a lengthy related set of
		/// operations beginning with a call to <see cref="BeginUpdate"/> and continuing until a call
		/// to <see cref="EndUpdate()"/>.
		/// </summary>
		/// <remarks>
		/// Once this method is called, code can be written to set multiple properties on
		/// the control without causing those changes to be displayed until <see cref="EndUpdate()"/>
		/// is called.
		/// </remarks>
		public void BeginUpdate()
		{
			_updating = true;
		}

		/// <summary>
		/// Resumes drawing of the control after <see cref="BeginUpdate"/> is called.
		/// </summary>
		/// <remarks>
		/// Calling this method will cause the control to be redrawn with the latest changes from
		/// changes since <see cref="BeginUpdate"/> was called.
		/// </remarks>
		/// <seealso cref="BeginUpdate"/>
		public void EndUpdate()
		{
			EndUpdate(true);
		}

		public void EndUpdate(bool repaint)
		{
			_updating = false;
			if (repaint)
				Invalidate();
		}

		/// <summary>
		/// Tests whether the point is over something on this C1Map.
		/// </summary>
		/// <param name="point">The point of the screen coordinate.</param>
		/// <returns>The result of test, or null if nothing there.</returns>
		public HitTestInfo HitTest(Point point)
		{
			// Both objects exist only after EnsureRender has run, normally during a paint, so
			// before the first paint, or after NotifyChanges has reset the renderer, nothing is
			// hit.
			if (_renderer == null || _context == null)
				return null;

			// Interactive map items drawn by the context, such as the tools, take precedence over
			// vector features underneath them.
			var i1 = _context.HitTestMapItems(point);
			if (i1 != null)
				return new HitTestInfo(i1.Item, point);

			var hti = _renderer.FlexMap.HitTest(_context.Device, point);
			var ml = hti == null ? null : hti.Layer.Tag as MapLayer;
			if (hti != null)
			{
				// Only vectors whose Tag is a VectorItem are reported. Anything else under the
				// point is treated as nothing.
				if (hti.Vector.Tag is VectorItem vi)
					return new HitTestInfo(ml, vi, point);
			}

			return null;
		}

		/// <summary>
		/// Calculates the auto zoom and center position by the geometry information of the items.
		/// </summary>
		/// <param name="zoom">The suggest zoom.</param>
		/// <param name="center">The suggest center position.</param>
		/// <param name="items">The items to calculate bounds.</param>
		/// <returns>True if calculate items bounds area, otherwise false.</returns>
		public bool CalculateAutoZoomCenter(out double zoom, out PointF center, IEnumerable<VectorItem> items = null)
		{
			// A renderer is created on demand so the fit can be computed before the first paint.
			// Unlike EnsureRender this leaves _context null, so HitTest keeps returning null until
			// a paint happens.
			if (_renderer == null)
				_renderer = new MapRenderer(this);
			var fm = _renderer.FlexMap;

			var bounds = Rect.Empty;
			var first = true;
			// Unions the bounds of every tracked geometry. The flag lets the first rectangle
			// replace the empty seed, so Union never combines with Rect.Empty.
			var action = new Action<Rect>(rect =>
			{
				if (first)
				{
					first = false;
					bounds = rect;
				}
				else
				{
					bounds = Rect.Union(bounds, rect);
				}
			});

			if (items == null)
			{
				// When no items are passed, only visible, tracked vector layers contribute. Each
				// item is also checked for Visible and Track below, so caller-supplied items get
				// the same filter.
				items = Layers.OfType<VectorLayer>().Where(l => l.Visible && l.Track).SelectMany(i => i.Items);
			}
			foreach (var item in items)
			{
				if (item.Visible && item.Track)
				{
					var g = item.Geometry;
					if (g != null && !g.IsEmpty)
						action(g.Bounds);
				}
			}

			// No visible, tracked, non-empty geometry was found. The current Viewport center and
			// zoom are returned unchanged and the result is false, so ZoomToItems leaves the view
			// alone.
			if (bounds.IsEmpty)
			{
				center = Viewport.Center;
				zoom = Viewport.Zoom;
				return false;
			}

			var tl = _cs.Project(bounds.TopLeft);
			var br = _cs.Project(bounds.BottomRight);
			var size = Viewport.ZoomSize;
			var pt0 = new PointF(0, 0);
			// pt1 is the viewport size expressed as a fraction of the full zoomed map size, in the
			// same projected units as tl and br. pdx and pdy are then the zoom factors that make
			// the bounds fill the width and the height respectively.
			var pt1 = new PointF((double)fm.ViewportBounds.Width / size.Width, (double)fm.ViewportBounds.Height / size.Height);
			var pdx = Math.Abs(pt1.X - pt0.X) / Math.Abs(br.X - tl.X);
			var pdy = Math.Abs(pt1.Y - pt0.Y) / Math.Abs(br.Y - tl.Y);
			// The smaller factor is used so the whole bounds fit on both axes, and log2 turns that
			// factor into a zoom level. For example, a factor of 8 gives level 3, which is then
			// clamped to the range from MinZoom to MaxZoom. A single point has a zero extent, so
			// its factor is infinite and the result clamps to MaxZoom.
			zoom = Math.Min(pdx, pdy);
			zoom = Math.Max(Viewport.MinZoom, Math.Log(zoom, 2));
			zoom = Math.Min(zoom, Viewport.MaxZoom);
			// The center is taken as the midpoint in projected space, then unprojected, so a
			// non-linear projection still centers the items on screen.
			var sp = new PointF((tl.X + br.X) / 2, (tl.Y + br.Y) / 2);
			center = _cs.Unproject(sp);
			return true;
		}

		/// <summary>
		/// Change the zoom and center position and change to the position that the items display.
		/// </summary>
		/// <param name="items">The items to calculate bounds.</param>
		/// <returns>True if zoom successful, otherwise false.</returns>
		public bool ZoomToItems(IEnumerable<VectorItem> items = null)
		{
			if (!CalculateAutoZoomCenter(out var zoom, out var center, items))
				return false;
			SetZoomCenter(zoom, center);
			return true;
		}

		/// <summary>
		/// Translates the map by the specified offset on screen coordinate.
		/// </summary>
		/// <param name="dx">The x-offset.</param>
		/// <param name="dy">The y-offset.</param>
		public void Translate(float dx, float dy)
		{
			// _renderer is null either before the first paint or after NotifyChanges discarded it.
			// Before any render this is a usage error and throws; after a render the call is
			// dropped, because the next paint rebuilds the renderer from the Viewport state.
			if (_renderer == null)
			{
				if (_rendered)
					return;
				throw new InvalidOperationException(Strings.ValidAfterRender);
			}

			_renderer.FlexMap.Translate(dx, dy);
			// FlexMap now holds the authoritative zoom and center; they are copied back into the
			// Viewport, and the control repaints only when InternalSetZoomCenter reports that
			// something changed.
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
				Invalidate();
		}

		/// <summary>
		/// Moves the map (translate) to set the specified screen coordinate position to the center of display.
		/// </summary>
		/// <param name="position">The screen position to center.</param>
		public void CenterTo(Point position)
		{
			if (_renderer == null)
			{
				if (_rendered)
					return;
				throw new InvalidOperationException(Strings.ValidAfterRender);
			}

			var lngLat = _renderer.FlexMap.ScreenToGeographic(position);
			_renderer.FlexMap.Center = lngLat;
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
				Invalidate();
		}

		/// <summary>
		/// Sets zoom by delta number and position.
		/// </summary>
		/// <param name="zoomDelta">The zoom details.</param>
		/// <param name="position">The screen position to set as the zoom center.</param>
		public void ZoomAt(double zoomDelta, Point position)
		{
			if (_renderer == null)
			{
				if (_rendered)
					return;
				throw new InvalidOperationException(Strings.ValidAfterRender);
			}

			_renderer.FlexMap.ZoomDelta(zoomDelta, position);
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
				Invalidate();
		}

		/// <summary>
		/// Sets the zoom and center coordinate at one time.
		/// </summary>
		/// <param name="zoom">The zoom value.</param>
		/// <param name="center">The new center value.</param>
		public void SetZoomCenter(double zoom, PointF center)
		{
			if (_renderer == null)
			{
				if (!_rendered)
					throw new InvalidOperationException(Strings.ValidAfterRender);
				EnsureRender();
			}

			// Zoom is set before Center, matching the order used everywhere else in this class;
			// the resulting values are then read back from FlexMap rather than taken from the
			// arguments.
			_renderer.FlexMap.Zoom = zoom;
			_renderer.FlexMap.Center = center;
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
				Invalidate();
		}

		/// <summary>
		/// Converts a point in the screen coordinate to the geographic coordinate.
		/// </summary>
		/// <param name="point">The point in screen (pixel) coordinate.</param>
		/// <returns>The point in geographic coordinate.</returns>
		public PointF ScreenToGeographic(PointF point)
		{
			EnsureRender();
			return _renderer.FlexMap.ScreenToGeographic(point);
		}

		/// <summary>
		/// Converts a point in the geographic coordinate to the screen coordinate.
		/// </summary>
		/// <param name="longLat">The point in geographic coordinate.</param>
		/// <returns>The point in the screen coordinate.</returns>
		public PointF GeographicToScreen(PointF longLat)
		{
			EnsureRender();
			return _renderer.FlexMap.GeographicToScreen(longLat);
		}

		/// <summary>
		/// Converts a point in the screen coordinate to the logic (client) coordinate of the bitmap draw tiles, under the current Zoom properties.
		/// </summary>
		/// <param name="point">The point in screen (pixel) coordinate.</param>
		/// <returns>The point in the logic coordinate.</returns>
		public PointF ScreenToLogic(PointF point)
		{
			EnsureRender();
			return _renderer.FlexMap.ScreenToLogic(point);
		}

		/// <summary>
		/// Converts a point in the logic (client) coordinate of the bitmap draw tiles, under the current Zoom properties to the screen coordinate.
		/// </summary>
		/// <param name="point">The point in the logic coordinate.</param>
		/// <returns>The point in the screen (pixel) coordinate.</returns>
		public PointF LogicToScreen(PointF point)
		{
			EnsureRender();
			return _renderer.FlexMap.LogicToScreen(point);
		}

		/// <summary>
		/// Converts a point in the geographic coordinate to the logic (client) coordinate of the bitmap draw tiles, under the current Zoom properties.
		/// </summary>
		/// <param name="longLat">The point in geographic coordinate.</param>
		/// <returns>The point in the logic coordinate.</returns>
		public PointF GeographicToLogic(PointF longLat)
		{
			EnsureRender();
			return _renderer.FlexMap.GeographicToLogic(longLat);
		}

		/// <summary>
		/// Converts a point in the logic (client) coordinate of the bitmap draw tiles, under the current Zoom properties to the geographic coordinate.
		/// </summary>
		/// <param name="point">The point in the logic coordinate.</param>
		/// <returns>The point in the geographic coordinate.</returns>
		public PointF LogicToGeographic(PointF point)
		{
			EnsureRender();
			return _renderer.FlexMap.LogicToGeographic(point);
		}

	    #endregion

		#region Event Handlers

		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys are claimed as input keys so they reach OnKeyDown for panning instead of
			// moving focus. HasFlag tests bits, so other key codes that share those bits also
			// match.
			if (keyData.HasFlag(Keys.Up) || keyData.HasFlag(Keys.Down) || keyData.HasFlag(Keys.Left) || keyData.HasFlag(Keys.Right))
				return true;
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Handled)
				return;
			if (_renderer == null)
				return;

			// Plus and minus zoom first; only keys that are not zoom keys, or any key when zooming
			// is disabled, are tried as pan keys.
			if (!TryZoomByKey(e))
			{
				TryTranslateByKey(e);
			}
		}

		private bool TryZoomByKey(KeyEventArgs e)
		{
			if (!_allowZooming)
				return false;

			double delta;
			switch (e.KeyCode)
			{
				case Keys.Oemplus:
					delta = 1;
					break;
				case Keys.OemMinus:
					delta = -1;
					break;
				default:
					return false;
			}

			_renderer.FlexMap.ZoomDelta(delta);
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
				Invalidate();
			return true;
		}

		private bool TryTranslateByKey(KeyEventArgs e)
		{
			if (!_allowTranslating)
				return false;

			int dx = 0, dy = 0;
			var flag = e.Modifiers.HasFlag(Keys.Control);
			switch (e.KeyCode)
			{
				case Keys.Up:
					// Arrows move the map content toward the key: Up translates by positive dy.
					// Holding Control moves a whole client height or width, otherwise the step is
					// 10 pixels.
					dy = flag ? ClientSize.Height : +10;
					break;
				case Keys.Down:
					dy = flag ? -ClientSize.Height : -10;
					break;
				case Keys.Left:
					dx = flag ? +ClientSize.Width : +10;
					break;
				case Keys.Right:
					dx = flag ? -ClientSize.Width : -10;
					break;
				default:
					return false;
			}

			_renderer.FlexMap.Translate(dx, dy);
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
				Invalidate();

			return true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// save the focus status at the time of mouse down
			// because raise OnGotFocus first, and then raise OnMouseDown
			bool focused = Focused;
			// Focus is read before calling Focus, because focusing raises OnGotFocus ahead of this
			// handler. If the control was not focused it is always repainted below, so the focus
			// rectangle appears.
			if (!focused)
				Focus();

			// Mouse input is ignored until the first paint creates the context.
			if (_context == null)   // _context initialize on OnPaint
				return;

			var me = new MapMouseEventArgs(e);
			_context.DoMouseDown(me);
			// && binds tighter than ||, so this reads as "not previously focused, or handled with
			// a repaint request".
			if (!focused || me.Handled && me.ShouldRepaint)
				Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (_context == null)
				return;

			var me = new MapMouseEventArgs(e);
			_context.DoMouseMove(me);
			if (me.Handled && me.ShouldRepaint)
				Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (_context == null)
				return;

			var me = new MapMouseEventArgs(e);
			_context.DoMouseUp(me);
			if (me.Handled && me.ShouldRepaint)
				Invalidate();
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			if (_context == null)
				return;

			var me = new MapEventArgs();
			_context.DoMouseClick(me);
			if (me.Handled && me.ShouldRepaint)
				Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			if (_renderer == null || !_allowZooming)
				return;

			var p = e.Location;
			// A standard wheel notch of 120 gives a zoom delta of 0.24, anchored at the cursor so
			// the point under it stays put.
			_renderer.FlexMap.ZoomDelta(e.Delta / 500d, (PointF)p);
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
				Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			if (_context == null)
				return;

			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			if (_context == null)
				return;

			var args = new MapEventArgs();
			_context.DoLostFocus(args);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			RenderToGraphic(e.Graphics, new RectangleF(0, 0, Width, Height), false);
		}

		/// <summary>
		/// Shared by OnPaint and asynchronous export, so it always renders through the cached
		/// _context and its NormalMapDevice. Setting _rendered first makes Translate, CenterTo and
		/// ZoomAt return quietly, and SetZoomCenter rebuild the renderer, instead of throwing once
		/// any paint has been attempted, even if the renderer has since been dropped by NotifyChanges.
		/// </summary>
		private void RenderToGraphic(Graphics g, RectangleF rect, bool mergeTiles)
		{
			_rendered = true;

			EnsureRender();

			_context.Device.MergeTiles = mergeTiles;
			_context.RightToLeft = RightToLeft == RightToLeft.Yes;
			_context.Graphics = g;
			if (_useAntiAliasedGraphics)
				g.SmoothingMode = SmoothingMode.AntiAlias;

			// Any exception thrown while rendering is swallowed, so one failed frame leaves a
			// partly drawn control rather than ending the paint message; the focus rectangle below
			// is still drawn.
			try
			{
				_renderer.Render(_context, rect);
			}
			catch (Exception)
			{
			}

			// draw focus rectangle
			if (Focused)
			{
				var focusRect = ClientRectangle;
				focusRect.Inflate(-2, -2);
				ControlPaint.DrawFocusRectangle(g, focusRect);
			}
		}

		/// <summary>
		/// Creates the renderer and the screen rendering context lazily. The context and its device
		/// live for the whole life of the control, so the tile cache and the TileLoad subscription
		/// are created only once.
		/// </summary>
		private void EnsureRender()
		{
			if (_renderer == null)
				_renderer = new MapRenderer(this);
			if (_context == null)
			{
				var device = new NormalMapDevice(this);
				// Tiles arrive asynchronously; each one raises TileLoaded and schedules a repaint
				// that draws it.
				device.TileLoad += (sender, eArgs) =>
				{
					OnTileLoaded();
					Invalidate();
				};
				_context = new RenderingContext(device);
			}
		}

		/// <summary>
		/// Cached tiles belong to the old source and must not be shown once the source changes. If
		/// nothing has rendered yet there is no cache to clear.
		/// </summary>
		private void OnTileSourceChanged(object sender, EventArgs eArgs)
		{
			if (_context == null)
				return;

			_context.Device.ClearTileCache();
		}

		/// <summary>
		/// Pan tool offsets go through Translate, so they follow the same rules for calls made
		/// before rendering.
		/// </summary>
		private void OnPanToolPan(object sender, PanEventArgs e)
		{
			Translate(e.X, e.Y);
		}

		private void OnZoomToolZoomChanged(object sender, ZoomEventArgs e)
		{
			if (_renderer == null)
				return;

			// The tool reports an absolute zoom that is turned into a delta around the current
			// center. Changes of 0.01 or less are ignored, so the slider does not cause repeated
			// tiny rerenders.
			var delta = e.Zoom - _renderer.FlexMap.Zoom;
			if (Math.Abs(delta) > 0.01)
			{
				_renderer.FlexMap.ZoomDelta(delta);
				if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center))
					Invalidate();
			}
		}

		#endregion

		#region INotify
		void ISupportInitialize.BeginInit()
		{
			BeginUpdate();
		}
		void ISupportInitialize.EndInit()
		{
			// Designer initialization sets many properties while updating, and all their
			// NotifyChanges calls are swallowed. The renderer is therefore rebuilt once here. No
			// repaint is forced, because the first paint will render anyway.
			ResetRenderer();
			EndUpdate(false);
		}
		void INotify.NotifyChanges()
		{
			NotifyChanges();
		}
		/// <summary>
		/// While between BeginUpdate and EndUpdate, changes are ignored and are not queued. EndInit
		/// resets the renderer itself for that reason, whereas a plain EndUpdate only invalidates,
		/// so the stale renderer survives until the next NotifyChanges.
		/// </summary>
		private void NotifyChanges()
		{
			if (_updating)
				return;

			// Dropping the renderer forces the next paint to rebuild it from the current
			// properties, coordinate system and layers. The context and its tile cache are kept.
			ResetRenderer();
			Invalidate();
		}
		#endregion

		#region Designer generated code

		private System.ComponentModel.IContainer components;

		#region ShowAboutBox

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox() { C1.Util.Licensing.ProviderInfo.ShowAboutBox(this); }
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}


		#endregion
	}
}
