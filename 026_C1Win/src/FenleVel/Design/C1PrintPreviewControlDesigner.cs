/*
 * Designer for C1PrintPreviewControl that, when the control is not inside a print preview dialog,
 * covers it with glyphs for the preview area, the two tab captions, each toolbar and its items,
 * and the status area, and adds floatie buttons that open image, layout, toolbar and localization
 * forms. Initialize registers the control's inner panels in the nested container, and
 * ComponentChangeServiceComponentRemoving takes them out again when the control itself is removed.
 * AddToolStrip subscribes toolbar ItemAdded/ItemRemoved handlers, and Dispose unsubscribes them.
 * Those handlers keep one user-item glyph for each item the user puts on a toolbar. Document and
 * EnableUI are forwarded to the preview pane's designer when there is one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.FenleVel;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Whether any glyphs exist depends on IsInsidePrintPreviewDialog: inside a dialog
	/// CreateGlyphManager yields no manager, so Manager is null and the glyph-related handlers
	/// return early.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1PrintPreviewControlDesigner : FenleVelDesignerBase
	{
		#region component management

		// when in PrintPreviewDialog, add a child components.	
		private void _enableDesignMode(IComponent c, string name)
		{
			// With no INestedContainer service the child component is left unregistered.
			INestedContainer cc = GetService(typeof(INestedContainer)) as INestedContainer;
			if (cc == null)
				return;
			// Adding is skipped when the component is already in the container, so the same child
			// is never registered twice.
			foreach (object o in cc.Components)
				if (o == c)
					return;
			cc.Add(c, name);
		}


		// when in PrintPreviewDialog, remove a child components.	
		private void _disableDesignMode(IComponent c)
		{
			INestedContainer cc = GetService(typeof(INestedContainer)) as INestedContainer;

			if (cc == null)
				return;
			foreach (object o in cc.Components)
			{
				if (o == c)
				{
					// Stopping at the first match means enumeration doesn't continue over
					// Components after it has been changed by Remove.
					cc.Remove(c);
					break;
				}
			}
		}
		/// <summary>
		/// When toolbar item is removed from toolbar, we should remove the associated glyph
		/// too, so once it is added again we'll have a new one.
		/// </summary>
		private void ToolStripItemRemoved(object sender, ToolStripItemEventArgs e)
		{
			// Items whose Tag maps to a known action are built-in toolbar items with their own
			// ToolStripItemGlyph; only items that map to FenleVelActionEnum.None have user-item
			// glyphs to remove.
			if (Manager == null || FenleVelAction.ActionFromTag((string)e.Item.Tag) != FenleVelActionEnum.None)
				return; // not our tool
			// remove the glyph
			int i = 0;
			// The index advances only when nothing is removed, and the method returns after the
			// first matching glyph, so one removal drops at most one glyph.
			while (i < Manager.Glyphs.Count)
			{
				ToolStripUserItemGlyph g = Manager.Glyphs[i] as ToolStripUserItemGlyph;
				if (g != null && g.Item == e.Item)
				{
					// remove the glyph
					Manager.Glyphs.RemoveAt(i);
					return;
				}
				++i;
			}
		}

		/// <summary>
		/// When a user item is added to the toolbar, we add a new glyph for it.
		/// </summary>
		private void ToolStripItemAdded(object sender, ToolStripItemEventArgs e)
		{
			if (Manager == null || FenleVelAction.ActionFromTag((string)e.Item.Tag) != FenleVelActionEnum.None)
				return; // not our tool
			// add new glyph, it'll get the ToolStrip listeners
			ToolStripUserItemGlyph newGlyph = new ToolStripUserItemGlyph(this, Manager, e.Item);
			newGlyph.UpdatePosition();
			Manager.Glyphs.Add(newGlyph);
		}

		private void SubscribeToolStripEvents(ToolStrip toolStrip)
		{
			// Paired with UnsubscribeToolStripEvents in Dispose; subscribing the same ToolStrip
			// twice would make each added item produce two glyphs.
			toolStrip.ItemAdded += new ToolStripItemEventHandler(ToolStripItemAdded);
			toolStrip.ItemRemoved += new ToolStripItemEventHandler(ToolStripItemRemoved);
		}

		private void UnsubscribeToolStripEvents(ToolStrip toolStrip)
		{
			toolStrip.ItemAdded -= ToolStripItemAdded;
			toolStrip.ItemRemoved -= ToolStripItemRemoved;
		}

		#endregion

		#region Actions for ToolStrip management

		/// <summary>
		/// Returns the position of item in items, or -1 when items is null or lacks it; for
		/// example, items {GoPage} with item GoPage gives 0.
		/// </summary>
		private int IndexInGroups(FenleVelActionFlags[] items, FenleVelActionFlags item)
		{
			if (items == null)
				return -1;
			for (int i = 0; i < items.Length; ++i)
				if (items[i] == item)
					return i;
			return -1;
		}

		/// <summary>
		/// Adds one glyph for the toolbar, one per entry of its ToolStripItems collection, and one
		/// user-item glyph for each ToolStrip item that collection doesn't hold, then subscribes so
		/// later additions and removals stay in step.
		/// </summary>
		private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar, FenleVelActionFlags[] groups)
		{
			// A toolbar without a ToolStrip gets no glyphs and no event subscription.
			if (toolBar == null || toolBar.ToolStrip == null)
				return;

			Manager.Glyphs.Add(new ToolBarGlyph(this, Manager, toolBar));
			// Add buttons from existing toolbar items:
			for (int i = 0; i < toolBar.ToolStripItems.Count; ++i)
				Manager.Glyphs.Add(new ToolStripItemGlyph(this, Manager, toolBar.ToolStripItems[i]));
			// Add buttons for user's ToolStripItems that are not in ToolStripItems coolection:
			foreach (ToolStripItem item in toolBar.ToolStrip.Items)
			{
				// The indexer yields null for an item the toolbar's own collection doesn't
				// contain, which marks it as a user item.
				if (toolBar.ToolStripItems[item] == null)
				{
					Manager.Glyphs.Add(new ToolStripUserItemGlyph(this, Manager, item));
				}
			}
			SubscribeToolStripEvents(toolBar.ToolStrip);
		} // AddToolStrip

		private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar)
		{
			AddToolStrip(toolBar, null);
		}

		private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar, FenleVelActionFlags group)
		{
			AddToolStrip(toolBar, new FenleVelActionFlags[] { group });
		}

		#endregion

		#region MainFloatie

		/// <summary>
		/// Floatie buttons appear in this order: image set, panel visibility, toolbar visibility,
		/// any items the preview pane's designer supplies, then localize.
		/// </summary>
		protected override MainFloatie MakeMainFloatie()
		{
			MainFloatie mainFloatie = new MainFloatie(this);
			// 
			// Image set
			// 
			ToolStripButton btnImageSet = new ToolStripButton();
			btnImageSet.Image = FenleVelDesignerBase.s_imageSetImage;
			btnImageSet.Click += new EventHandler(btnImageSet_Click);
			btnImageSet.ToolTipText = DesignStrings.PrintPreviewControl.ImageSetToolTip;
			mainFloatie.Items.Add(btnImageSet);
			// 
			// Panel visibility
			// 
			ToolStripButton btnItemVisibility = new ToolStripButton();
			btnItemVisibility.Image = FenleVelDesignerBase.s_imageItemVisibility;
			btnItemVisibility.Click += new EventHandler(btnItemVisibility_Click);
			btnItemVisibility.ToolTipText = DesignStrings.PrintPreviewControl.PanelVisibilityToolTip;
			mainFloatie.Items.Add(btnItemVisibility);
			// 
			// Toolbars visibility
			// 
			ToolStripButton btnToolbarsVisible = new ToolStripButton();
			btnToolbarsVisible.Image = FenleVelDesignerBase.s_imageToolbars;
			btnToolbarsVisible.Click += new EventHandler(btnToolbarsVisible_Click);
			btnToolbarsVisible.ToolTipText = DesignStrings.PrintPreviewControl.ToolbarVisibilityToolTip;
			mainFloatie.Items.Add(btnToolbarsVisible);
			// 
			// Document Map items
			// 
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			// The document map items are included only when both the designer host and the preview
			// pane's FenleVelPaneDesigner are found; otherwise the floatie simply lacks them.
			if (host != null)
			{
				FenleVelPaneDesigner paneDesigner = host.GetDesigner((IComponent)Control.PreviewPane) as FenleVelPaneDesigner;
				if (paneDesigner != null)
				{
					List<ToolStripItem> docMapItems = paneDesigner.MakeMainFloatieItems();
					mainFloatie.Items.AddRange(docMapItems.ToArray());
				}
			}
			// 
			// Localize
			// 
			ToolStripButton localize = new ToolStripButton();
			localize.Image = FenleVelDesignerBase.s_imageLocalize;
			localize.ToolTipText = DesignStrings.PrintPreviewControl.LocalizeToolTip;
			localize.Click += new EventHandler(localize_Click);
			mainFloatie.Items.Add(localize);

			return mainFloatie;
		}

		/// <summary>
		/// This handler and the next two each open their form as a drop-down anchored to the
		/// PreviewControlGlyph and to the floatie button that was clicked.
		/// </summary>
		private void btnImageSet_Click(object sender, EventArgs e)
		{
			Manager.ShowFormAsFloatieDropDown(Manager.FindGlyph(typeof(PreviewControlGlyph)), MainFloatie, sender as ToolStripItem, new PreviewControlImagesForm());
		}

		private void btnItemVisibility_Click(object sender, EventArgs e)
		{
			Manager.ShowFormAsFloatieDropDown(Manager.FindGlyph(typeof(PreviewControlGlyph)), MainFloatie, sender as ToolStripItem, new PreviewControlLayoutForm());
		}

		private void btnToolbarsVisible_Click(object sender, EventArgs e)
		{
			Manager.ShowFormAsFloatieDropDown(Manager.FindGlyph(typeof(PreviewControlGlyph)), MainFloatie, sender as ToolStripItem, new ToolBarForm2(Control.ToolBars));
		}

		private void localize_Click(object sender, System.EventArgs e)
		{
			// The floatie drop-down is hidden first; InOwnerDropDown is true only while Localize
			// runs and is reset in finally even if Localize throws.
			if (Manager != null)
				Manager.HideDropDown();
			try
			{
				MainFloatie.InOwnerDropDown = true;
				C1.Win.Localization.Design.LocalizeActionList.Localize(this);
			}
			finally
			{
				MainFloatie.InOwnerDropDown = false;
			}
		}

		#endregion


		#region Override

		/// <summary>
		/// Returning null inside a print preview dialog is what leaves Manager null for the rest of
		/// this designer.
		/// </summary>
		internal override GlyphManager CreateGlyphManager()
		{
			if (this.IsInsidePrintPreviewDialog)
				return null;
			return base.CreateGlyphManager();
		}


		/// <summary>
		/// Hit-testing is allowed only when the primary selection is the control, its preview pane,
		/// search panel or content panel, or an item owned by one of the six toolbars' ToolStrips;
		/// any other selection, including null, gives false.
		/// </summary>
		internal override bool AllowHitTest(GlyphBase glyph)
		{
			object primary = PrimarySelection;
			C1PrintPreviewControl ppc = this.Control;
			if (primary == ppc ||
				primary == ppc.PreviewPane ||
				primary == ppc.PreviewTextSearchPanel ||
				primary == ppc.ContentPanel)
				return true;
			ToolStripItem pit = primary as ToolStripItem;
			if (pit == null)
				return false;
			return pit.Owner == ppc.ToolBars.File.ToolStrip ||
				pit.Owner == ppc.ToolBars.Page.ToolStrip ||
				pit.Owner == ppc.ToolBars.Navigation.ToolStrip ||
				pit.Owner == ppc.ToolBars.Zoom.ToolStrip ||
				pit.Owner == ppc.ToolBars.Text.ToolStrip ||
				pit.Owner == ppc.ToolBars.Search.ToolStrip;
		}
		#endregion

		#region

		/// <summary>
		/// Finds the navigation pane's tab control.
		/// </summary>
		/// <returns>TabControl inside the Document Map.</returns>
		internal System.Windows.Forms.TabControl FindNavigationTabControl()
		{
			// Returns null when the navigation panel is missing, hidden or has zero width or
			// height; otherwise it returns the panel itself if it is a TabControl, else the first
			// TabControl found beneath it, else null.
			Control navPane = Control.PreviewNavigationPanel;
			if (navPane == null || !navPane.Visible || navPane.Width <= 0 || navPane.Height <= 0)
				return null;
			System.Windows.Forms.TabControl cntrl = navPane as System.Windows.Forms.TabControl;
			if (cntrl == null)
			{
				List<Control> ret = Util.FindChildren(navPane, typeof(TabControl));
				if (ret.Count > 0)
					cntrl = ret[0] as System.Windows.Forms.TabControl;
			}
			return cntrl;
		}


		#endregion

		#region IDesigner

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Glyphs are added only outside a dialog, where CreateGlyphManager produced a manager.
			if (!this.IsInsidePrintPreviewDialog)
			{
				Manager.Glyphs.Add(new PreviewControlGlyph(this, Manager));
				// Tab index 0 is paired with the ThumbnailViewCaption property and index 1 with
				// OutlineViewCaption.
				Manager.Glyphs.Add(new InplaceTabTextEditGlyph(this, Manager, 0, "ThumbnailViewCaption"));
				Manager.Glyphs.Add(new InplaceTabTextEditGlyph(this, Manager, 1, "OutlineViewCaption"));
				AddToolStrip(Control.ToolBars.File);
				AddToolStrip(Control.ToolBars.Page);
				// Only the Navigation and Zoom toolbars pass a group flag.
				AddToolStrip(Control.ToolBars.Navigation, FenleVelActionFlags.GoPage);
				AddToolStrip(Control.ToolBars.Zoom, FenleVelActionFlags.ZoomFactor);
				AddToolStrip(Control.ToolBars.Text);
				AddToolStrip(Control.ToolBars.Search);
				Manager.Glyphs.Add(new StatusGlyph(this, Manager));
			}
			// when in PrintPreviewDialog, add a child components.
			try
			{
				// Any exception while registering the children or setting the preview state is
				// swallowed, so the action lists are still attached and InitializeComplete still
				// runs.
				_enableDesignMode(Control.ContentPanel, "ContentPanel");
				_enableDesignMode(Control.PreviewPane, "PreviewPane");
				_enableDesignMode(Control.PreviewOutlineView, "OutlineView");
				_enableDesignMode(Control.PreviewThumbnailView, "ThumbnailView");
				_enableDesignMode(Control.PreviewTextSearchPanel, "PreviewTextSearchPanel");
				// Force display preview pane
				Control.PreviewPane.ToolsIntegrator.PreviewProgressBar.Value = 100;
				Control.PreviewPane.ToolsIntegrator.PreviewProgressBar.Visible = true;
				Control.PreviewTextSearchPanel.Visible = false;
			}
			catch
			{
			}
			DesignerActionService actionService = GetService(typeof(DesignerActionService)) as DesignerActionService;
			if (actionService != null)
			{
				// Three action lists are attached: UI actions, localization, and an About entry
				// whose product is the component itself.
				actionService.Add(component, new UiActionList(this));
				actionService.Add(component, new C1.Win.Localization.Design.LocalizeActionList(Component, this));
				actionService.Add(component, DesignerUtil.MakeAboutActionList(Component, Component));
			}
			InitializeComplete();
		}

		
		#endregion IDesigner

		#region ComponentChangeService

		protected override void ComponentChangeServiceComponentRemoving(object sender, ComponentEventArgs e)
		{
			// Children are unregistered only when this control is the component being removed;
			// other removals pass straight to the base.
			if (e.Component == Component)
			{
				_disableDesignMode(Control.PreviewPane);
				_disableDesignMode(Control.PreviewTextSearchPanel);
				_disableDesignMode(Control.PreviewThumbnailView);
				_disableDesignMode(Control.PreviewOutlineView);
				_disableDesignMode(Control.ContentPanel);
			}
			base.ComponentChangeServiceComponentRemoving(sender, e);
		}
		#endregion ComponentChangeService

		/// <summary>
		/// Overridden to disable parenting.
		/// </summary>
		/// <param name="control"></param>
		public override bool CanParent(Control control)
		{
			return false;
		}

		/// <summary>
		/// Overridden to disable parenting.
		/// </summary>
		/// <param name="designer"></param>
		public override bool CanParent(System.Windows.Forms.Design.ControlDesigner designer)
		{
			return false;
		}

		public object Document
		{
			get
			{
				// The getter prefers the preview pane designer's Document and falls back to the
				// pane's own Document when that designer is absent; it returns null when the host
				// or the pane is missing, or when any step throws.
				try
				{
					IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (host == null)
						return null;

					if (this.Control == null || this.Control.PreviewPane == null)
						return null;

					FenleVelPaneDesigner paneDesigner = host.GetDesigner(Control.PreviewPane) as FenleVelPaneDesigner;
					if (paneDesigner == null)
						return Control.PreviewPane.Document;
					else
						return paneDesigner.Document;
				}
				catch
				{
					return null;
				}
			}
			set
			{
				// A missing host or pane designer makes this chain throw, and the catch then sets
				// the value on the pane directly.
				try
				{
					((GetService(typeof(IDesignerHost)) as IDesignerHost).GetDesigner(Control.PreviewPane)
						as FenleVelPaneDesigner).Document = value;
				}
				catch
				{
					Control.PreviewPane.Document = value;
				}
			}
		}

		public new C1PrintPreviewControl Control
		{
			get
			{
				return (C1PrintPreviewControl)base.Control;
			}
		}

		// INTERNAL: need it to get PreviewPaneDesigner
		public FenleVelPaneDesigner PreviewPaneDesigner
		{
			get
			{
				// The result is null when there is no host or control, or when the pane's designer
				// is not a FenleVelPaneDesigner.
				IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));
				if (dh == null)
					return null;
				if (this.Control == null)
					return null;
				return dh.GetDesigner(this.Control.PreviewPane) as FenleVelPaneDesigner;
			}
		}

		#region EnableUI member hides from designer

		/// <summary>
		/// Delegates to the preview pane designer; without one it reads false and a set is ignored.
		/// </summary>
		public override bool EnableUI
		{
			get
			{
				var pp = this.PreviewPaneDesigner;
				return pp != null && pp.EnableUI;
			}
			set
			{
				var pp = this.PreviewPaneDesigner;
				if (pp != null)
					pp.EnableUI = value;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// These calls mirror the six AddToolStrip calls in Initialize; removing a handler that
			// was never added, as inside a dialog, has no effect.
			if (disposing && Control != null)
			{
				UnsubscribeToolStripEvents(Control.ToolBars.File.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Page.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Navigation.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Zoom.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Text.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Search.ToolStrip);
			}
			base.Dispose(disposing);
		}

		#region properties for hiding

		#region Drag&Drop

		protected override void OnDragEnter(DragEventArgs de)
		{
			de.Effect = DragDropEffects.None; // in-place editor doesn't support drag and drop
		}
		#endregion

		#region overridden methods

		/// <summary>
		/// Returning null keeps dropped or pasted components from being parented to this control.
		/// </summary>
		protected override Control GetParentForComponent(IComponent component)
		{
			return null;
		}
		/// <summary>
		/// A toolbox drop onto the control creates no components.
		/// </summary>
		protected override IComponent[] CreateToolCore(ToolboxItem tool,
			int x, int y, int width, int height, bool hasLocation,
			bool hasSize)
		{
			return new IComponent[] { };
		}

		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties(props);

			Attribute[] attrs = null;
			// Inside a print preview dialog, layout and identity properties are removed and
			// Document is marked non-browsable; outside one, Document keeps its attributes.
			if (this.IsInsidePrintPreviewDialog)
			{
				props.Remove("Name");
				props.Remove("Anchor");
				props.Remove("Location");
				props.Remove("Size");
				props.Remove("Dock");
				props.Remove("Locked");
				props.Remove("MaximumSize");
				props.Remove("MinimumSize");
				props.Remove("Modifiers");
				props.Remove("GenerateMember");
				props.Remove("Visible");
				props.Remove("Enabled");
				props.Remove("TabIndex");
				attrs = new Attribute[] 
				{ 
					new BrowsableAttribute(false)
				};
			}
			else
			{
				attrs = new Attribute[] { };
			}
			PropertyDescriptor p = (PropertyDescriptor)props["Document"];
			// Re-creating Document against the designer's type sends property-grid access through
			// this designer's Document property.
			props["Document"] = TypeDescriptor.CreateProperty(this.GetType(), p, attrs);
		}
		#endregion
		#region internal implementation

		/// <summary>
		/// Lasso selection of child controls is turned off.
		/// </summary>
		protected override bool AllowControlLasso
		{
			get { return false; }
		}
		#endregion

		#endregion
	}

	/// <summary>
	/// Base for glyphs on the print preview control; Designer is a hard cast, so the glyph's
	/// designer must be a C1PrintPreviewControlDesigner.
	/// </summary>
	abstract class PreviewGlyphBase : CustomizableAreaGlyph
	{
		public PreviewGlyphBase(FenleVelDesignerBase designer, GlyphManager manager) : base(designer, manager) { }
		public new C1PrintPreviewControlDesigner Designer
		{
			get
			{
				return (C1PrintPreviewControlDesigner)base.Designer;
			}
		}

		public new C1PrintPreviewControl Control
		{
			get
			{
				return Designer.Control;
			}
		}

	}

	// Glyph for C1PrintPreviewControl, it covers the control's client area
	// to let glyph manager know about one's existence.
	class PreviewControlGlyph : GlyphBase
	{
		public PreviewControlGlyph(FenleVelDesignerBase designer, GlyphManager manager) : base(designer, manager) { }

		/// <summary>
		/// Yields a single area, the control's client rectangle in adorner-window coordinates, or
		/// null when there is no control.
		/// </summary>
		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			return new Rectangle[] { ControlToAdornerWindow(Control.ClientRectangle) };
		}
	}
}
