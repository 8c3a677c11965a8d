/*
 * Designs a FenleVelThumbnailView by adding a single glyph for it. The glyph's floatie offers
 * appearance and behavior buttons, and each button opens a fresh form as a drop-down from the
 * clicked button.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Util.Design.Floaties;
using C1.Win.Preview;
using SmartAssembly.Attributes;
using System.Windows.Forms;
using System;

namespace C1.Win.FenleVel.Design
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FenleVelThumbnailViewDesigner : FenleVelPartDesignerBase
	{
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Called after the base Initialize, which may already have added the glyph through
			// AddGlyphs.
			InitializeComplete();
		}

		public FenleVelThumbnailView Control
		{
			get
			{
				// Null when the component is not a FenleVelThumbnailView.
				return Component as FenleVelThumbnailView;
			}
		}

		protected override void AddGlyphs(GlyphManager manager)
		{
			base.AddGlyphs(manager);

			// The manager may be the parent preview designer's, so an embedded thumbnail view adds
			// its glyph there.
			manager.Glyphs.Add(new ThumbnailViewGlyph(this, manager));
		}
	}

	/// <summary>
	/// Glyph for the whole thumbnail view, with status text and tooltips taken from the thumbnail
	/// design strings.
	/// </summary>
	internal class ThumbnailViewGlyph : CustomizableControlGlyph
	{
		public ThumbnailViewGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}

		public override string StatusText
		{
			get
			{
				return DesignStrings.Thumbnails.StatusText;
			}
		}

		protected override PopupFloatie MakeFloatie()
		{
			// Two buttons, appearance then behavior, appear in that order on the popup.
			var floatie = new PopupFloatie(this);

			var btnAppearance = new ToolStripButton(
				FenleVelDesignerBase.s_imagePreviewPaneAppearance);
			btnAppearance.Click += btnThumbnailViewAppearance_Click;
			btnAppearance.ToolTipText = DesignStrings.Thumbnails.AppearanceToolTip;
			floatie.Items.Add(btnAppearance);

			var btnBehavior = new ToolStripButton(
				FenleVelDesignerBase.s_imagePreviewPaneBehavior);
			btnBehavior.Click += btnThumbnailViewBehavior_Click;
			btnBehavior.ToolTipText = DesignStrings.Thumbnails.BehaviorToolTip;
			floatie.Items.Add(btnBehavior);

			return floatie;
		}

		private void btnThumbnailViewAppearance_Click(object sender, EventArgs e)
		{
			// A new form is built on every click rather than reused.
			Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem,
				new ThumbnailViewAppearanceForm());
		}

		private void btnThumbnailViewBehavior_Click(object sender, EventArgs e)
		{
			Manager.ShowFormAsFloatieDropDown(this, Floatie, sender as ToolStripItem,
				new ThumbnailViewBehaviorForm());
		}
	}
}
