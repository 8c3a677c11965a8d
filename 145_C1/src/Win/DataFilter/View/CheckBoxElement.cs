/*
 * A themed check box or radio button whose glyph is drawn as an image requested from the enclosing
 * DataFilterView. GetCheckboxImage asks GetGlyphStyle for a glyph and three colors. GetGlyphStyle
 * derives them from CheckState and then from pressed or hot state, using the checked,
 * indeterminate and unchecked item styles supplied by InitCheckBoxStyles. Subclasses can override
 * that method and IsRadio to use other styles or radio glyphs. CheckedChanged is raised after the
 * base class has handled a check change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.Themes;

namespace C1.Win.DataFilter.View;

internal class CheckBoxElement : CheckButtonElement
{
    TextElement _textElement;

    public CheckBoxElement()
    {
        HitTestable = true;
        CheckBoxIndex = 0;
        Style = new Framework.Style();
        // The first child is given its own Style so that ApplyStyle can later apply the theme's
        // glyph settings to it.
        Children[0].Style = new Framework.Style();
        _textElement = GetTextElement(true);
        _textElement.Style = new Framework.Style() { FontPadding = true };
    }

    /// <summary>
    /// Has no setter and is false here, so only an override switches the glyphs to radio shapes.
    /// </summary>
    public virtual bool IsRadio { get; }

    public override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        HostControl!.ScrollIntoView(this);
    }

    protected override Image GetCheckboxImage()
    {
        // Both the image and its colors depend on the current check and pointer state, so they are
        // recomputed on each request.
        GetGlyphStyle(out var glyphState, out var backColor, out var borderColor, out var innerColor);

        return (GetParentOfType(typeof(DataFilterView)) as DataFilterView)!.GetImage(glyphState, backColor, borderColor, innerColor);
    }

    public event EventHandler? CheckedChanged;

    protected override void OnCheckedChanged()
    {
        base.OnCheckedChanged();
        CheckedChanged?.Invoke(this, EventArgs.Empty);
    }

    public virtual void ApplyStyle(BaseStyle theme)
    {
        // The theme must be a DataFilterTheme; with any other type the cast yields null and the
        // next line throws.
        var dfTheme = (theme as DataFilterTheme)!;
        dfTheme.CheckBox.ApplyToStyle(Style);
        dfTheme.CheckBox.Glyph.ApplyToStyle(Children[0].Style);
        // Set after the theme is applied so that these values override anything the theme wrote.
        Style.VerticalAlignment = Alignment.Center;
        _textElement.Style.FontPadding = true;
        SetDirty();
    }

    protected virtual void InitCheckBoxStyles(out BaseItemStyle checkedStyle, out BaseItemStyle indeterminateStyle, out BaseItemStyle uncheckedStyle)
    {
        var theme = ((DataFilterView)GetParentOfType(typeof(DataFilterView))!).Theme;
        checkedStyle = theme.CheckBox.Glyph.Checked;
        indeterminateStyle = theme.CheckBox.Glyph.Indeterminate;
        uncheckedStyle = theme.CheckBox.Glyph.Unchecked;
    }

    /// <summary>
    /// Pressed takes precedence over hot in every state. Indeterminate always uses check-box
    /// glyphs, even when IsRadio is true. For example, a radio that is unchecked and hovered yields
    /// RadioUncheckedHot with the colors of uncheckedStyle.Hot. ForeColor is returned as the inner
    /// color.
    /// </summary>
    protected void GetGlyphStyle(out Glyphs glyphState, out Color backColor, out Color borderColor, out Color innerColor)
    {
        Framework.Style style;

        InitCheckBoxStyles(out var checkedStyle, out var indeterminateStyle, out var uncheckedStyle);

        switch (CheckState)
        {
            case CheckState.Checked:
                if (IsPressed)
                {
                    style = checkedStyle.Pressed.GetStyle();
                    glyphState = IsRadio ? Glyphs.RadioCheckedPressed : Glyphs.CheckBoxCheckedPressed;
                }
                else if (IsHot)
                {
                    style = checkedStyle.Hot.GetStyle();
                    glyphState = IsRadio ? Glyphs.RadioCheckedHot : Glyphs.CheckBoxCheckedHot;
                }
                else
                {
                    style = checkedStyle.GetStyle();
                    glyphState = IsRadio ? Glyphs.RadioChecked : Glyphs.CheckBoxChecked;
                }
                break;
            case CheckState.Indeterminate:
                if (IsPressed)
                {
                    style = indeterminateStyle.Pressed.GetStyle();
                    glyphState = Glyphs.CheckBoxIndeterminatePressed;
                }
                else if (IsHot)
                {
                    style = indeterminateStyle.Hot.GetStyle();
                    glyphState = Glyphs.CheckBoxIndeterminateHot;
                }
                else
                {
                    style = indeterminateStyle.GetStyle();
                    glyphState = Glyphs.CheckBoxIndeterminate;
                }
                break;
            // Covers Unchecked and any other CheckState value.
            default:
                if (IsPressed)
                {
                    style = uncheckedStyle.Pressed.GetStyle();
                    glyphState = IsRadio ? Glyphs.RadioUncheckedPressed : Glyphs.CheckBoxUncheckedPressed;
                }
                else if (IsHot)
                {
                    style = uncheckedStyle.Hot.GetStyle();
                    glyphState = IsRadio ? Glyphs.RadioUncheckedHot : Glyphs.CheckBoxUncheckedHot;
                }
                else
                {
                    style = uncheckedStyle.GetStyle();
                    glyphState = IsRadio ? Glyphs.RadioUnchecked : Glyphs.CheckBoxUnchecked;
                }
                break;
        }
        backColor = style.BackColor;
        borderColor = style.BorderColor;
        innerColor = style.ForeColor;
    }
}
