/*
 * Holds the page settings of a report: column width and margins in twips, column count and order,
 * paper or custom size, orientation, header and footer rules, and label spacing. Every setter
 * returns early on an unchanged value and otherwise notifies the owner. Setters whose value
 * affects the page size also clear a cached size. The effective page is resolved on demand. It
 * starts from the culture's locale paper, is overridden by PaperSize, a custom size or the default
 * printer, and is then rotated for orientation. A static property table persists the fields, and
 * Import reads a legacy XML node into both this layout and the owner's watermark.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Describes report pages layout.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DefaultProperty(nameof(Width))]
    public class Layout : IC1Serializable
    {
        #region ** constants

        /// <summary>
        /// Lengths are in twips, 1440 to the inch. The default margin is one inch on each side and
        /// the default width 6.5 inches (9360 twips). ShouldSerialize, Reset, the property table
        /// and Import all compare against or fall back to these constants.
        /// </summary>
        internal const double c_DefMargin = 1440.0;
        internal const double c_DefWidth = 1440.0 * 6.5;
        internal const int c_DefColumns = 1;
        internal const ColumnLayoutEnum c_DefColumnLayout = ColumnLayoutEnum.Down;
        internal const OrientationEnum c_DefOrientation = OrientationEnum.Auto;
        internal const PageMediaSizeName c_DefPaperSize = PageMediaSizeName.Unknown;
        internal const HdrFtrEnum c_DefPageHeader = HdrFtrEnum.AllPages;
        internal const HdrFtrEnum c_DefPageFooter = HdrFtrEnum.AllPages;
        /// <summary>
        /// No Layout property uses the picture constants. Import uses them as fallbacks when it
        /// fills the owner's watermark from a legacy node.
        /// </summary>
        internal const PictureShowEnum c_DefPictureShow = PictureShowEnum.AllPages;
        internal const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.CenterMiddle;
        internal const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
        internal const double c_DefCustomPageWidth = 0.0;
        internal const double c_DefCustomPageHeight = 0.0;
        internal const double c_DefLabelSpacingX = 0.0;
        internal const double c_DefLabelSpacingY = 0.0;
        internal const bool c_DefUseDefaultPrinterPaperSize = false;

        #endregion

        #region ** fields

        /// <summary>
        /// The owning report supplies the culture and the printer-size option used to resolve the
        /// page. It receives every change notification, and Import writes into its watermark.
        /// </summary>
        private FlexReport _owner;
        private double _width = c_DefWidth;
        private double _marginLeft = c_DefMargin;
        private double _marginTop = c_DefMargin;
        private double _marginRight = c_DefMargin;
        private double _marginBottom = c_DefMargin;
        private OrientationEnum _orientation;
        private int _columns = c_DefColumns;
        private ColumnLayoutEnum _columnLayout;
        private PageMediaSizeName _paperSize;
        private HdrFtrEnum _pageHeader;
        private HdrFtrEnum _pageFooter;
        private double _customPageWidth;
        private double _customPageHeight;
        private double _labelSpacingX;
        private double _labelSpacingY;

        /// <summary>
        /// Effective page size in twips, already rotated for orientation. Null means stale, and the
        /// next PageSize read recomputes it.
        /// </summary>
        private Size? _pageSize;

        #endregion

        #region ** ctor

        /// <summary>
        /// The owner must be set: OnPropertyChanged, page resolution and Import all dereference it.
        /// </summary>
        internal Layout(FlexReport owner)
        {
            _owner = owner;
        }

        #endregion

        #region ** from ._Design.cs

        /// <summary>
        /// Returns true when any of the fifteen persisted values differs from its default constant.
        /// The owner and the cached page size take no part in the comparison.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return  _width != c_DefWidth || _marginLeft != c_DefMargin || _marginTop != c_DefMargin
                || _marginRight != c_DefMargin || _marginBottom != c_DefMargin || _orientation != c_DefOrientation
                || _columns != c_DefColumns || _columnLayout != c_DefColumnLayout || _paperSize != c_DefPaperSize
                || _pageHeader != c_DefPageHeader || _pageFooter != c_DefPageFooter
                || _customPageWidth != c_DefCustomPageWidth || _customPageHeight != c_DefCustomPageHeight
                || _labelSpacingX != c_DefLabelSpacingX || _labelSpacingY != c_DefLabelSpacingY;                
        }

        /// <summary>
        /// Picks a default page size in twips from the owner's culture. It first asks the locale
        /// for its paper-size code and, only if that fails, for the abbreviated country name. The
        /// switch then maps the text: "1", "5" and the US or Canada names give 8.5 x 11 inches
        /// (12240 x 15840 twips), "8" gives 297 x 420 mm, and "9" gives 210 x 297 mm. Any other
        /// result, including both lookups failing, also gives 8.5 x 11 inches.
        /// </summary>
        private void GetCurrentLocaleDefaultPaperSize(out double width, out double height)
        {
            const int c_BufferLength = 500;
            const UInt32 LOCALE_IPAPERSIZE = 0x100Au;
            const UInt32 LOCALE_SABBREVCTRYNAME = 7u;
            StringBuilder sb = new StringBuilder(c_BufferLength);
            string region;

            // GetLocaleInfoEx returns the count of characters written and zero on failure. A
            // non-positive result therefore sends control to the next lookup.
            if (Document.Util.Win.Win32.GetLocaleInfoEx(_owner.ActualCulture.Name, LOCALE_IPAPERSIZE, sb, c_BufferLength) <= 0)
            {
                if (Document.Util.Win.Win32.GetLocaleInfoEx(_owner.ActualCulture.Name, LOCALE_SABBREVCTRYNAME, sb, c_BufferLength) <= 0)
                {
                    region = string.Empty;
                }
                else
                {
                    region = sb.ToString();
                }                
            }
            else
            {
                region = sb.ToString();                
            }
           
            switch (region)
            {
                case "1":
                case "USA":
                case "US":
                case "CAN":
                case "CA":
                    width = Document.Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.TWip);
                    height = Document.Unit.Convert(11, UnitTypeEnum.Inch, UnitTypeEnum.TWip);
                    break;
                case "5":
                    width = Document.Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.TWip);
                    height = Document.Unit.Convert(11, UnitTypeEnum.Inch, UnitTypeEnum.TWip);
                    break;
                case "8":
                    width = Document.Unit.Convert(297, UnitTypeEnum.Millimeter, UnitTypeEnum.TWip);
                    height = Document.Unit.Convert(420, UnitTypeEnum.Millimeter, UnitTypeEnum.TWip);
                    break;
                case "9":
                    width = Document.Unit.Convert(210, UnitTypeEnum.Millimeter, UnitTypeEnum.TWip);
                    height = Document.Unit.Convert(297, UnitTypeEnum.Millimeter, UnitTypeEnum.TWip);
                    break;
                default:
                    width = Document.Unit.Convert(8.5, UnitTypeEnum.Inch, UnitTypeEnum.TWip);
                    height = Document.Unit.Convert(11, UnitTypeEnum.Inch, UnitTypeEnum.TWip);
                    break;
            }
        }
        
        /// <summary>
        /// Formats a twip length for display in the current system region's units, not the report
        /// culture. For example, 9360 twips gives "165mm" in a metric region and "6.50in"
        /// otherwise.
        /// </summary>
        private static string ToStr(double valueTw)
        {
            if (System.Globalization.RegionInfo.CurrentRegion.IsMetric)
            {
                return string.Format("{0}mm", Document.Unit.Convert(valueTw, UnitTypeEnum.TWip, UnitTypeEnum.Millimeter).ToString("0"));                
            }
            return string.Format("{0}in", Document.Unit.Convert(valueTw, UnitTypeEnum.TWip, UnitTypeEnum.Inch).ToString("0.00"));
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Returns the cached size, resolving it on the first read and after any change that clears
        /// the cache. The result is in twips and already swapped when landscape applies. Values
        /// read from the owner, such as its culture or printer option, are picked up only after
        /// OnPageLayoutChanged or one of this class's resets clears the cache.
        /// </summary>
        [Browsable(false)]
        public Size PageSize
        {
            get
            {
                if (!_pageSize.HasValue)
                {
                    UpdatePageSize();
                }
                return _pageSize.Value;
            }
        }

        /// <summary>
        /// Determines the report's page width.
        /// </summary>
        [DefaultValue(c_DefWidth)]
        public double Width
        {
            get { return _width; }
            // Negative widths are clamped to zero rather than rejected, unlike the margin setters,
            // which throw. Width is one column's width: ResolvePageSize multiplies it by Columns
            // in the Auto orientation test.
            set
            {
                if (value < 0.0)
                {
                    value = 0.0;
                }
                if (_width == value)
                {
                    return;
                }
                _width = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Left report's page margin.
        /// </summary>
        [DefaultValue(c_DefMargin)]
        public double MarginLeft
        {
            get { return _marginLeft; }
            set
            {
                // A negative margin throws before any state changes. An equal value returns early,
                // so a no-op assignment neither clears the cache nor notifies the owner.
                if (value < 0.0)
                {
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                }
                if (_marginLeft == value)
                {
                    return;
                }
                _marginLeft = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Right report's page margin.
        /// </summary>
        [DefaultValue(c_DefMargin)]
        public double MarginRight
        {
            get { return _marginRight; }
            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                }
                if (_marginRight == value)
                {
                    return;
                }
                // The left and right margins add to the content width in the Auto orientation
                // test. Changing either can therefore flip the resolved page between portrait and
                // landscape.
                _marginRight = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Top report's page margin.
        /// </summary>
        [DefaultValue(c_DefMargin)]
        public double MarginTop
        {
            get { return _marginTop; }
            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                }
                if (_marginTop == value)
                {
                    return;
                }
                // The top and bottom margins do not enter page-size resolution, but the cache is
                // cleared here just the same. GetPageSettings reads them directly.
                _marginTop = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Bottom report's page margin.
        /// </summary>
        [DefaultValue(c_DefMargin)]
        public double MarginBottom
        {
            get { return _marginBottom; }
            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                }
                if (_marginBottom == value)
                {
                    return;
                }
                _marginBottom = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A number of report's page columns.
        /// </summary>
        [DefaultValue(c_DefColumns)]
        public int Columns
        {
            get { return _columns; }
            set
            {
                // Zero or negative counts throw, so ResolvePageSize always multiplies Width by at
                // least one column.
                if (value <= 0)
                {
                    throw new ArgumentException(Strings.InvalidColumnCount);
                }
                if (_columns == value)
                {
                    return;
                }
                // Changing the column count invalidates the cached PageSize, because Auto
                // orientation uses it.
                _columns = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A column's order: left-right or top-bottom.
        /// </summary>
        [DefaultValue(c_DefColumnLayout)]
        public ColumnLayoutEnum ColumnLayout
        {
            get { return _columnLayout; }
            set
            {
                // Column order plays no part in page resolution. Unlike Columns, this setter only
                // notifies the owner and keeps the cached size.
                if (_columnLayout == value)
                {
                    return;
                }
                _columnLayout = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Paper size.        
        /// </summary>
        /// <remarks>
        /// Setting it to PageMediaSizeName.Unknown makes the report depend on printer's default page settings.
        /// </remarks>
        [DefaultValue(PageMediaSizeName.Unknown)]
        public PageMediaSizeName PaperSize
        {
            get { return _paperSize; }
            set
            {
                // A named PaperSize takes precedence over CustomWidth and CustomHeight in
                // ResolvePageSize. Only Unknown lets the custom size or the default printer apply.
                if (_paperSize == value)
                {
                    return;
                }
                _paperSize = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The report's custom page width, used instead of the PaperSize.
        /// </summary>        
        [DefaultValue(c_DefCustomPageWidth)]
        public double CustomWidth
        {
            get { return _customPageWidth; }
            set
            {
                // The custom width is used only when PaperSize is Unknown and both custom
                // dimensions are positive. Zero or negative values are accepted here and simply
                // make resolution fall through to the printer or locale default.
                if (_customPageWidth == value)
                {
                    return;
                }
                _customPageWidth = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The report's custom page height, used instead of the PaperSize.
        /// </summary>        
        [DefaultValue(c_DefCustomPageHeight)]
        public double CustomHeight
        {
            get { return _customPageHeight; }
            set
            {
                // ToString applies the same both-positive test to choose between showing the
                // custom size and "Printer Default".
                if (_customPageHeight == value)
                {
                    return;
                }
                _customPageHeight = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Report orientation: auto, portrait or landscape.
        /// </summary>
        [DefaultValue(c_DefOrientation)]
        public OrientationEnum Orientation
        {
            get { return _orientation; }
            set
            {
                // Auto lets ResolvePageSize decide from the content width. Landscape always swaps
                // the resolved size, and any other value keeps it as resolved.
                if (_orientation == value)
                {
                    return;
                }
                _orientation = value;
                OnPageLayoutChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sets Page Header usage pattern.
        /// </summary>
        [DefaultValue(c_DefPageHeader)]
        public HdrFtrEnum PageHeader
        {
            get { return _pageHeader; }
            set
            {
                // The header, footer and label-spacing setters only notify the owner; none of
                // these values enters page-size resolution.
                if (_pageHeader == value)
                {
                    return;
                }
                _pageHeader = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sets Page Footer usage pattern.
        /// </summary>
        [DefaultValue(c_DefPageFooter)]
        public HdrFtrEnum PageFooter
        {
            get { return _pageFooter; }
            set
            {
                if (_pageFooter == value)
                {
                    return;
                }
                _pageFooter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets X-direction label spacing when printing multiple columns of labels. The space is applied after each column including the last one.
        /// </summary>
        [DefaultValue(c_DefLabelSpacingX)]
        public double LabelSpacingX
        {
            get { return _labelSpacingX; }
            set
            {
                // There is no range check here, so any double, negative ones included, is stored.
                if (_labelSpacingX == value)
                {
                    return;
                }
                _labelSpacingX = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets Y-direction label spacing when printing multiple columns of labels. The space is applied after each row including the last one.
        /// </summary>
        [DefaultValue(c_DefLabelSpacingY)]
        public double LabelSpacingY
        {
            get { return _labelSpacingY; }
            set
            {
                if (_labelSpacingY == value)
                {
                    return;
                }
                _labelSpacingY = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Provides a string representation of a layout.
        /// </summary>
        public override string ToString()
        {
            // Builds a one-line summary. With PaperSize Unknown and a custom size of 12240 x 15840
            // in a non-metric region, it gives "Width: 6.50in; PaperSize: 8.50in x 11.00in, "
            // followed by the orientation name.
            string paper;
            if (PaperSize == PageMediaSizeName.Unknown)
            {
                // If either custom dimension is zero or negative, ResolvePageSize ignores the
                // custom size, so the summary reports "Printer Default".
                if (_customPageHeight <= 0.0 || _customPageWidth <= 0.0)
                {
                    paper = "Printer Default";
                }
                else
                {
                    paper = string.Format("{0} x {1}", ToStr(_customPageWidth), ToStr(_customPageHeight)); 
                }
            }
            else
            {
                paper = PaperSize.ToString();
            }

            return string.Format("Width: {0}; PaperSize: {1}, {2}", ToStr(_width), paper, _orientation);
        }

        #endregion

        #region ** implementation

        /// <summary>
        /// Computes the effective page in twips in three stages: a locale default, then an override
        /// from PaperSize, the custom size or the default printer, then orientation. The paperSize
        /// output stays Unknown unless a named paper is found and converts back. The landscape
        /// output reports whether width and height were swapped at the end. UpdatePageSize and
        /// GetPageSettings both call this method.
        /// </summary>
        private void ResolvePageSize(out double actualWidth, out double actualHeight, out PageMediaSizeName paperSize, out bool landscape)
        {
            // The locale default comes first so that every later branch that fails or does not
            // apply still leaves a usable size.
            GetCurrentLocaleDefaultPaperSize(out actualWidth, out actualHeight);

            // try to get paper size on a report
            if (_paperSize != PageMediaSizeName.Unknown)
            {
                // If the named paper has no entry, the locale size stays and paperSize becomes
                // Unknown. If it has an entry but does not convert back, its dimensions are used
                // while paperSize is still reported as Unknown.
                C1PaperSizeConverter.Paper paper = C1PaperSizeConverter.PaperByPaperSize(_paperSize);
                if (paper != null)
                {
                    actualWidth = paper.Width.Convert(UnitTypeEnum.TWip);
                    actualHeight = paper.Height.Convert(UnitTypeEnum.TWip);
                    if (!C1PaperSizeConverter.TryFromC1PaperSize(paper.Size, out paperSize))
                    {
                        paperSize = PageMediaSizeName.Unknown;
                    }
                }
                else
                {
                    paperSize = PageMediaSizeName.Unknown;
                }
            }
            else
            {
                paperSize = PageMediaSizeName.Unknown;
                // try to get custom paper size
                if (_customPageWidth > 0.0 && _customPageHeight > 0.0)
                {
                    // A custom size requires both dimensions to be positive, and it then wins over
                    // the printer default.
                    actualWidth = _customPageWidth;
                    actualHeight = _customPageHeight;                    
                }
                else if (_owner.BehaviorOptions.UseDefaultPrinterPaperSize)
                {
                    // try to get printer's default paper
                    try
                    {
                        // Any exception raised while querying the local print server is swallowed
                        // by the empty catch below. The locale default then remains in place.
                        using (PrintQueue pq = LocalPrintServer.GetDefaultPrintQueue())
                        {
                            PrintTicket pt = pq.DefaultPrintTicket;
                            if (pt != null)
                            {
                                PageMediaSize pageSize = pt.PageMediaSize;
                                double w;
                                double h;
                                // PageMediaSize is in device-independent units of 1/96 inch, so
                                // dividing by 96 and multiplying by 1440 gives twips; for example,
                                // 816 becomes 12240. The assignments inside the condition also
                                // require both results to be positive.
                                if (pageSize != null && pageSize.Width.HasValue && pageSize.Height.HasValue
                                    && (w = pageSize.Width.Value / 96.0 * c_DefMargin) > 0 && (h = pageSize.Height.Value / 96.0 * c_DefMargin) > 0)
                                {
                                    PageOrientation? o = pt.PageOrientation;
                                    // A landscape or reverse-landscape default ticket swaps the
                                    // printer size here. The orientation step below may swap it
                                    // again.
                                    if (o.HasValue && (o.Value == PageOrientation.Landscape || o.Value == PageOrientation.ReverseLandscape))
                                    {
                                        Document.Utils.Swap(ref w, ref h);
                                    }
                                    actualWidth = w;
                                    actualHeight = h;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            //adjust page orientation.
            landscape = false;
            // In Auto, the content width is Width times Columns plus the left and right margins.
            // With the defaults on a 12240 x 15840 page it is 9360 + 2880 = 12240, which does not
            // exceed 12940, so the page stays as is. With two columns it is 21600, above 12940 on
            // a taller-than-wide page, so the page rotates.
            OrientationEnum orientation = _orientation;
            if (orientation == c_DefOrientation)
            {
                double contentWidth = _width * _columns + (_marginLeft + _marginRight);
                if (contentWidth > actualWidth + 700.0 && actualHeight > actualWidth) // w(Portrait) = aw(Landscape), h(Landscape) = aw(Portrait)
                {
                    // rotate
                    landscape = true;
                }
                // This second test covers a page already wider than tall. For example, on a 15840
                // x 12240 page, content of 12240 is below 12240 + 700, so the flag is set and the
                // swap below yields 12240 x 15840.
                if(contentWidth < actualHeight + 700.0 && actualHeight < actualWidth) // w(Landscape) = ah(Portrait), h(Portrait) = ah(Landscape)
                {
                    // rotate
                    landscape = true;
                }
            }
            else if (orientation == OrientationEnum.Landscape)
            {
                landscape = true;
            }
            // After this swap, width and height describe the page as used, so PageSize and
            // GetPageSettings both see the rotated size.
            if (landscape)
            {
                Document.Utils.Swap(ref actualWidth, ref actualHeight);
            }

        }

        /// <summary>
        /// Caches only the size. The paper name and the landscape flag are discarded here; only
        /// GetPageSettings passes them on.
        /// </summary>
        private void UpdatePageSize()
        {
            PageMediaSizeName paperSize;
            bool landscape;
            double width;
            double height;
            ResolvePageSize(out width, out height, out paperSize, out landscape);
            _pageSize = new Size(width, height);
        }

        /// <summary>
        /// Only clears the cache, so the next PageSize read resolves the page again. The method is
        /// internal, so other code in the assembly can force that too.
        /// </summary>
        internal void OnPageLayoutChanged()
        {
            _pageSize = null;
        }

        #endregion

        #region ** internal

        /// <summary>
        /// Resolves the page afresh, ignoring the cache. It then packs the already-rotated size,
        /// the paper name, the landscape flag and the four margins into twip units.
        /// </summary>
        internal C1PageSettings GetPageSettings()
        {
            double width;
            double height;
            PageMediaSizeName paperSize;
            bool landscape;
            ResolvePageSize(out width, out height, out paperSize, out landscape);
            return new C1PageSettings(new Unit(width, UnitTypeEnum.TWip), new Unit(height, UnitTypeEnum.TWip), paperSize, landscape)
            {
                LeftMargin = new Unit(_marginLeft, UnitTypeEnum.TWip),
                TopMargin = new Unit(_marginTop, UnitTypeEnum.TWip),
                RightMargin = new Unit(_marginRight, UnitTypeEnum.TWip),
                BottomMargin = new Unit(_marginBottom, UnitTypeEnum.TWip)
            };
        }

        /// <summary>
        /// Inverse of GetPageSettings. It writes fields directly, bypassing the setters, so values
        /// are neither range-checked nor reported to the owner; only the cached size is cleared at
        /// the end.
        /// </summary>
        internal void SetPageSettings(C1PageSettings value)
        {
            // set margins
            _marginLeft = value.LeftMargin.Convert(UnitTypeEnum.TWip);
            _marginTop = value.TopMargin.Convert(UnitTypeEnum.TWip);
            _marginRight = value.RightMargin.Convert(UnitTypeEnum.TWip);
            _marginBottom = value.BottomMargin.Convert(UnitTypeEnum.TWip);
            // set paper
            _paperSize = value.PaperSize;
            // A custom size arrives already rotated when Landscape is set, so it is swapped back
            // before storing. Orientation then becomes Landscape and ResolvePageSize swaps it
            // again: a 15840 x 12240 landscape page is stored as 12240 x 15840 and resolves back
            // to 15840 x 12240.
            if (_paperSize == PageMediaSizeName.Unknown)
            {
                _customPageWidth = value.Width.Convert(UnitTypeEnum.TWip);
                _customPageHeight = value.Height.Convert(UnitTypeEnum.TWip);
                if (value.Landscape)
                {
                    Document.Utils.Swap(ref _customPageWidth, ref _customPageHeight);
                }
            }
            else
            {
                // A named paper clears the custom size, so ResolvePageSize and ToString go by the
                // paper name alone.
                _customPageWidth = 0.0;
                _customPageHeight = 0.0;
            }
            // Orientation is always set explicitly here. An Auto layout therefore becomes Portrait
            // or Landscape after a pass through page settings.
            _orientation = value.Landscape ? OrientationEnum.Landscape : OrientationEnum.Portrait;
            _pageSize = null;
        }

        #endregion

        #region ** private
                
        /// <summary>
        /// Each property setter ends here after any cache reset. The owner is therefore told only
        /// about assignments that actually changed a value.
        /// </summary>
        private void OnPropertyChanged()
        {
             _owner.OnReportDefinitionChanged();
        }

        #endregion

        #region ** IC1Serializable

        /// <summary>
        /// A single static table serves all Layout instances. Each registered lambda reads or
        /// writes the fields of the instance handed to it.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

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
        /// For each persisted field, the table registers a name, a writer lambda and a reader
        /// lambda. Every writer except the paper-size one passes the field's default constant
        /// alongside the value.
        /// </summary>
        private class PropsTable : C1PropsTable<Layout>
        {
            const string c_Width = "Width";
            /// <summary>
            /// The left margin is stored under "Margin", while Import reads "MarginLeft" from
            /// legacy nodes. Renaming either changes which files load it.
            /// </summary>
            const string c_MarginLeft = "Margin";
            const string c_MarginTop = "MarginTop";
            const string c_MarginRight = "MarginRight";
            const string c_MarginBottom = "MarginBottom";
            const string c_Orientation = "Orientation";
            const string c_Columns = "Columns";
            const string c_ColumnLayout = "ColumnLayout";
            const string c_PaperSize = "PaperSize";
            const string c_PageHeader = "PageHeader";
            const string c_PageFooter = "PageFooter";
            const string c_CustomPageWidth = "CustomPageWidth";
            const string c_CustomPageHeight = "CustomPageHeight";
            const string c_LabelSpacingX = "LabelSpacingX";
            const string c_LabelSpacingY = "LabelSpacingY";

            public PropsTable()
            {
                // Readers assign fields directly, so loaded values bypass the setters' checks and
                // the change notification.
                RegisterProp(PropsTable.c_Width,
                    (w, o) => { w.WriteDouble(PropsTable.c_Width, o._width, c_DefWidth); },
                    (r, o) => { o._width = r.ReadDouble(); });

                RegisterProp(PropsTable.c_MarginLeft,
                    (w, o) => { w.WriteDouble(PropsTable.c_MarginLeft, o._marginLeft, c_DefMargin); },
                    (r, o) => { o._marginLeft = r.ReadDouble(); });

                RegisterProp(PropsTable.c_MarginTop,
                    (w, o) => { w.WriteDouble(PropsTable.c_MarginTop, o._marginTop, c_DefMargin); },
                    (r, o) => { o._marginTop = r.ReadDouble(); });

                RegisterProp(PropsTable.c_MarginRight,
                    (w, o) => { w.WriteDouble(PropsTable.c_MarginRight, o._marginRight, c_DefMargin); },
                    (r, o) => { o._marginRight = r.ReadDouble(); });

                RegisterProp(PropsTable.c_MarginBottom,
                    (w, o) => { w.WriteDouble(PropsTable.c_MarginBottom, o._marginBottom, c_DefMargin); },
                    (r, o) => { o._marginBottom = r.ReadDouble(); });

                RegisterProp(PropsTable.c_Orientation,
                    (w, o) => { w.WriteEnum(PropsTable.c_Orientation, o._orientation, c_DefOrientation); },
                    (r, o) => { o._orientation = r.ReadEnum<OrientationEnum>(); });

                RegisterProp(PropsTable.c_Columns,
                    (w, o) => { w.WriteInt(PropsTable.c_Columns, o._columns, c_DefColumns); },
                    (r, o) => { o._columns = r.ReadInt(); });

                RegisterProp(PropsTable.c_ColumnLayout,
                    (w, o) => { w.WriteEnum(PropsTable.c_ColumnLayout, o._columnLayout, c_DefColumnLayout); },
                    (r, o) => { o._columnLayout = r.ReadEnum<ColumnLayoutEnum>(); });

                // Paper size is written as a C1PaperSize. Nothing is written when it is Unknown or
                // has no C1PaperSize equivalent.
                RegisterProp(PropsTable.c_PaperSize,
                    (w, o) =>
                    {
                        C1PaperSize paperSize;
                        if (o._paperSize != c_DefPaperSize && C1PaperSizeConverter.TryToC1PaperSize(o._paperSize, out paperSize))
                        {
                            w.WriteEnum(c_PaperSize, paperSize);
                        }
                    },
                    (r, o) =>
                        {
                            // A stored C1PaperSize with no PageMediaSizeName equivalent leaves
                            // PaperSize Unknown. If its dimensions are known, they are saved as
                            // the custom page size, so the page keeps its size in twips.
                            C1PaperSize paperSize = r.ReadEnum<C1PaperSize>();
                            if (!C1PaperSizeConverter.TryFromC1PaperSize(paperSize, out o._paperSize))
                            {
                                o._paperSize = PageMediaSizeName.Unknown;
                                C1PaperSizeConverter.Paper paper = C1PaperSizeConverter.PaperByPaperSize(paperSize);
                                if (paper != null)
                                {
                                    o._customPageWidth = paper.Width.Convert(UnitTypeEnum.TWip);
                                    o._customPageHeight = paper.Height.Convert(UnitTypeEnum.TWip);
                                }
                            }
                        });

                RegisterProp(PropsTable.c_PageHeader,
                    (w, o) => { w.WriteEnum(PropsTable.c_PageHeader, o._pageHeader, c_DefPageHeader); },
                    (r, o) => { o._pageHeader = r.ReadEnum<HdrFtrEnum>(); });

                RegisterProp(PropsTable.c_PageFooter,
                    (w, o) => { w.WriteEnum(PropsTable.c_PageFooter, o._pageFooter, c_DefPageFooter); },
                    (r, o) => { o._pageFooter = r.ReadEnum<HdrFtrEnum>(); });
                
                RegisterProp(PropsTable.c_CustomPageWidth,
                    (w, o) => { w.WriteDouble(PropsTable.c_CustomPageWidth, o._customPageWidth, c_DefCustomPageWidth); },
                    (r, o) => { o._customPageWidth = r.ReadDouble(); });

                RegisterProp(PropsTable.c_CustomPageHeight,
                    (w, o) => { w.WriteDouble(PropsTable.c_CustomPageHeight, o._customPageHeight, c_DefCustomPageHeight); },
                    (r, o) => { o._customPageHeight = r.ReadDouble(); });

                RegisterProp(PropsTable.c_LabelSpacingX,
                    (w, o) => { w.WriteDouble(PropsTable.c_LabelSpacingX, o._labelSpacingX, c_DefLabelSpacingX); },
                    (r, o) => { o._labelSpacingX = r.ReadDouble(); });

                RegisterProp(PropsTable.c_LabelSpacingY,
                    (w, o) => { w.WriteDouble(PropsTable.c_LabelSpacingY, o._labelSpacingY, c_DefLabelSpacingY); },
                    (r, o) => { o._labelSpacingY = r.ReadDouble(); });
            }
        }

        #endregion        
        
        #region ** internal
        
        /// <summary>
        /// Copies <see cref="Layout"/> properties to another <see cref="Layout"/> object.
        /// </summary>
        /// <remarks>
        /// This method is being used by the designer only.
        /// </remarks>
        /// <param name="source">Source object.</param>
        public void AssignFrom(Layout source)
        {
            // Copies every persisted field and the cached page size. This instance keeps its own
            // owner, and the owner is not notified.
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
        /// Resets Layout to the default values.        
        /// </summary>
        public void Reset()
        {
            // Restores every persisted field to its default constant and clears the cache. Like
            // AssignFrom, it writes fields directly and does not notify the owner.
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

        #endregion

        #region ** import
        /// <summary>
        /// Reads a legacy XML node, passing each field's default constant as the fallback. The
        /// custom size comes from "CustomWidth" and "CustomHeight", unlike the "CustomPageWidth"
        /// and "CustomPageHeight" names used by the property table.
        /// </summary>
        internal void Import(Document.Serialization.XmlNodeWrapperBase node)
        {
            _width = Report.Legacy.Utils.ReadDouble(node, "Width", Layout.c_DefWidth);

            _marginLeft = Report.Legacy.Utils.ReadDouble(node, "MarginLeft", Layout.c_DefMargin);
            _marginTop = Report.Legacy.Utils.ReadDouble(node, "MarginTop", Layout.c_DefMargin);
            _marginRight = Report.Legacy.Utils.ReadDouble(node, "MarginRight", Layout.c_DefMargin);
            _marginBottom = Report.Legacy.Utils.ReadDouble(node, "MarginBottom", Layout.c_DefMargin);

            _orientation = Report.Legacy.Utils.ReadEnum<OrientationEnum>(node, "Orientation", Layout.c_DefOrientation);
            _columns = Report.Legacy.Utils.ReadInt(node, "Columns", Layout.c_DefColumns);
            _columnLayout = Report.Legacy.Utils.ReadEnum<ColumnLayoutEnum>(node, "ColumnLayout", Layout.c_DefColumnLayout);
            _paperSize = Report.Legacy.Utils.ReadEnum<PageMediaSizeName>(node, "PaperSize", Layout.c_DefPaperSize);

            _customPageWidth = Report.Legacy.Utils.ReadDouble(node, "CustomWidth", Layout.c_DefCustomPageWidth);
            _customPageHeight = Report.Legacy.Utils.ReadDouble(node, "CustomHeight", Layout.c_DefCustomPageHeight);

            _pageHeader = Report.Legacy.Utils.ReadEnum<HdrFtrEnum>(node, "PageHeader", Layout.c_DefPageHeader);
            _pageFooter = Report.Legacy.Utils.ReadEnum<HdrFtrEnum>(node, "PageFooter", Layout.c_DefPageFooter);

            _labelSpacingX = Report.Legacy.Utils.ReadDouble(node, "LabelSpacingX", Layout.c_DefLabelSpacingX);
            _labelSpacingY = Report.Legacy.Utils.ReadDouble(node, "LabelSpacingY", Layout.c_DefLabelSpacingY);

            // The same node carries the picture settings. These go into the owner's watermark
            // fields, not into this layout.
            _owner.Watermark._picture = Report.Legacy.Utils.ReadPictureHolder(node, "Picture", _owner);
            _owner.Watermark._pictureAlign = Report.Legacy.Utils.ReadEnum<PictureAlignEnum>(node, "PictureAlign", Layout.c_DefPictureAlign);
            _owner.Watermark._pictureScale = Report.Legacy.Utils.ReadEnum<PictureScaleEnum>(node, "PictureScale", Layout.c_DefPictureScale);
            PictureShowEnum pictureShow = Report.Legacy.Utils.ReadEnum<PictureShowEnum>(node, "PictureShow", Layout.c_DefPictureShow);
            // PictureShow maps onto watermark visibility. NoPages hides it, and FirstPage and
            // AllButFirstPage map to the matching settings. Every other value, AllPages included,
            // shows it on all pages.
            switch (pictureShow)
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
        #endregion
    }
}
