/*
 * Reads and writes string values stored in XML, keyed by NodeName: one class uses an attribute of
 * an element, the other a child element of a container. A missing node reads as null. Clearing
 * keeps the node but empties its text, and setting creates the attribute or child element when it
 * is absent.
 */
using System;
using System.Xml.Linq;

namespace C1.LiveLinq.Metadata
{
	internal class XAttributeProperty : XNodeProperty<XElement>
	{
		public XAttributeProperty(XName nodeName, Type valueType)
			: base(nodeName, valueType)
		{
		}

		protected override string GetNodeValue(XElement node)
		{
			var xattr = node.Attribute(NodeName);
			if (xattr != null)
			{
				return xattr.Value;
			}
			return null;
		}
		protected override void SetNodeValue(XElement node, string value)
		{
			// SetAttributeValue adds the attribute when it is missing and removes it when value is
			// null.
			node.SetAttributeValue(NodeName, value);
		}

		protected override void ClearNodeValue(XElement node)
		{
			var value = node.Attribute(NodeName);

			if (value != null)
			{
				value.Value = string.Empty;
			}
		}
	}

	internal class XElementProperty : XNodeProperty<XContainer>
	{
		public XElementProperty(XName nodeName, Type valueType)
			: base(nodeName, valueType)
		{
		}

		protected override string GetNodeValue(XContainer node)
		{
			var element = node.Element(NodeName);
			if (element != null)
			{
				return element.Value;
			}
			return null;
		}

		protected override void SetNodeValue(XContainer node, string value)
		{
			var elem = node.Element(NodeName);

			if(elem == null)
			{
				// A missing child is appended at the end of the container's content, with the
				// value as its text.
				node.Add(new XElement(NodeName, value));
			}
			else if (elem.Value != value)
				elem.Value = value;
		}

		protected override void ClearNodeValue(XContainer node)
		{
			var value = node.Element(NodeName);

			if(value != null)
			{
				value.Value = string.Empty;
			}
		}
	}
}
