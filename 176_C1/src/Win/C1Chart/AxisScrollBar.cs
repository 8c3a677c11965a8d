/*
 * Draws a scroll bar for one chart axis and turns mouse, key, timer and programmatic scroll
 * requests into a relative position (Value, 0..1) and a zoom fraction (Scale, 0..1]. UpdateAxis
 * maps those onto the axis's visible minimum and maximum inside the Min..Max range, and
 * AdjustLimits does the reverse. AutoPosition lays out the button and track rectangles, Draw works
 * out the thumb rectangle from Scale and Value and paints everything, and GetPosition hit-tests
 * against the rectangles from the last layout and paint. Position changes from buttons, track,
 * thumb drag and Scroll go through FireAxisScrollEvent, which raises AxisScroll and lets handlers
 * replace the new value before the Value setter clamps it and updates the axis. Setting Parent or
 * Visible hooks or unhooks mouse and key handlers on the chart control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;
using C1.Win.C1ChartBase;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// The AxisScrollBar class represents a visual control that is used for zooming and scrolling axis.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class AxisScrollBar : IRectangleMapProvider
	{
		#region fields

		/// <summary>
		/// Owning chart control: its mouse and key events are hooked, it is invalidated on changes,
		/// and it supplies the theme and the client coordinates.
		/// </summary>
		private C1Chart _parent;
		/// <summary>
		/// Chooses the vertical layout: scroll buttons at the ends of a column and a thumb that
		/// rises as Value grows, unless the axis is reversed.
		/// </summary>
		internal bool _isVertical;
		/// <summary>
		/// Bar thickness in pixels, which is also the side of each square button; the Size setter
		/// only accepts 5..100.
		/// </summary>
		private int _sz = 15;

		/// <summary>
		/// Whole bar rectangle last passed to AutoPosition; Size reuses it to lay out again.
		/// </summary>
		private Rectangle _rc = Rectangle.Empty;
		private Rectangle _rcBtnUp = Rectangle.Empty;
		private Rectangle _rcBtnDown = Rectangle.Empty;
		/// <summary>
		/// Track between the buttons, in which the thumb moves.
		/// </summary>
		private Rectangle _rcSpace = Rectangle.Empty;
		/// <summary>
		/// Thumb rectangle, recomputed on every Draw from Scale and Value; hit-testing uses the
		/// most recent one.
		/// </summary>
		private Rectangle _rcScroller = Rectangle.Empty;
		private Rectangle _rcBtnScale = Rectangle.Empty;
		/// <summary>
		/// Mouse point where a thumb drag started or last moved to; Empty means no drag is in
		/// progress.
		/// </summary>
		private Point _mp = Point.Empty;

		private StringAlignment _align = StringAlignment.Center;

		private AxisScrollBarButtonFlags _btns = AxisScrollBarButtonFlags.ScaleAndScrollButtons;

		/// <summary>
		/// ControlPaint states for normal, pressed and hovered parts; the Checked bit marks hover,
		/// and Appearance adds or removes the Flat bit on all three.
		/// </summary>
		private System.Windows.Forms.ButtonState _bsNormal = ButtonState.Normal;
		private System.Windows.Forms.ButtonState _bsPushed = ButtonState.Normal | ButtonState.Pushed;
		private System.Windows.Forms.ButtonState _bsOver = ButtonState.Normal | ButtonState.Checked;
		private ScrollBarAppearanceEnum _view;
		private bool _visible = false;
		private bool _xp = false;
		private bool _anchored = false;
		/// <summary>
		/// Relative thumb position in 0..1, applied to the part of the range that lies outside the
		/// visible window.
		/// </summary>
		private double _curPosition = 0;
		/// <summary>
		/// Fraction of the Min..Max range that the axis shows, kept in (0, 1] by the Scale setter.
		/// </summary>
		private double _scale = 1;
		private double _step = .1;

		private ContextMenuStrip _custScaleMenu = null;
		private ScaleMenuItemCollection _scaleMenuItems = null;
		private ChartAxis _ax = null;
		/// <summary>
		/// Full range the bar scrolls across; while min equals max it is refilled from the axis's
		/// own limits.
		/// </summary>
		private double _min = 0;
		private double _max = 0;
		private bool _isScreen = true;
		/// <summary>
		/// Button last drawn as hovered, so that the next hover change can repaint it back to
		/// normal.
		/// </summary>
		private ButtonID _moButton = ButtonID.None;

		/// <summary>
		/// Menu name kept until ScaleMenu resolves it to a menu instance.
		/// </summary>
		private string _menuName = "";
		private ScrollKeyFlags _keys = ScrollKeyFlags.None;
		private bool _isEmptyScales = false;

		private const int MinThumbSize = 10;

		#endregion fields

		#region construction
		/// <summary>
		/// Parent and Axis are assigned after construction.
		/// </summary>
		internal AxisScrollBar()
		{
		}
		#endregion construction
		
		#region internals
		/// <summary>
		/// Hides the bar and unhooks the chart's handlers without calling NotifyChanges, so no
		/// repaint is requested.
		/// </summary>
		internal void Detach()
		{
			if (_visible)
			{
				_visible = false;
				UpdateHandlers();
			}
		}
		/// <summary>
		/// Changing the parent rehooks the handlers on the new control and rechecks XP drawing,
		/// which depends on the parent's theme.
		/// </summary>
		internal C1Chart Parent
		{
			get { return _parent; }
			set
			{
				if (value != _parent)
				{
					_parent = value;
					UpdateHandlers();
					CheckXp(); 
				}
			}
		}
		/// <summary>
		/// Copies the axis limits only while the range is still empty (min equals max), so a range
		/// that was already set is kept.
		/// </summary>
		internal ChartAxis Axis
		{
			get { return _ax; }
			set
			{
				_ax = value;
				if (_ax != null && _min == _max)
				{
					_min = _ax.Min;
					_max = _ax.Max;
				}
			}
		}
		internal System.Windows.Forms.Timer _timer;
		/// <summary>
		/// Auto-repeat timer, created on first use, that ticks every 200 ms while a button or track
		/// area is held down.
		/// </summary>
		internal Timer Timer
		{
			get
			{
				if (_timer == null)
				{
					_timer = new Timer();
					_timer.Interval = 200;
					_timer.Tick +=new EventHandler(OnTimerTick);
				}
				return _timer;
			}
		}
		/// <summary>
		/// Region where the left button went down; auto-repeat goes on only while the pointer stays
		/// over that same region.
		/// </summary>
		private AxisScrollBarPosition _mb_pressed = AxisScrollBarPosition.None;
		/// <summary>
		/// Repeats the step for the held region while the left button is down and the pointer is
		/// still over it; otherwise it stops the timer.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e)
		{
			if (Control.MouseButtons == MouseButtons.Left && _mb_pressed != AxisScrollBarPosition.None)
			{
				Point pt = Control.MousePosition;
				pt = (Parent as Control).PointToClient(pt);
				AxisScrollBarPosition mb = GetPosition(pt.X, pt.Y);
				if (mb == _mb_pressed)
				{
					ChangeValue(mb);
					return;
				}
			}
			Timer.Stop();
		}
		private bool ChangeValue(AxisScrollBarPosition mp)
		{
			return ChangeValue(mp, false);
		}
		/// <summary>
		/// Turns a hit region into a change of Value: arrow regions move by Step and track regions
		/// by one page, v = scale/(1 - scale). Value only covers the (1 - scale) part of the range,
		/// so with scale 0.2 a page is 0.25, and Value 0 → 0.25 moves the window start by 0.25 ×
		/// 0.8 = 0.2 of the range, one full window width. Thumb, scale button and empty regions
		/// return false, and OnMouse then starts no timer.
		/// </summary>
		private bool ChangeValue(AxisScrollBarPosition mp, bool fromScroll)
		{
			double valueAdd = 0;
			switch (mp)
			{
				case AxisScrollBarPosition.Down:
					valueAdd = (_ax.Reversed) ? _step : -_step;
					break;
				case AxisScrollBarPosition.Up:
					valueAdd = (_ax.Reversed) ? -_step : _step;
					break;
				case AxisScrollBarPosition.ScrollerDown:
				case AxisScrollBarPosition.ScrollerUp:
					double v = _scale*1d/(1d - _scale);
					// In the vertical layout GetPosition calls the area above the thumb
					// ScrollerDown, while a higher Value moves the thumb up, so mouse clicks flip
					// the sign; Scroll passes fromScroll so its directions are not flipped.
					if (_isVertical && !fromScroll)
						v = -v;
					if (mp == AxisScrollBarPosition.ScrollerDown)
					{
						valueAdd = (_ax.Reversed) ? v : -v;
					}
					else
					{
						valueAdd = (_ax.Reversed) ? -v : v;
					}
					break;
				default:
					return false;
			}
			// The event handlers may alter the result, and the Value setter then clamps it to 0..1
			// and updates the axis.
			Value = FireAxisScrollEvent(valueAdd, mp, fromScroll);
			return true;
		}
		/// <summary>
		/// Swaps each direction with its opposite on a reversed axis; ChangeValue flips reversed
		/// axes again, so Scroll decrements always lower Value (reversed SmallDecrement → Up →
		/// -Step).
		/// </summary>
		private AxisScrollBarPosition withReverse(AxisScrollBarPosition pos)
		{
			if (_ax.Reversed)
			{
				switch (pos)
				{
					case AxisScrollBarPosition.Down:
						pos = AxisScrollBarPosition.Up;
						break;
					case AxisScrollBarPosition.Up:
						pos = AxisScrollBarPosition.Down;
						break;
					case AxisScrollBarPosition.ScrollerDown:
						pos = AxisScrollBarPosition.ScrollerUp;
						break;
					case AxisScrollBarPosition.ScrollerUp:
						pos = AxisScrollBarPosition.ScrollerDown;
						break;
				}
			}
			return pos;
		}
		#endregion internals

		#region api
		/// <summary>
		/// Scrolls the axis as specified by the scroll event type.
		/// </summary>
		public void Scroll(ScrollEventType type)
		{
			// First and Last pass the delta that lands Value exactly on 0 or 1, and the event
			// reports Min or Max.
			switch (type)
			{
				case ScrollEventType.SmallDecrement:
					ChangeValue(withReverse(AxisScrollBarPosition.Down));
					break;
				case ScrollEventType.SmallIncrement:
					ChangeValue(withReverse(AxisScrollBarPosition.Up));
					break;
				case ScrollEventType.LargeDecrement:
					ChangeValue(withReverse(AxisScrollBarPosition.ScrollerDown), true);
					break;
				case ScrollEventType.LargeIncrement:
					ChangeValue(withReverse(AxisScrollBarPosition.ScrollerUp), true);
					break;
				case ScrollEventType.First:
					Value = FireAxisScrollEvent(-Value, AxisScrollBarPosition.Min, true);
					break;
				case ScrollEventType.Last:
					Value = FireAxisScrollEvent(1d - Value, AxisScrollBarPosition.Max, true);
					break;
			}
		}

		/// <summary>
		/// Gets or sets whether the scrollbar position remains fixed on the PlotArea boundary.
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute()]
		[C1Description("Gets or sets whether the scrollbar position remains fixed on the PlotArea boundary.")]
		public bool Anchored
		{
			get { return _anchored; }
			set
			{
				if (_anchored != value)
				{
					_anchored = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets buttons of the scroll bar.
		/// </summary>
		[DefaultValue(AxisScrollBarButtonFlags.ScaleAndScrollButtons)]
		[XmlAttribute()]
		[C1Description("Gets or sets buttons of the scroll bar.")]
		public AxisScrollBarButtonFlags Buttons
		{
			get { return _btns; }
			set
			{
				if (_btns != value)
				{
					_btns = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or sets the size of the scroll bar.
		/// </summary>
		[DefaultValue(15)]
		[XmlAttribute()]
		[C1Description("Gets or sets the size of the scroll bar.")]
		public int Size
		{
			get { return _sz; }
			set 
			{
				if (_sz != value && value >= 5 && value <= 100)
				{
					_sz = value;
					// Lays the parts out again inside the stored bar rectangle so that the new
					// thickness takes effect before the repaint.
					AutoPosition(_rc);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the appearance of the scroll bar.
		/// </summary>
		[DefaultValue(ScrollBarAppearanceEnum.Normal)]
		[XmlAttribute()]
		[C1Description("Gets or sets the appearance of the scroll bar.")]
		public ScrollBarAppearanceEnum Appearance
		{
			get { return _view; }
			set 
			{
				if (value != _view)
				{
					_view = value;
					// Flat is a bit in the button states, so switching away from Flat has to clear
					// it from all three states.
					if (_isFlat)
					{
						_bsNormal |= ButtonState.Flat;
						_bsPushed |= ButtonState.Flat;
						_bsOver |= ButtonState.Flat;
					}
					else
					{
						_bsNormal &= ~ButtonState.Flat;
						_bsPushed &= ~ButtonState.Flat;
						_bsOver &= ~ButtonState.Flat;
					}
					CheckXp();
					NotifyChanges(); 
				}
			}
		}
		private void CheckXp()
		{
			// XP drawing needs the XP appearance, a parent with a theme, and themes being
			// available; Draw also turns it off for a Graphics that is not the screen.
			if (_view == ScrollBarAppearanceEnum.XP &&
				_parent != null && _parent.XpTheme != null &&
				C1.Win.XpThemes.C1XpTheme.Available)
				_xp = true;
			else
				_xp = false;
		}
		private bool _isFlat
		{
			get { return _view == ScrollBarAppearanceEnum.Flat; }
		}

		/// <exclude/>
		[DefaultValue(false)]
		[XmlAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsEmptyScales
		{
			get { return _scaleMenuItems != null && _scaleMenuItems.Count == 0; }
			set { _isEmptyScales = value; }
		}

		/// <summary>
		/// Gets or sets a value that represents the current relative position of the scroll box on the scroll bar.
		/// </summary>
		[DefaultValue(0.0)]
		[XmlAttribute()]
		[C1Description("Gets or sets a value that represents the current relative position of the scroll box on the scroll bar.")]
		public double Value
		{
			get { return _curPosition; }
			set 
			{
				// Compared before clamping, so setting 1.5 while at 1 still runs UpdateAxis; the
				// stored value always ends up inside 0..1.
				if (value != _curPosition)
				{
					_curPosition = value;
					if (_curPosition < 0)
						_curPosition = 0;
					else if (_curPosition > 1)
						_curPosition = 1;
					UpdateAxis(); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the scale of the scroll bar.
		/// </summary>
		[DefaultValue(1.0)]
		[XmlAttribute()]
		[C1Description("Gets or sets the scale of the scroll bar.")]
		public double Scale
		{
			get { return _scale; }
			set 
			{
				if (_scale != value)
				{
					// Clamped into (0, 1]: values above 1 become 1, and zero or negative values
					// become 0.001, which keeps the page formula finite.
					_scale = value;
					if (_scale > 1)
						_scale = 1;
					if (_scale <= 0)
						_scale = 0.001;
					UpdateAxis(); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the step of the scroll bar position changing.
		/// </summary>
		[DefaultValue(.1)]
		[XmlAttribute()]
		[C1Description("Gets or sets the step of the scroll bar position changing.")]
		public double Step
		{
			get { return _step; }
			set
			{
				if (_step != value)
				{
					_step = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the scroll bar position.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Gets or sets the minimum value of the scroll bar position.")]
		[DefaultValue(0.0)]
		public double Min
		{
			get { return _min; }
			set 
			{
				if (_min != value)
				{
					// A new minimum at or above the maximum moves the maximum to keep the width:
					// min 0, max 10, then Min = 15 gives max 25.
					if (value >= _max)
					{
						_max = value + (_max - _min);
					}
					_min = value;
					UpdateAxis();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of the scroll bar position.
		/// </summary>
		[XmlAttribute()]
		[C1Description("Gets or sets the maximum value of the scroll bar position.")]
		[DefaultValue(0.0)]
		public double Max
		{
			get { return _max; }
			set 
			{
				if (_max != value)
				{
					// A new maximum at or below the minimum moves the minimum to keep the width:
					// min 0, max 10, then Max = -5 gives min -15.
					if (value <= _min)
					{
						_min = value - (_max - _min);
					}
					_max = value; 
					UpdateAxis();
				}
			}
		}

		[DefaultValue("")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ScaleMenuName
		{
			// Reports the designer site name of the current menu; the setter only stores a
			// non-empty name, which ScaleMenu resolves later.
			get 
			{
				if (_custScaleMenu != null && _custScaleMenu.Site != null)
					return _custScaleMenu.Site.Name;
				return "";
			}
			set
			{
				if (value != null && value.Length > 0)
					_menuName = value;
			}
		}

		/// <summary>
		/// Gets or sets the custom context menu that will be shown when user clicks on scale button.
		/// </summary>
		[C1Description("Gets or sets the custom context menu that will be shown when user clicks on scale button.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextMenuStrip ScaleMenu
		{
			get 
			{
				// Resolves the stored name one time: first as a field "_" + name, then as a field
				// named name on the parent form, and if neither exists as a component of the
				// chart's site container. Errors are ignored, and the name is cleared even when
				// nothing was found.
				if (_custScaleMenu == null && _menuName.Length > 0)
				{
					try
					{
						Type t = _parent.ParentForm.GetType();
						System.Reflection.FieldInfo fi = t.GetField("_" + _menuName, 
							System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
						if (fi == null)
							fi = t.GetField(_menuName, 
								System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
						if (fi != null)
						{
							ContextMenuStrip cm = fi.GetValue(_parent.ParentForm) as ContextMenuStrip;
							if (cm != null)
								_custScaleMenu = cm;
						}
						else
						{
							ContextMenuStrip cm = _parent.Site.Container.Components[_menuName] as ContextMenuStrip;
							if (cm != null)
								_custScaleMenu = cm;
						}
					}
					catch{}
					_menuName = "";
				}
				return _custScaleMenu;
			}
			set{ _custScaleMenu = value; }
		}
		
		/// <summary>
		/// Gets the collection of scale menu items.
		/// </summary>
		[C1Description("Gets the collection of scale menu items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1ChartBase.CollectionElementType(typeof(ScaleMenuItem))]
		public ScaleMenuItemCollection ScaleMenuItems
		{
			get
			{
				// Created on first access; the four default zoom items are added only when an axis
				// is attached and the empty-scales flag is not set.
				if (_scaleMenuItems == null)
				{
					_scaleMenuItems = new ScaleMenuItemCollection();
					if (_ax != null && !_isEmptyScales)
						_scaleMenuItems.InitDefault();
				}
				return _scaleMenuItems;
			}
		}
		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScaleMenuItems()
		{
			// Tells the designer to serialize the items only when they differ from the four
			// defaults.
			return _scaleMenuItems != null && !_scaleMenuItems.IsDefault;
		}
		/// <summary>
		/// Gets or sets the alignment of scroll bar relative to the plot area.
		/// </summary>
		[DefaultValue(StringAlignment.Center)]
		[XmlAttribute()]
		[C1Description("Gets or sets the alignment of scroll bar relative to the plot area.")]
		public StringAlignment Alignment
		{
			get { return _align; }
			set
			{
				if (_align != value)
				{ 
					_align = value; 
					NotifyChanges(); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the scroll bar visibility.
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute()]
		[C1Description("Gets or sets the scroll bar visibility.")]
		public bool Visible
		{
			get { return _visible; }
			set 
			{
				if (_visible != value)
				{ 
					_visible = value; 
					UpdateHandlers();
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or sets the keys that scroll bar responds to.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(ScrollKeyFlags.None)]
		[C1Description("Gets or sets the keys that scroll bar responds to.")]
		public ScrollKeyFlags ScrollKeys
		{
			get { return _keys; }
			set
			{
				if (_keys != value)
				{ 
					_keys = value; 
				}
			}
		}
		#endregion api

		#region render
		internal bool IsVisible
		{
			get
			{
				// The bar is hidden when the chart area has no axes, when the Y or Y2 axis belongs
				// to a pie group, or when the axis is not Cartesian.
				if (_ax != null)
				{
					if (!_ax._chart._chartarea.hasAxes)
						return false;
					if (_ax._isAxisY && _ax._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
						return false;
					if (_ax._isAxisY2 && _ax._chart.ChartGroups[1].ChartType == Chart2DTypeEnum.Pie)
						return false;
					return _visible && _ax._isCartesian;
				}
				return _visible;
			}
		}
		internal void UpdateAxis() {UpdateAxis(true);}
		/// <summary>
		/// Maps Value and Scale onto the axis window. Linear example: min 0, max 100, scale 0.2,
		/// Value 0.5 gives min = 100 × 0.5 × 0.8 = 40 and max = 40 + 20 = 60. At Value 1 the
		/// maximum is taken exactly as _max, so rounding cannot leave a gap.
		/// </summary>
		internal void UpdateAxis(bool notify)
		{
			if (_ax != null && IsVisible)
			{
				// An empty range, or a non-positive bound on a logarithmic axis, is replaced by
				// the axis's own limits.
				if (_min == _max || _ax.IsLogarithmic && (_min <= 0 || _max <= 0))
				{
					_min = _ax.Min;
					_max = _ax.Max;
				}
				double min, max;
				if (_ax.IsLogarithmic)
				{
					if (_max > 0 && _min > 0)
					{
						// Works in log space: min 1, max 1000, scale 1/3, Value 0.5 gives d2 = ln
						// 10, so the window is 10..100.
						double d = Math.Log(_max) - Math.Log(_min);
						double d2 = Math.Log(_min) + d * _curPosition * (1 - _scale);
						min = Math.Exp(d2);
						max = (_curPosition == 1) ? _max : Math.Exp(d2 + d * _scale);
					}
					else
					{
						min = _min;
						max = _max;
					}
				}
				else
				{
					min = _min + (_max - _min) * _curPosition * (1 - _scale);
					max = (_curPosition == 1) ? _max : min + (_max - _min) * _scale;
				}
					
				// With notify false the axis limits are set through the silent setter instead of
				// SetMinMax.
				if (notify)
					_ax.SetMinMax(min, max);
				else
					_ax.SetMinMaxSilent(min, max);
			}
		}
		/// <summary>
		/// Derives Scale and Value from the limits in a transform event, the inverse of UpdateAxis:
		/// range 0..100 with event limits 40..60 gives Scale 0.2 and Value 40 / (100 × 0.8) = 0.5.
		/// The limits are first clipped to Min..Max, and at Scale 1 Value is left as it is because
		/// its divisor would be zero.
		/// </summary>
		internal void AdjustLimits(TransformEventArgs e)
		{
			if (_ax == null || _min == _max)
				return;
			double min = 0, max = 0;
			if (_ax._isAxisX)
			{
				min = e.MinX;
				max = e.MaxX;
			}
			else if (_ax._isAxisY)
			{
				min = e.MinY;
				max = e.MaxY;
			}
			else if (_ax._isAxisY2)
			{
				min = e.MinY2;
				max = e.MaxY2;
			}
			if (min < Min) min = Min;
			if (max > Max) max = Max;
			double d = Max - Min;
			Scale = (max - min) / d;
			if (Scale < 1)
				Value = (min - Min) / (d * (1 - Scale));
		}
		#endregion render

		#region utility
		/// <summary>
		/// Handlers are hooked only at run time, not for web rendering or in the designer. Removal
		/// uses new delegates, which compare equal to the hooked ones by target and method.
		/// </summary>
		protected void UpdateHandlers()
		{
			if ( _parent != null && !_parent.m_isWeb && !_parent.IsDesign)
			{
				if (_visible)
				{
					_parent.MouseDown += new MouseEventHandler(MouseDown);
					_parent.MouseUp+=new MouseEventHandler(MouseUp);
					_parent.MouseMove += new MouseEventHandler(MouseMove);
					_parent.Click += new EventHandler(Click);
					_parent.KeyDown += new KeyEventHandler(KeyDown);
				}
				else
				{
					_parent.MouseDown -= new MouseEventHandler(MouseDown);
					_parent.MouseUp-=new MouseEventHandler(MouseUp);
					_parent.MouseMove -= new MouseEventHandler(MouseMove);
					_parent.Click -= new EventHandler(Click);
					_parent.KeyDown -= new KeyEventHandler(KeyDown);
				}
			}
		}
		/// <summary>
		/// Marks the chart dirty and invalidates it, so the next paint lays out and draws again.
		/// </summary>
		internal void NotifyChanges()
		{
			if (_parent != null)
			{
				_parent.Dirty = true;
				_parent.Invalidate();
			}
		}
		private ContextMenuStrip _defScaleMenu = null;
		/// <summary>
		/// A custom ScaleMenu takes precedence. Otherwise the default menu is rebuilt from
		/// ScaleMenuItems on every call, so item indexes match the collection, which
		/// OnMenuItemClick relies on.
		/// </summary>
		private ContextMenuStrip InternalScaleMenu
		{
			get
			{
				if (ScaleMenu != null)
					return _custScaleMenu;
				if (_defScaleMenu == null)
					_defScaleMenu = new ContextMenuStrip();
				_defScaleMenu.Items.Clear();
				foreach (ScaleMenuItem item in ScaleMenuItems)
				{
					ToolStripItem newItem = _defScaleMenu.Items.Add(item.Text, null, new EventHandler(OnMenuItemClick));
					// An item whose scale and value are both out of range would change nothing
					// when clicked, so it is shown disabled.
					if ((item.Scale <= 0 || item.Scale > 1) && 
						(item.Value < 0 || item.Value > 1))
					{
						newItem.Enabled = false;
					}
				}
				return _defScaleMenu;
			}
		}
		private void DrawDownBtn(Graphics g, AxisScrollBarPosition mp, MouseButtons mb)
		{
			DrawBtn(g, ButtonID.Down, mp, mb);
		}
		private void DrawUpBtn(Graphics g, AxisScrollBarPosition mp, MouseButtons mb)
		{
			DrawBtn(g, ButtonID.Up, mp, mb);
		}
		private void DrawScaleBtn(Graphics g, AxisScrollBarPosition mp, MouseButtons mb)
		{
			DrawBtn(g, ButtonID.Scale, mp, mb);
		}
		private void DrawThumbBtn(Graphics g, AxisScrollBarPosition mp, MouseButtons mb)
		{
			DrawBtn(g, ButtonID.Thumb, mp, mb);
		}
		/// <summary>
		/// Draws one part in its normal, hover or pressed state. The id is cast to
		/// AxisScrollBarPosition and matched by numeric value against the hit region.
		/// </summary>
		private void DrawBtn(Graphics g, ButtonID id, AxisScrollBarPosition mp, MouseButtons mb)
		{
			Rectangle rc = Rectangle.Empty;
			ScrollButton sb = ScrollButton.Down;
			switch (id)
			{
				case ButtonID.Down:
					rc = _rcBtnDown;
					sb = _isVertical ? ScrollButton.Down : ScrollButton.Left;
					break;
				case ButtonID.Up:
					rc = _rcBtnUp;
					sb = _isVertical ? ScrollButton.Up : ScrollButton.Right;
					break;
				case ButtonID.Scale:
					rc = _rcBtnScale;
					// The scale button shows an arrow pointing away from the bar: right on a
					// vertical bar and down on a horizontal one.
					sb = _isVertical ? ScrollButton.Right : ScrollButton.Down;
					break;
				case ButtonID.Thumb:
					rc = _rcScroller;
					break;
			}
			// Parts turned off by Buttons have empty rectangles and are skipped.
			if (rc.Width == 0 || rc.Height == 0)
				return;
			ButtonState bs = _bsNormal;
			if (mp == (AxisScrollBarPosition)id)
			{
				// The hover look is used only for flat bars, and for the thumb even while a button
				// is held; a left press shows the pushed look.
				if ((mb == MouseButtons.None || id == ButtonID.Thumb) && _isFlat)
					bs = _bsOver;
				else if (mb == MouseButtons.Left)		
					bs = _bsPushed;
			}

			if (_xp)
			{
				// Under XP, hover without a pressed mouse button always shows the hot theme state.
				if (mp == (AxisScrollBarPosition)id && mb == MouseButtons.None)
					bs = _bsOver;
				C1.Win.XpThemes.ThemeStateEnum st = C1.Win.XpThemes.ThemeStateEnum.Normal;
				if (bs == _bsPushed)
					st = C1.Win.XpThemes.ThemeStateEnum.Pressed;
				else if (bs == _bsOver)
					st = C1.Win.XpThemes.ThemeStateEnum.Hot;
				if (id == ButtonID.Thumb)
				{
					_parent.XpTheme.DrawScrollThumb(g, rc, 
						_isVertical ? Orientation.Vertical : Orientation.Horizontal,
						st);
					_parent.XpTheme.DrawScrollGripper(g, rc,
						_isVertical ? Orientation.Vertical : Orientation.Horizontal,
						st);
				}
				else
				{
					switch (sb)
					{
						default:
							return;
						case ScrollButton.Left:
							_parent.XpTheme.DrawScrollArrow(g, rc, Orientation.Horizontal, st, false);
							break;
						case ScrollButton.Right:
							_parent.XpTheme.DrawScrollArrow(g, rc, Orientation.Horizontal, st, true);
							break;
						case ScrollButton.Down:
							_parent.XpTheme.DrawScrollArrow(g, rc, Orientation.Vertical, st, true);
							break;
						case ScrollButton.Up:
							_parent.XpTheme.DrawScrollArrow(g, rc, Orientation.Vertical, st, false);
							break;
					}
				}
			}
			else
			{
				if (id == ButtonID.Thumb)
				{
					if (_rcScroller.Width <= 0 || _rcScroller.Height <= 0)
						return;
					if (_isFlat)
						DrawButton(g, _rcScroller, bs);
					else
					{
						g.FillRectangle(SystemBrushes.Control, _rcScroller);
						DrawBorder3D(g, _rcScroller, Border3DStyle.Raised);
					}
				}
				else
				{
					DrawScrollButton(g, rc, sb, bs);
				}
			}
		}
		/// <summary>
		/// On a non-screen Graphics the border is drawn into a bitmap the size of the rectangle and
		/// then drawn into r, and both objects are disposed in finally; the same pattern is
		/// repeated for the three methods below.
		/// </summary>
		private void DrawBorder3D(Graphics g, Rectangle r, Border3DStyle bs)
		{
			if (_isScreen)
				ControlPaint.DrawBorder3D(g, r, bs);
			else
			{
				Bitmap bmp = null;
				Graphics g2 = null;
				try
				{
					bmp = new Bitmap(r.Width, r.Height);
					Rectangle r2 = new Rectangle(0, 0, r.Width, r.Height);
					g2 = Graphics.FromImage(bmp);
					ControlPaint.DrawBorder3D(g2, r2, bs);
					g.DrawImage(bmp, r, r2, GraphicsUnit.Pixel);
				}
				finally
				{
					if (g2 != null)
						g2.Dispose();
					if (bmp != null)
						bmp.Dispose();
				}
			}
		}
		private void DrawButton(Graphics g, Rectangle r, ButtonState bs)
		{
			if (_isScreen)
				ControlPaint.DrawButton(g, r, bs);
			else
			{
				Bitmap bmp = null;
				Graphics g2 = null;
				try
				{
					bmp = new Bitmap(r.Width, r.Height);
					Rectangle r2 = new Rectangle(0, 0, r.Width, r.Height);
					g2 = Graphics.FromImage(bmp);
					ControlPaint.DrawButton(g2, r2, bs);
					g.DrawImage(bmp, r, r2, GraphicsUnit.Pixel);
				}
				finally
				{
					if (g2 != null)
						g2.Dispose();
					if (bmp != null)
						bmp.Dispose();
				}
			}
		}
		private void DrawBorder(Graphics g, Rectangle r, Color clr, ButtonBorderStyle bbs)
		{
			if (_isScreen)
				ControlPaint.DrawBorder(g, r, clr, bbs);
			else
			{
				Bitmap bmp = null;
				Graphics g2 = null;
				try
				{
					bmp = new Bitmap(r.Width, r.Height);
					Rectangle r2 = new Rectangle(0, 0, r.Width, r.Height);
					g2 = Graphics.FromImage(bmp);
					ControlPaint.DrawBorder(g2, r2, clr, bbs);
					g.DrawImage(bmp, r, r2, GraphicsUnit.Pixel);
				}
				finally
				{
					if (g2 != null)
						g2.Dispose();
					if (bmp != null)
						bmp.Dispose();
				}
			}
		}
		private void DrawScrollButton(Graphics g, Rectangle r, ScrollButton sb, ButtonState bs)
		{
			if (_isScreen)
				ControlPaint.DrawScrollButton(g, r, sb, bs);
			else
			{
				Bitmap bmp = null;
				Graphics g2 = null;
				try
				{
					bmp = new Bitmap(r.Width, r.Height);
					Rectangle r2 = new Rectangle(0, 0, r.Width, r.Height);
					g2 = Graphics.FromImage(bmp);
					ControlPaint.DrawScrollButton(g2, r2, sb, bs);
					g.DrawImage(bmp, r, r2, GraphicsUnit.Pixel);
				}
				finally
				{
					if (g2 != null)
						g2.Dispose();
					if (bmp != null)
						bmp.Dispose();
				}
			}
		}
		private bool HasButtons(AxisScrollBarButtonFlags btns)
		{
			// True when any of the given flag bits is set.
			return (_btns & btns) > 0;
		}

		/// <summary>
		/// Lays out the parts inside rc. Vertical: scale button at top, up button below it, down
		/// button at bottom. Example: rc height 200 and size 15 gives scale 0..15, up 15..30, down
		/// 185..200 and a track 30..185. Horizontal: scale button at left, down button right of it,
		/// up button at the right end.
		/// </summary>
		internal void AutoPosition(Rectangle rc)
		{
			_rc = rc;
			if (HasButtons(AxisScrollBarButtonFlags.ScaleButton))
			{
				_rcBtnScale.Width = _sz;
				_rcBtnScale.Height = _sz;
			}
			else
			{
				// Absent buttons become empty rectangles, so their zero sizes drop out of the
				// track arithmetic below.
				_rcBtnScale = Rectangle.Empty;
			}
			if (HasButtons(AxisScrollBarButtonFlags.ScrollButtons))
			{
				_rcBtnUp.Width = _sz;
				_rcBtnUp.Height = _sz;
				_rcBtnDown.Width = _sz;
				_rcBtnDown.Height = _sz;
			}
			else
			{
				_rcBtnDown = Rectangle.Empty;
				_rcBtnUp = Rectangle.Empty;
			}
			if (_isVertical)
			{
				if (HasButtons(AxisScrollBarButtonFlags.ScaleButton))
				{
					_rcBtnScale.X = rc.Left; _rcBtnScale.Y = rc.Top;
				}
				if (HasButtons(AxisScrollBarButtonFlags.ScrollButtons))
				{
					_rcBtnDown.X = rc.Left; _rcBtnDown.Y = rc.Bottom - _sz;
					_rcBtnUp.X = rc.Left;
					if (HasButtons(AxisScrollBarButtonFlags.ScaleButton))
						_rcBtnUp.Y = _rcBtnScale.Bottom;
					else
						_rcBtnUp.Y = rc.Top;
				}
				_rcSpace.X = rc.X;
				_rcSpace.Width = _sz;
				// Offsets by the down button's height, which equals the up button's because both
				// are sized together.
				_rcSpace.Y = rc.Y + _rcBtnDown.Height + _rcBtnScale.Height;
				_rcSpace.Height = rc.Height - (_rcBtnScale.Height + _rcBtnDown.Height + _rcBtnUp.Height);
			}
			else
			{
				if (HasButtons(AxisScrollBarButtonFlags.ScaleButton))
				{
					_rcBtnScale.X = rc.Left; _rcBtnScale.Y = rc.Top;
				}
				if (HasButtons(_btns & AxisScrollBarButtonFlags.ScrollButtons))
				{
					if (HasButtons(AxisScrollBarButtonFlags.ScaleButton))
						_rcBtnDown.X = _rcBtnScale.Right;
					else
						_rcBtnDown.X = rc.Left;
					_rcBtnDown.Y = rc.Top;
					_rcBtnUp.X = rc.Right - _sz;
					_rcBtnUp.Y = rc.Top;
				}
				_rcSpace.X = rc.X + _rcBtnDown.Width + _rcBtnScale.Width;
				_rcSpace.Width = rc.Width - (_rcBtnScale.Width + _rcBtnDown.Width + _rcBtnUp.Width);
				_rcSpace.Y = rc.Y; 
				_rcSpace.Height = _sz;
			}
		}
		private static bool _done;
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern int GetDeviceCaps(IntPtr dc, int index);
		const int LOGPIXELSX = 88;
		const int LOGPIXELSY = 90;
		/// <summary>
		/// Compares the target's DPI with the screen DPI, which is read once per process; if the
		/// read failed and left zeros, the target counts as the screen.
		/// </summary>
		private static bool IsScreen(Graphics g)
		{
			if (!_done)
			{
				FindScreenDpi();
				_done = true;
			}
			if (_screenDpiX == 0 || _screenDpiY == 0)
				return true;
			return (g.DpiX == _screenDpiX && g.DpiY == _screenDpiY);
		}
		private static int _screenDpiX, _screenDpiY;
		/// <summary>
		/// Reads the desktop DC's logical DPI. Any exception is swallowed and leaves the values at
		/// zero.
		/// </summary>
		private static void FindScreenDpi()
		{
			Graphics g = null;
			try
			{
				g = Graphics.FromHwnd(IntPtr.Zero);
				IntPtr hdc = g.GetHdc();
				_screenDpiX = GetDeviceCaps(hdc, LOGPIXELSX);
				_screenDpiY = GetDeviceCaps(hdc, LOGPIXELSY);
				g.ReleaseHdc(hdc);
			}
			catch{}
			finally
			{
				if (g != null)
					g.Dispose();
			}
		}
		/// <summary>
		/// Retries the lookup while the stored value is still zero.
		/// </summary>
		private static int ScreenDpiX
		{
			get
			{
				if (_screenDpiX == 0)
					FindScreenDpi();
				return _screenDpiX;
			}
		}
		private static int ScreenDpiY
		{
			get
			{
				if (_screenDpiY == 0)
					FindScreenDpi();
				return _screenDpiY;
			}
		}
		/// <summary>
		/// Paints the track, buttons and thumb, and computes the thumb rectangle that the mouse
		/// hit-testing later uses. Bars of one pixel or less are skipped.
		/// </summary>
		internal void Draw(Graphics g)
		{
			if (_rc.Width <= 1 || _rc.Height <= 1)
				return;
			MouseButtons mb = MouseButtons.None;
			AxisScrollBarPosition mp = AxisScrollBarPosition.None;
			// The live mouse position and buttons give the hover and pressed states, except in web
			// rendering, where there is no pointer.
			if (!_parent.m_isWeb)
			{
				Point pt = Control.MousePosition;
				pt = _parent.PointToClient(pt);
				mb = Control.MouseButtons;
				mp = GetPosition(pt.X, pt.Y);
			}
			CheckXp();
			// Printing or other non-screen targets turn XP drawing off and draw through the bitmap
			// helpers.
			if ((_isScreen = IsScreen(g)) == false)
				_xp = false;
			if (_xp)
			{
				_parent.XpTheme.DrawScrollTrack(g, _rcSpace,
					_isVertical ? Orientation.Vertical : Orientation.Horizontal,
					C1.Win.XpThemes.ThemeStateEnum.Normal, true);
			}
			else
			{
				if (_isFlat)
					g.FillRectangle(SystemBrushes.ControlDark, _rcSpace);
				else
				{
					g.FillRectangle(SystemBrushes.ScrollBar, _rcSpace);
					DrawBorder(g, _rcSpace, SystemColors.ControlDark, ButtonBorderStyle.Solid);
				}
			}
			DrawScaleBtn(g, mp, mb);
			DrawDownBtn(g, mp, mb);
			DrawUpBtn(g, mp, mb);
			if (_isVertical)
			{
				_rcScroller.X = _rcSpace.X;
				_rcScroller.Width = _rcSpace.Width;
				double h = _scale * _rcSpace.Height;
				double s = _scale;
				// The thumb is at least 10 px long; s grows to match, so its travel (1 - s) ×
				// length shrinks. Track 100 px with scale 0.05 gives h 5 → 10 and s 0.1, so at
				// Value 1 the thumb spans 90..100.
				if (h < 10)
				{
					s = (10.0/h)*_scale;
					h = 10;
				}
				_rcScroller.Height = (int)Math.Round(h);
				// A non-reversed vertical thumb starts at the bottom and rises with Value; a
				// reversed one starts at the top.
				if (_ax.Reversed)
					_rcScroller.Y = _rcSpace.Top + (int)Math.Round((1-s)*_curPosition*_rcSpace.Height);
				else
					_rcScroller.Y = _rcSpace.Bottom - _rcScroller.Height - (int)Math.Round((1-s)*_curPosition*_rcSpace.Height);
			}
			else
			{
				double w = _scale * _rcSpace.Width;
				double s = _scale;
				if (w < 10)
				{
					s = (10.0/w)*_scale;
					w = 10;
				}
				_rcScroller.Width = (int)Math.Round(w);
				// A non-reversed horizontal thumb starts at the left; a reversed one starts at the
				// right.
				if (_ax.Reversed)
					_rcScroller.X = _rcSpace.Right - (int)Math.Round((1-s)*_curPosition*_rcSpace.Width) - _rcScroller.Width;
				else
					_rcScroller.X = _rcSpace.X + (int)Math.Round((1-s)*_curPosition*_rcSpace.Width);
				_rcScroller.Y = _rcSpace.Y;
				_rcScroller.Height = _rcSpace.Height;
			}
			DrawThumbBtn(g, mp, mb);
		}
		#endregion render

		#region interactions
		/// <summary>
		/// The order matters: the thumb lies inside the track, so it has to be tested before the
		/// track. Whatever is left of the track is split at the thumb.
		/// </summary>
		internal AxisScrollBarPosition GetPosition(int x, int y)
		{
			if (_rcBtnDown.Contains(x, y))
				return AxisScrollBarPosition.Down;
			if (_rcBtnUp.Contains(x, y))
				return AxisScrollBarPosition.Up;
			if (_rcScroller.Contains(x, y))
				return AxisScrollBarPosition.Scroller;
			if (_rcBtnScale.Contains(x, y))
				return AxisScrollBarPosition.Scale;
			if (_rcSpace.Contains(x, y))
			{
				if (_isVertical)
				{
					// The thumb itself has already matched, so a point above its bottom edge is
					// above the thumb.
					if (y < _rcScroller.Bottom)
						return AxisScrollBarPosition.ScrollerDown;
					return AxisScrollBarPosition.ScrollerUp;
				}
				else
				{
					if (x < _rcScroller.Left)
						return AxisScrollBarPosition.ScrollerDown;
					return AxisScrollBarPosition.ScrollerUp;
				}
			}
			return AxisScrollBarPosition.None;
		}
		private void OnMouseMove(MouseEventArgs e) 
		{
			// Hover repaints happen only for flat or XP bars, the only styles with a hover look.
			// The newly hovered part and the previously hovered part are both redrawn.
			if (e.Button == MouseButtons.None)
			{
				if (_isFlat || _xp)
				{
					AxisScrollBarPosition mp = GetPosition(e.X, e.Y);
					ButtonID b = ButtonID.None;
					// Positions up to Scroller are cast to ButtonID by numeric value; anything
					// else counts as no button.
					if (mp <= AxisScrollBarPosition.Scroller)
						b = (ButtonID)mp;
					if (b != _moButton)
					{
						Graphics g = _parent.CreateGraphics();
						DrawBtn(g, b, mp, e.Button);
						DrawBtn(g, _moButton, mp, e.Button);
						g.Dispose();
						_moButton = b;
					}
					FireAxisScrollEvent(0, AxisScrollBarPosition.None, false);
				}
			}
			else
			{
				// While dragging, the pointer movement as a fraction of the track is divided by (1
				// - scale) to get Value units. Track 200 px, scale 0.5, a 20 px move: 0.1 → 0.2.
				// For vertical bars upward movement is positive.
				if (!_mp.IsEmpty && e.Button == MouseButtons.Left)
				{
					double delta = (_isVertical) ? 
						(((double)_mp.Y - (double)e.Y) / _rcSpace.Height) : (((double)e.X -(double)_mp.X) / _rcSpace.Width);
					if (delta != 0)
					{
						delta = delta*1d/(1d - _scale);
						double valueAdd = (_ax.Reversed) ? -delta : delta;
						Value = FireAxisScrollEvent(valueAdd, AxisScrollBarPosition.Scroller, false);
						// The anchor moves only after a non-zero step, so each move applies just
						// the distance since the last one.
						_mp.X = e.X;
						_mp.Y = e.Y;
					}
				}
			}
		}
		/// <summary>
		/// True when there is no parent or neither chart group has any series.
		/// </summary>
		private bool hasNoData()
		{
			if (_parent != null)
			{
				if (_parent.ChartGroups.Group0.ChartData.SeriesList.Count > 0
					|| _parent.ChartGroups.Group1.ChartData.SeriesList.Count > 0)
					return false;
			}
			return true;
		}
		/// <summary>
		/// Ignored when the chart has no series. A press on the thumb starts a drag, and any other
		/// press or a release ends it. The buttons are redrawn to show the pressed or released
		/// state.
		/// </summary>
		private void OnMouse(MouseEventArgs e, bool up)
		{
			if (hasNoData())
				return;
			AxisScrollBarPosition mp = GetPosition(e.X, e.Y);
			if (!up && mp == AxisScrollBarPosition.Scroller)
				_mp = new Point(e.X, e.Y); 
			else
				_mp = Point.Empty;
			Graphics g = _parent.CreateGraphics();
			if (up)
			{
				DrawScaleBtn(g, mp, MouseButtons.None);
				DrawDownBtn(g, mp, MouseButtons.None);
				DrawUpBtn(g, mp, MouseButtons.None);
			}
			else
			{
				DrawScaleBtn(g, mp, e.Button);
				DrawDownBtn(g, mp, e.Button);
				DrawUpBtn(g, mp, e.Button);
			}
			g.Dispose();
			// A left press on an arrow or track area applies one step at once and starts the timer
			// that keeps repeating it.
			if (!up && e.Button == MouseButtons.Left)
			{
				if (ChangeValue(mp))
				{
					_mb_pressed = mp;
					Timer.Start();
				}
				else
					_mb_pressed = AxisScrollBarPosition.None;
			}
		}
		private void MouseDown(object sender, MouseEventArgs e)
		{
			if (!IsVisible)
				return;
			OnMouse(e, false);
		}
		private void MouseUp(object sender, MouseEventArgs e)
		{
			if (!IsVisible)
				return;
			OnMouse(e, true);
		}
		private void MouseMove(object sender, MouseEventArgs e)
		{
			if (!IsVisible)
				return;
			OnMouseMove(e);
		}
		/// <summary>
		/// A click on the scale button opens the zoom menu, at the button's right edge on a
		/// vertical bar or below it on a horizontal one.
		/// </summary>
		private void Click(object sender, EventArgs e)
		{
			Point pt = Control.MousePosition;
			pt = _parent.PointToClient(pt);
			if (GetPosition(pt.X, pt.Y) == AxisScrollBarPosition.Scale)
			{
				ContextMenuStrip cms = InternalScaleMenu;
				if (cms != null)
				{
					pt = _isVertical ? new Point(_rcBtnScale.Right, _rcBtnScale.Top) :
						new Point(_rcBtnScale.Left, _rcBtnScale.Bottom);
					cms.Show(_parent, pt);
				}
			}
		}
		private void KeyDown(object sender, KeyEventArgs e)
		{
			// Arrow keys along the bar's orientation move Value by Step, with the sign flipped on
			// a reversed axis. They set Value directly, so no AxisScroll event is raised.
			if ((_keys & ScrollKeyFlags.ZoomAndScroll) > 0)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						if (_isVertical)
						{
							Value += (_ax.Reversed)?-_step:_step;
							e.Handled = true;
						}
						break;
					case Keys.Down:
						if (_isVertical)
						{
							Value -= (_ax.Reversed)?-_step:_step;
							e.Handled = true;
						}
						break;
					case Keys.Left:
						if (!_isVertical)
						{
							Value -= (_ax.Reversed)?-_step:_step;
							e.Handled = true;
						}
						break;
					case Keys.Right:
						if (!_isVertical)
						{
							Value += (_ax.Reversed)?-_step:_step;
							e.Handled = true;
						}
						break;
				}
			}
		}
		#endregion interactions

		#region events
		/// <summary>
		/// Occurs when user scrolls axis.
		/// </summary>
		public event AxisScrollEventHandler AxisScroll;
		/// <summary>
		/// Computes the new Value for a delta and raises AxisScroll. Without any listener it
		/// returns the unclamped sum, which the Value setter clamps. A zero delta, or one already
		/// stopped at an end, returns without an event. Example: Value 0.95 and Step 0.1 Up raises
		/// SmallIncrement with old 0.95 and new 1.
		/// </summary>
		private double FireAxisScrollEvent(double valueAdd, AxisScrollBarPosition asbp, bool fromScroll)
		{
			double d1 = Value;
			if (AxisScroll != null || _ax != null && _ax._chart != null && _ax._chart.HasAxisScroll)
			{
				if (!double.IsNaN(valueAdd) && valueAdd == 0)
					return d1;
				// A NaN delta counts as zero here.
				double d2 = d1 + (double.IsNaN(valueAdd)?0:valueAdd);
				if (d2 > 1) d2 = 1;
				if (d2 < 0) d2 = 0;
				if (d1 == d2)
					return d1 + valueAdd;
				ScrollEventType st = ScrollEventType.EndScroll;
				switch (asbp)
				{
					case AxisScrollBarPosition.None:		
						st = ScrollEventType.ThumbPosition;
						break;
					case AxisScrollBarPosition.Down:		
						st = ScrollEventType.SmallDecrement;
						break;
					case AxisScrollBarPosition.Up:			
						st = ScrollEventType.SmallIncrement;
						break;
					case AxisScrollBarPosition.ScrollerDown:	
						st = ScrollEventType.LargeDecrement;
						break;
					case AxisScrollBarPosition.ScrollerUp:	
						st = ScrollEventType.LargeIncrement;
						break;
					case AxisScrollBarPosition.Scroller:		
						st = ScrollEventType.ThumbTrack;
						break;
					case AxisScrollBarPosition.Max:
						st = ScrollEventType.Last;
						break;
					case AxisScrollBarPosition.Min:
						st = ScrollEventType.First;
						break;
				}
				// Positions with no scroll type, such as the scale button, return without an
				// event.
				if (st == ScrollEventType.EndScroll)
					return d1 + valueAdd;
				ScrollOrientation so = _isVertical ? 
					ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll;
				AxisScrollEventArgs e = new AxisScrollEventArgs(_ax._axisId, st, d1, d2, so);
				if (AxisScroll != null)
					AxisScroll(this, e);
				if (_ax != null && _ax._chart != null && _ax._chart.HasAxisScroll)
					_ax._chart.OnAxisScroll(e);
				// Handlers may replace NewValue, but not for ThumbPosition; the result is clamped
				// to 0..1 either way.
				if (st != ScrollEventType.ThumbPosition)
					d2 = e.NewValue;
				if (d2 > 1) d2 = 1;
				if (d2 < 0) d2 = 0;
				return d2;
			}
			return d1 + valueAdd;
		}
		/// <summary>
		/// The menu index matches the collection index. Scale and Value are each applied only when
		/// in range, so an item with the default Value -1 changes only the zoom.
		/// </summary>
		private void OnMenuItemClick(object sender, EventArgs e)
		{
			ToolStripItem mi = sender as ToolStripItem;
			if (mi != null)
			{
				int ind = _defScaleMenu.Items.IndexOf(mi);
				if (ind >= 0 && ind < _scaleMenuItems.Count)
				{
					if ((_scaleMenuItems[ind].Scale > 0 && _scaleMenuItems[ind].Scale <= 1))
						Scale = _scaleMenuItems[ind].Scale;
					if ((_scaleMenuItems[ind].Value >= 0 && _scaleMenuItems[ind].Value <= 1))
						Value = _scaleMenuItems[ind].Value; 
				}
			}
		}
		#endregion events

		#region scale menu items
		/// <exclude/>
		public class ScaleMenuItem : ICloneable
		{
			/// <summary>
			/// Copies all three fields into a new item.
			/// </summary>
			object ICloneable.Clone()
			{
				ScaleMenuItem smi = new ScaleMenuItem();
				smi._scale = _scale;
				smi._text = _text;
				smi._value = _value;
				return smi;
			}

			private double _scale = 0;
			/// <summary>
			/// -1 lies outside 0..1, which makes the menu item leave the position alone.
			/// </summary>
			private double _value = -1;
			private string _text = String.Empty;

			public ScaleMenuItem()
			{}
			public ScaleMenuItem(double scale, string text)
			{
				_scale = scale;
				_text = text;
			}

			/// <summary>
			/// Gets or sets the scale that corresponds to the menu item.
			/// </summary>
			[DefaultValue(0)]
			[XmlAttribute()]
			[C1Description("Gets or sets the scale that corresponds to the menu item.")]
			public double Scale
			{
				get { return _scale; }
				set { _scale = value; }
			}
			/// <summary>
			/// Gets or sets the text of menu item.
			/// </summary>
			[DefaultValue("")]
			[XmlAttribute()]
			[C1Description("Gets or sets the text of menu item.")]
			public string Text
			{
				get { return _text; }
				set { _text = value; }
			}
			/// <summary>
			/// Gets or sets the value that corresponds to the menu item.
			/// </summary>
			[DefaultValue(-1.0)]
			[XmlAttribute()]
			[C1Description("Gets or sets the value that corresponds to the menu item.")]
			public double Value
			{
				get { return _value; }
				set { _value = value; }
			}
			public override string ToString()
			{
				if (_text != null && _text.Length > 0)
					return _text;
				return "ScaleMenuItem";
			}
		}

		/// <exclude/>
		[Editor(typeof(ScaleMenuItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public class ScaleMenuItemCollection : System.Collections.CollectionBase
		{
			public ScaleMenuItemCollection()
			{}
			/// <summary>
			/// True only for exactly the four items that InitDefault adds, in the same order and
			/// with the same text.
			/// </summary>
			internal bool IsDefault
			{
				get 
				{
					if (Count != 4)  return false;
					if (this[0].Scale != 1.0 || this[0].Value != -1.0 || this[0].Text != "1:1")  return false;
					if (this[1].Scale != 0.5 || this[1].Value != -1.0 || this[1].Text != "1:2")  return false;
					if (this[2].Scale != 0.2 || this[2].Value != -1.0 || this[2].Text != "1:5")  return false;
					if (this[3].Scale != 0.1 || this[3].Value != -1.0 || this[3].Text != "1:10") return false;
					return true;
				}
			}
			internal void InitDefault()
			{
				Add(1.0, "1:1");
				Add(0.5, "1:2");
				Add(0.2, "1:5");
				Add(0.1, "1:10");
			}
			public ScaleMenuItem this[int i]
			{
				get{return ((ScaleMenuItem)List[i]);}
			}
			public int Add(double scale, string text)
			{
				return List.Add(new ScaleMenuItem(scale, text));
			}
			public int Add(ScaleMenuItem smi)
			{
				return List.Add(smi);
			}
			public void Insert(int index, ScaleMenuItem smi)
			{
				List.Insert(index, smi);
			}
			public void Remove(ScaleMenuItem smi)
			{
				List.Remove(smi);
			}
			public bool Contains(ScaleMenuItem smi)
			{
				return List.Contains(smi);
			}
			public void CopyTo(ScaleMenuItem[] array, int index)
			{
				List.CopyTo(array, index);
			}
			public int IndexOf(ScaleMenuItem smi)
			{
				return List.IndexOf(smi);
			}
		}
		#endregion scale menu items

		#region implementation

		/// <summary>
		/// Exposes four hit rectangles: down button, up button, and the two parts of the track on
		/// either side of the thumb.
		/// </summary>
		int IRectangleMapProvider.RectCount { get { return 4;  }}

		Rectangle IRectangleMapProvider.GetRect(int i)
		{
			switch (i)
			{
				case 0: // _rcBtnDown;
					return _rcBtnDown;
				case 1:	// _rcBtnUp;
					return _rcBtnUp;
				case 2:	// _rcSpaceDown
					if (!_rcSpace.IsEmpty && !_rcScroller.IsEmpty)
					{
						if (_isVertical)
						{
							// Vertical: the track part below the thumb.
							return new Rectangle(_rcScroller.Left, _rcScroller.Bottom, _rcScroller.Width, _rcSpace.Bottom-_rcScroller.Bottom);
						}
						else
						{
							// Horizontal: the track part left of the thumb.
							return new Rectangle(_rcSpace.Left, _rcScroller.Y, _rcScroller.Left-_rcSpace.Left, _rcScroller.Height);
						}
					}
					break;
				case 3:	// _rcSpaceUp
					if (!_rcSpace.IsEmpty && !_rcScroller.IsEmpty)
					{
						if (_isVertical)
						{
							// Vertical: the track part above the thumb.
							return new Rectangle(_rcScroller.Left, _rcSpace.Top, _rcScroller.Width, _rcScroller.Top - _rcSpace.Top);
						}
						else
						{
							// Horizontal: the track part right of the thumb.
							return new Rectangle(_rcScroller.Right, _rcScroller.Y, _rcSpace.Right-_rcScroller.Right, _rcScroller.Height);
						}
					}
					break;
				// -1 returns the whole bar; any other index, or a track part before a layout
				// exists, gives an empty rectangle.
				case -1:
					return _rc;
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Values are compared with AxisScrollBarPosition by numeric cast in DrawBtn and
		/// OnMouseMove.
		/// </summary>
		private enum ButtonID
		{
			None = 0,
			Up = 1,
			Down = 2,
			Scale = 3,
			Thumb = 4
		}

		/// <summary>
		/// True when every setting equals the value Reset assigns and the menu items are the
		/// defaults.
		/// </summary>
		internal bool IsDefault()
		{
			return
			!_visible &&
			_align == StringAlignment.Center &&
			_btns == AxisScrollBarButtonFlags.ScaleAndScrollButtons &&
			_curPosition == 0d &&
			_keys == ScrollKeyFlags.None &&
			_max == 0d &&
			_min == 0d &&
			_scale == 1d &&
			_step == .1d &&
			!_anchored &&
			_sz == 15 &&
			_view == ScrollBarAppearanceEnum.Normal &&
			!ShouldSerializeScaleMenuItems();
		}
		/// <summary>
		/// Restores the defaults without unhooking handlers or requesting a repaint; parent, axis
		/// and the custom menu are kept.
		/// </summary>
		internal void Reset()
		{
			_visible = false;
			_align = StringAlignment.Center;
			_btns = AxisScrollBarButtonFlags.ScaleAndScrollButtons;
			_curPosition = 0;
			_keys = ScrollKeyFlags.None;
			_max = 0;
			_min = 0;
			_scale = 1;
			_step = .1;
			_sz = 15;
			_view = ScrollBarAppearanceEnum.Normal;
			_scaleMenuItems = null;
			_isEmptyScales = false;
			_anchored = false;
		}
		#endregion
	}
}
