/*
 * Runs a borderless overlay form that follows the mouse while a docking tab is dragged, draws an
 * outline of the drop target, and on release merges the tab's pages into another tab control,
 * docks the tab into a dock side, or hosts it as a floating window. StartDrag captures the mouse
 * and records the grab offset. OnMouseMove recomputes the outline and the drop targets _overDock
 * and _overTab on every move. OnMouseUp calls StopDrag, which routes the drop by docking style and
 * falls back to Restore or MoveToNewFloatingPlace. Two static anchor windows and the static
 * outline mode are shared by all instances, and two timers drive a floating window's visibility
 * and replay moves when modifier keys change.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.Command.Docking.Drawing;
using C1.Win;
using C1.Util.Win;

namespace C1.Win.Command
{
	internal sealed partial class DockingTabDragger : Form, IScalableControl
	{
		/// <summary>
		/// Restore puts a returned tab into Band1Controls only when its start offset across the
		/// dock exceeds this many pixels.
		/// </summary>
		private const int HiddenTabsHeight = 24;
		/// <summary>
		/// Lazily created anchor windows shared by every dragger: the master one is laid out for
		/// the dock under the pointer, the helper one for the tab under the pointer.
		/// </summary>
		private static VsDockingTabWindow s_vsDockingTabWindowMaster;
		private static VsDockingTabWindow s_vsDockingTabWindowHelper;
		/// <summary>
		/// Outline mode and line width are static, so a change made by one dragger applies to all
		/// of them.
		/// </summary>
		private static OutlineModeEnum s_outlineMode = OutlineModeEnum.Transparent;
		private static int s_outlineWidth = 3;

		/// <summary>
		/// Client point of a pending caption press; OnMouseMove compares it with IsFar before a
		/// real drag begins.
		/// </summary>
		private Point _beginDragPoint;
		/// <summary>
		/// Last pointer position in screen coordinates, after clamping to the working area; while
		/// it is null, StopDrag uses the mouse-up location.
		/// </summary>
		private Point? _endDragPoint;
		/// <summary>
		/// When set, OnMouseDown treats e.Location as a screen point and converts it to client
		/// coordinates.
		/// </summary>
		private bool _ncButtonDown;
		private readonly C1DockingTab _sourceTab;
		private C1DockingTab _overTab;
		private readonly C1DockingTab _creator;
		/// <summary>
		/// Dock the tab came from; DefineMaster may replace it with the first dock of the active
		/// form, and ClearMasterDock may null it.
		/// </summary>
		private CalviNixDock _sourceDock;
		private CalviNixDock _overDock;
		/// <summary>
		/// True from StartDrag until StopDrag; while it is false, OnResize copies the form size
		/// into _wtab and _htab.
		/// </summary>
		private bool _dragging;
		/// <summary>
		/// Set on each drag move when the pointer is at least as far from the start point as on the
		/// previous move.
		/// </summary>
		private bool _movedFromStartPoint;
		/// <summary>
		/// Width and height of the dragged content; they size the free outline rectangle and the
		/// new floating window.
		/// </summary>
		private int _wtab;
		private int _htab;
		private Control _master;
		private bool _beginDrag;
		private C1Timer _timer;
		private C1Timer _timerKeys;
		/// <summary>
		/// Start point and start tab are the place Restore returns the tab to; a new dragger
		/// created from a caption drag inherits them.
		/// </summary>
		private readonly Point _startPoint;
		private readonly C1DockingTab _startTab;
		/// <summary>
		/// Last mouse arguments and modifier keys, kept so the key timer can replay the move when a
		/// modifier changes.
		/// </summary>
		private MouseEventArgs _lastMouseEventArgs;
		private Keys _lastModifierKeys;
		/// <summary>
		/// Activation time; GetDockingTabAtPoint prefers the most recently activated floating
		/// window when several contain the pointer.
		/// </summary>
		private DateTime _activated;
		/// <summary>
		/// _start is the screen point where the drag began, _diff the grab offset inside the tab,
		/// and _prev the pointer position on the previous move.
		/// </summary>
		private Point _start;
		private Point _diff;
		private Point _prev;
		/// <summary>
		/// Region last assigned to the form; SetRegion compares against it so an identical region
		/// is not reassigned on every move.
		/// </summary>
		private Region _oldRegion;
		private bool _transparent;
		/// <summary>
		/// Copied from the source dock; when false, a drop with no target restores the tab instead
		/// of floating it.
		/// </summary>
		private bool _allowFloat;
		/// <summary>
		/// Back color saved before a styled drag paints the window blue, so the end of the outline
		/// can restore it.
		/// </summary>
		private Color _savColor;
		/// <summary>
		/// Point buffers that CalcOutline fills and returns; each call overwrites the result of the
		/// previous call that used the same buffer.
		/// </summary>
		private readonly Point[] _8pp;
		private readonly Point[] _4pp;

		/// <summary>
		/// Creates the instance on first access and returns the same object after that.
		/// </summary>
		internal static VsDockingTabWindow DockingTabWindowMaster
		{
			get
			{
				if (s_vsDockingTabWindowMaster == null)
				{
					s_vsDockingTabWindowMaster = new VsDockingTabWindow();
				}
				return s_vsDockingTabWindowMaster;
			}
		}

		internal static VsDockingTabWindow DockingTabWindowHelper
		{
			get
			{
				if (s_vsDockingTabWindowHelper == null)
				{
					s_vsDockingTabWindowHelper = new VsDockingTabWindow();
				}
				return s_vsDockingTabWindowHelper;
			}
		}

		internal static OutlineModeEnum OutlineMode
		{
			get
			{
				return s_outlineMode;
			}
			// Reversible lines get a width of 3 pixels and every other mode 4; the width feeds
			// region building and XOR line drawing.
			set
			{
				s_outlineMode = value;
				if (s_outlineMode == OutlineModeEnum.Reversible)
				{
					s_outlineWidth = 3;
				}
				else
				{
					s_outlineWidth = 4;
				}
			}
		}

		public CalviNixDock MasterDock
		{
			get
			{
				return _sourceDock;
			}
		}

		public System.Windows.Forms.Form MasterForm
		{
			get
			{
				return _master as Form;
			}
		}

		public ContainerControl MasterContainer
		{
			get
			{
				return _master as ContainerControl;
			}
		}

		public Control MasterControl
		{
			get
			{
				return _master;
			}
		}

		/// <summary>
		/// Scans every child and yields true if at least one C1DockingTab is currently visible and
		/// has a visible tab; with no such child it is false, and the visibility timer then hides
		/// the window.
		/// </summary>
		private bool HasVisibleDockingTab
		{
			get
			{
				bool result = false;
				foreach (Control control in Controls)
				{
					if (control is C1DockingTab)
					{
						C1DockingTab dt = (C1DockingTab)control;
						result = result || (dt.CurrentVisible && dt.HasVisibleTabs);
					}
				}
				return result;
			}
		}

		internal DateTime ActivatedOn
		{
			get
			{
				return _activated;
			}
		}

		/// <summary>
		/// Switches to XOR drawing only for the Classic style on an OS whose major version is below
		/// 6 and without Aero; it never switches back, and because the mode is static every dragger
		/// is affected.
		/// </summary>
		internal void CorrectOutlineModeIfNeed()
		{
			if ((this.MasterDock.DockingStyle == DockingStyle.Classic) && !XPTheme.IsAero() &&
				(Environment.OSVersion.Version.Major < 6))
			{
				OutlineMode = OutlineModeEnum.Reversible;
			}
		}

		/// <summary>
		/// Floats at screen point (0,0).
		/// </summary>
		internal void Float()
		{
			Float(new Point());
		}

		/// <summary>
		/// Floating happens only when a master container exists and its docking manager accepts
		/// OnFloating; otherwise the window stays hidden and the tab is not moved. base.Show is
		/// called here, so the window is activated, unlike the non-activating Show of this class.
		/// </summary>
		internal void Float(Point location)
		{
			FloatingEventArgs e = new FloatingEventArgs(_sourceTab, null);

			ContainerControl form = this.MasterContainer;
			if (form != null && DockingManagers.For(form).OnFloating(e))
			{
				ApplyFormStyle(e);
				MoveToNewFloatingPlace(location);
				base.Show();
			}
		}
		/// <summary>
		/// Creates both timers; the flag only decides whether the 100 ms visibility timer starts
		/// now, while the 50 ms key timer always starts. MoveToNewFloatingPlace starts the
		/// visibility timer later when the window becomes a floating host.
		/// </summary>
		private void StartTimer(bool start)
		{
			_timer = new C1Timer();
			_timer.Interval = 100;
			_timer.Tick += new EventHandler(_timerEventHandler);
			if (start)
			{
				_timer.Start();
			}

			_timerKeys = new C1Timer();
			_timerKeys.Interval = 50;
			_timerKeys.Tick += new EventHandler(_timerKeysEventHandler);
			_timerKeys.Start();
		}

		/// <summary>
		/// True for the system menu, minimize and maximize hit-test results.
		/// </summary>
		private bool IsHTControlButton(IntPtr htResult)
		{
			return (htResult == (IntPtr)WmNcHitTestValues.HTSYSMENU ||
					htResult == (IntPtr)WmNcHitTestValues.HTMINBUTTON ||
					htResult == (IntPtr)WmNcHitTestValues.HTMAXBUTTON);
		}
		/// <summary>
		/// Resolves the master in order: the source dock's form, then the first CalviNixDock found
		/// on the active form. If neither yields a form, the window is made topmost instead of
		/// owned, and the parent chain above the dock supplies the outermost ContainerControl, or
		/// the top ancestor when there is none.
		/// </summary>
		private void DefineMaster(CalviNixDock adock)
		{
			_sourceDock = adock;
			if (_sourceDock != null)
			{
				_master = _sourceDock.FindForm();
			}
			if (_sourceDock == null || _master == null)
			{
				Form activeForm = Form.ActiveForm;
				if (activeForm != null)
				{
					C1Stack docks = CalviNixDock.FindAllChildren(activeForm, typeof(CalviNixDock), null);
					if (docks.Count > 0)
					{
						_sourceDock = docks[0] as CalviNixDock;
						_master = activeForm;
					}
				}
			}

			Form m = this.MasterForm;
			if (m != null)
			{
				m.AddOwnedForm(this);
				m.ActiveControl = null;
			}
			else
			{
				BringToFront();
				TopMost = true;
			}
			if (_sourceDock != null)
			{
				if (_master == null)
				{
					ContainerControl container = null;
					// The loop climbs to the root, so container ends as the outermost
					// ContainerControl; for example a dock inside a UserControl inside a Panel
					// yields the UserControl.
					for (Control p = _sourceDock; p != null; p = p.Parent)
					{
						if (p is ContainerControl)
						{
							container = (ContainerControl)p;
						}
						_master = p;
					}
					if (container != null)
					{
						_master = container;
					}
				}
				_allowFloat = _sourceDock.AllowFloat;
				// A form does not accept a transparent back color, so a transparent or zero-alpha
				// dock color is replaced by the system control color.
				if (_sourceDock.BackColor == Color.Transparent ||
					_sourceDock.BackColor.ToArgb() == 0 ||
					_sourceDock.BackColor.A == 0)
				{
					this.BackColor = SystemColors.Control;
				}
				else
				{
					this.BackColor = _sourceDock.BackColor;
				}
				// Registers this window with the dock; Dispose calls RemoveTabDragger to undo it.
				_sourceDock.AddTabDragger(this);
			}
		}

		/// <summary>
		/// Starts the drag from a mouse event in the source tab's client coordinates and places the
		/// overlay over the tab's current host before the outline begins.
		/// </summary>
		public void StartDrag(MouseEventArgs e)
		{
			// track mouse in overlay form
			Capture = true;

			// need position
			_dragging = true;

			//get the width and height of the form and the dockingtab
			if (_sourceTab.Parent is DockingTabDragger)
			{
				// When the tab already floats in a dragger, the whole floating window's size is
				// used, so the outline matches the window rather than the tab inside it.
				_wtab = _sourceTab.Parent.Width;
				_htab = _sourceTab.Parent.Height;
			}
			else
			{
				_wtab = _sourceTab.Width;
				_htab = _sourceTab.Height;
			}
			// The parent's location is converted through the grandparent to screen coordinates; a
			// floating host is top-level, so its Location is already in screen coordinates.
			Point screenPt = _sourceTab.Location;
			if (_sourceTab.Parent != null)
			{
				screenPt = _sourceTab.Parent.Location;
				if (_sourceTab.Parent.Parent != null)
					screenPt = _sourceTab.Parent.Parent.PointToScreen(screenPt);
			}
			_diff = new Point(e.X, e.Y);
			// Presses on a caption arrive with a negative Y, so Y is mirrored into the tab; for
			// example e.Y of -12 becomes an offset of 12.
			if (_diff.Y < 0)
				_diff.Y = -_diff.Y;
			_start = _sourceTab.PointToScreen(_diff);
			// move overlay form to current position
			this.Location = new Point(screenPt.X, screenPt.Y);

			// start drag
			DrawOutlineBegin();
		}
		/// <summary>
		/// Does nothing besides clearing the pending caption press when no drag is active, so a
		/// second mouse-up is harmless.
		/// </summary>
		private void StopDrag(Point defaultLocation)
		{
			_beginDrag = false;
			if (_dragging == true)
			{
				// allow moving windows again
				_dragging = false;

				// Subtracting the grab offset turns the pointer position into the window's
				// top-left corner; for example an end point of (500,300) with offset (40,10) gives
				// (460,290).
				Point pt = (_endDragPoint != null ? _endDragPoint.GetValueOrDefault() : defaultLocation);
				pt.Offset(-_diff.X, -_diff.Y);

				// erase "rubber band"
				DrawOutlineEnd();

				// release mouse
                if (!XPTheme.IsAero())
                {
                    Capture = false;
                }

				// drop it somewhere
				if (_sourceDock != null && _sourceDock.DockingStyle != DockingStyle.Classic)
				{
					// Non-Classic styles drop by the anchor window highlights; Classic drops by
					// the _overDock and _overTab chosen in CanDropOnNewPlace.
					DropFloatingDockingTabVs2005(pt);
				}
				else
				{
					DropFloatingDockingTab(pt);
				}

				// done dragging
				Dragged();
			}
		}

		/// <summary>
		/// Shows the window without activating it, so focus stays where it is; this method hides
		/// the base Show, so a caller holding a plain Form reference still gets the activating base
		/// version.
		/// </summary>
		public void Show()
		{
			Win32.ShowWindow(this.Handle, Win32.SW_SHOWNOACTIVATE);
		}

		/// <summary>
		/// Only the forms owned by the currently active form are examined; draggers owned by other
		/// forms keep their dock reference.
		/// </summary>
		public static void ClearMasterDock(CalviNixDock dock)
		{
			Form form = Form.ActiveForm;
			if (form != null)
			{
				foreach (Form ff in form.OwnedForms)
				{
					if ((ff is DockingTabDragger) && ((DockingTabDragger)ff)._sourceDock == dock)
					{
						((DockingTabDragger)ff)._sourceDock = null;
					}
				}
			}
		}

		#region Overridings
		/// <summary>
		/// On disposal, the source tab is moved back, hidden, into its dock unless it is a dummy or
		/// the dock is gone. Controls are then cleared, so the base Dispose, which disposes child
		/// controls, does not destroy the tab.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_timer != null)
				{
					_timer.Tick -= new EventHandler(_timerEventHandler);
					_timer.Stop();
				}
				if (_timerKeys != null)
				{
					_timerKeys.Tick -= new EventHandler(_timerKeysEventHandler);
					_timerKeys.Stop();
				}
				if (Controls.Count > 0)
				{
					_sourceTab.TextChanged -= new System.EventHandler(this._sourceTab_TextChanged);
					if (_sourceDock != null)
					{
						_sourceDock.RemoveTabDragger(this);
					}
					// adds control into dock
					if (!_sourceTab.Dummy && _sourceDock != null && !_sourceDock.IsDisposed)
					{
						// Hidden before it is added, so the dock does not show or lay it out as a
						// visible tab.
						_sourceTab.Visible = false;
						_sourceDock.Controls.Add(_sourceTab);
					}
					Controls.Clear();
					_sourceDock = null;
					_master = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A shaped region is applied at handle creation only for a transparent Classic drag;
		/// styled drags use a filled translucent window instead.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();

			bool styled = (_sourceDock != null && _sourceDock.DockingStyle != DockingStyle.Classic);
			if (_transparent && !styled)
			{
				SetRegion(_wtab, _htab, false, false);
			}
		}
		#endregion

		#region Operations
		/// <summary>
		/// Only records a pending drag on a left press outside the client area, for a borderless
		/// form or above the client area (the caption); the drag itself starts in OnMouseMove once
		/// the pointer moves more than 5 pixels.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			Point pt = _ncButtonDown ? PointToClient(e.Location) : e.Location;
			if (e.Button == MouseButtons.Left)
			{
				if (!ClientRectangle.Contains(pt.X, pt.Y))
				{
					// start dragging:			

					// - if non client button pressed
					// - if client button pressed in window height, not in window
					if (FormBorderStyle == FormBorderStyle.None || pt.Y < 0)
					{
						_beginDrag = true;
						_endDragPoint = _beginDragPoint = pt;
                    }
				}
			}
		}

		/// <summary>
		/// True when either axis differs by more than 5 pixels; for example (0,0) and (3,6) are far
		/// because dy is 6.
		/// </summary>
		private static bool IsFar(Point p1, Point p2)
		{
			int dx = Math.Abs(p1.X - p2.X);
			int dy = Math.Abs(p1.Y - p2.Y);
			return dx > 5 || dy > 5;
		}

		/// <summary>
		/// Shifts the pointer point so an outline rectangle lying wholly outside the working area
		/// of the screen under the pointer lands back on that edge; rectangles that overlap the
		/// area keep their position. For example, with the area top at 0 and r spanning -200 to
		/// -100, p.Y grows by 200 so the top sits at 0.
		/// </summary>
		private Point ToWorkingArea(Point p, Rectangle r, Point diff)
		{
			Rectangle bounds = Screen.FromPoint(p).WorkingArea;

			if (r.Bottom < bounds.Top)
			{
				int delta = bounds.Top;
				p.Y = p.Y + delta - r.Top;
				r.Y = delta;
			}

			if (r.Top > bounds.Bottom)
			{
				int delta = bounds.Bottom - r.Height;
				p.Y = p.Y + delta - r.Top;
				r.Y = delta;
			}

			if (r.Left > bounds.Right)
			{
				int delta = bounds.Right - r.Width;
				p.X = p.X + delta - r.Left;
				r.Y = delta;
			}

			if (r.Right < bounds.Left)
			{
				int delta = bounds.Left;
				p.X = p.X + delta - r.Left;
				r.Y = delta;
			}
			return p;
		}

		/// <summary>
		/// Saves the arguments for the key timer, turns a pending caption press into a fresh drag,
		/// and during a drag recomputes the outline and drop target.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			_lastMouseEventArgs = e;
			_lastModifierKeys = ModifierKeys;

			base.OnMouseMove(e);

			// begin drag handler
			if (_beginDrag && IsFar(_beginDragPoint, e.Location))
			{
				_beginDrag = false;
				// A new dragger takes over the drag; this instance stops handling the move at
				// once.
				DockingTabDragger dragger = new DockingTabDragger(_sourceTab, _sourceDock, _startTab, _startPoint);
				dragger.StartDrag(e);
				return;
			}

			Point pt = PointToScreen(new Point(e.X, e.Y));

			// if drag mode is active
			if (_dragging)
			{
				_endDragPoint = pt;

				// The outline rectangle is built from the pointer minus the grab offset, clamped
				// to the screen, then rebuilt from the clamped point.
				Rectangle r = new Rectangle(pt.X - _diff.X, pt.Y - _diff.Y, _wtab, _htab);
				_endDragPoint = ToWorkingArea(_endDragPoint.Value, r, _diff);
				r = new Rectangle(_endDragPoint.Value.X - _diff.X, _endDragPoint.Value.Y - _diff.Y, _wtab, _htab);

				// Compares squared distances from the start point, so this is true while the
				// pointer keeps moving away from it or stays put.
				_movedFromStartPoint = (Distance(pt, _start) >= Distance(_prev, _start));
				_prev = pt;
				
				if (_sourceDock == null || _sourceDock.DockingStyle == DockingStyle.Classic)
				{
					// CanDropOnNewPlace draws its own outline when it accepts a target; otherwise
					// the targets are cleared and a free outline follows the pointer.
					if (_sourceDock == null || !CanDropOnNewPlace(pt))
					{
						_overDock = null;
						_overTab = null;
						DrawOutline(r, false);
					}
					return;
				}
				else
				{
					// Holding the dock-prevent modifier hides every anchor via the parameterless
					// UpdateLayout and shows only a free outline.
					if ((Control.ModifierKeys & _sourceTab.DockPreventModifierKey) != 0)
					{
						DockingTabWindowMaster.UpdateLayout();
						DockingTabWindowHelper.UpdateLayout();
						_overDock = null;
						_overTab = null;
						DrawOutline(r, false);
						return;
					}
					_overTab = GetDockingTabAtPoint(pt);
					CalviNixDock dock = GetCommandDockAtPoint(pt);
					if (dock == null)
						dock = _sourceDock;
					// dock should be in parent client area
					Point additional = dock.Parent.PointToClient(pt);
					// A dock whose parent's client area does not contain the pointer is dropped,
					// so the master anchors are laid out without a dock.
					if (!dock.Parent.ClientRectangle.Contains(additional))
						dock = null;
					DockingTabWindowMaster.UpdateLayout(dock);
					DockingTabWindowHelper.UpdateLayout(_overTab);
					// The union of both windows' anchors goes to the docking manager, which may
					// narrow it; each window then keeps only its own anchors within the result.
					Anchors anchors = DockingTabWindowMaster.GetEnabledAnchors() |
									  DockingTabWindowHelper.GetEnabledAnchors();

					ContainerControl form = this.MasterContainer;
					if (form != null)
					{
						anchors = DockingManagers.For(form).QueryEnabledAnchors(
										_sourceTab, _sourceTab.SelectedTab, pt, dock, _overTab, anchors);
					}

					Anchors mEnabledAnchs = DockingTabWindowMaster.GetEnabledAnchors() & anchors;
					Anchors hEnabledAnchs = DockingTabWindowHelper.GetEnabledAnchors() & anchors;
					DockingTabWindowMaster.UpdateAnchors(mEnabledAnchs);
					DockingTabWindowHelper.UpdateAnchors(hEnabledAnchs);


					// Each anchor window receives the move in the client coordinates of what it is
					// laid out for: the dock's parent or the tab under the pointer.
					MouseEventArgs mEA = new MouseEventArgs(e.Button, e.Clicks, additional.X, additional.Y, e.Delta);
					DockingTabWindowMaster.OnDraggerMove(mEA);

					if (_overTab != null)
					{
						additional = _overTab.PointToClient(pt);
						mEA = new MouseEventArgs(e.Button, e.Clicks, additional.X, additional.Y, e.Delta);
						DockingTabWindowHelper.OnDraggerMove(mEA);
					}

					// A helper highlight takes priority over a master highlight for both the
					// outline rectangle and the dock style.
					Rectangle highligntedRect = (DockingTabWindowHelper.Highlight != HighligntedAnchor.None) ?
						DockingTabWindowHelper.GetOutlineRectangle(_sourceTab.Width, _sourceTab.Height) :
						DockingTabWindowMaster.GetOutlineRectangle(_sourceTab.Width, _sourceTab.Height);
					DockStyle hlDockStyle = (DockingTabWindowHelper.Highlight != HighligntedAnchor.None) ?
						DockingTabWindowHelper.GetHighligntedDockStyle() :
						DockingTabWindowMaster.GetHighligntedDockStyle();
					if (DockingTabWindowHelper.Highlight != HighligntedAnchor.None ||
						DockingTabWindowMaster.Highlight != HighligntedAnchor.None)
					{
						if (DockingManagers.For(dock).CanDrop(
								dock, _overTab, highligntedRect, hlDockStyle, _sourceTab, _sourceTab.SelectedTab)
							)
						{
							// The tab-shaped outline is used only for the helper's CenterCenter
							// anchor, which means merging into the tab under the pointer.
							bool tab = DockingTabWindowHelper.Highlight != HighligntedAnchor.None &&
									   DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterCenter;
							DrawOutline(highligntedRect, tab);
							return;
						}
					}
					// Reached when no anchor is highlighted or the manager refuses the drop; both
					// targets are cleared so a release floats or restores the tab.
					_overDock = null;
					_overTab = null;
					DrawOutline(r, false);
				}
			}
		}
		/// <summary>
		/// The anchor windows are hidden after every release, even when no drag was active.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			StopDrag(PointToScreen(new Point(e.X, e.Y)));
			DockingTabWindowMaster.Hide();
			DockingTabWindowHelper.Hide();
		}

		/// <summary>
		/// During a drag, Bounds changes only move the outline, so they must not overwrite the
		/// stored content size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (!_dragging)
			{
				_wtab = Width;
				_htab = Height;
			}
		}

		/// <summary>
		/// Closes normally for any reason other than a user close. A user close of a window hosting
		/// a single tab control is always cancelled; only the contained pages are closed or hidden,
		/// each per its CloseTabBehavior.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			_dragging = false;
			_beginDrag = false;
			if (e is FormClosingEventArgs && ((FormClosingEventArgs)e).CloseReason != CloseReason.UserClosing)
			{
				base.OnClosing(e);
			}
			else
			{
				if (this.Controls.Count == 1 && this.Controls[0] is C1DockingTab)
				{
					ContainerControl form = this.MasterContainer;
					bool closeSingleTab = form != null ? DockingManagers.For(form).CloseSingleTab : false;

					C1DockingTab tab = (C1DockingTab)this.Controls[0];
					// With CloseSingleTab set and a visible selected page, only that page is
					// closed or hidden and the others stay.
					if (closeSingleTab && tab.SelectedTab != null && tab.SelectedTab.TabVisible)
					{
						C1DockingTabPage page = tab.SelectedTab;
						if (page.CloseTabBehavior == CloseTabBehavior.Close)
							tab.Close(page);
						else
							page.TabVisible = false;
						e.Cancel = true;
						return;
					}
					else
					{
						// The visible pages are copied into a list first because closing a page
						// can change TabPages during the loop.
						foreach (C1DockingTabPage page in tab.TabPages.Cast<C1DockingTabPage>().Where(x => { return x.TabVisible; }).ToList())
						{
							if (page.TabVisible)
							{
								if (page.CloseTabBehavior == CloseTabBehavior.Close)
									tab.Close(page);
								else
									page.TabVisible = false;
							}
						}
						e.Cancel = true;
					}
				}
				else
				{
					base.OnClosing(e);
				}
			}
		}

		/// <summary>
		/// Runs only when the tab is still hosted here and is not its own root creator; each page
		/// is reported as closed and recorded in the root creator.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (this._sourceTab.Parent == this && this._sourceTab != this._sourceTab.RootCreator)
			{
				foreach (C1DockingTabPage page in _sourceTab.TabPages)
				{
					_sourceTab.OnTabPageClosed(new TabPageEventArgs(page));
					_sourceTab.RootCreator.AddClosed(page);
				}
			}
			base.OnClosed(e);
		}

		/// <summary>
		/// Notifies the master's docking manager after every drop handled by StopDrag.
		/// </summary>
		private void Dragged()
		{
			ContainerControl form = this.MasterContainer;
			if (form != null)
				DockingManagers.For(form).Dragged(this._sourceTab, this._sourceDock);
		}

		/// <summary>
		/// Handles a non-Classic drop in one of four ways, tested in order: merge into the tab
		/// under the pointer, split that tab in half, float or restore when no master anchor is
		/// lit, or dock to a side or fill of the chosen dock.
		/// </summary>
		private void DropFloatingDockingTabVs2005(Point screenPt)
		{
			// OnlyCenterCenter needs a tab under the pointer; CenterCenter relies on _overTab
			// having been set by the last move.
			if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterCenter ||
				(DockingTabWindowHelper.Highlight == HighligntedAnchor.OnlyCenterCenter && _overTab != null))
			{
				Control parent = _sourceTab.Parent;
				CalviNixDock masterdock = _sourceTab.MasterDock;
				_sourceTab.Parent.SuspendLayout();
				_overTab.Parent.SuspendLayout();


				_sourceTab.SuspendSelectedIndexChanged();
				_overTab.SuspendSelectedIndexChanged();


				_overTab.BeginUpdate();
				// A hidden target inside a dock is shown and laid out first so the merged pages
				// appear.
				if (!_overTab.Visible && _overTab.Parent is CalviNixDock)
				{
					_overDock = _overTab.Parent as CalviNixDock;
					_overTab.Visible = true;
					_overDock.UpdateLayout(_overTab, new Point(0, 0));
				}

				// for right (using) page image
				if (_overTab.ImageList == null)
					_overTab.ImageList = _sourceTab.ImageList;

				int idx = -1;
				int insertPageIdx = _overTab.TabPages.Count;
				C1DockingTabPage selectedPage = _sourceTab.SelectedTab;
				_sourceTab.BeginUpdate();
				// Pages are taken from last to first and each is inserted at the target's original
				// count, so they keep their order; for example target pages [x,y] and source A,B,C
				// give [x,y,A,B,C].
				for (int i = _sourceTab.TabPages.Count - 1; i >= 0; i--)
				{
					C1DockingTabPage page = _sourceTab.TabPages[i];
					// A page cannot carry an image index into a different image list, so its image
					// is copied out and the index cleared before the move.
					if (_overTab.ImageList != _sourceTab.ImageList && page.ImageIndex >= 0)
					{
						Image img = _sourceTab.ImageList.Images[page.ImageIndex];
						page.ImageIndex = -1;
						page.Image = img;
					}
					_sourceTab.TabPages.RemoveAt(i);
					_overTab.TabPages.Insert(insertPageIdx, page);
					if (idx == -1)
						idx = _overTab.TabPages.Count - 1;
				}
				_sourceTab.EndUpdate();
				_sourceTab.Parent.ResumeLayout();
				// The emptied source tab goes back to its master dock hidden unless it is a dummy;
				// otherwise it is disposed.
				if (masterdock != null && !_sourceTab.Dummy)
				{
					// restore of old place of tab
					masterdock.SuspendLayout();
					masterdock.Controls.Add(_sourceTab);
					_sourceTab.Visible = false;
					masterdock.ResumeLayout(true);
				}
				else
				{
					_sourceTab.Dispose();
				}

				DisposeParent(parent);

				_overTab.TabPages.CaptionVisible(_overTab.ShowCaption);

				_overTab.EndUpdate();

				_overTab.Parent.ResumeLayout(true);
				// When the target is the only control in a docking parent, it is resized to fill
				// that parent.
				if (_overTab.Docking && _overTab.Parent.Controls.Count == 1)
					_overTab.Size = _overTab.Parent.ClientSize;

				_overTab.ResumeSelectedIndexChanged();
				_sourceTab.ResumeSelectedIndexChanged();

				// The selected page is reassigned after selection events resume, so the target
				// raises its change for it.
				if (selectedPage != null)
					_overTab.SelectedTab = selectedPage;
				_overTab.Focus();

				_overTab.ScrollToSelectedTab();
				this.Dispose();
				return;
			}
			// Splits the tab under the pointer in half along the highlighted side and puts the
			// source tab in the freed half.
			if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterUp ||
				DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterDown ||
				DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterLeft ||
				DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterRight)
			{

				Control tab = _overTab.Parent;
				Control form = _sourceTab.Parent;
				_sourceTab.Parent = null;
				// move initial dockingtab into over dockingtab
				tab.SuspendLayout();
				_sourceTab.Dock = DockStyle.None;
				Rectangle r = _overTab.Bounds;
				if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterUp)
				{
					// With an odd size the source gets the smaller half; for example a height of
					// 201 under CenterUp gives the source 100 and moves the target down to a
					// height of 101.
					r.Height = r.Height / 2;
					_sourceTab.Bounds = r;
					_overTab.Top = _overTab.Bounds.Y + r.Height;
					_overTab.Height = _overTab.Height - r.Height;
				}
				else if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterDown)
				{
					// The target keeps the top part and the source takes the lower half starting
					// at the target's new bottom.
					r.Height = r.Height / 2;
					_overTab.Height = _overTab.Height - r.Height;
					r.Y = r.Y + _overTab.Height;
					_sourceTab.Bounds = r;
				}
				else if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterLeft)
				{
					r.Width = r.Width / 2;
					_sourceTab.Bounds = r;
					r.X = r.X + r.Width;
					_overTab.Left = _overTab.Left + r.Width;
					_overTab.Width = _overTab.Width - r.Width;
				}
				else if (DockingTabWindowHelper.Highlight == HighligntedAnchor.CenterRight)
				{
					r.Width = r.Width / 2;
					_overTab.Width = _overTab.Width - r.Width;
					r.X = r.X + _overTab.Width;
					_sourceTab.Bounds = r;
				}
				tab.Controls.Add(_sourceTab);

				_sourceTab.TabPages.CaptionVisible(_sourceTab.ShowCaption);
				// A close button per page is shown only when tabs can be closed and the close box
				// uses the default position.
				_sourceTab.TabPages.CloseButton(_sourceTab.CanCloseTabs && _sourceTab.CloseBox == CloseBoxPositionEnum.Default);
				if (_sourceTab.CanAutoHide)
				{
					_sourceTab.TabPages.Pin(C1DockingTabPage.PinEnum.On);
				}
				tab.ResumeLayout(true);
				DisposeParent(form);
				this.Dispose();
				return;
			}
			// No master anchor is lit, so the tab floats when allowed and the manager agrees;
			// otherwise it goes back to where the drag began.
			if (DockingTabWindowMaster.Highlight == HighligntedAnchor.None)
			{
				FloatingEventArgs e = new FloatingEventArgs(_sourceTab, null);

				ContainerControl form = this.MasterContainer;
				if (!_allowFloat || form == null || !DockingManagers.For(form).OnFloating(e))
				{
					Restore();
					return;
				}
				ApplyFormStyle(e);
				MoveToNewFloatingPlace(screenPt);
				return;
			}
			{
				// Without a dock under the pointer the source dock is used; side anchors find or
				// create the matching dock, center anchors the fill dock, and the chosen dock is
				// used itself when none results.
				CalviNixDock dock = DockingTabWindowMaster.OverDock;
				if (dock == null)
					dock = _sourceDock;
				if (dock != null)
				{
					CalviNixDock sdock = null;
					if (DockingTabWindowMaster.Highlight == HighligntedAnchor.Up)
						sdock = dock.FindOrCreateDock(DockStyle.Top, true);
					else if (DockingTabWindowMaster.Highlight == HighligntedAnchor.Down)
						sdock = dock.FindOrCreateDock(DockStyle.Bottom, true);
					else if (DockingTabWindowMaster.Highlight == HighligntedAnchor.Left)
						sdock = dock.FindOrCreateDock(DockStyle.Left, true);
					else if (DockingTabWindowMaster.Highlight == HighligntedAnchor.Right)
						sdock = dock.FindOrCreateDock(DockStyle.Right, true);
					else if (
						DockingTabWindowMaster.Highlight == HighligntedAnchor.OnlyCenterCenter ||
						DockingTabWindowMaster.Highlight == HighligntedAnchor.CenterCenter
						)
						sdock = dock.FindOrCreateDock(DockStyle.Fill, false);
					if (sdock == null)
						sdock = dock;

					Control parent = _sourceTab.Parent;

					sdock.Parent.SuspendLayout();
					sdock.SuspendLayout();
					_sourceTab.SuspendLayout();

					_sourceTab.Dock = DockStyle.None;
					// The master's outline rectangle is taken in screen coordinates and converted
					// to the target dock's client space to place the tab.
					Rectangle r = DockingTabWindowMaster.GetOutlineRectangle(Width, Height);
					r = sdock.RectangleToClient(r);
					sdock.Controls.Add(_sourceTab);
					// Controls further back in z-order dock first, so side docks are sent back to
					// stay outside and the fill dock is brought to the front.
					if (sdock.Dock != DockStyle.Fill)
						sdock.SendToBack();
					else
						sdock.BringToFront();
					foreach (Control ctr in sdock.Parent.Controls)
					{
						// dock.dock order help correct vs2005 sidebar with document lock style
						CalviNixDock dck = ctr as CalviNixDock;
						if (dck != null && dck.Dock != DockStyle.Fill && dck.ContainerStyle != ContainerEnum.DockingTabsOnly)
							dck.SendToBack();
					}
					_sourceTab.Bounds = r;

					CorrectLayout(sdock.Parent);
					_sourceTab.TabPages.CaptionVisible(_sourceTab.ShowCaption);
					_sourceTab.TabPages.CloseButton(_sourceTab.CanCloseTabs && _sourceTab.CloseBox == CloseBoxPositionEnum.Default);
					if (_sourceTab.CanAutoHide)
					{
						_sourceTab.TabPages.Pin(C1DockingTabPage.PinEnum.On);
					}

					_sourceTab.ResumeLayout();
					sdock.UpdateLayout(_sourceTab, _sourceTab.Location);
					sdock.ResumeLayout(true);

					sdock.Parent.ResumeLayout();
					DisposeParent(parent);
				}
				_sourceTab.Focus();
				this.Dispose();
			}
		}

		/// <summary>
		/// Collects controls docked Top or Bottom whose type name mentions Menu, Ribbon or
		/// StatusBar, or that are a StatusStrip, plus toolbar docks in any position, and sends them
		/// all to the back.
		/// </summary>
		private void CorrectLayout(Control form)
		{
			List<Control> overlapped = new List<Control>();
			foreach (Control ctr in form.Controls)
			{
				bool tb = ctr is CalviNixDock && ((CalviNixDock)ctr).IsToolBarDock;
				if ((ctr.GetType().Name.Contains("Menu") ||
					 ctr.GetType().Name.Contains("Ribbon") ||
					 ctr is StatusStrip || ctr.GetType().Name.Contains("StatusBar")) &&
					 (ctr.Dock == DockStyle.Top || ctr.Dock == DockStyle.Bottom)
					|| tb
					)
				{
					// Toolbar docks go to the front of the list and are sent back first, so the
					// later menus and status bars end outermost; for example [T, M] leaves M
					// outermost and T just inside it.
					if (!tb)
						overlapped.Add(ctr);
					else
						overlapped.Insert(0, ctr);
				}
			}
			foreach (Control ctr in overlapped)
				ctr.SendToBack();
		}

		/// <summary>
		/// Disposes only dragger or dummy host forms; any owned forms are detached first so they
		/// outlive it.
		/// </summary>
		private void DisposeParent(Control c)
		{
			if (c is DockingTabDragger || c is TabDummyForm)
			{
				Form parent = (Form)c;
				while (parent.OwnedForms.Length > 0)
					parent.RemoveOwnedForm(parent.OwnedForms[0]);
				c.Dispose();
			}
		}

		/// <summary>
		/// Handles a Classic drop: dock into _overDock, else merge into _overTab, else float or
		/// restore.
		/// </summary>
		private void DropFloatingDockingTab(Point screenPt)
		{
			// A different dock that holds only a tab control with no visible pages is treated as a
			// merge into that tab.
			if (_overDock != null && _overDock != _sourceTab.Parent &&
				_overDock.Controls.Count == 1 && _overDock.Controls[0] is C1DockingTab)
			{
				C1DockingTab tc = (C1DockingTab)_overDock.Controls[0];
				bool allinv = true;
				foreach (C1DockingTabPage page in tc.TabPages)
				{
					if (page.TabVisible)
					{
						allinv = false;
						break;
					}
				}
				if (allinv)
				{
					//take overTab and add into it
					_overDock = null;
					_overTab = tc;
				}
			}
			if (_overDock != null)
			{
				// The window's screen location is converted to the dock's client space; negative
				// coordinates are clamped to 0, so (-15,40) becomes (0,40).
				Rectangle r = new Rectangle(_overDock.PointToClient(this.Location), this.ClientSize);
				if (_overDock != _sourceTab.Parent)  //not in the same dock
				{
					_sourceTab.Dock = DockStyle.None;
					if (r.Left < 0)
						r.X = 0;
					if (r.Top < 0)
						r.Y = 0;

					Control parent = _sourceTab.Parent;
					
					_overDock.SuspendLayout();
					// When the target dock sits inside the dragged tab, it is first moved to the
					// source dock's parent so it does not travel with the tab.
					if (_overDock.Parent != null && _overDock.Parent.Parent != null && _overDock.Parent.Parent == _sourceTab)
						_overDock.Parent = _sourceDock.Parent;
					_sourceTab.Parent = null;
					_sourceTab.Bounds = r;
					_overDock.Controls.Add(_sourceTab);
					_overDock.ResumeLayout(true);

					CorrectLayout(_overDock.Parent);
					_sourceTab.TabPages.CaptionVisible(_sourceTab.ShowCaption);
					_sourceTab.TabPages.CloseButton(_sourceTab.CanCloseTabs && _sourceTab.CloseBox == CloseBoxPositionEnum.Default);
					if (_sourceTab.CanAutoHide)
					{
						_sourceTab.TabPages.Pin(C1DockingTabPage.PinEnum.On);
					}

					DisposeParent(parent);
				}
				else
				{
					// Dropping into the same dock only repositions the tab inside it.
					_overDock.SuspendLayout();
					_sourceTab.Bounds = r;
					_overDock.UpdateLayout(_sourceTab, r.Location);
					_overDock.ResumeLayout(true);
				}
				_sourceTab.Focus();
				this.Dispose();
				return;
			}
			if (_overTab != null)
			{
				Control form = _sourceTab.Parent;
				CalviNixDock masterdock = _sourceTab.MasterDock;

				_sourceTab.Parent.SuspendLayout();
				_overTab.Parent.SuspendLayout();
				_overTab.SuspendSelectedIndexChanged();
				_sourceTab.SuspendSelectedIndexChanged();
				if (!_overTab.Visible && _overTab.Parent is CalviNixDock)
				{
					_overDock = _overTab.Parent as CalviNixDock;
					_overTab.Visible = true;

					_overDock.UpdateLayout(_overTab, new Point(0, 0));
				}

				// for right (using) page image
				if (_overTab.ImageList == null)
					_overTab.ImageList = _sourceTab.ImageList;

				int idx = -1;
				int insertPageIdx = _overTab.TabPages.Count;
				C1DockingTabPage spage = _sourceTab.SelectedTab;
				_sourceTab.BeginUpdate();
				/* Save labels state */
				Dictionary<Control, Point> labels = _sourceTab.SaveLabels();
				for (int i = _sourceTab.TabPages.Count - 1; i >= 0; i--)
				{
					C1DockingTabPage page = _sourceTab.TabPages[i];
					if (_overTab.ImageList != _sourceTab.ImageList && page.ImageIndex >= 0)
					{
						// cannot copy pages with diff imaglist => convert image into new own one
						// but first reference say about forbidden image index by {set ImageIndex}
						Image img = _sourceTab.ImageList.Images[page.ImageIndex];
						page.ImageIndex = -1;
						page.Image = img;
					}
					_sourceTab.TabPages.RemoveAt(i);
					// A page that contains the target tab's master dock would carry the target
					// along, so the target is moved into the source dock first.
					if (page.Controls.Contains(_overTab.MasterDock))
					{
						page.Controls.Remove(_overTab.MasterDock);
						_sourceDock.Controls.Add(_overTab);
					}
					_overTab.TabPages.Insert(insertPageIdx, page);
					if (idx == -1)
						idx = _overTab.TabPages.Count - 1;
				}
				/* Restore labels state */
				_sourceTab.RestoreLabels(labels);

				_sourceTab.EndUpdate();
				_sourceTab.Parent.ResumeLayout();
				if (masterdock != null && !_sourceTab.Dummy)
				{
					// restore of old place of tab
					masterdock.SuspendLayout();
					masterdock.Controls.Add(_sourceTab);
					_sourceTab.Visible = false;
					masterdock.ResumeLayout(true);
				}
				else
				{
					_sourceTab.Dispose();
				}

				DisposeParent(form);

				_overTab.TabPages.CaptionVisible(_overTab.ShowCaption);

				_overTab.EndUpdate();

				_overTab.Parent.ResumeLayout(true);
				if (_overTab.Docking && _overTab.Parent.Controls.Count == 1)
					_overTab.Size = _overTab.Parent.ClientSize;

				_overTab.ResumeSelectedIndexChanged();
				_sourceTab.ResumeSelectedIndexChanged();

				if (spage != null)
					_overTab.SelectedTab = spage;
				_overTab.Focus();

				_overTab.ScrollToSelectedTab();
				this.Dispose();
				return;
			}
			{
				FloatingEventArgs e = new FloatingEventArgs(_sourceTab, null);

				ContainerControl form = this.MasterContainer;
				if (!_allowFloat || form == null || !DockingManagers.For(form).OnFloating(e))
				{
					Restore();
					return;
				}
				ApplyFormStyle(e);
				MoveToNewFloatingPlace(screenPt);
			}
		}

		/// <summary>
		/// Changing the border style changes the form size, so the size is saved and reapplied; the
		/// minimize box is always off.
		/// </summary>
		internal void ApplyFormStyle(FloatingEventArgs floatingEventArgs)
		{
			Size s = Size;
			FormBorderStyle = floatingEventArgs.FormBorderStyle;
			MaximizeBox = floatingEventArgs.MaximizeBox;
			MinimizeBox = false;
			Size = s;
		}

		/// <summary>
		/// Turns this window into the floating host of the source tab; it does nothing when the tab
		/// is already hosted here.
		/// </summary>
		private void MoveToNewFloatingPlace(Point screenPt)
		{
			SuspendLayout();
			if (_sourceTab.Parent != this)
			{
				_transparent = false;

				Control parent = _sourceTab.Parent;
				_sourceTab.Dock = DockStyle.None;
				if (_timer != null)
					_timer.Start();
				ResetRegion();

				// Coming from another floating host, the whole window takes the stored size, frame
				// included; coming from a dock, only the client area does.
				if (parent is DockingTabDragger || parent is TabDummyForm)
				{
					Bounds = new Rectangle(screenPt, new Size(_wtab, _htab));
				}
				else
				{
					Location = screenPt;
					ClientSize = new Size(_wtab, _htab);
					if (parent != null) parent.Focus();
				}
				Controls.Add(_sourceTab);
				_sourceTab.Dock = DockStyle.Fill;
				_sourceTab.Refresh();
				Show();
				DisposeParent(parent);

				// A floating tab with no selection gets its first page selected.
				if (_sourceTab.SelectedTab == null)
				{
					_sourceTab.SelectedIndex = 0;
				}
				_sourceTab.Focus();
				ContainerControl form = this.MasterContainer;
				if (form != null)
				{
					DockingManagers.For(form).OnFloatingWindowCreated(new FloatingWindowCreatedEventArgs(this));
				}
			}
			ResumeLayout();
		}
		#endregion

		#region Implementation
		/// <summary>
		/// While dragging, the region is the outline ring or, with fill, the whole polygon;
		/// otherwise it is the full w by h rectangle. The outline is inset by half the line width,
		/// so a width of 4 insets it by 2 and shrinks it by 4 so the ring stays inside the form.
		/// </summary>
		private void SetRegion(int w, int h, bool showTab, bool fill)
		{
			Region rgn;
			if (_dragging)
			{
				Point[] pp = CalcOutline(s_outlineWidth / 2, s_outlineWidth / 2, w - s_outlineWidth, h - s_outlineWidth, showTab);
				rgn = new Region();
				rgn.MakeEmpty();

				if (fill)
				{
					System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
					path.AddPolygon(pp);
					rgn.Union(path);
				}
				else
				{
					// The ring is the union of one thin rectangle per edge, including the closing
					// edge from the last point to the first.
					for (int i = 0; i < pp.Length - 1; i++)
					{
						rgn.Union(GetLineRect(pp[i], pp[i + 1]));
					}
					rgn.Union(GetLineRect(pp[pp.Length - 1], pp[0]));
				}
			}
			else
			{
				rgn = new Region(new Rectangle(0, 0, w, h));
			}
			using (Graphics g = CreateGraphics())
			{
				// A region equal to the current one is disposed instead of assigned, so the window
				// is not reshaped on every move.
				if (_oldRegion == null || !rgn.Equals(_oldRegion, g))
				{
					_oldRegion = rgn;
					Region = rgn;
				}
				else
				{
					rgn.Dispose();
				}
			}
		}

		/// <summary>
		/// Searches the source dock's form first, then every floating dragger that hosts exactly
		/// one control; the first dock found in control order wins, and without a source dock form
		/// the result is null.
		/// </summary>
		private CalviNixDock GetCommandDockAtPoint(Point p)
		{
			Form form = null;
			if (_sourceDock != null)
			{
				form = _sourceDock.FindForm();
			}
			if (form == null)
			{
				return null;
			}

			Control c = GetDockAtPoint(form, p);
			if (c != null)
			{
				return c as CalviNixDock;
			}
			foreach (Form ff in form.OwnedForms)
			{
				if (ff is DockingTabDragger && ff.Controls.Count == 1)
				{
					c = GetDockAtPoint(ff, p);
					if (c != null)
					{
						return c as CalviNixDock;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Floating windows are checked first and the most recently activated one containing the
		/// pointer wins; that window is put directly below this overlay in z-order. Only when none
		/// hits is the main form searched.
		/// </summary>
		private C1DockingTab GetDockingTabAtPoint(Point p)
		{
			Form form = null;
			if (_sourceDock != null)
			{
				form = _sourceDock.FindForm();
			}
			if (form == null)
			{
				return null;
			}

			Control a = null;
			DateTime t = DateTime.MinValue;
			foreach (Form ff in form.OwnedForms)
			{
				if (ff is DockingTabDragger && ff.Controls.Count == 1)
				{
					Control tmp = GetControlAtPoint(ff, p);
					if (tmp != null && ((DockingTabDragger)ff).ActivatedOn > t)
					{
						a = tmp;
						t = ((DockingTabDragger)ff).ActivatedOn;
					}
				}
			}
			if (a != null)
			{
				Form f = a.FindForm();
				if (f != null)
				{
					// place pointer window below current
					// flags: SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE | SWP_SHOWWINDOW
					Win32.SetWindowPos(f.Handle, Handle,									// window order is dragger->window->formUnderMouse
									   f.Left, f.Top, f.Width, f.Height, 0x53u);
				}
				return a as C1DockingTab;
			}
			a = GetControlAtPoint(form, p);
			if (a != null)
			{
				return a as C1DockingTab;
			}
			{
				return null;
			}
		}

		/// <summary>
		/// Walks down by bounds and returns only a locked tab that floats or docks and is not the
		/// source tab. It descends into the first visible child containing the point and returns
		/// that branch's result, so siblings after it are not searched; MdiClient is not entered.
		/// </summary>
		private Control GetControlAtPoint(Control parent, Point p)
		{
			Point cp = parent.PointToClient(p);
			foreach (Control c in parent.Controls)
			{
				if (!c.Visible)
				{
					continue;
				}
				if (c.Bounds.Contains(cp))
				{
					if (c is C1DockingTab)
					{
						C1DockingTab dt = (C1DockingTab)c;
						if (dt != _sourceTab)
						{
							if (dt.Floating || dt.Docking)
							{
								if (dt.Locked)
									return c;
							}
						}
					}

					if (!(c is MdiClient) && c.Controls.Count > 0)
						return GetControlAtPoint(c, p);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first visible CalviNixDock containing the point, following the same
		/// single-branch descent and skipping MdiClient contents.
		/// </summary>
		private Control GetDockAtPoint(Control parent, Point p)
		{
			Point cp = parent.PointToClient(p);
			foreach (Control c in parent.Controls)
			{
				if (!c.Visible)
					continue;
				if (c.Bounds.Contains(cp))
				{
					if (c is CalviNixDock)
						return c;
					if (!(c is MdiClient) && c.Controls.Count > 0)
						return GetDockAtPoint(c, p);
				}
			}
			return null;
		}

		/// <summary>
		/// Squared distance, used only for comparisons; for example (0,0) to (3,4) gives 25.
		/// </summary>
		private int Distance(Point p1, Point p2)
		{
			return (int)(Math.Pow((p1.X - p2.X), 2) + Math.Pow((p1.Y - p2.Y), 2));
		}

		#region Events
		private void _sourceTab_TextChanged(object sender, System.EventArgs e)
		{
			Text = _sourceTab.Text;
		}
		#endregion

		/// <summary>
		/// A Region created without arguments is infinite, so the whole window becomes visible
		/// again.
		/// </summary>
		private void ResetRegion()
		{
			// avoid flicker and postpone transparency till we leave the dock-tabs
			Region = new Region();
		}

		/// <summary>
		/// Returns the tab to where the drag began: pages merge back into the start tab when it
		/// still sits in a dock or another floating window; otherwise the tab goes back into the
		/// source dock at the start point. Disposes this window afterwards.
		/// </summary>
		private void Restore()
		{
			_overDock = _sourceDock;
			if (_startTab != null && _startTab.Parent != this && (
				_startTab.Parent is CalviNixDock || _startTab.Parent is DockingTabDragger))
			{
				_overTab = _startTab;
				_overDock = null;
			}
			else
			{
				_overTab = null;
			}

			if (_overDock != null)
			{
				if (_overDock != _sourceTab.Parent)  //not same parent
				{
					_overDock.SuspendLayout();
					_sourceTab.SuspendLayout();
					_sourceTab.Dock = DockStyle.None;
					Rectangle r = new Rectangle(_startPoint, ClientSize);
					if (r.Left < 0)
						r.X = 0;
					if (r.Top < 0)
						r.Y = 0;

					Control parent = _sourceTab.Parent;

					_overDock.Controls.Add(_sourceTab);
					// For example, in a horizontal dock a start offset of 30 exceeds 24, so the
					// tab is added to Band1Controls.
					if (_overDock.Horizontal && r.Top > HiddenTabsHeight || !_overDock.Horizontal && r.Left > HiddenTabsHeight)
						((ILayoutable)_overDock).Band1Controls.Add(_sourceTab);

					_sourceTab.Bounds = r;

					_sourceTab.TabPages.CaptionVisible(_sourceTab.ShowCaption);
					_sourceTab.TabPages.CloseButton(_sourceTab.CanCloseTabs && _sourceTab.CloseBox == CloseBoxPositionEnum.Default);
					if (_sourceTab.CanAutoHide)
					{
						_sourceTab.TabPages.Pin(C1DockingTabPage.PinEnum.On);
					}

					_sourceTab.ResumeLayout();
					_overDock.UpdateLayout(_sourceTab, _sourceTab.Location);
					_overDock.ResumeLayout();

					DisposeParent(parent);
				}
				//close yourself
				Hide();
				// The tab now belongs to the dock, so it can still take focus after this window is
				// disposed.
				this.Dispose();
				_sourceTab.Focus();
				_sourceTab.Invalidate();
				return;
			}
			if (_overTab != null)
			{
				Control form = _sourceTab.Parent;
				CalviNixDock masterdock = _sourceTab.MasterDock;

				_sourceTab.Parent.SuspendLayout();
				_overTab.Parent.SuspendLayout();
				_overTab.SuspendSelectedIndexChanged();
				_sourceTab.SuspendSelectedIndexChanged();
				if (!_overTab.Visible && _overTab.Parent is CalviNixDock)
				{
					_overDock = _overTab.Parent as CalviNixDock;
					_overTab.Visible = true;

					_overDock.UpdateLayout(_overTab, new Point(0, 0));
				}

				// for right (using) page image
				if (_overTab.ImageList == null)
					_overTab.ImageList = _sourceTab.ImageList;

				int idx = -1;
				int insertPageIdx = _overTab.TabPages.Count;
				C1DockingTabPage spage = _sourceTab.SelectedTab;
				_sourceTab.BeginUpdate();
				/* Save labels state */
				Dictionary<Control, Point> labels = _sourceTab.SaveLabels();
				for (int i = _sourceTab.TabPages.Count - 1; i >= 0; i--)
				{
					C1DockingTabPage page = _sourceTab.TabPages[i];
					if (_overTab.ImageList != _sourceTab.ImageList && page.ImageIndex >= 0)
					{
						// cannot copy pages with diff imaglist => convert image into new own one
						// but first reference say about forbidden image index by {set ImageIndex}
						Image img = _sourceTab.ImageList.Images[page.ImageIndex];
						page.ImageIndex = -1;
						page.Image = img;
					}
					_sourceTab.TabPages.RemoveAt(i);
					_overTab.TabPages.Insert(insertPageIdx, page);
					if (idx == -1)
						idx = _overTab.TabPages.Count - 1;
				}
				/* Restore labels state */
				_sourceTab.RestoreLabels(labels);
				_sourceTab.EndUpdate();
				_sourceTab.Parent.ResumeLayout();
				if (masterdock != null && !_sourceTab.Dummy)
				{
					// restore of old place of tab
					masterdock.SuspendLayout();
					masterdock.Controls.Add(_sourceTab);
					_sourceTab.Visible = false;
					masterdock.ResumeLayout();
				}
				else
				{
					_sourceTab.Dispose();
				}

				DisposeParent(form);

				_overTab.TabPages.CaptionVisible(_overTab.ShowCaption);
				_overTab.EndUpdate();

				_overTab.Parent.ResumeLayout();
				if (_overTab.Docking && _overTab.Parent.Controls.Count == 1)
					_overTab.Size = _overTab.Parent.ClientSize;

				_overTab.ResumeSelectedIndexChanged();
				_sourceTab.ResumeSelectedIndexChanged();
				if (spage != null)
					_overTab.SelectedTab = spage;
				_overTab.Focus();

				_overTab.ScrollToSelectedTab();
				this.Dispose();
			}
		}

		/// <summary>
		/// Chooses a Classic drop target and draws its outline, returning false when nothing fits
		/// or the manager refuses. A tab under the pointer that allows moving becomes a merge
		/// target when the pointer is over a caption or the tab strip, when it floats, or when it
		/// has no visible pages; otherwise its half under the pointer is used.
		/// </summary>
		private bool CanDropOnNewPlace(Point p)
		{
			if ((Control.ModifierKeys & _sourceTab.DockPreventModifierKey) != 0)
				return false;
			C1DockingTab tabCtrl = GetDockingTabAtPoint(p);
			if (tabCtrl != null && tabCtrl.CanMoveTabs)
			{
				int w = tabCtrl.Width;
				int h = tabCtrl.Height;
				Point screenPt = tabCtrl.Parent.PointToScreen(tabCtrl.Location);

				Point tabPt = tabCtrl.PointToClient(p);
				C1DockingTabPage page = tabCtrl.SelectedTab;
				bool noTabsAtAll = true;
				foreach (C1DockingTabPage pg in tabCtrl.TabPages)
				{
					if (pg.TabVisible)
					{
						noTabsAtAll = false;
						break;
					}
				}
				bool dropOnTabsArea = ((page != null && page.CaptionRect.Contains(page.PointToClient(p))) || tabCtrl.TabsArea.Contains(tabPt)
									  || tabCtrl.Floating);
				if (dropOnTabsArea || noTabsAtAll)
				{
					_overDock = null;
					_overTab = tabCtrl;
					if (!DockingManagers.For(tabCtrl).CanDrop(null, _overTab, new Rectangle(screenPt.X, screenPt.Y, w, h),
															 DockStyle.Fill, _sourceTab, _sourceTab.SelectedTab))
						return false;
					DrawOutline(screenPt.X, screenPt.Y, w, h, true);
					return true;
				}
				else
				{
					return DrawHalfFrame(tabCtrl, p);
				}
			}

			// Without a source dock, a dock from the active form is looked up before giving up.
			if (_sourceDock == null)
				DefineMaster(null);
			if (_sourceDock == null)
				return false;

			CalviNixDock tmpDock = _sourceDock.FindOrCreateDock(p, _sourceTab) as CalviNixDock;
			if (tmpDock != null)
			{
				// A dock other than the tab's parent is always accepted; the tab's own dock only
				// while the pointer is not moving away from the start.
				if ((!ReferenceEquals(tmpDock, _sourceTab.Parent) || !this._movedFromStartPoint))
				{
					_overDock = tmpDock;
					_overTab = null;
					C1DockingTab lockedTab = null;
					if (tmpDock.Controls.Count > 0)
					{
						foreach (Control c in tmpDock.Controls)
						{
							// A visible locked tab in the dock takes a half-frame drop; a hidden
							// locked one becomes the merge target instead.
							if (c is C1DockingTab && ((C1DockingTab)c).Locked)
							{
								if (c.Visible)
								{
									return DrawHalfFrame((C1DockingTab)c, p);
								}
								else
								{
									lockedTab = c as C1DockingTab;
								}
							}
						}
					}

					// Empty or thin docks get the smaller source tab side as depth; for example a
					// 300x200 source gives an empty horizontal dock a height of 200.
					int minSize = Math.Min(_sourceTab.Width, _sourceTab.Height);
					int w = tmpDock.Width;
					int h = tmpDock.Height;
					if (h == 0 || (_overDock.Horizontal && _overDock.Height < minSize))
						h = minSize;
					if (w == 0 || (!_overDock.Horizontal && _overDock.Width < minSize))
						w = minSize;
					Point screenPt = _overDock.Parent.PointToScreen(_overDock.Location);
					// Bottom and right docks grow inward, so the outline starts one depth before
					// the dock's location; for example a bottom dock at y 600 with depth 200
					// starts at 400.
					if (_overDock.Dock == DockStyle.Bottom)
						screenPt.Y -= h;
					else if (_overDock.Dock == DockStyle.Right)
						screenPt.X -= w;
					if (lockedTab != null)
					{
						_overDock = null;
						_overTab = lockedTab;
					}
					if (!DockingManagers.For(tmpDock).CanDrop(tmpDock, _overTab, new Rectangle(screenPt.X, screenPt.Y, w, h),
															 tmpDock.Dock, _sourceTab, _sourceTab.SelectedTab))
						return false;
					DrawOutline(screenPt.X, screenPt.Y, w, h, false);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Tabs docked top or bottom split left and right, others top and bottom; for example a
		/// width of 300 with the pointer at x 200 gives a half of 150, and since 200 exceeds 150
		/// the right half is chosen.
		/// </summary>
		private bool DrawHalfFrame(C1DockingTab tc, Point p)
		{
			int w = tc.Width;
			int h = tc.Height;
			Point screenPt = tc.Parent.PointToScreen(tc.Location);

			Point tabPt = tc.PointToClient(p);

			DockStyle ds;
			if (tc.Docking && (tc.Parent.Dock == DockStyle.Top || tc.Parent.Dock == DockStyle.Bottom))
			{
				ds = DockStyle.Left;
				w /= 2;
				if (tabPt.X > w)
				{
					screenPt.X += w;
					ds = DockStyle.Right;
				}
			}
			else
			{
				ds = DockStyle.Top;
				h /= 2;
				if (tabPt.Y > h)
				{
					ds = DockStyle.Bottom;
					screenPt.Y += h;
				}
			}
			_overDock = tc.Parent as CalviNixDock;
			_overTab = tc;
			if (!DockingManagers.For(tc).CanDrop(_overDock, _overTab, new Rectangle(screenPt.X, screenPt.Y, w, h),
												    ds, _sourceTab, _sourceTab.SelectedTab))
				return false;
			DrawOutline(screenPt.X, screenPt.Y, w, h, false);
			return true;
		}
		#endregion

		#region Implementation of timers
		/// <summary>
		/// Replays the last move when modifier keys change, so the outline reacts to the
		/// dock-prevent key without a mouse move.
		/// </summary>
		private void _timerKeysEventHandler(object sender, EventArgs e)
		{
			if (_lastModifierKeys != ModifierKeys && _lastMouseEventArgs != null)
				OnMouseMove(_lastMouseEventArgs);
		}

		/// <summary>
		/// With FloatHide Default or Never the window stays visible. Otherwise it is visible when
		/// the master or this window has focus and the master is not minimized, when the focused
		/// owned form is a dragger, when the active dragger shares the root creator, or when a
		/// non-MDI parent form has focus. In every mode it is hidden without a visible tab.
		/// </summary>
		private void _timerEventHandler(object sender, EventArgs e)
		{
			Form form = this.MasterForm;
			if (form == null)
				return;
			bool visible;
			FloatHide floatHide = FloatHide.Default;
			if (_sourceDock != null)
			{
				floatHide = _sourceDock.FloatHide;
			}
			if (floatHide == FloatHide.Never || floatHide == FloatHide.Default)
			{
				visible = true;
			}
			else
			{
				visible = ((MasterControl.ContainsFocus || ContainsFocus) &&
					   (form == null || form.WindowState != FormWindowState.Minimized));

				if (!visible && form != null && form.OwnedForms.Length > 0)
				{
					for (int i = 0; i < form.OwnedForms.Length; i++)
					{
						if (form.OwnedForms[i].ContainsFocus)
						{
							visible = form.OwnedForms[i] is DockingTabDragger;
							break;
						}
					}
				}

				if (!visible)
				{
					DockingTabDragger current = Form.ActiveForm as DockingTabDragger;
					if (current != null && current.ContainsFocus && current._sourceTab.RootCreator == _sourceTab.RootCreator)
						visible = true;
				}

				if (!visible && form != null && form.Parent != null && !(form.Parent is MdiClient))
				{
					Form parentForm = form.Parent.FindForm();
					if (parentForm != null)
						visible = parentForm.ContainsFocus;
				}
			}
			visible = visible && HasVisibleDockingTab;
			if (Visible)
			{
				if (!visible) Hide();
			}
			else
			{
				if (visible) this.Show();
			}
		}
		#endregion

		/// <summary>
		/// The timestamp lets GetDockingTabAtPoint rank overlapping floating windows.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			_activated = DateTime.Now;
		}
		#region Outlining
		private void DrawOutline(Rectangle r, bool tab)
		{
			DrawOutline(r.X, r.Y, r.Width, r.Height, tab);
		}

		/// <summary>
		/// Modes other than the two handled draw nothing.
		/// </summary>
		private void DrawOutline(int x, int y, int w, int h, bool tab)
		{
			switch (s_outlineMode)
			{
				case OutlineModeEnum.Transparent:
					DrawOutlineTransparent(x, y, w, h, tab);
					break;
				case OutlineModeEnum.Reversible:
					DrawOutlineReversible(x, y, w, h, tab);
					break;
			}
		}

		private void DrawOutlineBegin()
		{
			switch (s_outlineMode)
			{
				case OutlineModeEnum.Transparent:
					DrawOutlineBeginTransparent();
					break;
				case OutlineModeEnum.Reversible:
					DrawOutlineBeginReversible();
					break;
			}
		}

		private void DrawOutlineEnd()
		{
			switch (s_outlineMode)
			{
				case OutlineModeEnum.Transparent:
					DrawOutlineEndTransparent();
					break;
				case OutlineModeEnum.Reversible:
					DrawOutlineEndReversible();
					break;
			}
		}

		/// <summary>
		/// A styled drag shows the whole window as translucent blue at 25 percent opacity; this
		/// reads _sourceDock, so a source dock is required here.
		/// </summary>
		private void DrawOutlineBeginTransparent()
		{
			TransparencyKey = DockingTabRenderer.s_frameTransparencyKey;
			AllowTransparency = true;

			if (_sourceDock.DockingStyle != DockingStyle.Classic)
			{
				BackgroundImage = null;
				_savColor = BackColor;
				BackColor = Color.Blue;
				Opacity = 0.25;
			}
			Show();
		}

		private void DrawOutlineEndTransparent()
		{
			TransparencyKey = Color.Empty;
			if (_savColor != Color.Empty)
				BackColor = _savColor;
			AllowTransparency = false;
		}

		/// <summary>
		/// Moves the window onto the outline bounds and shapes it with a region; non-Classic styles
		/// fill the shape.
		/// </summary>
		private void DrawOutlineTransparent(int x, int y, int w, int h, bool tab)
		{
			Bounds = new Rectangle(x, y, w, h);

			bool fill = (_sourceDock != null && _sourceDock.DockingStyle != DockingStyle.Classic);
			SetRegion(w, h, tab, fill);
		}

		private Point[] _lastReversibleRubber;

		/// <summary>
		/// Clearing the frame ensures the first reversible draw erases nothing.
		/// </summary>
		private void DrawOutlineBeginReversible()
		{
			_lastReversibleRubber = null;
		}

		/// <summary>
		/// Drawing the same XOR frame again erases it.
		/// </summary>
		private void DrawOutlineEndReversible()
		{
			if (_lastReversibleRubber != null)
			{
				_drawOutlineReversibleFrame();
			}
			_lastReversibleRubber = null;
		}

		/// <summary>
		/// The old frame is erased before CalcOutline runs because the new outline is written into
		/// the same buffer the old frame points to.
		/// </summary>
		private void DrawOutlineReversible(int x, int y, int w, int h, bool tab)
		{
			Bounds = new Rectangle(x, y, w, h);

			if (_lastReversibleRubber != null)
			{
				_drawOutlineReversibleFrame();
			}

			_lastReversibleRubber = CalcOutline(x, y, w, h, tab);

			_drawOutlineReversibleFrame();
		}

		/// <summary>
		/// Draws s_outlineWidth XOR lines side by side, centered on the segment; for example a
		/// width of 3 at y 100 draws at 99, 100 and 101. Any segment that is not horizontal is
		/// treated as vertical at p1.X.
		/// </summary>
		private void DrawReversibleLine(Point p1, Point p2)
		{
			Color ccc = Color.FromArgb(232, 232, 232);
			if (p1.Y == p2.Y)
			{
				p1.Y = p2.Y = p1.Y - s_outlineWidth / 2;
				for (int i = 0; i < s_outlineWidth; i++)
				{
					ControlPaint.DrawReversibleLine(p1, p2, ccc);
					p1.Offset(0, 1);
					p2.Offset(0, 1);
				}
			}
			else
			{
				p1.X = p2.X = p1.X - s_outlineWidth / 2;
				for (int i = 0; i < s_outlineWidth; i++)
				{
					ControlPaint.DrawReversibleLine(p1, p2, ccc);
					p1.Offset(1, 0);
					p2.Offset(1, 0);
				}
			}
		}

		/// <summary>
		/// The last point is joined back to the first to close the frame.
		/// </summary>
		private void _drawOutlineReversibleFrame()
		{
			for (int i = 0; i < _lastReversibleRubber.Length - 1; i++)
			{
				DrawReversibleLine(_lastReversibleRubber[i], _lastReversibleRubber[i + 1]);
			}
			DrawReversibleLine(_lastReversibleRubber[_lastReversibleRubber.Length - 1],
								_lastReversibleRubber[0]);
		}

		/// <summary>
		/// Builds a rectangle of thickness twice the half width around an axis-aligned segment;
		/// with a width of 4, (10,5) to (50,5) gives x 8, y 3, width 44, height 4, while a width of
		/// 3 yields a thickness of 2.
		/// </summary>
		private static Rectangle GetLineRect(Point p1, Point p2)
		{
			int halfLineWidth = s_outlineWidth / 2;

			Rectangle r = Rectangle.Empty;
			if (p1.Y == p2.Y)
			{
				r.X = Math.Min(p1.X, p2.X) - halfLineWidth;
				r.Y = p1.Y - halfLineWidth;
				r.Width = Math.Abs(p2.X - p1.X) + halfLineWidth * 2;
				r.Height = halfLineWidth * 2;
			}
			else
			{
				r.X = p1.X - halfLineWidth;
				r.Y = Math.Min(p1.Y, p2.Y) - halfLineWidth;
				r.Width = halfLineWidth * 2;
				r.Height = Math.Abs(p2.Y - p1.Y) + halfLineWidth * 2;
			}

			return r;
		}

		/// <summary>
		/// A plain outline has 4 corners; the tab-shaped one adds a notch 50 pixels long, 20 deep
		/// and 10 from the corner on the side where _overTab places its tabs, so _overTab must be
		/// set. An unmatched alignment leaves the buffer as it was.
		/// </summary>
		private Point[] CalcOutline(int x, int y, int w, int h, bool showTab)
		{
			Point[] pp;
			if (showTab)
			{
				pp = _8pp;
				int shx = 20;
				int len = 50;
				int space = 10;
				switch (_overTab.Alignment)
				{
					case TabAlignment.Top:
						pp[0] = new Point(x, y + shx);
						pp[1] = new Point(x + space, y + shx);
						pp[2] = new Point(x + space, y);
						pp[3] = new Point(x + space + len, y);
						pp[4] = new Point(x + space + len, y + shx);
						pp[5] = new Point(x + w, y + shx);
						pp[6] = new Point(x + w, y + h);
						pp[7] = new Point(x, y + h);
						break;
					case TabAlignment.Left:
						pp[0] = new Point(x + shx, y);
						pp[1] = new Point(x + w, y); pp[2] = new Point(x + w, y + h);
						pp[3] = new Point(x + shx, y + h);
						pp[4] = new Point(x + shx, y + space + len);
						pp[5] = new Point(x, y + space + len);
						pp[6] = new Point(x, y + space); pp[7] = new Point(x + shx, y + space);
						break;
					case TabAlignment.Bottom:
						pp[0] = new Point(x, y);
						pp[1] = new Point(x + w, y);
						pp[2] = new Point(x + w, y + h - shx);
						pp[3] = new Point(x + space + len, y + h - shx);
						pp[4] = new Point(x + space + len, y + h);
						pp[5] = new Point(x + space, y + h);
						pp[6] = new Point(x + space, y + h - shx);
						pp[7] = new Point(x, y + h - shx);
						break;
					case TabAlignment.Right:
						pp[0] = new Point(x, y);
						pp[1] = new Point(x + w - shx, y);
						pp[2] = new Point(x + w - shx, y + space);
						pp[3] = new Point(x + w, y + space);
						pp[4] = new Point(x + w, y + space + len);
						pp[5] = new Point(x + w - shx, y + space + len);
						pp[6] = new Point(x + w - shx, y + h);
						pp[7] = new Point(x, y + h);
						break;
					default:
						break;
				}
			}
			else
			{
				pp = _4pp;
				pp[0] = new Point(x, y);
				pp[1] = new Point(x + w, y);
				pp[2] = new Point(x + w, y + h);
				pp[3] = new Point(x, y + h);
			}
			return pp;
		}
		#endregion
		#region Implementation of IScalableControl
		float IScalableControl.ScaleFactor { get; set; }

		/// <summary>
		/// The scale factor is recorded before the base class scales the form.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			DpiService.SetScaleFactor(this, factor);
			base.ScaleControl(factor, specified);
		}
		#endregion
	}
}
