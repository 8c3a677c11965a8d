/*
 * Selects every direct child node of a container, such as text and comments, with no name filter.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
    internal class NodesOp<TSource> : XmlOperator<TSource, XNode> 
        where TSource : XContainer
    {
        public NodesOp() : base(_nameNotSpecified)
        { }

        public override IEnumerable<XNode> Select(TSource source)
        {
            return source.Nodes();
        }
    }
}
