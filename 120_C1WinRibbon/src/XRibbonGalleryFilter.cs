/*
 * Builds the group-filter drop-down of a ribbon gallery. Each opening rebuilds _pane with an "all"
 * check box whose tag is empty, followed by one check box per distinct GroupName among the visible
 * gallery items. Clicking a check box writes its tag to the gallery's SelectedGroupName, re-marks
 * which box is pressed and recomputes the gallery popup's bounds. The drop-down button shows the
 * selected group name, or the localized "all" text when none is selected. UpdateStyle and
 * ApplyStyleSet give the button, its centered text and its arrow their hot, pressed and disabled
 * looks.
 */
using C1.Framework;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon
{
    internal class XRibbonGalleryFilter : XRibbonDropDownBase
    {
        /// <summary>
        /// A check box row in the filter menu. Its Tag carries the group name it selects, and an
        /// empty tag stands for all groups.
        /// </summary>
        private class FilterButton : XRibbonCheckBox
        {
            private RibbonGallery _gallery;

            internal FilterButton(IRibbonItem ribbonItem)
                : base(ribbonItem)
            {
                // DoClick relies on the owner being a RibbonGallery, because _gallery is null
                // otherwise.
                _gallery = ribbonItem as RibbonGallery;
                SetShowInSimplified(false, false);
            }
            /// <summary>
            /// NoHideOnItemClick is raised around the click so the gallery's popup stays open while
            /// the filter changes, then lowered again.
            /// </summary>
            internal override void DoClick()
            {
                _gallery.XRibbonGallery.PopupForm.NoHideOnItemClick = true;
                base.DoClick();
                _gallery.XRibbonGallery.PopupForm.NoHideOnItemClick = false;
            }
            /// <summary>
            /// A hot button gets the hot brush. The check box image gets a one-pixel border scaled
            /// for DPI, and when pressed it also gets the check box brush and a check mark glyph in
            /// the check mark color. Every other style name is left to the base class.
            /// </summary>
            protected override bool UpdateStyle(DynamicStyle ds, Element te)
            {
                RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
                StyleColorSet cs = rs.ColorSet;
                switch (ds.Name)
                {
                    case "SmallButton":
                        if (IsHot)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        }
                        return true;
                    case "CheckBoxImage":
                        ds.Border = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(1);
                        if (Pressed)
                        {
                            ds.BorderBrush = cs.GetBrush(StyleColor.CheckBoxBorder);
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.CheckBox);
                            ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CheckMark, cs[StyleColor.CheckMark]);
                        }
                        return true;
                }
                return base.UpdateStyle(ds, te);
            }
            /// <summary>
            /// The row is laid out at small-item height with no icon. The check box image is
            /// CheckBoxSize scaled to device units plus its style margins, in each direction.
            /// </summary>
            internal override void ApplyStyleSet(XStyleSet xss)
            {
                RibbonStyle rs = xss.RibbonStyle;
                base.Style = xss[XCommonStyles.SpreadContents];
                _button.IsPressed = false;
                Element ch = CheckButton.CheckboxImageElement;
                ch.Style = xss[XElementStyles.CheckBoxImage];
                ch.Width = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[StyleConst.CheckBoxSize]) + ch.Style.Margins.Width;
                ch.Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[StyleConst.CheckBoxSize]) + ch.Style.Margins.Height;
                _textElement.Style = xss[XCommonStyles.NormalText];
                _iconElement.Visible = false;
                base.Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(rs.ConstSet[StyleConst.SmallItemHeight]);
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                Button.Style = xss[XElementStyles.SmallButton];
            }
        }

        /// <summary>
        /// _pane is created by CreateDropDownPane and refilled by ClickDropDown on each opening.
        /// </summary>
        private RibbonTextElement _textElement;
        private XRibbonMenuPane _pane;
        protected ImageElement _arrowElement;
        protected RowPanel _bottomCell;

        internal XRibbonGalleryFilter(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        /// <summary>
        /// Element tree: DropDownButton holds the text and, below it, a cell containing the arrow.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _textElement = new RibbonTextElement(null);
            _arrowElement = new ImageElement();
            _bottomCell = new RowPanel();
            DropDownButton.Children.Add(_textElement);
            DropDownButton.Children.Add(_bottomCell);
            Children.Add(DropDownButton);
            _bottomCell.Children.Add(_arrowElement);
        }
        internal string Text
        {
            get
            {
                return _textElement.Text;
            }
            set
            {
                _textElement.Text = value;
            }
        }
        internal override void OnHotChanged()
        {
            ProcessHotChanged();
        }
        internal override Element ContentElement
        {
            get
            {
                return DropDownButton;
            }
        }

        internal override XRibbonDropDownPane CreateDropDownPane()
        {
            _pane = new XRibbonMenuPane(this);
            return _pane;
        }

        internal override BasePopupForm CreatePopupForm()
        {
            return new MenuPopupForm(this);
        }

        /// <summary>
        /// Unknown style names return false here instead of going to the base class. Background,
        /// text color and arrow color share one priority: dropped down, then hot, then normal. For
        /// the text, a disabled state overrides all of these, while the arrow checks it only in the
        /// normal case.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet cs = rs.ColorSet;
            switch (ds.Name)
            {
                case "SmallButton":
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                    }
                    else if (DropDownButton.IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                    }
                    break;
                case "CenteredText":
                    if (IsEnabled)
                    {
                        if (IsDroppedDown)
                        {
                            ds.ForeColor = cs[StyleColor.PressedText];
                        }
                        else if (DropDownButton.IsHot)
                        {
                            ds.ForeColor = cs[StyleColor.HotText];
                        }
                        else
                        {
                            ds.ForeColor = cs[StyleColor.Text];
                        }
                    }
                    else
                        ds.ForeColor = cs[StyleColor.DisabledText];
                    break;
                case "DropDownArrow":
                    StyleColor color;
                    if (IsDroppedDown)
                        color = StyleColor.DropDownArrowPressed;
                    else if (DropDownButton.IsHot)
                        color = StyleColor.DropDownArrowHot;
                    else
                        color = IsEnabled ? StyleColor.DropDownArrow : StyleColor.DropDownArrowDisabled;
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, cs[color]);
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The arrow has no image of its own, since UpdateStyle paints the glyph as BackImage. Its
        /// width is the glyph width plus style padding, and its height matches the text.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            _arrowElement.Image = null;

            base.Style = xss[XCommonStyles.FarHContents];
            DropDownButton.Style = xss[XElementStyles.SmallButton];
            _textElement.Style = xss[XCommonStyles.CenteredText];
            _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
            _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];

            _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
            _arrowElement.Width = _arrowElement.Style.InflateWidth(
                rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
            _arrowElement.Height = _textElement.Height;
        }

        /// <summary>
        /// Handlers are unhooked before the old buttons are dropped, so a discarded button no
        /// longer reaches Button_ElementClicked. The loop casts every pane item to FilterButton,
        /// which holds because only this method fills _pane.
        /// </summary>
        internal override void ClickDropDown()
        {
            foreach (FilterButton item in _pane.Items)
                item.ElementClicked -= Button_ElementClicked;
            _pane.Items.Clear();

            RibbonGallery gallery = (RibbonGallery)RibbonItem;
            FilterButton filterAll = new FilterButton(RibbonItem);
            filterAll.Visible = false;
            filterAll.Text = Strings.MiscStrings.GalleryFilterAll;
            filterAll.Tag = string.Empty;
            filterAll.Visible = true;
            filterAll.ElementClicked += Button_ElementClicked;
            _pane.Items.Add(filterAll);
            // Hidden items and items without a GroupName are skipped. GroupBy keeps
            // first-appearance order, one button per name. Example: groups "A", "B", "A", "" give
            // the buttons All, A, B.
            foreach (var item in gallery.Items.Cast<RibbonGalleryItem>().Where(x => x.Visible && !string.IsNullOrEmpty(x.GroupName)).GroupBy(x => x.GroupName))
            {
                FilterButton subGrp_Button = new FilterButton(RibbonItem);
                subGrp_Button.Visible = false;
                subGrp_Button.Text = item.Key;
                subGrp_Button.Tag = item.Key;
                subGrp_Button.Visible = true;
                subGrp_Button.ElementClicked += Button_ElementClicked;
                _pane.Items.Add(subGrp_Button);
            }
            // The pressed marks are synchronized before the base opens the popup, so the current
            // filter is checked on arrival.
            UpdateSelectedGroup();
            base.ClickDropDown();
        }

        void Button_ElementClicked(object sender, EventArgs e)
        {
            RibbonGallery gallery = (RibbonGallery)RibbonItem;
            // A null or empty tag, as on the "all" button, clears SelectedGroupName, which shows
            // every group.
            string tagValue = (sender as XRibbonToggleButton).Tag?.ToString();
            if (!string.IsNullOrEmpty(tagValue))
                gallery.XRibbonGallery.SelectedGroupName = tagValue;
            else
                gallery.XRibbonGallery.SelectedGroupName = string.Empty;
            UpdateSelectedGroup();
            RefreshPopupHeight();
        }

        /// <summary>
        /// Recomputes the gallery popup's bounds after the filter changed, with IgnoreWidth set
        /// first. The popup must be a GalleryPopupForm.
        /// </summary>
        private void RefreshPopupHeight()
        {
            GalleryPopupForm popForm = ((RibbonGallery)RibbonItem).XRibbonDropDownBase.PopupForm as GalleryPopupForm;
            popForm.IgnoreWidth = true;
            popForm.RefreshBounds();
        }

        internal void UpdateSelectedGroup()
        {
            // Example: with SelectedGroupName empty, the "all" button's empty tag matches, so the
            // label reads the "all" text and only that box is pressed.
            string selectedSubGroupText = ((RibbonGallery)RibbonItem).XRibbonGallery.SelectedGroupName;
            if (!string.IsNullOrEmpty(selectedSubGroupText))
                Text = selectedSubGroupText;
            else
                Text = Strings.MiscStrings.GalleryFilterAll;
            // Each button is pressed only when its tag matches the selected group name, so the
            // others are cleared.
            foreach (FilterButton element in _pane.Items)
            {
                element.Pressed = element.Tag?.ToString() == selectedSubGroupText;
            }
        }
    }
}
