/*
 * Holds one component's overrides for font, font padding, fore color and alignment, and applies
 * them to theme Style objects on request. Each setter stores only a changed value. Unless the
 * instance is a clone, a setter then asks the component's input element to reapply its theme and
 * mark itself dirty. The Get and Customize methods write to clones of the passed style, so the
 * caller's instance is not modified in place. The font is scaled by the host panel's font zoom
 * factor, and the scaled copy is cached for that zoom value.
 */
using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.InputPanel
{
    #region CustomStyle
    internal class CustomStyle
    {
        InputComponent _component;

        Font _font;
        /// <summary>
        /// NotSet on either alignment keeps the style's own alignment. Any other value is cast
        /// through byte onto Alignment, so the two enums must share numeric values.
        /// </summary>
        InputContentAlignment _alignHorz, _alignVert;
        bool _fontPadding;
        Color _foreColor = Color.Empty;

        /// <summary>
        /// Zoom-scaled copy of _font and the panel zoom it was built for. GetScaledFont reuses the
        /// copy while the panel zoom stays equal to _cachedFontZoom.
        /// </summary>
        Font _cachedFont;
        float _cachedFontZoom;

        /// <summary>
        /// Set only on copies made by Clone, and it keeps their setters from reapplying the shared
        /// component's theme.
        /// </summary>
        bool _clonned;

        internal CustomStyle(InputComponent component)
        {
            _component = component;
        }

        internal Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                if (value != Font)
                {
                    _font = value;
                    // Resetting the cached zoom makes the next GetScaledFont call build from the
                    // new font instead of returning the copy scaled from the old one.
                    _cachedFontZoom = 0;
                    OnCustomStyleChanged();
                }
            }
        }

        internal bool FontPadding
        {
            get { return _fontPadding; }
            set
            {
                if (value != FontPadding)
                {
                    _fontPadding = value;
                    OnCustomStyleChanged();
                }
            }
        }

        internal Color ForeColor
        {
            get
            {
                return _foreColor;
            }

            set
            {
                if (value != ForeColor)
                {
                    _foreColor = value;
                    OnCustomStyleChanged();
                }
            }
        }

        internal InputContentAlignment HorizontalAlign
        {
            get { return _alignHorz; }
            set
            {
                if (value != HorizontalAlign)
                {
                    _alignHorz = value;
                    OnCustomStyleChanged();
                }
            }
        }

        internal InputContentAlignment VerticalAlign
        {
            get { return _alignVert; }
            set
            {
                if (value != VerticalAlign)
                {
                    _alignVert = value;
                    OnCustomStyleChanged();
                }
            }
        }

        /// <summary>
        /// Returns a clone of s with the component's WinForms padding copied field by field into a
        /// Thickness, plus any alignment overrides. Font and color are not applied here.
        /// </summary>
        internal Style GetElementStyle(XInputElement inputElement, Style s)
        {
            s = s.Clone();

            System.Windows.Forms.Padding p = inputElement.InputComponent.Padding;
            s.Padding = new C1.Framework.Thickness(p.Left, p.Top, p.Right, p.Bottom);

            if (HorizontalAlign != InputContentAlignment.NotSet)
            {
                s.HorizontalAlignment = (Alignment)(byte)HorizontalAlign;
            }
            if (VerticalAlign != InputContentAlignment.NotSet)
            {
                s.VerticalAlignment = (Alignment)(byte)VerticalAlign;
            }

            return s;
        }

        /// <summary>
        /// Clones s at most once, and only when forceClone is true or a font or font-padding
        /// override must be written. With neither, the same instance is returned. Fore color is
        /// handled separately by GetForeColor.
        /// </summary>
        internal Style GetTextStyle(Style s, bool forceClone)
        {
            bool clonned = false;
            if (forceClone)
            {
                s = s.Clone();
                clonned = true;
            }

            if (Font != null)
            {
                if (!clonned)
                {
                    s = s.Clone();
                    clonned = true;
                }
                s.Font = GetScaledFont();
            }

            if (FontPadding)
            {
                if (!clonned)
                {
                    s = s.Clone();
                    clonned = true;
                }
                s.FontPadding = true;
            }

            return s;
        }

        /// <summary>
        /// Color.Empty means no override, so the caller's color passes through unchanged.
        /// </summary>
        internal Color GetForeColor(Color foreColor)
        {
            if (ForeColor.IsEmpty)
            {
                return foreColor;
            }

            return ForeColor;
        }

        /// <summary>
        /// Copies s, then applies every override to the copy and to its Hot, Pressed, HotPressed
        /// and Disabled state styles. Null state styles are skipped inside CustomizeElements.
        /// </summary>
        internal Style CustomizeStyle(Style s)
        {
            s = s.Clone();
            CustomizeElements(s);
            CustomizeElements(s.Hot);
            CustomizeElements(s.Pressed);
            CustomizeElements(s.HotPressed);
            CustomizeElements(s.Disabled);
            return s;
        }

        private void CustomizeElements(Style s)
        {
            if (s != null)
            {
                if (Font != null)
                {
                    s.Font = GetScaledFont();
                }
                if (!ForeColor.IsEmpty)
                {
                    s.ForeColor = ForeColor;
                }
                if (FontPadding)
                {
                    s.FontPadding = true;
                }
                if (HorizontalAlign != InputContentAlignment.NotSet)
                {
                    s.HorizontalAlignment = (Alignment)(byte)HorizontalAlign;
                }
                if (VerticalAlign != InputContentAlignment.NotSet)
                {
                    s.VerticalAlignment = (Alignment)(byte)VerticalAlign;
                }
            }
        }

        /// <summary>
        /// Shallow copy, so the clone shares the component and font references. Its setters never
        /// trigger a theme reapply.
        /// </summary>
        internal CustomStyle Clone()
        {
            CustomStyle clone = (CustomStyle)MemberwiseClone();
            clone._clonned = true;
            return clone;
        }

        /// <summary>
        /// With no panel, _font is returned unscaled. Otherwise the cached font is used when it was
        /// built for the current zoom. For a new zoom away from 1, the size is multiplied and
        /// rounded to three decimals and the result is cached; for example, 9pt at zoom 1.25 gives
        /// 11.25.
        /// </summary>
        private Font GetScaledFont()
        {
            Font font = _font;

            GaldaZoPanel panel = _component.InputPanel;
            if (panel != null)
            {
                float panelZoom = panel.FontZoomFactor;
                if (_cachedFontZoom == panelZoom)
                {
                    font = _cachedFont;
                }
                else
                {
                    // A zoom within 0.00001 of 1 returns the unscaled font and leaves the cache
                    // untouched.
                    if (Math.Abs(panelZoom - 1) > 0.00001)
                    {
                        float size = (float)(Math.Round((font.Size * panelZoom) * 1000d) / 1000d);
                        font = new Font(
                            font.FontFamily,
                            size,
                            font.Style,
                            font.Unit,
                            font.GdiCharSet,
                            font.GdiVerticalFont);

                        _cachedFont = font;
                        _cachedFontZoom = panelZoom;
                    }
                }
            }

            return font;
        }

        /// <summary>
        /// Rebuilds the element's theme styles and then marks it dirty, so a changed override is
        /// picked up.
        /// </summary>
        private void OnCustomStyleChanged()
        {
            if (!_clonned)
            {
                _component.XInputElement.ReapplyTheme();
                _component.XInputElement.SetDirty();
            }
        }
}
    #endregion

}
