using System;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.TouchToolKit.Localization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.TouchToolKit.Design
{
	/// <summary>
	/// Designer for <see cref="C1ZoomPanel"/> component.
	/// </summary>
	[DoNotObfuscateType]	// ?? necessary for backward compatibility in the designer
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class GcZoomPanelDesigner : ScrollableControlDesigner
	{
		DesignerActionListCollection _actionLists;

		/// <summary>
		/// Initializes an instance of the basic zoom panel designer.
		/// </summary>
		public GcZoomPanelDesigner()
		{
			// Lets the selection handles follow the panel as it is resized.
			this.AutoResizeHandles = true;
		}

		/// <summary>
		/// To initialize the designer. The method is called from the <c>VisualStudio</c> and inherited by AbstractDesigner class.
		/// </summary>
		/// <param name="component">A control</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// add an entry to the component-specific menu
			string aboutName = string.Format(DesignStrings.About, component.GetType().Name);
			// Adds an About entry to the component's context menu.
			this.Verbs.Add(new DesignerVerb(aboutName, new EventHandler(ShowAboutBox)));
		}

		private void ShowAboutBox(object sender, EventArgs e)
		{
			try
			{
				// AboutBox is looked up by name on the component's runtime type; if it is missing,
				// the null reference is caught and nothing is shown.
				MethodInfo mi = this.Component.GetType().GetMethod("AboutBox");
				mi.Invoke(this.Component, null);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Method to draw zoom panel border if there is no border.
		/// </summary>
		/// <param name="graphics">instance of Graphics class</param>
		protected virtual void DrawBorder(Graphics graphics)
		{
			// The cast throws for a component that is not a Panel, so this designer assumes a
			// Panel-derived control.
			Panel panel = (Panel)this.Component;
			if (panel != null && panel.Visible)
			{
				// draw the dotted border
				Pen p = this.BorderPen;
				Rectangle r = Control.ClientRectangle;
				// Shrinks the rectangle by one pixel so the right and bottom edges fall inside the
				// client area; for a 100x50 panel the border spans 0..99 and 0..49.
				r.Width--;
				r.Height--;
				graphics.DrawRectangle(p, r);
				// BorderPen returns a new pen on every access, so the caller owns and disposes it.
				p.Dispose();
			}
		}

		/// <summary>
		/// Overridden. Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="pe">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			// The dotted outline is drawn only when the panel has no border of its own, so a
			// borderless panel stays visible on the design surface.
			if (((Panel)Component).BorderStyle == BorderStyle.None)
				DrawBorder(pe.Graphics);
			base.OnPaintAdornments(pe);
		}

		/// <summary>
		/// A property that gets panel border pen.
		/// </summary>
		protected Pen BorderPen
		{
			get
			{
				// A light dash on dark backgrounds and a dark dash on light ones; brightness below
				// 0.5 counts as dark.
				return new Pen(Control.BackColor.GetBrightness() < 0.5 ? ControlPaint.Light(Control.BackColor) :
					ControlPaint.Dark(Control.BackColor)) { DashStyle = DashStyle.Dash };
			}
		}

		/// <summary>
		/// Overridden. Gets a collection of <see cref="DesignerActionList"/> objects associated with this designer.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					// Extends the base action lists instead of replacing them, so the standard
					// panel actions stay available.
					_actionLists = base.ActionLists;
					_actionLists.Add(new GcZoomPanelActionList(this));
				}
				return _actionLists;
			}
		}

		/// <summary>
		/// Action list for design time smart tag
		/// </summary>
		[DoNotObfuscateType]	// ?? necessary for backward compatibility in the designer
		[Obfuscation(Exclude=true, ApplyToMembers=true)]
		internal class GcZoomPanelActionList: DesignerActionList
		{
			GcZoomPanelDesigner _gcZoomPanelDesigner;
			/// <summary>
			/// Intialize Action list
			/// </summary>
			/// <param name="gcZoomPanelDesigner">Zoom panel designer</param>
			public GcZoomPanelActionList(GcZoomPanelDesigner gcZoomPanelDesigner)
				: base(gcZoomPanelDesigner.Component)
			{
				this._gcZoomPanelDesigner = gcZoomPanelDesigner;
			}

			/// <summary>
			/// get sorted action item
			/// </summary>
			/// <returns>designer action item collection</returns>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				// These method names are bound by name through reflection and must match the
				// methods below.
				items.Add(new DesignerActionMethodItem(this, "EditZoomPolicies", DesignStrings.EditZoomPolicies));
				string aboutName = string.Format(DesignStrings.About, Component.GetType().Name);
				items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", aboutName, "About", true));
				return items;
			}

			/// <summary>
			/// To launch the zoom policies editor from the designer.
			/// </summary>
			public void EditZoomPolicies()
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1ZoomPanel))["ZoomPolicies"];
				_gcZoomPanelDesigner.RaiseComponentChanging(propDesc);
				EditorServiceContext.EditValue(_gcZoomPanelDesigner, _gcZoomPanelDesigner.Component, "ZoomPolicies");
				_gcZoomPanelDesigner.RaiseComponentChanged(propDesc, null, null);
			}

			/// <summary>
			/// A method to launch License dialog
			/// </summary>
			public void ShowAboutBox()
			{
				C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
			}
		}
	}
}
