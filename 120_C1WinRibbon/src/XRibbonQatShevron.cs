/*
 * The chevron at the end of the quick access toolbar, which opens a drop-down pane of toolbar
 * controls. It uses the same layout as the customize drop-down: an arrow image inside a drop-down
 * button. It reports "00" as its final key tip only while visible and enumerates key tips from its
 * pane's items. When the toolbar is below the ribbon, its background and arrow use ordinary ribbon
 * brushes and colors; otherwise they use form title-bar ones. _pane is set by CreateDropDownPane
 * and read by EnumerateKeyTipElements.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// XRibbon quick access toolbar drop-down button.
	/// </summary>
	internal class XRibbonQatShevron : XRibbonDropDownBase
	{
		#region Elements
		private ImageElement _arrowElement;
		private XRibbonQatShevronPane _pane;
		#endregion

		internal XRibbonQatShevron(IRibbonItem ribbonItem) : base(ribbonItem)
		{
			_arrowElement = new ImageElement();
			DropDownButton.Children.Add(_arrowElement);
			Children.Add(DropDownButton);
			ToolTip = Strings.RibbonCustomization.MoreControls;
		}

		#region Shortcuts

		internal override string GetFinalKeyTip()
		{
			string s = string.Empty;
			// A hidden chevron reports an empty key tip, so it gets none.
			if (IsVisible) s = "00";
			return s;
		}

		internal override void EnumerateKeyTipElements(System.Collections.Generic.List<IKeyTipOwner> list)
		{
			// Key tips come from the items of the pane created in CreateDropDownPane.
			RibbonUtil.EnumKeyTipElements(list, _pane.Items);
		}

		#endregion

		#region Accessibility

		protected override string AccName { get { return "More Controls"; } }

		#endregion

		#region Overriden members

		internal override bool CanBeAddedToQat { get { return false; } }
		internal override bool IsDraggable { get { return false; } }
		internal override bool SupportsImageProperty() { return false; }
		internal override bool SupportsLargeImage() { return false; }
		internal override bool SupportsMediumImage() { return false; }

		internal override Element ContentElement { get { return DropDownButton; } }

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			_pane = new XRibbonQatShevronPane(this);
			return _pane;
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new QatShevronPopupForm(this);
		}

		#region Style
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet s = rs.ColorSet;
			StyleColor sc;
			switch (ds.Name)
			{
				case "QatShevron":
					// Only the BelowRibbon flag chooses between the ordinary and the form brushes;
					// dropped-down beats hot in both branches.
					if (((C1Ribbon)RibbonItem.RibbonControl).Qat.BelowRibbon)
					{
						if (IsDroppedDown)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						else if (IsHot)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else if (IsDroppedDown)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
					else if (IsHot)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
					return true;

				case "QatDropDownArrow":
					if (((C1Ribbon)RibbonItem.RibbonControl).Qat.BelowRibbon)
					{
						// Below the ribbon the arrow has a drop-down arrow color for each state;
						// otherwise only enabled and disabled are distinguished.
						if (IsDroppedDown) sc = StyleColor.DropDownArrowPressed;
						else if (IsHot) sc = StyleColor.DropDownArrowHot;
						else if (IsEnabled) sc = StyleColor.DropDownArrow;
						else sc = StyleColor.DropDownArrowDisabled;
					}
					else
					{
						if (IsEnabled) sc = StyleColor.FormItemText;
						else sc = StyleColor.DropDownArrowDisabled;
					}
					// The style's right-to-left setting is passed to the glyph lookup, unlike the
					// customize arrow, which passes false.
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.QatChevron, s[sc], ds.RightToLeft);
					return true;
			}
			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			DropDownButton.SetFlags(ElementFlags.ParentHot, true);
			RibbonStyle rs = xss.RibbonStyle;
			// layout width based on presence of other elements
			Style = xss[XQatStyles.QatDropDownOuter];
			DropDownButton.Style = xss[XQatStyles.QatShevron];
			// The button height is the QAT item height constant converted to device units.
			DropDownButton.Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.QatItemHeight]);
			_arrowElement.Style = xss[XQatStyles.QatDropDownArrow];
			_arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.QatChevron);
		}

		protected override void ProcessPressedChanged()
		{
			// Copies the drop-down button's pressed state onto the arrow image so its style can
			// follow it.
			_arrowElement.IsPressed = DropDownButton.IsPressed;
		}
		#endregion

		#endregion
	}
}
