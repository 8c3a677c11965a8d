/*
 * Public entry points that turn XDocument and XElement objects into live views and chain XML axis
 * operators onto them, plus internal helpers shared by the XML view code. AsLive caches one
 * NodeView per node in the node's Annotation, so repeated calls return the same view. Each axis
 * method wraps its source view in an XmlSetView that is driven by one new operator instance. The
 * Indexed methods throw when called. The remaining methods are helpers for names, parents,
 * ancestry, removal, debug text and update batching through the annotation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.Reflection;

namespace C1.LiveLinq.LiveViews.Xml
{
    [Hint(typeof(XmlHintConverter))]
    public static class XmlExtensions
    {
        private static View<TResult> CreateView<TSource, TResult>(View<TSource> source, 
            XmlOperator<TSource, TResult> op)
            where TSource : XContainer
            where TResult : XObject
        {
            // Each call creates a new operator and a new view, so no two views share operator
            // state.
            return new XmlSetView<TSource, TResult>(source.MakeUnaryViewArgs(), op).Wrapper;
        }

        public static View<XElement> Root(this View<XDocument> documentView)
        {
            return CreateView(documentView, new RootOp());
        }

        public static View<XElement> Elements<T>(this View<T> view) where T : XContainer
        {
            return CreateView(view, new ElementsOp<T>());
        }

        public static View<XElement> Elements<T>(this View<T> view, XName name) where T : XContainer
        {
            return CreateView(view, new ElementsOp<T>(name));
        }

        public static View<XAttribute> Attributes(this View<XElement> view)
        {
            return CreateView(view, new AttributeOp());
        }

        public static View<XAttribute> Attributes(this View<XElement> view, XName name)
        {
            return CreateView(view, new AttributeOp(name));
        }

        public static View<XNode> Nodes<T>(this View<T> view) where T : XContainer
        {
            return CreateView(view, new NodesOp<T>());
        }

        public static View<XElement> Descendants<T>(this View<T> view)
            where T : XContainer
        {
            return CreateView(view, new DescendantsOp<T, XElement>(false));
        }
        public static View<XElement> Descendants<T>(this View<T> view, XName name) where T : XContainer
        {
            return CreateView(view, new DescendantsOp<T, XElement>(name, false));
        }
        /// <summary>
        /// Self variants take only element views, because DescendantsOp treats its source as an
        /// XElement when self is included.
        /// </summary>
        public static View<XElement> DescendantsAndSelf(this View<XElement> view)
        {
            return CreateView(view, new DescendantsOp<XElement, XElement>(true));
        }
        public static View<XElement> DescendantsAndSelf(this View<XElement> view, XName name)
        {
            return CreateView(view, new DescendantsOp<XElement, XElement>(name, true));
        }

        /// <summary>
        /// Descendants and DescendantNodes differ only in TResult, and that choice switches
        /// ElementsOnly in DescendantsOp.
        /// </summary>
        public static View<XNode> DescendantNodes<T>(this View<T> view) where T : XContainer
        {
            return CreateView(view, new DescendantsOp<T, XNode>(false));
        }
        public static View<XNode> DescendantNodesAndSelf(this View<XElement> view)
        {
            return CreateView(view, new DescendantsOp<XElement, XNode>(true));
        }

        public static View<XDocument> AsLive(this XDocument document)
        {
            return GetView(document, () => new XDocument());
        }

        public static View<XElement> AsLive(this XElement element)
        {
            // A new item for an element view is an element named "element", while a document view
            // creates an empty XDocument.
            return GetView(element, () => new XElement("element"));
        }

        private static View<T> GetView<T>(this T node, Func<T> createNew) where T : XContainer
        {
            // A null node is rejected before any annotation is looked up or attached.
            node.NotNull("node");
            var annotation = node.GetAnnotation();
            // Only the first call creates the view, with isUpdateTarget false; later calls return
            // the cached view.
            if (annotation.View == null) 
                annotation.View = CreateView(node, false, createNew);
            return (View<T>) annotation.View;
        }

        internal static Annotation GetAnnotation(this XObject node)
        {
            // Returns the node's existing Annotation, or attaches a new one on first use so that
            // later calls find and reuse it.
            var annotation = node.Annotation<Annotation>();
            if (annotation == null)
            {
                annotation = new Annotation(node);
                node.AddAnnotation(annotation);
            }
            return annotation;
        }

        internal static View<T> CreateView<T>(this T node, bool isUpdateTarget, Func<T> createNew) 
            where T : XContainer
        {
            // Unlike GetView, this is not cached: each call builds a new NodeView with its own
            // change subscription.
            return new NodeView<T>(node, createNew, isUpdateTarget).Wrapper;
        }

        // Hints:
        public static XHint IndexedAttribute(this XElement element, XName name)
        {
            // Each hint method throws the exception built by Hints.CalledException for the current
            // method, so calling one directly always throws.
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        public static XHint IndexedElement(this XContainer container, XName name)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        public static XHint IndexedElement(this XElement element)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        public static XHint IndexedAttribute(this XAttribute attribute)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        public static XHint IndexedAttribute(this XAttribute attribute, IndexingHintAction action)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        public static XHint IndexedAttribute(this XElement element, XName name, IndexingHintAction action)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }
        public static XHint IndexedElement(this XElement element, IndexingHintAction action)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }

        public static XHint IndexedElement(this XContainer container, XName name, IndexingHintAction action)
        {
            throw Hints.CalledException(MethodBase.GetCurrentMethod());
        }


        /// <summary>
        /// Attributes are not XNode objects and need their own Remove; any other XObject fails the
        /// cast and throws InvalidCastException.
        /// </summary>
        internal static void RemoveNode(this XObject obj)
        {
            if (obj is XNode)
                ((XNode) obj).Remove();
            else
                ((XAttribute)obj).Remove();
        }

        internal static XContainer GetParent(this XObject obj)
        {
            // A top-level node has no parent element, so its document is returned instead, and a
            // document itself gets null. Example: a root element has Parent null and returns its
            // XDocument.
            if (obj.Parent != null) return obj.Parent;
            return obj.NodeType == XmlNodeType.Document ? null : obj.Document;
        }

        internal static bool IsDescendantOf(this XObject child, XObject ancestor)
        {
            // For an element ancestor, the walk starts at child's parent, so a node is never its
            // own descendant; any ancestor type other than element or document gives false.
            switch(ancestor.NodeType)
            {
                case XmlNodeType.Element:
                    for (var node = child.Parent; node != null; node = node.Parent)
                    {
                        if (ReferenceEquals(ancestor, node))
                            return true;
                    }
                    break;

                // For a document ancestor, membership is decided by which document the child
                // belongs to, not by walking parents.
                case XmlNodeType.Document:
                    return ReferenceEquals(child.Document, ancestor);
            }
            return false;
        }

        /// <summary>
        /// Node kinds without a name, such as text or comments, give null; a processing
        /// instruction's Target counts as its name.
        /// </summary>
        internal static XName GetName(this XObject obj)
        {
            switch (obj.NodeType)
            {
                case XmlNodeType.Attribute: return (obj as XAttribute).Name;
                case XmlNodeType.Element: return ((XElement)obj).Name;
                case XmlNodeType.ProcessingInstruction: return ((XProcessingInstruction)obj).Target;
                case XmlNodeType.DocumentType: return ((XDocumentType)obj).Name;
            }
            return null;
        }

        /// <summary>
        /// Attributes are excluded because an XAttribute's name cannot be changed; any other node
        /// type throws.
        /// </summary>
        internal static void SetName(this XObject obj, XName name)
        {
            switch (obj.NodeType)
            {
                case XmlNodeType.Element: ((XElement)obj).Name = name; break;
                // Instruction targets and doctype names are plain strings, so the XName is
                // converted with its ToString, which puts any namespace in braces before the local
                // name.
                case XmlNodeType.ProcessingInstruction: ((XProcessingInstruction)obj).Target = Convert.ToString(name); break;
                case XmlNodeType.DocumentType: ((XDocumentType)obj).Name = Convert.ToString(name); break;
                default:
                    throw Error.UnexpectedEnumValue(obj.NodeType);
            }
        }

        internal static string ToDebugString(this XObject obj)
        {
            var sb = new StringBuilder();
            ToStringWithoutFormatting(obj, sb);
            return sb.ToString();
        }

        private static void ToStringWithoutFormatting(XObject obj, StringBuilder sb)
        {
            // Nodes are written on one line without indentation; attributes use their own
            // ToString.
            var node = obj as XNode;
            if (node == null)
                sb.Append(obj.ToString());
            else
                sb.Append(node.ToString(SaveOptions.DisableFormatting));
        }

        internal static string ToStringWithoutFormatting(this XObject obj)
        {
            var sb = new StringBuilder();
            ToStringWithoutFormatting(obj, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Maps the four LINQ to XML change kinds; any other value throws.
        /// </summary>
        internal static NodeChangeType ToNodeChangeType(this XObjectChange changeType)
        {
            switch (changeType)
            {
                case XObjectChange.Add: return NodeChangeType.Add;
                case XObjectChange.Remove: return NodeChangeType.Remove;
                case XObjectChange.Name: return NodeChangeType.Name;
                case XObjectChange.Value: return NodeChangeType.Value;
                default: throw new ArgumentOutOfRangeException("changeType");
            }
        }

        public static void BeginUpdate(this XContainer node)
        {
            node.NotNull("node");
            // The node's annotation is created here if needed, so batching can begin before any
            // view exists.
            node.GetAnnotation().BeginUpdate();
        }

        public static void EndUpdate(this XContainer node)
        {
            node.NotNull("node");
            node.GetAnnotation().EndUpdate();
        }
    }
}
