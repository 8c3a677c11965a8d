/*
 * The application-menu button of a ribbon. It is a drop-down element whose button holds an icon, a
 * text label and an arrow, and whose drop-down is an XRibbonAppMenuPane shown in an
 * AppMenuPopupForm. Initialize builds the three children hidden. ApplyStyleSet then assigns
 * styles, height and the measured text width, while UpdateContent and the Text setter decide which
 * children show. UpdateStyle recolors the button and its text from the enabled, dropped-down and
 * hot states, and key tips are gathered from the pane's lists.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.Ribbon
{
  internal class XRibbonAppMenu : XRibbonDropDownBase
  {
    #region creation

    /// <summary>
    /// Assigned only in CreateDropDownPane; EnumerateKeyTipElements reads it, so the pane must
    /// exist before key tips are enumerated.
    /// </summary>
    XRibbonAppMenuPane _appMenuPane;
    IconElementWithStates _iconElement;
    RibbonTextElement _textElement;
    ImageElement _arrowElement;

    internal XRibbonAppMenu(IRibbonItem ribbonItem)
      : base(ribbonItem)
    {
    }

    protected override void Initialize()
    {
      base.Initialize();

      // The icon, text and arrow all start hidden; UpdateIconElement, the Text setter and
      // UpdateContent turn them on later.
      _iconElement = new IconElementWithStates(RibbonItem);
      _iconElement.Visible = false;
      DropDownButton.Children.Add(_iconElement);

      _textElement = new RibbonTextElement();
      DropDownButton.Children.Add(_textElement);
      _textElement.Visible = false;

      _arrowElement = new ImageElement();
      DropDownButton.Children.Add(_arrowElement);
      _arrowElement.Visible = false;

      Children.Add(DropDownButton);
    }

    internal override void Dispose()
    {
      base.Dispose();
    }
    #endregion

    #region overrides
    internal override bool IsDraggable
    {
      get { return false; }
    }

    internal override bool SupportsImageProperty() { return true; }
    internal override bool SupportsLargeImage() { return true; }

    internal override System.Drawing.Point GetKeyTipLocation(Size size, Rectangle rc)
    {
      // Centers the tip horizontally. The vertical position depends on the mode: for rc =
      // (10,20,40,24) and a 12-wide tip, x = 14+10 = 24, and y = 18+20+1 = 39 normally, or 16+20
      // minus one scaled unit in TopAppMenuMode.
      int x = (rc.Width - size.Width) / 2 + rc.X;
      int y;

      XRibbon xRibbon = XRibbon;
      if (xRibbon == null || !xRibbon.TopAppMenuMode) {
        y = rc.Height * 3 / 4 + rc.Y + 1;
      }
      else {
        y = rc.Height * 2 / 3 + rc.Y - RibbonItem.LogicalToDeviceUnits(1);
      }
      return new System.Drawing.Point(x, y);
    }

    internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
    {
      // Key tips come in a fixed order: left-pane items, then each visible, hit-testable
      // right-pane list item followed by its buttons, then the extra items.
      RibbonUtil.EnumKeyTipElements(list, _appMenuPane.GetElements(ItemListType.Items));
      foreach (Element elt in _appMenuPane.GetElements(ItemListType.RightPaneItems)) {
        XRibbonListItem xListItem = elt as XRibbonListItem;
        if (xListItem != null && xListItem.Visible && xListItem.HitTestable) {
          list.Add(xListItem);
          xListItem.EnumerateButtons(list);
        }
      }
      RibbonUtil.EnumKeyTipElements(list, _appMenuPane.GetElements(ItemListType.ExtraItems));
    }
    #endregion
    #region Accessibility

    protected override AccessibleRole AccRole
    {
      get { return AccessibleRole.ButtonDropDownGrid; }
    }
    protected override string AccName
    {
      get
      {
        // Falls back to a fixed name when there is no text; otherwise the mnemonic prefix is
        // stripped from the text.
        if (Text.Length > 0) {
          return Util.RemoveHotKeyPrefix(Text);
        }
        else {
          return "Application Button"; 
        }
      }
    }
    protected override string AccDefaultAction
    {
      get { return "Press"; }
    }

    #endregion
    #region public
    internal XRibbonAppMenuPane XRibbonAppMenuPane
    {
      get { return _appMenuPane; }
    }

    internal void UpdateContent()
    {
      // The text shows only if it is non-empty, the arrow is forced visible, and the icon is reset
      // to the small size.
      _textElement.Visible = _textElement.Text.Length > 0;
      _arrowElement.Visible = true;
      SwitchToSmallImage();

    }

    internal bool HasImage
    {
      // True once the icon element holds something other than its default image; UpdateIconElement
      // uses it to decide whether the icon shows.
      get { return !_iconElement.IsDefaultImage; }
    }

    protected void UpdateIconElement()
    {
      _iconElement.Visible = HasImage;
    }

    internal string Text
    {
      get
      {
        return _textElement.Text;
      }
      set
      {
        // Null is stored as empty so the Length checks hold. Visibility and width are recomputed
        // only when the text actually changes.
        if (value == null) { value = String.Empty; }
        if (Text != value) {
          _textElement.Text = value;
          _textElement.Visible = value.Length > 0;
          SetPreferredTextWidth();
        }
      }
    }

    internal void TestForDoubleClick()
    {
      // Ticks are 100 ns units, so 10,000 per millisecond. With a 500 ms DoubleClickTime the limit
      // is 5,000,000 ticks since DropDownTick.
      if (DateTime.UtcNow.Ticks - DropDownTick < 10_000L * SystemInformation.DoubleClickTime) {
        DoubleClickElement();
      }
    }

    AppMenuAppearance _appearance;

    internal AppMenuAppearance Appearance
    {
      get { return _appearance; }
      set {
        // Setting a new appearance closes any open drop-down first; assigning the same value does
        // nothing.
        if (_appearance != value) {
          IsDroppedDown = false;
          _appearance = value;
        }
      }
    }

    #endregion

    #region implementations

    internal override Image GetActualImage()
    {
      return _iconElement.GetActualImage();
    }

    internal override string GetItemKeyLabel()
    {
      return Text;
    }

    internal override XRibbonDropDownPane CreateDropDownPane()
    {
      _appMenuPane = new XRibbonAppMenuPane(this);
      return _appMenuPane;
    }

    internal override BasePopupForm CreatePopupForm()
    {
      return new AppMenuPopupForm(this);
    }

    internal override void DoubleClickElement()
    {
      base.DoubleClickElement();
      RaiseDoubleClick();
    }

    internal override void SwitchToSmallImage()
    {
      // 16 logical units, scaled to device units; this also refreshes the icon's visibility.
      int size = RibbonItem.LogicalToDeviceUnits(16);
      _iconElement.ChangeSize(new Size(size, size));
      UpdateIconElement();
    }

    /// <summary>
    /// Does nothing here; only the small and large sizes resize the icon.
    /// </summary>
    internal virtual void SwitchToMediumImage()
    {
    }

    internal virtual void SwitchToLargeImage()
    {
      int size = RibbonItem.LogicalToDeviceUnits(32);
      _iconElement.ChangeSize(new Size(size, size));
      UpdateIconElement();
    }

    protected override bool UpdateStyle(DynamicStyle ds, Element te)
    {
      // Returns true for the three app-button style names it fills and false for any other.
      // Disabled takes precedence over pressed, and pressed over hot.
      XStyleSet xss = (XStyleSet)ds.Owner;
      RibbonStyle rs = xss.RibbonStyle;
      switch (ds.Name) {
        case "AppButton":
          if (!IsEnabled) {
            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButtonDisabled);
            break;
          }
          if (IsDroppedDown) {
            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButtonPressed);
          }
          else if (IsHot) {
            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButtonHot);
          }
          else {
            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppButton);
          }
          break;

        case "AppButtonText":
          if (!IsEnabled) {
            ds.ForeColor = rs.ColorSet[StyleColor.AppButtonDisabledText];
          }
          else if (IsDroppedDown) {
            ds.ForeColor = rs.ColorSet[StyleColor.AppButtonPressedText];
          }
          else if (IsHot) {
            ds.ForeColor = rs.ColorSet[StyleColor.AppButtonHotText];
          }
          else {
            ds.ForeColor = rs.ColorSet[StyleColor.AppButtonText];
          }
          // The font follows only the hot state, so a hot but disabled button still gets the hot
          // font.
          te.Style.Font = xss[IsHot ? XAppMenuStyles.AppButtonHotText : XAppMenuStyles.AppButtonText].Font;

          break;

        case "AppButtonImage":
          // The image style takes the normal text color whatever the button's state.
          ds.ForeColor = rs.ColorSet[StyleColor.AppButtonText];
          return true;

        default:
          return false;
      }
      return true;
    }

    protected void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
    {
      // With no style, c stays Transparent (alpha 0), so the icon keeps its current fore color; a
      // palette color is applied only when it has nonzero alpha.
      Color c = Color.Transparent;
      if (rs != null) {
        c = rs.GetPaletteColor(pal);
      }

      if (c.A != 0) {
        _iconElement.Style.ForeColor = c;
      }

      _iconElement.ShowAsMonochrome = ShowAsMonochrome.UseStyleSheet;
      IconSet iconSet = GetIconSet();
      // The icon set is registered as the Normal visual state group only when one exists; without
      // it, visibility is not refreshed here.
      if (iconSet != null) {
        _iconElement.AddVisualStateGroup(IconVisualState.Normal, iconSet);
        UpdateIconElement();
      }

      _iconElement.AllowImageScaling = AllowImageScaling;
    }

    void SetPreferredTextWidth()
    {
      C1Ribbon cRibbon = (C1Ribbon)RibbonItem.RibbonControl;
      // Returns early only when there is no ribbon control and the designer is active.
      if (cRibbon == null && IsDesignMode()) { return; }  // appMenu is not ready - ignore
      XStyleSet xss = cRibbon.XRibbon.XStyleSet;
      Style tStyle = xss[XAppMenuStyles.AppButtonText];
      Size size = TextRenderer.MeasureText(Text, tStyle.Font);
      Style hotStyle = xss[XAppMenuStyles.AppButtonHotText];
      Size hotSize = TextRenderer.MeasureText(Text, hotStyle.Font);
      // Measures the text in both the normal and hot fonts and keeps the wider result with its own
      // style padding, so the width also fits the hot font.
      if (hotSize.Width > size.Width) {
        tStyle = hotStyle;
        size = hotSize;
      }
      size = tStyle.Inflate(size);
      _textElement.Width = size.Width;
    }


    internal override void ApplyStyleSet(XStyleSet xss)
    {
      RibbonStyle rs = xss.RibbonStyle;
      UpdateImages(rs, StyleImagePalette.RibbonItem);

      C1Ribbon ownerControl = RibbonItem.RibbonControl as C1Ribbon;
      // The height constant depends on the tab header row: TopAppMenuRowMode when it is hidden,
      // TopAppMenuMode otherwise.
      Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[ownerControl.HideTabHeaderRow ? StyleConst.TopAppMenuRowMode : StyleConst.TopAppMenuMode]);

      Style = xss[XCommonStyles.SpreadContents];

      _iconElement.Style = xss[XAppMenuStyles.AppButtonImage];

      _textElement.Height = -1;
      // A copy is used, so edits to this element's style do not change the shared style in the
      // set.
      _textElement.Style = xss[XAppMenuStyles.AppButtonText].Clone();
      SetPreferredTextWidth();

      _arrowElement.Visible = false;

      DropDownButton.Style = xss[XAppMenuStyles.AppButton];
      DropDownButton.Height = DropDownButton.Width = -1;

      // Only an open popup has its background refreshed, made fully opaque.
      if (IsDroppedDown)
        PopupForm.BackColor = rs.ColorSet[StyleColor.DropDownBackground].MakeOpaque();

      SwitchToSmallImage();
    }

    protected override void OnStateChanged(ElementFlags oldFlags)
    {
      base.OnStateChanged(oldFlags);
      // Asks the ribbon control to update when the HandleMouseState flag flips in either
      // direction.
      if (RibbonItem != null && GetFlags(ElementFlags.HandleMouseState) != ((oldFlags & ElementFlags.HandleMouseState) == ElementFlags.HandleMouseState)) {
        IRibbonControl r = RibbonItem.RibbonControl;
        if (r != null) {
          r.Update(true, true);
        }
      }
    }

    internal virtual void RaiseDoubleClick()
    {
      // The event is forwarded only when the owning item is a RibbonApplicationMenu; otherwise the
      // double click is dropped.
      RibbonApplicationMenu rb = RibbonItem as RibbonApplicationMenu;
      if (rb != null) {
        rb.RaiseDoubleClick();
      }
    }
    #endregion
  }
}
