/*
 * Selects a document's root element as a sequence of zero or one items and can remove that root; a
 * document without a root yields nothing, and removal then does nothing.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
    internal sealed class RootOp : XmlOperator<XDocument, XElement>
    {
        public RootOp() : base(_nameNotSpecified)
        { }

        public override IEnumerable<XElement> Select(XDocument source)
        {
            if (source.Root != null)
                yield return source.Root;
        }

        public override void RemoveNodes(XDocument parent)
        {
            if (parent.Root != null)
                parent.Root.Remove();
        }
    }
}
