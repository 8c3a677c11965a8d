/*
 * Shows an appointment's text and status icons inside its owning AppElement and turns clicks on it
 * into either inline subject editing or the schedule's edit dialog. EnterEditMode starts a 100 ms
 * timer. Each tick adds to an elapsed count. A second call before the system double-click time
 * opens the dialog asynchronously; otherwise the tick handler lays an AppointmentEditor over this
 * element. Mouse moves set _needSkipEdit and can stop the timer, so moving the mouse does not
 * start editing. Refresh builds the display text and icons and passes them through
 * BeforeAppointmentFormat, and LayoutChildren places the icon panel beside or below the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;

using C1.Framework.Html;

using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	internal partial class AppText : BasePanel, IDisposable
	{
		private Appointment _appointment;
		private AppElement _owner;
		private bool _showImages;
		private AppointmentEditor _editor;
		/// <summary>
		/// Set by every mouse move and cleared by the other input handlers; while true, a
		/// non-dialog EnterEditMode returns without touching the timer.
		/// </summary>
		private bool _needSkipEdit;
		/// <summary>
		/// True while the inline editor is open; OnLostFocus leaves the editor in place while it is
		/// set, and StopEdit clears it.
		/// </summary>
		private bool _edit;
		private Timer _editModeClickTimer = new Timer();
		/// <summary>
		/// Elapsed time in 100 ms steps since the timer started; StopTimer and a fresh timer start
		/// reset it to zero.
		/// </summary>
		private int milliseconds;
		/// <summary>
		/// Set when EnterEditMode is called again while the timer is still running, meaning a
		/// second click arrived.
		/// </summary>
		private bool secondClick;
		private Point _lastPosition;
		private AppointmentIcons _icons;
		private C1.Framework.Html.HtmlElement _text;
		private DockPanel _image;
		/// <summary>
		/// Shared template built once in the static constructor; each instance gives its icon panel
		/// a clone of it.
		/// </summary>
		internal static Style ImageStyle;
		private Style _imageStyle;

		static AppText()
		{
			ImageStyle = new Style();
			ImageStyle.Padding = new Thickness(0);
			ImageStyle.Margins = new Thickness(0);
			ImageStyle.VerticalAlignment = Alignment.Center;
			ImageStyle.ImageScaling = ImageScaling.SizeToFit;
		}

		internal AppText(AppElement owner, Style style, bool showImages)
			: base(style)
		{
			// With images off the icons stay None, because Refresh only recomputes them when
			// _showImages is true, although the format event can still replace them.
			if (!showImages)
			{
				this._icons = AppointmentIcons.None;
			}

			_showImages = showImages;
			_editor = null;
			_edit = false;
			_owner = owner;
			_appointment = owner.Appointment;
			Focusable = true;
			HitTestable = true;
			ShowFocusRectangle = false;
			_editModeClickTimer.Tick += new EventHandler(editModeClickTimer_Tick);
			// The interval must match the 100 that editModeClickTimer_Tick adds to milliseconds on
			// each tick.
			_editModeClickTimer.Interval = 100;
			_imageStyle = ImageStyle.Clone();
			_image = new DockPanel(_imageStyle);
			Children.Add(_image);
			Style s = new Style();
			s.Font = Style.Font;
			s.ForeColor = Style.ForeColor;
			_text = new C1.Framework.Html.HtmlElement(s, owner.Owner.RightToLeft);
			_text.Connected = true;
			Children.Add(_text);
		}

		public Appointment Appointment
		{
			get 
			{ 
				return _appointment; 
			}
		}

		// for asynchronous editing appointment
		private delegate void _editDelegate(Appointment appointment);
		/// <summary>
		/// BeginInvoke queues EditAppointment on the schedule control's thread, so the dialog opens
		/// after the current click or tick handler has returned.
		/// </summary>
		internal void Edit()
		{
			C1Schedule schedule = this._owner.Owner.Schedule;
			schedule.BeginInvoke(new _editDelegate(schedule.EditAppointment), _appointment);
		}

		internal void StopEdit(){
			_edit = false;
		}

		private void editModeClickTimer_Tick(object sender, EventArgs e)
		{
			// Example: with a 500 ms double-click time, the fifth tick reaches 500 and opens the
			// inline editor, unless a second click set secondClick first.
			milliseconds += 100;
			if (this.secondClick)
			{
				this.StopTimer();
				this.Edit();
				return;
			}
			if (this.milliseconds >= SystemInformation.DoubleClickTime)
			{
				this.StopTimer();
				// _edit is set along with the Editing flag so OnLostFocus does not remove the
				// editor. The editor takes this element's bounds, and the owner is redrawn before
				// the editor receives focus.
				SetFlags(ElementFlags.Editing, true);
				_editor = new AppointmentEditor( this );
				this._edit = true;
				_owner.Children.Add( _editor );
				_editor.Location = this.Location;
				_editor.Bounds = this.Bounds;
				_owner.Invalidate( true );
				_editor.Focus();
			}
		}

		internal void EnterEditMode( bool dialog, bool keyboard )
		{
			// A dialog request cancels any pending click timing and opens the dialog at once.
			if (dialog)
			{
				if (this._editModeClickTimer.Enabled)
				{
					this.StopTimer();
				}
				this.Edit();
			}
			else
			{
				if (!this._needSkipEdit)
				{
					// A handler returning false from BeforeAppointmentEdit cancels the edit before
					// the timer is changed.
					if (!this._owner.Owner.Schedule.OnBeforeAppointmentEdit(this._appointment))
					{
						return;
					}
					// Keyboard entry stops a running timer, so the next check finds it disabled
					// and restarts it from zero instead of treating the key as a second click.
					if (keyboard && this._editModeClickTimer.Enabled)
					{
						this.StopTimer();
					}
					if (this._editModeClickTimer.Enabled)
					{
						this.secondClick = true;
					}
					else
					{
						this.milliseconds = 0;
						this.secondClick = false;
						this._editModeClickTimer.Start();
					}
				}
			}
		}

		internal void Refresh()
		{
			// Icons are recomputed only when _owner.Last is true. Occurrence takes precedence over
			// Exception, and Locked is added for private appointments.
			if (_showImages)
			{
				_icons = AppointmentIcons.None;
				if (_owner.Last)
				{
					if (_appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
					{
						_icons |= AppointmentIcons.Occurrence;
					}
					else if(_appointment.RecurrenceState == RecurrenceStateEnum.Exception)
					{
						_icons |= AppointmentIcons.Exception;
					}
					if (_appointment.Private)
					{
						this._icons |= AppointmentIcons.Locked;
					}
				}
			}
			string txt = "";
			// Text appears only when the owner is First, starts on the view's first date, or is
			// not horizontal; otherwise an empty string is passed on. Example: subject "Meeting"
			// with location "Room 4" gives "Meeting (Room 4)", and an empty location gives
			// "Meeting".
			if (this._owner.First || (this._owner.Owner.FirstDate == this._owner.Start.Date || !this._owner.Horizontal))
			{
				txt = ((this._appointment.Location.Length > 0) ? (this._appointment.Subject + " (" + this._appointment.Location + ")") : this._appointment.Subject);
			}
			BeforeAppointmentFormatEventArgs e = new BeforeAppointmentFormatEventArgs(this._appointment, txt, this._icons, this._owner.Start);
			// Handlers may replace the text, icons and colors, so every value from here on is read
			// from e.
			this._owner.Owner.Schedule.OnBeforeAppointmentFormat(e);
			this._icons = e.Icons;
			// The icon panel is rebuilt on every Refresh, so no icon from an earlier call remains.
			_image.Children.Clear();
			_image.Height = -1;
			_text.Height = -1;
			if ((this._icons & AppointmentIcons.Continued) != AppointmentIcons.None)
			{
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("right.png")), DockStyle.Left);
			}
			// If a handler sets both Occurrence and Exception, only the occurrence image is added.
			// Icons are docked left in the order continued, recurrence, lock, bell.
			if ((this._icons & AppointmentIcons.Occurrence) != AppointmentIcons.None)
			{
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("Voccurrence.png")), DockStyle.Left);
			}
			else if ((this._icons & AppointmentIcons.Exception) != AppointmentIcons.None)
			{
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("Vexception.png")), DockStyle.Left);
			}
			if ((this._icons & AppointmentIcons.Locked) != AppointmentIcons.None)
			{
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("Vkey.png")), DockStyle.Left);
			}
			if ((this._icons & AppointmentIcons.Reminder) != AppointmentIcons.None)
			{
				_image.AddChild(new ImageElement(_imageStyle, Utils.GetImage("bell.png")), DockStyle.Left);
			}
			_text.Html = e.Text;
			// Color.Empty means leave unchanged. A back color goes to the hot style and the owner;
			// a fore color goes to this style, the hot style and the text element.
			if (e.BackColor != Color.Empty)
			{
				Style.Hot.BackColor = e.BackColor;
				_owner.SetBackColor(e.BackColor);
			}
			if (e.ForeColor != Color.Empty)
			{
				this.Style.ForeColor = this.Style.Hot.ForeColor = e.ForeColor;
				this._text.Style.ForeColor = e.ForeColor;
			}
			if (e.BackColor2 != Color.Empty)
			{
				_owner.SetBackColor2(e.BackColor2);
			}
		}

		
	
		public override void OnLostFocus(EventArgs e)
		{
			// Outside inline editing, losing focus restores visibility, clears the Editing flag,
			// removes any editor and forwards the event to the owner.
			this._needSkipEdit = false;
			if (!this._edit)
			{
				this.Visible = true;
				this.SetFlags(Element.ElementFlags.Editing, false);
				if (this._editor != null)
				{
					this._owner.Children.Remove(this._editor);
					this._editor = null;
				}
				this._owner.OnLostFocus(e);
			}
		}

		public override void OnDoubleClick(EventArgs e)
		{
			this._needSkipEdit = false;
			this._owner.OnDoubleClick(e);
		}

		

		public override void OnMouseDown(MouseEventArgs e)
		{
			// Saved so OnMouseMove can measure how far the pointer has moved since the press.
			this._lastPosition = e.Location;
			this._owner.OnMouseDown(e);
			this._needSkipEdit = false;
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			this._owner.OnMouseMove(e);
			// A pending click is cancelled once the pointer moves at least the double-click size
			// on either axis. Example: with a 4x4 size, moving 4 px right stops the timer.
			if (this._editModeClickTimer.Enabled)
			{
				Point loc = e.Location;
				Size dbs = SystemInformation.DoubleClickSize;
				if ((Math.Abs(loc.X - this._lastPosition.X) >= dbs.Width) || (Math.Abs(loc.Y - this._lastPosition.Y) >= dbs.Height))
				{
					this.StopTimer();
				}
			}
			this._needSkipEdit = true;
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			this._owner.OnMouseUp(e);
			this._needSkipEdit = false;
		}

		public override void OnClick(EventArgs e)
		{
			this._needSkipEdit = false;
			this._owner.OnClick(e);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			this._needSkipEdit = false;
			this._owner.OnKeyDown(e);
		}

		public override void OnGotFocus(EventArgs e)
		{
			this._owner.OnGotFocus(e);
		}

		public override void OnMouseEnter(EventArgs e)
		{
		}

		public override void OnMouseLeave(EventArgs e)
		{
			this._needSkipEdit = false;
		}


		/// <summary>
		/// Lays out only while dirty and only when the content area has positive size; the text
		/// then receives whatever area the icons leave free.
		/// </summary>
		protected override void LayoutChildren(System.Drawing.Graphics g)
		{
			if (IsDirty)
			{
				Rectangle r = ContentBounds;
				if ((r.Height <= 0) || (r.Width <= 0))
				{
					return;
				}
				int width = r.Width;
				int height = r.Height;
				int x = r.Location.X;
				int y = r.Location.Y;

				if ((_image != null) && (_image.Children.Count > 0))
				{
					var rightToLeft = RightToLeft;
                    if (_text.IsDirty)
                    {
                        _text.Layout(g);
                    }

                    if (_image.IsDirty)
                    {
                        _image.Layout(g);
                    }

                    if (_image.Height > height)
                    {
                        _image.Height = height;
                    }

                    // If icons and text do not fit stacked, the icons take a column on the right
                    // (left when right-to-left) and the text narrows. Example: content 100x40,
                    // text 30 high, icons 16x16 gives 46 > 40, so text width is 84 and the icons
                    // sit at (84,0).
                    if ((_image.Height + _text.Height) > height)
					{
						width -= _image.Width;
						if (rightToLeft)
						{
							x += _image.Width;
						}
						_image.Location = rightToLeft ? new Point(0, 0) : new Point(width, 0);
					}
					else
					{
						// Otherwise the icons take a bottom strip. Example: in content 100x60 the
						// same sizes fit, so text height becomes 44 and the icons go to (84,44).
						height -= _image.Height;
						_image.Location = rightToLeft ? new Point(0, height) : new Point(width - _image.Width, height);
					}

                    // Laid out again if setting its location left it dirty.
                    if (_image.IsDirty)
                    {
                        _image.Layout(g);
                    }
                }

                if (_text.IsDirty)
                {
                    _text.Layout(g);
                }
				_text.SetBounds(g, new Rectangle(x, y, width, height));
			}
		}

		/// <summary>
		/// Resets the count and the second-click flag, so the next start begins clean.
		/// </summary>
		private void StopTimer()
		{
			this._editModeClickTimer.Stop();
			this.milliseconds = 0;
			this.secondClick = false;
		}

		#region IDisposable Members

		/// <summary>
		/// Detaches the tick handler and disposes the timer.
		/// </summary>
		public void Dispose()
		{
			if (_editModeClickTimer != null)
			{
				_editModeClickTimer.Tick -= new EventHandler(editModeClickTimer_Tick);
				_editModeClickTimer.Dispose();
			}
			GC.SuppressFinalize(this);
		}

		#endregion
	}

	
}
