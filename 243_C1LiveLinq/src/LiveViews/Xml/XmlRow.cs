/*
 * A row of an XML view that pairs a source row with one selected XML object and returns itself as
 * its own update target.
 */
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
    internal class XmlRow<TSource, TResult> : UnaryRow<TSource,TResult>
        where TSource : XContainer where TResult : XObject
    {
        internal XmlRow(ViewRow<TSource> source, TResult result, XmlView<TSource, TResult> owner)
            : base(source, result, owner)
        {}

        internal override ViewRow GetUpdateTarget()
        {
            return this;
        }
    }
}
