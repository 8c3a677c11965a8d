// The page layout of a report: paper size and orientation, margins, the report's width, columns, and on which
// pages the page header and footer print. Lengths in twips.
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;

namespace C1.C1Report
{
	/// <summary>The page layout of a report.</summary>
	public class Layout
	{
		const double c_DefMargin = 1440;
		double _width = 9360;
		double _marginLeft = c_DefMargin, _marginTop = c_DefMargin, _marginRight = c_DefMargin, _marginBottom = c_DefMargin;
		OrientationEnum _orientation = OrientationEnum.Auto;
		PaperKind _paperSize = PaperKind.Letter;
		double _customWidth = 12240, _customHeight = 15840;
		int _columns = 1;
		ColumnLayoutEnum _columnLayout = ColumnLayoutEnum.Down;
		HdrFtrEnum _pageHeader = HdrFtrEnum.AllPages, _pageFooter = HdrFtrEnum.AllPages;
		double _labelSpacingX, _labelSpacingY;

		/// <summary>Gets or sets the width of the report's body (twips).</summary>
		public double Width { get { return _width; } set { _width = value; } }
		/// <summary>Gets or sets the left margin (twips).</summary>
		public double MarginLeft { get { return _marginLeft; } set { _marginLeft = value; } }
		/// <summary>Gets or sets the top margin (twips).</summary>
		public double MarginTop { get { return _marginTop; } set { _marginTop = value; } }
		/// <summary>Gets or sets the right margin (twips).</summary>
		public double MarginRight { get { return _marginRight; } set { _marginRight = value; } }
		/// <summary>Gets or sets the bottom margin (twips).</summary>
		public double MarginBottom { get { return _marginBottom; } set { _marginBottom = value; } }
		/// <summary>Gets or sets the orientation; Auto turns the page when the report is wider than a portrait page.</summary>
		public OrientationEnum Orientation { get { return _orientation; } set { _orientation = value; } }
		/// <summary>Gets or sets the paper size (Custom uses <see cref="CustomWidth"/> and <see cref="CustomHeight"/>).</summary>
		public PaperKind PaperSize { get { return _paperSize; } set { _paperSize = value; } }
		/// <summary>Gets or sets the width of custom paper (twips).</summary>
		public double CustomWidth { get { return _customWidth; } set { _customWidth = value; } }
		/// <summary>Gets or sets the height of custom paper (twips).</summary>
		public double CustomHeight { get { return _customHeight; } set { _customHeight = value; } }
		/// <summary>Gets or sets the number of columns.</summary>
		public int Columns { get { return _columns; } set { _columns = value < 1 ? 1 : value; } }
		/// <summary>Gets or sets the order in which columns fill.</summary>
		public ColumnLayoutEnum ColumnLayout { get { return _columnLayout; } set { _columnLayout = value; } }
		/// <summary>Gets or sets on which pages the page header prints.</summary>
		public HdrFtrEnum PageHeader { get { return _pageHeader; } set { _pageHeader = value; } }
		/// <summary>Gets or sets on which pages the page footer prints.</summary>
		public HdrFtrEnum PageFooter { get { return _pageFooter; } set { _pageFooter = value; } }
		/// <summary>Gets or sets the horizontal space between labels (twips).</summary>
		public double LabelSpacingX { get { return _labelSpacingX; } set { _labelSpacingX = value; } }
		/// <summary>Gets or sets the vertical space between labels (twips).</summary>
		public double LabelSpacingY { get { return _labelSpacingY; } set { _labelSpacingY = value; } }

		/// <summary>Gets the size of the page (twips), turned for landscape.</summary>
		public SizeF PageSize
		{
			get
			{
				SizeF portrait = PaperSizeTwips(_paperSize);
				if (_paperSize == PaperKind.Custom)
					portrait = new SizeF((float)_customWidth, (float)_customHeight);
				bool landscape = _orientation == OrientationEnum.Landscape ||
					(_orientation == OrientationEnum.Auto && _width * _columns + _marginLeft + _marginRight > portrait.Width);
				return landscape ? new SizeF(portrait.Height, portrait.Width) : portrait;
			}
		}

		static SizeF PaperSizeTwips(PaperKind kind)
		{
			switch (kind)
			{
				case PaperKind.A4: return new SizeF(210 / 25.4f * 1440, 297 / 25.4f * 1440);
				case PaperKind.A5: return new SizeF(148 / 25.4f * 1440, 210 / 25.4f * 1440);
				case PaperKind.Legal: return new SizeF(8.5f * 1440, 14 * 1440);
				default: return new SizeF(8.5f * 1440, 11 * 1440);
			}
		}

		internal void CopyFrom(Layout l)
		{
			_width = l._width; _marginLeft = l._marginLeft; _marginTop = l._marginTop; _marginRight = l._marginRight;
			_marginBottom = l._marginBottom; _orientation = l._orientation; _paperSize = l._paperSize;
			_customWidth = l._customWidth; _customHeight = l._customHeight; _columns = l._columns;
			_columnLayout = l._columnLayout; _pageHeader = l._pageHeader; _pageFooter = l._pageFooter;
			_labelSpacingX = l._labelSpacingX; _labelSpacingY = l._labelSpacingY;
		}

		internal void Load(XmlNode node)
		{
			_width = ReportXml.ReadDouble(node, "Width", 9360);
			_marginLeft = ReportXml.ReadDouble(node, "MarginLeft", c_DefMargin);
			_marginTop = ReportXml.ReadDouble(node, "MarginTop", c_DefMargin);
			_marginRight = ReportXml.ReadDouble(node, "MarginRight", c_DefMargin);
			_marginBottom = ReportXml.ReadDouble(node, "MarginBottom", c_DefMargin);
			_orientation = ReportXml.ReadEnum(node, "Orientation", OrientationEnum.Auto);
			_paperSize = ReportXml.ReadEnum(node, "PaperSize", PaperKind.Letter);
			_customWidth = ReportXml.ReadDouble(node, "CustomWidth", 12240);
			_customHeight = ReportXml.ReadDouble(node, "CustomHeight", 15840);
			Columns = ReportXml.ReadInt(node, "Columns", 1);
			_columnLayout = ReportXml.ReadEnum(node, "ColumnLayout", ColumnLayoutEnum.Down);
			_pageHeader = ReportXml.ReadEnum(node, "PageHeader", HdrFtrEnum.AllPages);
			_pageFooter = ReportXml.ReadEnum(node, "PageFooter", HdrFtrEnum.AllPages);
			_labelSpacingX = ReportXml.ReadDouble(node, "LabelSpacingX", 0);
			_labelSpacingY = ReportXml.ReadDouble(node, "LabelSpacingY", 0);
		}

		internal void Save(XmlNode node)
		{
			ReportXml.Write(node, "Width", _width);
			ReportXml.Write(node, "MarginLeft", _marginLeft);
			ReportXml.Write(node, "MarginTop", _marginTop);
			ReportXml.Write(node, "MarginRight", _marginRight);
			ReportXml.Write(node, "MarginBottom", _marginBottom);
			ReportXml.Write(node, "Orientation", _orientation);
			ReportXml.Write(node, "PaperSize", _paperSize);
			if (_paperSize == PaperKind.Custom)
			{
				ReportXml.Write(node, "CustomWidth", _customWidth);
				ReportXml.Write(node, "CustomHeight", _customHeight);
			}
			ReportXml.Write(node, "Columns", _columns);
			ReportXml.Write(node, "ColumnLayout", _columnLayout);
			ReportXml.Write(node, "PageHeader", _pageHeader);
			ReportXml.Write(node, "PageFooter", _pageFooter);
			if (_labelSpacingX != 0) ReportXml.Write(node, "LabelSpacingX", _labelSpacingX);
			if (_labelSpacingY != 0) ReportXml.Write(node, "LabelSpacingY", _labelSpacingY);
		}
	}
}
