/*
 * Designs a FenleVelTextSearchPanel by adding glyphs for it. One panel glyph offers a floatie with
 * appearance and behavior forms. In-place text-edit glyphs let the user retype the captions of the
 * panel's child controls and the two search-result column headers directly on the design surface.
 * Each in-place glyph is paired with the name of the panel property that stores its caption.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Design.Floaties;
using C1.Win.Preview;
using C1.Win.Util.Design;

using SmartAssembly.Attributes;

namespace C1.Win.FenleVel.Design
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FenleVelTextSearchPanelDesigner : FenleVelPartDesignerBase
	{
		public override	void	Initialize(IComponent component)
		{
			base.Initialize(component);

			// Runs after the base has added glyphs and action lists, so completion sees a fully
			// set-up designer.
			InitializeComplete();
		}

		public			FenleVelTextSearchPanel		Control
		{
			get
			{
				// Null when the component is not a FenleVelTextSearchPanel.
				return Component as FenleVelTextSearchPanel;
			}
		}

		protected override	void	AddGlyphs(GlyphManager manager)
		{
			// The base calls AddGlyphs only when a manager is found; Control is dereferenced below
			// without a check, so the component must be a FenleVelTextSearchPanel.
			base.AddGlyphs(manager);

			// The panel glyph is added first, ahead of the in-place caption glyphs; the list-view
			// glyphs take column indexes 0 and 1 for the text and page headers.
			manager.Glyphs.Add(new TextSearchPanelGlyph(this, manager));

			// Search button
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.SearchButton, "SearchButtonText"));
			// Hide button
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.HideButton, "HideButtonText"));
			// FindWhat label
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.FindWhatLabel, "FindWhatText"));
			// MatchCase button
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.MatchCaseCheckBox, "MatchCaseText"));
			// MatchWord button
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.MatchWordCheckBox, "MatchWordText"));
			// SearchUp button
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.SearchUpCheckBox, "SearchUpText"));
			// SearchResults header captions
			// Text column
			manager.Glyphs.Add(new InplaceListViewCaptionTextEditGlyph(this, manager, Control.SearchResultsListView, 0, "TextCaptionText"));
			// Page column
			manager.Glyphs.Add(new InplaceListViewCaptionTextEditGlyph(this, manager, Control.SearchResultsListView, 1, "PageCaptionText"));
		}
	}

	/// <summary>
	/// Glyph for the panel as a whole; its status text and floatie come from the text-search design
	/// strings.
	/// </summary>
	internal class TextSearchPanelGlyph : CustomizableControlGlyph
	{
		public TextSearchPanelGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}

		public override	string	StatusText
		{
			get
			{
				return DesignStrings.TextSearch.StatusText;
			}
		}

		protected override PopupFloatie MakeFloatie()
		{
			// Each button opens a fresh form as a drop-down anchored on this glyph's floatie.
			PopupFloatie floatie = new PopupFloatie(this);

			ToolStripButton btnAppearance = new ToolStripButton(
				FenleVelDesignerBase.s_imagePreviewPaneAppearance);
			btnAppearance.Click += btnTextSearchPanelAppearance_Click;
			btnAppearance.ToolTipText = DesignStrings.TextSearch.AppearanceToolTip;
			floatie.Items.Add(btnAppearance);

			ToolStripButton btnBehavior = new ToolStripButton(
				FenleVelDesignerBase.s_imagePreviewPaneBehavior);
			btnBehavior.Click += btnTextSearchPanelBehavior_Click;
			btnBehavior.ToolTipText = DesignStrings.TextSearch.BehaviorToolTip;
			floatie.Items.Add(btnBehavior);

			return floatie;
		}

		private void btnTextSearchPanelAppearance_Click(object sender, EventArgs e)
		{
			// Opens a new appearance form as a drop-down from the clicked button.
			Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem,
				new TextSearchPanelAppearanceForm());
		}

		private void btnTextSearchPanelBehavior_Click(object sender, EventArgs e)
		{
			// Opens a new behavior form as a drop-down from the clicked button.
			Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem,
				new TextSearchPanelBehaviorForm());
		}
	}
}
