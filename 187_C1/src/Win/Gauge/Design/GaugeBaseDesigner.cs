/*
 * Provides design-time support for gauges that are hosted inside an owner control. The designer
 * adds verbs that open collection editors for a gauge's decorators, face shapes, cover shapes and
 * extra pointers, load or save the whole gauge or only its appearance as XML, and launch the
 * owner's editor for its hot element. The owner is reached only through reflection, by member
 * name, and each verb hides the action UI and turns the owner's SuppressStatus on around its work.
 * Loads run inside a designer transaction between component-changing and component-changed
 * notifications. The glyph and behavior classes share a ServiceHolder: they paint frames for
 * selected or hovered gauges and turn mouse clicks into selection changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Xml;

using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    abstract internal class GaugeBaseDesigner : ComponentDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		/// <summary>
		/// Set in Initialize; every other member reads it, so Initialize must run before any verb,
		/// handler or interface member is used.
		/// </summary>
		C1GaugeBase _gauge;
		/// <summary>
		/// Stays null when the component is inherited read-only, because no verbs are added then.
		/// Otherwise it is enabled only while the owner reports a non-null HotElement.
		/// </summary>
		DesignerVerb _launchEditorVerb;
		/// <summary>
		/// Holds the descriptor of the collection property most recently opened by an edit verb. It
		/// is exposed as ITypeDescriptorContext.PropertyDescriptor and passed to change
		/// notifications while the collection editor runs.
		/// </summary>
		PropertyDescriptor _pd;

		/// <summary>
		/// Selects which set of templates the load-template form offers when LoadXml runs.
		/// </summary>
		abstract internal PelteVex.Design.C1Gauge.GaugeTemplateType GetTemplateType();

		public override void Initialize(IComponent component)
		{
			_gauge = (C1GaugeBase)component;
			_gauge.BeforeOwnerChanged += new EventHandler(Gauge_BeforeOwnerChanged);
			_gauge.AfterOwnerChanged += new EventHandler(Gauge_AfterOwnerChanged);

			// An owner that is already set before the handlers are attached will never raise
			// AfterOwnerChanged for this designer, so the hookup is done directly here.
			if (_gauge.Owner != null)
				Gauge_AfterOwnerChanged(this, EventArgs.Empty);

			base.Initialize(component);

			// Read-only inherited gauges get no verbs, which leaves _launchEditorVerb null;
			// C1Gauge_HotElementChanged checks for that null.
			if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
			{
				_launchEditorVerb = new DesignerVerb(DesignStrings.Action.LaunchItemEditor, new EventHandler(LaunchEditor));
				Verbs.Add(_launchEditorVerb);
				// Starts disabled; C1Gauge_HotElementChanged enables it once the owner has a hot
				// element.
				_launchEditorVerb.Enabled = false;

				Verbs.Add(new DesignerVerb(DesignStrings.Action.EditDecorators, new EventHandler(EditDecorators)));
				Verbs.Add(new DesignerVerb(DesignStrings.Action.EditFaceShapes, new EventHandler(EditFaceShapes)));
				Verbs.Add(new DesignerVerb(DesignStrings.Action.EditCoverShapes, new EventHandler(EditCoverShapes)));
				Verbs.Add(new DesignerVerb(DesignStrings.Action.EditPointers, new EventHandler(EditMorePointers)));
				Verbs.Add(new DesignerVerb(DesignStrings.Action.LoadFromTemplate, new EventHandler(LoadXml)));
				Verbs.Add(new DesignerVerb(DesignStrings.Action.SaveToXml, new EventHandler(SaveXml)));
				Verbs.Add(new DesignerVerb(DesignStrings.Action.LoadAppearance, new EventHandler(LoadView)));
				Verbs.Add(new DesignerVerb(DesignStrings.Action.SaveAppearance, new EventHandler(SaveView)));
			}
		}

		#region Designer support

		/// <summary>
		/// Unhooks from the old owner before the owner changes, so it does not keep notifying this
		/// designer. Removal with a new delegate works because delegates compare equal by target
		/// and method.
		/// </summary>
		void Gauge_BeforeOwnerChanged(object sender, EventArgs e)
		{
			object owner = _gauge.Owner;
			if (owner != null)
			{
				EventInfo ei = owner.GetType().GetEvent("HotElementChanged");
				if (ei != null)
				{
					ei.RemoveEventHandler(owner, new EventHandler(C1Gauge_HotElementChanged));
				}
			}
		}

		void Gauge_AfterOwnerChanged(object sender, EventArgs e)
		{
			object owner = _gauge.Owner;
			if (owner != null)
			{
				EventInfo ei = owner.GetType().GetEvent("HotElementChanged");
				if (ei != null)
				{
					ei.AddEventHandler(owner, new EventHandler(C1Gauge_HotElementChanged));
				}
			}
		}

		/// <summary>
		/// Reads the owner's HotElement by reflection and enables the launch verb only when it is
		/// non-null. Nothing happens if the owner has no such property.
		/// </summary>
		void C1Gauge_HotElementChanged(object sender, EventArgs e)
		{
			object owner = _gauge.Owner;
			if (_launchEditorVerb != null && owner != null)
			{
				PropertyInfo pi = owner.GetType().GetProperty("HotElement");
				if (pi != null)
					_launchEditorVerb.Enabled = (pi.GetValue(owner, null) != null);
			}
		}

		/// <summary>
		/// Forwards to the owner's public parameterless OnLaunchEditor, found by name. Nothing
		/// happens if the owner is null or lacks that method.
		/// </summary>
		void LaunchEditor(object sender, EventArgs e)
		{
			object owner = _gauge.Owner;
			if (owner != null)
			{
				MethodInfo mi = owner.GetType().GetMethod("OnLaunchEditor");
				if (mi != null)
					mi.Invoke(owner, null);
			}
		}

		internal void EditDecorators(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				// Kept in the field rather than a local, so the ITypeDescriptorContext members
				// report this property while EditValue runs.
				_pd = TypeDescriptor.GetProperties(_gauge).Find("Decorators", false);
				if (_pd != null)
				{
					CollectionEditor cce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					// Passing this designer as both context and provider means the editor's
					// request for IWindowsFormsEditorService returns the designer, whose
					// ShowDialog opens the editor form modally.
					cce.EditValue(this, this, _gauge.Decorators);
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void EditFaceShapes(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				_pd = TypeDescriptor.GetProperties(_gauge).Find("FaceShapes", false);
				if (_pd != null)
				{
					CollectionEditor cce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					cce.EditValue(this, this, _gauge.FaceShapes);
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void EditCoverShapes(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				_pd = TypeDescriptor.GetProperties(_gauge).Find("CoverShapes", false);
				if (_pd != null)
				{
					CollectionEditor cce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					cce.EditValue(this, this, _gauge.CoverShapes);
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void EditMorePointers(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				_pd = TypeDescriptor.GetProperties(_gauge).Find("MorePointers", false);
				if (_pd != null)
				{
					CollectionEditor cce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
					cce.EditValue(this, this, _gauge.MorePointers);
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void LoadView(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				// Dialog titles use the site name, or the short type name when the gauge is not
				// sited.
				string name = _gauge.Site != null ? _gauge.Site.Name : GaugeTypeName;
				using (OpenFileDialog ofd = new OpenFileDialog())
				{
					ofd.DefaultExt = ".xml";
					ofd.Filter = DesignStrings.Misc.XmlFilePattern;
					ofd.Title = String.Format(DesignStrings.Misc.LoadViewFromXml, name);

					DialogResult dr = ofd.ShowDialog();
					if (dr == DialogResult.OK)
					{
						DesignerTransaction t = null;
						// The transaction groups the load into one undoable unit. Without a
						// designer host the load still runs, just without a transaction.
						IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));
						if (dh != null)
						{
							t = dh.CreateTransaction(
								String.Format(DesignStrings.Misc.LoadViewFromXml, name));
						}

						IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
						// With no change service the load goes ahead unannounced. If Changing
						// reports failure, the transaction is cancelled and the gauge is not
						// touched.
						if (ccs == null || Changing(ccs))
						{
							try
							{
								_gauge.LoadView(ofd.FileName);
								if (ccs != null) Changed(ccs);
								if (t != null) t.Commit();
							}
							catch(Exception ex)
							{
								// Any exception from loading or notifying cancels the transaction
								// and is shown through IUIService rather than propagating.
								if (t != null) t.Cancel();
								DisplayError(ex);
							}
						}
						else
						{
							if (t != null) t.Cancel();
						}
					}
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void SaveView(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				string name = _gauge.Site != null ? _gauge.Site.Name : GaugeTypeName;
				using (SaveFileDialog sfd = new SaveFileDialog())
				{
					sfd.DefaultExt = ".xml";
					// Suggests, for example, "radialGauge1.View", to which the dialog appends the
					// default ".xml" extension.
					sfd.FileName = name + ".View";
					sfd.Filter = DesignStrings.Misc.XmlFilePattern;
					sfd.Title = String.Format(DesignStrings.Misc.SaveViewToXml, name);

					DialogResult dr = sfd.ShowDialog();
					if (dr == DialogResult.OK)
					{
						// Saving does not modify the gauge, so no transaction or change
						// notification surrounds it.
						_gauge.SaveView(sfd.FileName);
					}
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void LoadXml(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				// A null document means the user cancelled the template form, and nothing further
				// happens.
				XmlDocument xdoc = PelteVex.Design.C1Gauge.LoadTemplateForm.Show(GetTemplateType(), GaugeTypeName);
				if (xdoc != null)
				{
					DesignerTransaction t = null;
					IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));
					if (dh != null)
					{
						string name = _gauge.Site != null ? _gauge.Site.Name : GaugeTypeName;
						t = dh.CreateTransaction(
							String.Format(DesignStrings.Misc.LoadFromXml, name));
					}

					IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
					if (ccs == null || Changing(ccs))
					{
						try
						{
							_gauge.Load(xdoc);
							if (ccs != null) Changed(ccs);
							if (t != null) t.Commit();
						}
						catch(Exception ex)
						{
							if (t != null) t.Cancel();
							DisplayError(ex);
						}
					}
					else
					{
						if (t != null) t.Cancel();
					}
				}
			}
			finally
			{
				SuppressStatus(false);
			}
		}

		internal void SaveXml(object sender, EventArgs e)
		{
			HideUI();
			SuppressStatus(true);
			try
			{
				string name = _gauge.Site != null ? _gauge.Site.Name : GaugeTypeName;
				using (SaveFileDialog sfd = new SaveFileDialog())
				{
					sfd.DefaultExt = ".xml";
					sfd.FileName = name;
					sfd.Filter = DesignStrings.Misc.XmlFilePattern;
					sfd.Title = String.Format(DesignStrings.Misc.SaveToXml, name);

					DialogResult dr = sfd.ShowDialog();
					if (dr == DialogResult.OK)
					{
						_gauge.Save(sfd.FileName);
					}
				}
			}
			finally
			{
				SuppressStatus(false);
			}	
		}

		#endregion Designer support

		#region Helper functions

		/// <summary>
		/// Strips the namespace from the runtime type name, e.g. "C1.Win.Gauge.C1RadialGauge" gives
		/// "C1RadialGauge". With no dot, LastIndexOf returns -1 and the whole name is kept.
		/// </summary>
		string GaugeTypeName
		{
			get
			{
				string full = _gauge.GetType().ToString();
				return full.Substring(full.LastIndexOf('.') + 1);
			}
		}

		/// <summary>
		/// Announces a whole-component change. An InvalidOperationException from the service is
		/// shown to the user and turned into false, while other exceptions propagate to the caller.
		/// </summary>
		bool Changing(IComponentChangeService ccs)
		{
			bool rval = false;
			try
			{
				ccs.OnComponentChanging(_gauge, null);
				rval = true;
			}
			catch (System.InvalidOperationException e)
			{
				DisplayError(e);
			}
			return rval;
		}

		/// <summary>
		/// Null member and null old/new values mark the change as affecting the whole gauge rather
		/// than one property.
		/// </summary>
		void Changed(IComponentChangeService ccs)
		{
			ccs.OnComponentChanged(_gauge, null, null, null);
		}

		/// <summary>
		/// Closes the smart-tag panel, if the service is available, before a dialog is shown.
		/// </summary>
		void HideUI()
		{
			DesignerActionUIService service = (DesignerActionUIService)GetService(typeof(DesignerActionUIService));
			if (service != null)
				service.HideUI(Component);
		}

		/// <summary>
		/// Sets the owner's SuppressStatus by reflection. It does nothing when there is no owner or
		/// the owner has no such property.
		/// </summary>
		void SuppressStatus(bool suppress)
		{
			object owner = _gauge.Owner;
			if (owner != null)
			{
				PropertyInfo pi = owner.GetType().GetProperty("SuppressStatus");
				if (pi != null)
					pi.SetValue(owner, suppress, null);
			}
		}

		/// <summary>
		/// Without an IUIService the error is not shown anywhere.
		/// </summary>
		void DisplayError(Exception ex)
		{
			IUIService uis = (IUIService)GetService(typeof(IUIService));
			if (uis != null)
				uis.ShowError(ex);
		}

		#endregion Helper functions

		#region IServiceProvider

		/// <summary>
		/// Only callers going through the interface, such as the collection editors, reach this. It
		/// answers the editor service itself and forwards every other request to the gauge's site,
		/// returning null when the gauge is unsited.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}

			if (_gauge.Site != null)
			{
				return _gauge.Site.GetService(serviceType);
			}
			return null;
		}

		#endregion IServiceProvider

		#region ITypeDescriptorContext

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				return _gauge.Site != null ? _gauge.Site.Container : null;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return _gauge;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return _pd;
			}
		}

		/// <summary>
		/// Reports the change against _pd, the property being edited. It returns false when there
		/// is no change service or the service throws InvalidOperationException.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool rval = false;
			if (ccs != null)
			{
				try
				{
					ccs.OnComponentChanging(_gauge, _pd);
					rval = true;
				}
				catch (InvalidOperationException ioe)
				{
					DisplayError(ioe);
				}
			}
			return rval;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (ccs != null)
			{
				ccs.OnComponentChanged(_gauge, _pd, null, null);
			}
		}

		#endregion ITypeDescriptorContext

		#region IWindowsFormsEditorService

		/// <summary>
		/// Drop-downs are not supported: this method and CloseDropDown do nothing, so only editors
		/// that use ShowDialog work through this service.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}

		#endregion IWindowsFormsEditorService
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class RadialGaugeDesigner : GaugeBaseDesigner
	{
		#region GaugeBaseDesigner

		internal override PelteVex.Design.C1Gauge.GaugeTemplateType GetTemplateType()
		{
			return PelteVex.Design.C1Gauge.GaugeTemplateType.RadialGauge;
		}

		#endregion GaugeBaseDesigner
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class LinearGaugeDesigner : GaugeBaseDesigner
	{
		#region GaugeBaseDesigner

		internal override PelteVex.Design.C1Gauge.GaugeTemplateType GetTemplateType()
		{
			return PelteVex.Design.C1Gauge.GaugeTemplateType.LinearGauge;
		}

		#endregion GaugeBaseDesigner
	}

	#region Behaviors

	/// <summary>
	/// Covers the adorner window; GetHitTest claims points over a gauge so that SelectionBehavior
	/// receives their mouse events.
	/// </summary>
	class SelectionGlyph : Glyph
	{
		ServiceHolder _sh;

		public SelectionGlyph(ServiceHolder sh)
			: base(new SelectionBehavior(sh))
		{
			_sh = sh;
		}

		// Points over the gauge control go to the selection behavior.
		public override Cursor GetHitTest(Point p)
		{
			return _sh.BelongsToGauge(p) ? Cursors.Default : null;
		}

		/// <summary>
		/// Selected gauges get a frame with handles. The hovered gauge gets only a frame, and only
		/// if it is not already among the selected ones, so it is never drawn twice.
		/// </summary>
		public override void Paint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;

			bool hovering = false;
			for (int ii = 0; ii < _sh.Selection.Count; ii++)
			{
				C1GaugeBase gauge = _sh.Selection[ii];

				DrawAdornment(g, gauge, false);
				if (object.ReferenceEquals(gauge, _sh.Hovering))
					hovering = true;
			}

			if (!hovering && _sh.Hovering != null)
			{
				DrawAdornment(g, _sh.Hovering, true);
			}
		}

		void DrawAdornment(Graphics g, C1GaugeBase gauge, bool hoveringOnly)
		{
			// Only visible gauges of the tracked control are drawn, and empty bounds are skipped.
			if (Object.Equals(gauge.Owner, _sh.C1Gauge) && gauge.Visible)
			{
				Rectangle r = gauge.Bounds;

				if (!r.IsEmpty)
				{
					// Bounds are in control coordinates; the offset moves them into adorner
					// coordinates, and inflating by 2 puts the frame just outside the gauge.
					Point p = _sh.ControlToAdornerOffset;
					r.Offset(p.X, p.Y);
					r.Inflate(2, 2);

					ControlPaint.DrawFocusRectangle(g, r);
					if (!hoveringOnly)
					{
						DrawSelectionAdornment(g, r);
					}
				}
			}
		}

		/// <summary>
		/// Draws eight handles at the corners and edge midpoints: 3x3 window-coloured squares, each
		/// ringed by a 5x5 outline one pixel up and left. For r=(10,10,100,50): X=9, Y=9, hw=50,
		/// hh=25 (halves taken before shrinking), width 99, height 49, giving fills at x 9, 59, 108
		/// and y 9, 34, 58.
		/// </summary>
		void DrawSelectionAdornment(Graphics g, Rectangle r)
		{
			r.X -= 1;
			r.Y -= 1;
			int hw = r.Width / 2;
			int hh = r.Height / 2;
			r.Width -= 1;
			r.Height -= 1;

			Brush b = SystemBrushes.Window;
			g.FillRectangle(b, r.X,        r.Y,         3, 3);
			g.FillRectangle(b, r.X + hw,   r.Y,         3, 3);
			g.FillRectangle(b, r.X + r.Width, r.Y,      3, 3);
			g.FillRectangle(b, r.X + r.Width, r.Y + hh, 3, 3);
			g.FillRectangle(b, r.X + r.Width, r.Y + r.Height,  3, 3);
			g.FillRectangle(b, r.X + hw,   r.Y + r.Height,     3, 3);
			g.FillRectangle(b, r.X,        r.Y + r.Height,     3, 3);
			g.FillRectangle(b, r.X,        r.Y + hh,           3, 3);

			r.X -= 1;
			r.Y -= 1;

			Pen p = SystemPens.WindowFrame;
			g.DrawRectangle(p, r.X,        r.Y,         4, 4);
			g.DrawRectangle(p, r.X + hw,   r.Y,         4, 4);
			g.DrawRectangle(p, r.X + r.Width, r.Y,      4, 4);
			g.DrawRectangle(p, r.X + r.Width, r.Y + hh, 4, 4);
			g.DrawRectangle(p, r.X + r.Width, r.Y + r.Height,  4, 4);
			g.DrawRectangle(p, r.X + hw,   r.Y + r.Height,     4, 4);
			g.DrawRectangle(p, r.X,        r.Y + r.Height,     4, 4);
			g.DrawRectangle(p, r.X,        r.Y + hh,           4, 4);
		}
	}

	class SelectionBehavior : Behavior
	{
		ServiceHolder _sh;
		/// <summary>
		/// Remembers a component selected on mouse down, so the following mouse up does not select
		/// it again.
		/// </summary>
		object _justSelected;

		public SelectionBehavior(ServiceHolder sh)
		{
			_sh = sh;
		}

		/// <summary>
		/// A hovered gauge is selected on a left click with Shift or Ctrl, or on any click while it
		/// is unselected. With no hovered gauge but a hot element, the owner control is selected by
		/// the same rule.
		/// </summary>
		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			_justSelected = null;
			Keys keys = Control.ModifierKeys;
			bool shift = (keys & Keys.Shift) == Keys.Shift;
			bool ctrl = (keys & Keys.Control) == Keys.Control;
			bool left = (button & MouseButtons.Left) == MouseButtons.Left;
			bool right = (button & MouseButtons.Right) == MouseButtons.Right;
			C1GaugeBase gauge = _sh.Hovering;
			if (gauge != null)
			{
				bool selected = _sh.IsSelected(gauge);
				if ((left && (shift || ctrl || !selected)) || (right && !selected))
				{
					// handle the component being selected
					_sh.SelectionService.SetSelectedComponents(new IComponent[] { gauge }, SelectionTypes.Auto);
					_justSelected = gauge;
				}
			}
			else if (_sh.C1Gauge.HotElement != null)
			{
				if ((left && (shift || ctrl || !_sh.ControlSelected)) || (right && !_sh.ControlSelected))
				{
					// handle the component being selected
					_sh.SelectionService.SetSelectedComponents(new IComponent[] { _sh.C1Gauge }, SelectionTypes.Auto);
					_justSelected = _sh.C1Gauge;
				}
			}
			return base.OnMouseDown(g, button, mouseLoc);
		}

		/// <summary>
		/// Applies only to a left release with no selection on mouse down. It re-selects an
		/// already-selected hovered gauge, or the selected owner control when a hot element exists,
		/// and always clears _justSelected.
		/// </summary>
		public override bool OnMouseUp(Glyph g, MouseButtons button)
		{
			C1GaugeBase gauge = _sh.Hovering;
			if (_justSelected == null && ((button & MouseButtons.Left) == MouseButtons.Left))
			{
				if (gauge != null)
				{
					if (_sh.IsSelected(gauge))
					{
						_sh.SelectionService.SetSelectedComponents(new IComponent[] { gauge }, SelectionTypes.Auto);
					}
				}
				else if (_sh.C1Gauge.HotElement != null && _sh.ControlSelected)
				{
					_sh.SelectionService.SetSelectedComponents(new IComponent[] { _sh.C1Gauge }, SelectionTypes.Auto);
				}
			}

			_justSelected = null;
			return base.OnMouseUp(g, button);
		}

		/// <summary>
		/// A left double-click over a hot element opens the owner's editor directly and returns
		/// true so base handling is skipped.
		/// </summary>
		public override bool OnMouseDoubleClick(Glyph g, MouseButtons button, Point mouseLoc)
		{
			if (((button & MouseButtons.Left) == MouseButtons.Left) && _sh.C1Gauge.HotElement != null)
			{
				_sh.C1Gauge.OnLaunchEditor();
				return true;
			}
			return base.OnMouseDoubleClick(g, button, mouseLoc);
		}
	}
	#endregion Behaviors
}
