// The print document engine's (src/TalreNex) smaller pieces that no part holds, written from their callers: named
// collections (Dictionary, TagCollection) and their items, the measurement graphics holder, the document outline,
// the link/location contracts, the wrapped data of dictionary items, tag input parameters for booleans and numbers,
// hyperlink text attributes, layout changes, and small enums.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.TalreNex.NativeSerialization;
using C1.Util.Win;

namespace C1.TalreNex
{
	#region enums
	internal enum PageJumpTypeEnum
	{
		Absolute,
		First,
		Last,
		Previous,
		Next,
		// The preview (026) names Absolute and Previous so, and jumps by an offset from the current page.
		PageNumber = Absolute,
		Prev = Previous,
		PageOffset = 5,
		// 217's input actions (ActionHandlerLink) name the jump by an offset so.
		Relative = PageOffset,
	}

	internal enum DocumentOriginEnum
	{
		C1PrintDocument,
		C1Report,
	}

	// Flags: the preview (026) combines and clears MouseOver, MouseDown and Visited; Hover and Active are their
	// names in the exporters' link styles.
	[Flags]
	internal enum C1HyperlinkStateEnum
	{
		Normal = 0,
		MouseOver = 1,
		Hover = MouseOver,
		MouseDown = 2,
		Active = MouseDown,
		Visited = 4,
	}

	internal enum BusyStateEnum
	{
		Ready,
		Generating,
		Saving,
		Loading,
		// The document is stopping a long operation (the preview's outline view waits for it).
		Cancelling,
	}

	internal enum DocumentCreationMode
	{
		Unknown,
		Code,
		Report,
	}

	/// <summary>The flags of a render object (RenderObject.Flags).</summary>
	[Flags]
	internal enum RenderObjectFlags
	{
		None = 0,
		/// <summary>The object paints its whole area (what is under it is not seen).</summary>
		NonTransparent = 4,
	}

	/// <summary>A break forced before or after a render object.</summary>
	internal enum BreakEnum
	{
		None,
		Line,
		Column,
		Page,
	}
	#endregion

	#region contracts
	/// <summary>A place in a document a link can go to (a render object, a paragraph run); 217 adds its page index and rectangle (added/Preview/DocumentLocations.cs).</summary>
	internal partial interface IDocumentLocation
	{
		/// <summary>The number of the first page the location is on (0 when the pages show it nowhere).</summary>
		int PageNo { get; }
	}

	/// <summary>An object that owns links to dictionary items (images, icons) and knows their dictionary.</summary>
	internal interface IDictionaryItemLinkOwner
	{
		Dictionary Dictionary { get; }
	}

	/// <summary>A container of render objects (the body, a render object's children).</summary>
	internal interface IRenderObjectContainer
	{
		RenderObject RenderObject { get; }
		int RenderObjectCount { get; }
		RenderObject this[int index] { get; }
		int IndexOfRenderObject(RenderObject ro);
		void CheckRenderObjectName(RenderObject ro, string newName);
	}
	#endregion

	#region named collections
	/// <summary>An owned collection whose items have names unique in it.</summary>
	internal class NamedCollection : OwnedCollection
	{
		internal NamedCollection()
		{
		}

		public NamedCollection(ICollectionOwner owner)
			: base(owner)
		{
		}

		/// <summary>The index of the item named <paramref name="name"/>, or -1.</summary>
		public int IndexOfName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return -1;
			for (int i = 0; i < Count; i++)
			{
				NamedCollectionItem item = InnerList[i] as NamedCollectionItem;
				if (item != null && item.Name == name)
					return i;
			}
			return -1;
		}

		protected override void OnInsert(int index, object value)
		{
			CheckName((NamedCollectionItem)value, ((NamedCollectionItem)value).Name);
			base.OnInsert(index, value);
		}

		/// <summary>Throws when another item of this collection has the name <paramref name="name"/>.</summary>
		internal void CheckName(NamedCollectionItem item, string name)
		{
			int index = IndexOfName(name);
			if (index >= 0 && InnerList[index] != item)
				throw new Exception(string.Format("Item with name [{0}] already exists.", name));
		}
	}

	/// <summary>An item of a NamedCollection (stored with its name).</summary>
	internal abstract class NamedCollectionItem : IOwnedCollectionItem, IC1NativeSerializable
	{
		private string _name;
		private object _owner;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidName = c_pidFirst;

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidName, _name);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidName)
				_name = reader.ReadString();
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		public string Name
		{
			get { return _name; }
			set { SetName(value); }
		}

		/// <summary>Renames the item (a subclass checks the name first); the name stays unique in the collection.</summary>
		protected virtual void SetName(string newName)
		{
			NamedCollection owner = _owner as NamedCollection;
			if (owner != null)
				owner.CheckName(this, newName);
			SetNameInt(newName);
		}

		protected void SetNameInt(string name)
		{
			_name = name;
		}

		/// <summary>The collection holding the item.</summary>
		public NamedCollection Owner
		{
			get { return _owner as NamedCollection; }
		}

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		public virtual void AssignFrom(NamedCollectionItem source)
		{
			_name = source._name;
		}
	}
	#endregion

	#region measurement graphics
	/// <summary>The graphics a document is measured with (of a printer's information context or of the screen).</summary>
	internal sealed class GraphicsHolder : IDisposable
	{
		private Graphics _graphics;
		private Bitmap _bitmap;
		private IntPtr _dc;

		private GraphicsHolder()
		{
		}

		/// <summary>Measures on the screen (a bitmap of the screen's resolution).</summary>
		public static GraphicsHolder FromScreen()
		{
			GraphicsHolder holder = new GraphicsHolder();
			holder._bitmap = new Bitmap(1, 1);
			holder._graphics = Graphics.FromImage(holder._bitmap);
			return holder;
		}

		/// <summary>Measures on the device context <paramref name="dc"/> (deleted when the holder is disposed).</summary>
		public static GraphicsHolder FromDC(IntPtr dc)
		{
			GraphicsHolder holder = new GraphicsHolder();
			holder._dc = dc;
			holder._graphics = Graphics.FromHdc(dc);
			return holder;
		}

		/// <summary>Measures on <paramref name="graphics"/> (owned by the caller).</summary>
		public static GraphicsHolder FromGraphics(Graphics graphics)
		{
			GraphicsHolder holder = new GraphicsHolder();
			holder._graphics = graphics;
			return holder;
		}

		public Graphics Graphics
		{
			get { return _graphics; }
		}

		public float DpiX
		{
			get { return _graphics.DpiX; }
		}

		public float DpiY
		{
			get { return _graphics.DpiY; }
		}

		public void Dispose()
		{
			if (_bitmap != null)
			{
				_graphics.Dispose();
				_bitmap.Dispose();
				_bitmap = null;
			}
			else if (_dc != IntPtr.Zero)
			{
				_graphics.Dispose();
				Win32.DeleteDC(_dc);
				_dc = IntPtr.Zero;
			}
			_graphics = null;
		}
	}
	#endregion

	#region the document outline
	/// <summary>An entry of the document outline: its text, the place it goes to, its child entries.</summary>
	internal class OutlineNode : IOwnedCollectionItem, IC1NativeSerializable, ICollectionOwner
	{
		private const int c_pidCaption = 1;
		private const int c_pidChildren = 2;

		private string _caption;
		private object _owner;
		private IDocumentLocation _location;
		private OutlineNodeCollection _children;

		public OutlineNode()
		{
		}

		public OutlineNode(string caption, IDocumentLocation location)
		{
			_caption = caption;
			_location = location;
		}

		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		public IDocumentLocation Location
		{
			get { return _location; }
			set { _location = value; }
		}

		public OutlineNodeCollection Children
		{
			get
			{
				if (_children == null)
					_children = new OutlineNodeCollection(this);
				return _children;
			}
		}

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidCaption, _caption);
			writer.WriteListPropIfNotEmpty(c_pidChildren, _children, OwnedCollectionBaseSerializer.Instance, false);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case c_pidCaption:
						_caption = reader.ReadString();
						break;
					case c_pidChildren:
						_children = (OutlineNodeCollection)reader.ReadObject(_children, OwnedCollectionBaseSerializer.Instance, typeof(OutlineNodeCollection));
						break;
				}
			}
		}

		void ICollectionOwner.OnClear(object sender) { }
		void ICollectionOwner.OnClearComplete(object sender) { }
		void ICollectionOwner.OnInsert(object sender, int index, object item) { }
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item) { }
		void ICollectionOwner.OnRemove(object sender, int index, object item) { }
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item) { }
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue) { }
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue) { }
	}

	internal class OutlineNodeCollection : OwnedCollection
	{
		internal OutlineNodeCollection()
		{
		}

		public OutlineNodeCollection(ICollectionOwner owner)
			: base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(OutlineNode);
		}

		public int Add(OutlineNode node)
		{
			return AddInt(node);
		}

		public OutlineNode this[int index]
		{
			get { return (OutlineNode)GetByIndex(index); }
		}
	}
	#endregion

	#region dictionary item data (the stored form of images, icons and raw data)
	/// <summary>Raw bytes stored with a dictionary item (base64 in the XML form).</summary>
	internal class C1DData
	{
		private byte[] _data;

		public C1DData()
		{
		}

		public C1DData(byte[] data)
		{
			_data = data;
		}

		public byte[] Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public override string ToString()
		{
			return _data == null ? string.Empty : Convert.ToBase64String(_data);
		}
	}

	/// <summary>An image stored with a dictionary item (as PNG or its own format).</summary>
	internal class C1DImageData : C1DData
	{
		public C1DImageData()
		{
		}

		public C1DImageData(Image image)
			: base(image == null ? null : ImageBytes(image))
		{
		}

		private static byte[] ImageBytes(Image image)
		{
			using (System.IO.MemoryStream stream = GraphicsUtils.SaveImageToStream(image, image.RawFormat))
				return stream == null ? null : stream.ToArray();
		}

		public Image Image
		{
			get { return GraphicsUtils.LoadImageFromMemory(Data); }
		}
	}

	/// <summary>An icon stored with a dictionary item.</summary>
	internal class C1DIconData : C1DData
	{
		public C1DIconData()
		{
		}

		public C1DIconData(Icon icon)
			: base(icon == null ? null : IconBytes(icon))
		{
		}

		private static byte[] IconBytes(Icon icon)
		{
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
			{
				icon.Save(stream);
				return stream.ToArray();
			}
		}

		public Icon Icon
		{
			get { return Data == null ? null : new Icon(new System.IO.MemoryStream(Data)); }
		}
	}
	#endregion

	#region tag input parameters
	/// <summary>The input of a boolean tag (a check box in the tags dialog).</summary>
	internal class TagBoolInputParams : TagInputParams
	{
		public TagBoolInputParams()
		{
		}
	}

	/// <summary>The input of a numeric tag: its range and step.</summary>
	internal class TagNumericInputParams : TagInputParams
	{
		internal new const int c_pidFirst = 1001;
		private const int c_pidMinimum = c_pidFirst + 0;
		private const int c_pidMaximum = c_pidFirst + 1;
		private const int c_pidIncrement = c_pidFirst + 2;

		private decimal _minimum = decimal.MinValue;
		private decimal _maximum = decimal.MaxValue;
		private decimal _increment = 1;

		public TagNumericInputParams()
		{
		}

		public decimal Minimum { get { return _minimum; } set { _minimum = value; } }

		public decimal Maximum { get { return _maximum; } set { _maximum = value; } }

		public decimal Increment { get { return _increment; } set { _increment = value; } }

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteInt(c_pidMinimum);
			writer.WriteDecimal(_minimum);
			writer.WriteInt(c_pidMaximum);
			writer.WriteDecimal(_maximum);
			writer.WriteInt(c_pidIncrement);
			writer.WriteDecimal(_increment);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidMinimum:
					_minimum = reader.ReadDecimal();
					break;
				case c_pidMaximum:
					_maximum = reader.ReadDecimal();
					break;
				case c_pidIncrement:
					_increment = reader.ReadDecimal();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		public override void AssignFrom(TagInputParams source)
		{
			base.AssignFrom(source);
			TagNumericInputParams numeric = source as TagNumericInputParams;
			if (numeric != null)
			{
				_minimum = numeric._minimum;
				_maximum = numeric._maximum;
				_increment = numeric._increment;
			}
		}
	}

	/// <summary>An entry of a list tag's input: the text shown and the value it stands for.</summary>
	internal class TagListInputParamsItem : IOwnedCollectionItem, IC1NativeSerializable, ICloneable
	{
		private const int c_pidText = 1;
		private const int c_pidValue = 2;

		private string _text;
		private object _value;
		private object _owner;

		public TagListInputParamsItem()
		{
		}

		public TagListInputParamsItem(string text, object value)
		{
			_text = text;
			_value = value;
		}

		public string Text { get { return _text; } set { _text = value; } }

		public object Value { get { return _value; } set { _value = value; } }

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		public TagListInputParamsItem Clone()
		{
			return new TagListInputParamsItem(_text, _value);
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
			writer.WriteObjectPropIfNotNull(c_pidValue, _value, false);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case c_pidText:
						_text = reader.ReadString();
						break;
					case c_pidValue:
						_value = reader.ReadObject();
						break;
				}
			}
		}
	}

	internal class TagListInputParamsItemCollection : OwnedCollection
	{
		internal TagListInputParamsItemCollection()
		{
		}

		public TagListInputParamsItemCollection(ICollectionOwner owner)
			: base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(TagListInputParamsItem);
		}

		public int Add(TagListInputParamsItem item)
		{
			return AddInt(item);
		}

		public TagListInputParamsItem this[int index]
		{
			get { return (TagListInputParamsItem)GetByIndex(index); }
		}
	}
	#endregion

	/// <summary>How the text of a hyperlink looks in one state.</summary>
	internal class C1HyperlinkTextAttrs
	{
		private Color _foreColor = Color.Blue;
		private Color _backColor = Color.Transparent;
		private bool _underline = true;

		public Color ForeColor { get { return _foreColor; } set { _foreColor = value; } }

		public Color BackColor { get { return _backColor; } set { _backColor = value; } }

		public bool Underline { get { return _underline; } set { _underline = value; } }
	}

	#region layout changes
	/// <summary>A change of the layout before or after a render object: a break, with the page layout to use after it.</summary>
	internal abstract class LayoutChangeBase
	{
		private PageLayout _pageLayout;

		public PageLayout PageLayout
		{
			get { return _pageLayout; }
			set { _pageLayout = value; }
		}

		/// <summary>The break this change makes.</summary>
		internal abstract BreakEnum Break { get; }
	}

	internal class LayoutChangeNewPage : LayoutChangeBase
	{
		internal override BreakEnum Break { get { return BreakEnum.Page; } }
	}

	internal class LayoutChangeNewColumn : LayoutChangeBase
	{
		internal override BreakEnum Break { get { return BreakEnum.Column; } }
	}

	internal class LayoutChangeNewLine : LayoutChangeBase
	{
		internal override BreakEnum Break { get { return BreakEnum.Line; } }
	}

	internal class LayoutChangeNoBreak : LayoutChangeBase
	{
		internal override BreakEnum Break { get { return BreakEnum.None; } }
	}
	#endregion
}

namespace C1.TalreNex.Serialization
{
	/// <summary>A string dictionary in the form the XML serializer stores (its entries as items).</summary>
	internal class StringDictionarySerilizer
	{
		private readonly System.Collections.Generic.List<StringDictionarySerilizerItem> _items = new System.Collections.Generic.List<StringDictionarySerilizerItem>();

		public StringDictionarySerilizer()
		{
		}

		public StringDictionarySerilizer(System.Collections.Generic.Dictionary<string, string> dictionary)
		{
			if (dictionary != null)
				foreach (System.Collections.Generic.KeyValuePair<string, string> entry in dictionary)
					_items.Add(new StringDictionarySerilizerItem(entry.Key, entry.Value));
		}

		[System.Xml.Serialization.XmlElement("Item")]
		public System.Collections.Generic.List<StringDictionarySerilizerItem> Items
		{
			get { return _items; }
		}

		/// <summary>Adds the entries to <paramref name="dictionary"/>.</summary>
		public void CopyTo(System.Collections.Generic.Dictionary<string, string> dictionary)
		{
			foreach (StringDictionarySerilizerItem item in _items)
				dictionary[item.Key] = item.Value;
		}
	}

	internal class StringDictionarySerilizerItem
	{
		[System.Xml.Serialization.XmlAttribute("Key")]
		public string Key;

		[System.Xml.Serialization.XmlAttribute("Value")]
		public string Value;

		public StringDictionarySerilizerItem()
		{
		}

		public StringDictionarySerilizerItem(string key, string value)
		{
			Key = key;
			Value = value;
		}
	}
}
