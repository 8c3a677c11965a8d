/*
 * A dialog-launcher button for a ribbon group. It takes no part in quick-access toolbar
 * customization, dragging or image properties, and it reports a push-button role for
 * accessibility. ApplyStyleSet assigns the outer and inner styles and sizes the inner button
 * around the launcher glyph. UpdateStyle then fills those two dynamic styles by name from the
 * ribbon style's glyph, color and brush sets, based on the enabled, pressed and hot state. A click
 * is forwarded to the owning RibbonGroup, which raises its dialog-launcher event.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// XRibbon launcher button.
	/// </summary>
	internal class XRibbonLauncherButton : XRibbonButton 
	{
		internal XRibbonLauncherButton(IRibbonItem ribbonItem) : base(ribbonItem)
		{
		}

		#region Overriden members

		internal override bool CanBeAddedToQat { get { return false; } }
		internal override bool IsDraggable { get { return false; } }
		internal override bool SupportsImageProperty() { return false; }
		internal override bool SupportsLargeImage() { return false; }
		internal override bool SupportsMediumImage() { return false; }
		
		#region Shortcuts

		internal override Point GetKeyTipLocation(Size size, Rectangle rc)
		{
			// Centers the key tip horizontally and puts its top one third of the tip's height
			// above the bottom edge, so most of the tip hangs below the button; e.g. rc
			// (10,0,20,20) with a 12x9 tip gives lft = (20-12)/2+10 = 14 and top = 20-9/3 = 17.
			int lft = ((rc.Width - size.Width) / 2) + rc.X;
			int top = rc.Bottom - size.Height / 3;
			return new Point(lft, top);
		}

		internal override string GetItemKeyTip()
		{
			// The key tip comes from the nearest enclosing group's LauncherKeyTip, and is empty
			// when no group ancestor is found.
			XRibbonGroup g = (XRibbonGroup)GetParentOfType(typeof(XRibbonGroup));
			return (g != null) ? g.LauncherKeyTip : string.Empty;
		}

		internal override string GetItemKeyLabel()
		{
			return string.Empty;
		}

		#endregion

		#region Accessibility

		protected override AccessibleRole AccRole { get { return AccessibleRole.PushButton; } }

		protected override string AccName
		{
			get
			{
				RibbonGroup g = RibbonItem as RibbonGroup;
				// Uses the accessible name of the group's view element when the item is a
				// RibbonGroup, otherwise the base name.
				return (g != null) ? ((IRibbonAccessibleElement)g.XRibbonGroup).Name : base.AccName;
			}
		}
		
		protected override string AccDefaultAction { get { return "Press"; } }

		#endregion
		
		#region Style

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet s = rs.ColorSet;
			switch (ds.Name)
			{
				case "LauncherInner":
					// Disabled is tested first, so a disabled button gets only the disabled glyph
					// and no pressed or hot background, whatever those flags say.
					if (!IsEnabled)
					{
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.DialogLauncher, s[StyleColor.GlyphDisabled], ds.RightToLeft);
					}
					else if (IsPressed)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.DialogLauncher, s[StyleColor.GlyphPressed], ds.RightToLeft);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.DialogLauncher, s[StyleColor.GlyphHot], ds.RightToLeft);
					}
					else
					{
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.DialogLauncher, s[StyleColor.Glyph], ds.RightToLeft);
					}
					return true;
				// The outer part only changes its background for pressed or hot; in other states
				// the brush is left as the style set it.
				case "LauncherOuter":
					if (IsPressed)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					return true;
			}
			// Returning false for any other style name lets the caller know this element did not
			// handle it.
			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			Style = xss[XGroupStyles.LauncherOuter];
			Button.Style = xss[XGroupStyles.LauncherInner];
			Size gs = xss.RibbonStyle.GlyphSet.GetSize(StyleGlyph.DialogLauncher);
			// The inner button size is the glyph size grown by the inner style's insets, so the
			// launcher follows the glyph set's size.
			Button.Size = Button.Style.Inflate(gs);
		}

		#endregion

		internal override Rectangle GetLabelRect(XView xView) { return Rectangle.Empty; }

		internal override void PerformClick()
		{
			// Invoke event specific to RibbonGroup as 
			// this event is not available at the RibbonItem level
			(RibbonItem as RibbonGroup)?.RaiseDialogLauncherClick();
		}

		#endregion
	}
}
