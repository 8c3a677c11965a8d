/*
 * Holds a report's page layout in twips (detail width, margins, column count and arrangement,
 * paper kind or custom size, orientation, header and footer visibility, label spacing) and turns
 * it into a resolved page size and page settings. Setters store the value, check it where they
 * check at all, clear the cached page size when the value affects it, and then tell the owner
 * report that its definition changed. ResolvePageSize picks the physical page in a fixed order: a
 * named paper kind, then a positive custom size, then optionally the default printer's paper, then
 * a size chosen from the owner's culture, and finally applies orientation. PageSize caches that
 * result until OnPageLayoutChanged clears it, while GetPageSettings resolves afresh on each call.
 * A shared static property table writes and reads the settings, and Import maps the legacy XML
 * layout, including watermark settings that are stored on the owner.
 */
using System;
using System.Globalization;
using System.Text;
using System.ComponentModel;
using System.Drawing.Printing;

using C1.Win.Document;
using C1.Win.Interop;
using C1.Util.Win;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.Legacy;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Defines report layout.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DefaultProperty("Width")]
	public class Layout : IC1Serializable
	{
		/// <summary>
		/// This is also the scale factor ResolvePageSize uses to turn the printer's hundredths of
		/// an inch into twips.
		/// </summary>
		private const double c_DefMargin            = 1440.0; //1 inch == 1440 twips 
		/// <summary>
		/// With the default margins, the full default width is 9360 + 2 * 1440 = 12240 twips,
		/// exactly a Letter page width, so Auto orientation stays portrait on Letter paper.
		/// </summary>
		private const double c_DefWidth             = 9360.0; //6.5 inches (with 1" margins => standard 8.5 x 11)
		private const int    c_DefColumns           = 1;
		private const ColumnLayoutEnum c_DefColumnLayout = ColumnLayoutEnum.Down;
		private const OrientationEnum c_DefOrientation = OrientationEnum.Auto;
		private const PaperKind c_DefPaperSize      = PaperKind.Custom;
		private const HdrFtrEnum c_DefPageHeader    = HdrFtrEnum.AllPages;
		private const HdrFtrEnum c_DefPageFooter    = HdrFtrEnum.AllPages;
		private const PictureShowEnum c_DefPictureShow   = PictureShowEnum.AllPages;
		private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.CenterMiddle;
		private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
		/// <summary>
		/// Zero means no custom size is set; ResolvePageSize uses the custom dimensions only when
		/// both are above zero.
		/// </summary>
		private const double c_DefCustomPageWidth    = 0.0;
		private const double c_DefCustomPageHeight   = 0.0;
		private const double c_DefLabelSpacingX = 0.0;
		private const double c_DefLabelSpacingY = 0.0;
		private const bool   c_DefUseDefaultPrinterPaperSize = false;

		/// <summary>
		/// The owner report supplies the culture, the behavior options, the watermark that Import
		/// fills and the change notification; it is set once by the constructor.
		/// </summary>
		private C1FlexReport _owner;
		private double _width            = c_DefWidth;
		private double _marginLeft       = c_DefMargin;
		private double _marginTop        = c_DefMargin;
		private double _marginRight      = c_DefMargin;
		private double _marginBottom     = c_DefMargin;
		private OrientationEnum _orientation    = c_DefOrientation;
		private int    _columns          = c_DefColumns;
		private ColumnLayoutEnum _columnLayout = c_DefColumnLayout;
		private PaperKind _paperSize     = c_DefPaperSize;
		private HdrFtrEnum _pageHeader   = c_DefPageHeader;
		private HdrFtrEnum _pageFooter   = c_DefPageFooter;
		private double _customPageWidth  = c_DefCustomPageWidth;
		private double _customPageHeight = c_DefCustomPageHeight;
		private double _labelSpacingX    = c_DefLabelSpacingX;
		private double _labelSpacingY    = c_DefLabelSpacingY;

		/// <summary>
		/// Lazily resolved page size in twips with orientation already applied; null means stale,
		/// and the next PageSize read rebuilds it.
		/// </summary>
		private Size? _pageSize;

		internal Layout(C1FlexReport owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// One static table is shared by all instances; its lambdas receive the instance as a
		/// parameter, so the table keeps no per-object state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		private class PropsTable : C1PropsTable<Layout>
		{
			private const string c_Width = "Width";
			private const string c_MarginLeft = "Margin"; // Keep old root attribute name
			private const string c_MarginTop = "MarginTop";
			private const string c_MarginRight = "MarginRight";
			private const string c_MarginBottom = "MarginBottom";
			private const string c_Orientation = "Orientation";
			private const string c_Columns = "Columns";
			private const string c_ColumnLayout = "ColumnLayout";
			private const string c_PaperSize = "PaperSize";
			private const string c_PageHeader = "PageHeader";
			private const string c_PageFooter = "PageFooter";
			private const string c_CustomPageWidth  = "CustomPageWidth";
			private const string c_CustomPageHeight = "CustomPageHeight";
			private const string c_LabelSpacingX = "LabelSpacingX";
			private const string c_LabelSpacingY = "LabelSpacingY";

			public PropsTable()
			{
				// Each entry pairs a writer and a reader under one attribute name. Writers also
				// pass the matching default, and readers assign fields directly, which bypasses
				// setter validation, cache clearing and change notification.
				RegisterProp(c_Width,
					(w, o) => w.WriteDouble(c_Width, o._width, c_DefWidth),
					(r, o) => o._width = r.ReadDouble());
				RegisterProp(c_MarginLeft,
					(w, o) => w.WriteDouble(c_MarginLeft, o._marginLeft, c_DefMargin),
					(r, o) => o._marginLeft = r.ReadDouble());
				RegisterProp(c_MarginTop,
					(w, o) => w.WriteDouble(c_MarginTop, o._marginTop, c_DefMargin),
					(r, o) => o._marginTop = r.ReadDouble());
				RegisterProp(c_MarginRight,
					(w, o) => w.WriteDouble(c_MarginRight, o._marginRight, c_DefMargin),
					(r, o) => o._marginRight = r.ReadDouble());
				RegisterProp(c_MarginBottom,
					(w, o) => w.WriteDouble(c_MarginBottom, o._marginBottom, c_DefMargin),
					(r, o) => o._marginBottom = r.ReadDouble());
				RegisterProp(c_Orientation,
					(w, o) => w.WriteEnum(c_Orientation, o._orientation, c_DefOrientation),
					(r, o) => o._orientation = r.ReadEnum<OrientationEnum>());
				RegisterProp(c_Columns,
					(w, o) => w.WriteInt(c_Columns, o._columns, c_DefColumns),
					(r, o) => o._columns = r.ReadInt());
				RegisterProp(c_ColumnLayout,
					(w, o) => w.WriteEnum(c_ColumnLayout, o._columnLayout, c_DefColumnLayout),
					(r, o) => o._columnLayout = r.ReadEnum<ColumnLayoutEnum>());
				// Paper size is stored through the C1PaperSize enum rather than PaperKind. Nothing
				// is written for Custom or for a kind the converter cannot map, so custom pages
				// persist only through the custom width and height entries.
				RegisterProp(c_PaperSize,
					(w, o) =>
					{
						C1PaperSize paperSize;
						if (o._paperSize != PaperKind.Custom && C1PaperSizeConverter.TryToC1PaperSize(o._paperSize, out paperSize))
							w.WriteEnum(c_PaperSize, paperSize);
					},
					(r, o) =>
					{
						C1PaperSize paperSize = r.ReadEnum<C1PaperSize>();
						// If a stored paper size has no PaperKind equivalent, the page becomes
						// Custom. When the converter knows that paper's dimensions, they are
						// copied into the custom size in twips so the physical size is kept.
						if (!C1PaperSizeConverter.TryFromC1PaperSize(paperSize, out o._paperSize))
						{
							o._paperSize = PaperKind.Custom;
							C1PaperSizeConverter.Paper p = C1PaperSizeConverter.PaperByPaperSize(paperSize);
							if (p != null)
							{
								o._customPageWidth = p.Width.Convert(UnitTypeEnum.Twip);
								o._customPageHeight = p.Height.Convert(UnitTypeEnum.Twip);
							}
						}
					});
				RegisterProp(c_PageHeader,
					(w, o) => w.WriteEnum(c_PageHeader, o._pageHeader, c_DefPageHeader),
					(r, o) => o._pageHeader = r.ReadEnum<HdrFtrEnum>());
				RegisterProp(c_PageFooter,
					(w, o) => w.WriteEnum(c_PageFooter, o._pageFooter, c_DefPageFooter),
					(r, o) => o._pageFooter = r.ReadEnum<HdrFtrEnum>());
				RegisterProp(c_CustomPageWidth,
					(w, o) => w.WriteDouble(c_CustomPageWidth, o._customPageWidth, c_DefCustomPageWidth),
					(r, o) => o._customPageWidth = r.ReadDouble());
				RegisterProp(c_CustomPageHeight,
					(w, o) => w.WriteDouble(c_CustomPageHeight, o._customPageHeight, c_DefCustomPageHeight),
					(r, o) => o._customPageHeight = r.ReadDouble());
				RegisterProp(c_LabelSpacingX,
					(w, o) => w.WriteDouble(c_LabelSpacingX, o._labelSpacingX, c_DefLabelSpacingX),
					(r, o) => o._labelSpacingX = r.ReadDouble());
				RegisterProp(c_LabelSpacingY,
					(w, o) => w.WriteDouble(c_LabelSpacingY, o._labelSpacingY, c_DefLabelSpacingY),
					(r, o) => o._labelSpacingY = r.ReadDouble());
			}
		}

		/// <summary>
		/// True when any stored setting differs from its default; the cached page size is not
		/// checked because it is derived from the others.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return
				_width != c_DefWidth         ||
				_marginLeft != c_DefMargin   ||
				_marginTop != c_DefMargin    ||
				_marginRight != c_DefMargin  ||
				_marginBottom != c_DefMargin ||
				_orientation != c_DefOrientation ||
				_columns != c_DefColumns ||
				_columnLayout != c_DefColumnLayout ||
				_paperSize != c_DefPaperSize ||
				_pageHeader != c_DefPageHeader ||
				_pageFooter != c_DefPageFooter ||
				_customPageWidth != c_DefCustomPageWidth  ||
				_customPageHeight != c_DefCustomPageHeight ||
				_labelSpacingX != c_DefLabelSpacingX ||
				_labelSpacingY != c_DefLabelSpacingY;
		}

		#region ** References helpers

		/// <summary>
		/// Gives the fallback page size when no paper kind, custom size or printer size applies. It
		/// asks the OS for locale data for the owner's culture name, trying the first key and then
		/// the second if the call returns zero or less. If both calls fail, the empty string falls
		/// through to the default Letter case.
		/// </summary>
		private void GetCurrentLocaleDefaultPaperSize(out double width, out double height)
		{
			// get locale default paper size (LOCALE_IPAPERSIZE), or the country abbreviation (LOCALE_SABBREVCTRYNAME)
			StringBuilder sbLcData = new StringBuilder(500); 
			int result = C1.Util.Win.Win32.GetLocaleInfoEx(_owner.ActualCulture.Name, 0x100Au, sbLcData, 500);
			string localeName; 
			if (result <= 0)
			{ 
				result = C1.Util.Win.Win32.GetLocaleInfoEx(_owner.ActualCulture.Name, 0x7u, sbLcData, 500);
				if (result <= 0)
					localeName = string.Empty;
				else
					localeName = sbLcData.ToString();
			}
			else
			{
				localeName = sbLcData.ToString();
			}
			// Results from either query share one switch, so numeric codes and country
			// abbreviations are matched side by side. Every branch other than A3 and A4 yields
			// Letter, 8.5 x 11 inches = 12240 x 15840 twips.
			switch (localeName)
			{
				case "1":	//Letter
				case "USA":
				case "US":
				case "CAN":
				case "CA":
					width = Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					height = Unit.Convert(11.0, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					break;
				case "5":
					width = Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					height = Unit.Convert(11.0, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					break;
				case "8":		//A3
					width = Unit.Convert(297.0, UnitTypeEnum.Millimeter, UnitTypeEnum.Twip);
					height = Unit.Convert(420.0, UnitTypeEnum.Millimeter, UnitTypeEnum.Twip);
					break;
				// 210 x 297 mm converts to about 11906 x 16838 twips.
				case "9":		//A4
					width = Unit.Convert(210.0, UnitTypeEnum.Millimeter, UnitTypeEnum.Twip);
					height = Unit.Convert(297.0, UnitTypeEnum.Millimeter, UnitTypeEnum.Twip);
					break;
				default:
					width = Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					height = Unit.Convert(11.0, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
					break;
			}
		}

		/// <summary>
		/// Formats a twip value for ToString in the current region's unit, not the owner's culture:
		/// whole millimetres when metric, otherwise inches to two decimals. For example, 9360 twips
		/// gives "165mm" or "6.50in".
		/// </summary>
		private static string ToStr(double valueTw)
		{
			if (RegionInfo.CurrentRegion.IsMetric)
			{
				return string.Format("{0:0}mm", Unit.Convert(valueTw, UnitTypeEnum.Twip, UnitTypeEnum.Millimeter));
			}
			else
				return string.Format("{0:0.00}in", Unit.Convert(valueTw, UnitTypeEnum.Twip, UnitTypeEnum.Inch));
		}

		/// <summary>
		/// Every setter ends here after storing its value, so the owner report can react to the
		/// definition change.
		/// </summary>
		private void OnPropertyChanged()
		{
			_owner.OnReportDefinitionChanged();
		}

		/// <summary>
		/// Computes the physical page in twips, plus the PaperKind and landscape flag that go with
		/// it. The locale default is filled in first, so any later branch that fails or does not
		/// apply still leaves a usable size.
		/// </summary>
		private void ResolvePageSize(out double actualWidth, out double actualHeight, out PaperKind paperSize, out bool landscape)
		{
			// resolve page size: get PaperSize in twips and its actual orientation
			GetCurrentLocaleDefaultPaperSize(out actualWidth, out actualHeight);

			if (_paperSize != PaperKind.Custom)
			{
				// A named kind takes the converter's dimensions; an unknown kind keeps the locale
				// size and is reported as Custom.
				C1PaperSizeConverter.Paper p = C1PaperSizeConverter.PaperByPaperSize(_paperSize);
				if (p != null)
				{
					actualWidth = p.Width.Convert(UnitTypeEnum.Twip);
					actualHeight = p.Height.Convert(UnitTypeEnum.Twip);
					// The reported kind is whatever the converter maps back, or Custom if it
					// cannot.
					if (!C1PaperSizeConverter.TryFromC1PaperSize(p.Size, out paperSize))
						paperSize = PaperKind.Custom;
				}
				else
				{
					paperSize = PaperKind.Custom;
				}
			}
			else
			{
				paperSize = PaperKind.Custom;

				// Both custom dimensions must be positive; otherwise the printer or the locale
				// decides the size.
				if (_customPageWidth > 0 && _customPageHeight > 0)
				{
					actualWidth = _customPageWidth;
					actualHeight = _customPageHeight;
				}
				else if (_owner.BehaviorOptions.UseDefaultPrinterPaperSize)
				{
					try
					{
						// Printer sizes are in hundredths of an inch, so dividing by 100 and
						// multiplying by 1440 gives twips: 850 x 1100 becomes 12240 x 15840.
						PageSettings ps = new PrinterSettings().DefaultPageSettings;
						PaperSize p = ps.PaperSize;
						double w = ((double)p.Width / 100.0) * c_DefMargin;
						double h = ((double)p.Height / 100.0) * c_DefMargin;
						// Zero or negative printer dimensions are ignored, which keeps the locale
						// size.
						if (w > 0 && h > 0)
						{
							// When the printer defaults to landscape, the dimensions are swapped,
							// so the values taken over are the landscape ones.
							if (ps.Landscape)
								C1.Win.Document.Utils.Swap(ref w, ref h);
							actualWidth = w;
							actualHeight = h;
						}
					}
					catch
					{
						// inaccessible printer
					}
				}
			}

			// resolve page orientation
			landscape = false;
			// Here "landscape" means the resolved width and height are swapped at the end;
			// Portrait leaves the paper as found.
			switch (_orientation)
			{
				case OrientationEnum.Portrait:
					break;
				case OrientationEnum.Landscape:
					landscape = true;
					break;
				// Auto compares the full content width (detail width times columns, plus the left
				// and right margins) with the paper, allowing 700 twips of slack.
				case OrientationEnum.Auto:
					{
						// With the defaults on Letter, this is 9360 + 2880 = 12240, which is not
						// above 12240 + 700, so the page stays portrait. With two columns it is
						// 21600, so a portrait sheet turns landscape as 15840 x 12240.
						double calculatedWidth = (_width * _columns) + (_marginLeft + _marginRight);
						if (calculatedWidth > actualWidth + 700
							&& actualHeight > actualWidth)
							landscape = true;
						// On paper that is already wider than tall, content that fits within its
						// height plus 700 sets landscape, which swaps the sheet to the taller
						// shape. A 15840 x 12240 custom page with default settings becomes 12240 x
						// 15840.
						if (calculatedWidth < actualHeight + 700
							&& actualHeight < actualWidth)
							landscape = true;
					}
					break;
			}
			if (landscape)
			{
				C1.Win.Document.Utils.Swap(ref actualWidth, ref actualHeight);
			}
		}

		/// <summary>
		/// Resolves once and keeps only the size; the paper kind and landscape flag are dropped
		/// because PageSize needs only the dimensions.
		/// </summary>
		private void UpdatePageSize()
		{
			double w, h;
			PaperKind paperSize;
			bool landscape;

			ResolvePageSize(out w, out h, out paperSize, out landscape);

			_pageSize = new Size(w, h);
		}

		/// <summary>
		/// Clearing the cache instead of recomputing keeps setters cheap; the next PageSize read
		/// pays for the resolution.
		/// </summary>
		internal void OnPageLayoutChanged()
		{
			_pageSize = null;
		}

		/// <summary>
		/// Gets an equivalent <see cref="C1PageSettings"/> object that contains the page settings described by this <see cref="Layout"/>.
		/// </summary>
		internal C1PageSettings GetPageSettings()
		{
			double w, h;
			PaperKind paperSize;
			bool landscape;
			ResolvePageSize(out w, out h, out paperSize, out landscape);

			// Width and height arrive already swapped for orientation, and the landscape flag
			// travels with them; the margins are copied as set, not rotated.
			C1PageSettings result = new C1PageSettings(new Unit(w, UnitTypeEnum.Twip), new Unit(h, UnitTypeEnum.Twip), paperSize, landscape);
			result.LeftMargin = new Unit(_marginLeft, UnitTypeEnum.Twip);
			result.TopMargin = new Unit(_marginTop, UnitTypeEnum.Twip);
			result.RightMargin = new Unit(_marginRight, UnitTypeEnum.Twip);
			result.BottomMargin = new Unit(_marginBottom, UnitTypeEnum.Twip);
			return result;
		}

		/// <summary>
		/// Sets the properties of this <see cref="Layout"/> using the specified <see cref="C1PageSettings"/> object.
		/// </summary>
		internal void SetPageSettings(C1PageSettings value)
		{
			// Margins, paper kind and orientation are taken from the settings, and the cached size
			// is cleared at the end so the next read reflects them.
			_marginLeft = value.LeftMargin.Convert(UnitTypeEnum.Twip);
			_marginTop = value.TopMargin.Convert(UnitTypeEnum.Twip);
			_marginRight = value.RightMargin.Convert(UnitTypeEnum.Twip);
			_marginBottom = value.BottomMargin.Convert(UnitTypeEnum.Twip);
			_paperSize = value.PaperSize;
			// For a custom page, the settings carry landscape-swapped dimensions, so they are
			// swapped back and stored in portrait shape. ResolvePageSize then swaps them again
			// because of the Landscape orientation set below. A named kind clears the custom size.
			if (_paperSize == PaperKind.Custom)
			{
				_customPageWidth = value.Width.Convert(UnitTypeEnum.Twip);
				_customPageHeight = value.Height.Convert(UnitTypeEnum.Twip);
				if (value.Landscape)
					C1.Win.Document.Utils.Swap(ref _customPageWidth, ref _customPageHeight);
			}
			else
			{
				_customPageWidth = 0.0;
				_customPageHeight = 0.0;
			}
			// The incoming flag is pinned to an explicit orientation, so Auto never results from
			// this method.
			_orientation = value.Landscape ? OrientationEnum.Landscape : OrientationEnum.Portrait;
			_pageSize = null;
		}

		#endregion

		/// <summary>
		/// Gets page size, in twips.
		/// </summary>
		[Browsable(false)]
		public Size PageSize
		{
			get
			{
				// The first read after any invalidation resolves the page; later reads reuse the
				// cached value.
				if (!_pageSize.HasValue)
					UpdatePageSize();
				return _pageSize.Value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the Detail section, in twips.
		/// (In multi-column reports, header and footer sections span all columns, so their width is this value times columns.)
		/// </summary>
		[DefaultValue(c_DefWidth)]
		[C1Description("Layout.Width", "The width of the Detail section, in twips. (In multi-column reports, header and footer sections span all columns, so their width is this value times columns.)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double Width
		{
			get { return _width; }
			set
			{
				// Negative widths are clamped to zero rather than rejected, unlike the margins,
				// which throw.
				if (value < 0) value = 0;
				if (_width == value)
					return;
				_width = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the left page margin, in twips.
		/// </summary>
		[DefaultValue(c_DefMargin)]
		[C1Description("Layout.MarginLeft", "The left page margin, in twips.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double MarginLeft
		{
			get { return _marginLeft; }
			set
			{
				// A negative margin throws before anything changes. An equal value returns early,
				// so neither cache clearing nor notification fires; the other three margins follow
				// the same pattern.
				if (value < 0)
					throw new ArgumentException(Strings.MarginsCannotBeNegative);
				if (_marginLeft == value)
					return;
				_marginLeft = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the right page margin, in twips.
		/// </summary>
		[DefaultValue(c_DefMargin)]
		[C1Description("Layout.MarginRight", "The right page margin, in twips.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double MarginRight
		{
			get { return _marginRight; }
			set
			{
				if (value < 0)
					throw new ArgumentException(Strings.MarginsCannotBeNegative);
				if (_marginRight == value)
					return;
				_marginRight = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the top page margin, in twips.
		/// </summary>
		[DefaultValue(c_DefMargin)]
		[C1Description("Layout.MarginTop", "The top page margin, in twips.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double MarginTop
		{
			get { return _marginTop; }
			set
			{
				if (value < 0)
					throw new ArgumentException(Strings.MarginsCannotBeNegative);
				if (_marginTop == value)
					return;
				_marginTop = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the bottom page margin, in twips.
		/// </summary>
		[DefaultValue(c_DefMargin)]
		[C1Description("Layout.MarginBottom", "The bottom page margin, in twips.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double MarginBottom
		{
			get { return _marginBottom; }
			set
			{
				if (value < 0)
					throw new ArgumentException(Strings.MarginsCannotBeNegative);
				if (_marginBottom == value)
					return;
				_marginBottom = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the number of detail columns.
		/// </summary>
		[DefaultValue(c_DefColumns)]
		[C1Description("Layout.Columns", "The number of detail columns.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Columns
		{
			get { return _columns; }
			set
			{
				// Zero or negative column counts throw, so the Auto width product in
				// ResolvePageSize always uses at least one column.
				if (value <= 0)
					throw new ArgumentException(Strings.InvalidColumnCount);
				if (_columns == value)
					return;
				_columns = value;
				// Columns feeds into the Auto orientation width test, so the cached page size is
				// cleared.
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the layout for the columns (down or across).
		/// </summary>
		[DefaultValue(c_DefColumnLayout)]
		[C1Description("Layout.ColumnLayout", "The layout for the columns (down or across).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ColumnLayoutEnum ColumnLayout
		{
			get { return _columnLayout; }
			set
			{
				// ResolvePageSize does not read ColumnLayout, so the cached page size is kept and
				// only the owner is notified.
				if (_columnLayout == value)
					return;
				_columnLayout = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the paper size. If <see cref="PaperKind.Custom"/>, use <see cref="CustomWidth"/>/<see cref="CustomHeight"/> to specify the size.
		/// </summary>
		[DefaultValue(c_DefPaperSize)]
		[C1Description("Layout.PaperSize", "The paper size. If Custom, use CustomWidth/CustomHeight to specify the size.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public PaperKind PaperSize
		{
			get { return _paperSize; }
			set
			{
				// Changing the kind invalidates the cached size. The custom width and height are
				// kept even when a named kind is chosen, and they apply again if the kind goes
				// back to Custom.
				if (_paperSize == value)
					return;
				_paperSize = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the custom paper width, in twips.
		/// Used if <see cref="PaperSize"/> is <see cref="PaperKind.Custom"/>.
		/// Set to <b>0</b> to use the default paper size.
		/// </summary>
		[DefaultValue(c_DefCustomPageWidth)]
		[C1Description("Layout.CustomWidth", "The custom paper width, in twips. Used if PaperSize is Custom. Set to 0 to use the default paper size.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double CustomWidth
		{
			get { return _customPageWidth; }
			set
			{
				// There is no range check: zero or negative values are accepted, and they make
				// ResolvePageSize skip the custom size.
				if (_customPageWidth == value)
					return;
				_customPageWidth = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the custom paper height, in twips.
		/// Used if <see cref="PaperSize"/> is <see cref="PaperKind.Custom"/>.
		/// Set to <b>0</b> to use the default paper size.
		/// </summary>
		[DefaultValue(c_DefCustomPageHeight)]
		[C1Description("Layout.CustomHeight", "The custom paper height, in twips. Used if PaperSize is Custom. Set to 0 to use the default paper size.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double CustomHeight
		{
			get { return _customPageHeight; }
			set
			{
				if (_customPageHeight == value)
					return;
				_customPageHeight = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the page orientation.
		/// </summary>
		[DefaultValue(c_DefOrientation)]
		[C1Description("Layout.Orientation", "The page orientation.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public OrientationEnum Orientation
		{
			get { return _orientation; }
			set
			{
				if (_orientation == value)
					return;
				_orientation = value;
				OnPageLayoutChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Determines on which pages the page header section should be displayed.
		/// </summary>
		[DefaultValue(c_DefPageHeader)]
		[C1Description("Layout.PageHeader", "Determines on which pages the page header section should be displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public HdrFtrEnum PageHeader
		{
			get { return _pageHeader; }
			set
			{
				// Header and footer visibility do not affect the page size, so only the owner is
				// notified.
				if (_pageHeader == value)
					return;
				_pageHeader = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Determines on which pages the page footer section should be displayed.
		/// </summary>
		[DefaultValue(c_DefPageFooter)]
		[C1Description("Layout.PageFooter", "Determines on which pages the page footer section should be displayed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public HdrFtrEnum PageFooter
		{
			get { return _pageFooter; }
			set
			{
				if (_pageFooter == value)
					return;
				_pageFooter = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Determines spacing between labels in the X coordinate.
		/// </summary>
		[DefaultValue(c_DefLabelSpacingX)]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double LabelSpacingX
		{
			get { return _labelSpacingX; }
			set
			{
				// Label spacing is stored and serialized but not read when the page size is
				// resolved, so the cache is left alone.
				if (_labelSpacingX == value)
					return;
				_labelSpacingX = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Determines spacing between labels in the Y coordinate.
		/// </summary>
		[DefaultValue(c_DefLabelSpacingY)]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double LabelSpacingY
		{
			get { return _labelSpacingY; }
			set
			{
				if (_labelSpacingY == value)
					return;
				_labelSpacingY = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Returns a string representation of this instance.
		/// </summary>
		/// <returns>The string representation.</returns>
		public override string ToString()
		{
			// Reads the kind through the property but the custom size through fields. A Custom
			// kind with either dimension zero or less is labelled "Printer Default", so default
			// settings in a non-metric region give "Width: 6.50in; PaperSize: Printer Default,
			// Auto".
			string sPaper;
			if (PaperSize != PaperKind.Custom)
			{
				sPaper = PaperSize.ToString();
			}
			else
			{
				if (_customPageHeight <= 0 || _customPageWidth <= 0)
					sPaper = "Printer Default";
				else
					sPaper = string.Format("{0} x {1}", ToStr(_customPageWidth), ToStr(_customPageHeight));
			}
			return string.Format("Width: {0}; PaperSize: {1}, {2}", ToStr(_width), sPaper, _orientation);
		}

		/// <summary>
		/// Copies all properties from another <see cref="Layout"/> object to this one.
		/// </summary>
		/// <param name="source">The source object.</param>
		public void AssignFrom(Layout source)
		{
			// Fields are copied directly, so setter checks are skipped and the owner is not
			// notified. The cached page size is copied too, so this instance reuses the size the
			// source resolved.
			_width = source._width;
			_marginLeft = source._marginLeft;
			_marginTop = source._marginTop;
			_marginRight = source._marginRight;
			_marginBottom = source._marginBottom;
			_orientation = source._orientation;
			_columns = source._columns;
			_columnLayout = source._columnLayout;
			_paperSize = source._paperSize;
			_pageHeader = source._pageHeader;
			_pageFooter = source._pageFooter;
			_customPageWidth = source._customPageWidth;
			_customPageHeight = source._customPageHeight;
			_labelSpacingX = source._labelSpacingX;
			_labelSpacingY = source._labelSpacingY;
			_pageSize = source._pageSize;

		}

		/// <summary>
		/// Resets any property settings to default.
		/// </summary>
		public void Reset()
		{
			// Restores every field to its default and clears the cache; like AssignFrom, it writes
			// fields directly, so no change notification is raised.
			_width = c_DefWidth;
			_marginLeft = c_DefMargin;
			_marginTop = c_DefMargin;
			_marginRight = c_DefMargin;
			_marginBottom = c_DefMargin;
			_orientation = c_DefOrientation;
			_columns = c_DefColumns;
			_columnLayout = c_DefColumnLayout;
			_paperSize = c_DefPaperSize;
			_pageHeader = c_DefPageHeader;
			_pageFooter = c_DefPageFooter;
			_customPageWidth = c_DefCustomPageWidth;
			_customPageHeight = c_DefCustomPageHeight;
			_labelSpacingX = c_DefLabelSpacingX;
			_labelSpacingY = c_DefLabelSpacingY;
			_pageSize = null;
		}

		// implementing IC1Serializable

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			// Both directions go through the shared table, which owns the attribute names and the
			// default handling.
			s_PropsTable.Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}

		// import

		/// <summary>
		/// Reads report layout parameters from legacy (v1) XML node.
		/// </summary>
		/// <param name="node">The node.</param>
		internal void Import(XmlNodeWrapperBase node)
		{
			// Legacy names differ from the current table: the left margin is read as MarginLeft
			// instead of Margin, and the custom size as CustomWidth and CustomHeight. The class
			// defaults are passed as fallbacks for each read.
			_width = Legacy.Utils.ReadDouble(node, "Width", c_DefWidth);
			_marginLeft = Legacy.Utils.ReadDouble(node, "MarginLeft", c_DefMargin);
			_marginTop = Legacy.Utils.ReadDouble(node, "MarginTop", c_DefMargin);
			_marginRight = Legacy.Utils.ReadDouble(node, "MarginRight", c_DefMargin);
			_marginBottom = Legacy.Utils.ReadDouble(node, "MarginBottom", c_DefMargin);
			_orientation = Legacy.Utils.ReadEnum<OrientationEnum>(node, "Orientation", c_DefOrientation);
			_columns = Legacy.Utils.ReadInt(node, "Columns", c_DefColumns);
			_columnLayout = Legacy.Utils.ReadEnum<ColumnLayoutEnum>(node, "ColumnLayout", c_DefColumnLayout);
			// PaperKind is read directly here, unlike the current format, which uses C1PaperSize.
			_paperSize = Legacy.Utils.ReadEnum<PaperKind>(node, "PaperSize", c_DefPaperSize);
			_customPageWidth = Legacy.Utils.ReadDouble(node, "CustomWidth", c_DefCustomPageWidth);
			_customPageHeight = Legacy.Utils.ReadDouble(node, "CustomHeight", c_DefCustomPageHeight);
			_pageHeader = Legacy.Utils.ReadEnum<HdrFtrEnum>(node, "PageHeader", c_DefPageHeader);
			_pageFooter = Legacy.Utils.ReadEnum<HdrFtrEnum>(node, "PageFooter", c_DefPageFooter);
			_labelSpacingX = Legacy.Utils.ReadDouble(node, "LabelSpacingX", c_DefLabelSpacingX);
			_labelSpacingY = Legacy.Utils.ReadDouble(node, "LabelSpacingY", c_DefLabelSpacingY);
			// The legacy layout node also holds watermark settings, so they are written straight
			// into the owner's watermark fields.
			_owner.Watermark._picture = Legacy.Utils.ReadPictureHolder(node, "Picture", _owner, null);
			_owner.Watermark._pictureAlign = Legacy.Utils.ReadEnum<PictureAlignEnum>(node, "PictureAlign", c_DefPictureAlign);
			_owner.Watermark._pictureScale = Legacy.Utils.ReadEnum<PictureScaleEnum>(node, "PictureScale", c_DefPictureScale);
			PictureShowEnum ps = Legacy.Utils.ReadEnum<PictureShowEnum>(node, "PictureShow", c_DefPictureShow);
			// PictureShow maps onto watermark visibility; AllPages and any value not listed fall
			// to AllPages.
			switch (ps)
			{
				case PictureShowEnum.NoPages:
					_owner.Watermark._visibility = WatermarkVisibility.Hidden;
					break;
				case PictureShowEnum.FirstPage:
					_owner.Watermark._visibility = WatermarkVisibility.FirstPage;
					break;
				case PictureShowEnum.AllButFirstPage:
					_owner.Watermark._visibility = WatermarkVisibility.AllButFirstPage;
					break;
				default:
					_owner.Watermark._visibility = WatermarkVisibility.AllPages;
					break;
			}
		}

	}
}
