using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using C1.Win.Command.Design;
using C1.Win.Command.Layout;

using C1.Win.Command.Localization;
namespace C1.Win.Command
{
	#region CalviNixDock
#if !GRAPECITY
	/// <summary>
	/// A docking area where <see cref="C1.Win.Command.C1ToolBar"/> and <see cref="C1.Win.Command.C1DockingTab"/> controls can be placed.
	/// </summary>
	[ToolboxBitmap(typeof(CalviNixDock), "CalviNixDock.png")]
	[ToolboxItem(true)]
	[DesignTimeVisible(true)]
	[DesignerCategory("Form")]
	[Designer("C1.Win.Design.C1ParentControlDesigner")]
	[C1Description("CalviNixDock", "Provides docking and floating capabilities to C1ToolBar and C1DockingTab controls.")]
	public partial class CalviNixDock : Panel, ISupportInitialize, ILayoutable, IScalableControl
	{
		#region fields
		private bool _initializing;
		private readonly CalviNixDock _rootDock;
		private List<CalviNixDock> _autoDocks;
		private readonly PredefinedDock _predefinedDock;
		private int _id;
		private static readonly object s_dockFloating = new PredefinedDock(IdFloating, DockStyle.None);
		private static readonly object s_dockFormTopBar = new PredefinedDock(IdTopBar, DockStyle.Top);
		private static readonly object s_dockFormRightBar = new PredefinedDock(IdRightBar, DockStyle.Right);
		private static readonly object s_dockFormBottomBar = new PredefinedDock(IdBottomBar, DockStyle.Bottom);
		private static readonly object s_dockFormLeftBar = new PredefinedDock(IdLeftBar, DockStyle.Left);
		internal static PredefinedDock DockFormTopTab = new PredefinedDock(IdTopTab, DockStyle.Top);
		internal static PredefinedDock DockFormRightTab = new PredefinedDock(IdRightTab, DockStyle.Right);
		internal static PredefinedDock DockFormBottomTab = new PredefinedDock(IdBottomTab, DockStyle.Bottom);
		internal static PredefinedDock DockFormLeftTab = new PredefinedDock(IdLeftTab, DockStyle.Left);
		private static readonly object[] s_predefinedDocks = new object[] {
																	s_dockFloating,
																	s_dockFormTopBar, s_dockFormRightBar, s_dockFormBottomBar, s_dockFormLeftBar, 
																	DockFormTopTab, DockFormRightTab, DockFormBottomTab, DockFormLeftTab 
																  };
		internal static FloatingForms FloatingForms = new FloatingForms();
		private Control _lastChild;
		private object _lastDock;
		private ContainerEnum _containerStyle;
		private bool _resizing;
		private FloatHide _floatHide;
		private Control _movedControl;
		private Point _movedControlLocation;
		#endregion

		#region ctor
		private void InitInternal()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			Dock = DockStyle.Top;
			_autoDocks = new List<CalviNixDock>(4);
		}
		#endregion

		#region Disposing
		protected override void Dispose(bool disposing)
		{
			if (_ratioHash != null)
				_ratioHash.Clear();
			if (_band1Controls != null)
				_band1Controls.Clear();
			FloatingForms.RemoveDocker(this);
			DockingTabDragger.ClearMasterDock(this);
			base.Dispose(disposing);
			if (disposing)
				_ratioHash = null;
		}
		#endregion

		#region ISupportInitialize Members
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
		}
		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			UpdateLayout();
		}
		#endregion

		#region ... redock and dragging
		/// <summary>
		/// Forces the specified child control to dock or float, as indicated by the <b>Dock</b> and
		/// <b>ScreenPoint</b> values.
		/// </summary>
		/// <remarks>You should also actively call this method whenever <b>Visible</b> property gets <b>False</b>
		/// to change the layout. </remarks>
		public void DockOrFloatChild(Control child, Point screenPt)
		{
			RedockChild(child, screenPt);
		}

		internal bool AllowsDockingTabs
		{
			get { return _containerStyle != ContainerEnum.ToolbarsOnly; }
		}

		internal void StartDragToolbar(Control c)
		{
		}

		internal void EndDragToolbar(Control c)
		{
			PerformLayout();
		}

		#endregion

		#region helpers

		static bool CanDock(Control f, object docker, Point pt)
		{
			if (f == null)
				return false;

			Rectangle r = f.RectangleToScreen(f.ClientRectangle);

			// dock to docker
			if (docker is CalviNixDock)
			{
				CalviNixDock dock = docker as CalviNixDock;
				if (dock.Parent == null)
					return false;

				// hide (system can't create autodock)
				if (!dock._canAutoDock(dock._predefinedDock))
					return false;

				r = dock.Parent.RectangleToScreen(dock.Bounds);
				if (r.Width == 0)
					r.Inflate(16, 8);
				else if (r.Height == 0)
					r.Inflate(8, 16);
				else
					r.Inflate(8, 8);
				return r.Contains(pt);
			}

			// dock to top bar
			if (docker == s_dockFormTopBar || docker == DockFormTopTab)
			{
				// is there any dockable control?
				r = new Rectangle(r.Location, new Size(r.Width, 1));
				if (f.Controls[f.Controls.Count - 1] is C1.Win.Command.C1MainMenu)
					r.Offset(0, f.Controls[f.Controls.Count - 1].Height);
				r.Inflate(0, 4);
				return r.Contains(pt);
			}

			// dock to right bar
			if (docker == s_dockFormRightBar || docker == DockFormRightTab)
			{
				// is there dockable control?
				r = new Rectangle(r.Right, r.Top, 1, r.Height);
				r.Inflate(4, 0);
				return r.Contains(pt);
			}

			// dock to bottom bar
			if (docker == s_dockFormBottomBar || docker == DockFormBottomTab)
			{
				// is there dockable control?
				r = new Rectangle(r.Left, r.Bottom, r.Width, 1);
				r.Inflate(0, 4);
				return r.Contains(pt);
			}

			// dock to left bar
			if (docker == s_dockFormLeftBar || docker == DockFormLeftTab)
			{
				// is there any dockable control?
				r = new Rectangle(r.Location, new Size(1, r.Height));
				r.Inflate(4, 0);
				return r.Contains(pt);
			}

			return false;
		}

		internal static void InvalidateAllCommandDocks(Control c)
		{
			C1Stack c1s = FindAllChildren(c, typeof(CalviNixDock));
			if (c1s.Count > 0)
				foreach (CalviNixDock cd in c1s)
					cd.Invalidate();
		}

		internal static C1Stack FindAllChildren(Control c, Type type, Type stopType = null)
		{
			C1Stack result = new C1Stack();
			if (c != null)
				_findAllChildren(result, c, type, stopType);
			return result;
		}

		private static void _findAllChildren(C1Stack stack, Control c, Type type, Type stopType)
		{
			foreach (Control child in c.Controls)
			{
				// match?
				if (type.IsAssignableFrom(child.GetType()))
					stack.Push(child);

				if (child is MdiClient)
					continue;

				// recurse?
				if (stopType == null || !child.GetType().IsAssignableFrom(stopType))
					_findAllChildren(stack, child, type, stopType);
			}
		}

		internal static C1Stack GetAllFloatingControls(Form masterForm)
		{
			return FloatingForms.GetAllFloatingControls(masterForm);
		}
		#endregion

		#region overrides
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (!IsDockingTabDock)
			{
				if (this.BackColor == DefaultBackColor)
				{
					if (pe.ClipRectangle.IntersectsWith(ClientRectangle))
					{
						CommandBarRenderer renderer = CommandBarRenderer.GetRendererFor(this);
						if (renderer != null)
						{
							renderer.FillDockRegion(this, pe.ClipRectangle, pe.Graphics);
							renderer.RemoveControlBar();
						}
					}
				}
			}
			base.OnPaint(pe);
		}

		protected override void InitLayout()
		{
			UpdateLayout();
			base.InitLayout();
		}

		protected override void OnDockChanged(EventArgs e)
		{
			SuspendLayout();
			if (Parent != null && Dock != DockStyle.Fill && Dock != DockStyle.None)
			{
				// ok, force the same layout as vs2005
				if (Dock == DockStyle.Left || Dock == DockStyle.Right)
					Width = (int)(Parent.Width * HorizontalDockChangeRatio);
				else
					Height = (int)(Parent.Height * VerticalDockChangeRatio);
			}

			// remove stored toolbar sizes because docking changed
			foreach (Control c in Controls)
			{
				if (c is C1ToolBar)
					((C1ToolBar)c).CommandLinks.SetMeasureFlag(false);
			}

			base.OnDockChanged(e);
			ResumeLayout(true);
		}

		private void _syncAutoDocksProp(string propName)
		{
			if (_autoDocks == null)
				return;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(CalviNixDock))[propName];
			object val = pd.GetValue(this);
			foreach (CalviNixDock cd in _autoDocks)
				pd.SetValue(cd, val);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			_syncAutoDocksProp("BackColor");
		}
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			_syncAutoDocksProp("BackgroundImage");
		}
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			_syncAutoDocksProp("Font");
			UpdateLayout();
		}
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			_syncAutoDocksProp("ForeColor");
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			_ratioHash.Clear();
			// Make sure a dock either contains toolbars only or docking tabs only
			if (e.Control is C1DockingTab && _containerStyle == ContainerEnum.ToolbarsOnly)
				throw new ArgumentException(Strings.BothToolbarAndDockingTab);
			if (e.Control is C1ToolBar && _containerStyle == ContainerEnum.DockingTabsOnly)
				throw new ArgumentException(Strings.BothToolbarAndDockingTab);
			// set container style
			if (e.Control is C1DockingTab)
				_containerStyle = ContainerEnum.DockingTabsOnly;
			else if (e.Control is C1ToolBar)
				_containerStyle = ContainerEnum.ToolbarsOnly;

			if (_initializing)
				UpdateLayout();
			else
				UpdateLayout(e.Control, e.Control.Location);
			base.OnControlAdded(e);
			if (!_initializing)
				Invalidate();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			_ratioHash.Clear();
			// reset container style
			if (Controls.Count == 0)
				_containerStyle = ContainerEnum.Any;

			base.OnControlRemoved(e);
			_band1Controls.Remove(e.Control);
		}

		protected override void OnStyleChanged(EventArgs e)
		{
			_syncAutoDocksProp("BorderStyle");
			base.OnStyleChanged(e);
		}
		protected override void OnEnabledChanged(EventArgs e)
		{
			UpdateLayout();
			base.OnEnabledChanged(e);
		}
		protected override void OnResize(EventArgs e)
		{
			KeepRatio = true;
			_resizing = true;
			try
			{
				base.OnResize(e);
			}
			finally
			{
				_resizing = false;
				KeepRatio = false;
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			_ratioHash.Clear();
			base.OnParentChanged(e);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			DpiService.SetScaleFactor(this, factor);
			if (!IsDockingTabDock)
				return;
			base.ScaleControl(factor, specified);
		}

		protected override bool ScaleChildren
		{
			get { return IsDockingTabDock && base.ScaleChildren; }
		}

		#endregion overrides

		#region ILayoutable
		internal bool KeepRatio { get; set; }

		internal Dictionary<Control, float> RatioHash
		{
			get { return _ratioHash; }
		}

		List<Control> ILayoutable.Band1Controls
		{
			get { return _band1Controls; }
		}

		bool ILayoutable.MovingToProperDock { get; set; }

		internal bool IsToolBarDock
		{
			get { return Controls.Count > 0 && Controls[0] is C1ToolBar; }
		}

		internal bool IsDockingTabDock
		{
			get
			{
				bool res = false;
				foreach (Control c in Controls)
					if (c is C1DockingTab)
						res = true;
				return res;
			}
		}
		internal C1Stack GetAllFloatingControls()
		{
			return FloatingForms.GetAllFloatingControls(this);
		}

		internal void UpdateLayout()
		{
			PerformLayout();
		}

		internal bool UpdateLayout(Control movedControl, Point newLocation)
		{
			_movedControl = movedControl;
			_movedControlLocation = newLocation;
			PerformLayout();
			return true;
		}

		internal List<DockingTabDragger> TabDraggers
		{
			get { return _tabDraggers; }
		}

		internal void RememberDockingTabBounds()
		{
			int visibleDts = 0;
			foreach (Control c in Controls)
				if (c is C1DockingTab && !((C1DockingTab)c).AutoHiding)
					visibleDts++;

			foreach (Control c in Controls)
				if (c is C1DockingTab)
				{
					C1DockingTab dt = (C1DockingTab)c;
					if (!dt.AutoHiding)
						if (dt.OldBounds.IsEmpty || visibleDts > 1)
							dt.OldBounds = dt.Bounds;
				}
		}

		private bool _canAutoDock(PredefinedDock predefinedDock)
		{
			// root dock
			if (predefinedDock == null)
				return true;

			// auto dock?
			if (predefinedDock == s_dockFormLeftBar || predefinedDock == DockFormLeftTab)
				return AutoDockLeft;
			if (predefinedDock == s_dockFormTopBar || predefinedDock == DockFormTopTab)
				return AutoDockTop;
			if (predefinedDock == s_dockFormRightBar || predefinedDock == DockFormRightTab)
				return AutoDockRight;
			if (predefinedDock == s_dockFormBottomBar || predefinedDock == DockFormBottomTab)
				return AutoDockBottom;

			return false;
		}

		private int VisibleControlsCount(Control control)
		{
			int cnt = 0;
			foreach (Control c in control.Controls)
				if (c.Visible)
					cnt++;
			return cnt;
		}

		internal CalviNixDock FindOrCreateDock(DockStyle dockStyle, bool empty = false)
		{
			// find existing docks
			foreach (Control c in Parent.Controls)
				if (c is CalviNixDock && ((CalviNixDock)c).Dock == dockStyle)
					if (!empty || this.VisibleControlsCount((CalviNixDock)c) == 0)
						if (((CalviNixDock)c)._containerStyle == ContainerEnum.DockingTabsOnly ||
							((CalviNixDock)c)._containerStyle == ContainerEnum.Any)
							return (CalviNixDock)c;

			// else create new dock
			switch (dockStyle)
			{
				case DockStyle.Left:
					return FindOrCreateAutoDock(DockFormLeftTab, true, empty);
				case DockStyle.Right:
					return FindOrCreateAutoDock(DockFormRightTab, true, empty);
				case DockStyle.Bottom:
					return FindOrCreateAutoDock(DockFormBottomTab, true, empty);
				case DockStyle.Top:
					return FindOrCreateAutoDock(DockFormTopTab, true, empty);
				default:
					break;
			}
			return null;
		}

		internal CalviNixDock FindOrCreateAutoDock(PredefinedDock predefinedDock)
		{
			return FindOrCreateAutoDock(predefinedDock, false);
		}

		internal CalviNixDock FindOrCreateAutoDock(PredefinedDock predefinedDock, bool vs2005, bool empty = false)
		{
			// find existing sub dock
			if (!_canAutoDock(predefinedDock))
				return null;

			Control parent = vs2005 ? Parent : MiscHelper.MasterParent(this);
			foreach (Control c in parent.Controls)
				if (c is CalviNixDock && ((CalviNixDock)c)._predefinedDock == predefinedDock)
					if (!empty || ((CalviNixDock)c).Controls.Count == 0)
					{
						((CalviNixDock)c).BringToFront();
						CorrectLayout(((CalviNixDock)c).Parent);
						return (CalviNixDock)c;
					}

			// else create a new dock
			CalviNixDock newDock = new CalviNixDock(AutoCreated ? _rootDock : this, predefinedDock);
			// assign context menu
			CalviNixHolder ch = CalviNixHolder.FindActiveHolder();
			if (ch != null)
			{
				var contextMenu = ch.GetC1ContextMenu(this);
				if (contextMenu != null)
					ch.SetC1ContextMenu(newDock, contextMenu);
			}

			parent.Controls.Add(newDock);
			newDock.BringToFront();
			CorrectLayout(parent);
			return newDock;
		}

		// situation when top panel should contain top and full docks
		private void CorrectLayout(Control parent)
		{
			bool found = false;
			foreach (Control dock in parent.Controls)
				if (dock is CalviNixDock && ((CalviNixDock)dock).Dock == DockStyle.Fill)
				{
					((CalviNixDock)dock).BringToFront();
					found = true;
				}

			if (!found)
				foreach (Control c in parent.Controls)
					if (c.Dock == DockStyle.Fill)
						c.BringToFront();
		}

		internal CalviNixDock FindOrCreateDock(int id)
		{
			// find ourself
			if (Id == id)
				return this;

			// try to find existing custom docks
			foreach (CalviNixDock cd in FindAllChildren(MiscHelper.MasterParent(this), typeof(CalviNixDock)))
				if (cd.Id == id)
					return cd;

			// else try to find suitable auto dock
			foreach (PredefinedDock dock in s_predefinedDocks)
				if (dock.Id == id)
					return FindOrCreateAutoDock(dock);

			// not found
			return null;
		}

		internal CalviNixDock FindOrCreateDock(int id, string name)
		{
			// find ourself
			if (Id == id && string.Equals(name, Name))
				return this;

			// try to find existing custom docks
			foreach (CalviNixDock cd in FindAllChildren(MiscHelper.MasterParent(this), typeof(CalviNixDock)))
				if (cd.Id == id && string.Equals(name, cd.Name))
					return cd;

			// else try to find suitable auto dock
			foreach (PredefinedDock dock in s_predefinedDocks)
				if (dock.Id == id)
					return FindOrCreateAutoDock(dock);

			// not found
			return null;
		}

		internal CalviNixDock FindDock(string name)
		{
			// find ourself
			if (string.Equals(name, Name))
				return this;

			// try to find existing custom docks
			foreach (CalviNixDock cd in FindAllChildren(MiscHelper.MasterParent(this), typeof(CalviNixDock)))
				if (string.Equals(name, cd.Name))
					return cd;

			// not found
			return null;
		}

		internal object FindOrCreateDock(Point pt, Control child)
		{
			// ok, now detect if mouse is inside dock or not
			object target = FindTargetDock(pt, child);
			// docking
			if (target is CalviNixDock)
				return target;

			if (target == s_dockFloating)
			{
				// floating
				if (!AllowFloat)
					return null;

				return target;
			}

			if (target is PredefinedDock)
				return FindOrCreateAutoDock(target as PredefinedDock);
			return null;
		}

		private object FindTargetDock(Point pt, Control child)
		{
			Control form = MiscHelper.MasterParent(this);
			if (form == null)
				return null;
			ContainerEnum childKind = child is C1DockingTab ? ContainerEnum.DockingTabsOnly :
				child is C1ToolBar ? ContainerEnum.ToolbarsOnly : ContainerEnum.Any;

			// check this first
			if (IsVisibleDock())
				if (ContainerStyle == childKind || ContainerStyle == ContainerEnum.Any)
					if (CanDock(form, this, pt))
						return this;

			C1Stack dockStack = FindAllChildren(form, typeof(CalviNixDock));
			// go from the last to the latest
			for (int i = dockStack.Count - 1; i >= 0; i--)
			{
				CalviNixDock cd = dockStack[i] as CalviNixDock;

				if (cd != null && cd.IsVisibleDock())
					if (cd.ContainerStyle == childKind || cd.ContainerStyle == ContainerEnum.Any)
						if (CanDock(form, cd, pt))
							return cd;

				// check tabDragger's arrangements
				var toolBar = child as C1ToolBar;
				if (cd != null && cd.TabDraggers.Count > 0 && toolBar != null)
				{
					foreach (DockingTabDragger dragger in cd.TabDraggers)
					{
						C1Stack dragStack = FindAllChildren(dragger, typeof(CalviNixDock));
						foreach (CalviNixDock dock in dragStack)
							if (dock.IsVisibleDock())
								if (dock.ContainerStyle == childKind || dock.ContainerStyle == ContainerEnum.Any)
									if (CanDock(dragger, dock, pt))
										return dock;
						dragStack.Clear();
					}
				}
			}
			dockStack.Clear();

			// check auto dock
			if (IsVisibleDock())
				foreach (object obj in s_predefinedDocks)
				{
					PredefinedDock dock = obj as PredefinedDock;

					// we may create new autodock that will hold the child
					if (dock != null && dock.Id <= IdTopTab && childKind == ContainerEnum.DockingTabsOnly)
					{
						if (CanDock(form, obj, pt))
							return obj;
					}
					else if (dock != null && dock.Id > IdTopTab && childKind != ContainerEnum.DockingTabsOnly)
					{
						if (CanDock(form, obj, pt))
							return obj;
					}
				}

			// float to a new window
			return s_dockFloating;
		}

		private bool IsVisibleDock()
		{
			if (Parent is C1DockingTabPage)
			{
				C1DockingTabPage c1cp = Parent as C1DockingTabPage;
				if (!c1cp.TabVisible || !c1cp.Visible || !c1cp.IsSelected)
					return false;
			}
			return Visible;
		}

		private const double VerticalDockChangeRatio = .33;
		private const double HorizontalDockChangeRatio = .25;
		private void RedockChild(Control child, Point screenPt)
		{
			// create new docker if needed
			object target = FindOrCreateDock(screenPt, child);

			// ensure we didn't jump from one dock to another because of Hysterezis
			if (child == _lastChild && target != _lastDock)
			{
				Rectangle r = new Rectangle(screenPt, _hyst);
				r.Offset(-_hyst.Width / 2, -_hyst.Height / 2);
				if (r.Contains(_lastScreenPt))
					return;
			}

			if (target is CalviNixDock && !((CalviNixDock)target).Enabled)
				return;

			_lastChild = child;
			_lastDock = target;
			_lastScreenPt = screenPt;

			// disable redraw
			if (Parent != null)
				Parent.SuspendLayout();

			// floating
			if (target == s_dockFloating && !(child.Parent is FloatingForm))
			{
				// save parent
				Control oldParent = child.Parent;

				if (child is C1DockingTab)
				{
					// create a new dragger
					DockingTabDragger dragger = new DockingTabDragger((C1DockingTab)child, screenPt, this, false, default(Size), null);

					// move dragger and capture
					dragger.Show();
					dragger.Activate();
					DockingManagers.For(this).OnFloatingWindowCreated(new FloatingWindowCreatedEventArgs(dragger));
				}
				else
				{
					// remove from old container
					oldParent.Controls.Remove(child);
					oldParent.Invalidate(); // remove drop-down arrow (painted outside control)

					// create and init a new window
					Form oldForm = FindForm();
					CalviNixDock masterDock = (_rootDock != null) ? _rootDock : this;
					if (oldForm is DockingTabDragger)
					{
						masterDock = ((DockingTabDragger)oldForm).MasterDock;
						oldForm = oldForm.Owner;
					}
					FloatingForm form = new FloatingForm(oldForm, screenPt, masterDock);
					form.SuspendLayout();
					form.Controls.Add(child);
					form.ResumeLayout(false);
					form.Show();
					if (oldForm != null)
					{
						if (oldForm.IsMdiChild && oldForm.MdiParent != null)
							oldForm.MdiParent.Activate();
						else
							oldForm.Activate();
					}
					FloatingForms.AddFloatingForm(masterDock, form);
				}
			}
			else if (target is CalviNixDock)
			{
				CalviNixDock c1cd = target as CalviNixDock;
				Rectangle r = c1cd.Parent.RectangleToScreen(c1cd.Bounds);
				if (c1cd.Horizontal)
				{
					if (screenPt.Y < r.Top)
						screenPt.Y = r.Top + 2;
					else if (screenPt.Y > r.Bottom)
						screenPt.Y = r.Bottom - 2;
				}
				else
				{
					if (screenPt.X < r.Left)
						screenPt.X = r.Left + 2;
					else if (screenPt.X > r.Right)
						screenPt.X = r.Right - 2;
				}

				// docking
				bool captureCreated = false;
				c1cd.SuspendLayout();
				if (child.Parent != c1cd)
				{
					// remove from old container
					if (child.Parent is FloatingForm)
					{
						// separate floating form
						FloatingForm ff = (child.Parent as FloatingForm);
						ff.StopMouseOp();
						FloatingForms.RemoveFloatingForm(ff);
						ff.Controls.Remove(child);
						ff.Close();
						ff.Dispose();
					}
					else if (child.Parent is DockingTabDragger)
					{
						Control parent = child.Parent;
						child.Dock = DockStyle.None;
						child.Size = new Size(c1cd.Width / 2, c1cd.Height / 2);
						parent.Controls.Remove(child);
						parent.Dispose();
					}
					else
					{
						base.Controls.Remove(child);
						if (child is C1DockingTab)
							// otherwise MoveChild in C1DockingTabLayoutEngine will not provide good result
							child.Size = new Size(c1cd.Width / 2, c1cd.Height / 2);
					}
					if (!(child is C1DockingTab))
						//focus item
						child.Capture = true;
					// add to new one
					c1cd.Controls.Add(child);
					captureCreated = true;
				}
				captureCreated |= c1cd.MoveChild(child, screenPt);
				c1cd.ResumeLayout(true);
				if (captureCreated)
					c1cd.Invalidate();
			}
			else if (!_screenPointInWorkingArea(screenPt))
			{
				// case of crash - move outside the working area
				FloatingForm form = child.Parent as FloatingForm;
				if (form != null)
				{
					C1Stack c1cs = FindAllChildren(form.MasterForm, typeof(CalviNixDock));
					if (c1cs.Count > 0)
					{
						// take first one - well, it's the safest possibility
						CalviNixDock commandDock = (CalviNixDock)c1cs.Top;
						// separate floating form
						form.StopMouseOp();
						FloatingForms.RemoveFloatingForm(form);
						form.Controls.Remove(child);
						form.Close();
						form.Dispose();
						// focus item
						child.Capture = true;
						// join to toolbar
						commandDock.Controls.Add(child);
					}
				}
			}

			// ok, enable redraw
			if (Parent != null)
				Parent.ResumeLayout();
		}

		bool _screenPointInWorkingArea(Point p)
		{
			foreach (Screen s in Screen.AllScreens)
				if (s.WorkingArea.Contains(p))
					return true;
			return false;
		}

		private bool MoveChild(Control child, Point screenPt)
		{
			Point pt = PointToClient(screenPt);
			pt.X = Math.Max(pt.X, 0);
			pt.Y = Math.Max(pt.Y, 0);
			return UpdateLayout(child, pt);
		}

		#endregion

		#region implementation detail
		private const int Sensitivity = 4;
		private const int IdFloating = -1;
		private const int IdTopBar = -2;
		private const int IdBottomBar = -3;
		private const int IdRightBar = -4;
		private const int IdLeftBar = -5;
		private const int IdTopTab = -6;
		private const int IdBottomTab = -7;
		private const int IdRightTab = -8;
		private const int IdLeftTab = -9;
		internal static int DockMaxId = 0;
		private bool _dockChanging;
		private readonly List<Control> _band1Controls = new List<Control>();
		private Dictionary<Control, float> _ratioHash = new Dictionary<Control, float>();
		private readonly List<DockingTabDragger> _tabDraggers = new List<DockingTabDragger>();
		private bool _autoDockLeft;
		private bool _autoDockTop;
		private bool _autoDockRight;
		private bool _autoDockBottom;
		private bool _allowFloat;
		private bool _autoSize;
		#endregion

		#region additional properties
		internal bool IsDesignMode
		{
			get { return DesignMode; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DefaultValue(false)]
		public new bool TabStop { get { return false; } set { } }

		/// <summary>
		/// Gets or sets the tab order of the control within its container.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DefaultValue(0)]
		public new int TabIndex { get { return 0; } set { } }

		/// <summary>
		/// Gets or sets a value indicating whether the control will allow 
		/// resizing and will adjust its scroll position when a child control's size or location is changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DefaultValue(false)]
		new public bool AutoScroll { get { return false; } set { } }

		/// <summary>
		/// The docking location of the dock.
		/// </summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.Dock", "The docking location of the dock.")]
		[C1.Win.Command.Localization.C1Category("Layout")]
		[DefaultValue(DockStyle.Top)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set
			{
				_dockChanging = true;
				base.Dock = value;
				_dockChanging = false;
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area on the left.
		/// </summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.AutoDockLeft", "Indicates whether to automatically create a dock area on the left.")]
		[C1.Win.Command.Localization.C1Category("Behavior")]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool AutoDockLeft
		{
			get { return _rootDock != null ? _rootDock.AutoDockLeft : _autoDockLeft; }
			set
			{
				if (_rootDock == null)
					_autoDockLeft = value;
				else
					_rootDock.AutoDockLeft = value;
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area at the top.
		/// </summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.AutoDockTop", "Indicates whether to automatically create a dock area at the top.")]
		[C1.Win.Command.Localization.C1Category("Behavior")]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool AutoDockTop
		{
			get { return _rootDock != null ? _rootDock.AutoDockTop : _autoDockTop; }
			set
			{
				if (_rootDock == null)
					_autoDockTop = value;
				else
					_rootDock.AutoDockTop = value;
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area on the right.
		/// </summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.AutoDockRight", "Indicates whether to automatically create a dock area on the right.")]
		[C1.Win.Command.Localization.C1Category("Behavior")]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool AutoDockRight
		{
			get { return _rootDock != null ? _rootDock.AutoDockRight : _autoDockRight; }
			set
			{
				if (_rootDock == null)
					_autoDockRight = value;
				else
					_rootDock.AutoDockRight = value;
			}
		}

		/// <summary>
		/// Indicates whether to automatically create a dock area at the bottom.
		/// </summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.AutoDockBottom", "Indicates whether to automatically create a dock area at the bottom.")]
		[C1.Win.Command.Localization.C1Category("Behavior")]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool AutoDockBottom
		{
			get { return _rootDock != null ? _rootDock.AutoDockBottom : _autoDockBottom; }
			set
			{
				if (_rootDock == null)
					_autoDockBottom = value;
				else
					_rootDock.AutoDockBottom = value;
			}
		}

		/// <summary>
		/// Indicates whether to allow floating C1ToolBar and C1DockingTab controls.
		/// </summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.AllowFloat", "Indicates whether to allow floating C1ToolBar and C1DockingTab controls.")]
		[C1.Win.Command.Localization.C1Category("Behavior")]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool AllowFloat
		{
			get { return _rootDock != null ? _rootDock.AllowFloat : _allowFloat; }
			set
			{
				if (_rootDock == null)
					_allowFloat = value;
				else
					_rootDock.AllowFloat = value;
			}
		}

		/// <summary>
		/// Sets or returns whether the dock automatically adjusts its size.
		/// </summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.AutoSize", "Sets or returns whether the dock automatically adjusts its size.")]
		[C1.Win.Command.Localization.C1Category("Layout")]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public new bool AutoSize
		{
			get { return _autoSize; }
			set
			{
				if (_autoSize != value)
				{
					_autoSize = value;
					UpdateLayout();
				}
			}
		}

		/// <summary>
		/// Returns whether the dock is horizontal. True when Dock is top, bottom or fill; false when Dock is left or right;
		/// otherwise true when the dock is at least as wide as it is high.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Horizontal
		{
			get
			{
				if (Dock == DockStyle.Top || Dock == DockStyle.Bottom || Dock == DockStyle.Fill)
					return true;
				if (Dock == DockStyle.Left || Dock == DockStyle.Right)
					return false;
				return Width >= Height;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoCreated
		{
			get { return _predefinedDock != null; }
		}

		///<summary>
		///Specifies docking behavior of C1DockingTab controls.
		///</summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.DockingStyle", "Specifies docking behavior of C1DockingTab controls.")]
		[C1.Win.Command.Localization.C1Category("Behavior")]
		[DefaultValue(DockingStyle.Default)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public DockingStyle DockingStyle
		{
			get { return _dockingStyle; }
			set
			{
				if (_dockingStyle != value)
				{
					_dockingStyle = value;
					if (_autoDocks != null)
						foreach (CalviNixDock cd in _autoDocks)
							cd.DockingStyle = value;
				}
			}
		}

		///<summary>
		///Defines behavior of floating windows when the application loses focus.
		///</summary>
		[C1.Win.Command.Localization.C1Description("CalviNixDock.FloatHide", "Defines behavior of floating windows when the application loses focus.")]
		[C1.Win.Command.Localization.C1Category("Behavior")]
		[DefaultValue(FloatHide.Default)]
		public FloatHide FloatHide
		{
			get { return _floatHide; }
			set
			{
				_floatHide = value;
				if (_autoDocks != null)
					foreach (CalviNixDock cd in _autoDocks)
						cd.FloatHide = value;
			}
		}
		#endregion

		#region Id

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public int Id
		{
			get
			{
				if (_id == 0 && !DesignMode)
					_id = Guid.NewGuid().GetHashCode();
				return _id;
			}
			set
			{
				_id = value;
			}
		}
		#endregion

		#region containter style
		internal ContainerEnum ContainerStyle
		{
			get { return _containerStyle; }
		}
		#endregion

		#region layout engine
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (_layoutEngine == null)
					_layoutEngine = new CommandDockLayoutEngine(this);
				return _layoutEngine;
			}
		}

		internal Point NewControlLocation(Control control)
		{
			if (_layoutEngine != null)
				return ((CommandDockLayoutEngine)_layoutEngine).NewControlLocation(control);
			return control.Location;
		}
		#endregion

		#region ... dragger
		private DockingStyle _dockingStyle;
		private LayoutEngine _layoutEngine;
		internal void AddTabDragger(DockingTabDragger dragger)
		{
			_tabDraggers.Add(dragger);
		}

		internal void RemoveTabDragger(DockingTabDragger dragger)
		{
			_tabDraggers.Remove(dragger);
		}
		#endregion

		#region variables
		private Point _lastScreenPt;
		private readonly Size _hyst = new Size(32, 32);
		#endregion

		#region ... misc methods and properties
		internal Size AvailSize { get; set; }

		internal Size GetAvaliableSize()
		{
			if (Dock == DockStyle.Fill || Parent == null)
				return Size;
			if (Dock == DockStyle.Bottom || Dock == DockStyle.Top)
				return new Size(Size.Width, Math.Max(Size.Height, Parent.Height / 2));
			if (Dock == DockStyle.Left || Dock == DockStyle.Right)
				return new Size(Math.Max(Size.Width, Parent.Width / 2), Size.Height);
			return Size;
		}

		internal Size GetMinDockingTabSize()
		{
			return new Size(32, 40);
		}
		#endregion
		#region IScalableControl
		float IScalableControl.ScaleFactor { get; set; }
		#endregion
		#region ILayoutable
		bool ILayoutable.AutoSize
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}
		int ILayoutable.BandWidth { get; set; }
		Rectangle ILayoutable.ClientRectangle
		{
			get { return ClientRectangle; }
		}
		Size ILayoutable.ClientSize
		{
			get { return ClientSize; }
			set { ClientSize = value; }
		}
		Control.ControlCollection ILayoutable.Controls
		{
			get { return Controls; }
		}
		bool ILayoutable.DesignMode
		{
			get { return DesignMode; }
		}
		DockStyle ILayoutable.Dock
		{
			get { return Dock; }
			set { Dock = value; }
		}
		DockingStyle ILayoutable.DockingStyle
		{
			get { return DockingStyle; }
		}
		bool ILayoutable.Initializing
		{
			get { return _initializing; }
		}
		bool ILayoutable.IsDockingTabDock
		{
			get { return IsDockingTabDock; }
		}
		Control ILayoutable.MovedControl
		{
			get { return _movedControl; }
			set { _movedControl = value; }
		}
		Point ILayoutable.MovedControlLocation
		{
			get { return _movedControlLocation; }
			set { _movedControlLocation = value; }
		}
		bool ILayoutable.Resizing
		{
			get { return _resizing || _dockChanging; }
		}
		Size ILayoutable.Size
		{
			get { return Size; }
			set { Size = value; }
		}
		Form ILayoutable.FindForm()
		{
			return FindForm();
		}
		void ILayoutable.UpdateZOrder()
		{
			UpdateZOrder();
		}
		#endregion
	}
#endif

	#endregion
}
