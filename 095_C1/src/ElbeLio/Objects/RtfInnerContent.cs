/*
 * Holds a content list for document bodies and similar containers and accepts only IContent items.
 * It provides lookups used while reading and writing: the last paragraph, list texts in forward or
 * reverse order, and the item after a given one. Clone builds a new list of cloned items for a
 * main-document owner.
 */
using System;
using System.Collections.Generic;

namespace C1.ElbeLio.Objects
{
	internal class RtfInnerContent : RtfContent
	{
		internal RtfInnerContent(RtfObject owner) : base(owner)
		{ }

		public bool IsParagraph
		{
			// True when every item is inline content or a paragraph, including when the list is
			// empty.
			get
			{
				foreach (RtfObject obj in this)
				{
					if (obj is IParagraphContent == false && obj is RtfParagraph == false)
						return false;
				}
				return true;
			}
		}

		internal RtfParagraph LastParagraph
		{
			get
			{
				// Scans from the end and returns null when no paragraph exists.
				for (int i = this.List.Count; i > 0; i--)
				{
					if (this.List[i - 1] is RtfParagraph)
						return (RtfParagraph)this.List[i - 1];
				}
				return null;
			}
		}

		public void CopyTo(RtfParagraph paragraph)
		{
			// Adds items in order; a non-paragraph item throws FormatException after the earlier
			// items have already been added.
			foreach (RtfObject obj in this)
			{
				if (obj is IParagraphContent || obj is RtfParagraph)
					paragraph.Add(obj);
				else
					throw new FormatException("Not IParagraphContent object.");
			}
		}

		public void CopyTo(IRtfContent content)
		{
			foreach (RtfObject obj in this)
			{
				content.Add(obj);
			}
		}

		internal List<RtfListText> GetListTexts(bool inverse)
		{
			return GetListTexts(null, inverse);
		}

		internal List<RtfListText> GetListTexts(RtfObject stop, bool inverse)
		{
			// Collects list texts up to and including stop; with inverse set, each one is inserted
			// at the front, which reverses the order.
			List<RtfListText> list = new List<RtfListText>();
			foreach (RtfObject obj in this)
			{
				if (obj is RtfListText listText)
				{
					if (inverse)
						list.Insert(0, listText);
					else
						list.Add(listText);
				}
				if (stop != null && stop.Equals(obj))
					break;
			}
			return list;
		}

		internal IContent GetNext(IContent content)
		{
			// Returns null when the item is absent or is the last one.
			int index = List.IndexOf((RtfObject)content);
			if (index != -1 && index + 1 < List.Count)
				return (IContent)List[index + 1];
			return null;
		}

		public override RtfCollection Clone(RtfObject owner)
		{
			// A main-document owner is required, otherwise FormatException is thrown.
			if (owner is RtfInnerDocument == false)
				throw new FormatException("The owner is RTF document main section only.");

			RtfInnerContent clone = new RtfInnerContent(owner);
			for (int i = 0; i < Count; i++)
			{
				RtfObject item = this[i].Clone();
				clone.Add(item);
			}
			return clone;
		}

		internal override bool OnValidate(RtfObject value)
		{
			if (value is IContent == false)
				throw new ArgumentException("Collection for only content's objects.");
			return base.OnValidate(value);
		}
	}
}
