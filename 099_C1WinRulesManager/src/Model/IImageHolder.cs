/*
 * Describes a source of the editor's graphics. String-valued entries cover glyphs for buttons such
 * as delete, move up and down, font styles, colours, alignment, histogram, gradient and
 * expression. A single Icon image sits alongside one image list per conditional-format icon set,
 * and GetIcons selects one of those lists by key.
 */
using System.Collections.Generic;
using System.Drawing;

using C1.Win.RulesManager;

namespace C1.Win.RulesManager.Model
{
    internal interface IImageHolder
    {
        string Delete { get; }
        string Up { get; }
        string Down { get; }
        string Bold { get; }
        string Italic { get; }
        string Underline { get; }
        string Strikeout { get; }
        string ForeColor { get; }
        string BackColor { get; }
        string BorderColor { get; }
        string Grid { get; }
        string DownArrow { get; }
        string UpArrow { get; }
        string Transparent { get; }
        string Edit { get; }
        string Align { get; }
        string Plus { get; }
        string AlignLeft { get; }
        string AlignRight { get; }
        string AlignTop { get; }
        string AlignBottom { get; }
        string AlignTopLeft { get; }
        string AlignTopRight { get; }
        string AlignBottomLeft { get; }
        string AlignBottomRight { get; }
        string AlignMiddle { get; }
        string Histogram { get; }
        string Gradient { get; }
        string CheckBox { get; }
        string Expression { get; }

        Image Icon { get; }

        IList<Image> Triangle { get; }

        IList<Image> Arrow3 { get; }

        IList<Image> Arrow4 { get; }

        IList<Image> Arrow5 { get; }

        IList<Image> TrafficLight { get; }

        IList<Image> RimmedTrafficLight { get; }

        IList<Image> Sign { get; }

        IList<Image> Symbol { get; }

        IList<Image> UncircledSymbol { get; }

        IList<Image> Flag { get; }

        IList<Image> Star { get; }

        IList<Image> Quarter { get; }

        IList<Image> Box { get; }

        IList<Image> Rating { get; }

        /// <summary>
        /// Every IconListKey member except None has a same-named list property above, so the
        /// fourteen keys map one to one onto those lists.
        /// </summary>
        IList<Image> GetIcons(IconListKey key);
    }
}
