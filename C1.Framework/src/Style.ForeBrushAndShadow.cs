// Style settings the schedule's themes and elements (081) set, which no part holds.
using System.Drawing;

namespace C1.Framework
{
    public partial class Style
    {
        /// <summary>A brush that paints the text instead of ForeColor.</summary>
        public Brush ForeBrush { get; set; }

        /// <summary>Whether the element draws a shadow under itself.</summary>
        public bool Shadow { get; set; }
    }
}
