/*
 * Selects an element's attributes, either all of them or only those that match the operator's
 * name, and removes that same set from a parent element.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
    internal sealed class AttributeOp : XmlOperator<XElement, XAttribute>
    {
        public AttributeOp(XName name) : base(name)
        { }
        public AttributeOp() : this(_nameNotSpecified)
        { }

        public override IEnumerable<XAttribute> Select(XElement element)
        {
            return NameIsSpecified ? element.Attributes(Name) : element.Attributes();
        }

        public override void RemoveNodes(XElement parent)
        {
            if (!NameIsSpecified)
            {
                parent.RemoveAttributes();
            }
            else
            {
                // An element holds at most one attribute with a given name, so removing the single
                // match removes the whole named selection.
                XAttribute att = parent.Attribute(Name);
                if (att != null) att.Remove();
            }
        }
    }

}
