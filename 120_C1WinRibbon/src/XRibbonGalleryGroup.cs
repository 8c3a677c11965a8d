/*
 * Draws a header row that titles a group inside a gallery drop-down. Accessibility tools see it as
 * a read-only list item named by its text, with the hotkey prefix removed. It is styled with the
 * menu header brush and text color.
 */
using C1.Framework;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Ribbon
{
    internal class XRibbonGalleryGroup : XRibbonElement
    {
        private TextElement _textElement;

        internal XRibbonGalleryGroup(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _textElement = new TextElement();
            Children.Add(_textElement);
        }

        protected override AccessibleStates AccState
        {
            get
            {
                return base.AccState | AccessibleStates.ReadOnly;
            }
        }

        protected override AccessibleRole AccRole
        {
            get
            {
                return AccessibleRole.ListItem;
            }
        }

        protected override string AccName
        {
            get
            {
                string name = Text;
                // Empty text falls back to the base accessible name.
                name = name.Length > 0 ? Util.RemoveHotKeyPrefix(name) : base.AccName;
                return name;
            }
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
                // The text element is hidden when the text is empty. value must not be null, since
                // its Length is read.
                _textElement.Visible = value.Length > 0;
            }
        }

        internal override Rectangle GetTextRect(XView xView)
        {
            return xView.GetBounds(_textElement);
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet cs = rs.ColorSet;
            switch (ds.Name)
            {
                case "HeaderPanel":
                    ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.MenuHeader);
                    // The extra border applies only to a header that is not the first child and
                    // whose brush color equals the drop-down background. Otherwise that header
                    // would blend into the rows above it.
                    if (Parent != null &&
                        Parent.Children.IndexOf(this) != 0 &&
                        cs[StyleColor.DropDownBackground] == ds.BackBrushProvider.GetBrushColor())
                    {
                        // A one-pixel separator border, scaled for DPI, drawn in the drop-down
                        // item separator color.
                        ds.Border = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(0, 1, 0, 0);
                        ds.BorderBrush = cs.GetBrush(StyleColor.DropDownItemSeparator);
                    }
                    return true;
                case "HeaderText":
                    ds.ForeColor = cs[StyleColor.MenuHeaderText];
                    return true;
            }
            return false;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            base.Style = xss[XMenuStyles.HeaderPanel];
            _textElement.Style = xss[XMenuStyles.HeaderText];
            // The height is the menu header font height plus the style's padding.
            _textElement.Height = _textElement.Style.InflateHeight(xss.MenuHeaderFontHeight);
        }
    }
}
