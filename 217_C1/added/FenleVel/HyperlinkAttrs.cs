// The hyperlink attributes of the styles, which no part holds, written from 217's own ComplexExporter
// (src/FenleVel/Export/ComplexExporter.cs: GetHyperlinkAttrs by the link's state) and RtfExporter (which reads the
// text attributes, C1HyperlinkTextAttrs of 204's engine, as the attributes of a state).
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>How a hyperlink looks in one of its states (the base of the text attributes).</summary>
    public abstract class C1HyperlinkAttrs
    {
    }

    /// <summary>The text attributes are the attributes of a hyperlink's state.</summary>
    public partial class C1HyperlinkTextAttrs : C1HyperlinkAttrs
    {
    }

    public partial class Style
    {
        // The keys of the hyperlink attributes of the four states (after 204's style keys, which end at grid lines, 27).
        internal const int c_pidHyperlinkAttrs = 28;
        internal const int c_pidActiveHyperlinkAttrs = 29;
        internal const int c_pidVisitedHyperlinkAttrs = 30;
        internal const int c_pidHoverHyperlinkAttrs = 31;

        /// <summary>The attributes of a normal (not visited) hyperlink: set on the style, else blue and underlined.</summary>
        internal C1HyperlinkAttrs GetHyperlinkAttrs(IScriptContext sc)
        {
            return GetPropValueNoDef(c_pidHyperlinkAttrs, sc) as C1HyperlinkAttrs ?? new C1HyperlinkTextAttrs();
        }

        /// <summary>The attributes of a hyperlink being clicked: set on the style, else null (as the normal state).</summary>
        internal C1HyperlinkAttrs GetActiveHyperlinkAttrs(IScriptContext sc)
        {
            return GetPropValueNoDef(c_pidActiveHyperlinkAttrs, sc) as C1HyperlinkAttrs;
        }

        /// <summary>The attributes of a visited hyperlink: set on the style, else purple and underlined.</summary>
        internal C1HyperlinkAttrs GetVisitedHyperlinkAttrs(IScriptContext sc)
        {
            C1HyperlinkAttrs attrs = GetPropValueNoDef(c_pidVisitedHyperlinkAttrs, sc) as C1HyperlinkAttrs;
            if (attrs == null)
            {
                C1HyperlinkTextAttrs visited = new C1HyperlinkTextAttrs();
                visited.ForeColor = System.Drawing.Color.Purple;
                attrs = visited;
            }
            return attrs;
        }

        /// <summary>The attributes of a hyperlink under the mouse: set on the style, else as a normal hyperlink's.</summary>
        internal C1HyperlinkAttrs GetHoverHyperlinkAttrs(IScriptContext sc)
        {
            return GetPropValueNoDef(c_pidHoverHyperlinkAttrs, sc) as C1HyperlinkAttrs ?? GetHyperlinkAttrs(sc);
        }
    }
}
