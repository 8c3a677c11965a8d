/*
 * Supplies fill styling, hit testing and small helpers for the chart. FillStyle holds fill
 * settings and builds GDI+ brushes only when asked, caching them. Each setter disposes the cached
 * brush its change invalidates and reports the change through the parent's iNotifyChanges.
 * FillStyleConverter trims the property grid to the settings that matter for the current fill
 * type. Utils tests a mouse position against a chart group's points, series or filled polygons
 * using the group's coordinate lookups and plot cache. Keywords turns named tokens in a string
 * into composite-format items and formats them, and ShowTooltipEventArgs carries tooltip text with
 * group, series and point indices.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.Util;
using C1.Util.Localization;
using C1.Util.VisualEffects;
using C1.Win.C1ChartBase;
using umath = System.Math;

namespace C1.Win.C1Chart
{
	internal class FillStyleConverter : c1ChartTypeConverter
	{
		/// <summary>
		/// Order in which the filtered properties are shown in the grid, applied through
		/// PropertyDescriptorCollection.Sort.
		/// </summary>
		static string[] sort = new string[] { "FillType", "Color1", "Color2", "Alpha", "GradientStyle", "HatchStyle", "Image", 
									"OutlineColor", " OutlineThickness" };
		/// <summary>
		/// Membership is tested with IndexOf on these space-separated strings, so a property passes
		/// when its name occurs anywhere in the string; for example "Color1" is found in the solid,
		/// hatch and gradient lists.
		/// </summary>
		static string solidProps = "FillType Alpha Color1 OutlineColor OutlineThickness";
		static string hatchProps = "FillType Alpha Color1 Color2 HatchStyle OutlineColor OutlineThickness";
		static string gradProps = "FillType Alpha Color1 Color2 GradientStyle OutlineColor OutlineThickness";
		static string textProps = "FillType Image OutlineColor OutlineThickness";
		/// <summary>
		/// Filters only when a context and an attribute filter are given and the filter contains a
		/// BrowsableAttribute set to true, and only for a FillStyle value; every other call falls
		/// back to the base converter.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties( ITypeDescriptorContext context, object value, Attribute[] attrs )
		{
			if ( context != null && attrs != null )
			{
				bool browsable = false;
				// if property here browsable then we can provide custom property grid
				foreach ( Attribute a in attrs )
				{
					if ( a is BrowsableAttribute && ((BrowsableAttribute)a).Browsable )
					{
						browsable = true;
						break;
					}
				}
				if ( browsable )
				{
					FillStyle fs = value as FillStyle;
					if ( fs != null )
					{
						PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
						foreach ( PropertyDescriptor pd in TypeDescriptor.GetProperties(value, attrs) )
						{
							// A FillType value outside these four cases adds no property, leaving
							// an empty collection.
							switch ( fs.FillType )
							{
								case FillTypeEnum.Hatch: // in custom property grid display only desired 
									if ( hatchProps.IndexOf(pd.Name) != -1 )
										props.Add(pd);
									break;
								case FillTypeEnum.Gradient:
									if ( gradProps.IndexOf(pd.Name) != -1 )
										props.Add(pd);
									break;
								case FillTypeEnum.Texture:
									if ( textProps.IndexOf(pd.Name) != -1 )
										props.Add(pd);
									break;
								case FillTypeEnum.SolidColor:
									if ( solidProps.IndexOf(pd.Name) != -1 )
										props.Add(pd);
									break;
							}
						}
						return props.Sort(sort);
					}
				}
			}
			return base.GetProperties(context, value, attrs);
		}
		/// <summary>
		/// Returning true lets the property grid expand a FillStyle into its sub-properties.
		/// </summary>
		public override bool GetPropertiesSupported( ITypeDescriptorContext context)
		{
			return true;
		}
	}
    [
    TypeConverter( typeof( FillStyleConverter ) ),
    Editor(typeof(C1.Win.C1Chart.FillStyleEditor), typeof( UITypeEditor ) )
    ]
	public class FillStyle:IDisposable
	{
		/// <summary>
		/// Field initial values are the defaults that IsDefaultExcludingColor1,
		/// ShouldSerializeColor2 and the DefaultValue attributes compare against.
		/// </summary>
		FillTypeEnum _ft = FillTypeEnum.SolidColor;
		HatchStyleEnum _hs = HatchStyleEnum.Horizontal; 
		Color _clr1 = Color.Empty; 
		Color _clr2 = Color.White;
		Image _img = null;
		/// <summary>
		/// Receives NotifyChanges calls; Color1 also reads from and writes to its LineStyle when it
		/// is a ChartDataSeries or PointStyle.
		/// </summary>
		internal iNotifyChanges _parent;

		// private vars
		private SolidBrush	_sbrush = null;
		/// <summary>
		/// Texture, hatch and gradient brushes are created by GetBrush and disposed by the setters
		/// whose values they depend on.
		/// </summary>
		private TextureBrush _tbrush = null; 
		private HatchBrush _hbrush = null; 
		private Brush _gbrush = null; 

		Color _outlineColor = Color.Empty; 
		int _outlineThickness = 1; 
		byte _alpha = 255;
		GradientStyleEnum _gs = GradientStyleEnum.Horizontal; 
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public FillStyle()
		{
		}
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public FillStyle( iNotifyChanges parent )
		{
			_parent = parent;
		}
		#region IDisposable Members

		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public void Dispose()
		{
			if ( _sbrush != null )
			{
				_sbrush.Dispose();
				_sbrush = null;
			}
			if ( _tbrush != null )
			{
				_tbrush.Dispose();
				_tbrush = null;
			}
			if ( _hbrush != null )
			{
				_hbrush.Dispose();
				_hbrush = null;
			}
			if ( _gbrush != null )
			{
				_gbrush.Dispose();
				_gbrush = null;
			}
            // The image is only let go, not disposed: it is assigned from outside or shared via
            // Copy, so its owner keeps that responsibility.
            if ( _img != null )
            {
                _img = null;
            }
		}

		#endregion

		/// <summary>
		/// Leaves the solid brush alone, because GetSolidBrush updates that brush's color in place
		/// on every call.
		/// </summary>
		void ClearColorBrushes()
		{
			if ( _tbrush != null )
			{
				_tbrush.Dispose();
				_tbrush = null;
			}
			if ( _hbrush != null )
			{
				_hbrush.Dispose();
				_hbrush = null;
			}
			if ( _gbrush != null )
			{
				_gbrush.Dispose();
				_gbrush = null;
			}
		}

		/// <summary>
		/// Without a parent, changes are stored but not reported.
		/// </summary>
		internal void NotifyChanges()
		{
			if ( _parent != null )
				_parent.NotifyChanges();
		}

		/// <summary>
		/// Copies settings but not the parent or cached brushes; the image reference is shared, and
		/// disposing either fill leaves the image to its owner.
		/// </summary>
		internal void Copy( FillStyle fs )
		{
			_alpha = fs._alpha;
			_clr1  = fs._clr1;
			_clr2  = fs._clr2;
			_ft    = fs._ft;
			_gs    = fs._gs;
			_hs    = fs._hs;
			_img   = fs._img;
			_outlineColor = fs._outlineColor;
			_outlineThickness = fs._outlineThickness; 
		}

		[
		C1Description("Gets or sets the fill color"),
		RefreshProperties(RefreshProperties.All),
		XmlAttribute()
		]
		public Color Color1 {
			get
			{
				// With a series or point style as parent, the color comes from the parent's
				// LineStyle, so _clr1 is not what the getter returns.
				if ( _parent is ChartDataSeries )
					return ((ChartDataSeries)_parent).LineStyle.Color;
				if ( _parent is PointStyle  )
					return ((PointStyle)_parent).LineStyle.Color;
				return _clr1;
			}
			set
			{
				// The comparison uses the stored _clr1 rather than the getter's value, and the new
				// color is then written through to the parent's LineStyle.
				if ( _clr1 != value )
				{
					_clr1 = value;
					if ( _parent is ChartDataSeries )
						((ChartDataSeries)_parent).LineStyle.Color = value;
					else if ( _parent is PointStyle )
						((PointStyle)_parent).LineStyle.Color = value;
					ClearColorBrushes();
					NotifyChanges();
				}
			}
		}
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeColor1()
		{
			// Color1 is serialized only when a parent exists and is neither a series nor a point
			// style; a parentless fill never serializes it.
			return ( _parent != null && !(_parent is ChartDataSeries) && !(_parent is PointStyle) );
		}
		[
		C1Description("Gets or sets the second fill color"),
		RefreshProperties(RefreshProperties.All),
		XmlAttribute()
		]
		public Color Color2 {
			get
			{
				return _clr2;
			}
			set
			{
				if ( _clr2 != value )
				{
					_clr2 = value;
					ClearColorBrushes();
					NotifyChanges();
				}
			}
		}
		[Browsable(false), EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeColor2()
		{
			// Serialized only when it differs from the White default.
			return _clr2 != Color.White;
		}
		[
		C1Description("Gets or sets the color filled region outlines."),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(typeof(Color), ""),
		XmlAttribute()
		]
		public Color OutlineColor
		{
			get
			{
				return _outlineColor;
			}
			set
			{
				if ( _outlineColor != value )
				{
					_outlineColor = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Restores the default without notifying the parent.
		/// </summary>
		public void ResetOutlineColor()
		{
			_outlineColor = Color.Empty;
		}
		[
		C1Description("Gets or sets the thickness of filled region outlines."),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(1),
		XmlAttribute()
		]
		public int OutlineThickness
		{
			get
			{
				return _outlineThickness;
			}
			set
			{
				if ( _outlineThickness != value )
				{
					_outlineThickness = value;
					NotifyChanges();
				}
			}
		}
		[
		C1Description("Gets or sets the fill type"),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(FillTypeEnum.SolidColor),
		XmlAttribute()
		]
		public FillTypeEnum FillType {
			get
			{
				return _ft;
			}
			set
			{
				// No brush is cleared, because GetBrush chooses the brush by _ft and cached
				// brushes of other types stay valid.
				if ( _ft != value )
				{
					_ft = value;
					NotifyChanges();
				}
			}
		}

		[
		C1Description("Gets or sets the fill gradient style"),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(GradientStyleEnum.Horizontal),
		XmlAttribute()
		]
		public GradientStyleEnum GradientStyle {
			get
			{
				return _gs;
			}
			set
			{
				if ( _gs != value )
				{
					_gs = value;
					// The gradient brush is dropped, but the parent is told only when the fill is
					// actually drawn as a gradient.
					if ( _gbrush != null )
					{
						_gbrush.Dispose();
						_gbrush = null;
					}
					if ( _ft == FillTypeEnum.Gradient )
						NotifyChanges();
				}
			}
		}

		[
		C1Description("Gets or sets the fill hatch style"),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(HatchStyleEnum.Horizontal),
		XmlAttribute()
		]
		public HatchStyleEnum HatchStyle {
			get
			{
				return _hs;
			}
			set
			{
				if ( _hs != value )
				{
					
					_hs = value;
					if ( _hbrush != null )
					{
						_hbrush.Dispose();
						_hbrush = null;
					}
					if ( _ft == FillTypeEnum.Hatch )
						NotifyChanges();
				}
			}
		}
		[
		C1Description("Gets or sets the fill image"),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Image Image {
			get
			{
				return _img;
			}
			set
			{
				if ( _img != value )
				{
					// The texture brush is disposed before the reference changes; the old image
					// itself is not disposed.
					if ( _tbrush != null )
					{
						_tbrush.Dispose();
						_tbrush = null;
					}
					_img = value; 
					if ( _ft == FillTypeEnum.Texture )
						NotifyChanges();
				}
			}
		}

		[
		C1Description("Gets or sets the fill alpha value (transparency)"),
		RefreshProperties(RefreshProperties.All),
		DefaultValue((byte)255),
		XmlAttribute()
		]
		public byte Alpha {
			get
			{
				return _alpha;
			}
			set
			{
				if ( _alpha != value )
				{
					_alpha = value;
					// Alpha feeds both AlphaColor1 and AlphaColor2, so every color-based brush is
					// invalid after a change.
					ClearColorBrushes();
					NotifyChanges();
				}
			}
		}

		internal bool IsDefaultExcludingColor1
		{
			get
			{
				// True when every setting equals its field default apart from Color1, whose
				// default depends on the parent.
				return ( ( _ft == FillTypeEnum.SolidColor ) && ( _hs == HatchStyleEnum.Horizontal ) && ( _gs == GradientStyleEnum.Horizontal ) && ( _img == null ) &&
					( _alpha == 255 ) && ( _outlineColor.IsEmpty ) && ( _outlineThickness == 1 ) && !ShouldSerializeColor2() );
			}
		}

		internal bool IsDefault
		{
			get
			{
				return IsDefaultExcludingColor1 && ! ShouldSerializeColor1();
			}
		}

		internal Color AlphaColor1
		{
			get
			{
				// Alpha is applied only to a fully opaque color: Color1 (255,200,0,0) with Alpha
				// 128 gives (128,200,0,0), while a Color1 whose own A is 100 is returned
				// unchanged.
				if ( Color1.A == 255 && _alpha != 255 )
					return Color.FromArgb(_alpha,Color1);
				return Color1;
			}
		}

		internal Color AlphaColor2
		{ 
			get
			{ 
				if ( Color2.A == 255 && _alpha != 255 )
					return Color.FromArgb(_alpha,Color2);
				return Color2;
			}
		}

		/// <summary>
		/// Reuses one SolidBrush and only changes its color when it differs, so callers must not
		/// dispose the returned brush.
		/// </summary>
		internal Brush GetSolidBrush()
		{
			Color c = AlphaColor1;
			if ( _sbrush != null )
			{
				if ( _sbrush.Color != c )
					_sbrush.Color = c;
			}
			else
				_sbrush = new SolidBrush(c);

			return _sbrush;
		}
        /// <summary>
        /// The function that creates and return wither solid brush or one of gradient/texture/hatch brushes
        /// </summary>
        /// <param name="r">the rectangle  for which the brush will be created </param>
        /// <returns>the brush of the FillType type created considering this.Color1/2, this.Alpha and  the dimenstions of rectangle <c>r</c></returns>
        internal Brush GetBrush(RectangleF r)
		{
			Color color1 = AlphaColor1;
			Color color2 = AlphaColor2;
			// Whenever a style is None, the image is null or texture creation fails, control falls
			// through to the solid brush below.
			switch ( _ft )
			{
				case FillTypeEnum.Gradient :
					if ( _gs != GradientStyleEnum.None )
					{
						// A gradient depends on the rectangle, so it is rebuilt on every call and
						// the previous one disposed; a zero-size rectangle yields null, and so can
						// CreateGradientBrush.
						if ( r.Width == 0 || r.Height == 0 )
							return null;
						if ( _gbrush != null )
							_gbrush.Dispose(); 
						_gbrush = CreateGradientBrush(color1,color2,r,_gs);
						return _gbrush;
					}
					break;
				case FillTypeEnum.Hatch :
					if ( _hs != HatchStyleEnum.None )
					{
                        if (_hbrush == null)
                        {
							// Color2 is the hatch line color and Color1 the background; the brush
							// is cached until a color, alpha or hatch style change clears it.
							_hbrush = new HatchBrush((HatchStyle)_hs,color2,color1);
                        }
                        return _hbrush;
					}
					break;
				case FillTypeEnum.Texture :
					if ( _img != null )
					{
						if ( _tbrush == null )
						{
							try
							{
								// If the image cannot make a texture brush, the exception is
								// swallowed and the solid brush is returned instead.
								_tbrush = new TextureBrush(_img,WrapMode.Tile);
								return _tbrush;
							}
							catch(Exception)
							{
								_tbrush = null;
							}
						}
						else
							return _tbrush;
					}
					break;
			}
			return GetSolidBrush();
		}

		internal static Brush CreateGradientBrush( Color color1, Color color2, RectangleF r, GradientStyleEnum gradtype )
		{
			PointF point1 = PointF.Empty;
			PointF point2 = PointF.Empty;
			PathGradientBrush pb = null;

			// Empty colors or a rectangle one unit or less in either direction produce no brush.
			if ( color1.IsEmpty || color2.IsEmpty || r.Width <= 1 || r.Height <= 1 )
				return null;

			switch ( gradtype )
			{
				case GradientStyleEnum.Horizontal :
					point1.X = r.Left;
					point1.Y = r.Top;
					point2.X = r.Right;
					point2.Y = r.Top;
					break;
				case GradientStyleEnum.Vertical :
					point1.X = r.Left;
					point1.Y = r.Top;
					point2.X = r.Left;
					point2.Y = r.Bottom;
					break;
				// Diagonal runs from the bottom-left to the top-right corner; DiagonalBack runs
				// from top-left to bottom-right.
				case GradientStyleEnum.Diagonal :
					point1.X = r.Left;
					point1.Y = r.Bottom;
					point2.X = r.Right;
					point2.Y = r.Top;
					break;
				case GradientStyleEnum.DiagonalBack :
					point1.X = r.Left;
					point1.Y = r.Top;
					point2.X = r.Right;
					point2.Y = r.Bottom;
					break;
				// Builds an ellipse with the rectangle's aspect ratio that encloses its corners.
				// For 200x100, xrat is 4, hw is truncated sqrt(100² + 4·50²) = 141 plus 1, and hh
				// is truncated sqrt(100²/4 + 50²) = 70 plus 1. The corner (100,50) then lies just
				// inside the ellipse, so color2 is reached only outside the rectangle.
				case GradientStyleEnum.Radial :
					float cx = (r.Left + r.Right) * 0.5f;
					float cy = (r.Top + r.Bottom) * 0.5f;
					GraphicsPath path = new GraphicsPath();
					double xrat = (double)r.Width / (double)r.Height;
					xrat *= xrat;
					double wdt2 = umath.Abs(r.Width * 0.5);
					double wd2_2 = wdt2 * wdt2;
					double htt2 = umath.Abs(r.Height * 0.5);
					double ht2_2 = htt2 * htt2;
					int hw = (int)umath.Sqrt(wd2_2 + xrat * ht2_2) + 1;
					int hh = (int)umath.Sqrt(wd2_2 / xrat + ht2_2) + 1;
					path.AddEllipse(cx - hw,cy - hh,hw * 2,hh * 2);
					pb = new PathGradientBrush(path);
					pb.CenterPoint = new PointF(cx,cy);
					pb.CenterColor = color1;
					pb.SurroundColors = new Color[] { color2 };
					return pb;
				case GradientStyleEnum.FromCenter :
					// The four corners get color2 and the center color1, so the color fades
					// outward toward each corner.
					pb = new PathGradientBrush(new PointF[] {
															new PointF(r.Left,r.Top), // top left
															new PointF(r.Left,r.Bottom),
															new PointF(r.Right,r.Bottom),
															new PointF(r.Right,r.Top)
														});
					pb.CenterPoint = new PointF((r.Left + r.Right) / 2,(r.Top + r.Bottom) / 2);
					pb.CenterColor = color1;
					pb.SurroundColors = new Color[] { color2,color2,color2,color2 };
					return pb;
				case GradientStyleEnum.VerticalCenter :
					cy = (r.Top + r.Bottom) * 0.5f;
					// Color1 sits at the center and at the mid-height points of the left and right
					// edges, and color2 at the four corners, so the color changes from the middle
					// toward the top and bottom.
					pb = new PathGradientBrush(new PointF[] {    
																 new PointF(r.Left,r.Top),
																 new PointF(r.Left,cy),
																 new PointF(r.Left,r.Bottom),
																 new PointF(r.Right,r.Bottom),
																 new PointF(r.Right,cy),
																 new PointF(r.Right,r.Top)
															 });
					pb.CenterColor = color1;
					pb.SurroundColors = new Color[] { color2,color1,color2,color2,color1,color2 };
					return pb;
				case GradientStyleEnum.HorizontalCenter :
					cx = (r.Left + r.Right) * 0.5f;
					// Color1 sits at the midpoints of the top and bottom edges, so the color
					// changes from the middle toward the left and right.
					pb = new PathGradientBrush(new PointF[] {
																 new PointF(r.Left,r.Top),
																 new PointF(r.Left,r.Bottom),
																 new PointF(cx,r.Bottom),
																 new PointF(r.Right,r.Bottom),
																 new PointF(r.Right,r.Top),
																 new PointF(cx,r.Top)
															 });
					pb.CenterColor = color1;
					pb.SurroundColors = new Color[] { color2,color2,color1,color2,color2,color1 };
					return pb;
				case GradientStyleEnum.DiagonalCenter:
					pb = new PathGradientBrush(new PointF[] {
																new PointF(r.Left,r.Top), // top left
																new PointF(r.Left,r.Bottom),
																new PointF(r.Right,r.Bottom),
																new PointF(r.Right,r.Top)
															});
					pb.CenterColor = color1;
					// Color1 at the top-left and bottom-right corners and color2 at the other two,
					// so color1 runs along that diagonal.
					pb.SurroundColors = new Color[] { color1,color2,color1,color2 };
					return pb;
				case GradientStyleEnum.DiagonalBackCenter:
					pb = new PathGradientBrush(new PointF[] {
																new PointF(r.Left,r.Top), // top left
																new PointF(r.Left,r.Bottom),
																new PointF(r.Right,r.Bottom),
																new PointF(r.Right,r.Top)
															});
					pb.CenterColor = color1;
					// The mirror of DiagonalCenter: color1 at the bottom-left and top-right
					// corners.
					pb.SurroundColors = new Color[] { color2,color1,color2,color1 };
					return pb;
				default:
					return null; // no gradient
			}
			// Reached only by the four linear styles, which set the two end points above.
			return new LinearGradientBrush(point1,point2,color1,color2);
		}
	}
	internal class Utils
	{
		/// <summary>Moves the form, if needed, so that it lies within the working area of the chart's screen.</summary>
		internal static void AdjustFormPosition(Control chart, Form form)
		{
			// Clamps the form inside the working area. With an area 1920 wide and a form 400 wide
			// at X 1700, Min gives 1520 and Max keeps 1520. A form wider than the area ends up
			// with its left edge at wa.Left, because Max is applied last.
			Rectangle wa = Screen.FromControl(chart).WorkingArea;
			Rectangle r = new Rectangle(form.DesktopLocation, form.Size);
			r.X = Math.Max(wa.Left, Math.Min(r.X, wa.Right - r.Width));
			r.Y = Math.Max(wa.Top, Math.Min(r.Y, wa.Bottom - r.Height));
			form.DesktopLocation = r.Location;
		}

		#region Hit Detection Code

		/// <summary>
		/// CoordToDataIndex supplies the nearest series, point and distance di. The tolerance then
		/// depends on chart type: symbol size converted to absolute units for line-like charts, and
		/// exact containment (di 0) for pie, bar and Gantt. Bubble uses the bubble rectangle,
		/// candles half the symbol size, and HiLo half the line thickness. Any other chart type
		/// reports no hit.
		/// </summary>
		public static bool Test(ChartGroup cg, int x, int y, ref int si, ref int pi)
		{
			int di = -1;
			if ( cg.CoordToDataIndex(x,y,CoordinateFocusEnum.XandYCoord,ref si,ref pi,ref di) )
			{
				SmartPainterEngine eng = cg._chart.SmartPainterEngine;
				ChartDataSeries cds = null;
				switch ( cg.ChartType )
				{
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.Step :
						cds = (ChartDataSeries)cg.ChartData[si];
						return ( di <= eng.ToAbsoluteValue((float)cds.SymbolStyle.Size ) );
					case Chart2DTypeEnum.Pie :
					case Chart2DTypeEnum.Bar :
					case Chart2DTypeEnum.Gantt:
						return ( di == 0 );
					case Chart2DTypeEnum.Bubble :
						Rectangle r = cg.DataIndexToRect(si,pi);
						if ( r.IsEmpty )
							return ( di == 0 );
						return r.Contains(x,y);
					case Chart2DTypeEnum.Candle :
						cds = (ChartDataSeries)cg.ChartData[si];
						return di <= ( cds.SymbolStyle.Size / 2 );
					case Chart2DTypeEnum.HiLo :
					case Chart2DTypeEnum.HiLoOpenClose :
						cds = (ChartDataSeries)cg.ChartData[si];
                        return di <= cds.LineStyle.Thickness / 2;
					default :
						break;
				}
			}
			return false;
		}
		static bool TestAreaSeries( ChartGroup cg, int x, int y, ref int si )
		{
			bool found = false;
			// Hit testing works on polygons stored in the xy plot cache; without that cache there
			// is nothing to test.
			xyCache cacheXY = cg.m_plotCache as xyCache;
			if ( cacheXY == null ) 
				return false;
			if ( cacheXY.pathPointsList != null && cacheXY.pathPointsList.Count > 0 )
			{
				if ( cg.ChartType == Chart2DTypeEnum.Area || cg.ChartType == Chart2DTypeEnum.Histogram )
				{
					// Scans from the last polygon to the first, so the polygon added last, which
					// is drawn over the others, wins.
					for ( int i = cacheXY.pathPointsList.Count -1; i >= 0; i-- )
					{
						noCache.pathPoints pth = cacheXY.pathPointsList[i] as noCache.pathPoints;
						if ( pth != null && baseChartUtils.IsOnAnyPolygon( pth.PathPoints.Length, pth.PathPoints, x, y ) )
						{
							si = pth.SeriesIndex;
							found = true;
							break;
						}
					}
				}
			}
			if ( cg.Is3DPlot && cacheXY.polyList != null ) 
			{
				if ( cacheXY.polyList.Count == 0 )
					return false;
				for ( int j = 0; j < cacheXY.polyList.Count; j++ ) 
				{
					IndexedPoly ip = (IndexedPoly)cacheXY.polyList[j];
					if ( baseChartUtils.IsOnAnyPolygon(ip.pts.Length,ip.pts, x, y) ) 	
					{
						// Only the first matching 3D polygon is taken when nothing was found
						// before. If the 2D pass already found a series, a polygon replaces it
						// only when its series index is higher; otherwise the scan goes on.
						if ( !found ) 
						{
							si = ip._series;
							found = true;
							break;
						}
						if ( si >= 0 && si < ip._series ) 
						{
							si = ip._series;
							found = true;
							break;
						}
					}  				
				}	
			}
			return  found;
		}
		public static bool TestSeries( ChartGroup cg, int x, int y, ref int si )
		{
			int dist = -1;
			// Area charts, 3D XY plots with a polygon cache and histograms with area or polygon
			// data are tested against filled shapes instead of by distance.
			bool ribbon = ( cg.ChartType == Chart2DTypeEnum.XYPlot && cg.Is3DPlot && cg.m_plotCache != null && ((xyCache)cg.m_plotCache).polyList != null );
			bool histo = ( ( cg.ChartType == Chart2DTypeEnum.Histogram ) && cg.m_plotCache != null && ( ((xyCache)cg.m_plotCache).areaPointsList != null || ((xyCache)cg.m_plotCache).polyList != null ) );
			if ( cg.ChartType == Chart2DTypeEnum.Area || ribbon || histo )
			{
				return TestAreaSeries(cg,x,y,ref si);
			}
			if ( cg.CoordToSeriesIndex(x,y,PlotElementEnum.Series,ref si, ref dist ) )
			{
				SmartPainterEngine eng = cg._chart.SmartPainterEngine;
				switch ( cg.ChartType )
				{
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.Step :
						ChartDataSeries cds = (ChartDataSeries)cg.ChartData[si];
						// A line-like series is hit when the distance is within its line
						// thickness, converted to absolute units, plus 2.
						return dist <= eng.ToAbsoluteValue((float)cds.LineStyle.Thickness ) + 2;
					case Chart2DTypeEnum.Pie :
					case Chart2DTypeEnum.Bar :
					case Chart2DTypeEnum.Bubble :
					case Chart2DTypeEnum.HiLo :
					case Chart2DTypeEnum.HiLoOpenClose :
					case Chart2DTypeEnum.Candle :
					case Chart2DTypeEnum.Gantt:
						return ( dist == 0 );
					default :
						break;
				}
			}
			return false;  
		}
		public static bool TestSeries( ChartGroup cg, int x, int y, int mindist, ref int si )
		{
			int dist = -1;
			PlotElementEnum pe = PlotElementEnum.Points;
			// Line-like charts and histograms measure distance to the series line; all other types
			// measure it to the points.
			if ( cg.ChartType == Chart2DTypeEnum.XYPlot || cg.ChartType == Chart2DTypeEnum.Step || cg.ChartType == Chart2DTypeEnum.Polar || cg.ChartType == Chart2DTypeEnum.Radar || cg.ChartType == Chart2DTypeEnum.Histogram)
				pe = PlotElementEnum.Series;
			if ( cg.CoordToSeriesIndex(x,y,pe,ref si, ref dist ) )
			{
				switch ( cg.ChartType )
				{
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.Step :
                    case Chart2DTypeEnum.Histogram :
						ChartDataSeries cds = (ChartDataSeries)cg.ChartData[si];
						// Unlike the other overload, thickness is not converted: thickness 2 with
						// mindist 3 accepts distances up to 5.
						return dist <= cds.LineStyle.Thickness + mindist;
					case Chart2DTypeEnum.Pie :
					case Chart2DTypeEnum.Bar :
					case Chart2DTypeEnum.Gantt:
						return ( dist == 0 );
					case Chart2DTypeEnum.Area :
					case Chart2DTypeEnum.Bubble :
					case Chart2DTypeEnum.HiLo :
					case Chart2DTypeEnum.HiLoOpenClose :
					case Chart2DTypeEnum.Candle :
						return dist <= mindist;
					default :
						break;
				}
			}
			return false;  
		}
		#endregion
	}

	/// <summary>
	/// Maps token strings to values for substitution by Replace.
	/// </summary>
	internal class Keywords
	{
		Hashtable _words = new Hashtable();
		internal object this[ string name ] 
		{
			set
			{
				_words[name] = value;
			}
			get
			{
				return _words[name];
			}
		}
		internal void Clear()
		{
			_words.Clear();
		}
		/// <summary>
		/// First counts the keys present in the string. It then replaces each key, in Hashtable
		/// order, with its index digits and runs String.Format with the matching values. A key
		/// written with braces therefore becomes a format item: key "{v}" mapped to 5 turns "Value
		/// {v}" into "Value {0}" and then "Value 5". A key without braces just becomes a bare
		/// number.
		/// </summary>
		internal string Replace( string s )
		{
			string outStr = s;
			int cnt = 0;
			foreach ( string k in _words.Keys )
			{
				if ( outStr.IndexOf( k ) != -1 )
					cnt++;
			}
			if ( cnt > 0 )
			{
				// Sized to the number of keys found, so indices 0..cnt-1 line up with the format
				// items created.
				object[] oo = (object[])Array.CreateInstance( typeof( object ), cnt ); 
				cnt = 0;
				foreach ( string k in _words.Keys )
				{
					if ( outStr.IndexOf( k ) != -1 )
					{
						oo[cnt] = _words[k];
						outStr = outStr.Replace( k, cnt.ToString() );
						cnt++;
					}
				}
				// If formatting throws, the exception is swallowed and the numbered string is
				// returned.
				try
				{
					outStr = String.Format( outStr, oo );
				}
				catch {}
			}
			return outStr;
		}
	}
	/// <summary>
	/// Group, series and point indices stay -1 when only the text is given; TooltipText is
	/// settable, so handlers can change what is shown.
	/// </summary>
	public class ShowTooltipEventArgs : EventArgs
	{
		private string _tt = "";
		private int _gi = -1;
		private int _si = -1;
		private int _pi = -1;
		internal ShowTooltipEventArgs(string tt)
		{
			_tt = tt;
		}
		internal ShowTooltipEventArgs(string tt, int gi, int si, int pi)
		{
			_tt = tt;
			_gi = gi;
			_si = si;
			_pi = pi;
		}
		[C1Description("Gets or sets the tooltip text.")]
		public string TooltipText
		{
			get
			{
				return _tt;
			}
			set
			{
				_tt = value;
			}
		}
		[C1Description("Gets the chart group index.")]
		public int GroupIndex
		{
			get
			{
				return _gi;
			}
		}
		[C1Description("Gets the data series index.")]
		public int SeriesIndex
		{
			get
			{
				return _si;
			}
		}
		[C1Description("Gets the data point index.")]
		public int PointIndex
		{
			get
			{
				return _pi;
			}
		}
	}
}
