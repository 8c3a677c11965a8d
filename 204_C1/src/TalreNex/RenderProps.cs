using System;
using System.Text;
using System.Xml.Serialization;

using System.ComponentModel;
using SmartAssembly.Attributes;
using System.Collections;
using System.Reflection;

using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	#region RenderObjectCollection

	/// <summary>
	/// Represents a collection of render objects that reside in a render object or layout.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=false)]
	[DoNotObfuscate]
	internal class RenderObjectCollection : OwnedCollection, IRenderObjectContainer
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderObjectCollection"/> class.
		/// </summary>
		internal RenderObjectCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderObjectCollection"/> class with the
		/// given owner.
		/// </summary>
		/// <param name="owner">
		/// Owner of this collection.
		/// </param>
		internal RenderObjectCollection(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		#region ** OwnedCollection overrides

		/// <summary>
		/// Dropping the whole cache matches a cleared list, and it is rebuilt lazily on the next
		/// named insert.
		/// </summary>
		protected override void OnClearComplete()
		{
			// clear render object names cache
			_namesTable = null;
		}
		/// <summary>
		/// Without this step a removed object's name would stay reserved, and a later item with
		/// that name would be rejected as a duplicate.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			// call base
			base.OnRemoveComplete(index, value);

			// and remove render object from names cache
			if(_namesTable != null)
				_namesTable.Remove(((RenderObject)value).Name);
		}
		/// <summary>
		/// The new object's name was added to the cache in OnSet, so only the old name must be
		/// dropped here. If both objects share a name, this removes the entry just added for the
		/// new one.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// call base
			base.OnSetComplete(index, oldValue, newValue);

			// and remove old render object name
			if(_namesTable != null)
				_namesTable.Remove(((RenderObject)oldValue).Name);
		}
		/// <summary>
		/// The check runs before the replacement, so a duplicate name throws and leaves the slot
		/// unchanged. The old object's name is still in the cache at this point, so a new object
		/// with the same name as the one it replaces is rejected.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// call base
			base.OnSet(index, oldValue, newValue);

			// validate name before the render object is set
			this.CheckRenderObjectName((RenderObject)newValue, ((RenderObject)newValue).Name);
		}
		/// <summary>
		/// A duplicate name throws here, before the object enters the list, so the list and the
		/// names cache never disagree.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// call base
			base.OnInsert(index, value);
			
			// validate name before the render object is inserted
			this.CheckRenderObjectName((RenderObject)value, ((RenderObject)value).Name);
		}

		protected internal override Type GetItemType()
		{
			return typeof(RenderObject);
		}
		#endregion

		#region ** internal implementation
		/// <summary>
		/// Counts every object in the subtree, not only direct members. For example, two items
		/// where the first has three nested descendants gives (1+3)+(1+0) = 5.
		/// </summary>
		internal int GetNestedObjectCount()
		{
			int cnt = 0;
			foreach (RenderObject ro in this)
			{

				cnt += (1 + ro.GetNestedObjectCount());
			}
			return cnt;
		}
		/// <summary>
		/// Unnamed objects are never cached, so any number of them may coexist. A non-empty name
		/// that is already present throws a plain Exception; otherwise the name is recorded and
		/// maps to this object.
		/// </summary>
		internal void CheckRenderObjectName(RenderObject ro, string newName)
		{
			// check argument
			if (newName == null || newName.Length == 0)
				return;
			// The table is created only when the first named object arrives, so collections
			// without names never allocate it.
			if (_namesTable == null)
				_namesTable = new NamesHashTable();
			if (_namesTable.ContainsKey(newName))
				throw new Exception(String.Format("Item with name [{0}] already exists.", newName));
			_namesTable.Add(newName, ro);
		}
		#endregion

		#region ** public API
		/// <summary>
		/// Adds the specified render object to the end of the collection.
		/// </summary>
		/// <param name="ro">
		/// The render object to add to the collection.
		/// </param>
		/// <returns>
		/// The index at which <paramref name="ro"/> was added.
		/// </returns>
		public int Add(RenderObject ro)
		{
			return base.AddInt(ro);
		}

		/// <summary>
		/// Removes the specified render object from the collection.
		/// </summary>
		/// <param name="ro">
		/// The render object to remove from the collection.
		/// </param>
		public void Remove(RenderObject ro)
		{
			base.RemoveInt(ro);
		}

		/// <summary>
		/// Inserts the specified render object to the collection at the specified index.
		/// </summary>
		/// <param name="index">
		/// The index at which to insert the render object.
		/// </param>
		/// <param name="ro">
		/// The render object to insert.
		/// </param>
		public void Insert(int index, RenderObject ro)
		{
			base.InsertInt(index, ro);
		}

		/// <summary>
		/// Gets the index of object with the specified name.
		/// </summary>
		/// <param name="name">
		/// The name to search.
		/// </param>
		/// <returns>
		/// The index of object with the specified name.
		/// </returns>
		public int IndexOfName(string name)
		{
			// An unknown name gives a null object, and its index is looked up like any other
			// value.
			RenderObject ro = this.FindByName(name);
			return this.IndexOf(ro);
		}

		/// <summary>
		/// Gets the render object with the specified name from the collection.
		/// </summary>
		/// <param name="name">
		/// The name to search.
		/// </param>
		/// <returns>
		/// The render object with the specified name, or null if not found.
		/// </returns>
		public RenderObject FindByName(string name)
		{
			// check argument
			if (name == null || name.Length == 0 || _namesTable == null || _namesTable.Count == 0)
				return null;

			// find render object by name
			return (RenderObject)_namesTable[name];
		}

		/// <summary>
		/// Depth-first search in collection order. An object's own anchors are checked before its
		/// children's, so the first match in document order wins. The out anchor is null whenever
		/// null is returned.
		/// </summary>
		public RenderObject FindByAnchorName(string anchorName, out C1Anchor anchor)
		{
			// search for root render objects first
			foreach (RenderObject ro in this)
			{
				if (ro.HasAnchors)
				{
					anchor = ro.Anchors.FindByName(anchorName);
					if (anchor != null)
						return ro;
				}
				if (ro.HasChildren)
				{
					RenderObject rofound = ro.Children.FindByAnchorName(anchorName, out anchor);
					if (rofound != null)
						return rofound;
				}
			} // for each ro

			// not found - return nulls
			anchor = null;
			return null;
		}

		/// <summary>
		/// Gets the render object at the specified name.
		/// </summary>
		public RenderObject this[string index]
		{
			get
			{
				// Unlike FindByName, this accessor does not check for an empty table; a Hashtable
				// lookup of a missing key returns null.
				if (index == null || index.Length == 0 || _namesTable == null)
					return null;
				return (RenderObject)_namesTable[index];
			} // get
		}

		/// <summary>
		/// Gets the render object at the specified index.
		/// </summary> 
		public RenderObject this[int index]
		{
			get
			{
				return (RenderObject)this.GetByIndex(index);
			} // get
			set
			{
				this.SetByIndex(index, value);
			} // set
		}
		#endregion

		#region ** private stuff

		Hashtable _namesTable;

		class NamesHashTable : Hashtable
		{
			public NamesHashTable() : base() { }
		}

		#endregion

		#region IRenderObjectContainer Members

		RenderObject IRenderObjectContainer.RenderObject
		{
			// Null when the owner is not a render object, for example a layout.
			get { return this.Owner as RenderObject; }
		}

		int IRenderObjectContainer.RenderObjectCount
		{
			get { return this.Count; }
		}

		RenderObject IRenderObjectContainer.this[int index]
		{
			get { return this[index]; }
		}

		int IRenderObjectContainer.IndexOfRenderObject(RenderObject ro)
		{
			return this.IndexOf(ro);
		}

		void IRenderObjectContainer.CheckRenderObjectName(RenderObject ro, string newName)
		{
			this.CheckRenderObjectName(ro, newName);
		}
		#endregion
	}

	#endregion

	#region RenderParagraph
	/// <summary>
	/// Represents the render object that displays a multi-line formatted text.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=false)]
	[DoNotObfuscate]
	internal class RenderParagraph : RenderTextBase
	{
		#region ** fields
		[XmlElement("Content")]
		[C1CollectionSerialization(false, true)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		ParagraphObjectCollection _content;
		#endregion

		#region ** constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderParagraph"/> class. 
		/// </summary>
		public RenderParagraph() : this((C1PrintDocument)null) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderParagraph"/> class with the specified style.
		/// </summary>
		/// <param name="style">
		/// A <see cref="Style"/> object that will be used as the render object style.
		/// </param>
		public RenderParagraph(Style style)
			: this(null, style)
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderParagraph"/> class with the given font.
		/// </summary>
		/// <param name="font">
		/// Text font.
		/// </param>
		public RenderParagraph(System.Drawing.Font font) : this(null, font) {}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderParagraph"/> class with the given font and color.
		/// </summary>
		/// <param name="font">
		/// Text font.
		/// </param>
		/// <param name="textColor">
		/// Text color.
		/// </param>
		public RenderParagraph(System.Drawing.Font font, System.Drawing.Color textColor) : this(null, font, textColor) {}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderParagraph"/> class with the given font, color and horizontal alignment mode.
		/// </summary>
		/// <param name="font">
		/// Text font.
		/// </param>
		/// <param name="textColor">
		/// Text color.
		/// </param>
		/// <param name="horzAlign">
		/// Horizontal alignment mode.
		/// </param>
		public RenderParagraph(System.Drawing.Font font, System.Drawing.Color textColor, AlignHorzEnum horzAlign) : this(null, font, textColor, horzAlign) {}

		public RenderParagraph(System.Drawing.Font font, AlignHorzEnum horzAlign) : this(null, font, horzAlign) { }
		public RenderParagraph(AlignHorzEnum horzAlign) : this((C1PrintDocument)null, horzAlign) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document) : base(document) { }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Style style) : this(document)
		{
			if (style != null)
				this.Style.AssignNonInheritedFrom(style);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, System.Drawing.Font font) : this(document)
		{
			if (font != null)
				Style.Font = font;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, System.Drawing.Font font, System.Drawing.Color textColor) : this(document, font)
		{
			Style.TextColor = textColor;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, System.Drawing.Font font, System.Drawing.Color textColor, AlignHorzEnum horzAlign) : this(document, font, textColor)
		{
			Style.TextAlignHorz = horzAlign;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, System.Drawing.Font font, AlignHorzEnum horzAlign) : this(document, font)
		{
			Style.TextAlignHorz = horzAlign;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, AlignHorzEnum horzAlign) : this(document)
		{
			Style.TextAlignHorz = horzAlign;
		}
		#endregion

		#region ** native serialization
		/// <summary>
		/// Property ids for this class start at 2001, so they cannot collide with ids used by the
		/// base text classes in the same property stream.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 2001;

		// properties
		const int c_pidContent = c_pidFirst + 0; // 2001

		internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// An empty or absent content list writes nothing. On load, _content then stays null,
			// which HasContent treats the same as an empty list.
			writer.WriteListPropIfNotEmpty(c_pidContent, _content, NativeSerialization.OwnedCollectionBaseSerializer.Instance, false);
		}
		internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidContent:
					// The existing collection, which may be null, is passed in so the reader can
					// fill it or create one of the given type.
					_content = (ParagraphObjectCollection)reader.ReadObject(_content, NativeSerialization.OwnedCollectionBaseSerializer.Instance, typeof(ParagraphObjectCollection));
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			} // switch
		}
		#endregion

		#region ** RenderObjectBase overrides
		protected override RenderObject CreateSame()
		{
			// Only a blank paragraph bound to the same document is created here; the content is
			// copied later by AssignFrom.
			return new RenderParagraph(this.Document);
		}

		internal override void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			base.GetFonts(fonts);
			// process all paragraphs' styles
			if (this.HasContent)
			{
				foreach (ParagraphObject po in this.Content)
					po.GetFonts(fonts);
			} // Content
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding,
			bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			// call base
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			// render paragraph render paragraph
			RenderParagraph rp = source as RenderParagraph;
			// Content is copied only from another paragraph. An empty source clears this
			// paragraph's content, so nothing left over from before survives the copy.
			if (rp != null)
			{
				// copy content
				if (rp.HasContent)
					this.Content.AssignFrom(rp.Content);
				else
					_content = null;
			} // RenderParagraph
		}
		#endregion

		#region ** properties
		/// <summary>
		/// Gets the collection of children paragraphs.
		/// </summary>
		public ParagraphObjectCollection Content
		{
			get
			{
				// Reading Content always creates the list. Code that only inspects should use
				// HasContent so it does not allocate an empty collection.
				if (_content == null)
					_content = new ParagraphObjectCollection(this);
				return _content;
			}
		}
		/// <summary>
		/// Gets a value that indicates whether the paragraph contains any children.
		/// </summary> 
		public bool HasContent
		{
			get
			{
				return ((_content != null) && (_content.Count > 0));
			}
		}
		/// <summary>
		/// Gets a value that indicates whether the paragraph contains any text information.
		/// </summary>
		public override bool HasText
		{
			get
			{
				return this.HasContent;
			}
		}
		/// <summary>
		/// Gets a length of text in a paragraph.
		/// </summary>
		public override int TextLength
		{
			get
			{
				int textLength = 0;
				if (this.HasContent)
					foreach (ParagraphObject po in _content)
						textLength += po.TextLength;
				return textLength;
			}
		}

		/// <summary>
		/// Gets or sets a text to display.
		/// </summary>
		/// <remarks>
		/// Getting the property returns the concatenated text of all <see cref="ParagraphText"/>
		/// objects of this paragraph.
		/// Setting the property to a null or empty string removes the paragraph's content;
		/// otherwise the content is cleared and a single <see cref="ParagraphText"/> with the
		/// passed string is added.
		/// </remarks>
		public string Text
		{
			get
			{
				if (!HasContent)
					return String.Empty;
			
				StringBuilder sb = new StringBuilder();
				// Only text runs contribute. Images count one each toward TextLength but add no
				// characters here, so Text.Length can be smaller than TextLength.
				foreach (ParagraphObject po in _content)
					if (po is ParagraphText)
						sb.Append(((ParagraphText)po).Text);
				return sb.ToString();
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					// Setting null or empty drops the collection entirely rather than clearing it;
					// HasContent then reports false.
					_content = null;
					return;
				}
				// Any runs already present, with their styles, hyperlinks and images, are replaced
				// by one unstyled text run.
				this.Content.Clear();
				this.Content.AddText(value);
			}
		}
		#endregion
	}

	#endregion
}
