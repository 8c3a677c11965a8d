/*
 * Provides the shared designer for a part that can stand alone on a form or sit inside a
 * C1PrintPreviewControl. Each member checks PrintPreviewControl and takes one of two paths. A
 * standalone part gets its own glyph manager, main floatie and smart-tag action lists, and can be
 * moved and resized. An embedded part gets none of those: it uses the parent preview designer's
 * glyph manager and floatie, and its only selection rule is Visible. Glyphs are added in
 * Initialize and repositioned after a new component is set up or the designer host finishes
 * loading. Component add, remove and change events are passed on to whichever manager FindManager
 * returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Design.Floaties;
using C1.Win.FenleVel;
using C1.Win.Localization.Design;

using SmartAssembly.Attributes;

namespace C1.Win.FenleVel.Design
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal abstract class FenleVelPartDesignerBase : FenleVelDesignerBase
	{
		/// <summary>
		/// Default for the design-only EnableUI property, given as its DefaultValueAttribute; the
		/// EnableUI getter also returns true when no shadow value is stored.
		/// </summary>
		protected	const bool	def_enableUI = true;

		public override	void	Initialize(IComponent component)
		{
			base.Initialize(component);

			if (
				!IsInsidePrintPreviewDialog)
			{
				// FindManager may return the parent preview designer's manager, so an embedded
				// part adds its glyphs to the parent's set.
				GlyphManager	manager = FindManager();
				if (manager != null)
					AddGlyphs(manager);
			}

			DesignerActionService	daService = GetService(
				typeof(DesignerActionService)) as DesignerActionService;
			if (daService != null)
			{
				// An embedded part removes its action lists so it shows no smart tag of its own; a
				// standalone part gets UI, localization and about lists.
				if (
					PrintPreviewControl == null)
				{
					daService.Add(component, new UiActionList(this));
					daService.Add(component, new LocalizeActionList(Component, this as ComponentDesigner));
					daService.Add(component, DesignerUtil.MakeAboutActionList(component, component));
				}
				else
					daService.Remove(component);
			}
		}

		public override	void	InitializeNewComponent(IDictionary	defaultValues)
		{
    		base.InitializeNewComponent(defaultValues);

			// A newly dropped component changes the layout, so the glyphs are placed again.
			GlyphManager	manager = FindManager();

			if (manager != null)
				manager.UpdateGlyphsPositions();
		}

		internal override	bool	AllowHitTest(GlyphBase glyph)
		{
			// The glyph is ignored; whether any glyph of this part can be hit depends only on the
			// current selection.
			return AllowHitTest();
		}

		protected override 	MainFloatie	MakeMainFloatie()
		{
			// An embedded part shows the parent's floatie, so it returns none. A standalone part
			// returns none when it has no items, which is the base case, since
			// MakeMainFloatieItems returns an empty list unless a derived designer overrides it.
			if (PrintPreviewControl != null)
				return null;

			List<ToolStripItem>	items = MakeMainFloatieItems();
			if (items == null || items.Count == 0)
				return null;

			MainFloatie	floatie = new MainFloatie(this);
			floatie.Items.AddRange(items.ToArray());

			return floatie;
		}

		internal virtual	List<ToolStripItem>	MakeMainFloatieItems()
		{
			List<ToolStripItem>	items = new List<ToolStripItem>();

			return items;
		}

		protected virtual	void	AddGlyphs(GlyphManager	manager)
		{
		}

		protected override	void	PostFilterProperties(IDictionary properties)
		{
			base.PostFilterProperties(properties);
			
			// Adds EnableUI as a design-only property whose component type is this designer, so
			// the grid reads and writes the designer's EnableUI instead of a property on the
			// control.
			properties["EnableUI"] =
				TypeDescriptor.CreateProperty(GetType(), "EnableUI", typeof(bool),
				CategoryAttribute.Design,
				DesignOnlyAttribute.Yes,
				new DefaultValueAttribute(def_enableUI),
				new DescriptionAttribute(DesignStrings.PreviewDesignerBase.EnableDesignerUI));
		}

		public			C1PrintPreviewControl			PrintPreviewControl
		{
			get
			{
				return Util.GetParentPreviewControl(Control);
			}
		}

		public			C1PrintPreviewControlDesigner	PrintPreviewControlDesigner
		{
			get
			{
				C1PrintPreviewControl	ctl = PrintPreviewControl;

				// Null when the part is not embedded, or when the host's designer for the preview
				// control is not a C1PrintPreviewControlDesigner.
				return ctl == null ? null :
					((IDesignerHost)GetService(typeof(IDesignerHost))).GetDesigner(ctl) as C1PrintPreviewControlDesigner;
			}
		}

		public override	SelectionRules		SelectionRules
		{
			get
			{
                // Visible alone gives an embedded part no move or resize handles; its position is
                // owned by the preview control.
                return PrintPreviewControl != null
                    ? SelectionRules.Visible
                    : base.SelectionRules;
			}
		}

		protected override	void	DesignerHostLoadComplete(object sender, EventArgs e)
		{
			GlyphManager	manager = FindManager();

			if (manager != null)
				manager.UpdateGlyphsPositions();
		}

		protected override	void	ComponentChangeServiceComponentAdded(object sender, ComponentEventArgs e)
		{
			GlyphManager	manager = FindManager();

			if (manager != null)
				manager.OnComponentAdded(sender, e);
		}

		protected override	void	ComponentChangeServiceComponentRemoved(object sender, ComponentEventArgs e)
		{
			GlyphManager	manager = FindManager();

			if (manager != null)
				manager.OnComponentRemoved(sender, e);
		}

		protected override	void	ComponentChangeServiceComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			GlyphManager	manager = FindManager();

			if (manager != null)
				manager.OnComponentChanged(sender, e);
		}

		internal override	GlyphManager	CreateGlyphManager()
		{
			// An embedded part creates no manager, so FindManager falls back to the parent
			// designer's manager.
			return PrintPreviewControl != null ?
				null :
				new GlyphManager(this);
		}

		protected			GlyphManager	FindManager()
		{
			// Returns this designer's own manager if it has one, otherwise the parent preview
			// designer's manager, otherwise null.
			return Manager != null ?
				Manager :
				(PrintPreviewControlDesigner != null ? PrintPreviewControlDesigner.Manager : null);
		}

		public override	bool	EnableUI
		{
			get
			{
				// A missing shadow value reads as true, matching def_enableUI. The setter
				// invalidates the adorner so the glyphs repaint in their new enabled state.
				return !ShadowProperties.Contains("EnableUI") || (bool)ShadowProperties["EnableUI"];
			}
			set
			{
				ShadowProperties["EnableUI"] = value;

				GlyphManager	manager = FindManager();
				if (manager != null && manager.Adorner != null)
					manager.Adorner.Invalidate();
			}
		}

		protected		bool	AllowHitTest()
		{
			// True when the selection is this control, the parent preview control, or any control
			// whose parent chain reaches that preview control, such as another part in the same
			// preview. When nothing is selected and the part is not embedded, both values in the
			// second check are null, so the result is true.
			object			control = PrimarySelection;

			// is control selected?
			if (control == Control)
				return true;

			C1PrintPreviewControl	pc = PrintPreviewControl;

			// is parent print preview control selected?
			if (control == pc)
				return true;

			// ok, check the hierarchy
			for (Control c = control as Control; c != null; c = c.Parent)
			{
				// is it parent print preview control?
				if (c == pc)
					return true;
			}

			return false;
		}

		protected override	bool	GetHitTest(Point p)
		{
			// Both conditions must hold: the designer UI is enabled and the selection allows hit
			// testing.
			return EnableUI && AllowHitTest();
		}

		public override	bool	CanParent(Control control)
		{
			// Returning false for both overloads means no control can be dropped into a part.
			return false;
		}

		public override	bool	CanParent(ControlDesigner controlDesigner)
		{
			return false;
		}

		protected void ShowDesignDropDownForm(ToolStripItem toolStripItem, ToolFormBase form, Type glyphType)
		{
			// FindManager is not checked for null here, so a manager must exist. The drop-down is
			// anchored on the parent designer's floatie when the part is embedded, and on this
			// designer's own floatie otherwise.
			GlyphManager manager = FindManager();
			GlyphBase glyph = manager.FindGlyph(glyphType);
			C1PrintPreviewControlDesigner pcdController = PrintPreviewControlDesigner;
			MainFloatie pane = pcdController == null ? MainFloatie : pcdController.MainFloatie;
			manager.ShowFormAsFloatieDropDown(glyph, pane, toolStripItem, form);
		}
	}
}
