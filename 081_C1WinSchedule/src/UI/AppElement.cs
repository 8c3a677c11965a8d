using System;
using System.Text;
using System.Drawing;
using C1.Framework;
using C1.Schedule;
using System.Windows.Forms;

namespace C1.Win.Schedule.UI
{
	#region AppElement
	/// <summary>
	/// One element draws the part of an appointment that falls inside its own Start..End range, so
	/// one appointment may be split over several elements across days, rows or pages.
	/// </summary>
	internal class AppElement : DraggablePanel, IToolTipElement
	{
		#region Fields
		//---------------------------------------------------------------------------
		// Private Fields
		//---------------------------------------------------------------------------
		// first appointment is a start or RTL, last appointment is an end or LTR
		// first line in a multiline apps or the top border on a monthview day
		private bool _first = true; 
		private bool _last = true; // last appointment is no an end or RTL, first appointment is an end for LTR
		private int _lineNumber = -1; //for single day app support
		BaseView _owner;
		Appointment _appointment;
		string _text;
		bool _showEndTime;
		bool _showTime;
		bool _horizontal = true;
		bool _isSelected;
		Color _borderColor = Color.Black;
		Color _timeColor = Color.Black;
		Color _backColor = Color.FromArgb(255, 160, 160, 160);
		int _corner = 3;
		int _smallCorner = 2;

		AppText _editor;
		ValueElement _time;
		ValueElement _timeEnd;
		AppointmentBorderVertical _rightBorder;
		AppointmentBorderVertical _leftBorder;
		AppointmentStatus _status;
		AppointmentBorder _topBorder;
		AppointmentBorder _bottomBorder;
		string _cachedText;

		internal event EventHandler GotFocus;
		internal event EventHandler LostFocus;
		#endregion Fields

        #region Constructor
        internal AppElement(BaseView owner, Appointment appointment, bool horizontal, bool showTime, bool showEndTime, DateTime start, DateTime end)
			: base(owner)
		{
			_horizontal = horizontal;
			_owner = owner;
			_showTime = showTime;
			_showEndTime = showEndTime;

			this.Start = start;
			this.End = end;

			_appointment = appointment;
            
			this.ShowFocusRectangle = false;
			this.Focusable = true;
			this.HitTestable = true;

			CreateElements();
            Initialize();
            this.SetDirty();
		}
		#endregion Constructor

        #region Private methods

        private void RefreshProperties()
		{
			// A piece is "first" when it reaches the appointment start and "last" when it reaches
			// the appointment end; a piece holding the whole appointment is both.
			_first = (this.Start <= _appointment.Start);
			_last = (this.End >= _appointment.End);

			// All three derived colours are the label colour darkened per channel and clamped at
			// 0. For example, label (200,120,60) gives border (100,20,0), time (40,0,0) and
			// gradient end (150,70,10). White is used when there is no label or its colour is
			// empty.
			Color cc = (_appointment.Label == null || Color.Empty.Equals(_appointment.Label.Color))
				? Color.White
				: _appointment.Label.Color;
			int r = Math.Max(0, cc.R - 100);
			int g = Math.Max(0, cc.G - 100);
			int b = Math.Max(0, cc.B - 100);
			_borderColor = Color.FromArgb(255, r, g, b);
			r = Math.Max(0, cc.R - 160);
			g = Math.Max(0, cc.G - 160);
			b = Math.Max(0, cc.B - 160);
			_timeColor = Color.FromArgb(255, r, g, b);
			r = Math.Max(0, cc.R - 50);
			g = Math.Max(0, cc.G - 50);
			b = Math.Max(0, cc.B - 50);
			_backColor = Color.FromArgb(255, r, g, b);
			_corner = _owner.Theme.AppointmentCornerRadius;
			_smallCorner = _corner;
			// Inner corners are kept a little smaller than the outer radius: 6 becomes 4, 3
			// becomes 2, and 2 or less stays the same.
			if (_corner > 4)
				_smallCorner -= 2;
			else if (_corner > 2)
				_smallCorner --;
		}

		private void CreateElements()
		{
			// RefreshProperties has to run first, because the layout below depends on _first,
			// _last and the corner radii.
			RefreshProperties();

			// container style
			this.ClearElements();
			this.Style = new Style();
			this.Style.BorderColor = SystemColors.ControlDarkDark;

			Font appFont = _owner.Theme.Appointment.Font;
			// When the theme has no appointment font, the view's header font is used instead.
			if (appFont == null)
			{
				appFont = _owner.Theme.DayViewDayName.Font;
				if (_owner is MonthView)
					appFont = _owner.Theme.MonthViewGridHeader.Font;
				else if (_owner is WeekView)
					appFont = _owner.Theme.WeekDayHeader.Font;
			}

			// editor style. 
			// To show edit contents nicely edit style is used in AppText class
			Style editStyle = _owner.Theme.Appointment.Clone();
			if (this.RightToLeft)
				editStyle.Shadow = false;
			if (editStyle.Hot == null) editStyle.Hot = editStyle.Clone();
			editStyle.Hot.Shadow = editStyle.Shadow = false;
			editStyle.Hot.Font = editStyle.Font = appFont;
			editStyle.Border = Thickness.Empty;
			editStyle.ForeColor = editStyle.ForeColor = _owner.Theme.Appointment.ForeColor;
			editStyle.BackColor = Color.Transparent;

			// show report text directly in 'edit' control
			_editor = new AppText(this, editStyle, (!(_owner is MonthView)));

			// editor and container wrapping element style
			Style wrapperStyle = base.Style;
			// This sets the brush on base.Style, which is the Style object assigned just above.
			wrapperStyle.BackBrush = Brushes.White;

			// One appointment element consists of:
			// Status~[Time~]Editor~[Time~]Right border - if there's a left-right split
			// Status~Top_border~Editor~Top_border~Bottom_border - if there are top-bottom splits, like in month view
			// Time~Editor - typical appointment

			// lay out components
			if (this.Horizontal)
			{
				// the left border, only in first element
				if (_first)
				{
					_leftBorder = new AppointmentBorderVertical(this, true);
					if (_owner is TimeLineView && _owner.Schedule.ShowAppointmentStatus)
					{
						_leftBorder.Style.Corners = new Corners(_smallCorner, 0, _smallCorner, 0);
						_leftBorder.Style.Border = (_corner > 0) ? new Thickness(1) : new Thickness(0, 0, 1, 0);
						_leftBorder.Style.BorderColor = SystemColors.ControlDarkDark;
					}
					AddChild(_leftBorder, DockStyle.Left);
				}
				else if (_owner is TimeLineView && _owner.Schedule.ShowAppointmentStatus)
				{
					_status = new AppointmentStatus(this);
					_status.Style.Corners = new Corners(_smallCorner, 0, _smallCorner, 0);
					_status.Style.Border = (_corner > 0) ? new Thickness(1) : new Thickness(0, 0, 1, 0);
					_status.Style.BorderColor = SystemColors.ControlDarkDark;
					AddChild(_status, DockStyle.Left);
				}

				// the right border, only in last element
				if (_last)
				{
					_rightBorder = new AppointmentBorderVertical(this, false);
					AddChild(_rightBorder, DockStyle.Right);
				}

				// "time start" element. This currently occupies all available space
				_time = new ValueElement();
				_time.Style = new Style();
				_time.Style.Font = appFont;
				AddChild(_time, DockStyle.Left);

				// "time end" element. This takes minimal space at the right end of 
				// the appointment. Appointment width must be long enough to place it
				_timeEnd = new ValueElement();
				_timeEnd.Style = _time.Style;
				AddChild(_timeEnd, DockStyle.Right);


				// editor
				editStyle.WordWrap = false;
			}
			else
			{
				// container element
				base.Style.Border = new Thickness(1);
				base.Style.Corners = new Corners(_corner);

				// "time start" element. This currently occupies all available space
				_time = new ValueElement(" ");
				_time.Style = new Style();

				// horizontal and vertical borders
				if (_first)
					_topBorder = new AppointmentBorder(this, true);
				if (_last)
					_bottomBorder = new AppointmentBorder(this, false);

				// editor
				editStyle.Padding = new Thickness(4, 0, 0, 0);
				editStyle.Hot.Padding = new Thickness(0);

				// Owner appointment status if have
				if (_owner.Schedule.ShowAppointmentStatus)
				{
					_status = new AppointmentStatus(this);
					_status.Style.Corners = new Corners(_smallCorner, 0, _smallCorner, 0);
					_status.Style.Border = (_corner > 0) ? new Thickness(1) : new Thickness(0, 0, 1, 0);
					_status.Style.BorderColor = SystemColors.ControlDarkDark;
					AddChild(_status, DockStyle.Left);
				}

				// this is a workaround to correctly calculate the element size and wrapping for text
				ValueElement right = new ValueElement(" ");
				right.Style = _time.Style;
				AddChild(right, DockStyle.Right);

				AddChild(_time, DockStyle.Left);

				// children must be added first to layout properly
				if (_first)
					AddChild(_topBorder, DockStyle.Top);

				if (_last)
					AddChild(_bottomBorder, DockStyle.Bottom);
			}
			// Fill is added last; LayoutChildren gives it whatever space the docked children
			// leave.
			AddChild(_editor, DockStyle.Fill);

			if (this.Owner.Owner.AllowDrag)
				base.Style.Cursor = _time.Style.Cursor = Cursors.SizeAll;
		}

		private void Initialize()
		{
			RefreshProperties();

			_text = "";
			CalendarInfo ci = _appointment.ParentCollection.CalendarInfo;
			Color cc = (_appointment.Label == null || Color.Empty.Equals(_appointment.Label.Color))
				? Color.White
				: _appointment.Label.Color;

			// background colors
			_editor.Style.Hot.BackColor = base.Style.BackColor = cc;
			base.Style.BackColor2 = _backColor;
			base.Style.GradientMode = GradientMode.ForwardDiagonal;

			if (this.Horizontal)
			{
				base.Style.Shadow = false;

				// The outer margin is only for the true start and end pieces, and it is not
				// applied on a timeline. The start margin is 6 px for timed items and 2 px for
				// all-day items; the end margin is 4 px.
				int addLeft = (_first && (!(_owner is TimeLineView))) ? 1 : 0;
				int addRight = (_last && (!(_owner is TimeLineView))) ? 1 : 0;
				_time.Style.ForeColor = _timeColor;

				if (_appointment.AllDayEvent)
				{
					base.Style.Margins = new Thickness(addLeft*2, 0, addRight*4, 0);
				}
				else
				{
					base.Style.Margins = new Thickness(addLeft*6, 0, addRight*4, 0);
					// text is displayed in separate lines; show time first
					_text += String.Format(ci.CultureInfo, "{0:" + ci.TimeFormatString + "}-{1:" + ci.TimeFormatString + "} ",
						_appointment.Start, _appointment.End).ToLower() + "<br>";
				}

				// begin and end are rounded
				if (_first && _last)
					base.Style.Corners = new Corners(_corner);
				else if (_first)
					base.Style.Corners = new Corners(_corner, 0, _corner, 0);
				else if (_last)
					base.Style.Corners = new Corners(0, _corner, 0, _corner);
				else
					base.Style.Corners = new Corners(0);

				// text that is displayed
				_text += GetAppointmentText();
				_timeEnd.Value = "";

				// time display must be reset back to " ", in order to allow
				// proper alignment of times between left edge and + button
				if (_appointment.AllDayEvent)
				{
					_time.Value = " ";
				}
				else if (_showTime)
				{
					if (_first)
					{
						// The time range is shown only for a timed item that starts and ends on
						// the same date. Otherwise the first piece shows only its start time, and
						// the last piece shows its end time.
						if (_showEndTime && _appointment.Start != _appointment.End && _appointment.Start.Date == _appointment.EndDate)
							_time.Value = String.Format(ci.CultureInfo, "{0:" + ci.TimeFormatString + "}-{1:" + ci.TimeFormatString + "} ", _appointment.Start, _appointment.End).ToLower();
						else
							_time.Value = String.Format(ci.CultureInfo, "{0:" + ci.TimeFormatString + "} ", _appointment.Start).ToLower();
					}
					if (_last)
					{
						if(_appointment.Start.Date != _appointment.EndDate)
							_timeEnd.Value = String.Format(ci.CultureInfo, "{0:" + ci.TimeFormatString + "} ", _appointment.End).ToLower();
					}
				}
			}
			else
			{
				// vertical version
				if (!this.RightToLeft)
					base.Style.Shadow = _owner.Theme.Appointment.Shadow;
				_time.Style.ForeColor = _timeColor;
				_text += GetAppointmentText();
				_time.Value = "";
			}

			// show appointment busy status 
			if (_appointment.BusyStatus != null && !PlatformIndependenceHelper.IsEmptyColor(_appointment.BusyStatus.Color))
			{
				if (_status != null)
				{
					_status.Style.BackBrush = _appointment.BusyStatus.Brush.Brush;
					_status.Style.BorderColor = _backColor;
					_status.Width = 6;
				}
				else if ((_owner is TimeLineView) && (_leftBorder != null) && _owner.Schedule.ShowAppointmentStatus)
				{
					_leftBorder.Style.BackBrush = _appointment.BusyStatus.Brush.Brush;
					_leftBorder.Style.BorderColor = _backColor;
					_leftBorder.Width = 6;
				}
			}

			// Selection is restored from the owner's selected set, so rebuilt or newly paged
			// pieces keep the current selection.
			Select(_owner._selectedApps.Contains(_appointment));
			_editor.Refresh();

			// handle cross-page drag operations - decide what border to show
			if (_first && _owner.IsStartDragging(_appointment))
			{
				if(_leftBorder != null)
					_leftBorder.ContinueDragging();
				else if (_topBorder != null)
					_topBorder.ContinueDragging();
			}
			else if(_last && _owner.IsEndDragging(_appointment))
			{
				if(_rightBorder != null)
					_rightBorder.ContinueDragging();
				else if (_bottomBorder != null)
					_bottomBorder.ContinueDragging();
			}

			// 151919 prevent tooltip from being displayed if the app is being dragged
			if (!this.Drag)
				_editor.SetDirty();
		}

		#endregion Private methods

        #region Properties

        public bool Horizontal
		{
			get { return _horizontal; }
		}

		public DateTime Start { get; set; }
		
		public DateTime End { get; set; }

		internal int LineNumber
		{
			set { _lineNumber = value; }
			get{ return _lineNumber;}
		}

		/// <summary>
		/// Appointment related to this element.
		/// </summary>
		public Appointment Appointment
		{
			get { return _appointment; }
		}
    
		// IToolTipElement interface member: tooltip text
		public string ToolTipText
		{
			get
			{
				string text;
				Size r = _editor.ContentBounds.Size;
				// With an empty content size the base text is null; otherwise the full text
				// appears in the tooltip only when the subject and location do not fit. Handlers
				// of the event may still change the text or cancel it.
				if (!r.IsEmpty)
				{
					Size s = TextRenderer.MeasureText(_cachedText, _editor.Style.Font, r, TextFormatFlags.WordBreak);
					text = s.Width > r.Width || s.Height > r.Height
						? _text
						: string.Empty;
				}
				else
					text = null;

				BeforeAppointmentTooltipShowEventArgs e = new BeforeAppointmentTooltipShowEventArgs(_appointment, text);
				_owner.Schedule.OnBeforeAppointmentTooltipShow(e);
				if (e.Cancel)
					return string.Empty;

                return e.Text;
			}
		}
		#endregion Properties

		#region Appointment-display related properties

		public bool First
		{
			get { return _first; }
		}

		public bool Last
		{
			get { return _last; }
		}

		internal BaseView Owner
		{
			get { return _owner; }
		}

		internal bool IsSelected
		{
			get { return _isSelected; }
		}

		internal void Select(bool select)
		{
			_isSelected = select;
			// quick fix: set focus here
			if (select)
				Focus();

			int bleft = 1;
			int bright = 1;
			// Horizontal pieces that continue onto a neighbour leave out their left or right
			// border, so the bar looks joined up.
			if (_horizontal)
			{
				bleft = _first ? 1 : 0;
				bright = _last ? 1 : 0;
			}

			if (select)
			{
				base.Style.BorderColor = Color.Black;
				base.Style.Border = new Thickness(bleft*2, 2, bright*2, 2);
			}
			else
			{
				// While dragging, the borders are left as they are, so the piece kept at its
				// original position stays drawn.
				if (!this.Drag) // 155951 restore borders for preserved position appointment
				{
					base.Style.BorderColor = _borderColor;
					base.Style.Border = new Thickness(bleft, 1, bright, 1);
				}
			}
		}

		private string GetAppointmentText()
		{
			// for subject and location only; see wiki 7911
			StringBuilder sb = new StringBuilder();

			string stSubj = _cachedText = _appointment.Subject;
			bool bTotLength = false;
			// Long plain text is wrapped in a breaking div so it wraps. Text that already contains
			// markup is left as it is, because wrapping it again would nest it.
			if (((stSubj.Length > 128) && (!IsHtml(stSubj)))) // for performace
			{
					sb.Append("<div STYLE='word-wrap:break-word;width:480;'>");
					sb.Append(stSubj);
					sb.Append("</div>");
			}
			else if (stSubj.Length > 0)
			{
				bTotLength = true;
				sb.Append(stSubj);
			}

			string stLoc = _appointment.Location;
			if (stLoc.Length > 0)
			{
				stLoc = "(" + stLoc + ")";
				// _cachedText holds the plain subject and location, which are used to measure
				// whether the tooltip is needed.
				_cachedText += " " + stLoc;
				if ((stLoc.Length > 130) && (!IsHtml(stLoc)))
				{
					sb.Append("<div STYLE='word-wrap:break-word;width:480;'>");
					sb.Append(stLoc);
					sb.Append("</div>");
				}
				else
				{
					if (bTotLength) sb.Append("<br>");
					sb.Append(stLoc);
				}
			}
			return sb.ToString();
		}

		static bool IsHtml(string str)
		{
			return str.Contains("<br>") || str.Contains("<div") || str.Contains("<span");
		}
		#endregion

		#region Public methods
		internal void SetShowTime(bool value)
		{
			_showTime = value;
		}

		internal void Refresh()
		{
			// recreate control if appointment must change representation
			bool recreate = (_appointment.Start == this.Start) != _first || 
							(_appointment.End == this.End) != _last;
			if (_owner is DayView)
			{
				// In a DayView, an appointment lasting 24 hours or more, or an all-day event, is
				// drawn as a horizontal bar; otherwise it is a vertical block.
				bool horiz = (_appointment.Duration.TotalHours >= 24 || _appointment.AllDayEvent);
				if (_horizontal != horiz)
				{
					_horizontal = horiz;
					recreate = true;
				}
			}
			if (recreate)
			{
				// CreateElements replaces the border children that hold drag state, so dragging is
				// stopped first and restarted afterwards, except while resizing.
				bool drag = this.Drag; // after element is recreated drag process will have to be restarted
				this.FinishDragging();
				CreateElements();
				if(drag && !_owner.IsResizing(_appointment))
					base.StartDragging(null);
				// The element is selected again after rebuilding, so the new borders get the
				// selected thickness.
				_owner.SelectAppointment(this, true);
			}
			Initialize();
			if(Parent != null)
				Parent.SetDirty(true);
		}

		/// <summary>
		/// Makes sure drag borders no longer has reference to appointment being dropped,
		/// so the user may start dragging another appointment.
		/// </summary>
		internal override void FinishDragging()
		{
			base.FinishDragging();

			if (_leftBorder != null)
				_leftBorder.ClearDragging();
			if (_rightBorder != null)
				_rightBorder.ClearDragging();
		}

		private void ClearElements()
		{
			this.Children.Clear();
			_editor = null;
			_time = null;
			_timeEnd = null;
			_status = null;
			_leftBorder = null;
			_rightBorder = null;
			_topBorder = null;
			_bottomBorder = null;
		}


		/// <summary>
		/// Called when the user clicks this element with the left mouse button.
		/// </summary>
		internal void DoLeftClick()
		{
			_editor.OnClick(new MouseEventArgs(MouseButtons.Left, 1 /* unused */, 0, 0, 0));
		}

		internal void SetBackColor(Color value)
		{
			base.Style.BackColor = value;
		}

		internal void SetBackColor2(Color value)
		{
			base.Style.BackColor2 = value;
			base.Style.GradientMode = GradientMode.ForwardDiagonal;
		}

		// 142036
		public override void RenderContent(Graphics g, Rectangle r)
		{
			// render appearance
			base.RenderContent(this.RenderStyle, g, null, r);

			// draw grab handles for selected appointment
			if (IsSelected)
			{
				if (_first || _last)
				{
					// Handles are placed on the margin-deflated rectangle and moved up and left by
					// 2 px, so a 4 px handle is centred on the corner or edge.
					r = RenderStyle.MarginsRtl.Deflate(r); // owner appointments styled using DayView.Theme.Appointment.Margins
					int x = r.Location.X - 2; // offset content so that it starts at corner
					int y = r.Location.Y - 2;

					if (Horizontal)
					{
						// if RightToLeft, start place is the end
						bool startHandle = RightToLeft ? _last : _first;
						bool endHandle = RightToLeft ? _first : _last;
						
						y += r.Height/2;
						if (startHandle)
							DrawGrabHandle(g, x, y);

						if (endHandle)
						{
							x += r.Width - 1;
							DrawGrabHandle(g, x, y);
						}
					}
					else
					{
						x += r.Width/2;
						if (_first)
							DrawGrabHandle(g, x, y);
						if (_last)
						{
							y += r.Height - 1;
							DrawGrabHandle(g, x, y);
						}
					}
				}
			}
		}

		private static void DrawGrabHandle(Graphics g, int x, int y)
		{
			const int handleSize = 4;
			Rectangle handle = new Rectangle(x, y, handleSize, handleSize);
			g.FillRectangle(Brushes.White, handle);
			using (Pen pen = new Pen(Color.Black))
				g.DrawRectangle(pen, handle);
		}

		/// <summary>
		/// This override assigns the remaining size to Fill rectangle.
		/// </summary>
		/// <param name="g"></param>
		protected override void LayoutChildren(Graphics g)
		{
			// make sure vertical borders will always be visible
			if (_rightBorder != null && _rightBorder.Width < 2)
				_rightBorder.Width = 2;
			if (_topBorder != null && _topBorder.Height < 2)
				_topBorder.Height = 2;
			if (_bottomBorder != null && _bottomBorder.Height < 2)
				_bottomBorder.Height = 2;
			// and the status strip the width Initialize gives it: a new box is laid out once before
			// the view gives it a size, and the placement below leaves no child wider than the box
			if (_status != null && _status.Style.BackBrush != null && _status.Width < 6)
				_status.Width = 6;
			// and the times of a timed appointment the width of their text, measured again below
			// (that placement cut them to the box's width then too)
			if (_timeEnd != null && !_appointment.AllDayEvent)
			{
				_time.SetDirty(true, false);
				_timeEnd.SetDirty(true, false);
			}

            int i;
			// lay out dirty children before calculating the total size
			for( i = this.Children.Count-1; i >= 0; i-- )
			{
				Element ch = this.Children[i];
				if(ch.Visible && ch.IsDirty)
				{
					ch.Layout(g);
				}
			}
			// determine size
			SizeToContent(g, false, this.Size);
			Rectangle rc = this.ContentBounds;

			// update all children
			foreach (Element ch in this.Children)
			{
				if (ch.Visible)
				{
					// child default rect
					Rectangle rcChild = rc;

					// height and width
					int height = Math.Min(ch.Height, rc.Height);
					int width = Math.Min(ch.Width, rc.Width);

					// child position
					DockStyle ds = GetDock(ch);
                    // Left and right docks are mirrored in right-to-left layout.
                    if (RightToLeft)
                    {
						if (ds == DockStyle.Left)
							ds = DockStyle.Right;
						else if (ds == DockStyle.Right)
							ds = DockStyle.Left;
					}
					switch (ds)
					{
						// The Fill child is skipped here and gets the leftover rectangle in the
						// second pass.
						case DockStyle.Fill:
							continue;
						case DockStyle.Top:
							rcChild.Height = height;
							rc.Y += height;
							rc.Height -= height;
							break;
						case DockStyle.Bottom:
							rcChild.Y = rc.Bottom - height;
							rcChild.Height = height;
							rc.Height -= height;
							break;
						case DockStyle.Left:
							rcChild.Width = width;
							rc.X += width;
							rc.Width -= width;
							break;
						case DockStyle.Right:
							rcChild.X = rc.Right - width;
							rcChild.Width = width;
							rc.Width -= width;
							break;
					}
					ch.SetBounds(g, rcChild);
				}
			}
			foreach (Element ch in this.Children)
			{
				if (ch.Visible)
				{
					if (GetDock(ch) == DockStyle.Fill)
						ch.SetBounds(g, rc);
				}
			}
		}

		protected override void DragToPoint(Point point)
		{
			_owner.DragToPoint(this, point);
		}

		/// <summary>
		/// Used to signal parent view that the point is within area that
		/// does not yet make sense (at least not until mouse is released). To be used in
		/// multiple column DayView.
		/// </summary>
		/// <param name="point"></param>
		protected override void InterimDragToPoint(Point point)
		{
			_owner.InterimDragToPoint(this, point);
		}
		protected override void StartDragging(MouseEventArgs e)
		{
			base.StartDragging(e);
			if (this.Drag)
			{
				_appointment.BeginEdit(); // register that editing is in progress
				// Only runs when the base actually started a drag, so e is assumed to be non-null
				// on this path. The date under the pointer is stored for the drop handler to
				// measure the offset from.
				_appointment.DragStartValue = _owner.GetDateTime(_owner.GetLocation(e.Location)); // start value used in apt.drop handler
				_owner.SelectAppointment(this, true);
			}
		}

		internal override void CancelDragging()
		{
            // Cancelling rolls back the edit begun in StartDragging and redraws the appointment at
            // its stored times.
            _appointment.CancelEdit();
			_owner.RefreshAppointment(_appointment);
			base.CancelDragging();
		}
		#endregion

        #region Overrides

        /// <summary>
		/// Editing is initiated on F2 or left-click. (double-click too? but not drag initiator)
		/// Delete is initiated on Delete.
		/// Drag and drop and timing mouse commands are initiated with mouse.
		/// Drag and drop using arrow keys is initiated on Ctrl+x key.
		/// </summary>
		/// <param name="e"></param>
		public override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F2)
			{
				// 145966 the appointment may not be selected, if it's hidden,
				// make sure the point where it would be's still valid
				if (this.IsSelected)
					_editor.EnterEditMode(false, true);
			}
			else
				_owner.HandleAppKeyDown(this, e);
			base.OnKeyDown(e);
		}

		/// <summary>
		/// All appointment layout is dependent on Schedule object.
		/// Clicking an element should cause the underlying control to be invalidated.
		/// Do not forget that only one root element and thus Schedule object is created for BaseView.
		/// </summary>
		/// <param name="e"></param>
		public override void OnDoubleClick(EventArgs e)
		{
			_editor.EnterEditMode(true, false);
		}

		public override void OnGotFocus(EventArgs e)
		{
			if (GotFocus != null)
				GotFocus.Invoke(this, null);
		}

		public override void OnClick(EventArgs e)
		{
			MouseEventArgs me = e as MouseEventArgs;
			// how come the appointment is not yet selected?
			if (!_isSelected)
				_owner.SelectAppointment(this, true);
			else if((!this.Drag)
				     && me != null && me.Button == MouseButtons.Left)
				_editor.EnterEditMode(false, false);
			base.OnClick(e);
		}

		public override void OnLostFocus(EventArgs e)
		{
			// only deselect if focus lost is caused not by dragging, the
			// active area outside appointment (but within Owner control)
			// &or right-click
			if (!this.Drag && !Owner.IsInFocus(this) && _owner.Focused
				&& Control.MouseButtons != MouseButtons.Right)
				_owner.SelectAppointment(this, false);

			if (LostFocus != null)
				LostFocus.Invoke(this, null);
		}

		// count mouse position relative to this element
		protected override bool UpdateScrollPosition(MouseEventArgs e)
		{
			if (!base.UpdateScrollPosition(e))
				return false;

			if (_owner is SlotsView)
			{
				// horizontal scrolling location is also calculated in SlotsView
				if (((SlotsView)_owner).UpdateScrollPosition(e))
					_timer = _timer ?? new ScrollTimer(this);
			}

			return true;
		}
		#endregion

        #region Misc
        internal static int Compare(AppElement x, AppElement y)
		{
			// Both sides return 1 when exactly one argument is null, so the result is not
			// antisymmetric; a sort using this comparison with null entries may give an
			// inconsistent order.
			if (x == null)
			{
				if (y == null)
					return 0;
				else
					return 1;
			}
			else
			{
				if (y == null)
					return 1;
			}

			// Pieces of the same appointment are ordered by their own start, which keeps the split
			// segments in time order.
			if (x.Appointment == y.Appointment)
				return x.Start.CompareTo(y.Start);

			return x._owner.Schedule.AppointmentComparison(x.Appointment, y.Appointment);
		}
		#endregion
	}
	#endregion AppElement
}
