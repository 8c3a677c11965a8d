/*
 * Holds a report's page layout in twips (detail width, margins, columns, paper kind, custom paper
 * size, orientation, header and footer placement and label spacing) and turns it into a concrete
 * page size. ResolvePageSize does most of the work. It starts from a locale default paper size and
 * overrides it with a known paper kind, a custom size or the default printer's paper. It then
 * decides whether to swap width and height. PageSize caches that result in _pageSize, and every
 * setter that can change it clears the cache through OnPageLayoutChanged before notifying the
 * owning report through OnPropertyChanged. GetPageSettings and SetPageSettings convert to and from
 * C1PageSettings, while the static PropsTable, the legacy Import, AssignFrom and Reset move the
 * same fields in bulk without raising notifications.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using InteropSize = C1.Win.Interop.Size;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Page layout settings of a report.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DefaultProperty("Width")]
    public class Layout : IC1Serializable
    {
        /// <summary>
        /// Defaults are in twips, at 1440 per inch. The margin default is one inch on each side,
        /// and the width default of 9360 is 6.5 inches, so one column plus the left and right
        /// margins totals 12240 twips, or 8.5 inches.
        /// </summary>
        private const double c_DefMargin = 1440d;
        private const double c_DefWidth = 9360d;
        private const double c_TwipsPerInch = 1440d;
        private const int c_DefColumns = 1;
        private const ColumnLayoutEnum c_DefColumnLayout = ColumnLayoutEnum.Down;
        private const OrientationEnum c_DefOrientation = OrientationEnum.Auto;
        private const PaperKind c_DefPaperSize = PaperKind.Custom;
        private const HdrFtrEnum c_DefPageHeader = HdrFtrEnum.AllPages;
        private const HdrFtrEnum c_DefPageFooter = HdrFtrEnum.AllPages;
        private const PictureShowEnum c_DefPictureShow = PictureShowEnum.AllPages;
        private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.CenterMiddle;
        private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
        /// <summary>
        /// A zero custom width or height means no custom size; ResolvePageSize uses the custom size
        /// only when both values are above zero.
        /// </summary>
        private const double c_DefCustomPageWidth = 0d;
        private const double c_DefCustomPageHeight = 0d;
        private const double c_DefLabelSpacingX = 0d;
        private const double c_DefLabelSpacingY = 0d;
        private const bool c_DefUseDefaultPrinterPaperSize = false;

        // Win32 locale info types.
        private const uint LOCALE_IPAPERSIZE = 0x100A;
        /// <summary>
        /// The paper size code is requested first, and the abbreviated country name is only the
        /// fallback whose text is matched in GetCurrentLocaleDefaultPaperSize.
        /// </summary>
        private const uint LOCALE_SABBREVCTRYNAME = 0x7;

        /// <summary>
        /// The owning report supplies the culture and behavior options read by ResolvePageSize,
        /// receives change notifications, and holds the watermark that Import fills in.
        /// </summary>
        private C1FlexReport _owner;
        private OrientationEnum _orientation;
        private ColumnLayoutEnum _columnLayout;
        private PaperKind _paperSize;
        private HdrFtrEnum _pageHeader;
        private HdrFtrEnum _pageFooter;
        private double _customPageWidth;
        private double _customPageHeight;
        private double _labelSpacingX;
        private double _labelSpacingY;
        /// <summary>
        /// Cached result of ResolvePageSize, exposed by PageSize; null means the value is stale and
        /// is rebuilt on the next read.
        /// </summary>
        private InteropSize? _pageSize;
        /// <summary>
        /// Fields without an initializer start at the zero value of their type rather than at their
        /// c_Def constant.
        /// </summary>
        private double _width = c_DefWidth;
        private double _marginLeft = c_DefMargin;
        private double _marginTop = c_DefMargin;
        private double _marginRight = c_DefMargin;
        private double _marginBottom = c_DefMargin;
        private int _columns = c_DefColumns;

        /// <summary>
        /// Only records the owner; no page size is computed until PageSize is first read.
        /// </summary>
        internal Layout(C1FlexReport owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Returns true when any of the fifteen persisted settings differs from its default
        /// constant, so a caller can tell whether the layout holds anything but defaults; the
        /// cached page size takes no part in the comparison.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return _width != c_DefWidth
                || _marginLeft != c_DefMargin
                || _marginTop != c_DefMargin
                || _marginRight != c_DefMargin
                || _marginBottom != c_DefMargin
                || _orientation != c_DefOrientation
                || _columns != c_DefColumns
                || _columnLayout != c_DefColumnLayout
                || _paperSize != c_DefPaperSize
                || _pageHeader != c_DefPageHeader
                || _pageFooter != c_DefPageFooter
                || _customPageWidth != c_DefCustomPageWidth
                || _customPageHeight != c_DefCustomPageHeight
                || _labelSpacingX != c_DefLabelSpacingX
                || _labelSpacingY != c_DefLabelSpacingY;
        }

        /// <summary>
        /// Produces the fallback paper size for the owner's culture, in twips. A result of zero or
        /// less from the first Windows locale query triggers the second query. If that also fails,
        /// the code is empty. The same 500-character buffer is reused by both calls.
        /// </summary>
        private void GetCurrentLocaleDefaultPaperSize(out double width, out double height)
        {
            StringBuilder buffer = new StringBuilder(500);
            string paperCode;
            if (C1.Util.Win.Win32.GetLocaleInfoEx(_owner.ActualCulture.Name, LOCALE_IPAPERSIZE, buffer, 500) <= 0)
            {
                if (C1.Util.Win.Win32.GetLocaleInfoEx(_owner.ActualCulture.Name, LOCALE_SABBREVCTRYNAME, buffer, 500) <= 0)
                    paperCode = string.Empty;
                else
                    paperCode = buffer.ToString();
            }
            else
            {
                paperCode = buffer.ToString();
            }

            // Codes "1" and "5" and the listed country names give 8.5 x 11 inches (12240 x 15840
            // twips), "8" gives 297 x 420 mm and "9" gives 210 x 297 mm (about 11906 x 16838
            // twips). Any other text falls to the 8.5 x 11 inch branch.
            switch (paperCode)
            {
                case "1":
                case "USA":
                case "US":
                case "CAN":
                case "CA":
                    width = Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
                    height = Unit.Convert(11d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
                    return;
                case "5":
                    width = Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
                    height = Unit.Convert(11d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
                    return;
                case "8":
                    width = Unit.Convert(297d, UnitTypeEnum.Mm, UnitTypeEnum.Twip);
                    height = Unit.Convert(420d, UnitTypeEnum.Mm, UnitTypeEnum.Twip);
                    return;
                case "9":
                    width = Unit.Convert(210d, UnitTypeEnum.Mm, UnitTypeEnum.Twip);
                    height = Unit.Convert(297d, UnitTypeEnum.Mm, UnitTypeEnum.Twip);
                    return;
                default:
                    width = Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
                    height = Unit.Convert(11d, UnitTypeEnum.Inch, UnitTypeEnum.Twip);
                    return;
            }
        }

        /// <summary>
        /// Formats a twip length for display, using the process's current region rather than the
        /// owner's culture. A metric region gets whole millimetres and any other region gets inches
        /// with two decimals, so 9360 twips becomes "165mm" or "6.50in".
        /// </summary>
        private static string ToStr(double valueTw)
        {
            if (RegionInfo.CurrentRegion.IsMetric)
                return string.Format("{0:0}mm", Unit.Convert(valueTw, UnitTypeEnum.Twip, UnitTypeEnum.Mm));
            return string.Format("{0:0.00}in", Unit.Convert(valueTw, UnitTypeEnum.Twip, UnitTypeEnum.Inch));
        }

        /// <summary>
        /// Each public setter ends here after storing its new value, so the owning report learns
        /// that its definition changed.
        /// </summary>
        private void OnPropertyChanged()
        {
            _owner.OnReportDefinitionChanged();
        }

        /// <summary>
        /// Computes the page size in twips, already rotated, plus the paper kind and landscape flag
        /// returned by GetPageSettings. The locale default is fetched first, so each later branch
        /// only overwrites it when it finds a better size.
        /// </summary>
        private void ResolvePageSize(out double actualWidth, out double actualHeight, out PaperKind paperSize, out bool landscape)
        {
            GetCurrentLocaleDefaultPaperSize(out actualWidth, out actualHeight);

            if (_paperSize != PaperKind.Custom)
            {
                // A named paper kind is looked up in the converter's table. A kind the table lacks
                // keeps the locale size and is reported as Custom, and so is a found paper that
                // cannot be mapped back to a PaperKind.
                C1PaperSizeConverter.Paper paper = C1PaperSizeConverter.PaperByPaperSize(_paperSize);
                if ((object)paper != null)
                {
                    actualWidth = paper.Width.Convert(UnitTypeEnum.Twip);
                    actualHeight = paper.Height.Convert(UnitTypeEnum.Twip);
                    if (!C1PaperSizeConverter.TryFromC1PaperSize(paper.Size, out paperSize))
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
                // For Custom, an explicit size wins only when both custom dimensions are positive.
                // Otherwise the default printer's paper is tried if the owner's behavior options
                // ask for it, and failing that the locale size stays.
                if (_customPageWidth > 0d && _customPageHeight > 0d)
                {
                    actualWidth = _customPageWidth;
                    actualHeight = _customPageHeight;
                }
                else if (_owner.BehaviorOptions.UseDefaultPrinterPaperSize)
                {
                    // Any exception while reading printer settings is swallowed, leaving the
                    // locale size in place.
                    try
                    {
                        PrinterSettings printerSettings = new PrinterSettings();
                        PageSettings pageSettings = printerSettings.DefaultPageSettings;
                        PaperSize printerPaper = pageSettings.PaperSize;
                        // PaperSize reports hundredths of an inch, so 850 x 1100 becomes 850 / 100
                        // * 1440 = 12240 by 15840 twips. Sizes of zero or less are ignored, and a
                        // landscape default page has its two values swapped before use.
                        double printerWidth = printerPaper.Width / 100d * c_TwipsPerInch;
                        double printerHeight = printerPaper.Height / 100d * c_TwipsPerInch;
                        if (printerWidth > 0d && printerHeight > 0d)
                        {
                            if (pageSettings.Landscape)
                                C1Document.Utils.Swap<double>(ref printerWidth, ref printerHeight);
                            actualWidth = printerWidth;
                            actualHeight = printerHeight;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // The flag means the width and height found so far are swapped at the end. An explicit
            // Portrait or Landscape orientation decides it directly, and only Auto runs the
            // content test.
            landscape = false;
            OrientationEnum orientation = _orientation;
            if (orientation != OrientationEnum.Auto)
            {
                if (orientation == OrientationEnum.Landscape)
                    landscape = true;
            }
            else
            {
                // Auto compares the content width (detail width times columns, plus left and right
                // margins) with the page, allowing 700 twips of slack. On 12240 x 15840 paper, one
                // 9360 column gives 12240, which is not above 12940, so the page stays upright.
                // Two columns give 21600, which on a taller-than-wide page turns it to 15840 x
                // 12240.
                double contentWidth = _width * _columns + (_marginLeft + _marginRight);
                if (contentWidth > actualWidth + 700d && actualHeight > actualWidth)
                    landscape = true;
                // On a page already wider than tall, content narrower than the page height plus
                // 700 also sets the flag, and the swap then makes the page taller than wide. For
                // example, a custom page of 15840 x 12240 with 12240 of content gives 12240 <
                // 12940, so the result is 12240 x 15840.
                if (contentWidth < actualHeight + 700d && actualHeight < actualWidth)
                    landscape = true;
            }

            if (landscape)
                C1Document.Utils.Swap<double>(ref actualWidth, ref actualHeight);
        }

        /// <summary>
        /// Fills the PageSize cache. Only the size is kept; the paper kind and landscape flag are
        /// discarded.
        /// </summary>
        private void UpdatePageSize()
        {
            double width, height;
            PaperKind paperSize;
            bool landscape;
            ResolvePageSize(out width, out height, out paperSize, out landscape);
            _pageSize = new InteropSize(width, height);
        }

        /// <summary>
        /// Clearing the cache is enough, because the next PageSize read recomputes it. Setters call
        /// this before OnPropertyChanged, so a listener that reads PageSize during the notification
        /// sees the new size.
        /// </summary>
        internal void OnPageLayoutChanged()
        {
            _pageSize = null;
        }

        /// <summary>
        /// Recomputes instead of reading the cache, so the returned settings reflect the current
        /// printer and locale as well as the layout. Margins are passed through in twips.
        /// </summary>
        internal C1PageSettings GetPageSettings()
        {
            double width, height;
            PaperKind paperSize;
            bool landscape;
            ResolvePageSize(out width, out height, out paperSize, out landscape);
            return new C1PageSettings(new Unit(width, UnitTypeEnum.Twip), new Unit(height, UnitTypeEnum.Twip), paperSize, landscape)
            {
                LeftMargin = new Unit(_marginLeft, UnitTypeEnum.Twip),
                TopMargin = new Unit(_marginTop, UnitTypeEnum.Twip),
                RightMargin = new Unit(_marginRight, UnitTypeEnum.Twip),
                BottomMargin = new Unit(_marginBottom, UnitTypeEnum.Twip)
            };
        }

        /// <summary>
        /// Takes margins, paper kind and orientation from the given settings. For Custom paper, a
        /// landscape size is swapped back before storing, and ResolvePageSize rotates it again
        /// because Orientation becomes Landscape. For named paper the custom size is zeroed. Auto
        /// is replaced by an explicit Portrait or Landscape. Width and Columns are untouched, and
        /// only the cache is cleared, with no change notification.
        /// </summary>
        internal void SetPageSettings(C1PageSettings value)
        {
            _marginLeft = value.LeftMargin.Convert(UnitTypeEnum.Twip);
            _marginTop = value.TopMargin.Convert(UnitTypeEnum.Twip);
            _marginRight = value.RightMargin.Convert(UnitTypeEnum.Twip);
            _marginBottom = value.BottomMargin.Convert(UnitTypeEnum.Twip);
            _paperSize = value.PaperSize;
            if (_paperSize == PaperKind.Custom)
            {
                _customPageWidth = value.Width.Convert(UnitTypeEnum.Twip);
                _customPageHeight = value.Height.Convert(UnitTypeEnum.Twip);
                if (value.Landscape)
                    C1Document.Utils.Swap<double>(ref _customPageWidth, ref _customPageHeight);
            }
            else
            {
                _customPageWidth = 0d;
                _customPageHeight = 0d;
            }
            _orientation = value.Landscape ? OrientationEnum.Landscape : OrientationEnum.Portrait;
            _pageSize = null;
        }

        /// <summary>
        /// Lazily computed page size in twips, with orientation applied. It stays cached until a
        /// layout setter, SetPageSettings, Reset or OnPageLayoutChanged clears it, or AssignFrom
        /// replaces it, so printer or locale changes are not picked up before that.
        /// </summary>
        [Browsable(false)]
        public InteropSize PageSize
        {
            get
            {
                if (!_pageSize.HasValue)
                    UpdatePageSize();
                return _pageSize.Value;
            }
        }

        [DefaultValue(c_DefWidth)]
        [C1Description("Layout.Width", "The width of the Detail section, in twips. (In multi-column reports, header and footer sections span all columns, so their width is this value times columns.)")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double Width
        {
            get { return _width; }
            set
            {
                // Negative widths are clamped to zero instead of throwing as the margins do. An
                // unchanged value returns early, so no notification is raised.
                if (value < 0d)
                    value = 0d;
                if (_width == value)
                    return;
                _width = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefMargin)]
        [C1Description("Layout.MarginLeft", "The left page margin, in twips.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double MarginLeft
        {
            get { return _marginLeft; }
            set
            {
                // A negative margin throws ArgumentException and leaves the field unchanged, while
                // zero is accepted. The other three margin setters follow the same rule.
                if (value < 0d)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginLeft == value)
                    return;
                _marginLeft = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefMargin)]
        [C1Description("Layout.MarginRight", "The right page margin, in twips.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double MarginRight
        {
            get { return _marginRight; }
            set
            {
                if (value < 0d)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginRight == value)
                    return;
                _marginRight = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefMargin)]
        [C1Description("Layout.MarginTop", "The top page margin, in twips.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double MarginTop
        {
            get { return _marginTop; }
            set
            {
                // Top and bottom margins do not enter the Auto orientation test, yet changing them
                // still clears the cached page size.
                if (value < 0d)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginTop == value)
                    return;
                _marginTop = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefMargin)]
        [C1Description("Layout.MarginBottom", "The bottom page margin, in twips.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double MarginBottom
        {
            get { return _marginBottom; }
            set
            {
                if (value < 0d)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginBottom == value)
                    return;
                _marginBottom = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefColumns)]
        [C1Description("Layout.Columns", "The number of detail columns.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Columns
        {
            get { return _columns; }
            set
            {
                // Zero or negative counts throw because ResolvePageSize multiplies the detail
                // width by this count.
                if (value <= 0)
                    throw new ArgumentException(Strings.InvalidColumnCount);
                if (_columns == value)
                    return;
                // Changing Columns clears the cached page size, because Auto orientation depends
                // on the column count.
                _columns = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefColumnLayout)]
        [C1Description("Layout.ColumnLayout", "The layout for the columns (down or across).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ColumnLayoutEnum ColumnLayout
        {
            get { return _columnLayout; }
            set
            {
                // Column layout does not feed into ResolvePageSize, so unlike the size-related
                // setters it leaves the cached page size in place.
                if (_columnLayout == value)
                    return;
                _columnLayout = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefPaperSize)]
        [C1Description("Layout.PaperSize", "The paper size. If Custom, use CustomWidth/CustomHeight to specify the size.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public PaperKind PaperSize
        {
            get { return _paperSize; }
            set
            {
                // Changing the paper kind keeps any custom width and height. ResolvePageSize
                // ignores them while the kind is not Custom and uses them again once it returns to
                // Custom.
                if (_paperSize == value)
                    return;
                _paperSize = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefCustomPageWidth)]
        [C1Description("Layout.CustomWidth", "The custom paper width, in twips. Used if PaperSize is Custom. Set to 0 to use the default paper size.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double CustomWidth
        {
            get { return _customPageWidth; }
            set
            {
                // No range check is made. Zero or negative values are stored as given, and while
                // either custom dimension is not positive ResolvePageSize falls back to the
                // printer or locale size.
                if (_customPageWidth == value)
                    return;
                _customPageWidth = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefCustomPageHeight)]
        [C1Description("Layout.CustomHeight", "The custom paper height, in twips. Used if PaperSize is Custom. Set to 0 to use the default paper size.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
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

        [DefaultValue(c_DefOrientation)]
        [C1Description("Layout.Orientation", "The page orientation.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public OrientationEnum Orientation
        {
            get { return _orientation; }
            set
            {
                // Switching to or from Auto changes whether the content test runs at all, so the
                // cache is cleared along with the notification.
                if (_orientation == value)
                    return;
                _orientation = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefPageHeader)]
        [C1Description("Layout.PageHeader", "Determines on which pages the page header section should be displayed.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public HdrFtrEnum PageHeader
        {
            get { return _pageHeader; }
            set
            {
                // Header and footer placement do not affect the page size, so only the owner is
                // notified and the cache is kept.
                if (_pageHeader == value)
                    return;
                _pageHeader = value;
                OnPropertyChanged();
            }
        }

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

        [DefaultValue(c_DefLabelSpacingX)]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double LabelSpacingX
        {
            get { return _labelSpacingX; }
            set
            {
                // Label spacing is stored and serialized but not read by ResolvePageSize, so the
                // cache is kept. Like CustomWidth, it accepts any value, including negatives.
                if (_labelSpacingX == value)
                    return;
                _labelSpacingX = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefLabelSpacingY)]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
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
        /// Builds a one-line summary for display, such as "Width: 6.50in; PaperSize: Letter, Auto"
        /// in a non-metric region, using ToStr for every length.
        /// </summary>
        public override string ToString()
        {
            string paper;
            if (PaperSize == PaperKind.Custom)
            {
                // Custom paper with either dimension zero or negative is shown as "Printer
                // Default"; otherwise both custom dimensions are formatted.
                if (_customPageHeight <= 0d || _customPageWidth <= 0d)
                    paper = "Printer Default";
                else
                    paper = string.Format("{0} x {1}", ToStr(_customPageWidth), ToStr(_customPageHeight));
            }
            else
            {
                paper = PaperSize.ToString();
            }
            return string.Format("Width: {0}; PaperSize: {1}, {2}", ToStr(_width), paper, _orientation);
        }

        /// <summary>
        /// Copies every setting field and the cached page size from source, so the copy can reuse
        /// that size without recomputing. The owner reference is not copied, no notification is
        /// raised, and source must not be null.
        /// </summary>
        public void AssignFrom(Layout source)
        {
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
        /// Restores every setting to its default constant and clears the cache. Unlike the setters,
        /// it raises no change notification.
        /// </summary>
        public void Reset()
        {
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

        /// <summary>
        /// Both directions go through the single static PropsTable, whose delegates read and write
        /// this instance's fields directly, bypassing the setters with their validation and
        /// notifications.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        /// <summary>
        /// Reads a legacy XML layout node, with each attribute taking its default constant when
        /// absent. It also fills the owner's watermark picture, alignment, scale and visibility,
        /// which live on the watermark rather than on this class. The cached page size is not
        /// cleared here.
        /// </summary>
        internal void Import(XmlNodeWrapperBase node)
        {
            _width = Legacy.Utils.ReadDouble(node, "Width", c_DefWidth);
            _marginLeft = Legacy.Utils.ReadDouble(node, "MarginLeft", c_DefMargin);
            _marginTop = Legacy.Utils.ReadDouble(node, "MarginTop", c_DefMargin);
            _marginRight = Legacy.Utils.ReadDouble(node, "MarginRight", c_DefMargin);
            _marginBottom = Legacy.Utils.ReadDouble(node, "MarginBottom", c_DefMargin);
            _orientation = Legacy.Utils.ReadEnum<OrientationEnum>(node, "Orientation", c_DefOrientation);
            _columns = Legacy.Utils.ReadInt(node, "Columns", c_DefColumns);
            _columnLayout = Legacy.Utils.ReadEnum<ColumnLayoutEnum>(node, "ColumnLayout", c_DefColumnLayout);
            _paperSize = Legacy.Utils.ReadEnum<PaperKind>(node, "PaperSize", c_DefPaperSize);
            _customPageWidth = Legacy.Utils.ReadDouble(node, "CustomWidth", c_DefCustomPageWidth);
            _customPageHeight = Legacy.Utils.ReadDouble(node, "CustomHeight", c_DefCustomPageHeight);
            _pageHeader = Legacy.Utils.ReadEnum<HdrFtrEnum>(node, "PageHeader", c_DefPageHeader);
            _pageFooter = Legacy.Utils.ReadEnum<HdrFtrEnum>(node, "PageFooter", c_DefPageFooter);
            _labelSpacingX = Legacy.Utils.ReadDouble(node, "LabelSpacingX", c_DefLabelSpacingX);
            _labelSpacingY = Legacy.Utils.ReadDouble(node, "LabelSpacingY", c_DefLabelSpacingY);
            _owner.Watermark._picture = Legacy.Utils.ReadPictureHolder(node, "Picture", _owner, null);
            _owner.Watermark._pictureAlign = Legacy.Utils.ReadEnum<PictureAlignEnum>(node, "PictureAlign", c_DefPictureAlign);
            _owner.Watermark._pictureScale = Legacy.Utils.ReadEnum<PictureScaleEnum>(node, "PictureScale", c_DefPictureScale);
            // Legacy picture visibility maps onto watermark visibility; AllPages and any value not
            // listed become AllPages.
            switch (Legacy.Utils.ReadEnum<PictureShowEnum>(node, "PictureShow", c_DefPictureShow))
            {
                case PictureShowEnum.NoPages:
                    _owner.Watermark._visibility = WatermarkVisibility.Hidden;
                    return;
                case PictureShowEnum.FirstPage:
                    _owner.Watermark._visibility = WatermarkVisibility.FirstPage;
                    return;
                case PictureShowEnum.AllButFirstPage:
                    _owner.Watermark._visibility = WatermarkVisibility.AllButFirstPage;
                    return;
                default:
                    _owner.Watermark._visibility = WatermarkVisibility.AllPages;
                    return;
            }
        }

        /// <summary>
        /// One table is shared by all instances and is created once, when the class is first used.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Registers each persisted setting under a name, paired with a write delegate and a read
        /// delegate. Every writer except PaperSize passes the default constant along with the
        /// value.
        /// </summary>
        private class PropsTable : C1PropsTable<Layout>
        {
            private const string c_Width = "Width";
            /// <summary>
            /// The left margin is stored under the name "Margin", not "MarginLeft", so anything
            /// written or read through this table must keep that key.
            /// </summary>
            private const string c_MarginLeft = "Margin";
            private const string c_MarginTop = "MarginTop";
            private const string c_MarginRight = "MarginRight";
            private const string c_MarginBottom = "MarginBottom";
            private const string c_Orientation = "Orientation";
            private const string c_Columns = "Columns";
            private const string c_ColumnLayout = "ColumnLayout";
            private const string c_PaperSize = "PaperSize";
            private const string c_PageHeader = "PageHeader";
            private const string c_PageFooter = "PageFooter";
            private const string c_CustomPageWidth = "CustomPageWidth";
            private const string c_CustomPageHeight = "CustomPageHeight";
            private const string c_LabelSpacingX = "LabelSpacingX";
            private const string c_LabelSpacingY = "LabelSpacingY";

            public PropsTable()
            {
                RegisterProp(c_Width,
                    new WriteDelegate((w, o) => w.WriteDouble(c_Width, o._width, c_DefWidth)),
                    new ReadDelegate((r, o) => o._width = r.ReadDouble()));
                RegisterProp(c_MarginLeft,
                    new WriteDelegate((w, o) => w.WriteDouble(c_MarginLeft, o._marginLeft, c_DefMargin)),
                    new ReadDelegate((r, o) => o._marginLeft = r.ReadDouble()));
                RegisterProp(c_MarginTop,
                    new WriteDelegate((w, o) => w.WriteDouble(c_MarginTop, o._marginTop, c_DefMargin)),
                    new ReadDelegate((r, o) => o._marginTop = r.ReadDouble()));
                RegisterProp(c_MarginRight,
                    new WriteDelegate((w, o) => w.WriteDouble(c_MarginRight, o._marginRight, c_DefMargin)),
                    new ReadDelegate((r, o) => o._marginRight = r.ReadDouble()));
                RegisterProp(c_MarginBottom,
                    new WriteDelegate((w, o) => w.WriteDouble(c_MarginBottom, o._marginBottom, c_DefMargin)),
                    new ReadDelegate((r, o) => o._marginBottom = r.ReadDouble()));
                RegisterProp(c_Orientation,
                    new WriteDelegate((w, o) => w.WriteEnum<OrientationEnum>(c_Orientation, o._orientation, c_DefOrientation)),
                    new ReadDelegate((r, o) => o._orientation = r.ReadEnum<OrientationEnum>()));
                RegisterProp(c_Columns,
                    new WriteDelegate((w, o) => w.WriteInt(c_Columns, o._columns, c_DefColumns)),
                    new ReadDelegate((r, o) => o._columns = r.ReadInt()));
                RegisterProp(c_ColumnLayout,
                    new WriteDelegate((w, o) => w.WriteEnum<ColumnLayoutEnum>(c_ColumnLayout, o._columnLayout, c_DefColumnLayout)),
                    new ReadDelegate((r, o) => o._columnLayout = r.ReadEnum<ColumnLayoutEnum>()));
                RegisterProp(c_PaperSize,
                    new WriteDelegate((w, o) =>
                    {
                        C1PaperSize paperSize;
                        if (o._paperSize != PaperKind.Custom && C1PaperSizeConverter.TryToC1PaperSize(o._paperSize, out paperSize))
                            w.WriteEnum<C1PaperSize>(c_PaperSize, paperSize);
                    }),
                    new ReadDelegate((r, o) =>
                    {
                        // A stored paper size with no PaperKind equivalent becomes Custom. Its
                        // custom width and height are taken from the converter's paper table when
                        // the table has an entry, and otherwise the custom size is left as it was.
                        C1PaperSize paperSize = r.ReadEnum<C1PaperSize>();
                        if (!C1PaperSizeConverter.TryFromC1PaperSize(paperSize, out o._paperSize))
                        {
                            o._paperSize = PaperKind.Custom;
                            C1PaperSizeConverter.Paper paper = C1PaperSizeConverter.PaperByPaperSize(paperSize);
                            if ((object)paper != null)
                            {
                                o._customPageWidth = paper.Width.Convert(UnitTypeEnum.Twip);
                                o._customPageHeight = paper.Height.Convert(UnitTypeEnum.Twip);
                            }
                        }
                    }));
                RegisterProp(c_PageHeader,
                    new WriteDelegate((w, o) => w.WriteEnum<HdrFtrEnum>(c_PageHeader, o._pageHeader, c_DefPageHeader)),
                    new ReadDelegate((r, o) => o._pageHeader = r.ReadEnum<HdrFtrEnum>()));
                RegisterProp(c_PageFooter,
                    new WriteDelegate((w, o) => w.WriteEnum<HdrFtrEnum>(c_PageFooter, o._pageFooter, c_DefPageFooter)),
                    new ReadDelegate((r, o) => o._pageFooter = r.ReadEnum<HdrFtrEnum>()));
                RegisterProp(c_CustomPageWidth,
                    new WriteDelegate((w, o) => w.WriteDouble(c_CustomPageWidth, o._customPageWidth, c_DefCustomPageWidth)),
                    new ReadDelegate((r, o) => o._customPageWidth = r.ReadDouble()));
                RegisterProp(c_CustomPageHeight,
                    new WriteDelegate((w, o) => w.WriteDouble(c_CustomPageHeight, o._customPageHeight, c_DefCustomPageHeight)),
                    new ReadDelegate((r, o) => o._customPageHeight = r.ReadDouble()));
                RegisterProp(c_LabelSpacingX,
                    new WriteDelegate((w, o) => w.WriteDouble(c_LabelSpacingX, o._labelSpacingX, c_DefLabelSpacingX)),
                    new ReadDelegate((r, o) => o._labelSpacingX = r.ReadDouble()));
                RegisterProp(c_LabelSpacingY,
                    new WriteDelegate((w, o) => w.WriteDouble(c_LabelSpacingY, o._labelSpacingY, c_DefLabelSpacingY)),
                    new ReadDelegate((r, o) => o._labelSpacingY = r.ReadDouble()));
            }
        }
    }
}
