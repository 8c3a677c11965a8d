/*
 * Puts a check glyph and a text label in one row, centered vertically, with a DPI-scaled gap
 * between them. Callers reach the two parts through CheckBox and Label.
 */
using C1.Framework;

namespace C1.Win.RulesManager.View;

/// <summary>
/// This class is an implementation of a checkbox control for RulesManager
/// </summary>
internal class CheckBoxElement : BaseRowPanel
{
    private const int c_childSpacing = 4;

    public CheckBoxElement(string text)
    {
        CheckBox = new CheckGlyphElement();
        Label = new LabelElement(text);
        Style = new Style
        {
            ChildSpacing = Util.HighDpi.GetSize(c_childSpacing),
            VerticalAlignment = Alignment.Center
        };
        Children.Add(CheckBox);
        Children.Add(Label);
    }

    public LabelElement Label { get; private set; }

    public CheckGlyphElement CheckBox { get; private set; }
}
