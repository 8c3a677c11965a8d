/*
 * Draws a group's dialog launcher: a small button that cannot be dragged, added to the Quick
 * Access Toolbar or given an image, and whose click raises the dialog-launcher event of its
 * RibbonGroup. Its key tip comes from the enclosing group element and its accessible name from the
 * group. Styling paints the launcher glyph in colors for the pressed, hot, normal or disabled
 * state.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonLauncherButton : XRibbonButton
	{
		internal XRibbonLauncherButton(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		internal override bool CanBeAddedToQat
		{
			get
			{
				return false;
			}
		}

		internal override bool IsDraggable
		{
			get
			{
				return false;
			}
		}
		internal override bool SupportsImageProperty()
		{
			return false;
		}
		internal override bool SupportsLargeImage()
		{
			return false;
		}

		internal override Point GetKeyTipLocation(Size size, Rectangle rc)
		{
			int x = (rc.Width - size.Width) / 2 + rc.X;
			// Same centering as the group button but one pixel lower. For example, rc =
			// (0,0,16,16) and a 12x9 tip give x = (16-12)/2 = 2 and y = 16-3 = 13.
			int y = rc.Bottom - size.Height / 3;
			return new Point(x, y);
		}

		internal override string GetItemKeyTip()
		{
			// Searches the ancestors for the group element; without one, the launcher has no key
			// tip.
			XRibbonGroup group = (XRibbonGroup)GetParentOfType(typeof(XRibbonGroup));
			if (group != null)
			{
				return group.LauncherKeyTip;
			}
			return string.Empty;
		}

		internal override string GetItemKeyLabel()
		{
			return string.Empty;
		}

		#region AccessibilityManagement
		protected override AccessibleRole AccRole
		{
			get
			{
				return AccessibleRole.PushButton;
			}
		}

		protected override string AccName
		{
			get
			{
				// When the owning item is a group, the group element's accessible name is reused.
				RibbonGroup g = RibbonItem as RibbonGroup;
				if (g != null)
				{
					return ((IRibbonAccessibleElement)(g.XRibbonGroup)).Name;
				}
				return base.AccName;
			}
		}

		protected override string AccDefaultAction
		{
			get
			{
				return "Press";
			}
		}
		#endregion

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet csrs = rs.ColorSet;
			
			switch (ds.Name)
			{
				case "LauncherInner":
					if (IsEnabled)
					{
						if (IsPressed)
						{
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
							ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.DialogLauncher, csrs[StyleColor.GlyphPressed], ds.RightToLeft);
						}
						else
						{
							if (IsHot)
							{
								ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
								ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.DialogLauncher, csrs[StyleColor.GlyphHot], ds.RightToLeft);
							}
							else
							{
								ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.DialogLauncher, csrs[StyleColor.Glyph], ds.RightToLeft);
							}
						}
					}
					else
					{
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.DialogLauncher, csrs[StyleColor.GlyphDisabled], ds.RightToLeft);
					}
					return true;
				case "LauncherOuter":
					// The outer box is filled only when pressed or hot, and unlike the inner box
					// it does not check IsEnabled.
					if (IsPressed)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					}
					else
					{
						if (IsHot)
						{
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
						}
					}
					return true;
				default:
					return false;
			}
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			Style = xss[XGroupStyles.LauncherOuter];
			Button.Style = xss[XGroupStyles.LauncherInner];

			Size size = xss.RibbonStyle.GlyphSet.GetSize(StyleGlyph.DialogLauncher);
			Button.Size = Button.Style.Inflate(size);
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			Style = theme[GroupStyles.LauncherOuter];
			Button.Style = theme[GroupStyles.LauncherInner];
			// The button takes the size of the theme's launcher image, scaled.
			Button.Size = Util.SizeScale(Button.Style.BackImage.Size);
		}

		internal override System.Drawing.Rectangle GetLabelRect(XView xView)
		{
			// The launcher reports no label area.
			return Rectangle.Empty;
		}

		internal override void RaiseClick()
		{
			// Only a RibbonGroup owner raises the dialog-launcher event; for any other item the
			// click does nothing.
			RibbonGroup group = RibbonItem as RibbonGroup;
			if (group != null)
			{
				group.RaiseDialogLauncherClick();
			}
		}
	}	// class XRibbonLauncherButton
}
