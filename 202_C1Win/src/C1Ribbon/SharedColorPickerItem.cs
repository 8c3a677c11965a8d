/*
 * Keeps the shared settings of a group of linked color picker items and mirrors them onto each
 * element's ColorPickerElement. Append copies the palette, layout flags and color onto a newly
 * joined element before passing it to the base class. The setters store a value and push it to
 * SyncElements only when it changes. While values are being pushed, _colorLocked is held true, and
 * ColorLocked lets other code see that such a synchronizing write is under way. The palette itself
 * is not stored: it is read from the first element, or built from OfficeColorPalette when the
 * group is empty.
 */
namespace C1.Win.C1Ribbon
{
    using System;
    using System.Drawing;
    using Microsoft.Win32;
    using System.Drawing.Design;

    internal class SharedColorPickerItem : SharedItem
    {
        private OfficeColorPalette _officeColorPalette = OfficeColorPalette.Highlight;
        private int _colorsPerRow = 5;
        private Color _color = Color.Empty;
        private bool _colorLocked;
        private bool _largeButtons = true;
        private bool _expandColors = false;
        private bool _toolTipColorNames = true;

        internal SharedColorPickerItem(XRibbonColorPickerItem firstElement)
            : base(firstElement)
        {
        }

        internal override void Append(XRibbonElement newElement)
        {
            var item = (XRibbonColorPickerItem)newElement;
            // The lock spans every property copy, not only the color, so ColorLocked reads true
            // for the whole time the new element is being set up.
            _colorLocked = true;
            item.ColorPickerElement.Palette = Palette;
            item.ColorPickerElement.ColorsPerRow = _colorsPerRow;
            item.ColorPickerElement.LargeButtons = _largeButtons;
            item.ColorPickerElement.ExpandColors = _expandColors;
            item.ColorPickerElement.ToolTipColorNames = _toolTipColorNames;
            item.ColorPickerElement.Color = _color;
            _colorLocked = false;
            base.Append(newElement);
        }

        internal OfficeColorPalette OfficeColorPalette
        {
            get { return _officeColorPalette; }
            set
            {
                if (_officeColorPalette != value)
                {
                    _officeColorPalette = value;
                    // Changing the enum replaces the palette on every element with the one built
                    // for the new value. Setting Palette directly leaves _officeColorPalette
                    // unchanged.
                    Palette = RibbonColorPalette.GetColorPalette(value);
                }
            }
        }


        internal RibbonColorPalette Palette
        {
            get
            {
                // With no elements there is nothing to read from, so a palette is built from the
                // stored enum. Otherwise the first element's palette stands for the whole group.
                if (SyncElements.Count == 0)
                {
                    return RibbonColorPalette.GetColorPalette(_officeColorPalette);
                }
                else
                {
                    return ((XRibbonColorPickerItem)SyncElements[0]).ColorPickerElement.Palette;
                }
            }
            set
            {
                // Nothing is kept in this class, so the getter only sees this value through the
                // first element. With an empty group the assignment reaches nothing.
                foreach (var e in SyncElements)
                    ((XRibbonColorPickerItem)e).ColorPickerElement.Palette = value;
            }
        }

        internal int ColorsPerRow
        {
            get { return _colorsPerRow; }
            set
            {
                if (_colorsPerRow != value)
                {
                    _colorsPerRow = value;
                    foreach (var e in SyncElements)
                    {
                        ((XRibbonColorPickerItem)e).ColorPickerElement.ColorsPerRow = value;
                    }
                }
            }
        }

        internal bool LargeButtons
        {
            get { return _largeButtons; }
            set
            {
                if (_largeButtons != value)
                {
                    _largeButtons = value;
                    foreach (var e in SyncElements)
                        ((XRibbonColorPickerItem)e).ColorPickerElement.LargeButtons = value;
                }
            }
        }

        internal bool ExpandColors
        {
            get { return _expandColors; }
            set
            {
                if (_expandColors != value)
                {
                    _expandColors = value;
                    foreach (var e in SyncElements)
                        ((XRibbonColorPickerItem)e).ColorPickerElement.ExpandColors = value;
                }
            }
        }

        internal bool ToolTipColorNames
        {
            get { return _toolTipColorNames; }
            set
            {
                if (_toolTipColorNames != value)
                {
                    _toolTipColorNames = value;
                    foreach (var e in SyncElements)
                        ((XRibbonColorPickerItem)e).ColorPickerElement.ToolTipColorNames = value;
                }
            }
        }

        internal Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    // The lock is set only around the loop, and only when the color really
                    // changes.
                    _colorLocked = true;
                    foreach (var e in SyncElements)
                        ((XRibbonColorPickerItem)e).ColorPickerElement.Color = value;
                    _colorLocked = false;
                }
            }
        }

        internal bool ColorLocked
        {
            get { return _colorLocked; }
        }

        internal event EventHandler SelectedColorChanged;

        internal EventHandler GetSelectedColorChangedHandler()
        {
            return SelectedColorChanged;
        }

        internal event EventHandler Click;

        internal EventHandler GetClickHandler()
        {
            return Click;
        }
    }
}
