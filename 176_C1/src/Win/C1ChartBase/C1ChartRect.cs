using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;

using C1.Util.Styles;
using C1.Util.Styles.Borders;
using C1.Util.Localization;

namespace C1.Win.C1ChartBase
{
	#region baseChartRect class

	/// <summary>
	/// Lowest level implementation of a rectangular element to be part of the chart.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class baseChartRect : iChartRect
	{

		// protected members
		protected internal bool					m_visible;		// visibility
		protected internal baseChartStyle		m_ChartStyle;	// node style

		protected internal iChartRect			m_owner;		// chart control or grid
		protected internal CompassEnum			m_compass;		// positioning according to compass direction
		protected internal bool					m_ignoreChanges = false;	// indicates that changes should not be notified
		internal int							m_regionCode = 0;
		// zero indicates that this does not filer and must be checked elsewhere
		// >0 specifies filter code
		// 1 - north
		// 2 - east
		// 3 - south
		// 4 - west
		// 5 - top
		// 6 - bottom
		// 13 - left
		// 14 - right


		// protected fields
		protected internal string		m_text = "";
		protected internal Point		m_location = new Point(-1, -1);
		protected internal Point		m_locationDefault = new Point(-1, -1);
		protected internal Size			m_size = new Size(-1, -1);
		protected internal Size			m_sizeDefault = new Size(-1, -1);
		protected internal int			m_rectMargin = 25;
		protected internal int			m_rectMarginPercent = 5;
		protected internal bool			m_sizeWithBorders = true;	// specifies whether the (desired) size includes border and margins (when determined automatically)
		internal baseChartMargin		m_margin = new baseChartMargin();
		/// <summary>
		/// Physical space for containing all chart elements, could be less than Boundary set by owner chart control sometimes
		/// </summary>
		internal Size					m_drawSize = Size.Empty;
		/// <summary>
		/// Tooltip text
		/// </summary>
		internal string					m_tt = "";


		# region private methods
		// 1. Constructors & internal methods

		internal baseChartRect()
		{
			// Set this as owner of margins
			m_margin.setOwner(this);
		}

		internal baseChartRect(iChartRect owner)
		{
			// Set this as owner of margins
			m_margin.setOwner(this);
			m_owner = owner;
		}

		internal void	setOwner(iChartRect owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Copy settings from another element.
		/// </summary>
		internal void	fromOther(baseChartRect other)
		{
			if (other == null)	return;

			m_text = other.Text;
			m_locationDefault = other.m_locationDefault;
			m_sizeDefault = other.m_sizeDefault;
			m_visible = other.m_visible;
			m_compass = other.m_compass;
			m_margin.fromOther(other.m_margin);
			m_tt = other.m_tt;
		}

		// UTILS
		internal int	intDiv(int num, int dvr)
		{
			return baseChartUtils.IntDiv(num, dvr);
		}

		internal int	half(int num)
		{
			return baseChartUtils.Half(num);
		}

		internal int	asInt(float fval)
		{
			return baseChartUtils.AsInt(fval);
		}

		internal int	asInt(double fval)
		{
			return baseChartUtils.AsInt(fval);
		}

		internal RectangleF	asRectF(Rectangle r)
		{
			return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
		}

		internal PointF		asPointF(Point p)
		{
			return new PointF((float)p.X, (float)p.Y);
		}

		internal void		SetDrawSize(Size sz)
		{
			m_drawSize = sz;
		}

		internal void		ResetDrawSize()
		{
			m_drawSize = Size.Empty;
		}

		# endregion		// Constructors & internal methods


		#region methods for consistent styles usage

		/// <summary>
		/// Construct a rectangle element with the specified owner and style.
		/// </summary>
		/// <param name="owner"></param>
		public baseChartRect(baseChartStyle c1Style, iChartRect owner)
		{
			m_owner = owner;
			m_ChartStyle = c1Style;
			if (m_ChartStyle != null)
			{
				m_ChartStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);
			}
			// Set this as owner of margins
			m_margin.setOwner(this);
		}


		/// <summary>
		/// Change the style the rectangle is belonging to.<br/>
		/// Includes proper adjustment of event handling.
		/// </summary>
		/// <param name="c1Style"></param>
		internal virtual void	setStyle(baseChartStyle c1Style)
		{
			if (m_ChartStyle != null)
			{
				m_ChartStyle.StyleChanged -= new baseChartStyleEventHandler(OnStyleChanged);
				m_ChartStyle = null;
			}
			m_ChartStyle = c1Style;
			// The old handler is removed first so the element never listens to two styles. A null
			// c1Style throws here after that detach.
			m_ChartStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);
		}


		/// <summary>
		/// Replace context for internal style.
		/// </summary>
		/// <param name="styleInNewContext">Style with a new styling context.</param>
		internal virtual void	replaceContext(baseChartStyle styleInNewContext)
		{
			m_ChartStyle.replaceStyle(styleInNewContext.utilStyle());
		}

		#endregion		// methods for consistent styles usage


		#region iChartRect interface
	
		/// <summary>
		/// RectChanged event
		/// </summary>
		public event baseChartRectEventHandler RectChanged;
	
		/// <summary>
		/// Method for handling RectChanged event
		/// </summary>
		/// <param name="e"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void OnRectChanged(baseChartRectEventArgs e)
		{
			if (!m_ignoreChanges)
			{
				// Local handlers fire first. Then the owning chart is marked dirty and repainted.
				// The event is not forwarded to the owner.
				if (RectChanged != null)
				{
					RectChanged(this, e);
				}
				// No propagation of event, owners are not interested
				if (m_owner != null)
				{
					baseChart tmpChartStyle = m_owner as baseChart;
					if (tmpChartStyle != null)
						tmpChartStyle.Dirty = true;
					m_owner.Invalidate();
				}
			}
		}


		/// <summary>
		/// Method to be called by the item and the owner to notify about the change
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void NotifyChanges()
		{
			if (!m_ignoreChanges)
			{
				// The element is repositioned before the event fires, so handlers see the new
				// location and size.
				this.doAutoPosition();

				baseChartRectEventArgs e = new baseChartRectEventArgs(this);
				this.OnRectChanged(e);
			}
		}


		internal virtual int getRegionCode(int XCoord, int YCoord)
		{
			int result = 0;

			if (m_visible)
			{
				// verify if coordinates are in the node rectangle
				if (_rect.Contains(XCoord, YCoord))	result = m_regionCode;	// specified in overridden class
			}

			return result;
		}


		#region	C1Rect interface

		internal int _left
		{
			get {return m_location.X;}
			// Setting the left edge keeps the right edge fixed: the location moves by delta and
			// the width shrinks by the same delta.
			set {int delta = value - m_location.X; m_location.X += delta; m_size.Width -= delta;}
		}

		internal int _right
		{
			get {return m_location.X + m_size.Width;}
			// Setting the right edge changes only the width, so the left edge stays where it is.
			set {int delta = value - (m_location.X + m_size.Width); m_size.Width += delta;}
		}

		internal int _top
		{
			get {return m_location.Y;}
			// Setting the top edge keeps the bottom edge fixed.
			set {int delta = value - m_location.Y; m_location.Y += delta; m_size.Height -= delta;}
		}

		internal int _bottom
		{
			get {return m_location.Y + m_size.Height;}
			set {int delta = value - (m_location.Y + m_size.Height); m_size.Height += delta;}
		}

		internal int _x
		{
			get {return m_location.X;}
			set {m_location.X = value;}
		}

		internal int _y
		{
			get {return m_location.Y;}
			set {m_location.Y = value;}
		}

		internal int _width
		{
			get {return m_size.Width;}
			set {m_size.Width = value;}
		}

		internal int _height
		{
			get {return m_size.Height;}
			set {m_size.Height = value;}
		}

		internal int _centerX
		{
			// The shift halves the width, rounding down for positive sizes. For example, X=10 and
			// width 21 gives 20.
			get {return m_location.X + (m_size.Width >> 1);}
		}

		internal int _centerY
		{
			get {return m_location.Y + (m_size.Height >> 1);}
		}

		internal Rectangle	_rect
		{
			// relation between Rectangle and C1Rect: Rectangle corresponds exactly to partial C1Rect
			get {return new Rectangle(m_location, m_size);}
		}


		/// <summary>
		/// Inner rectangle - considering borders
		/// </summary>
		internal Rectangle	_innerRect
		{
			get {return m_ChartStyle.GetInnermostRect(_rect);}
		}

		#endregion	// C1Rect interface


		// DRAWING --------------------------------------------------------------------
		internal virtual int	_calculateRectMargin(int width, int height)
		{
			// The margin is a percentage of the smaller dimension, capped at m_rectMargin. For
			// example, 400x300 at 5% gives 15, while 1000x800 gives 40, which is capped to 25.
			int rectMargin = m_rectMarginPercent;
			if (width > height)		rectMargin *= height;
			else					rectMargin *= width;
			rectMargin /= 100;
			if (rectMargin > m_rectMargin)		rectMargin = m_rectMargin;

			return rectMargin;
		}


		/// <summary>
		/// Specifies the position of the element within the owner.
		/// </summary>
		[XmlAttribute()]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public CompassEnum	Compass
		{
			get { return m_compass; }
			set
			{
				m_compass = value;
				// Notify for changes
				NotifyChanges();
			}
		}

		// protected fields with public access			DrawFactor
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public SizeF		DrawFactor
		{
			get
			{
				if (m_owner != null)
				{
					return m_owner.DrawFactor;
				}
				else
				{
					return new SizeF(1f, 1f);
				}
			}
		}


		/// <summary>
		/// Automatic position - do this only if allowed by the Chart.
		/// </summary>
		private void	doAutoPosition()
		{
			iChartRect tempIChart = m_owner;
			// Walks up the owner chain to the baseChart. The loop advances only through
			// baseChartRect owners.
			while (tempIChart != null && ! (tempIChart is baseChart))
			{
				baseChartRect	bcr = tempIChart as baseChartRect;
				if (bcr != null)
				{
					tempIChart = bcr.m_owner;
				}
			}
			if (tempIChart != null && m_ChartStyle != null)
			{
				baseChart	tempChart = (baseChart)(tempIChart);
				// Auto positioning runs only for a non-web chart that has finished initializing or
				// is sited in a designer, and only outside a batch update.
				if (!tempChart.m_isWeb)
				{
					if (tempChart.m_initCompleted || tempChart.Site != null)
					{
						if (tempChart.m_batchUpdateCount == 0)
						{
							Graphics	g = null;
							try
							{
								g = tempChart.CreateGraphics();
								if (g != null)
								{
									this.AutoPosition(g, new Rectangle(tempChart.Location, tempChart.Size));
								}
							}
							catch { }
							finally
							{
								if (g != null)
								{
									g.Dispose();
								}
							}
						}
					}
				}
			}
		}



		/// <summary>
		/// Location of the element in control client coordinates.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the location of the element in chart control client coordinates.")]
		public Point	Location
		{
			get {return m_location;}
			set
			{
				// Only the default is updated, and only for coordinates that differ. m_location
				// itself is recomputed by NotifyChanges via auto positioning.
				if (value.X != m_location.X)	m_locationDefault.X = value.X;
				if (value.Y != m_location.Y)	m_locationDefault.Y = value.Y;
				// Notify for changes
				NotifyChanges();
			}
		}


		/// <summary>
		/// Size of the element in the control client coordinates.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the size of the element in chart control client coordinates.")]
		public Size		Size
		{
			get {return m_size;}
			set
			{
				// As with Location, only the changed dimensions go into the default size, and the
				// actual size comes from the next auto position.
				if (value.Width != m_size.Width)	m_sizeDefault.Width = value.Width;
				if (value.Height != m_size.Height)	m_sizeDefault.Height = value.Height;
				// Notify for changes
				NotifyChanges();
			}
		}


		/// <summary>
		/// Default location of the element in control client coordinates.<br/>
		/// Default '-1' value indicates automatic determination.<br/>
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(typeof(Point), "-1,-1")]
		[C1Description("Gets or sets the default location of the element in chart control client coordinates.")]
		public Point	LocationDefault
		{
			get {return m_locationDefault;}
			set
			{
				// Can be -1
				m_locationDefault = value;
				// Notify for changes
				NotifyChanges();
			}
		}


		/// <summary>
		/// Default size of the element.<br/>
		/// Default '-1' value indicates automatic determination.<br/>
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(typeof(Size), "-1,-1")]
		[C1Description("Gets or sets the default size of the element.")]
		public Size		SizeDefault
		{
			get {return m_sizeDefault;}
			set
			{
				// Can be -1
				m_sizeDefault = value;
				// Notify for changes
				NotifyChanges();
			}
		}


		/// <summary>
		/// Text to be displayed within the element.<br/>
		/// Default '' shows no text.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("")]
		[C1Description("Gets or sets the element text.")]
		public string Text
		{
			get { return m_text; }
			set
			{
				if (m_text != value)
				{
					// Remember text
					m_text = value;
					// Notify for changes
					NotifyChanges();
				}
			}
		}


		/// <summary>
		/// Text tooltip
		/// </summary>
		[DefaultValue("")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string TooltipText
		{
			get
			{
				return m_tt;
			}
			set
			{
				m_tt = value;
			}
		}


		/// <summary>
		/// Accesses the Style (of the current node - node may contain icons and captions with their own styles).
		/// </summary>
		internal baseChartStyle Style
		{
			get {return m_ChartStyle;}
		}


		/// <summary>
		/// Visibility of the element.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(false)]
		[C1Description("Gets or sets the element visibility.")]
		public bool Visible
		{
			// The element counts as visible only when a style is attached, because drawing needs
			// the style.
			get { return m_visible && m_ChartStyle != null;}
			set
			{
				if (m_visible != value)
				{
					m_visible = value;
					// Notify for changes
					NotifyChanges();
				}
			}
		}


		/// <summary>
		/// External margins of the element.
		/// </summary>
		internal baseChartMargin	Margins
		{
			get {return m_margin;}
			set
			{
				m_margin = value;
				// Notify for changes
				NotifyChanges();
			}
		}

		#endregion		// iChartRect interface


		# region protected methods

		protected virtual CompassEnum	GetTextCompass()
		{
			CompassEnum		result = CompassEnum.North;

			// need to use properties rather than fields, as they encapsulate inheritance.
			AlignHorzEnum	hAlign	= m_ChartStyle.HorizontalAlignment;
			AlignVertEnum	vAlign	= m_ChartStyle.VerticalAlignment;
			RotationEnum	rot		= m_ChartStyle.Rotation;

			if (hAlign == AlignHorzEnum.General)	hAlign = m_ChartStyle.GetGeneralAlignment(this.Text);

			// A 90 or 270 degree rotation swaps the axes, so corner alignments resolve to the side
			// (West or East) instead of North or South.
			bool	transpose = (rot == RotationEnum.Rotate90) || (rot == RotationEnum.Rotate270);
			switch (hAlign)
			{
				case AlignHorzEnum.Near:
				{
					switch (vAlign)
					{
						case AlignVertEnum.Top:
						{
							if (transpose)		result = CompassEnum.West;
							else				result = CompassEnum.North;
							break;
						}

						case AlignVertEnum.Center:
						{
							result = CompassEnum.West;
							break;
						}

						case AlignVertEnum.Bottom:
						{
							if (transpose)		result = CompassEnum.West;
							else				result = CompassEnum.South;
							break;
						}
					}
					break;
				}


				case AlignHorzEnum.Center:
				{
					switch (vAlign)
					{
						case AlignVertEnum.Top:
						{
							result = CompassEnum.North;
							break;
						}

						case AlignVertEnum.Center:
						{
							// Center-Center has no compass side, so it throws. Callers must avoid
							// that alignment.
							throw new Exception(C1Localizer.GetString("Cannot return CompassEnum value for Center-Center"));
						}

						case AlignVertEnum.Bottom:
						{
							result = CompassEnum.South;
							break;
						}
					}
					break;
				}

				case AlignHorzEnum.Far:
				{
					switch (vAlign)
					{
						case AlignVertEnum.Top:
						{
							if (transpose)		result = CompassEnum.East;
							else				result = CompassEnum.North;
							break;
						}

						case AlignVertEnum.Center:
						{
							result = CompassEnum.East;
							break;
						}

						case AlignVertEnum.Bottom:
						{
							if (transpose)		result = CompassEnum.East;
							else				result = CompassEnum.South;
							break;
						}
					}
					break;
				}
			}

			return result;
		}


		// OTHER
		internal virtual void OnStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			NotifyChanges();
		}

		/// <summary>
		/// Calculate the desired size of the rectangle if empty size is provided.<br/>
		/// The provided size is being taken into account - look for maximal size.
		/// </summary>
		/// <param name="g">Graphics object for measurements.</param>
		/// <returns>Desired size of the rectangle.</returns>
		/// <param name="sz">Prepared size space.</param>
		protected virtual Size	GetContentSize(Graphics g, Size sz)
		{
			return GetContentSize(g, sz, Text);
		}

		/// <summary>
		/// Calculate the desired size of the rectangle if empty size is provided.<br/>
		/// The provided size is being taken into account - look for maximal size.
		/// This very basic implementation provides desired size ignorizing the text.
		/// </summary>
		/// <param name="g">Graphics object for measurements.</param>
		/// <param name="sz">Desired min size. Non-zero field is taken as a lower limit.</param>
		/// <param name="txt">Text to layout in the desired size.</param>
		/// <returns>Desired size of the rectangle.</returns>
		protected virtual Size	GetContentSize(Graphics g, Size rsz, string txt)
		{
			Size result = SizeDefault;
			// A non-positive width or height in SizeDefault means automatic sizing. The style then
			// measures the text, starting from the space available minus the rect margin.
			if (result.Width <= 0 || result.Height <= 0)
			{
				Size sz = m_owner.Size;
				// m_drawSize, when set, replaces the owner's size as the basis for the rect
				// margin.
				if (m_drawSize != Size.Empty)		sz = m_drawSize;
				int rectMargin = _calculateRectMargin(sz.Width, sz.Height);

				// transform using style
				if (result.Height <= 0)
				{
					result.Height = rsz.Height - rectMargin;
				}
				if (result.Width <= 0)
				{
					result.Width = rsz.Width - rectMargin;
				}
				// m_sizeWithBorders chooses whether the measured size includes the style's borders
				// and padding or only the content.
				if (m_sizeWithBorders)
				{
					result = m_ChartStyle.GetSize(g, result, txt, m_ChartStyle.Image);
				}
				else
				{
					result = m_ChartStyle.GetContentSize(g, result, txt, m_ChartStyle.Image);
				}
			}

			return result;
		}


		/// <summary>
		/// Calculate the desired width of the rectangle with the provided height (id provided)<br/>
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		protected virtual int	GetContentWidth(Graphics g, int height)
		{
			return GetContentWidth(g, height, Text);
		}

		/// <summary>
		/// Calculate the desired width of the rectangle with the provided height (id provided)<br/>
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		protected virtual int	GetContentWidth(Graphics g, int height, string txt)
		{
			Size sz = new Size(0, height);

			// RECtangle
			sz = GetContentSize(g, sz, txt);

			return sz.Width;
		}


		/// <summary>
		/// Calculate the desired height of the rectangle with the provided width (id provided)<br/>
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		protected virtual int	GetContentHeight(Graphics g, int width)
		{
			return GetContentHeight(g, width, Text);
		}

		/// <summary>
		/// Calculate the desired height of the rectangle with the provided width (id provided)<br/>
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		protected virtual int	GetContentHeight(Graphics g, int width, string txt)
		{
			Size sz = new Size(width, 0);

			// calculate
			sz = GetContentSize(g, sz, txt);

			return sz.Height;
		}


		#region old methods

		/// <summary>
		/// Calculate the position of the rectangle based on the available space and size.
		/// </summary>
		/// <param name="g">Graphics object for measurements.</param>
		/// <returns>Desired size of the rectangle.</returns>
		/// <param name="r">The area available for positioning.</param>
		protected virtual Rectangle	GetContentPosition(Graphics g, Rectangle r)
		{
			// first, set all values as default
			int		w = SizeDefault.Width;
			int		h = SizeDefault.Height;
			int		x = LocationDefault.X;
			int		y = LocationDefault.Y;

			// A negative default dimension is measured from content. A negative default coordinate
			// is placed by compass below.
			if (w < 0 || h < 0)
			{
				Size		sz = GetContentSize(g, r.Size);
				if (w < 0)		w = sz.Width;
				if (h < 0)		h = sz.Height;
			}

			// rectMargin
			Size sz1 = m_owner.Size;
			if (m_drawSize != Size.Empty)		sz1 = m_drawSize;
			int rectMargin = _calculateRectMargin(sz1.Width, sz1.Height);


			// calculate location
			if (x < 0 || y < 0)
			{
				if (m_compass == CompassEnum.North || m_compass == CompassEnum.South)
				{
					if (x < 0)
					{
						// North and South elements are centered horizontally, or left-aligned when
						// they are wider than the area. They sit rectMargin from the top, or from
						// the bottom for South.
						if (w > r.Width)		x = r.Left;
						else					x = r.Left + half(r.Width - w);
					}

					if (y < 0)
					{
						y = rectMargin;
						if (m_compass == CompassEnum.South)
						{
							y = r.Bottom - y - h;
							// When a South element does not fit, it is pinned to the top of the
							// area and its height is clipped to the area height.
							if (y < r.Top)
							{
								y = r.Top;
								if (h > r.Height)	h = r.Height;
							}
						}
						else
						{
							y += r.Top;
						}
					}
				}
				else
				{
					// East and West elements sit rectMargin in from their side. The branch for an
					// element wider than the area leaves it at the left edge.
					if (x < 0)
					{
						if (w > r.Width)		x = r.Left;
						else
						{
							x = rectMargin;
							if (m_compass == CompassEnum.East)
							{
								x = r.Right - x - w;
								if (x < r.Left)
								{
									x = r.Left;
									if (w > r.Width)	w = r.Width;
								}
							}
							else
							{
								x += r.Left;
							}
						}
					}

					if (y < 0)
					{
						// East and West elements are centered vertically and never start above the
						// area's top.
						y = half(r.Top + r.Bottom - h);
						if (y < r.Top)		y = r.Top;
					}
				}
			}
			else if (m_owner != null && m_owner is baseChart)
			{
				// m_drawLocation
				Point	p = ((baseChart)m_owner).m_drawLocation;
				if (!p.IsEmpty)
				{
					x += p.X;
					y += p.Y;
				}
			}

			return new Rectangle(x, y, w, h);
		}


		#endregion		// old methods


		# endregion protected methods


		# region public methods

		/// <summary>
		/// Automatic positioning of the rectangle - simple layout.<br/>
		/// Provide the owner's client rectangle as the rectangle.<br/>
		/// in client coordinates, such as - location = { at least 0, at least 0 }
		/// </summary>
		/// <param name="g">Graphics object for measurements.</param>
		/// <param name="r">Rectangle to position within.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void		AutoPosition(Graphics g, Rectangle r)
		{
			// the coordinates provided by the owner is in it's logical coordinates, the draw factors sometimes affects that too
			if (r.X > 0)
				r.X = (int)(r.X * DrawFactor.Width);
			if (r.Width > 0)
				r.Width = (int)(r.Width * DrawFactor.Width);
			if (r.Y > 0)
				r.Y = (int)(r.Y * DrawFactor.Height);
			if (r.Height > 0)
				r.Height = (int)(r.Height * DrawFactor.Height);

			// get position - remember location and size
			r = GetContentPosition(g, r);
			// The computed rectangle is stored directly in the fields, bypassing the Location and
			// Size setters, so no change notification runs again here.
			m_location.X = r.X; m_location.Y = r.Y;
			m_size.Width = r.Width; m_size.Height = r.Height;
		}


		/// <summary>
		/// Invalidation.
		/// </summary>
		public virtual void	Invalidate(Rectangle r)
		{
			if (m_owner != null)
			{
				baseChart	tempChart = m_owner as baseChart;
				if (tempChart != null)
				{
					// mark for paint
					tempChart.Dirty = true;
				}
				m_owner.Invalidate(r);
			}
		}


		/// <summary>
		/// Invalidation.
		/// </summary>
		public virtual void	Invalidate()
		{
			Rectangle	r = new Rectangle(m_location, m_size);
			this.Invalidate(r);
		}


		// adjust for margins
		internal virtual void	ApplyMargins(ref Rectangle r, int rectMargin)
		{
			int	marginH = rectMargin;
			int	marginV = rectMargin;
			// The margin is halved when the rectangle is less than twice its width, so the two
			// opposite margins cannot exceed the rectangle.
			if (r.Width < 2 * marginH)		marginH = half(r.Width);
			if (r.Height < 2 * marginV)		marginV = half(r.Height);

			baseChartMargin		cm = new baseChartMargin(marginV, marginH, marginV, marginH);
			cm.Merge(m_margin);
			r.X += cm.Left;
			// The "- 1" keeps the right and bottom edges inclusive. For example, width 100 with
			// margins 10 and 10 becomes 81.
			r.Width -= cm.Left + cm.Right - 1;
			r.Y += cm.Top;
			r.Height -= cm.Top + cm.Bottom - 1;
		}


		/// <summary>
		/// Adjust for margins using the existing rectangle size and rectMargin.
		/// </summary>
		/// <param name="r"></param>
		protected virtual void	ApplyMargins(ref Rectangle r)
		{
			ApplyMargins(ref r, _calculateRectMargin(_width, _height));
		}

		/// <summary>
		/// Adjust the specified rect (the source) to have it reposition the element.
		/// </summary>
		/// <param name="cr">Source rectangle - containing rect.</param>
		/// <param name="location">Position.</param>
		/// <param name="size">Size.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void	AdjustContainingRect(ref Rectangle cr, Point location, Size size)
		{
			int del = 0;

			switch (m_compass)
			{
				case CompassEnum.North:
					// North: the containing rect's top moves to just below the element. For
					// example, cr.Y=0 and an element at Y=10 with height 30 gives del=40, so cr
					// starts at 40 and loses 40 of its height.
					del = location.Y + size.Height - cr.Y;
					cr.Y += del;
					cr.Height -= del;
					break;
				case CompassEnum.South:
					// buttons may be 0height or 0width - while adjusting must be omited
					if (size.Height > 0)	
						cr.Height = location.Y - cr.Y;
					break;
				case CompassEnum.East:
					if (size.Width > 0)
						cr.Width = location.X - cr.X;
					break;
				case CompassEnum.West:
					// West: the containing rect's left edge moves to just past the element's right
					// edge, and its width shrinks by the same amount.
					del = location.X + size.Width - cr.X;
					cr.X += del;
					cr.Width -= del;
					break;
			}
		}

		/// <summary>
		/// Adjust the specified rect (the source) to have it reposition the element.
		/// </summary>
		/// <param name="cr">Source rectangle - containing rect.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void	AdjustContainingRect(ref Rectangle cr)
		{
			AdjustContainingRect(ref cr, m_location, m_size);
		}


		/// <summary>
		/// Draw the element to the specified Graphics.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void	Draw(Graphics g, Rectangle r)
		{
			if (m_visible && m_ChartStyle != null)
			{
				Rectangle	drawRect = new Rectangle(m_location, m_size);
				// Drawing is skipped when the element lies outside the rectangle being painted.
				if (drawRect.IntersectsWith(r))
				{
					m_ChartStyle.Draw(g, drawRect, m_text, m_ChartStyle.Image);
				}
			}
		}

		internal void	DrawPreview(Graphics g, Rectangle r)
		{
			// no pref change
			if (m_visible && m_ChartStyle != null)
			{
				// use original size
				int x = (r.Width - m_size.Width) / 2;
				int y = (r.Height - m_size.Height) / 2;
				Rectangle	newRect = new Rectangle(r.Location.X + x, r.Location.Y + y, m_size.Width, m_size.Height);
				m_ChartStyle.Draw(g, newRect, m_text, m_ChartStyle.Image);
			}
		}

		internal void	DrawPreview(Graphics g, Rectangle r, double orientationAngle)
		{
			// no pref change
			if (m_visible && m_ChartStyle != null)
			{
				// use original size
				int x = (r.Width - m_size.Width) / 2;
				int y = (r.Height - m_size.Height) / 2;
				Rectangle	newRect = new Rectangle(r.Location.X + x, r.Location.Y + y, m_size.Width, m_size.Height);
				// The rotation center is the middle of the preview area, which is also the middle
				// of the centered rectangle, so the element turns in place.
				PointF	p = (PointF)(new Point(r.Left + r.Width / 2, r.Top + r.Height / 2));
				m_ChartStyle.Draw(g, newRect, m_text, m_ChartStyle.Image, orientationAngle, p);
			}
		}

		internal void	DrawContent(Graphics g, Rectangle r)
		{
			if (m_visible && m_ChartStyle != null)
			{
				Rectangle	drawRect = new Rectangle(m_location, m_size);
				if (drawRect.IntersectsWith(r))
				{
					m_ChartStyle.DrawContent(g, drawRect, m_text, m_ChartStyle.Image);
				}
			}
		}

		# endregion public methods

	}


	#endregion		// baseChartRect class



	#region baseChartBorder

	/// <summary>
	/// A border of a rectangle element.  The border has a certain thickness and color. The border can be rounded. The rounding uses two radii: vertical and horizontal to produce correct elliptical arcs.  The styleTyping and the rounding can be adjusted individually.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class baseChartBorder
	{
		/// <summary>
		/// The owner style.
		/// </summary>
		private baseChartStyle		m_ChartStyle;
		/// <summary>
		/// Flag indicating whether the border inherits settings from the Border.Default instance (otherwise, own instance of border is created).
		/// </summary>
		private bool				m_inherits;

		internal	const	int		c_ThicknessMax = 100;
		internal	const	int		c_RoundingMax = 100;

		private	void	initLimits()
		{
			if (m_ChartStyle != null && m_ChartStyle.Border != null)
			{
				_thicknessMax = m_ChartStyle.Border._thicknessMax;
				_roundingMax = m_ChartStyle.Border._roundingMax;
			}
			// Limits come from the owner style's border when one exists. A non-positive limit
			// falls back to the constant of 100.
			if (_thicknessMax < 1)
				_thicknessMax = c_ThicknessMax;
			if (_roundingMax < 1)
				_roundingMax = c_RoundingMax;
		}


		// Internals.
		/// <summary>
		/// The configured color of the border.
		/// </summary>
		private Color			m_Color = Color.Transparent;	// internal storage for the color which is set by methods that don't unbox the current border setting; prevents from boxing for each low-level call

		private	baseChartBorder()
		{
			initLimits();
		}

		internal baseChartBorder(baseChartStyle ownerStyle)
		{
			m_ChartStyle = ownerStyle;
			// initialize instance
			border = new Border();
			initLimits();
		}

		internal baseChartBorder(baseChartStyle ownerStyle, bool inherits)
		{
			m_ChartStyle = ownerStyle;
			m_inherits = inherits;
			if (! inherits)	border = new Border();
			initLimits();
		}


		private	void	SpecializeBorder()
		{
			// SpecializeBorder runs before every mutation. It replaces the shared Border with a
			// new instance copied from its values, unless the style already owns a specialized
			// one, so editing this border does not change the border it was shared with.
			if (m_ChartStyle._BorderSpecialized())		return;

			Border	bo = border;
			Border	bn = AnyBorder.Create(bo.BorderStyle, bo.Color, bo.Thickness, bo.Rad0, bo.Rad1, bo.Rad2, bo.Rad3);
			border = bn;
		}


		internal bool	inherits
		{
			get {return m_inherits;}
		}


		internal	void	refreshBorderInternals()
		{
			// 	Color
			m_Color = border.Color;
		}


		// accessor to the util style
		private Style		c1Style
		{
			get {return m_ChartStyle.utilStyle();}
		}


		/// <summary>
		/// Access to the border control structure in the style.
		/// </summary>
		private Border		border
		{
			get {return (Border)c1Style.GetAttribute(StyleAttributesEnum.Border);}
			set {c1Style.SetAttribute(StyleAttributesEnum.Border, value);}
		}


		/// <summary>
		/// Notify change (used to refresh).
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		private void	NotifyChange(string msg, object oldValue, object newValue)
		{
			c1Style.NotifyChange(msg, oldValue, newValue);
		}


		/// <summary>
		/// Assign new border based on the old border style.
		/// </summary>
		/// <param name="bs"></param>
		private void	_borderFromBorderStyle(BorderStyleEnum bs)
		{
			border = AnyBorder.NewStyleFromOldStyle((C1.Util.Styles.Borders.BorderStyleEnum)bs, border);
		}

		
		// public interface
		/// <summary>
		/// Style of border to use when painting a stabled icon.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Gets or sets the border style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public BorderStyleEnum BorderStyle
		{
			get { return (BorderStyleEnum)border.BorderStyle; }
			set
			{
				// Choosing None removes the Border attribute from the style instead of storing a
				// None border.
				if (value == BorderStyleEnum.None)
				{
					Reset();
				}
				else
				{ 
					// The new border is built from the old one, keeping its other settings, and
					// then the style change is reported.
					object oldValue = border.BorderStyle;
					_borderFromBorderStyle(value);
					c1Style.NotifyChange("BorderStyleEnum", oldValue, value);
				}
			}
		}


		internal void	Reset()
		{
			c1Style.RemoveAttribute("Border");
		}


		/// <summary>
		/// Set color without sending notifications.
		/// </summary>
		/// <param name="clr"></param>
		internal	void	SetColorSilent(Color clr)
		{
			// This writes to the current Border instance directly, without specializing and
			// without notification.
			border.Color = clr;
		}


		/// <summary>
		/// Color of the border.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Gets or sets the border color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color Color
		{
			get
			{
				return border.Color;
			}
			set
			{
				if (! border.Color.Equals(value))
				{
					object	oldValue = border.Color;

					// need to specialize
					SpecializeBorder();

					border.Color = value;
					c1Style.NotifyChange("BorderColor", oldValue, value);
				}
			}
		}


		internal int _thicknessMax
		{
			get;
			set;
		}

		internal int _roundingMax
		{
			get;
			set;
		}

		/// <summary>
		/// Thickness of the border - width for rectangle, radii for ellipse.<br/>
		/// Not affecting behaviour on the marign (I mean not automarginnable as in HTML specification).
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Gets or sets the border thickness")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Thickness
		{
			get { return border.Thickness; }
			set
			{
				// Out-of-range values are ignored silently rather than rejected, and nothing is
				// notified.
				if (value < 0 || value > _thicknessMax)	return;
				int	oldValue = border.Thickness;

				// need to spacialize
				SpecializeBorder();

				border.Thickness = value;
				c1Style.NotifyChange("BorderThickness", oldValue, value);
			}
		}

		internal int RadLeftTop
		{
			get { return border.Rad0; }
			set
			{
				if (value < 0 || value > _roundingMax)	return;
				int	oldValue = border.Rad0;

				// need to spacialize
				SpecializeBorder();

				border.Rad0 = value;
				c1Style.NotifyChange("BorderRadius", oldValue, value);
			}
		}

		internal int RadLeftBottom
		{
			get { return border.Rad3; }
			set
			{
				if (value < 0 || value > _roundingMax)	return;
				int	oldValue = border.Rad3;

				// need to spacialize
				SpecializeBorder();

				border.Rad3 = value;
				c1Style.NotifyChange("BorderRadius", oldValue, value);
			}
		}

		internal int RadRightTop
		{
			get { return border.Rad1; }
			set
			{
				if (value < 0 || value > _roundingMax)	return;
				int	oldValue = border.Rad1;

				// need to spacialize
				SpecializeBorder();

				border.Rad1 = value;
				c1Style.NotifyChange("BorderRadius", oldValue, value);
			}
		}

		internal int RadRightBottom
		{
			get { return border.Rad2; }
			set
			{
				if (value < 0 || value > _roundingMax)	return;
				int	oldValue = border.Rad2;

				// need to spacialize
				SpecializeBorder();

				border.Rad2 = value;
				c1Style.NotifyChange("BorderRadius", oldValue, value);
			}
		}

		internal int RadAll
		{
			get
			{
				// RadAll reports the shared radius only when all four corners are equal. Otherwise
				// it reports 0.
				if (border.Rad0 == border.Rad1 && border.Rad1 == border.Rad2 && border.Rad2 == border.Rad3)
					return border.Rad0;
				return 0;
			}
			set
			{
				if (value < 0 || value > _roundingMax)	return;

				int	oldValue = border.Rad0;

				// need to spacialize
				SpecializeBorder();

				// Each corner is set and reported separately, so listeners get four BorderRadius
				// notifications.
				border.Rad0 = value;
				c1Style.NotifyChange("BorderRadius", oldValue, value);
				oldValue = border.Rad1;
				border.Rad1 = value;
				c1Style.NotifyChange("BorderRadius", oldValue, value);
				oldValue = border.Rad2;
				border.Rad2 = value;
				c1Style.NotifyChange("BorderRadius", oldValue, value);
				oldValue = border.Rad3;
				border.Rad3 = value;
				c1Style.NotifyChange("BorderRadius", oldValue, value);
			}
		}
	}

	#endregion		// baseChartBorder


	#region baseChartStyleEventArgs

	/// <summary>
	/// Event data for chart style changes.
	/// </summary>
	internal class baseChartStyleEventArgs: EventArgs
	{
		public readonly baseChartStyle style;

		public readonly object oldValue;

		public readonly object newValue;

		/// <summary>
		/// The attribute name defaults to empty when the constructor gives none, and oldValue and
		/// newValue then stay null.
		/// </summary>
		public readonly string attributeName = string.Empty;
		
		public baseChartStyleEventArgs(baseChartStyle s)
		{
			style = s;
		}

		public baseChartStyleEventArgs(baseChartStyle s, string attname)
		{
			style = s;
			this.attributeName = attname;
		}

		public baseChartStyleEventArgs(baseChartStyle s, StyleEventArgs e)
		{
			style = s;
			// The attribute name and the old and new values are copied from the underlying style
			// event.
			this.attributeName = e.attName;
			oldValue = e.oldValue;
			newValue = e.newValue;
		}
	}

	#endregion
}
