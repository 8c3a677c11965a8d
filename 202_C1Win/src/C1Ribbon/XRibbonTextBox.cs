/*
 * Hosts a WinForms TextBox inside a ribbon element tree made of an optional small image, a label
 * and a panel that wraps the sizable text box element. Initialize builds that tree and subscribes
 * to the TextBox events. Those handlers copy typed text into the item's shared text box and raise
 * events on the owning RibbonTextBox item. They also track a pending edit, using _previousText as
 * the baseline and the TextChanged flag, so the edit is committed on Enter or focus loss and
 * rolled back on Escape. Styling follows one of two paths, ApplyStyleSet for an XStyleSet or
 * ApplyTheme for a RibbonTheme, and each path picks heights and styles by where the item is
 * hosted. UpdateGroupSizing and UpdateBackground then adjust margins, label visibility and hot
 * backgrounds as the state changes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
  class XRibbonTextBox : XRibbonElement, IMnemonicElement, IKeyTipOwner, ITextBoxHolder
  {
    /// <summary>
    /// Hidden until an image is assigned; UpdateImage shows it only when a source image exists.
    /// </summary>
    private ImageElement _imageElement;
    private AeroTextElement _labelElement;
    private SizableTextBoxElement _textBoxElement;
    private TextBoxPanel _textBoxPanel;
    /// <summary>
    /// Read by both styling paths: ApplyStyleSet clones the box style and ApplyTheme writes all
    /// three state styles to match this value.
    /// </summary>
    private HorizontalAlignment _textAlign;
    /// <summary>
    /// The view whose tooltip currently has an entry for the inner TextBox, kept so that entry can
    /// be cleared when the text or the host view changes.
    /// </summary>
    private XView _toolTipHolder;
    /// <summary>
    /// Text at the moment focus arrived or at the last commit; OnCancelChanges restores it on
    /// Escape.
    /// </summary>
    private string _previousText;
    /// <summary>
    /// Unscaled left margin placed before the text box panel when the label is shown; it is scaled
    /// with Util.Scale when applied.
    /// </summary>
    private int _gapBeforeTextArea;
    private string _keyTip = string.Empty;

    internal XRibbonTextBox(IRibbonItem ribbonItem)
      : base(ribbonItem)
    {
    }

    protected override void Initialize()
    {
      base.Initialize();

      _imageElement = new ImageElement();
      _labelElement = new AeroTextElement(null);
      _textBoxElement = new SizableTextBoxElement(this);
      // The panel sits between this element and the text box element, so its style supplies the
      // border, back image and margins around the text area.
      _textBoxPanel = new TextBoxPanel(this);

      Children.Add(_imageElement);
      Children.Add(_labelElement);
      Children.Add(_textBoxPanel);
      _textBoxPanel.Children.Add(_textBoxElement);

      // Both start hidden; Label's setter and UpdateImage make them visible once there is text or
      // an image to show.
      _imageElement.Visible = false;
      _labelElement.Visible = false;
      // Style for _textBoxElement is set in ApplyTheme.

      TextBox box = _textBoxElement.TextBox;
      box.TextChanged += new EventHandler(TextBox_TextChanged);
      box.GotFocus += new EventHandler(TextBox_GotFocus);
      // Leave and LostFocus both go to the same handler. The second call commits nothing because
      // TextChanged is already cleared, and it raises no event because HasFocus is already false.
      box.Leave += new EventHandler(TextBox_LostFocus);
      box.LostFocus += new EventHandler(TextBox_LostFocus);
      box.KeyDown += new KeyEventHandler(TextBox_KeyDown);
      box.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
      box.KeyUp += new KeyEventHandler(TextBox_KeyUp);
      box.MouseDown += new MouseEventHandler(TextBox_MouseDown);
      box.MouseUp += new MouseEventHandler(TextBox_MouseUp);
      box.ParentChanged += new EventHandler(TextBox_ParentChanged);
    }

    internal override void Dispose()
    {
      // The flag marks the current small image as owned by this element, so it is disposed here
      // before the base teardown.
      if (DisposeSmallImage)
      {
        _imageElement.Image.Dispose();
        DisposeSmallImage = false;
      }
      base.Dispose();
    }

    internal override bool SupportsImageProperty()
    {
      return true;
    }

    #region IMnemonicElement

    /// <summary>
    /// An access key puts focus in the text box with all text selected, and the key counts as
    /// handled.
    /// </summary>
    bool IMnemonicElement.HandleMnemonic()
    {
      _textBoxElement.FocusAndSelectAll();
      return true;
    }

    #endregion

    #region IKeyTipOwner interface

    string IKeyTipOwner.GetKeyTip()
    {
      return GetFinalKeyTip();
    }

    Point IKeyTipOwner.GetLocation(Size size, Rectangle rc)
    {
      return GetKeyTipLocation(size, rc);
    }

    /// <summary>
    /// Focuses the box and selects its text; returning null means no further key tip level opens
    /// after this one.
    /// </summary>
    IKeyTipGenerator IKeyTipOwner.PerformAction()
    {
      _textBoxElement.FocusAndSelectAll();
      return null;
    }

    internal string KeyTip
    {
      get { return _keyTip; }
      set { _keyTip = value; }
    }

    internal override string GetItemKeyTip()
    {
      return _keyTip;
    }

    internal override string GetItemKeyLabel()
    {
      return Label;
    }

    #endregion

    #region ITextBoxHolder interface

    bool ITextBoxHolder.Focused
    {
      get { return Focused; }
    }
    RibbonItem ITextBoxHolder.RibbonItem
    {
      get { return (RibbonItem)RibbonItem; }
    }

    #endregion

    #region Accessibility

    protected override AccessibleRole AccRole
    {
      get { return AccessibleRole.Grouping; }
    }

    protected override string AccName
    {
      get
      {
        // The hotkey prefix is stripped from the label for the accessible name; an empty label
        // falls back to the base name.
        return (Label.Length > 0) ? Util.RemoveHotKeyPrefix(Label) : base.AccName;
      }
    }
    protected override string AccValue
    {
      get { return ((RibbonTextBox)RibbonItem).Text; }
      // Accessibility clients can change the text only while the element is enabled and either
      // visible or auto-hidden; otherwise the value is ignored.
      set
      {
        if (IsEnabled && (IsVisible || AutoHidden))
          ((RibbonTextBox)RibbonItem).Text = value;
      }
    }
    protected override ArrayList AccChildren
    {
      // Exposes the inner text box element as the only accessible child.
      get { return new ArrayList { _textBoxElement }; }
    }

    #endregion

    #region Properties

    internal TextBox TextBox
    {
      get { return _textBoxElement.TextBox; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether text in the text box is read-only.
    /// </summary>
    internal bool ReadOnly
    {
      get { return _textBoxElement.ReadOnly; }
      set { _textBoxElement.ReadOnly = value; }
    }

    internal override string ToolTip
    {
      get { return base.ToolTip; }
      // Changes only when the value differs. If the host view has changed, the old holder's entry
      // for the TextBox is removed first. The new view is then registered and remembered only when
      // the text is non-empty, so setting an empty string leaves no holder.
      set
      {
        if (base.ToolTip != value)
        {
          base.ToolTip = value;
          XView view = HostControl as XView;
          if (view != _toolTipHolder && _toolTipHolder != null)
          {
            if (_toolTipHolder.ShowToolTips)
              _toolTipHolder.EffectiveTooltip.SetToolTipInt(TextBox, null);
            _toolTipHolder = null;
          }
          if (view != null && view.ShowToolTips)
          {
            view.EffectiveTooltip.SetToolTipInt(TextBox, value);
            _toolTipHolder = !String.IsNullOrEmpty(value) ? view : null;
          }
        }
      }
    }

    internal string Label
    {
      get { return _labelElement.Text; }
      set
      {
        if (_labelElement.Text != value)
        {
          _labelElement.Text = value;
          // Showing the label depends only on non-empty text, and ReapplyTheme then restyles so
          // heights and padding follow the new visibility.
          _labelElement.Visible = value.Length > 0;
          ReapplyTheme();
        }
      }
    }

    internal HorizontalAlignment TextAlign
    {
      get { return _textAlign; }
      set
      {
        if (_textAlign != value)
        {
          _textAlign = value;
          ReapplyTheme();
        }
      }
    }

    internal int LabelWidth
    {
      // Returns -1 while the label sizes itself automatically, otherwise its fixed width.
      get { return !_labelElement.AutoWidth ? _labelElement.Width : -1; }
      set
      {
        if (LabelWidth != value)
        {
          _labelElement.Width = value;
          UpdateControlLayout();
        }
      }
    }

    internal int GapBeforeTextArea
    {
      get { return _gapBeforeTextArea; }
      set
      {
        if (_gapBeforeTextArea != value)
        {
          _gapBeforeTextArea = value;
          UpdateControlLayout();
        }
      }
    }

    internal int TextAreaWidth
    {
      get { return _textBoxElement.TextAreaWidth; }
      set
      {
        if (_textBoxElement.TextAreaWidth != value)
        {
          _textBoxElement.TextAreaWidth = value;
          UpdateControlLayout();
        }
      }
    }

    internal string CueBanner
    {
      get { return _textBoxElement.CueBanner; }
      set { _textBoxElement.CueBanner = value; }
    }

    #endregion

    internal void SetTextInternally(string text)
    {
      // The flag makes TextBox_TextChanged return early, so text set here is not mirrored to the
      // shared box, not marked as a pending edit and raises no TextChanged event.
      InternalTextChange = true;
      TextBox.Text = text;
      InternalTextChange = false;
    }

    internal override void UpdateBackground(bool invalidate)
    {
      // Can be called before Initialize has created the children; then nothing happens. With a
      // custom style the theme back images are left alone and only a repaint is requested.
      if (_textBoxElement != null)
      {
        if (!CustomStyle)
          UpdateBackgroundInt(invalidate);
        else if (invalidate)
          Invalidate();
      }
    }

    /// <summary>
    /// isSmall is true when the SmallToCG bit is clear or the item does not support every group
    /// sizing. When it is true the label is shown and any tooltip copied from the label is cleared.
    /// Otherwise the label is hidden and its text, without the hotkey prefix, becomes the tooltip
    /// unless a separate tooltip already exists.
    /// </summary>
    internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
    {
      bool isSmall = 
        (sizing & GroupSizing.SmallToCG) == 0 || SupportedGroupSizing != SupportedGroupSizing.Any;
      _labelElement.Visible = isSmall && Label.Length > 0;
      if (isSmall)
      {
        if (LabelInToolTip)
        {
          ToolTip = String.Empty;
          LabelInToolTip = false;
        }
      }
      else if (LabelInToolTip || ToolTip.Length == 0)
      {
        ToolTip = Util.RemoveHotKeyPrefix(Label);
        LabelInToolTip = true;
      }
      Style tbpStyle = _textBoxPanel.Style;
      // Example: _gapBeforeTextArea of 4 gives a left margin of Util.Scale(4) when the label is
      // shown and no margin when it is hidden. Only the left side is compared, so an unchanged gap
      // does not dirty the panel.
      var leftMargin = isSmall ? new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : Thickness.Empty;
      if (tbpStyle != null)
      {
        if (tbpStyle.Margins.Left != leftMargin.Left)
        {
          tbpStyle.Margins = leftMargin;
          _textBoxPanel.SetDirty();
        }
      }
      return true;
    }

    /// <summary>
    /// Fills dynamic styles by name from the style set's color palette. TextBoxPanel gets a
    /// one-pixel scaled border whose colors follow disabled, then focused or hot, then normal
    /// state, in that priority. The text style names choose a normal or disabled foreground, and
    /// any other name returns false and is left unhandled here.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle ds, Element te)
    {
      StyleColorSet pal = ((XStyleSet)(ds.Owner)).RibbonStyle.ColorSet;
      switch (ds.Name)
      {
        case "TextBoxPanel":
          ds.Border = Util.ThickScale(1);
          if (!IsEnabled)
          {
            ds.BorderBrush = pal.GetBrush(StyleColor.BoxDisabledBorder);
            ds.BackBrushProvider = pal.GetBrushProvider(StyleColor.BoxDisabledBackground);
          }
          else if (HasFocus || IsHot)
          {
            ds.BorderBrush = pal.GetBrush(StyleColor.BoxHotBorder);
            ds.BackBrushProvider = pal.GetBrushProvider(StyleColor.BoxBackground);
          }
          else
          {
            ds.BorderBrush = pal.GetBrush(StyleColor.BoxBorder);
            ds.BackBrushProvider = pal.GetBrushProvider(StyleColor.BoxBackground);
          }
          return true;

        case "BoxText":
          if (!IsEnabled)
          {
            ds.ForeColor = pal[StyleColor.BoxDisabledText];
            ds.BackBrushProvider = pal.GetBrushProvider(StyleColor.BoxDisabledBackground);
          }
          else
          {
            ds.ForeColor = pal[StyleColor.BoxText];
            ds.BackBrushProvider = pal.GetBrushProvider(StyleColor.BoxBackground);
          }
          return true;

        case "OuterText":
        case "OuterTextWithHotKey":
          ds.ForeColor = !IsEnabled ? pal[StyleColor.StatusBarDisabledText] : pal[StyleColor.StatusBarText];
          return true;

        case "NormalText":
          ds.ForeColor = !IsEnabled ? pal[StyleColor.DisabledText] : pal[StyleColor.Text];
          return true;

        case "ConfigText":
          ds.ForeColor = !IsEnabled ? pal[StyleColor.ToolBarDisabledText] : pal[StyleColor.ToolBarText];
          return true;

        case "QatText":
          ds.ForeColor = !IsEnabled ? pal[StyleColor.FormItemDisabledText] : pal[StyleColor.FormItemText];
          return true;
      }
      return false;
    }

    internal override bool UpdateSmallImage()
    {
      // In custom mode the image is left alone and a change is reported.
      if (CustomMode)
        return true;

      Image oldImage = _imageElement.Image;
      if (DisposeSmallImage)
      {
        DisposeSmallImage = false;
        oldImage.Dispose();
      }
      _imageElement.Image = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);

      // True only when the image appeared or disappeared. For example, null to an image gives
      // true, while one image replaced by another gives false.
      return oldImage != null ^ _imageElement.Image != null;
    }

    /// <summary>
    /// Disposes an owned previous image before replacing it, then shows the image element only if
    /// the source produced an image.
    /// </summary>
    private void UpdateImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
    {
      if (DisposeSmallImage)
      {
        DisposeSmallImage = false;
        _imageElement.Image.Dispose();
      }
      Image image = GetSourceSmallImage(rs, pal);
      _imageElement.Image = image;
      _imageElement.Visible = image != null;
    }

    internal override void ApplyStyleSet(XStyleSet xss)
    {
      var rs = xss.RibbonStyle;

      Style style = xss[XComboEditStyles.BoxText];
      _labelElement.AeroMode = false;
      // The shared style set entry is cloned before the alignment changes, so other elements using
      // the BoxText style keep their alignment.
      if (_textAlign == HorizontalAlignment.Center)
      {
        style = style.Clone();
        style.HorizontalAlignment = Alignment.Center;
      }
      else if (_textAlign == HorizontalAlignment.Right)
      {
        style = style.Clone();
        style.HorizontalAlignment = Alignment.Right;
      }

      _textBoxElement.Style = style;

      bool isHostedInGroup = IsHostedInGroup;
      style = null;

      // Each host branch sets the same pieces in turn: image palette, element height, label style
      // and height, outer style, image style and a 16-pixel scaled size, and panel height and
      // style. The constants and style names differ by host.
      if (IsHostedInTopBar)
      {
        UpdateImage(rs, StyleImagePalette.FormItem);
        Height = rs.ConstSet[StyleConst.QatItemHeight];

        _labelElement.Style = xss[XQatStyles.QatText];
        _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);

        Style = xss[XComboEditStyles.ComboEdit];

        _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.PressedImageRtl : XCommonStyles.PressedImage];
        var size = Util.Scale(16);
        _imageElement.Size = _imageElement.Style.Inflate(size, size);

        _textBoxPanel.Height = rs.ConstSet[StyleConst.QatItemHeight];
        _textBoxPanel.Style = xss[XComboEditStyles.TextBoxPanel];
      }
      else if (isHostedInGroup || IsHostedInToolConfigBar)
      {
        if (IsHostedInConfigBar)
        {
          UpdateImage(rs, StyleImagePalette.FormItem);
          _labelElement.Style = xss[XCommonStyles.ConfigText];
        }
        else
        {
          UpdateImage(rs, StyleImagePalette.RibbonItem);
          _labelElement.Style = xss[XCommonStyles.NormalText];
        }
        Height = rs.ConstSet[StyleConst.SmallItemHeight];
        _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);

        Style = xss[XComboEditStyles.ComboEdit];

        _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallReadyImageRtl : XCommonStyles.SmallReadyImage];
        var size = Util.Scale(16);
        _imageElement.Size = _imageElement.Style.Inflate(size, size);

        _textBoxPanel.Height = rs.ConstSet[StyleConst.SmallItemHeight];
        style = xss[XComboEditStyles.TextBoxPanel];
        // In a group the panel style is cloned because UpdateGroupSizing later writes its margins,
        // and that write would otherwise change the shared style set entry.
        if (isHostedInGroup)
          style = style.Clone();
        _textBoxPanel.Style = style;

        if (isHostedInGroup)
          UpdateGroupSizing(GroupSizing, xss);
      }
      else if (IsHostedInStatusBar)
      {
        UpdateImage(rs, StyleImagePalette.StatusBar);
        Height = rs.ConstSet[StyleConst.StatusBarHeight];

        // A status bar in alt mode gets the label style that shows the hotkey.
        var sb = RibbonItem.RibbonControl as C1StatusBar;
        if (sb != null && sb.AltMode)
          _labelElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
        else
          _labelElement.Style = xss[XCommonStyles.OuterText];
        _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);

        Style = xss[XComboEditStyles.ComboEdit];

        _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.PressedImageRtl : XCommonStyles.PressedImage];
        var size = Util.Scale(16);
        _imageElement.Size = _imageElement.Style.Inflate(size, size);

        _textBoxPanel.Height = rs.ConstSet[StyleConst.StatusBarHeight];
        _textBoxPanel.Style = xss[XComboEditStyles.TextBoxPanel];
      }
    }

    /// <summary>
    /// Theme counterpart of the XStyleSet overload with the same rules. Here the margin is also
    /// copied into the hot and disabled sub-styles, so the text area does not shift when the state
    /// changes.
    /// </summary>
    internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
    {
      bool isSmall = 
        (sizing & GroupSizing.SmallToCG) == 0 || SupportedGroupSizing != SupportedGroupSizing.Any;
      _labelElement.Visible = isSmall && Label.Length > 0;
      if (isSmall)
      {
        if (LabelInToolTip)
        {
          ToolTip = String.Empty;
          LabelInToolTip = false;
        }
      }
      else if (LabelInToolTip || ToolTip.Length == 0)
      {
        ToolTip = Util.RemoveHotKeyPrefix(Label);
        LabelInToolTip = true;
      }
      Style tbpStyle = _textBoxPanel.Style;
      var leftMargin = isSmall ? new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : Thickness.Empty;
      if (tbpStyle != null)
      {
        if (tbpStyle.Margins.Left != leftMargin.Left)
        {
          tbpStyle.Margins = leftMargin;
          tbpStyle.Hot.Margins = leftMargin;
          tbpStyle.Disabled.Margins = leftMargin;
          _textBoxPanel.SetDirty();
        }
      }
      return true;
    }

    internal override void ApplyTheme(RibbonTheme theme)
    {
      // Sizes are reset to -1 before the theme is applied. The image is then reloaded without a
      // style set, using the group large-image style.
      Height = -1;
      _imageElement.Width = -1;
      _imageElement.Height = -1;
      UpdateImage(null, StyleImagePalette.RibbonItem);
      _imageElement.Style = theme[FlipImageRtl ? RibbonStyles.GroupNormalLargeImageRtl : RibbonStyles.GroupNormalLargeImage];

      // A clone is used so that the font padding and aero changes below do not alter the theme's
      // content style.
      Style textStyle = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
      if (HasFontPadding)
        textStyle.FontPadding = true;
      _labelElement.Style = textStyle;
      _labelElement.Height = Util.Scale(20);
      _labelElement.AeroMode = false;
      _labelElement.Glowing = false;

      _textBoxElement.Style = CustomizeTextBoxStyle(theme[ComboTextStyles.TextBoxInner]);

      if (IsHostedInStatusBar)
      {
        textStyle = theme[ComboTextStyles.ComboBoxInnerPanelQS].Clone();
        // Padding is copied into the hot and disabled states so the status bar panel keeps the
        // same inset whatever its state.
        textStyle.Padding = Util.ThickScale(3, 0);
        textStyle.Hot.Padding = textStyle.Padding;
        textStyle.Disabled.Padding = textStyle.Padding;
        _textBoxPanel.Style = textStyle;
        _textBoxPanel.Height = Util.Scale(20);
      }
      else
      {
        _textBoxPanel.Style = theme[ComboTextStyles.TextBoxPanel].Clone();
        // Outer bars use a 22-pixel scaled panel and other hosts use 24. On an aero top bar the
        // label takes the button's fore brush and glows.
        if (IsHostedInOuterBar)
        {
          _textBoxPanel.Height = Util.Scale(22);
          if (IsOnAeroTopBar)
          {
            _labelElement.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
            _labelElement.AeroMode = true;
            _labelElement.Glowing = true;
          }
          else if (IsOnAeroConfig)
            _labelElement.AeroMode = true;
        }
        else
          _textBoxPanel.Height = Util.Scale(24);
      }

      if (IsHostedInGroup)
      {
        Style = CustomizeInnerStyle(theme[ComboTextStyles.ComboEditBox]);

        UpdateGroupSizing(GroupSizing, theme);
      }
      else if (IsHostedInMenu || IsHostedInAppMenu)
      {
        Style = CustomizeMenuStyle(theme[ComboTextStyles.ComboEditBox]);

        // In menus the gap is applied as a left margin on the cloned panel style for every state,
        // and only when it is non-zero.
        if (_gapBeforeTextArea != 0)
        {
          var style = _textBoxPanel.Style;
          style.Margins = new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0);
          style.Hot.Margins = style.Margins;
          style.Disabled.Margins = style.Margins;
        }
      }
      else
      {
        // For hosts not matched below, s stays the style from the last textStyle assignment, which
        // here is the label content style clone.
        Style s = textStyle;
        if (IsHostedInStatusBar)
          s = CustomizeOuterStyle(theme[ComboTextStyles.ComboEditBoxOuter]);
        else if (IsHostedInToolBar)
        {
          if (IsOnNonBorderedToolBar)
            s = theme[ComboTextStyles.ComboEditBox];
          else
          {
            bool isFirst, isLast;
            // Toolbar items are styled by position. First and last gives ItemCenter, first only
            // gives ItemRight, last only gives ItemLeft, and an item in the middle gives Item.
            CheckItemPlace(out isFirst, out isLast);
            if (isFirst)
              s = isLast ? theme[ToolBarStyles.ItemCenter] : theme[ToolBarStyles.ItemRight];
            else
              s = isLast ? theme[ToolBarStyles.ItemLeft] : theme[ToolBarStyles.Item];
          }
          s = CustomizeInnerStyle(s);
        }
        else if (IsHostedInOuterBar)
        {
          s = CustomizeOuterStyle(theme[OuterStyles.Item]);
          _textBoxElement.AeroMode = true;
        }

        if (s != null)
        {
          // A 3-pixel scaled left padding separates the box from a visible image or label. With
          // neither shown the padding is zero.
          if (_imageElement.Visible || _labelElement.Visible)
            s.Padding = Util.ThickScale(3, 0, 0, 0);
          else
            s.Padding = Util.ThickScale(0);
          s.Disabled.Padding = s.Padding;
          Style = s;
        }
      }

      // Alignment is written to the normal, hot and disabled states so it holds whatever the
      // state. Values other than Center and Right fall back to Left.
      var e = _textBoxElement.Style;
      if (_textAlign == HorizontalAlignment.Center)
      {
        e.HorizontalAlignment = Alignment.Center;
        e.Hot.HorizontalAlignment = Alignment.Center;
        e.Disabled.HorizontalAlignment = Alignment.Center;
      }
      else if (_textAlign == HorizontalAlignment.Right)
      {
        e.HorizontalAlignment = Alignment.Right;
        e.Hot.HorizontalAlignment = Alignment.Right;
        e.Disabled.HorizontalAlignment = Alignment.Right;
      }
      else
      {
        e.HorizontalAlignment = Alignment.Left;
        e.Hot.HorizontalAlignment = Alignment.Left;
        e.Disabled.HorizontalAlignment = Alignment.Left;
      }
      UpdateBackground(false);
    }

    /// <summary>
    /// Chooses the hot or normal back image while the panel is hot or the box has focus, and the
    /// status bar variant when hosted there. The matching brush is set on the text element. Nothing
    /// changes, and nothing repaints, when the current image already matches. Invalidate runs only
    /// when something changed and the caller asked for it.
    /// </summary>
    private void UpdateBackgroundInt(bool invalidate)
    {
      Style se = _textBoxElement.Style;
      Style tbpStyle = _textBoxPanel.Style;
      IRibbonControl ribbon = RibbonItem.RibbonControl;
      if (ribbon != null && se != null && tbpStyle != null)
      {
        RibbonTheme theme = ribbon.Theme;
        bool changed = false;
        if (_textBoxPanel.IsHot || HasFocus)
        {
          if (IsHostedInStatusBar)
          {
            if (tbpStyle.BackImage != theme.ComboBoxTextAreaOnSBHot)
            {
              tbpStyle.BackImage = theme.ComboBoxTextAreaOnSBHot;
              se.BackBrush = theme.GetBrush(ThemeTextBrush.TextAreaHot);
              changed = true;
            }
          }
          else if (tbpStyle.BackImage != theme.TextBoxAreaHot)
          {
            tbpStyle.BackImage = theme.TextBoxAreaHot;
            se.BackBrush = theme.GetBrush(ThemeTextBrush.TextAreaHot);
            changed = true;
          }
        }
        else
        {
          if (IsHostedInStatusBar)
          {
            if (tbpStyle.BackImage != theme.ComboBoxTextAreaOnSB)
            {
              tbpStyle.BackImage = theme.ComboBoxTextAreaOnSB;
              se.BackBrush = theme.GetBrush(ThemeTextBrush.TextArea);
              changed = true;
            }
          }
          else if (tbpStyle.BackImage != theme.TextBoxArea)
          {
            tbpStyle.BackImage = theme.TextBoxArea;
            se.BackBrush = theme.GetBrush(ThemeTextBrush.TextArea);
            changed = true;
          }
        }
        if (changed && invalidate)
          Invalidate();
      }
    }

    internal override Rectangle GetLabelRect(XView xView)
    {
      // A hidden label reports an empty rectangle instead of stale bounds.
      return _labelElement.Visible ? xView.GetBounds(_labelElement) : Rectangle.Empty;
    }
    internal override Rectangle GetTextRect(XView xView)
    {
      return xView.GetBounds(_textBoxElement);
    }

    protected override void OnStateChanged(ElementFlags oldFlags)
    {
      base.OnStateChanged(oldFlags);
      // The XOR compares the current hot state with the old flag, so OnHotChanged runs only on a
      // transition, not on every state change.
      if (IsHot ^ ((oldFlags & ElementFlags.IsHot) != 0))
        OnHotChanged();
    }

    /// <summary>
    /// Ignored when disabled. Otherwise it focuses and selects all, and clears JustFocused so the
    /// TextBox mouse handlers do not select a second time for this click.
    /// </summary>
    internal override void HandleMouseDown()
    {
      if (IsEnabled)
      {
        TextBox.Focus();
        JustFocused = false;
        TextBox.SelectAll();
      }
    }

    private RibbonTextBox RibbonTextBox
    {
      get { return (RibbonTextBox)RibbonItem; }
    }

    /// <summary>
    /// Runs only when an edit is pending. When the text differs from the baseline, the old text is
    /// restored through the shared text box and TextChanged is raised before ChangeCanceled. The
    /// selection is cleared even if nothing was pending.
    /// </summary>
    private void OnCancelChanges()
    {
      if (TextChanged)
      {
        if (TextBox.Text != _previousText)
        {
          ((RibbonTextBox)RibbonItem).SharedTextBox.Text = _previousText;
          RibbonTextBox.RaiseTextChanged();
        }
        TextChanged = false;
        RibbonTextBox.RaiseChangeCanceled();
      }
      Deselect(TextBox);
    }

    /// <summary>
    /// Makes the current text the new baseline, so a later Escape reverts only to this committed
    /// value.
    /// </summary>
    private void OnCommitChanges()
    {
      if (TextChanged)
      {
        TextChanged = false;
        _previousText = TextBox.Text;
        RibbonTextBox.RaiseChangeCommitted();
      }
    }

    private void TextBox_TextChanged(object sender, EventArgs e)
    {
      if (InternalTextChange)
        return;
      ((RibbonTextBox)RibbonItem).SharedTextBox.SetText(TextBox.Text, this);
      TextChanged = true;
      RibbonTextBox.RaiseTextChanged();
    }

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      // Item subscribers see the key first. If they mark it handled, the built-in Delete, Enter
      // and Escape handling below is skipped.
      RibbonTextBox.RaiseKeyDown(e);
      if (e.Handled)
        return;

      if (e.KeyData == Keys.Delete)
      {
        TextBox box = TextBox;
        // Example: with caret 3 in a 5-character text and no selection, the character at index 3
        // is selected. The key is not marked handled, so the text box's own Delete acts on that
        // one-character selection. At the end of the text nothing is selected.
        if (box.SelectionLength == 0 && box.SelectionStart < box.Text.Length)
        {
          box.Select(box.SelectionStart, 1);
          return;
        }
      }
      else if (e.KeyData == Keys.Enter)
      {
        // Enter clicks the element, commits the pending edit and clears the selection. Escape
        // cancels the edit and then clicks the element.
        e.Handled = true;

        ClickElement();
        OnCommitChanges();
        Deselect(TextBox);
      }
      else if (e.KeyData == Keys.Escape)
      {
        e.Handled = true;

        OnCancelChanges();
        ClickElement();
      }
    }

    private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      RibbonTextBox.RaiseKeyPress(e);
      if (e.Handled)
        return;

      int ch = e.KeyChar;
      // Carriage return and the Escape character (Keys.Escape has the value 27) are marked handled
      // so they are not inserted as characters. Their actions run in KeyDown.
      if (ch == '\r' || ch == (int)Keys.Escape)
        e.Handled = true;
    }

    private void TextBox_KeyUp(object sender, KeyEventArgs e)
    {
      RibbonTextBox.RaiseKeyUp(e);
    }

    private void TextBox_GotFocus(object sender, EventArgs e)
    {
      // InGotFocus guards against re-entry while this handler runs, and a TextBox with no parent
      // is ignored.
      if (InGotFocus || TextBox.Parent == null)
        return;
      InGotFocus = true;

      HasFocus = true;

      _previousText = TextBox.Text;

      UpdateBackground(true);
      RibbonTextBox.RaiseGotFocus();

      // Keyboard focus selects all text right away. When focus came from a mouse press in the box,
      // JustFocused is set instead so the matching MouseDown and MouseUp select all after the
      // caret placement.
      if (!Util.IsMouseDownInControl(TextBox))
        TextBox.SelectAll();
      else
        JustFocused = true;
      InGotFocus = false;
    }

    private void TextBox_LostFocus(object sender, EventArgs e)
    {
      OnCommitChanges();
      // A pending edit is committed and the selection collapsed first. HasFocus then ensures the
      // background update and LostFocus event happen once per focus period.
      TextBox.Select(0, 0);

      if (HasFocus)
      {
        HasFocus = false;
        UpdateBackground(true);
        RibbonTextBox.RaiseLostFocus();
      }
    }

    private void TextBox_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left && JustFocused)
        TextBox.SelectAll();
    }
    private void TextBox_MouseUp(object sender, MouseEventArgs e)
    {
      // MouseUp ends the just-focused period, so later clicks place the caret normally.
      if (e.Button == MouseButtons.Left && JustFocused)
      {
        JustFocused = false;
        TextBox.SelectAll();
      }
    }

    /// <summary>
    /// After reparenting, a non-empty tooltip is removed from the old holder and registered again
    /// with the current host view, if that view shows tooltips.
    /// </summary>
    private void TextBox_ParentChanged(object sender, EventArgs e)
    {
      if (ToolTip.Length != 0)
      {
        if (_toolTipHolder != null)
        {
          if (_toolTipHolder.ShowToolTips)
            _toolTipHolder.EffectiveTooltip.SetToolTipInt(TextBox, null);
          _toolTipHolder = null;
        }
        XView view = HostControl as XView;
        if (view != null && view.ShowToolTips)
        {
          view.EffectiveTooltip.SetToolTipInt(TextBox, ToolTip);
          _toolTipHolder = view;
        }
      }
    }

    #region Text Box Panel

    /// <summary>
    /// Hit-testable so it receives mouse input. A left click focuses the owner's box, and hot
    /// transitions refresh the owner's background, in both cases only while the owner has no custom
    /// style.
    /// </summary>
    internal class TextBoxPanel : RowPanel
    {
      private XRibbonTextBox _owner;

      internal TextBoxPanel(XRibbonTextBox owner)
      {
        _owner = owner;
        HitTestable = true;
      }

      public override void OnMouseDown(MouseEventArgs e)
      {
        if (e.Button == MouseButtons.Left && !_owner.CustomStyle)
          _owner.HandleMouseDown();
      }

      protected override void OnStateChanged(ElementFlags oldFlags)
      {
        base.OnStateChanged(oldFlags);
        if (_owner != null && !_owner.CustomStyle && IsHot ^ ((oldFlags & ElementFlags.IsHot) != 0))
          _owner.UpdateBackground(true);
      }
    }
    #endregion
  }
}
