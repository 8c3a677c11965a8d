/*
 * Renders a logical operator tree as an XElement tree. ToXml starts the OperatorVisitor dispatch,
 * and each override builds one element for its operator. Each override then recurses through ToXml
 * into the operator's source, outer or inner operands, so the nesting of elements mirrors the
 * nesting of operators. Lambdas, predicates and selectors go into attributes as strings from
 * ToXmlFriendlyString. The int parameter of the visitor is always passed as 0 and no override
 * reads it.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Text;

using System.Linq.Expressions;

using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Optimization
{
    internal class OperatorToXml : OperatorVisitor<int, XElement>
    {
        /// <summary>
        /// Operator classes marked with this attribute, directly or through inheritance, are
        /// rendered as a single empty element named after their class, with none of their children.
        /// </summary>
        internal class OmitAttribute : Attribute { }

        /// <summary>
        /// Used for operator kinds that have no override here, such as Other: a bare element named
        /// after the operator type, without children.
        /// </summary>
        protected override XElement VisitDefault(IOperator op, int param)
        {
            return new XElement(op.OpType.ToString());
        }

        public XElement ToXml(IOperator op)
        {
            return Visit(op, 0);
        }

        protected override XElement Visit(IOperator op, int param)
        {
            if (op != null && op.GetType().IsDefined(typeof(OmitAttribute), true))
                return new XElement(XmlConvert.EncodeName(op.GetType().Name));

            return base.Visit(op, param);
        }

        protected override XElement VisitUnion(IBinaryOperator union, int param)
        {
            return new XElement("Union", ToXml(union.Outer), ToXml(union.Inner));
        }

        protected override XElement VisitConcat(IBinaryOperator concat, int param)
        {
            return new XElement("Concat", ToXml(concat.Outer), ToXml(concat.Inner));
        }

        protected override XElement VisitAggregation(IUnaryOperator aggregation, int param)
        {
            return new XElement("Aggregation", ToXml(aggregation.Source));
        }

        protected override XElement VisitGrouping(IGrouping grouping, int a)
        {
            var builder = new StringBuilder();
            // The first key's lambda parameter name heads the string, for example "|x| ", so at
            // least one key is required.
            builder.AppendFormat("|{0}| ", grouping.Keys[0].KeySelector.Parameters[0].Name);

            var parameter = grouping.Keys[0].KeySelector.Parameters[0];

            for (int i = 0; i < grouping.Keys.Count; i++)
            {
                if (i > 0) builder.Append(", ");

                var key = grouping.Keys[i];
                var lambdaKey = key.KeySelector;

                var keyExpr = lambdaKey.Body;
                // Each key may use its own parameter. Substituting the first key's parameter makes
                // all keys read with one name, so keys x => x.A ascending and y => y.B descending
                // give "|x| x.A asc, x.B desc".
                if (lambdaKey.Parameters[0].Name != parameter.Name)
                    keyExpr = keyExpr.Replace(lambdaKey.Parameters[0], parameter);

                builder.Append(keyExpr);
                // An order that is neither ascending nor descending adds no suffix.
                if (key.Order == Order.Ascending)
                    builder.Append(" asc");
                else if (key.Order == Order.Descending)
                    builder.Append(" desc");
            }

            return new XElement("Grouping",
                new XAttribute("keys", builder),
                ToXml(grouping.Source));
        }

        protected override XElement VisitOrdering(IOrdering ordering, int param)
        {
            return new XElement("Ordering",
                new XAttribute("keys", LiveLinqExtensions.KeysToString(ordering.Keys, true)),
                ToXml(ordering.Source));
        }

        protected override XElement VisitExpansion(IExpansion expansion, int param)
        {
            return new XElement("SelectMany",
                new XAttribute("collectionSelector", expansion.CollectionSelector.ToXmlFriendlyString()),
                new XAttribute("resultSelector", expansion.ResultSelector.ToXmlFriendlyString()),
                ToXml(expansion.Source));
        }
        protected override XElement VisitGroupJoin(IJoin groupJoin, int param)
        {
            return VisitJoin(groupJoin, "GroupJoin");
        }

        /// <summary>
        /// Shared by equi joins and group joins, which differ only in the element name. Each side
        /// gets its own child element holding its key selector and its rendered operand.
        /// </summary>
        private XElement VisitJoin(IJoin join, string elementName)
        {
            return new XElement(elementName,
                new XAttribute("resultSelector", join.ResultSelector.ToXmlFriendlyString()),
                new XAttribute("keyOrder", join.KeyOrder),
                new XElement("Outer",
                    new XAttribute("keySelector", join.OuterKeySelector.ToXmlFriendlyString()),
                    ToXml(join.Outer)),
                new XElement("Inner",
                    new XAttribute("keySelector", join.InnerKeySelector.ToXmlFriendlyString()),
                    ToXml(join.Inner)));
        }

        protected override XElement VisitSelection(ISelection selection, int param)
        {
            return new XElement("Selection",
              new XAttribute("predicate", selection.Predicate.ToXmlFriendlyString()),
                ToXml(selection.Source));
        }

        protected override XElement VisitRelation(IOperator relation, int param)
        {
            // Leaf of the tree: the item type is written as the element's text, with no children.
            return new XElement("Source", relation.ItemType);
        }

        protected override XElement VisitCartesianProduct(ICartesianProduct cartesianProduct, int param)
        {
            return new XElement("CartesianProduct",
                ToXml(cartesianProduct.Outer),
                ToXml(cartesianProduct.Inner));
        }

        protected override XElement VisitEquiJoin(IJoin join, int param)
        {
            return VisitJoin(join, "Join");
        }

        protected override XElement VisitProjection(IProjection projection, int param)
        {
            return new XElement("Projection",
                new XAttribute("selector", projection.Selector.ToXmlFriendlyString()),
                ToXml(projection.Source));
        }
    }
}
