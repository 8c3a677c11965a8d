/*
 * Combines a transparent button, a preset palette and an "other" palette with an add button into
 * one colour chooser. _currentElement records which of the three children holds the panel's
 * colour. The Value setter clears that child, picks a new one by the colour's kind and pushes the
 * colour into it. While the setter runs, _updating silences the children's change events, and one
 * ValueChanged is raised at the end. A child's click reaches OnColorChanged, which either forwards
 * the event or re-enters the setter to move the selection.
 */
using C1.Framework;
using C1.Util;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using C1.Win.Themes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace C1.Win.RulesManager.View
{
    internal class ColorPanelElement : BaseColumnPanel, IValuableElement<Color>, IStyledElement
    {
        public event EventHandler ValueChanged;
        /// <summary>
        /// True while the Value setter writes into child elements, so that their ValueChanged
        /// events are ignored by OnColorChanged.
        /// </summary>
        private bool _updating = false;
        private TransparentBtnElement _transparent;
        private PaletteElement _palette;
        private LabelElement _label;
        private PaletteElement _otherPalette;
        /// <summary>
        /// The child that currently owns the colour; it starts as the transparent button.
        /// </summary>
        private IValuableElement<Color> _currentElement;

        public ColorPanelElement()
        {
            Style = new C1.Framework.Style();

            _currentElement = _transparent =  new TransparentBtnElement();
            _palette = new PaletteElement();
            _otherPalette = new PaletteElement(null, addBtn: true); // the "other" palette: no preset colours, an add button
            _label = new LabelElement(Strings.Other);
            _transparent.ValueChanged += OnColorChanged;
            _palette.ValueChanged += OnColorChanged;
            _otherPalette.ValueChanged += OnColorChanged;
            this.Children.Add(_transparent);
            this.Children.Add(_palette);
            this.Children.Add(_label);
            this.Children.Add(_otherPalette);
        }

        public Color Value
        {
            get
            {
                // Color.Empty stands for "no owner".
                return _currentElement?.Value ?? Color.Empty;
            }
            set
            {
                // ARGB values are compared instead of using ==, so a named colour and the same
                // colour built from components, such as Color.Red and FromArgb(255, 255, 0, 0),
                // count as equal and cause no update.
                if(_currentElement == null || _currentElement.Value.ToArgb() != value.ToArgb())
                {
                    _updating = true;
                    // The previous owner is cleared to Color.Empty before another child takes
                    // over.
                    if (_currentElement != null)
                        _currentElement.Value = Color.Empty;

                    // Both an empty colour and Color.Transparent select the transparent button.
                    if (value.IsEmpty || value == Color.Transparent)
                    {
                        _transparent.IsPressed = true;
                        _currentElement = _transparent;
                    }
                    else if (_palette.Contains(value))
                    {
                        _currentElement = _palette;
                        _palette.Value = value;
                    }
                    else
                    {
                        // Any colour not in the preset palette is handed to the other palette.
                        _currentElement = _otherPalette;
                        _otherPalette.Value = value;
                    }
                    _updating = false;
                    // Raised once, after all child updates, because the child events were
                    // swallowed while _updating was true.
                    this.ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// An event from the current owner is simply forwarded. One from another child re-runs the
        /// setter with that child's colour; for example, with the palette current, clicking the
        /// transparent button clears the palette, presses the transparent button and raises
        /// ValueChanged.
        /// </summary>
        private void OnColorChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                if (_currentElement == sender)
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                else
                    Value = ((IValuableElement<Color>)sender).Value;
            }
        }

        /// <summary>
        /// The transparent button is not consulted, so Color.Transparent counts only if one of the
        /// palettes holds it.
        /// </summary>
        public bool Contains(Color color)
        {
            return _otherPalette.Contains(color) || _palette.Contains(color);
        }

        private IValuableElement<Color> AddColor(Color color)
        {
            return _otherPalette.AddColor(color);
        }

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);
            Style.Border = HighDpi.Scale(1);
            // The "Other" label gets a top border only, drawn as a line that separates the preset
            // section from the custom one.
            _label.Style.Border = new Thickness(0, HighDpi.Scale(theme.DropDowns.Form.Line), 0, 0);
            _label.Style.BorderColor = theme.DropDowns.Form.LineColor;
            SetDirty();
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.DropDowns.Form;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Unhooks the three child handlers and disposes both palettes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_transparent != null)
                {
                    _transparent.ValueChanged -= OnColorChanged;
                }
                if (_palette != null)
                {
                    _palette.ValueChanged -= OnColorChanged;
                    _palette.Dispose();
                }
                if (_otherPalette != null)
                {
                    _otherPalette.ValueChanged -= OnColorChanged;
                    _otherPalette.Dispose();
                }
            }
        }
    }
}
