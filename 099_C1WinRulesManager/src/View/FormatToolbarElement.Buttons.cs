/*
 * Declares the child elements of the rule-format toolbar: four toggle glyphs for font style, an
 * alignment picker, color pickers, two separators, a gradient toggle and an icon picker. The
 * constructor creates and wires them, and the other parts read, show, hide and release them.
 */
using C1.Framework;
using System.Windows.Forms;
using C1.Win.RulesManager.Styles;
using C1.Win.RulesManager.Accessibility;
using Strings = C1.Win.RulesManager.Localization.Strings;

namespace C1.Win.RulesManager.View
{
    internal partial class FormatToolbarElement
    {
        #region ** fields

        private GlyphElement _boldBtn;
        private GlyphElement _italicBtn;
        private GlyphElement _underlineBtn;
        private GlyphElement _strikeoutBtn;
        private AlignmentPickerElement _textAlignBtn;
        private ToolbarSeparatorElement _separator1;
        private ColorPickerElement _foreColorBtn;
        private ColorPickerElement _backColorBtn;
        private ColorPickerElement _borderColorBtn;
        private ToolbarSeparatorElement _separator2;
        private ColorPickerElement _histogramBtn;
        private GradientGlyphElement _gradientBtn;
        private IconPickerElement _iconBtn;

        #endregion
    }
}
