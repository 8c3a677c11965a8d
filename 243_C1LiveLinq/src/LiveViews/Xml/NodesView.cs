/*
 * Defines a callback for changes to the node behind a source row, the kinds of node change, and
 * the kinds of XML object a node can be.
 */
using System;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.AdoNet;

namespace C1.LiveLinq.LiveViews.Xml
{
	internal interface INodeChangeListener<T>
	{
		void OnSourceNodeChanged(ViewRow<T> sourceRow, NodeChange change);
	}

	internal enum NodeChangeType
	{
		Add, Name, Value, Remove, Reset
	}

	internal enum XObjectType
	{
		Document,
		Declaration,
		Node,
		Element,
		Attribute,
		Text,
		Comment,
		CData,
		ProcessingInstruction,
		DocumentType
	}
}
