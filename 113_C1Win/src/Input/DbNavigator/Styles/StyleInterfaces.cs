/*
 * Describes navigator styling in layers: a custom style whose geometry values are nullable, a base
 * style with plain values, per-state colors, and a set grouping the common, editor, button,
 * separator and label styles.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.Input.DbNavigator.Styles
{
    internal interface INavBaseCustomStyle
    {
        Thickness? Padding { get; set; }
        Thickness? Margins { get; set; }
        Thickness? Border { get; set; }
        Corners? Corners { get; set; }
        Font Font { get; set; }
    }

    internal interface INavBaseStyle
    {
        Thickness Padding { get; set; }
        Thickness Margins { get; set; }
        Thickness Border { get; set; }
        Corners Corners { get; set; }
        Font Font { get; set; }
    }

    internal interface INavStateStyle
    {
        Color ForeColor { get; set; }
        Color BackColor { get; set; }
        Color BorderColor { get; set; }
    }

    internal interface INavStyles
    {
        NavCommonStyle Common { get; set; }
        NavEditorStyle Editor { get; set; }
        NavButtonStyle Button { get; set; }
        NavContentStyle Separator { get; set; }
        NavContentStyle Label { get; set; }
    }
}
