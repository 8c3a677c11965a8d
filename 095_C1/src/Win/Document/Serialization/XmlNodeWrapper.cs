/*
 * Gives XmlNode trees and LINQ to XML XContainer trees one interface, XmlNodeWrapperBase, so the
 * reader walks either kind with the same calls. Child and sibling navigation returns elements
 * only, passing over text, whitespace and comments; documents loaded here keep whitespace, so
 * those nodes exist. Each navigation call creates a new wrapper around the node it finds.
 * XmlDocumentWrapperBase does the same for whole documents, and its Root wraps the document node,
 * whose first child element is the root element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Linq;
using System.Linq;

namespace C1.Win.Document.Serialization
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class XmlNodeWrapperBase
  {
    public abstract XmlNodeWrapperBase SelectSingleNode(string path);
    public abstract IList<XmlNodeWrapperBase> SelectNodes(string path);
    public abstract XmlNodeWrapperBase GetFirstChild();
    public abstract XmlNodeWrapperBase GetNextSibling();
    public abstract string GetAttr(string name);
    public abstract string GetInnerText();
    public abstract string GetName();
    public abstract XmlNodeWrapperBase GetParent();
    public abstract XmlDocumentWrapperBase GetOwnerDocument();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class XmlNodeWrapper : XmlNodeWrapperBase
  {
    private XmlNode _node;

    public XmlNodeWrapper(XmlNode node)
    {
      _node = node;
    }

    /// <summary>
    /// Scans the children in order and returns the first element, so leading whitespace or comments
    /// are skipped; returns null when there is no element child.
    /// </summary>
    public override XmlNodeWrapperBase GetFirstChild()
    {
      for (XmlNode node = _node.FirstChild; node != null; node = node.NextSibling)
      {
        if (node.NodeType == XmlNodeType.Element)
          return new XmlNodeWrapper(node);
      }
      return null;
    }

    public override XmlNodeWrapperBase GetNextSibling()
    {
      for (XmlNode node = _node.NextSibling; node != null; node = node.NextSibling)
      {
        if (node.NodeType == XmlNodeType.Element)
          return new XmlNodeWrapper(node);
      }
      return null;
    }

    public override string GetAttr(string name)
    {
      XmlAttribute attr = _node.Attributes.GetNamedItem(name) as XmlAttribute;
      return attr == null ? null : attr.Value;
    }

    /// <summary>
    /// Qualified name including any prefix, whereas XNodeWrapper returns only the local name.
    /// </summary>
    public override string GetName()
    {
      return _node.Name;
    }

    public override XmlNodeWrapperBase GetParent()
    {
      return _node.ParentNode == null ? null : new XmlNodeWrapper(_node.ParentNode);
    }

    /// <summary>
    /// InnerText joins all descendant text, so &lt;a&gt;x&lt;b&gt;y&lt;/b&gt;&lt;/a&gt; gives "xy".
    /// </summary>
    public override string GetInnerText()
    {
      return _node.InnerText;
    }

    public override XmlDocumentWrapperBase GetOwnerDocument()
    {
      return XmlDocumentWrapper.FromXmlDocument(_node.OwnerDocument);
    }

    /// <summary>
    /// Returns null, not an empty list, when the XPath matches nothing; XContainerWrapper returns
    /// an empty list in that case.
    /// </summary>
    public override IList<XmlNodeWrapperBase> SelectNodes(string path)
    {
      XmlNodeList nodes = _node.SelectNodes(path);
      if (nodes == null || nodes.Count <= 0)
        return null;

      XmlNodeWrapper[] list = new XmlNodeWrapper[nodes.Count];
      for (int i = 0; i < list.Length; i++)
        list[i] = new XmlNodeWrapper(nodes[i]);

      return list;
    }

    public override XmlNodeWrapperBase SelectSingleNode(string path)
    {
      XmlNode node = _node.SelectSingleNode(path);
      return node == null ? null : new XmlNodeWrapper(node);
    }

    public XmlNode Node { get { return _node; } }

  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class XContainerWrapper : XmlNodeWrapperBase
  {
    /// <summary>
    /// XNodeWrapper always passes an XElement here, and its casts rely on that.
    /// </summary>
    protected XContainer m_Container;

    public XContainerWrapper(XContainer container)
    {
      m_Container = container;
    }

    /// <summary>
    /// Matches one path segment per level by exact element name, not by XPath. For example, "A/B"
    /// collects every B child of every A child, in document order.
    /// </summary>
    void SelectNodes(XContainer container, string[] names, int nameIndex, List<XmlNodeWrapperBase> result)
    {
      var els = container.Elements(names[nameIndex]);
      if (nameIndex >= names.Length - 1)
      {
        foreach (XElement el in els)
          result.Add(new XNodeWrapper(el));
      }
      else
      {
        foreach (XElement el in els)
          SelectNodes(el, names, nameIndex + 1, result);
      }
    }

    /// <summary>
    /// A plain container has no attributes; XNodeWrapper overrides this for elements.
    /// </summary>
    public override string GetAttr(string name)
    {
      return null;
    }

    public override XmlNodeWrapperBase GetFirstChild()
    {
      for (XNode node = m_Container.FirstNode; node != null; node = node.NextNode)
      {
        if (node.NodeType == XmlNodeType.Element)
          return new XNodeWrapper((XElement)node);
      }
      return null;
    }

    /// <summary>
    /// Returns only the first descendant text node in document order, so
    /// &lt;a&gt;x&lt;b&gt;y&lt;/b&gt;&lt;/a&gt; gives "x"; with no text it returns an empty string.
    /// </summary>
    public override string GetInnerText()
    {
      XText t = m_Container.DescendantNodes().FirstOrDefault(
        el => el.NodeType == XmlNodeType.Text) as XText;
      if (t != null)
        return t.Value;
      return string.Empty;
    }

    public override XmlNodeWrapperBase GetNextSibling()
    {
      for (XNode node = m_Container.NextNode; node != null; node = node.NextNode)
      {
        if (node.NodeType == XmlNodeType.Element)
          return new XNodeWrapper((XElement)node);
      }
      return null;
    }

    /// <summary>
    /// Empty for a plain container; XNodeWrapper returns the element's local name.
    /// </summary>
    public override string GetName()
    {
      return string.Empty;
    }

    public override XmlDocumentWrapperBase GetOwnerDocument()
    {
      return XDocumentWrapper.FromXDocument(m_Container.Document);
    }

    public override XmlNodeWrapperBase GetParent()
    {
      // Parent is only the enclosing XElement, so paths built by walking GetParent stop at the
      // root element and never include the document.
      return m_Container.Parent == null ? null : new XNodeWrapper(m_Container.Parent);
    }

    public override IList<XmlNodeWrapperBase> SelectNodes(string path)
    {
      string[] names = path.Split(new char[] { '\\', '/' });
      List<XmlNodeWrapperBase> result = new List<XmlNodeWrapperBase>();
      SelectNodes(m_Container, names, 0, result);
      return result;
    }

    /// <summary>
    /// Follows the first element with each name, segment by segment. For example, "A/B" is the
    /// first B under the first A, even when a later A has a B. Returns null as soon as a segment
    /// has no match.
    /// </summary>
    public override XmlNodeWrapperBase SelectSingleNode(string path)
    {
      string[] names = path.Split(new char[] { '\\', '/' });
      XContainer container = m_Container;
      for (int i = 0; i < names.Length; i++)
      {
        container = container.Element(names[i]);
        if (container == null)
          return null;
      }
      return new XNodeWrapper((XElement)container);
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class XNodeWrapper : XContainerWrapper
  {
    public XNodeWrapper(XElement element)
      : base(element)
    {
    }

    public override string GetAttr(string name)
    {
      var attr = ((XElement)m_Container).Attribute(name);
      return attr == null ? null : attr.Value;
    }

    public override string GetName()
    {
      return ((XElement)m_Container).Name.LocalName;
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class XmlDocumentWrapperBase
  {
    public abstract string BaseURI { get; }

    public virtual string FileName
    {
      get
      {
        var fn = BaseURI;
        if (fn.StartsWith("file:///"))
          fn = fn.Substring("file:///".Length);
        return fn;
      }
    }

    public abstract XmlNodeWrapperBase Root { get; }

    internal abstract XmlDocument Document { get; }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class XmlDocumentWrapper : XmlDocumentWrapperBase
  {
    XmlDocument _doc;

    XmlDocumentWrapper(XmlDocument doc)
    {
      _doc = doc;
    }
    
    public static XmlDocumentWrapper FromXmlDocument(XmlDocument doc)
    {
      return new XmlDocumentWrapper(doc);
    }

    /// <summary>
    /// PreserveWhitespace keeps whitespace text nodes; element navigation skips them, but InnerText
    /// includes them.
    /// </summary>
    public static XmlDocumentWrapper FromString(string s)
    {
      XmlDocument doc = new XmlDocument();
      doc.PreserveWhitespace = true;
      doc.LoadXml(s);
      return new XmlDocumentWrapper(doc);
    }

    public static XmlDocumentWrapper FromStream(System.IO.Stream stream)
    {
      XmlDocument doc = new XmlDocument();
      doc.PreserveWhitespace = true;
      doc.Load(stream);
      return new XmlDocumentWrapper(doc);
    }

    public static XmlDocumentWrapper FromFile(string fileName)
    {
      XmlDocument doc = new XmlDocument();
      doc.PreserveWhitespace = true;
      doc.Load(fileName);
      return new XmlDocumentWrapper(doc);
    }

    public override string BaseURI
    {
      get { return _doc.BaseURI; }
    }

    internal override XmlDocument Document
    {
      get { return _doc; }
    }

    /// <summary>
    /// Wraps the document node rather than the document element, so GetFirstChild yields the root
    /// element; each get creates a new wrapper.
    /// </summary>
    public override XmlNodeWrapperBase Root
    {
      get { return new XmlNodeWrapper(_doc); }
    }
  }
}
