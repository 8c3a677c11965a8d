/*
 * Holds the shared settings of a group of linked color picker split buttons and copies them onto
 * each element's RibbonColorPicker. Append brings a new element in line with the stored color,
 * palette and automatic-color visibility before it joins the group. Each setter stores its value
 * and then walks SyncElements. An empty color stands for the automatic choice, because the
 * automatic item is shown pressed whenever the stored color is empty. DefaultColor is only stored
 * here, and SelectedColorChanged is read back through GetSelectedColorChangedHandler.
 */
namespace C1.Win.C1Ribbon
{
    using System;
    using System.Drawing;
    internal class SharedColorPicker : SharedSplitButton
    {
        private Color _color = Color.Empty;
        private OfficeColorPalette _officeColorPalette = OfficeColorPalette.Office;
        private bool _showAutomaticColor = false;
        private Color _automaticColor = RibbonConst.ColorPicker_DefaultAutomaticColor;
        private Color _defaultColor = RibbonConst.ColorPicker_DefaultDefaultColor;

        /// <summary>
        /// The first element is given the starting palette here; elements added later get it in
        /// Append.
        /// </summary>
        internal SharedColorPicker(XRibbonSplitButton firstElement)
            : base(firstElement)
        {
            ((RibbonColorPicker)firstElement.RibbonItem).ThemeColorPicker.OfficeColorPalette = _officeColorPalette;
        }

        internal override void Append(XRibbonElement newElement)
        {
            var item = (RibbonColorPicker)newElement.RibbonItem;
            item.AutomaticItem.Visible = _showAutomaticColor;
            item.ThemeColorPicker.OfficeColorPalette = _officeColorPalette;
            // An empty stored color marks the automatic choice, so the automatic item is pressed
            // exactly when no explicit color is set.
            item.AutomaticItem.Pressed = _color.IsEmpty;
            item.ThemeColorPicker.Color = _color;
            item.StandardColorPicker.Color = _color;
            base.Append(newElement);
            // This runs after base.Append has added the element, and it is skipped while the
            // automatic item is hidden.
            if (_showAutomaticColor)
                item.UpdateAutomaticColor();
        }

        internal bool ShowAutomaticColor
        {
            get { return _showAutomaticColor; }
            set
            {
                // An unchanged value returns early, so no element is touched or refreshed.
                if (_showAutomaticColor != value)
                {
                    _showAutomaticColor = value;
                    foreach (var e in SyncElements)
                    {
                        var item = (RibbonColorPicker)e.RibbonItem;
                        item.AutomaticItem.Visible = value;
                        if (value)
                            item.UpdateAutomaticColor();
                    }
                }
            }
        }

        internal OfficeColorPalette OfficeColorPalette
        {
            get { return _officeColorPalette; }
            set
            {
                if (_officeColorPalette != value)
                {
                    _officeColorPalette = value;
                    foreach (var e in SyncElements)
                        ((RibbonColorPicker)e.RibbonItem).ThemeColorPicker.OfficeColorPalette = _officeColorPalette;
                }
            }
        }

        internal Color Color
        {
            get { return _color; }
            set
            {
                // Unlike the other setters there is no equality check. Each assignment rewrites
                // every element and marks it dirty with SetDirty, even when the color is the same.
                _color = value;
                foreach (var e in SyncElements)
                {
                    var item = (RibbonColorPicker)e.RibbonItem;
                    item.AutomaticItem.Pressed = _color.IsEmpty;
                    item.ThemeColorPicker.Color = _color;
                    item.StandardColorPicker.Color = _color;
                    e.SetDirty();
                }
            }
        }

        internal Color AutomaticColor
        {
            get { return _automaticColor; }
            set
            {
                if (_automaticColor != value)
                {
                    _automaticColor = value;
                    // Refreshing is needed only where the automatic item is visible. A hidden one
                    // is refreshed later, when ShowAutomaticColor turns it on or when Append adds
                    // it.
                    if (_showAutomaticColor)
                        foreach (var e in SyncElements)
                            ((RibbonColorPicker)e.RibbonItem).UpdateAutomaticColor();
                }
            }
        }

        internal Color DefaultColor
        {
            get { return _defaultColor; }
            set
            {
                _defaultColor = value;
            }
        }

        internal event EventHandler SelectedColorChanged;

        internal EventHandler GetSelectedColorChangedHandler()
        {
            return SelectedColorChanged;
        }
    }
}
