/*
 * Coordinates all glyphs of one designer. It keeps the top-level glyph collection and registers an
 * adorner with the behavior service, and RebuildGlyphs flattens the glyph tree into that adorner
 * whenever a collection changes. A single nested Behavior forwards every glyph mouse event to the
 * OnGlyphMouse handlers. The manager tracks the glyph under the mouse, staging UnderMouse and
 * Active flags along its parent chain, and feeds tooltip and status text. It also keeps at most
 * one drop-down form and one menu, hiding the smart tag while either is open and restoring it
 * after they close.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using C1.Win.C1PrintPreview;

using C1.Util.Design.Floaties;
using System.ComponentModel;
using C1.Win.FenleVel.Design.DesignerActionLists;
using C1.Util.Win;

namespace C1.Win.FenleVel.Design
{
	internal class GlyphManager : IGlyphCollectionOwner, IDisposable
	{
        private FenleVelDesignerBase _designer;
        private GlyphBaseCollection _glyphs;
		private Behavior _behavior;
		private System.Windows.Forms.Design.Behavior.Adorner _adorner;
		
		/// <summary>
		/// _tempGlyphUnderMouse records the glyph entered or left while a drop-down is open or the
		/// UI is disabled. The drop-down close handlers then make it the glyph under the mouse.
		/// </summary>
		private GlyphBase _glyphUnderMouse,_tempGlyphUnderMouse;
		private ToolFormBase _dropDownForm;
		private ContextMenuStrip _dropDownMenu;
		/// <summary>
		/// While this floatie is tracking, DropDownActive is true and mouse enter or leave only
		/// updates _tempGlyphUnderMouse.
		/// </summary>
		private FloatieBase _popupFloatie;

		/// <summary>
		/// First StatusGlyph among the top-level glyphs, found by RebuildGlyphs; null when there is
		/// none.
		/// </summary>
		private StatusGlyph _statusGlyph;

		private EventHandler _glyphUnderMouseChanged;
		private EventHandler _beforeShowForm;
		private EventHandler _afterHideForm;

		private DesignerToolTip _toolTip;

		#region Message handling
		public bool HandleMessage(ref System.Windows.Forms.Message m)
		{
			// On a left-button press outside an open drop-down form, the form is closed and true
			// is returned to consume the click. The cursor's screen position is compared because
			// the form's Bounds are in screen coordinates.
			if(m.Msg == (int)Win32.WinMessages.WM_LBUTTONDOWN)
			{
				if(_dropDownForm != null)
				{
					Point mousePos = Cursor.Position;
					if(!_dropDownForm.Bounds.Contains(mousePos))
					{
						_dropDownForm.Close();
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Ctor

		/// <summary>
		/// Needs the designer's BehaviorService to be available. The adorner is registered right
		/// away but stays empty until RebuildGlyphs fills it.
		/// </summary>
		public GlyphManager(FenleVelDesignerBase designer)
		{
			_designer = designer;
			_glyphs = new GlyphBaseCollection(this);
			_behavior = new Behavior(this);
			_adorner = new System.Windows.Forms.Design.Behavior.Adorner();
			_toolTip = new DesignerToolTip(this);
			_designer.BehaviorService.Adorners.Add(_adorner);
		}

		#endregion

		#region Glyph Under Mouse, StatusText

		/// <summary>
		/// Clears UnderMouse and Active from the old chain and sets them on the new one in
		/// TempState, then commits both chains. A parent shared by both chains, for example when
		/// moving from child A to sibling B under parent P, has Active cleared and set again.
		/// Committing it assigns an unchanged State, so P does not repaint.
		/// </summary>
		private void SetGlyphUnderMouse(GlyphBase value)
		{
			if(_glyphUnderMouse != null)
			{
				// remove "underMouse" flag from previous item.
				_glyphUnderMouse.TempState &= ~GlyphStateEnum.UnderMouse;
				// remove "active" flag from previous item and its parents.
				for(GlyphBase glyph = _glyphUnderMouse; glyph != null; glyph = glyph.Parent)
				{
					glyph.TempState &= ~GlyphStateEnum.Active;
				}
			}

			if(value != null)
			{
				// apply "underMouse" flag to current item.
				value.TempState |= GlyphStateEnum.UnderMouse;
				// apply "active" flag to current item and its parents.
				for(GlyphBase glyph = value; glyph != null; glyph = glyph.Parent)
				{
					glyph.TempState |= GlyphStateEnum.Active;
				}
			}

			// apply changes (we need do this so render isn't called too often).
			for(GlyphBase glyph = _glyphUnderMouse; glyph != null; glyph = glyph.Parent)
			{
				glyph.State = glyph.TempState;
			}
			for(GlyphBase glyph = value; glyph != null; glyph = glyph.Parent)
			{
				glyph.State = glyph.TempState;
			}

			_glyphUnderMouse = value;
			_tempGlyphUnderMouse = value;

			// The tooltip follows the committed glyph and is emptied when no glyph is under the
			// mouse.
			_toolTip.Text = _glyphUnderMouse == null 
				? String.Empty
				: _glyphUnderMouse.ToolTipText;

			OnGlyphUnderMouseChanged();
		}

		internal void SetStatusText(string text)
		{
			if(_statusGlyph != null)
				_statusGlyph.Text = text;
		}

		#endregion

		#region TopLevel Forms support

		private void DropDownMenuClosed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			_dropDownMenu = null;

			// Restores whatever glyph the mouse moved to while the menu was open.
			GlyphUnderMouse = _tempGlyphUnderMouse;
			OnAfterHideForm();
		}

		private void DropDownFormClosed(object sender, FormClosedEventArgs e)
		{
			// Undoes the InOwnerDropDown flag that ShowFormAsFloatieDropDown sets on an owning
			// floatie.
			FloatieBase f =_dropDownForm.Owner as FloatieBase;
			if(f != null)
			{
				f.InOwnerDropDown = false;
			}

			_dropDownForm = null;

			GlyphUnderMouse = _tempGlyphUnderMouse;
			OnAfterHideForm();
		}

		#endregion

		#region BuildingGlyphs
		private void AddGlyphs(GlyphBaseCollection glyphs, System.Collections.IList dest)
		{
			foreach(GlyphBase g in glyphs)
			{
				// Each glyph is inserted at index 0 and its children after it, so for top-level [A
				// with child A1, B] the list becomes [A], then [A1, A], then [B, A1, A].
				dest.Insert(0,g);
				if(g.HasChildren)
					AddGlyphs(g.Children,dest);
			}
		}
		#endregion

		#region EventHandlers

		#region GlyphUnderMouseChanged

		/// <summary>
		/// Occurs when position of mouse cursor is on some glyph.
		/// </summary>
		public event EventHandler GlyphUnderMouseChanged
		{
			add { _glyphUnderMouseChanged += value; }
			remove { _glyphUnderMouseChanged -= value; }
		}

		/// <summary>
		/// Calls when position of mouse cursor is on some glyph.
		/// </summary>
		private void OnGlyphUnderMouseChanged()
		{
			if(_glyphUnderMouseChanged != null)
			{
				_glyphUnderMouseChanged(this,EventArgs.Empty);
			}
		}

		#endregion

		#region BeforeShowForm
		/// <summary>
		/// Occurs before glyph's menu/form is shown.
		/// </summary>
		public event EventHandler BeforeShowForm
		{
			add { _beforeShowForm += value; }
			remove { _beforeShowForm -= value; }
		}

		/// <summary>
		/// Calls before glyph's menu/form is shown.
		/// </summary>
		private void OnBeforeShowForm()
		{
			// hide the smart tag
			if (Control != null && Control.Site != null)
			{
				// Saves the control's smart-tag action lists and clears them from the service,
				// which hides the smart tag while a menu or form is open. OnAfterHideForm adds
				// them back.
				DesignerActionService service = Control.Site.GetService(typeof(DesignerActionService)) as DesignerActionService;
				if (service != null)
				{
					this._tempDesignerActionLists = service.GetComponentActions(Control);   // smart tag
					service.Clear();
				}
			}

			if(_beforeShowForm != null)
			{
				_beforeShowForm(this,EventArgs.Empty);
			}
		}

		#endregion

		#region AfterHideForm

		/// <summary>
		/// Occurs after glyph's menu/form is hidden.
		/// </summary>
		public event EventHandler AfterHideForm
		{
			add { _afterHideForm += value; }
			remove { _afterHideForm -= value; }
		}

        private DesignerActionListCollection _tempDesignerActionLists;

		/// <summary>
		/// Calls after glyph's menu/form is hidden.
		/// </summary>
		private void OnAfterHideForm()
		{
			// Puts back the lists saved by OnBeforeShowForm and then drops the saved copy, so that
			// a later hide does not add them again.
			if(_tempDesignerActionLists != null)
			{
                DesignerActionService service = Control.Site.GetService(typeof(DesignerActionService)) as DesignerActionService;
                if (service != null)
                {
                    service.Add(Control, _tempDesignerActionLists);
                }

                _tempDesignerActionLists = null;
            }

			if(_afterHideForm != null)
			{
				_afterHideForm(this,EventArgs.Empty);
			}
		}

		#endregion

		#region ComponentCurrent

		/// <summary>
		/// ComponentChanged event handler
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event args</param>
		public virtual void OnComponentChanged(object sender, ComponentChangedEventArgs e) 
		{
			// Subscribes a one-shot handler and posts a window message to the control.
			// Repositioning is deferred until the control processes that message and raises its
			// changed handler.
			if(Control != null && Control.IsHandleCreated && Control is IC1WmComponentChanged)
			{
				((IC1WmComponentChanged)Control).C1WmComponentChangedHandler += new C1WmComponentChangedHandler(GlyphManager_C1WmComponentChangedHandler);
				Win32.PostMessage(Control.Handle,1280u,IntPtr.Zero,IntPtr.Zero);
			}
		}

		private void GlyphManager_C1WmComponentChangedHandler(IC1WmComponentChanged source, System.ComponentModel.Component component)
		{
			// Unsubscribes first, so each posted message triggers one update. The manager updated
			// is the one owned by the designer of the reported component, which may differ from
			// this one.
			source.C1WmComponentChangedHandler -= new C1WmComponentChangedHandler(GlyphManager_C1WmComponentChangedHandler);

			IDesignerHost host = source.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host != null)
			{
				FenleVelDesignerBase designerBase = host.GetDesigner(component) as FenleVelDesignerBase;
				if(designerBase != null && designerBase.Manager != null)
				{
					designerBase.Manager.UpdateGlyphsPositions();
				}
			}
		}

		/// <summary>
		/// ComponentRemoved event handler
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event args</param>
		public virtual void OnComponentRemoved(object sender, ComponentEventArgs e) 
		{
		}

		/// <summary>
		/// ComponentAdded event handler
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event args</param>
		public virtual void OnComponentAdded(object sender, ComponentEventArgs e) 
		{
		}
		#endregion

		#endregion

        #region Methods

		#region Public

		#region Glyphs
		public void UpdateGlyphsPositions()
		{
			// Walks the flattened adorner list, so nested glyphs are repositioned too; glyphs not
			// yet added through RebuildGlyphs are skipped.
			foreach(GlyphBase g in _adorner.Glyphs)
			{
				g.UpdatePosition();
			}
		}

		/// <summary>
		/// Runs after every insert, replace or remove in any glyph collection that reaches this
		/// manager. It replaces the adorner's list completely and looks for the status glyph among
		/// top-level glyphs only.
		/// </summary>
		public void RebuildGlyphs()
		{
			if(_adorner == null)
				return;

			_adorner.Glyphs.Clear();
			AddGlyphs(_glyphs,_adorner.Glyphs);

			_statusGlyph = null;
			foreach(object o in _glyphs)
			{
				if(o is StatusGlyph)
				{
					_statusGlyph = (StatusGlyph)o;
					break;
				}
			}
		}

		#endregion

		public void ShowMenu(ContextMenuStrip menu,Point position)
		{
			// Closing the previous menu raises DropDownMenuClosed, which nulls the field and
			// restores the smart tag before the new menu is stored.
			if(_dropDownMenu != null)
				_dropDownMenu.Close(ToolStripDropDownCloseReason.CloseCalled);

			_dropDownMenu = menu;
			_dropDownMenu.Closed += new ToolStripDropDownClosedEventHandler(DropDownMenuClosed);
			OnBeforeShowForm();
			_dropDownMenu.Show(position);
		}

		public void ShowFormModal(GlyphBase glyph, ToolFormBase form, Point position)
		{
			if(_dropDownForm != null)
				_dropDownForm.Close();

			_dropDownForm = form;
			_dropDownForm.Location = position;
			_dropDownForm.Glyph = glyph;

			OnBeforeShowForm();
			// ShowDialog blocks until the form closes. No FormClosed handler is attached here, so
			// the close handler is called directly afterward.
			_dropDownForm.ShowDialog(Control);
			DropDownFormClosed(_dropDownForm,new FormClosedEventArgs(CloseReason.UserClosing));
		}

		public void ShowForm(GlyphBase glyph, ToolFormBase form, Point position)
		{
			if(_dropDownForm != null)
				_dropDownForm.Close();

			_dropDownForm = form;
			// The non-modal form is cleaned up when its FormClosed event raises
			// DropDownFormClosed.
			_dropDownForm.FormClosed += new FormClosedEventHandler(DropDownFormClosed);
			_dropDownForm.Location = position;
			_dropDownForm.Glyph = glyph;

			OnBeforeShowForm();
			_dropDownForm.Show();
		}

		/// <summary>
		/// Places the form under the button, in screen coordinates, and keeps it on screen.
		/// Example: adorner at (100,800), button (10,20,16,16) and form 120x200 give (110,836).
		/// With a work area right edge of 200 and bottom of 1000, X becomes 80 and Y becomes 620,
		/// so the form opens above the button's top.
		/// </summary>
		public void ShowForm(GlyphBase glyph, ToolFormBase form, Rectangle dropDownButtonBounds)
		{
			Point location = BehaviorService.AdornerWindowToScreen();
			Screen screen = Screen.FromControl(Control);

			location.X += dropDownButtonBounds.Left;
			location.Y += dropDownButtonBounds.Bottom;
			if (location.X + form.Width > screen.WorkingArea.Right)
			{ 
				location.X = screen.WorkingArea.Right - form.Width; 
			}
			if (location.Y + form.Height > screen.WorkingArea.Bottom) 
			{
				location.Y = location.Y - dropDownButtonBounds.Bottom + dropDownButtonBounds.Top - form.Height; 
			}
			ShowForm(glyph, form, location);
		}

		public void ShowFormAsFloatieDropDown(GlyphBase glyph, FloatieBase floatie,ToolStripItem floatieItem, ToolFormBase form)
		{
			try
			{
				HideDropDown();
				// Item bounds are relative to the floatie's tool strip, so they are converted to
				// screen coordinates. Without an item the form opens under the floatie itself.
				Point location = floatieItem == null ? new Point(floatie.Bounds.Left,floatie.Bounds.Bottom) : floatie.ToolStrip.PointToScreen(new Point(floatieItem.Bounds.Left,floatieItem.Bounds.Bottom));
				form.Owner = (Form)floatie;
				form.TopMost = true;		// topmost to always show form over floatie
				floatie.InOwnerDropDown = true;
				ShowForm(glyph,form,location);
				// Sets the glyph directly, because mouse-enter handling only stages glyphs while
				// the form is open.
				GlyphUnderMouse = glyph; 
			}
			catch { }
		}

		/// <summary>
		/// Closing raises the close handlers, which null the fields and restore the smart tag.
		/// </summary>
		public void HideDropDown()
		{
			if(_dropDownForm != null)
				_dropDownForm.Close();

			if(_dropDownMenu != null)
				_dropDownMenu.Close();
		}

		public void ShowingPopupFloatie(FloatieBase floatie)
		{
			_popupFloatie = floatie;
		}

		public void HiddenPopupFloatie()
		{
			_popupFloatie = null;
		}
		#endregion

        #region Designer Behavior Handlers

		public virtual bool OnGlyphMouseEnter(GlyphBase g)
		{
			// While a drop-down is open or the UI is disabled, the glyph is only remembered. The
			// method returns false only when the UI is disabled.
			if(this.DropDownActive || !Designer.EnableUI)
			{
				_tempGlyphUnderMouse = g;
				if(!Designer.EnableUI)
				{
					return false;
				}
			}
			else 
			{ 
				// A popup floatie belonging to another glyph is hidden when the mouse enters a
				// different glyph.
				if(_popupFloatie != null && g != null && _popupFloatie.FloatieOwner != g)
				{
					_popupFloatie.Hide();
				}

				GlyphUnderMouse = g;
			}

			return true;
		}

		public virtual bool OnGlyphMouseLeave(GlyphBase g)
		{
			if(this.DropDownActive || !Designer.EnableUI)
			{
				_tempGlyphUnderMouse = null;
				if(!Designer.EnableUI)
				{
					return false;
				}
			}
			else
			{
				// Leaving one glyph may put the mouse on another, so every adorner glyph is
				// hit-tested again at the cursor. The glyph under the mouse is cleared only when
				// none is hit, or when the point is over a system glyph, which skips the search.
				Point mousePos = BehaviorService.ScreenToAdornerWindow(Cursor.Position);
				bool isUnderGlyph = false;
				if (!IsPointInSystemGlyph(mousePos))
				{
					foreach (GlyphBase glyph in Adorner.Glyphs)
					{
						if(glyph.GetHitTest(mousePos)!=null)
						{
							isUnderGlyph = true;
							break;
						}
					}
				}
				if(!isUnderGlyph)
				{
					GlyphUnderMouse = null;
				}
			}

			return true;
		}

		public virtual bool OnGlyphMouseDown(GlyphBase g, MouseButtons button, Point mouseLoc)
		{
			// Any popup floatie is hidden before the glyph handles the press, whatever the
			// drop-down state.
			if(_popupFloatie != null)
				_popupFloatie.Hide();

			return g.OnMouseDown(button,mouseLoc);
		}

		public virtual bool OnGlyphMouseUp(GlyphBase g, MouseButtons button)
		{
			if(this.DropDownActive || !Designer.EnableUI)
			{
				return false;
			}

			return g.OnMouseUp(button);
		}

		public virtual bool OnGlyphMouseMove(GlyphBase g, MouseButtons button, Point mouseLoc)
		{
			return false;
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// The adorner is removed before _designer is nulled, because BehaviorService reads the
			// designer. Closing the form and menu next raises their close handlers while the
			// designer is still set.
			if(_adorner != null)
			{
				if(this.BehaviorService != null)
					this.BehaviorService.Adorners.Remove(_adorner);
				_adorner = null;
			}

			if(_dropDownForm != null)
			{
				_dropDownForm.Close();
				_dropDownForm = null;
			}

			if(_dropDownMenu != null)
			{
				_dropDownMenu.Close();
				_dropDownMenu = null;
			}

			if(_toolTip != null)
			{
				_toolTip.Dispose();
				_toolTip = null;
			}
			_designer = null;
			_glyphs = null;
			_behavior = null;

			_tempGlyphUnderMouse = null;
			_glyphUnderMouse = null;
		}

		#endregion

		#region utility
		/// <summary>
		/// Checks whether point lies in auxiliary systen glyphs, that always should be shown.
		/// </summary>
		/// <param name="p">Point.</param>
		/// <returns>If true, then point is over sytem glyph.</returns>
		public bool IsPointInSystemGlyph(Point p)
		{
			foreach (
				System.Windows.Forms.Design.Behavior.Adorner a in BehaviorService.Adorners)
			{
				// An adorner is judged only by its first glyph. Foreign enabled adorners are then
				// scanned for a hit on a glyph whose runtime type name is DesignerActionGlyph.
				if (a.Enabled && a != Adorner && a.Glyphs.Count > 0 && !(a.Glyphs[0] is GlyphBase))
				{
					foreach (
						System.Windows.Forms.Design.Behavior.Glyph g in a.Glyphs)
					{
						if (g.GetType().Name == "DesignerActionGlyph" && g.GetHitTest(p)!=null)
							return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Searches glyph among glyphs in manager that match the specified type.
		/// </summary>
		/// <param name="glyphType">Glyph type.</param>
		/// <returns></returns>
		public GlyphBase FindGlyph(Type glyphType)
		{
			// Searches top-level glyphs only and needs an exact type match, so subclasses of
			// glyphType are not returned.
			foreach(GlyphBase g in Glyphs)
			{
				if(g.GetType() == glyphType)
				{
					return g;
				}
			}
			return null;
		}
		/// <summary>
		/// Searches tool bar in glyphs which control matches the specified tool bar.
		/// </summary>
		/// <param name="toolBar">Tool bar.</param>
		/// <returns></returns>
		public ToolBarGlyph FindToolBarGlyph(C1PrintPreviewControl.PreviewToolBar toolBar)
		{
			foreach(GlyphBase g in Glyphs)
			{
				if(g is ToolBarGlyph && ((ToolBarGlyph)g).ToolBar == toolBar)
				{
					return g as ToolBarGlyph;
				}			
			}
			return null;
		}
		/// <summary>
		/// Searches glyph that represents item or glyph group with PreviewAction
		/// that matches the specified preview action value.
		/// </summary>
		/// <param name="previewAction">Preview action value.</param>
		/// <returns></returns>
		public GlyphBase FindPreviewActionGlyph(FenleVelActionFlags previewAction)
		{
			foreach(GlyphBase g in Glyphs)
			{
				// Top-level glyphs only; the first item glyph or group glyph with a matching
				// PreviewAction wins.
				if(g is ToolStripItemGlyph)
				{
					if(((ToolStripItemGlyph)g).PreviewAction != previewAction)
						continue;

					return g;
				}
				else if(g is ToolStripItemGroupGlyph)
				{
					if(((ToolStripItemGroupGlyph)g).PreviewAction == previewAction)
					{
						return g;
					}
				}
			}
			return null;
		}
		#endregion

		#endregion

		#region Properties
		public bool DropDownActive
		{
			get { return _dropDownForm != null || _dropDownMenu != null || (_popupFloatie != null && _popupFloatie.IsTracking); }
		}
		
		public ToolFormBase DropDownForm
		{
			get { return _dropDownForm; }
		}

		public Behavior ManagerBehavior
		{
			get { return _behavior; }
		}

		public FenleVelDesignerBase Designer
		{
			get { return _designer; }
		}

		public Control Control
		{
			get 
			{
				if(Designer != null)
					return Designer.Control;
				return null;
			}
		}

		public BehaviorService BehaviorService
		{
			get 
			{
				if(Designer != null)
					return Designer.BehaviorService;
				return null;
			}
		}

		public GlyphBaseCollection Glyphs
		{
			get
			{
				return _glyphs;
			}
		}

		public Adorner Adorner
		{
			get
			{
				return _adorner;
			}
		}

		internal GlyphBase GlyphUnderMouse
		{
			get { return _glyphUnderMouse; }
			set 
			{ 
				// Setting the current glyph again is ignored, so no flags, tooltip or event fire.
				if(_glyphUnderMouse == value)
					return;

				SetGlyphUnderMouse(value);
			}
		}
		#endregion

        #region IGlyphCollectionOwner Members

        GlyphManager IGlyphCollectionOwner.Manager
        {
            get { return this; }
        }

        #endregion
        
        #region Behavior

        /// <summary>
        /// One instance per manager is shared by all its glyphs. Each event casts the glyph to
        /// GlyphBase and forwards it to the matching OnGlyphMouse handler.
        /// </summary>
        public class Behavior:System.Windows.Forms.Design.Behavior.Behavior
		{
			GlyphManager _manager;
			public Behavior(GlyphManager manager)
			{
				_manager = manager;
			}

            public override bool OnMouseEnter(System.Windows.Forms.Design.Behavior.Glyph g)
			{
				return Manager.OnGlyphMouseEnter((GlyphBase)g);
			}

			public override bool OnMouseLeave(System.Windows.Forms.Design.Behavior.Glyph g)
			{
				return Manager.OnGlyphMouseLeave((GlyphBase)g);
			}

			public override bool OnMouseDown(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
			{
				return Manager.OnGlyphMouseDown((GlyphBase)g,button,mouseLoc);
			}

			public override bool OnMouseUp(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button)
			{
				return Manager.OnGlyphMouseUp((GlyphBase)g,button);
			}

			public override bool OnMouseMove(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
			{
				return Manager.OnGlyphMouseMove((GlyphBase)g,button,mouseLoc);
			}

			public GlyphManager Manager
			{
				get {return _manager;}
			}
		}
        #endregion
	}
}
