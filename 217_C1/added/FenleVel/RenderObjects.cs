// The render objects and their parts that 217's NativeSerializer (src/FenleVel/NativeSerialization/NativeSerializer.cs)
// registers and no part held, written from their names and the serializer's calls (each is made by a
// parameterless constructor): a barcode, a printable control's image, an alphabetical index with its entries, vertical
// text and paragraphs, the arc/pie/round-rectangle shape properties, tab position and user cell group collections, a
// document font, a list of render objects, a document location, the body area of a page and a script's calculated anchors. This engine's
// layout (204's LayoutEngine) has no barcode, vertical text or index layout: those objects are laid out as plain
// boxes (a barcode, a printable control, an index) or as horizontal text and paragraphs (vertical text), with their
// style's borders and background; what they hold is saved with the document.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
	/// <summary>A barcode of a text.</summary>
	public class RenderBarCode : RenderObject
	{
		private const int c_pidText = 2001;
		private const int c_pidBarCodeType = 2002;

		private string _text;
		private string _barCodeType;

		public RenderBarCode()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderBarCode(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>The text the barcode encodes.</summary>
		public string Text
		{
			get { return _text != null ? _text : string.Empty; }
			set { _text = value; }
		}

		/// <summary>The name of the barcode's symbology (for example "Code39").</summary>
		public string BarCodeType
		{
			get { return _barCodeType; }
			set { _barCodeType = value; }
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
			writer.WriteStringPropIfNotEmpty(c_pidBarCodeType, _barCodeType);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidText:
					_text = reader.ReadString();
					break;
				case c_pidBarCodeType:
					_barCodeType = reader.ReadString();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		protected override RenderObject CreateSame()
		{
			return new RenderBarCode(Document);
		}
	}

	/// <summary>The printed image of a control that prints itself (none is printed by this engine: an empty box).</summary>
	public class RenderC1Printable : RenderObject
	{
		public RenderC1Printable()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderC1Printable(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderC1Printable(Document);
		}
	}

	/// <summary>Text written from top to bottom (laid out as horizontal text by this engine).</summary>
	public class RenderVerticalText : RenderText
	{
		public RenderVerticalText()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderVerticalText(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderVerticalText(Document);
		}
	}

	/// <summary>A paragraph written from top to bottom (laid out as a horizontal paragraph by this engine).</summary>
	public class RenderVerticalParagraph : RenderParagraph
	{
		public RenderVerticalParagraph()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderVerticalParagraph(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderVerticalParagraph(Document);
		}
	}

	/// <summary>A place an index entry occurs: the render object it names.</summary>
	public class IndexEntryOccurrence
	{
		public IndexEntryOccurrence()
		{
		}

		public IndexEntryOccurrence(RenderObject renderObject)
		{
			RenderObject = renderObject;
		}

		public RenderObject RenderObject { get; set; }
	}

	/// <summary>An entry of an alphabetical index: its text, where it occurs and its sub-entries.</summary>
	public class IndexEntry : IC1NativeSerializable
	{
		private const int c_pidText = 1;
		private const int c_pidSubEntries = 2;

		private readonly List<IndexEntryOccurrence> _occurrences = new List<IndexEntryOccurrence>();
		private IndexEntryCollection _subEntries;

		public IndexEntry()
		{
		}

		public IndexEntry(string text)
		{
			Text = text;
		}

		/// <summary>The entry's text.</summary>
		public string Text { get; set; }

		/// <summary>The places the entry occurs (not saved: they are found again when the document is made).</summary>
		public List<IndexEntryOccurrence> Occurrences
		{
			get { return _occurrences; }
		}

		/// <summary>The entries under this one.</summary>
		public IndexEntryCollection SubEntries
		{
			get
			{
				if (_subEntries == null)
					_subEntries = new IndexEntryCollection();
				return _subEntries;
			}
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidText, Text);
			writer.WriteListPropIfNotEmpty(c_pidSubEntries, _subEntries, ListItemsNoReferencedSerializer.Instance, false);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case c_pidText:
						Text = reader.ReadString();
						break;
					case c_pidSubEntries:
						_subEntries = (IndexEntryCollection)reader.ReadObject(_subEntries, ListItemsNoReferencedSerializer.Instance, typeof(IndexEntryCollection));
						break;
				}
			}
		}
	}

	/// <summary>Index entries.</summary>
	public class IndexEntryCollection : Collection<IndexEntry>
	{
		/// <summary>Adds an entry with <paramref name="text"/>.</summary>
		public IndexEntry Add(string text)
		{
			IndexEntry entry = new IndexEntry(text);
			Add(entry);
			return entry;
		}
	}

	/// <summary>The styles of an index's entries, one for each level (the first: top-level entries).</summary>
	public class IndexEntryStyles : Collection<Style>
	{
	}

	/// <summary>An alphabetical index: its entries (with their sub-entries) and the styles of their levels.</summary>
	public class RenderIndex : RenderObject
	{
		private const int c_pidEntries = 2001;

		private IndexEntryCollection _entries;
		private IndexEntryStyles _entryStyles;

		public RenderIndex()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderIndex(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>The index's entries.</summary>
		public IndexEntryCollection Entries
		{
			get
			{
				if (_entries == null)
					_entries = new IndexEntryCollection();
				return _entries;
			}
		}

		/// <summary>The styles of the entries' levels.</summary>
		public IndexEntryStyles EntryStyles
		{
			get
			{
				if (_entryStyles == null)
					_entryStyles = new IndexEntryStyles();
				return _entryStyles;
			}
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteListPropIfNotEmpty(c_pidEntries, _entries, ListItemsNoReferencedSerializer.Instance, false);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidEntries)
				_entries = (IndexEntryCollection)reader.ReadObject(_entries, ListItemsNoReferencedSerializer.Instance, typeof(IndexEntryCollection));
			else
				base.NS_DeserializeProp(reader);
		}

		protected override RenderObject CreateSame()
		{
			return new RenderIndex(Document);
		}
	}

	/// <summary>The part of an ellipse from StartAngle over SweepAngle degrees.</summary>
	public class EllipsePartProps : RectangleProps
	{
		internal new const int c_pidFirst = RectangleProps.c_pidFirst + 1000;
		private const int c_pidStartAngle = c_pidFirst;
		private const int c_pidSweepAngle = c_pidFirst + 1;

		private float _startAngle;
		private float _sweepAngle = 90;

		public float StartAngle { get { return _startAngle; } set { _startAngle = value; } }

		public float SweepAngle { get { return _sweepAngle; } set { _sweepAngle = value; } }

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteFloatProp(c_pidStartAngle, _startAngle, 0);
			writer.WriteFloatProp(c_pidSweepAngle, _sweepAngle, 90);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidStartAngle:
					_startAngle = reader.ReadFloat();
					break;
				case c_pidSweepAngle:
					_sweepAngle = reader.ReadFloat();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
	}

	/// <summary>The properties of an arc (the open part of an ellipse).</summary>
	public class ArcProps : EllipsePartProps
	{
	}

	/// <summary>The properties of a rectangle with rounded corners: the corners' size as a part (0..1) of the sides.</summary>
	public class RoundRectangleProps : RectangleProps
	{
		internal new const int c_pidFirst = RectangleProps.c_pidFirst + 1000;
		private const int c_pidRoundness = c_pidFirst;

		private SizeF _roundness = new SizeF(0.1f, 0.1f);

		public SizeF Roundness { get { return _roundness; } set { _roundness = value; } }

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteFloatProp(c_pidRoundness, _roundness.Width);
			writer.WriteFloatProp(c_pidRoundness + 1, _roundness.Height);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidRoundness:
					_roundness.Width = reader.ReadFloat();
					break;
				case c_pidRoundness + 1:
					_roundness.Height = reader.ReadFloat();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
	}

	/// <summary>Tab positions of a paragraph.</summary>
	public class TabPositionCollection : Collection<TabPosition>
	{
	}

	/// <summary>The user cell groups of a table.</summary>
	public class UserCellGroupCollection : Collection<UserCellGroup>
	{
	}

	/// <summary>A list of render objects (not owning them).</summary>
	public class RenderObjectList : List<RenderObject>
	{
	}

	/// <summary>A font the document's objects name: its family name and style.</summary>
	public class DocumentFont : IC1NativeSerializable
	{
		private const int c_pidName = 1;
		private const int c_pidStyle = 2;

		public DocumentFont()
		{
		}

		public DocumentFont(string name, FontStyle style)
		{
			Name = name;
			Style = style;
		}

		public string Name { get; set; }

		public FontStyle Style { get; set; }

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidName, Name);
			writer.WriteEnumProp(c_pidStyle, (long)Style, (long)FontStyle.Regular);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case c_pidName:
						Name = reader.ReadString();
						break;
					case c_pidStyle:
						Style = (FontStyle)reader.ReadEnum();
						break;
				}
			}
		}
	}

	/// <summary>The body area of a page (its columns in PageAreaBody, added/FenleVel/PageAreas.cs): made empty before it is read.</summary>
	public partial class PageAreaBody
	{
		internal PageAreaBody()
		{
		}
	}

	public partial class PageColumn
	{
		internal PageColumn()
		{
		}
	}

	public partial class ResolvedPage
	{
		/// <summary>A resolved page of no page yet (the native serializer creates it before reading it).</summary>
		internal ResolvedPage()
		{
		}
	}

	public sealed partial class C1Page
	{
		/// <summary>A page of no engine page (the native serializer creates it before reading it).</summary>
		internal C1Page()
		{
		}
	}

	public partial class DocumentLocation
	{
		/// <summary>A place on no page yet (the native serializer creates it before reading it).</summary>
		internal DocumentLocation()
		{
		}
	}

	public partial class RenderObject
	{
		/// <summary>An anchor whose name a script calculates: the name it got.</summary>
		public class CalculatedAnchor : IC1NativeSerializable
		{
			private const int c_pidName = 1;

			public CalculatedAnchor()
			{
			}

			public CalculatedAnchor(string name)
			{
				Name = name;
			}

			public string Name { get; set; }

			void IC1NativeSerializable.Serialize(C1WriterBase writer)
			{
				writer.WriteStringPropIfNotEmpty(c_pidName, Name);
			}

			void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
			{
				while (reader.ReadProp())
				{
					if (reader.PropId == c_pidName)
						Name = reader.ReadString();
				}
			}
		}

		/// <summary>The calculated anchors of a render object.</summary>
		public class CalculatedAnchors : List<CalculatedAnchor>
		{
		}
	}

	public partial class Style
	{
		/// <summary>The number of styles whose parent this style is.</summary>
		public int ChildCount
		{
			get { return HasChildren ? Children.Count : 0; }
		}
	}

	public partial class Utils
	{
		internal static readonly System.Type[] EmptyTypeArray = new System.Type[0];
	}

	public partial class TableCol { internal TableCol() : this(null) { } }

	public partial class TableRow { internal TableRow() : this(null) { } }

	public partial class TableColCollection { internal TableColCollection() : this(null) { } }

	public partial class TableRowCollection { internal TableRowCollection() : this(null) { } }

	public partial class TableCell { internal TableCell() : this(null, 0, 0) { } }

	public partial class TableCellCollection { internal TableCellCollection() : this(null) { } }

	public partial class TableVectorGroup { internal TableVectorGroup() : this(null, 0, 0) { } }

	public partial class TableVectorGroupCollection { internal TableVectorGroupCollection() : this(null, null) { } }
}

namespace C1.Util
{
	/// <summary>Ranges of character codes (an embedded font's glyph ranges).</summary>
	public class CodeRanges : List<CodeRange>
	{
	}
}

namespace C1.FenleVel.Serialization
{
	partial class Serializer
	{
		/// <summary>The converter colours are written with (by name, else as ARGB).</summary>
		internal static readonly System.ComponentModel.TypeConverter s_ColorTypeConverter = new ColorConverter();
	}
}
