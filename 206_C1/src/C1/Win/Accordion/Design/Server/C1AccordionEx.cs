using C1.Framework;
using System.Drawing;

namespace C1.Win.Accordion.Design.Server
{
    /// <summary>
    /// Extension helpers that treat a C1Accordion as an XView, by conversion or base type. They
    /// reach its root element and the element's bounds, which the selection glyph uses to size
    /// itself.
    /// </summary>
    internal static class C1AccordionEx
    {
        internal static XView GetXView(this C1Accordion accordion)
        {
            return accordion;
        }

        internal static C1.Framework.Element GetElement(this C1Accordion accordion)
        {
            return GetXView(accordion).Element;
        }

        internal static Rectangle GetBounds(this C1Accordion accordion, C1.Framework.Element element)
        {
            return GetXView(accordion).GetBounds(element);
        }
    }
}
