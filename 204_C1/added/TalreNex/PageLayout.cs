// The page layout of the print document engine (src/TalreNex), which no part holds, written from its callers
// (DocumentPageLayouts, C1PrintDocument, 217's PrinterUtil): the page settings (paper size, orientation, margins), the
// page header and footer, overlay and watermark objects, and the page columns. The layout (Layout.cs) takes the page
// size, margins and the header/footer from here.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;

namespace C1.TalreNex
{
	internal class PageLayout : IC1NativeSerializable, ICollectionOwner
	{
		private const int c_pidPageSettings = 1;
		private const int c_pidPageHeader = 2;
		private const int c_pidPageFooter = 3;
		private const int c_pidOverlay = 4;
		private const int c_pidWatermark = 5;

		private C1PrintDocument _document;
		[XmlElement("PageSettings")]
		private C1PageSettings _pageSettings;
		[XmlElement("PageHeader")]
		private RenderObject _pageHeader;
		[XmlElement("PageFooter")]
		private RenderObject _pageFooter;
		[XmlElement("Overlay")]
		private RenderObject _overlay;
		[XmlElement("Watermark")]
		private RenderObject _watermark;
		private PageColumnDefCollection _columns;

		public PageLayout()
		{
		}

		public C1PrintDocument Document
		{
			get { return _document; }
		}

		/// <summary>Attaches the layout (and its objects) to <paramref name="document"/>.</summary>
		internal void SetDocument(C1PrintDocument document)
		{
			_document = document;
			foreach (RenderObject ro in new RenderObject[] { _pageHeader, _pageFooter, _overlay, _watermark })
				if (ro != null)
					ro.SetDocument(document);
		}

		public C1PageSettings PageSettings
		{
			get { return _pageSettings; }
			set { _pageSettings = value; }
		}

		public RenderObject PageHeader
		{
			get { return _pageHeader; }
			set { _pageHeader = Adopt(value); }
		}

		public RenderObject PageFooter
		{
			get { return _pageFooter; }
			set { _pageFooter = Adopt(value); }
		}

		/// <summary>Drawn over the page's content.</summary>
		public RenderObject Overlay
		{
			get { return _overlay; }
			set { _overlay = Adopt(value); }
		}

		/// <summary>Drawn under the page's content.</summary>
		public RenderObject Watermark
		{
			get { return _watermark; }
			set { _watermark = Adopt(value); }
		}

		private RenderObject Adopt(RenderObject ro)
		{
			if (ro != null && _document != null)
				ro.SetDocument(_document);
			return ro;
		}

		public PageColumnDefCollection Columns
		{
			get
			{
				if (_columns == null)
					_columns = new PageColumnDefCollection(this);
				return _columns;
			}
		}

		/// <summary>The render objects of the layout and all they own.</summary>
		internal int GetOwnedObjectCount()
		{
			int count = 0;
			foreach (RenderObject ro in new RenderObject[] { _pageHeader, _pageFooter, _overlay, _watermark })
				if (ro != null)
					count += 1 + ro.GetOwnedObjectCount();
			return count;
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteObjectPropIfNotNull(c_pidPageSettings, _pageSettings, false, false);
			writer.WriteObjectPropIfNotNull(c_pidPageHeader, _pageHeader, true, true);
			writer.WriteObjectPropIfNotNull(c_pidPageFooter, _pageFooter, true, true);
			writer.WriteObjectPropIfNotNull(c_pidOverlay, _overlay, true, true);
			writer.WriteObjectPropIfNotNull(c_pidWatermark, _watermark, true, true);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case c_pidPageSettings:
						_pageSettings = (C1PageSettings)reader.ReadObject(_pageSettings, null, typeof(C1PageSettings));
						break;
					case c_pidPageHeader:
						_pageHeader = (RenderObject)reader.ReadObject();
						break;
					case c_pidPageFooter:
						_pageFooter = (RenderObject)reader.ReadObject();
						break;
					case c_pidOverlay:
						_overlay = (RenderObject)reader.ReadObject();
						break;
					case c_pidWatermark:
						_watermark = (RenderObject)reader.ReadObject();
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

	/// <summary>The paper, orientation and margins of the pages of a layout.</summary>
	internal class C1PageSettings : IC1NativeSerializable
	{
		private const int c_pidPaperKind = 1;
		private const int c_pidWidth = 2;
		private const int c_pidHeight = 3;
		private const int c_pidLandscape = 4;
		private const int c_pidLeftMargin = 5;
		private const int c_pidTopMargin = 6;
		private const int c_pidRightMargin = 7;
		private const int c_pidBottomMargin = 8;

		[XmlAttribute("PaperKind")]
		private PaperKind _paperKind = PaperKind.Letter;
		[XmlAttribute("Width")]
		private Unit _width = new Unit(8.5, UnitTypeEnum.Inch);
		[XmlAttribute("Height")]
		private Unit _height = new Unit(11, UnitTypeEnum.Inch);
		[XmlAttribute("Landscape")]
		private bool _landscape;
		[XmlAttribute("LeftMargin")]
		private Unit _leftMargin = new Unit(1, UnitTypeEnum.Inch);
		[XmlAttribute("TopMargin")]
		private Unit _topMargin = new Unit(1, UnitTypeEnum.Inch);
		[XmlAttribute("RightMargin")]
		private Unit _rightMargin = new Unit(1, UnitTypeEnum.Inch);
		[XmlAttribute("BottomMargin")]
		private Unit _bottomMargin = new Unit(1, UnitTypeEnum.Inch);

		public C1PageSettings()
		{
		}

		/// <summary>The default settings: Letter, portrait, one-inch margins (the printer's are not read here).</summary>
		public static C1PageSettings CreateDefaultPageSettings()
		{
			return new C1PageSettings();
		}

		/// <summary>The settings of a System.Drawing page setup (sizes in hundredths of an inch).</summary>
		public static C1PageSettings FromPageSettings(PageSettings pageSettings)
		{
			C1PageSettings result = new C1PageSettings();
			result._paperKind = pageSettings.PaperSize.Kind;
			result._width = new Unit(pageSettings.PaperSize.Width, UnitTypeEnum.InHs);
			result._height = new Unit(pageSettings.PaperSize.Height, UnitTypeEnum.InHs);
			result._landscape = pageSettings.Landscape;
			result._leftMargin = new Unit(pageSettings.Margins.Left, UnitTypeEnum.InHs);
			result._topMargin = new Unit(pageSettings.Margins.Top, UnitTypeEnum.InHs);
			result._rightMargin = new Unit(pageSettings.Margins.Right, UnitTypeEnum.InHs);
			result._bottomMargin = new Unit(pageSettings.Margins.Bottom, UnitTypeEnum.InHs);
			return result;
		}

		/// <summary>
		/// The paper of <paramref name="kind"/> (its size in hundredths of an inch), from the document library's paper-size
		/// catalogue (095), or null for Custom and a kind the catalogue does not know.
		/// </summary>
		public static PaperSize PaperByKind(PaperKind kind)
		{
			C1.Win.Document.C1PaperSizeConverter.Paper paper = C1.Win.Document.C1PaperSizeConverter.PaperByPaperSize(kind);
			if (paper == null)
				return null;
			return new PaperSize(kind.ToString(), (int)Math.Round(paper.Width.Convert(C1.Win.Document.UnitTypeEnum.InHs)),
				(int)Math.Round(paper.Height.Convert(C1.Win.Document.UnitTypeEnum.InHs)));
		}

		public PaperKind PaperKind
		{
			get { return _paperKind; }
			set
			{
				PaperSize paper = PaperByKind(value);
				if (paper == null)
					throw new ArgumentException(string.Format(Strings.C1PageSettings.Errors.InvalidPaperKind, (int)value));
				_paperKind = value;
				_width = new Unit(paper.Width, UnitTypeEnum.InHs);
				_height = new Unit(paper.Height, UnitTypeEnum.InHs);
			}
		}

		public Unit Width { get { return _width; } set { CheckSize(value); _width = value; _paperKind = PaperKind.Custom; } }

		public Unit Height { get { return _height; } set { CheckSize(value); _height = value; _paperKind = PaperKind.Custom; } }

		public bool Landscape { get { return _landscape; } set { _landscape = value; } }

		public Unit LeftMargin { get { return _leftMargin; } set { CheckSize(value); _leftMargin = value; } }

		public Unit TopMargin { get { return _topMargin; } set { CheckSize(value); _topMargin = value; } }

		public Unit RightMargin { get { return _rightMargin; } set { CheckSize(value); _rightMargin = value; } }

		public Unit BottomMargin { get { return _bottomMargin; } set { CheckSize(value); _bottomMargin = value; } }

		private static void CheckSize(Unit value)
		{
			if (!(value.AsUnit is LengthAbs))
				throw new ArgumentException(string.Format(Strings.C1PageSettings.Errors.InvalidSize, value));
		}

		/// <summary>The size of the page in points (turned for landscape).</summary>
		internal SizeF GetPageSize()
		{
			float width = (float)_width.AsUnit.Resolve(null);
			float height = (float)_height.AsUnit.Resolve(null);
			return _landscape ? new SizeF(height, width) : new SizeF(width, height);
		}

		/// <summary>The area inside the margins, in points.</summary>
		internal RectangleF GetContentBounds()
		{
			SizeF size = GetPageSize();
			float left = (float)_leftMargin.AsUnit.Resolve(null);
			float top = (float)_topMargin.AsUnit.Resolve(null);
			float right = (float)_rightMargin.AsUnit.Resolve(null);
			float bottom = (float)_bottomMargin.AsUnit.Resolve(null);
			return new RectangleF(left, top, size.Width - left - right, size.Height - top - bottom);
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteEnumProp(c_pidPaperKind, (int)_paperKind);
			writer.WriteStructProp(c_pidWidth, _width);
			writer.WriteStructProp(c_pidHeight, _height);
			writer.WriteBoolProp(c_pidLandscape, _landscape, false);
			writer.WriteStructProp(c_pidLeftMargin, _leftMargin);
			writer.WriteStructProp(c_pidTopMargin, _topMargin);
			writer.WriteStructProp(c_pidRightMargin, _rightMargin);
			writer.WriteStructProp(c_pidBottomMargin, _bottomMargin);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case c_pidPaperKind: _paperKind = (PaperKind)reader.ReadEnum(); break;
					case c_pidWidth: reader.ReadStruct(ref _width); break;
					case c_pidHeight: reader.ReadStruct(ref _height); break;
					case c_pidLandscape: _landscape = reader.ReadBool(); break;
					case c_pidLeftMargin: reader.ReadStruct(ref _leftMargin); break;
					case c_pidTopMargin: reader.ReadStruct(ref _topMargin); break;
					case c_pidRightMargin: reader.ReadStruct(ref _rightMargin); break;
					case c_pidBottomMargin: reader.ReadStruct(ref _bottomMargin); break;
				}
			}
		}
	}

	/// <summary>A column of the page (its width: auto or absolute, and the spacing after it).</summary>
	internal class PageColumnDef : IOwnedCollectionItem
	{
		private Unit _width = Unit.Auto;
		private Unit _spacing = new Unit(0.5, UnitTypeEnum.Inch);
		private object _owner;

		public PageColumnDef()
		{
		}

		public PageColumnDef(Unit width, Unit spacing)
		{
			Width = width;
			Spacing = spacing;
		}

		public Unit Width
		{
			get { return _width; }
			set
			{
				if (!value.IsAuto && !(value.AsUnit is LengthAbs))
					throw new ArgumentException(Strings.PageColumnDef.Errors.InvalidWidth);
				_width = value;
			}
		}

		public Unit Spacing
		{
			get { return _spacing; }
			set
			{
				if (!(value.AsUnit is LengthAbs))
					throw new ArgumentException(Strings.PageColumnDef.Errors.InvalidSpacing);
				_spacing = value;
			}
		}

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}
	}

	internal class PageColumnDefCollection : OwnedCollection
	{
		public PageColumnDefCollection(ICollectionOwner owner)
			: base(owner)
		{
		}

		protected internal override Type GetItemType()
		{
			return typeof(PageColumnDef);
		}

		public int Add(PageColumnDef column)
		{
			return AddInt(column);
		}
	}
}

namespace C1.TalreNex
{
	/// <summary>A tab stop of a paragraph: its position and how text aligns on it.</summary>
	internal class TabPosition
	{
		private Unit _position;
		private TabAlignmentEnum _alignment;

		public TabPosition()
		{
		}

		public TabPosition(Unit position, TabAlignmentEnum alignment)
		{
			Position = position;
			_alignment = alignment;
		}

		public Unit Position
		{
			get { return _position; }
			set
			{
				if (value.IsAuto)
					throw new ArgumentException(Strings.TabPosition.Errors.AutoPosition);
				_position = value;
			}
		}

		public TabAlignmentEnum Alignment
		{
			get { return _alignment; }
			set { _alignment = value; }
		}
	}
}
