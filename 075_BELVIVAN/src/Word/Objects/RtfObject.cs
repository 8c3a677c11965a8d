/*
 * Base class of the RTF document parts: each object keeps one owner link, and the owner chain
 * forms the tree the object sits in. Most lookups walk that chain upward from the direct owner,
 * stopping at the first match, and some give up at an enclosing boundary type. The document used
 * for colors and output comes from the nearest RtfInnerDocument in the chain, or the default
 * document when there is none. Subclasses supply reading and writing for RTF, XML and text, and
 * ToString renders an object by running its RTF Write into memory. RtfEmpty is a do-nothing part
 * that reports itself empty.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Xml;
using System.IO;
using GrapeCity.Documents.Word;

namespace BELVIVAN.Word.Objects
{
	/// <summary>
	/// the base object of rtf document's components
	/// </summary>
	internal abstract class RtfObject : ICloneable
	{
        #region fields
        /// <summary>
        /// Link to the containing object; null for a root or for a fresh clone.
        /// </summary>
        private RtfObject _owner;
		#endregion

		#region internal functions
		/// <summary>
		/// Each subclass supplies reading and writing in three forms: RTF, XML and plain text.
		/// </summary>
		internal abstract void Read(RtfReader reader);
		internal abstract void Write(RtfWriter writer);
		internal abstract void Read(XmlReader reader);
		internal abstract void Write(XmlWriter writer);
		internal abstract void Read(TextReader reader);
		internal abstract void Write(TextWriter writer);
		#endregion

		#region ctor
		internal RtfObject()
			: this(null)
		{ }
		internal RtfObject(RtfObject owner)
		{
			Owner = owner;
		}
		#endregion

		#region ICloneable interface
		/// <summary>
		/// The interface method forwards to the virtual Clone, so subclass overrides apply to it
		/// too.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

		#region Object Model
		/// <summary>
		/// whether the object is empty
		/// </summary>
		[Browsable(false)]
		public virtual bool IsEmpty
		{
			get { return false; }
		}
		/// <summary>
		/// the owner of the object
		/// </summary>
		[Browsable(false)]
		public RtfObject Owner
		{
			get { return _owner; }
			// An object is never made its own owner; assigning itself leaves the old owner in
			// place. Longer cycles are not checked.
			internal set
			{
				if (value != this)
					_owner = value;
			}
		}


        /// <summary>
        /// the owner document
        /// </summary>
        [Browsable(false)]
        public virtual ElbeLioDocument Document
        {
            // Falls back to ElbeLioDocument.DefaultDocument when no RtfInnerDocument is found up
            // the chain.
            get
            {
				ElbeLioDocument doc = DocumentOwner;
                if (doc == null)
                    doc = ElbeLioDocument.DefaultDocument;
                return doc;
            }
        }

        /// <summary>
        /// the owner document
        /// </summary>
        internal ElbeLioDocument DocumentOwner
        {
            // Starts at the owner, not at this object, and returns the Document of the first
            // RtfInnerDocument found, or null.
            get
            {
                for (var owner = _owner; owner != null; owner = owner._owner)
                {
                    if (owner is RtfInnerDocument)
                        return ((RtfInnerDocument)owner).Document;
                }
                return null;
            }
        }
		/// <summary>
		/// if the object's output is newline
		/// </summary>
		[Browsable(false)]
		public bool BreakLine
		{
			get
			{
				// Only paragraphs and tables, including subclasses, report a line break.
				if ((this is RtfParagraph) || (this is RtfTable))
					return true;
				return false;
			}
		}
		/// <summary>
		/// the owner of cell 
		/// </summary>
		[Browsable(false)]
		public RtfCell CellOwner
		{
			get
			{
				for (var owner = _owner; owner != null; owner = owner._owner)
				{
					if (owner is RtfCell)
						return (RtfCell)owner;
					// A section or drawing canvas ends the search, so a cell outside it is not
					// reported.
					if (owner is RtfSection || owner is RtfDrawingCanvas)
						return null;
				}
				return null;
			}
		}
		[Browsable(false)]
		public RtfShape ShapeOwner
		{
			get
			{
				for (var owner = _owner; owner != null; owner = owner._owner)
				{
					if(owner is RtfShape)
						return (RtfShape)owner;
				}
				return null;
			}
		}
		/// <summary>
		/// the owner of paragraph 
		/// </summary>
		[Browsable(false)]
		public RtfParagraph ParagraphOwner
		{
			// A cell or section ends the search, so a paragraph that contains the cell is not
			// returned.
			get
			{
				for (var owner = _owner; owner != null; owner = owner._owner)
				{
					if (owner is RtfParagraph)
						return (RtfParagraph)owner;
					if (owner is RtfCell || owner is RtfSection)
						return null;
				}
				return null;
			}
		}
		/// <summary>
		/// the owner of section
		/// </summary>
		[Browsable(false)]
		public RtfSection SectionOwner
		{
			get
			{
				for (var owner = _owner; owner != null; owner = owner._owner)
				{
					if (owner is RtfSection)
						return (RtfSection)owner;
				}
				return null;
			}
		}
		/// <summary>
		/// the owner of header/footer
		/// </summary>
		[Browsable(false)]
		public RtfHeaderFooter HeaderFooter
		{
			// Unlike the other owner lookups, this one also checks the object itself first.
			get
			{
				if (this is RtfHeaderFooter)
					return (RtfHeaderFooter)this;
				for (var owner = _owner; owner != null; owner = owner._owner)
				{
					if (owner is RtfHeaderFooter)
						return (RtfHeaderFooter)owner;
				}
				return null;
			}
		}

		/// <summary>
		/// the owner of SDT
		/// </summary>
		[Browsable(false)]
		public RtfSdtContent SdtOwner
		{
			get
			{
				for (var owner = _owner; owner != null; owner = owner._owner)
				{
					if (owner is RtfSdtContent)
						return (RtfSdtContent)owner;
				}
				return null;
			}
		}
		/// <summary>
		/// True for paragraph content other than breaks and bookmarks.
		/// </summary>
		internal bool IsParContent
		{
			get
			{
				return (this is IParagraphContent) && !(this is RtfBreak) && !(this is RtfBookmark);
			}
		}
		#endregion

		#region public funcations
		/// <summary>
		/// Shallow copy: fields are copied as MemberwiseClone does, and the owner is cleared so the
		/// copy is detached from the tree.
		/// </summary>
		public virtual RtfObject Clone()
		{
			var obj = (RtfObject)MemberwiseClone();
			obj._owner = null;
			return obj;
		}
		#endregion

		#region internal functions
		internal virtual void Reset()
		{ }
		/// <summary>
		/// A null type gives null. The search starts at the owner and returns the first match.
		/// </summary>
		internal RtfObject GetNearOwner(Type type)
		{
			if (type != null)
			{
				for (var owner = _owner; owner != null; owner = owner._owner)
				{
					var objType = owner.GetType();
					// For an interface, any owner that implements it matches; for a class, only
					// that exact type matches, not subclasses.
					if (type.IsInterface && type.IsAssignableFrom(objType))
						return owner;
					else if (objType == type)
						return owner;
				}
			}
			return null;
		}
		/// <summary>
		/// Counts owners of exactly this type up the whole chain, with no stopping point; a null
		/// type counts every owner, e.g. the chain depth.
		/// </summary>
		internal int GetCountOwners(Type type)
		{
			int ret = 0;
			for (var owner = _owner; owner != null; owner = owner._owner)
			{
				if (type == null || owner.GetType() == type)
					ret++;
			}
			return ret;
		}
		/// <summary>
		/// Called before writing so a subclass can prepare the document; the base does nothing.
		/// </summary>
		internal virtual void BeforeWrite(ElbeLioDocument document)
		{
		}
		public override string ToString()
		{
			var document = this.Document;
			if (document == null)
				return base.ToString();
			// Renders the object through its RTF Write into a memory stream.
			using (Stream stm = new MemoryStream())
			using (RtfWriter rtf = new RtfWriter(document, stm))
			{
				Write(rtf);
				// The output bytes are decoded as ASCII.
				return new string(Encoding.ASCII.GetChars(((MemoryStream)stm).ToArray()));
			}
		}
		#endregion
	}
	/// <summary>
	/// represent the empty object
	/// </summary>
	internal class RtfEmpty : RtfObject
	{
		/// <summary>
		/// Always empty; all reads and writes do nothing, and ToString gives an empty string
		/// without going through Write.
		/// </summary>
		public override bool IsEmpty
		{
			get { return true; }
		}
		#region internal functions
		internal override void Read(RtfReader reader) 
		{ }
		internal override void Write(RtfWriter writer) 
		{ }
		internal override void Read(XmlReader reader) 
		{ }
		internal override void Write(XmlWriter writer) 
		{  }
		internal override void Read(TextReader reader)
		{ }
		internal override void Write(TextWriter writer)
		{ }
		#endregion
		public override string ToString()
		{
			return "";
		}
	}
}
