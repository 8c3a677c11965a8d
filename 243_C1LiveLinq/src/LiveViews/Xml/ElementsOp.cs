/*
 * Selects the direct child elements of a container, either all of them or only those with the
 * operator's name; change handling and removal come from the base operator.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
    internal sealed class ElementsOp<TSource> : XmlOperator<TSource, XElement>
        where TSource : XContainer
    {
        public ElementsOp(XName elementName) : base(elementName)
        { }
        public ElementsOp() : this(_nameNotSpecified)
        { }

        public override IEnumerable<XElement> Select(TSource source)
        {
            return NameIsSpecified ? source.Elements(Name) : source.Elements();
        }
    }
}
