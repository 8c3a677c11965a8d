/*
 * Holds the layout and window-style settings for a small tool window built from a UserControl, and
 * keeps that window positioned over an owner form. The Form and UserControl properties must be set
 * before Attach, which routes touch input from the bar's form to this object and subscribes to the
 * owner's resize, move and visibility events, plus the MDI parent's move and the child's
 * activation events for MDI children. Show then fills the form with the user control, applies
 * opacity and transparency, and places it through ResetLocation, which runs again on every owner
 * move or resize. Pointer press, move and release drag the bar in Floating mode, and Detach
 * reverses Attach and disposes both controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Drawing.Imaging;

using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
	/// <summary>Represents a ControlBar.</summary>
	public class ControlBar : IPenFlickSupport, ITouchEventTarget, IDisposable
	{

		#region ** inner objects

		private PositionMode _positionMode;
		/// <summary>
		/// Read only in Dock mode, where DockMode splits the alignment into a horizontal part and a
		/// vertical part.
		/// </summary>
		private ContentAlignment _dockPosition = ContentAlignment.MiddleLeft;
		/// <summary>
		/// DockMode uses only the side of the margin that faces the docked edge, and centered axes
		/// ignore it.
		/// </summary>
		private Padding _margin = new Padding(0, 0, 0, 0);
		/// <summary>
		/// In owner client coordinates; Floating and Custom modes convert it to screen coordinates,
		/// and dragging updates it.
		/// </summary>
		private Point _position = new Point(0, 0);
		/// <summary>
		/// Copied to the form only in Show, so changing it afterwards has no effect until Show runs
		/// again.
		/// </summary>
		private Double _opacity = 0.5;
		private Color _transparencyKey = Color.Fuchsia;
		/// <summary>
		/// When false, Show clears the form's TransparencyKey to Color.Empty, so _transparencyKey
		/// is ignored.
		/// </summary>
		private Boolean _transparentBackground = false;

		private Type _Content;

		#endregion

		/// <summary>
		/// Passed to ShowWindow so the bar appears without taking activation away from the owner
		/// form.
		/// </summary>
		private const int SW_SHOWNOACTIVATE = 4;

		/// <summary>
		/// Tracks the pointer ids pressed on the bar; a move is acted on only when HasSingleHandle
		/// is true for its id.
		/// </summary>
		private ControlBarManager _points;
		private Form _controlBarForm;
		private Form _ownerForm;
		private UserControl _userControl;

		/// <summary>
		/// Set only on press, so any move that lands back on the press point is ignored.
		/// </summary>
		private Point _oldPT;
		private Point _oldClientPT;
		/// <summary>
		/// True from press to release; drags happen only while it is set.
		/// </summary>
		private Boolean _moving;

		#region ** constructor/destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="T:C1.Win.TouchToolKit.ControlBar"/> class.
		/// </summary>
		public ControlBar()
		{
		}

		#endregion

		#region ** public properties

		/// <summary>Gets or sets control bar position mode.</summary>
		[C1Description("ControlBar.PositionMode", "Indicates the position mode of the controlbar window.")]
		[DefaultValue(PositionMode.Dock)]
		[C1Category("Layout")]
		public PositionMode PositionMode
		{
			get { return this._positionMode; }
			set { this._positionMode = value; }
		}

		/// <summary>Gets or sets control bar dock position.</summary>
		[C1Description("ControlBar.DockPosition", "Specifies the dock position of the controlbar window. Only take effect when Position mode is Dock.")]
		[DefaultValue(ContentAlignment.MiddleLeft)]
		[C1Category("Layout")]
		public ContentAlignment DockPosition
		{
			get { return this._dockPosition; }
			set { this._dockPosition = value; }
		}

		/// <summary>Gets or sets control bar Margin.</summary>
		[C1Description("ControlBar.Margin", "Specifies space between this window and owner form client's margin. Only take effect when Position mode is Dock.")]
		[DefaultValue(typeof(Padding), "0,0,0,0")]
		[C1Category("Layout")]
		public Padding Margin
		{
			get { return this._margin; }
			set { this._margin = value; }
		}

		/// <summary>Gets or sets control bar position.</summary>
		[C1Description("ControlBar.Position", "The coordinates of the upper-left corner of controlbar window relative to the upper-left corner of its owner form client area.")]
		[C1Category("Layout")]
		[DefaultValue(typeof(Point), "0,0")]
		public Point Position
		{
			get { return this._position; }
			set
			{
				// In Dock mode the value is stored but not used, so no relocation happens; it also
				// waits until the forms are attached.
				this._position = value;
				if (this._controlBarForm != null && this._ownerForm != null && this._positionMode != PositionMode.Dock)
					this.ResetLocation();
			}
		}

		/// <summary>Gets or sets control bar window's opacity.</summary>
		[DefaultValue(0.5)]
		[C1Category("Window Style")]
		[C1Description("ControlBar.Opacity", "The opacity percentage of the controlbar window.")]
		[TypeConverter(typeof(OpacityConverter))]
		public Double Opacity
		{
			get { return this._opacity; }
			set { this._opacity = value; }
		}

		/// <summary>Gets or sets control bar window's transparency key.</summary>
		[DefaultValue(typeof(Color), "Fuchsia")]
		[C1Category("Window Style")]
		[C1Description("ControlBar.TransparencyKey", "A color which will appear transparent when painted on the form.")]
		public Color TransparencyKey
		{
			get { return this._transparencyKey; }
			set { this._transparencyKey = value; }
		}

		/// <summary>Gets or sets whether it is transparent window.</summary>
		[C1Category("Window Style")]
		[DefaultValue(false)]
		[C1Description("ControlBar.TransparentBackground", "Determines whether a controlbar window is transparent window.")]
		public Boolean TransparentBackground
		{
			get { return this._transparentBackground; }
			set { this._transparentBackground = value; }
		}

		/// <summary>Gets or sets the UserControl type of this control bar.</summary>
		[C1Description("ControlBar.Content", "Indicates the UserControl type object form the controlbar window.")]
		[TypeConverter(typeof(ContentConverter))]
		[C1Category("Misc")]
		[DefaultValue(null)]
		public Type Content
		{
			get { return this._Content; }
			set
			{
				// Null is allowed and clears the type; any other type must derive from UserControl
				// and have a public parameterless constructor, or an ArgumentException is thrown
				// and the old value is kept.
				if (value != null)
				{
					if (!typeof(UserControl).IsAssignableFrom(value))
						throw new ArgumentException(Strings.TypeIsNotUserControl);
					if (value.GetConstructor(Type.EmptyTypes) == null)
						throw new ArgumentException(Strings.UserControlNoHasDefaultConstructor);
				}
				this._Content = value;
			}
		}

		#endregion

		#region ** interface IPenFlickSupport
		void IPenFlickSupport.OnPointerCanceled(PointerEventArgs e)
		{

		}

		void IPenFlickSupport.OnPointerCaptureLost(PointerEventArgs e)
		{

		}

		void IPenFlickSupport.OnPointerEntered(PointerEventArgs e)
		{

		}

		void IPenFlickSupport.OnPointerExited(PointerEventArgs e)
		{

		}

		void IPenFlickSupport.OnPointerMoved(PointerEventArgs e)
		{
			if (PointHelper.IsSamePoint(this._oldPT, e.Position))
				return;

			// Ignores a pointer unless the manager reports a single handle for it, so a second
			// finger does not drag the bar.
			if (!this._points.HasSingleHandle(e.ID))
				return;

			if (this._moving && (this._positionMode == PositionMode.Floating))
			{
				// Moves the bar by the change since the last move, for example last point (10,10),
				// new point (14,7) and position (100,50) give (104,47).
				Point oldPT = this._oldClientPT;
				Int32 DX = e.Position.X - oldPT.X;
				Int32 DY = e.Position.Y - oldPT.Y;
				oldPT = this._position;
				oldPT.X += DX;
				oldPT.Y += DY;
				// Assigning through the property, not the field, triggers ResetLocation because
				// Floating is not Dock.
				this.Position = oldPT;
				// Saving the latest point makes the next delta incremental rather than measured
				// from the press.
				this._oldClientPT = e.Position;
				(this._controlBarForm as ControlBarHostForm).IsReady = true;
			}
		}

		void IPenFlickSupport.OnPointerPressed(PointerEventArgs e)
		{
			(this._controlBarForm as ControlBarHostForm).IsReady = false;
			// Registers the pointer id and records the start point for both the same-point check
			// and the first drag delta.
			this._points.AddHandle(e.ID);
			this._oldPT = e.Position;
			this._oldClientPT = e.Position;
			this._moving = true;
		}

		void IPenFlickSupport.OnPointerReleased(PointerEventArgs e)
		{
			(this._controlBarForm as ControlBarHostForm).IsReady = false;
			this._points.RemoveHandle(e.ID);
			this._moving = false;
		}

		void IPenFlickSupport.OnHolding(HoldingEventArgs e)
		{
		}

		bool IPenFlickSupport.EnablePressAndHold
		{
			get { return true; }
		}
		bool IPenFlickSupport.EnablePenFlicks
		{
			get { return true; }
		}
		#endregion

		internal Form Form
		{
			get { return this._controlBarForm; }
			set { this._controlBarForm = value; }
		}

		internal UserControl UserControl
		{
			get { return this._userControl; }
			set { this._userControl = value; }
		}

		/// <summary>
		/// _controlBarForm must already be set, because the touch router attaches to it here.
		/// </summary>
		internal void Attach(ControlBarManager points, Form ownerForm)
		{
			this._points = points;
			this._ownerForm = ownerForm;

			TouchInputRouter.Attach(this._controlBarForm, this);

			this._ownerForm.Resize += new EventHandler(ownerForm_Resize);
			this._ownerForm.Move += new EventHandler(ownerForm_Move);
			this._ownerForm.VisibleChanged += new EventHandler(_ownerForm_VisibleChanged);
			// An MDI child's screen position also changes when its parent moves; deactivation
			// hides the bar and activation restores it.
			if (this._ownerForm.IsMdiChild)
			{
				this._ownerForm.MdiParent.Move += new EventHandler(ownerForm_Move);
				this._ownerForm.Deactivate += new EventHandler(_ownerForm_Deactivate);
				this._ownerForm.Activated += new EventHandler(_ownerForm_Activated);
			}
		}

		/// <summary>
		/// Removing new delegate instances works because delegates compare equal by target and
		/// method. Clearing _ownerForm makes a later Dispose skip this method.
		/// </summary>
		internal void Detach()
		{
			if (this._ownerForm != null)
			{
				this._ownerForm.Resize -= new EventHandler(ownerForm_Resize);
				this._ownerForm.Move -= new EventHandler(ownerForm_Move);
				this._ownerForm.VisibleChanged -= new EventHandler(_ownerForm_VisibleChanged);
				if (this._ownerForm.IsMdiChild)
				{
					this._ownerForm.MdiParent.Move -= new EventHandler(ownerForm_Move);
					this._ownerForm.Deactivate -= new EventHandler(_ownerForm_Deactivate);
					this._ownerForm.Activated -= new EventHandler(_ownerForm_Activated);
				}
				this._ownerForm = null;
			}
			if (this._userControl != null)
			{
				this._userControl.Dispose();
				this._userControl = null;
			}
			if (this._controlBarForm != null)
			{
				TouchInputRouter.Detach(this._controlBarForm, this);
				this._controlBarForm.Dispose();
				this._controlBarForm = null;
			}
		}

		/// <summary>
		/// Needs Form, UserControl and an attached owner; the form takes the user control's size
		/// before it is positioned.
		/// </summary>
		internal void Show()
		{
			this._controlBarForm.Controls.Add(this._userControl);
			this._controlBarForm.Size = this._userControl.Size;
			this._controlBarForm.Opacity = this._opacity;
			if (this._transparentBackground)
				this._controlBarForm.TransparencyKey = this._transparencyKey;
			else
				this._controlBarForm.TransparencyKey = Color.Empty;
			// Making the bar an owned form keeps it above its owner.
			this._controlBarForm.Owner = this._ownerForm;
			NativeMethods.ShowWindow(this._controlBarForm.Handle, SW_SHOWNOACTIVATE);
			this.ResetLocation();
		}

		/// <summary>
		/// Copies only the settings; forms, manager and owner stay null, so the copy must be given
		/// its own controls and attached.
		/// </summary>
		internal ControlBar Clone()
		{
			return new ControlBar()
			{
				_Content = this._Content,
				_transparencyKey = this._transparencyKey,
				_dockPosition = this._dockPosition,
				_margin = this._margin,
				_opacity = this._opacity,
				_position = this._position,
				_positionMode = this._positionMode,
				_transparentBackground = this._transparentBackground
			};
		}

		private void _ownerForm_VisibleChanged(Object sender, EventArgs e)
		{
			// Guards against events that arrive after Detach has disposed the bar's form.
			if (!this._controlBarForm.IsDisposed)
				this._controlBarForm.Visible = this._ownerForm.Visible;
		}

		private void ownerForm_Move(Object sender, EventArgs e)
		{
			if (!this._controlBarForm.IsDisposed)
				this.ResetLocation();
		}

		private void ownerForm_Resize(Object sender, EventArgs e)
		{
			if (!this._controlBarForm.IsDisposed)
				this.ResetLocation();
		}

		private void _ownerForm_Activated(Object sender, EventArgs e)
		{
			if (!this._controlBarForm.IsDisposed)
				this._controlBarForm.Visible = this._ownerForm.Visible;
		}

		/// <summary>
		/// Hides the bar while the MDI child is inactive; the Activated handler restores the
		/// owner's visibility.
		/// </summary>
		private void _ownerForm_Deactivate(Object sender, EventArgs e)
		{
			if (!this._controlBarForm.IsDisposed)
				this._controlBarForm.Visible = false;
		}

		/// <summary>
		/// Any mode other than Dock and Floating falls to CustomMode, and that mode computes the
		/// same point as FloatingMode.
		/// </summary>
		private void ResetLocation()
		{
			switch (this._positionMode)
			{
				case PositionMode.Dock:
					this._controlBarForm.Location = this.DockMode();
					break;
				case PositionMode.Floating:
					this._controlBarForm.Location = this.FloatingMode();
					break;
				default:
					this._controlBarForm.Location = this.CustomMode();
					break;
			}
		}

		/// <summary>
		/// Example: owner client 800x600, bar 100x200, MiddleRight, right margin 10 gives X = 800 -
		/// 10 - 100 = 690 and Y = 300 - 100 = 200. Each half is divided separately, so a width of
		/// 801 gives 400 - 50 = 350.
		/// </summary>
		private Point DockMode()
		{
			Point reslut;
			reslut = new Point();
			Size sizeP = this._ownerForm.ClientSize;
			Size sizeD = this._controlBarForm.ClientSize;
			if (this._dockPosition == ContentAlignment.TopLeft ||
				this._dockPosition == ContentAlignment.MiddleLeft ||
				this._dockPosition == ContentAlignment.BottomLeft)
				reslut.X = this._margin.Left;
			switch (this._dockPosition)
			{
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					reslut.X = (sizeP.Width / 2) - (sizeD.Width / 2);
					break;
			}
			switch (this._dockPosition)
			{
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					reslut.X = sizeP.Width - this._margin.Right - sizeD.Width;
					break;
			}
			if (this._dockPosition == ContentAlignment.TopLeft ||
				this._dockPosition == ContentAlignment.TopCenter ||
				this._dockPosition == ContentAlignment.TopRight)
				reslut.Y = this._margin.Top;
			switch (this._dockPosition)
			{
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					reslut.Y = (sizeP.Height / 2) - (sizeD.Height / 2);
					break;
			}
			switch (this._dockPosition)
			{
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					reslut.Y = sizeP.Height - this._margin.Bottom - sizeD.Height;
					break;
			}
			// The bar's form Location is in screen coordinates, so the owner-client result is
			// converted here.
			return this._ownerForm.PointToScreen(reslut);
		}

		private Point FloatingMode()
		{
			return this._ownerForm.PointToScreen(this._position);
		}

		private Point CustomMode()
		{
			return this._ownerForm.PointToScreen(this._position);
		}

		/// <summary>
		/// Releases all resources used by the <see cref="T:C1.Win.TouchToolKit.ControlBar"/> instance.
		/// </summary>
		public void Dispose()
		{
			// Only attached bars are detached, and Detach clears the owner, so a second call does
			// nothing.
			if (this._ownerForm != null)
				this.Detach();
		}
	}
}
