/*
 * Builds the default look of the DataFilter control. The single override, CreateEmptyTheme,
 * creates a DataFilterTheme and fills each of its styles (common, header, button, check box,
 * filter, editor, caption and scroll bar) plus their Hot, Pressed, Selected and glyph sub-styles.
 * Almost every value is copied from one of five templates on the lazily created
 * BaseThemeProperties singleton, with a few fixed paddings and RGB colors set inline. Each read of
 * a template's Background returns a fresh clone, so no two styles share one brush object.
 * Templates without a background (Header, Label) yield Color.Transparent as BackColor.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Themes;
using C1.Framework;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Adds nothing to BaseThemeProvider except the constructor and the CreateEmptyTheme override.
    /// </summary>
    class DataFilterThemeProvider : BaseThemeProvider
    {
        /// <summary>
        /// The control goes straight to the base provider; this class keeps no state of its own.
        /// </summary>
        public DataFilterThemeProvider(Control control) : base(control) { }

        /// <summary>
        /// Returns a newly populated theme on each call. The five template references are read once
        /// up front, but every Background access below still produces a separate clone.
        /// </summary>
        protected override C1.Win.Themes.BaseStyle CreateEmptyTheme()
        {
            DataFilterTheme theme = new DataFilterTheme(this);

            // Instance creates BaseThemeProperties on first use, and each template getter builds
            // and caches its StyleTemplate on first read, so these lines also initialise them.
            var controlBase = BaseThemeProperties.Instance.Control;
            var header = BaseThemeProperties.Instance.Header;
            var clickable = BaseThemeProperties.Instance.Clickable;
            var text = BaseThemeProperties.Instance.Label;
            var content = BaseThemeProperties.Instance.Content;

            // Common
            var commonStyle = theme.Common;
            // The Control template gives a solid 240,240,240 background and a 100,100,100 border
            // with zero padding and margins; Border 1 adds an outline around the whole control.
            commonStyle.SetBackBrush(controlBase.Background);
            // Read through Background, which clones the brush again just to get its color; the
            // result is the same as controlBase.BackColor.
            commonStyle.BackColor = controlBase.Background.BackColor;
            commonStyle.Border = 1;
            commonStyle.BorderColor = controlBase.BorderColor;
            commonStyle.Margins = controlBase.Margins;
            commonStyle.Padding = controlBase.Padding;

            // Header
            var headerStyle = theme.Header;
            // The Header template has no background, so SetBackBrush receives null and
            // header.BackColor below evaluates to Color.Transparent.
            headerStyle.SetBackBrush(header.Background);
            headerStyle.BackColor = header.BackColor;
            headerStyle.Border = 0;
            headerStyle.BorderColor = header.BorderColor;
            headerStyle.Margins = header.Margins;
            // Takes the header template's padding of 3, unlike the zero used by the other
            // templates.
            headerStyle.Padding = header.Padding;
            headerStyle.ForeColor = header.ForeColor;
            headerStyle.WordWrap = false;

            // Button
            var buttonStyle = theme.Button;
            // Clickable template: solid 225,225,225 background, 100,100,100 border and black text,
            // with Hot, Pressed and HotPressed variants but no Disabled one.
            buttonStyle.SetBackBrush(clickable.Background);
            buttonStyle.BackColor = clickable.BackColor;
            buttonStyle.Border = 1;
            buttonStyle.BorderColor = clickable.BorderColor;
            buttonStyle.Margins = clickable.Margins;
            // Replaces the template's zero padding with a fixed Thickness(4, 2).
            buttonStyle.Padding = new Thickness(4, 2);
            buttonStyle.ForeColor = clickable.ForeColor;

            // Button Hot
            var buttonHotStyle = buttonStyle.Hot;
            // State sub-styles here receive only brush and colors; their Margins and Padding are
            // not assigned. Hot maps to a 229,241,251 background with a 0,120,215 border.
            buttonHotStyle.SetBackBrush(clickable.Hot.Background);
            buttonHotStyle.BackColor = clickable.Hot.BackColor;
            buttonHotStyle.BorderColor = clickable.Hot.BorderColor;
            buttonHotStyle.ForeColor = clickable.Hot.ForeColor;

            // Button Pressed
            var buttonPressedStyle = buttonStyle.Pressed;
            // Pressed uses a 225,225,225 background, the same as the normal button, so only the
            // 0,120,215 border sets it apart from the resting state.
            buttonPressedStyle.SetBackBrush(clickable.Pressed.Background);
            buttonPressedStyle.BackColor = clickable.Pressed.BackColor;
            buttonPressedStyle.BorderColor = clickable.Pressed.BorderColor;
            buttonPressedStyle.ForeColor = clickable.Pressed.ForeColor;

            // DataFilterCheckBoxStyle
            var checkBoxStyle = theme.CheckBox;
            // Check box text uses the Label template, which has no background, so BackColor
            // becomes Color.Transparent and the border color is 100,100,100.
            checkBoxStyle.SetBackBrush(text.Background);
            checkBoxStyle.BackColor = text.BackColor;
            checkBoxStyle.Border = 0;
            checkBoxStyle.BorderColor = text.BorderColor;
            checkBoxStyle.Margins = text.Margins;
            checkBoxStyle.Padding = new Thickness(4, 2);
            checkBoxStyle.ForeColor = text.ForeColor;

            // Checkbox Glyph
            var glyphStyle = checkBoxStyle.Glyph;
            // The glyph container takes only spacing; its colors are set in the Checked, Unchecked
            // and Indeterminate sub-styles below.
            glyphStyle.Margins = content.Margins;
            glyphStyle.Padding = content.Padding;

            // Checked Glyph
            var checkedGlyphStyle = glyphStyle.Checked;
            // Content template: white background, 122,122,122 border, black text, and zero padding
            // and margins.
            checkedGlyphStyle.SetBackBrush(content.Background);
            checkedGlyphStyle.BackColor = content.BackColor;
            checkedGlyphStyle.BorderColor = content.BorderColor;
            checkedGlyphStyle.Margins = content.Margins;
            checkedGlyphStyle.Padding = content.Padding;
            checkedGlyphStyle.ForeColor = content.ForeColor;

            //Checked Glyph Hot
            var checkedGlyphHotStyle = checkedGlyphStyle.Hot;
            // content.Hot darkens the border to 23,23,23 while keeping the white background.
            checkedGlyphHotStyle.SetBackBrush(content.Hot.Background);
            checkedGlyphHotStyle.BackColor = content.Hot.BackColor;
            checkedGlyphHotStyle.BorderColor = content.Hot.BorderColor;
            checkedGlyphHotStyle.ForeColor = content.Hot.ForeColor;

            // Checked Glyph Pressed
            var checkedGlyphPressedStyle = checkedGlyphStyle.Pressed;
            // content.Pressed switches the border to 0,120,215.
            checkedGlyphPressedStyle.SetBackBrush(content.Pressed.Background);
            checkedGlyphPressedStyle.BackColor = content.Pressed.BackColor;
            checkedGlyphPressedStyle.BorderColor = content.Pressed.BorderColor;
            checkedGlyphPressedStyle.ForeColor = content.Pressed.ForeColor;

            // Unchecked Glyph
            var uncheckedGlyphStyle = glyphStyle.Unchecked;
            // The unchecked state receives exactly the same content values as the checked one,
            // including its Hot and Pressed variants, so the blocks have to be changed together to
            // keep them alike.
            uncheckedGlyphStyle.SetBackBrush(content.Background);
            uncheckedGlyphStyle.BackColor = content.BackColor;
            uncheckedGlyphStyle.BorderColor = content.BorderColor;
            uncheckedGlyphStyle.Margins = content.Margins;
            uncheckedGlyphStyle.Padding = content.Padding;
            uncheckedGlyphStyle.ForeColor = content.ForeColor;

            //Unchecked Glyph Hot
            var uncheckedGlyphHotStyle = uncheckedGlyphStyle.Hot;
            uncheckedGlyphHotStyle.SetBackBrush(content.Hot.Background);
            uncheckedGlyphHotStyle.BackColor = content.Hot.BackColor;
            uncheckedGlyphHotStyle.BorderColor = content.Hot.BorderColor;
            uncheckedGlyphHotStyle.ForeColor = content.Hot.ForeColor;

            // Unchecked Glyph Pressed
            var uncheckedGlyphPressedStyle = uncheckedGlyphStyle.Pressed;
            uncheckedGlyphPressedStyle.SetBackBrush(content.Pressed.Background);
            uncheckedGlyphPressedStyle.BackColor = content.Pressed.BackColor;
            uncheckedGlyphPressedStyle.BorderColor = content.Pressed.BorderColor;
            uncheckedGlyphPressedStyle.ForeColor = content.Pressed.ForeColor;

            // Intermediate Glyph
            var intermediateGlyphStyle = glyphStyle.Indeterminate;
            // The indeterminate glyph mirrors the checked block value for value as well.
            intermediateGlyphStyle.SetBackBrush(content.Background);
            intermediateGlyphStyle.BackColor = content.BackColor;
            intermediateGlyphStyle.BorderColor = content.BorderColor;
            intermediateGlyphStyle.Margins = content.Margins;
            intermediateGlyphStyle.Padding = content.Padding;
            intermediateGlyphStyle.ForeColor = content.ForeColor;

            //Intermediate Glyph Hot
            var intermediateGlyphHotStyle = intermediateGlyphStyle.Hot;
            intermediateGlyphHotStyle.SetBackBrush(content.Hot.Background);
            intermediateGlyphHotStyle.BackColor = content.Hot.BackColor;
            intermediateGlyphHotStyle.BorderColor = content.Hot.BorderColor;
            intermediateGlyphHotStyle.ForeColor = content.Hot.ForeColor;

            // Intermediate Glyph Pressed
            var intermediateGlyphPressedStyle = intermediateGlyphStyle.Pressed;
            intermediateGlyphPressedStyle.SetBackBrush(content.Pressed.Background);
            intermediateGlyphPressedStyle.BackColor = content.Pressed.BackColor;
            intermediateGlyphPressedStyle.BorderColor = content.Pressed.BorderColor;
            intermediateGlyphPressedStyle.ForeColor = content.Pressed.ForeColor;

            // Filter
            var filterStyle = theme.Filter;
            // Filter rows use the transparent Label template again, with no border and a uniform
            // Thickness(4) padding.
            filterStyle.SetBackBrush(text.Background);
            filterStyle.BackColor = text.BackColor;
            filterStyle.Border = 0;
            filterStyle.BorderColor = text.BorderColor;
            filterStyle.Margins = text.Margins;
            filterStyle.Padding = new Thickness(4);
            filterStyle.ForeColor = text.ForeColor;

            // Editor
            var editorStyle = theme.Editor;
            // Besides Common and Button, only the editor gets Border 1. It takes the content
            // template with a Thickness(2) padding.
            editorStyle.SetBackBrush(content.Background);
            editorStyle.BackColor = content.BackColor;
            editorStyle.Border = 1;
            editorStyle.BorderColor = content.BorderColor;
            editorStyle.Margins = content.Margins;
            editorStyle.Padding = new Thickness(2);
            editorStyle.ForeColor = content.ForeColor;

            // Editor Hot
            var editorHotStyle = editorStyle.Hot;
            editorHotStyle.SetBackBrush(content.Hot.Background);
            editorHotStyle.BackColor = content.Hot.BackColor;
            editorHotStyle.BorderColor = content.Hot.BorderColor;
            editorHotStyle.ForeColor = content.Hot.ForeColor;

            // Editor Selected
            var editorSelectedStyle = editorStyle.Selected;
            // Selected has no template of its own and borrows content.Pressed.
            editorSelectedStyle.SetBackBrush(content.Pressed.Background);
            editorSelectedStyle.BackColor = content.Pressed.BackColor;
            editorSelectedStyle.BorderColor = content.Pressed.BorderColor;
            editorSelectedStyle.ForeColor = content.Pressed.ForeColor;

            // Editor HotSelected
            var editorHotSelectedStyle = editorStyle.HotSelected;
            // HotSelected borrows content.HotPressed, which is non-null only because the Content
            // template is constructed with a HotPressed variant. A template without one would make
            // this read throw a NullReferenceException.
            editorHotSelectedStyle.SetBackBrush(content.HotPressed.Background);
            editorHotSelectedStyle.BackColor = content.HotPressed.BackColor;
            editorHotSelectedStyle.BorderColor = content.HotPressed.BorderColor;
            editorHotSelectedStyle.ForeColor = content.HotPressed.ForeColor;

            // Editor Arrow
            var arrowStyle = editorStyle.Arrow;
            // The drop-down arrow reuses the clickable look but overrides the text color with a
            // fixed 68,68,68 instead of the template's black.
            arrowStyle.SetBackBrush(clickable.Background);
            arrowStyle.BackColor = clickable.BackColor;
            arrowStyle.BorderColor = clickable.BorderColor;
            arrowStyle.Margins = clickable.Margins;
            arrowStyle.Padding = clickable.Padding;
            arrowStyle.ForeColor = Color.FromArgb(68, 68, 68);

            // Editor Arrow Hot
            var arrowHotStyle = arrowStyle.Hot;
            arrowHotStyle.SetBackBrush(clickable.Hot.Background);
            arrowHotStyle.BackColor = clickable.Hot.BackColor;
            arrowHotStyle.BorderColor = clickable.Hot.BorderColor;
            // The Hot and Pressed arrows switch to Color.Black, which matches the template
            // foreground.
            arrowHotStyle.ForeColor = Color.Black;

            // Editor Arrow Pressed
            var arrowPressedStyle = arrowStyle.Pressed;
            arrowPressedStyle.SetBackBrush(clickable.Pressed.Background);
            arrowPressedStyle.BackColor = clickable.Pressed.BackColor;
            arrowPressedStyle.BorderColor = clickable.Pressed.BorderColor;
            arrowPressedStyle.ForeColor = Color.Black;

            // FilterCaption
            var captionStyle = theme.FilterCaption;
            // The caption mirrors the header style, but its Thickness(3, 3, 3, 6) padding replaces
            // the header template's 3.
            captionStyle.SetBackBrush(header.Background);
            captionStyle.BackColor = header.BackColor;
            captionStyle.Border = 0;
            captionStyle.BorderColor = header.BorderColor;
            captionStyle.Margins = header.Margins;
            captionStyle.Padding = new Thickness(3, 3, 3, 6);
            captionStyle.ForeColor = header.ForeColor;
            captionStyle.WordWrap = false;

            // Caption Glyph
            var captionGlyphStyle = captionStyle.Glyph;
            // As with the check box glyph, the container gets only spacing, and the Expanded and
            // Collapsed sub-styles carry the colors.
            captionGlyphStyle.Margins = content.Margins;
            captionGlyphStyle.Padding = content.Padding;

            // Expanded Glyph
            var expandedGlyphStyle = captionGlyphStyle.Expanded;
            // Expanded and Collapsed glyphs repeat the check box glyph values: white content
            // background and a 122,122,122 border, with Hot and Pressed taken from content.
            expandedGlyphStyle.SetBackBrush(content.Background);
            expandedGlyphStyle.BackColor = content.BackColor;
            expandedGlyphStyle.BorderColor = content.BorderColor;
            expandedGlyphStyle.Margins = content.Margins;
            expandedGlyphStyle.Padding = content.Padding;
            expandedGlyphStyle.ForeColor = content.ForeColor;

            //Expanded Glyph Hot
            var expandedGlyphHotStyle = expandedGlyphStyle.Hot;
            expandedGlyphHotStyle.SetBackBrush(content.Hot.Background);
            expandedGlyphHotStyle.BackColor = content.Hot.BackColor;
            expandedGlyphHotStyle.BorderColor = content.Hot.BorderColor;
            expandedGlyphHotStyle.ForeColor = content.Hot.ForeColor;

            // Expanded Glyph Pressed
            var expandedGlyphPressedStyle = expandedGlyphStyle.Pressed;
            expandedGlyphPressedStyle.SetBackBrush(content.Pressed.Background);
            expandedGlyphPressedStyle.BackColor = content.Pressed.BackColor;
            expandedGlyphPressedStyle.BorderColor = content.Pressed.BorderColor;
            expandedGlyphPressedStyle.ForeColor = content.Pressed.ForeColor;

            // Collapsed Glyph
            var collapsedGlyphStyle = captionGlyphStyle.Collapsed;
            collapsedGlyphStyle.SetBackBrush(content.Background);
            collapsedGlyphStyle.BackColor = content.BackColor;
            collapsedGlyphStyle.BorderColor = content.BorderColor;
            collapsedGlyphStyle.Margins = content.Margins;
            collapsedGlyphStyle.Padding = content.Padding;
            collapsedGlyphStyle.ForeColor = content.ForeColor;

            //Collapsed Glyph Hot
            var collapsedGlyphHotStyle = collapsedGlyphStyle.Hot;
            collapsedGlyphHotStyle.SetBackBrush(content.Hot.Background);
            collapsedGlyphHotStyle.BackColor = content.Hot.BackColor;
            collapsedGlyphHotStyle.BorderColor = content.Hot.BorderColor;
            collapsedGlyphHotStyle.ForeColor = content.Hot.ForeColor;

            // Collapsed Glyph Pressed
            var collapsedGlyphPressedStyle = collapsedGlyphStyle.Pressed;
            collapsedGlyphPressedStyle.SetBackBrush(content.Pressed.Background);
            collapsedGlyphPressedStyle.BackColor = content.Pressed.BackColor;
            collapsedGlyphPressedStyle.BorderColor = content.Pressed.BorderColor;
            collapsedGlyphPressedStyle.ForeColor = content.Pressed.ForeColor;

            // FilterClearGlyph Style
            var filterClearGlyphStyle = captionStyle.FilterClearGlyph;
            // The clear glyph keeps the white content background but takes its border from
            // content.Hot (23,23,23) even in the normal state, and fixes ForeColor to 237,61,59.
            filterClearGlyphStyle.SetBackBrush(content.Background);
            filterClearGlyphStyle.BackColor = content.BackColor;
            filterClearGlyphStyle.BorderColor = content.Hot.BorderColor;
            filterClearGlyphStyle.Margins = content.Margins;
            filterClearGlyphStyle.Padding = content.Padding;
            filterClearGlyphStyle.ForeColor = Color.FromArgb(237, 61, 59);

            // FilterClearGlyph Style Hot
            var filterClearGlyphHotStyle = filterClearGlyphStyle.Hot;
            filterClearGlyphHotStyle.SetBackBrush(content.Hot.Background);
            filterClearGlyphHotStyle.BackColor = content.Hot.BackColor;
            filterClearGlyphHotStyle.BorderColor = content.Hot.BorderColor;
            // The same fixed foreground is repeated for Hot and Pressed, so only the background
            // and border change with mouse state.
            filterClearGlyphHotStyle.ForeColor = Color.FromArgb(237, 61, 59);

            // FilterClearGlyph Style Pressed
            var filterClearGlyphPressedStyle = filterClearGlyphStyle.Pressed;
            filterClearGlyphPressedStyle.SetBackBrush(content.Pressed.Background);
            filterClearGlyphPressedStyle.BackColor = content.Pressed.BackColor;
            filterClearGlyphPressedStyle.BorderColor = content.Pressed.BorderColor;
            filterClearGlyphPressedStyle.ForeColor = Color.FromArgb(237, 61, 59);

            // ScrollBar
            var scroller = theme.ScrollBar;
            // The scroll bar reads the Control template directly rather than through the
            // controlBase local, getting the same 240,240,240 back color and 100,100,100 border;
            // no back brush is assigned.
            scroller.BackColor = BaseThemeProperties.Instance.Control.Background.BackColor;
            scroller.BorderColor = BaseThemeProperties.Instance.Control.BorderColor;

            // ScrollBarButtons
            var buttons = scroller.Buttons;
            // Scroll buttons use the header template, so their brush is null and their BackColor
            // is Color.Transparent.
            buttons.SetBackBrush(header.Background);
            buttons.BackColor = header.BackColor;
            buttons.BorderColor = header.BorderColor;
            buttons.ForeColor = header.ForeColor;

            // ScrollBarButtons Hot
            var buttonsHot = buttons.Hot;
            // Hot buttons set only a fixed 166,166,166 back color, without a brush.
            buttonsHot.BackColor = Color.FromArgb(166, 166, 166);
            buttonsHot.BorderColor = header.BorderColor;
            buttonsHot.ForeColor = header.ForeColor;

            // ScrollBarButtons Pressed
            var buttonsPressed = buttons.Pressed;
            // Order matters here. The border is set first and BackColor then copies it, so the
            // pressed button is filled with the header border color 100,100,100. Swapping the two
            // lines would copy whatever border the style held before.
            buttonsPressed.BorderColor = header.BorderColor;
            buttonsPressed.BackColor = buttonsPressed.BorderColor;
            buttonsPressed.ForeColor = header.ForeColor;

            // ScrollBarThumb
            var thumbStyle = scroller.Thumb;
            // The thumb takes the clickable 225,225,225 brush and its border; no ForeColor is set
            // for it.
            thumbStyle.SetBackBrush(clickable.Background);
            thumbStyle.BackColor = clickable.BackColor;
            thumbStyle.BorderColor = clickable.BorderColor;

            // ScrollBarThumb Hot
            var thumbHot = thumbStyle.Hot;
            // The hot thumb uses the same fixed 166,166,166 as the hot buttons, with its border
            // taken from the header template.
            thumbHot.BackColor = Color.FromArgb(166, 166, 166);
            thumbHot.BorderColor = header.BorderColor;

            // ScrollBarThumb Pressed
            var thumbPressed = thumbStyle.Pressed;
            // Same order dependency as the pressed buttons: BackColor copies the border just
            // assigned, giving 100,100,100.
            thumbPressed.BorderColor = header.BorderColor;
            thumbPressed.BackColor = thumbPressed.BorderColor;

            // The caller receives the fully populated theme; this provider keeps no reference to
            // it.
            return theme;
        }
    }
}
