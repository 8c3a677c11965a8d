/*
 * Lays out banded report sections onto output pages, and also holds the report's settings,
 * defaults and designer serialization hooks. Each section print follows the same order: point the
 * script context at the right data scope, run DoOnPrintSection, build and refresh a SectionBrick,
 * place it with RenderSectionBrick, fix the offsets of its split pieces, then restore the previous
 * data scope. The placement code shares mutable state: the current page row and page, the left,
 * top and column-bottom positions, the group stack and the horizontal break list. PushPageRow
 * turns a finished row of page descriptions into C1Page objects under a lock, then reports the new
 * pages through the document source events.
 */
namespace C1.Win.FlexReport
{
    #region Usings

    using System;
    using System.IO;
    using C1.Win.FlexReport;
    using System.ComponentModel;
    using System.Reflection;
    using System.Collections.Generic;
    using C1.Win.Document;
    using C1.Win.FlexReport.ScriptEngine;
    using C1.Win.FlexReport.Rendering;
    using FC = C1.Win.FlexReport.Rendering.FC;
    using C1.Win.Document.Serialization;
    using C1.Win.Interop;
    using C1.Win.Document.Util;

    #endregion

    /// <summary>
    /// Defines a control that allows using XML to define banded reports.
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(C1FlexReport), "C1FlexReport.png"),
    Designer(typeof(C1.Win.FlexReport.Design.C1FlexReportDesigner)),
    C1Description("C1FlexReport", "Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.")]
    [DefaultProperty("ReportName")]
    public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
    {
        #region Private definitions

        /// <summary>
        /// Internal unit for report geometry; every page, margin and position value in the layout
        /// code below is in this unit.
        /// </summary>
        internal const UnitTypeEnum MeasurementUnits = UnitTypeEnum.Twip;

        /// <summary>
        /// Version of C1ReportXML file format.
        /// </summary>
        private const string c_ReportXmlVersion = "1.0";

        private const string c_FormatVersionElementName = "FormatVersion";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameReportOnError = "Report.OnError";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameReportOnNoData = "Report.OnNoData";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameReportOnOpen = "Report.OnOpen";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameReportOnPage = "Report.OnPage";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameGlobalScripts = "Report.GlobalScripts";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameOnClose = "Report.OnClose";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameUserScript = "User script";

        /// <summary>
        /// Shared by all instances, since it is a static field built once.
        /// </summary>
        private static DocumentSourceFeatures s_Features = new DocumentSourceFeatures();

        private const string c_AutoBookmarkPrefix = "@FLXR@";
        internal const bool UseGdiCompatibleTextLayout = false;
        private const int c_DefMaxPages = 0;
        private const GrowShrinkModeEnum c_DefGrowShrinkMode = GrowShrinkModeEnum.C1Report;
        private const bool c_DefIgnoreScriptErrors = true;
        private const bool c_DefExposeScriptObjects = false;
        private const bool c_DefDoEvents = true;
        private const int c_DefRecordsPerPage = 0;
        private const int c_DefLabelOffset = 0;
        private const string c_DefDataSourceName = "Main";

        // initialization

        private static string[] s_DefaultSections = { "Detail", "Header", "Footer", "PageHeader", "PageFooter" };

        private static C1FormatVersion s_FormatVersion = new C1FormatVersion(c_ReportXmlVersion, "1.0.0.0");
        private static PropsTable<C1FlexReport> s_PropsTable = new PropsTable<C1FlexReport>();

        /// <summary>
        /// Reading a const that is declared further down is legal here, because consts are
        /// compile-time values and do not depend on field initialization order.
        /// </summary>
        private static bool s_DefaultRightToLeft = c_DefDefaultRightToLeft;

        private const bool c_DefDefaultRightToLeft = false;
        private static string s_DefaultBasePath;
        /// <summary>
        /// Static, so the chosen device and printer name apply to every report in the process.
        /// </summary>
        private static MeasurementDevice s_MeasurementDevice = MeasurementDevice.ReferencePrinter;
        private static string s_MeasurementPrinterName;

        private bool _exposeScriptObjects;
        private bool _doEvents = true;
        private bool _ignoreScriptErrors = true;

        /// <summary>
        /// Starts true, so the global script is treated as changed before the first run.
        /// </summary>
        private bool _isGlobalScriptDirty = true;

        // reports by name within current one
        private Dictionary<string, string> _reports = new Dictionary<string, string>();

        /// <summary>
        /// These are instance fields with string initializers, not consts, so every report object
        /// has its own copies.
        /// </summary>
        private string c_CustomFieldsAssembly = "C1.Win.FlexReport.CustomFields.6";
        private string c_SuperLabelCustomField = "C1.Win.FlexReport.CustomFields.SuperLabel";
        private string c_MapCustomField = "C1.Win.FlexReport.CustomFields.Map";

        /// <summary>
        /// Report-level containers for fields, sections, groups and data sources.
        /// </summary>
        ReportFields _fields;
        // belong to report

        SectionCollection _sections;
        GroupCollection _groups;
        DataSourceCollection _dataSources;

        /// <summary>
        /// Settings objects that are each paired below with a ShouldSerialize method and a Reset
        /// method for the designer.
        /// </summary>
        FontHolder _font;
        Layout _layout;
        BehaviorOptions _behaviorOptions;
        ReportInfo _reportInfo;

        /// <summary>
        /// Script texts for the report-level events; the public c_ScriptName constants above name
        /// these scripts.
        /// </summary>
        internal int _maxPages;
        internal string _onOpen;
        internal string _onClose;
        internal string _onNoData;
        internal string _onPage;
        internal string _onError;
        internal string _globalScripts;

        private object _tag;
        private int _labelOffset;
        private GrowShrinkModeEnum _growShrinkMode;
        private int _recordsPerPage;
        private System.Net.NetworkCredential _credential;
        private string _dataSourceName;
        private System.Globalization.CultureInfo _culture;

        private Watermark _watermark;
        private Watermark _overlay;

        private bool? _rightToLeft;
        private string _reportName;
        /// <summary>
        /// Starts at zero; a counter of this kind is usually paired with begin and end calls
        /// elsewhere in the class.
        /// </summary>
        private int _updateCounter = 0;

        /// <summary>
        /// Script engine and the context whose data scope is swapped around each section print.
        /// </summary>
        private ScriptEngine.ScriptEngine _scriptEngine;
        private ReportScriptContext _scriptContext;
        private string _fileName;
        private string _basePath;
        private GraphicsHolder _measureGraphics;
        private C1DXTextMeasurementContext _measureContext;
        private bool _cancel;
        private bool _fireDocumentSourceEvents;
        /// <summary>
        /// State for the main data pass: the data handler, the top-level group nodes, the data
        /// source and the report-wide data scope.
        /// </summary>
        private DataHandler _mainDataHandler;
        private GroupNodeList _mainGroupNodes;
        private DataSource _mainDataSource;
        private DataScope _reportDataScope;
        /// <summary>
        /// Group page info for the group currently being printed.
        /// </summary>
        private GroupPageInfo _currentGroupPageInfo;
        private IC1ReportOwner _owner;
        /// <summary>
        /// Lock object for _renderContent; PushPageRow takes it while it adds sections and pages.
        /// </summary>
        private object _contentSyncObject;
        /// <summary>
        /// Content objects for the paginated and non-paginated output; _renderContent is the one
        /// that PushPageRow fills.
        /// </summary>
        private Content _paginatedContent;
        private Content _nonPaginatedContent;
        private Content _activeContent;
        private Content _renderContent;
        /// <summary>
        /// Current row of pages that sit side by side. PushPageRow gives all pages in the row the
        /// same Y, height and top and bottom margins, while each PageDesc supplies its own X, width
        /// and left and right margins.
        /// </summary>
        private PageRow _pageRow;
        /// <summary>
        /// Page in _pageRow that is being filled; horizontal splitting moves it right and resets it
        /// to Pages[0] when a section is done.
        /// </summary>
        private PageDesc _pageDesc;
        /// <summary>
        /// Column state for the current page.
        /// </summary>
        private int _column;
        private int _pageCount;
        private ColumnLayout _columnLayout;
        private double _columnTopPosition;
        /// <summary>
        /// Running layout cursors. The footer code moves _topPosition downward and raises
        /// _maxColumnBottom to the lowest point any column has used.
        /// </summary>
        private double _topPosition;
        private double _maxColumnBottom;
        private double _leftPosition;
        private bool _maxHeightAvailable;
        private BreakType _pendingBreak;
        private bool _renderingReportHeader;
        private bool _renderingReportFooter;
        /// <summary>
        /// Stack of open groups, indexed from 0 (outermost) to Level - 1 (innermost).
        /// </summary>
        private RenderGroupStack _renderGroupStack;
        /// <summary>
        /// Vertical and horizontal break positions. _hBreaks is cleared and rebuilt each time a
        /// section is split across pages.
        /// </summary>
        private Breaks _vBreaks;
        private Breaks _hBreaks;
        private DataScope _lastPageDataScope;
        private int _lastPageGlobalBookmark;
        /// <summary>
        /// Second-pass renderers, the outline builder and the size of the non-paginated output.
        /// </summary>
        private List<ISecondPassRenderer> _secondPassRenderers;
        private ReportOutlinesBuilder _outlinesBuilder;
        private Size _nonPaginatedSize;
        private int _autoBookmarkId;
        /// <summary>
        /// Built lazily by InitErrorStyles and null until then.
        /// </summary>
        private Style _errorStyle;
        private Style _errorCaptionStyle;
        private Style _errorTextStyle;

        private static bool? _isEnterpriseLicense;

        /// <summary>
        /// Lower-case assembly names treated as equivalent custom-field assembly names.
        /// </summary>
        private static readonly List<string> s_CustomFieldsAliases = new List<string>
        {
            "c1.win.c1report.customfields",
            "c1.win.c1report.customfields.2",
            "c1.c1report.customfields.2",
            "c1.c1report.customfields.4",
            "c1.c1report.customfields.4.5",
            "c1.c1report.customfields.5",
            "c1.c1report.customfields.6",
            "c1.wpf.c1report.customfields.4"
        };

        private static Build s_LineSpacingBuild = Build.ParseFromString("2.6.20091.52011");

        #endregion

        /// <summary>
        /// Validates the license for this type, and turns on the nag watermark when the license
        /// result asks for it.
        /// </summary>
        public C1FlexReport()
        {
            GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> licenseData = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1FlexReport), this);
            AddNagWatermark = licenseData.ShouldNag;
        }

        /// <summary>
        /// Skips the license validation and the nag watermark setup, and never reads its argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FlexReport(string info)
        {
        }

        /// <summary>
        /// Designer serialization hook. The property system finds ShouldSerializeX and ResetX
        /// methods by name, so each method pair here must keep its name. A null _rightToLeft means
        /// the value is inherited and is not written.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        /// <summary>
        /// The ShouldSerialize and Reset pairs below hand off to the owned settings objects, so
        /// those objects decide what counts as non-default.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeReportInfo()
        {
            return _reportInfo.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetReportInfo()
        {
            _reportInfo.Clear();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeLayout()
        {
            return _layout.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetLayout()
        {
            _layout.Reset();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBehaviorOptions()
        {
            return _behaviorOptions.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetBehaviorOptions()
        {
            _behaviorOptions.Reset();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeWatermark()
        {
            return _watermark.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetWatermark()
        {
            _watermark.Reset();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeOverlay()
        {
            return _overlay.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetOverlay()
        {
            _overlay.Reset();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetFont()
        {
            _font.Reset();
        }

        /// <summary>
        /// Stands in for a field whose type cannot be loaded: it builds a TextField that shows the
        /// unsupported-type message. It then loads into that field whatever the TextField property
        /// table reads from the reader.
        /// </summary>
        private object ReadUnknownField(C1ReaderBase reader, string typeName)
        {
            TextField tf = new TextField();
            tf.Text = string.Format(Strings.UnsupportedFieldType, typeName);

            new FieldBase.PropsTable<TextField>().Deserialize(reader, tf);
            return tf;
        }

        /// <summary>
        /// Virtual, so a derived report type can supply its own property table for serialization.
        /// </summary>
        internal virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// writes this object in C1Report file format.
        /// </summary>
        protected virtual void Write(C1WriterBase writer)
        {
        }

        /// <summary>
        /// reads additional properties in C1Report file format.
        /// </summary>
        protected virtual void ReadProp(C1ReaderBase reader)
        {
        }

        #region private methods

        /// <summary>
        /// Lazily creates three error styles: a base style (Arial 10, black text, red solid border,
        /// with the report's culture and direction), plus caption and text styles that inherit from
        /// it.
        /// </summary>
        private void InitErrorStyles()
        {
            // Runs only once. Culture and RightToLeft are captured at the first call, so later
            // changes do not reach these styles.
            if (_errorStyle != null) return;
            _errorStyle = new Style
            {
                Owner = RenderDocument.Style.Children,
            };
            _errorStyle.FontName = "Arial";
            _errorStyle.FontSize = 10;
            _errorStyle.Culture = ActualCulture;
            _errorStyle.RightToLeft = ActualRightToLeft;
            _errorStyle.ForeColor = C1Colors.Black;
            _errorStyle.Borders = new Border(15, C1Colors.Red, DashStyle.Solid);

            // Caption and text styles are owned by the base style's Children and take it as
            // Parents, so any attribute they leave unset comes from the base style.
            _errorCaptionStyle = new Style
            {
                Owner = _errorStyle.Children
            };
            _errorCaptionStyle.FontSize = 12;
            _errorCaptionStyle.Parents = _errorStyle;
            _errorTextStyle = new Style
            {
                Owner = _errorStyle.Children
            };
            _errorTextStyle.ForeColor = C1Colors.Red;
            _errorTextStyle.Parents = _errorStyle;
        }

        /// <summary>
        /// Any change to ReportInfo or the report font is passed on as a report definition change.
        /// </summary>
        private void ReportInfoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnReportDefinitionChanged();
        }

        private void FontPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnReportDefinitionChanged();
        }

        /// <summary>
        /// Three XML wrapper factories: one from a stream, one from XML text and one from a file
        /// path.
        /// </summary>
        private static XmlDocumentWrapperBase CreateXmlDocumentWrapper(Stream ms)
        {
            return XmlDocumentWrapper.FromStream(ms);
        }

        private static XmlDocumentWrapperBase CreateXmlDocumentWrapper(string s)
        {
            return XmlDocumentWrapper.FromString(s);
        }

        private static XmlDocumentWrapperBase CreateXmlDocumentWrapperFromFile(string fileName)
        {
            return XmlDocumentWrapper.FromFile(fileName);
        }

        /// <summary>
        /// Adds a new image entry to the document dictionary under a unique name built from the
        /// prefix. Repeated calls with the same prefix give distinct entries.
        /// </summary>
        internal DictionaryImage GetDictionaryImage(string prefix)
        {
            DictionaryImage v = new DictionaryImage(RenderDocument.Dictionary.GetUniqueName(prefix));
            RenderDocument.Dictionary.Add(v);
            return v;
        }

        /// <summary>
        /// Sets background and content offsets on the pieces of a brick that was split into a
        /// matrix of fragments. Each piece is then drawn as a window onto one continuous background
        /// and content, instead of repeating the borders and padding per piece.
        /// </summary>
        private void UpdateOffsets(BrickBase brick)
        {
            // Only a brick that carries split info (CommonInfo) is processed; the last loop clears
            // it on the pieces, so each matrix is handled once.
            if (brick.CommonInfo == null)
                return;

            BrickCommonInfo info = brick.CommonInfo;
            RenderObject ro = brick.RenderObject;

            // Half of each border width is treated as lying inside a piece, so it is subtracted
            // from piece sizes below.
            Border border = ro.Style.GetBorder();
            Thickness borderHalfThickness = new Thickness(
                border.Left.ActualWidth / 2,
                border.Top.ActualWidth / 2,
                border.Right.ActualWidth / 2,
                border.Bottom.ActualWidth / 2
            );

            Thickness pad = ro.Style.Padding;

            // Per row, matrixRowBottom keeps the height inside the borders and matrixRowHeight
            // keeps the height inside the borders and padding.
            double[] matrixRowBottom = new double[info.Rows.Count];
            double[] matrixRowHeight = new double[info.Rows.Count];

            // widestRow collects the widest row width and the summed row height measured inside
            // the borders; widestRowWithPadding does the same measured inside the borders and
            // padding.
            Size widestRow = Utils.ZeroSize;
            Size widestRowWithPadding = Utils.ZeroSize;

            for (int ri = 0; ri < info.Rows.Count; ri++)
            {
                BrickCommonInfo.MatrixRow row = info.Rows[ri];

                // A row is as tall as its tallest piece and as wide as the sum of its pieces'
                // widths.
                double height = 0;
                double width = 0;
                for (int ci = 0; ci < row.Count; ci++)
                {
                    RenderFragment rf = row[ci].RenderFragment;
                    height = System.Math.Max(height, rf.Bounds.Height);
                    width += rf.Bounds.Width;
                }

                double fixedHeight = height;
                double fixedHeightWithPadding = height;

                // The top border and padding sit only in the first row when vertical borders split
                // in Alternate mode; in any other mode every row loses them.
                if (ri == 0 || ro.BordersSplitVertMode != BordersSplitMode.Alternate)
                {
                    fixedHeight -= borderHalfThickness.Top;
                    fixedHeightWithPadding -= borderHalfThickness.Top + pad.Top;
                }

                if (ri == brick.CommonInfo.Rows.Count - 1 || ro.BordersSplitVertMode != BordersSplitMode.Alternate)
                {
                    fixedHeight -= borderHalfThickness.Bottom;
                    fixedHeightWithPadding -= borderHalfThickness.Bottom + pad.Bottom;
                }

                double fixedRowWidthWithPadding = width - borderHalfThickness.Left - borderHalfThickness.Right;
                double fixedRowWidth = width - borderHalfThickness.Left - borderHalfThickness.Right - pad.Left - pad.Right;

                // Outside Alternate mode each extra piece in a row has its own side borders and
                // padding, so (Count - 1) more pairs are taken off the row width.
                if (ro.BordersSplitHorzMode != BordersSplitMode.Alternate)
                {
                    fixedRowWidthWithPadding -= (row.Count - 1) * (borderHalfThickness.Left + borderHalfThickness.Right);
                    fixedRowWidth -= (row.Count - 1) * (borderHalfThickness.Left + borderHalfThickness.Right + pad.Left + pad.Right);
                }

                widestRow.Width = System.Math.Max(widestRow.Width, fixedRowWidthWithPadding);
                widestRowWithPadding.Width = System.Math.Max(widestRowWithPadding.Width, fixedRowWidth);

                matrixRowBottom[ri] = fixedHeight;
                matrixRowHeight[ri] = fixedHeightWithPadding;

                // Example: two rows at 100 and 60 after trimming give a total height of 160.
                widestRow.Height += fixedHeight;
                widestRowWithPadding.Height += fixedHeightWithPadding;
            }

            // The running offsets start at 0 and drop by each row's height, so a row's Top is
            // minus the height of the rows above it.
            double accTop = 0;
            double accTopWithPadding = 0;
            for (int ri = 0; ri < info.Rows.Count; ri++)
            {
                BrickCommonInfo.MatrixRow row = info.Rows[ri];

                Thickness backgroundOffset = new Thickness();
                backgroundOffset.Top = accTop;
                // Bottom equals the height of the rows below. With rows of 100 and 60: row 0 gets
                // Top 0 and Bottom 60, and row 1 gets Top -100 and Bottom 0.
                backgroundOffset.Bottom = widestRow.Height + accTop - matrixRowBottom[ri];

                Thickness contentOffset = new Thickness();
                // The content offset is set only along axes where the brick uses one, and
                // otherwise stays at its default.
                if (brick.VUseContentOffset)
                {
                    contentOffset.Top = accTopWithPadding;
                    contentOffset.Bottom = widestRowWithPadding.Height + accTopWithPadding - matrixRowHeight[ri];
                }

                accTop -= matrixRowBottom[ri];
                accTopWithPadding -= matrixRowHeight[ri];

                // The horizontal offsets restart at 0 for each row, so columns are measured within
                // their own row.
                double accLeft = 0;
                double accLeftWithPadding = 0;
                for (int ci = 0; ci < row.Count; ci++)
                {
                    RenderFragment rf = row[ci].RenderFragment;

                    double colWidth = rf.Bounds.Width;
                    double colWidthWithPadding = rf.Bounds.Width;
                    // Column widths are trimmed by the same rule as row heights: edges always,
                    // inner sides only outside Alternate mode.
                    if (ci == 0 || ro.BordersSplitHorzMode != BordersSplitMode.Alternate)
                    {
                        colWidth -= borderHalfThickness.Left;
                        colWidthWithPadding -= borderHalfThickness.Left + pad.Left;
                    }

                    if (ci == row.Count - 1 || ro.BordersSplitHorzMode != BordersSplitMode.Alternate)
                    {
                        colWidth -= borderHalfThickness.Right;
                        colWidthWithPadding -= borderHalfThickness.Right + pad.Right;
                    }

                    // Same pattern as vertically: Left is minus the widths to the left, and Right
                    // is the trimmed row width minus what lies up to the end of this piece.
                    backgroundOffset.Left = accLeft;
                    backgroundOffset.Right = widestRow.Width + accLeft - colWidth;

                    if (brick.HUseContentOffset)
                    {
                        contentOffset.Left = accLeftWithPadding;
                        contentOffset.Right = widestRowWithPadding.Width + accLeftWithPadding - colWidthWithPadding;
                    }

                    accLeft -= colWidth;
                    accLeftWithPadding -= colWidthWithPadding;

                    // Each fragment of the matrix receives its own pair of offsets.
                    rf.BackgroundOffset = backgroundOffset;
                    rf.ContentOffset = contentOffset;
                }
            }

            // Clears the split info on every piece, then recurses into each piece's children so
            // that nested split bricks are fixed up too.
            foreach (BrickCommonInfo.MatrixRow row in info.Rows)
            {
                foreach (BrickBase subBrick in row)
                {
                    subBrick.CommonInfo = null;
                    if (subBrick.HasChildren)
                    {
                        foreach (BrickBase subSubBrick in subBrick.Children)
                            UpdateOffsets(subSubBrick);
                    }
                }
            }
        }

        /// <summary>
        /// Called after every RenderSectionBrick in this class, so the offsets are fixed once the
        /// brick's pieces are placed.
        /// </summary>
        private void SectionBrickProcessingFinished(SectionBrick brick)
        {
            UpdateOffsets(brick);
        }

        /// <summary>
        /// Turns one row of page descriptions into C1Page objects appended to _renderContent. Page
        /// events are raised after the lock is released.
        /// </summary>
        private void PushPageRow(PageRow pageRow)
        {
            int firstPageInRow;
            // The same render content may be read elsewhere, so sections and pages are changed
            // only while holding _contentSyncObject.
            lock (_contentSyncObject)
            {
                RenderSection rs;
                // All pages hang under the body's first section, which is created the first time
                // it is needed.
                if (_renderContent.Document.Body.Sections.Count > 0)
                    rs = _renderContent.Document.Body.Sections[0];
                else
                {
                    rs = new RenderSection();
                    _renderContent.Document.Body.Sections.Add(rs);
                }

                // Index of the first page added by this call; OnPagesLoaded receives it as the
                // start of the range.
                firstPageInRow = _renderContent.Pages.Count;

                foreach (PageDesc pageDesc in pageRow.Pages)
                {
                    C1Page c1Page = new C1Page(this.RenderDocument);
                    c1Page.Owner = this;
                    c1Page.PageIndex = _renderContent.Pages.Count;
                    c1Page.X = pageDesc.PageX;
                    c1Page.Y = pageRow.PageY;
                    c1Page.PageNo = pageDesc.PageNo;
                    c1Page.PageCount = pageDesc.PageCount;
                    c1Page.FullWidth = pageDesc.PageWidth;
                    c1Page.FullHeight = pageRow.PageHeight;
                    // Left and right margins come from the page, and top and bottom margins come
                    // from the row it shares.
                    c1Page.Margins = new Thickness(pageDesc.MarginLeft, pageRow.MarginTop, pageDesc.MarginRight, pageRow.MarginBottom);

                    RenderSectionFragment c1PageRenderFragment = new RenderSectionFragment(rs);
                    // One fragment covers the whole page, margins included, and serves as the
                    // parent of everything on it.
                    c1PageRenderFragment.Bounds = new Rect(0, 0, c1Page.FullWidth, c1Page.FullHeight);

                    c1Page.Fragments.Add(c1PageRenderFragment);

                    // The watermark fragment is added before the section fragments and the overlay
                    // fragment after them, so they come first and last among the page's children.
                    RenderFragment wm = _watermark.Render(c1Page, "Watermark");
                    if (wm != null)
                    {
                        ((RenderObject)rs).ChildObjects.Add(wm.RenderObject);
                        ((RenderFragment)c1PageRenderFragment).ChildFragments.Add(wm);
                    }

                    foreach (SectionBrick sectionBrick in pageDesc.Sections)
                    {
                        // A section render object is attached to the section only if it has no
                        // owner yet. A render object whose pieces appear on several pages is
                        // therefore not added twice.
                        if (((RenderObject)sectionBrick.RenderObject).Owner == null)
                        {
                            ((RenderObject)rs).ChildObjects.Add(sectionBrick.RenderObject);
                        }

                        ((RenderFragment)c1PageRenderFragment).ChildFragments.Add(sectionBrick.RenderFragment);
                    }

                    wm = _overlay.Render(c1Page, "Overlay");
                    if (wm != null)
                    {
                        ((RenderObject)rs).ChildObjects.Add(wm.RenderObject);
                        ((RenderFragment)c1PageRenderFragment).ChildFragments.Add(wm);
                    }

                    _renderContent.Pages.Add(c1Page);
                }
            }

            // Page count and page events are raised only when document source events are enabled.
            if (_fireDocumentSourceEvents)
            {
                PageCount += pageRow.Pages.Count;
                FirePageCountChanged();
                OnPagesLoaded(firstPageInRow, pageRow.Pages.Count);
            }
        }

        /// <summary>
        /// Prints a page header or footer using the report-wide data scope and restores the
        /// caller's scope afterwards.
        /// </summary>
        private void RenderPageHeaderFooterSection(Section section, double left, double top, double right, double bottom)
        {
            DataScope oldDataScope = _scriptContext.SetDataScope(_reportDataScope);

            // The print event runs before the brick is built, so changes that scripts make to the
            // section appear in the output.
            DoOnPrintSection(section);

            SectionBrick brick = section.BuildBrick();
            section.RefreshBrick(brick);
            RenderSectionBrick(brick, _pageDesc, left, top, right, bottom);
            SectionBrickProcessingFinished(brick);

            _scriptContext.SetDataScope(oldDataScope);
        }

        /// <summary>
        /// Prints, at the end of a column, the footers of open groups that repeat per column.
        /// Footers marked PrintAtPageBottom are stacked upward from the estimated page bottom; the
        /// remaining ones follow the content downward.
        /// </summary>
        private void RenderRepeatedColumnFooters()
        {
            // Set as soon as a footer meant for the page bottom is found, even if that footer is
            // hidden.
            bool footerDrawnAtBottom = false;
            double bottomPosition = this._pageRow.EstimatePageBottomPosition;

            // Walks from the innermost group outward, so the innermost footer sits lowest and each
            // outer footer is placed above it.
            int i = _renderGroupStack.Level - 1;
            for (; i >= 0; i--)
            {
                RenderGroupInfo rgi = _renderGroupStack[i];
                if (rgi.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                {
                    Section section = rgi.Group.SectionFooter;

                    // The first per-column footer that is not bottom-aligned stops the upward
                    // pass, and i stays on that group level. If no such footer exists, i ends at
                    // -1 and the downward pass does nothing.
                    if (section.PrintAtPageBottom == false)
                        break;

                    footerDrawnAtBottom = true;
                    DataScope oldDataScope = _scriptContext.SetDataScope(rgi.DataScope);

                    // With this option on, the footer's size is recalculated for each repeated
                    // instance.
                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                        section.InternalCalculateSize(false, true);

                    if (section.Visible)
                    {
                        DoOnPrintSection(section);
                        SectionBrick brick = section.BuildBrick();
                        section.RefreshBrick(brick);

                        double renderHeight = section.RenderHeight;

                        // The footer spans the current column's width and ends at bottomPosition,
                        // which then rises by its height for the next footer.
                        RenderSectionBrick(brick, _pageDesc, _leftPosition, bottomPosition - renderHeight, _leftPosition + _pageRow.ColumnWidth, bottomPosition);
                        bottomPosition -= renderHeight;

                        SectionBrickProcessingFinished(brick);
                    }

                    // Restores the data scope even when the section is hidden.
                    _scriptContext.SetDataScope(oldDataScope);
                }
            }

            // Continues with the footers after the break point, placing them downward from the
            // current top position while space remains. The body reads _renderGroupStack[k] for
            // each level in turn.
            for (int k = 0; k <= i && FC.L(_topPosition, bottomPosition); k++)
            {
                // Example: footers at levels 0 and 2 repeat per column, and level 2 is
                // bottom-aligned while level 0 is not. Level 2 is drawn at the bottom, the upward
                // pass stops with i = 0, and then level 0 is drawn at _topPosition.
                RenderGroupInfo rgi = this._renderGroupStack[k];
                if (rgi.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                {
                    Section section = rgi.Group.SectionFooter;

                    DataScope oldDataScope = _scriptContext.SetDataScope(rgi.DataScope);
                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                        section.InternalCalculateSize(false, true);

                    if (section.Visible)
                    {
                        DoOnPrintSection(section);
                        SectionBrick brick = section.BuildBrick();
                        section.RefreshBrick(brick);
                        // Each footer starts at the current top and moves _topPosition to its
                        // bottom. The loop stops once the top reaches the space used by the bottom
                        // footers.
                        RenderSectionBrick(brick, _pageDesc, _leftPosition, _topPosition, _leftPosition + _pageRow.ColumnWidth, _topPosition + section.RenderHeight);
                        _topPosition = brick.Bottom;

                        SectionBrickProcessingFinished(brick);
                    }

                    _scriptContext.SetDataScope(oldDataScope);
                }
            }

            // A column that has bottom footers is counted as reaching the estimated page bottom.
            if (footerDrawnAtBottom)
                _maxColumnBottom = System.Math.Max(_maxColumnBottom, this._pageRow.EstimatePageBottomPosition);
            else
                _maxColumnBottom = System.Math.Max(_maxColumnBottom, _topPosition);
        }

        /// <summary>
        /// Places a section that may be wider than one page, splitting it across pages to the
        /// right. On every exit path _pageDesc is set back to the first page of the row.
        /// </summary>
        private void RenderSectionLeftToRight(SectionBrick sectionBrick, double top, double bottom)
        {
            // Without horizontal splitting, the whole section is given the width of all columns,
            // starting from the left margin of the current page.
            if (!this.BehaviorOptions.AllowHorizontalSplitting)
            {
                this.RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top
                    , _pageRow.ColumnWidth * _pageRow.Columns + _pageDesc.MarginLeft, bottom);
                return;
            }

            // Breaks are built over the full section width, from 0 to Width.
            sectionBrick.HBuildBreaks(this, _hBreaks, sectionBrick.Width, 0, 0, sectionBrick.Width);

            SplitPositionBase spb;
            SplitContext splitContext = new SplitContext(this);
            while (true)
            {
                // The usable width between the current page's margins; it is recomputed each pass
                // because HNewPage changes _pageDesc.
                double areaWidth = _pageDesc.PageWidth - _pageDesc.MarginLeft - _pageDesc.MarginRight;

                // Preferred break positions are tried first, but only when the first one fits on
                // the page.
                if (_hBreaks.Count > 0 && FC.LEQ(_hBreaks[0].Position, areaWidth))
                {
                    int i = 0;
                    spb = null;
                    // Tries each break in turn and stops at the first one past the usable width or
                    // the first one where the brick can split.
                    for (; i < _hBreaks.Count; i++)
                    {
                        if (FC.G(_hBreaks[i].Position, areaWidth))
                            break;
                        spb = sectionBrick.HFindSplitPosition(new RequestedSplitPosition(_hBreaks[i], areaWidth - _hBreaks[i].Position), splitContext);
                        if (spb != null)
                            break;
                    }

                    if (spb != null)
                    {
                        // HSplit returns the left part of the brick; the left part is rendered on
                        // this page, and the rest is measured again on the next page.
                        SectionBrick splitted = (SectionBrick)sectionBrick.HSplit(spb);
                        RenderSectionBrick(splitted, _pageDesc, _pageDesc.MarginLeft, top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);

                        // After moving to the next page, the breaks are rebuilt for the remaining
                        // brick, and RemoveMinAndMax is called with its width before the loop
                        // continues.
                        HNewPage();
                        _hBreaks.Clear();
                        sectionBrick.HBuildBreaks(this, _hBreaks, sectionBrick.Width, 0, 0, sectionBrick.Width);
                        _hBreaks.RemoveMinAndMax(sectionBrick.Width);
                        continue;
                    }

                    // Reaching this line means the first break fit and no split was found, so i is
                    // at least 1. If the last break tried lies exactly at the usable width, the
                    // rest is rendered between the row's top position and its estimated bottom.
                    if (FC.EQ(_hBreaks[i - 1].Position, areaWidth))
                    {
                        RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, _pageRow.TopPosition, _pageDesc.PageWidth - _pageDesc.MarginRight, _pageRow.EstimateBottomPosition);
                        _pageDesc = _pageRow.Pages[0];
                        return;
                    }
                }

                // If the remainder fits, it is rendered here and the method ends.
                if (sectionBrick.HIsFit(areaWidth))
                {
                    RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                    _pageDesc = _pageRow.Pages[0];
                    return;
                }

                // If no preferred break worked, a split is asked for at the usable width itself.
                spb = sectionBrick.HFindSplitPosition(new RequestedSplitPosition(areaWidth, 0), splitContext);
                if (spb != null)
                {
                    SectionBrick splitted = (SectionBrick)sectionBrick.HSplit(spb);
                    RenderSectionBrick(splitted, _pageDesc, _pageDesc.MarginLeft, top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                    HNewPage();
                    _hBreaks.Clear();
                    sectionBrick.HBuildBreaks(this, _hBreaks, sectionBrick.Width, 0, 0, sectionBrick.Width);
                    _hBreaks.RemoveMinAndMax(sectionBrick.Width);
                    continue;
                }

                // If no split is possible, keep-together constraints are turned off once and the
                // loop tries again. If that also fails, the remainder is rendered on this page as
                // it is.
                if (splitContext.HasKeepTogether())
                    splitContext.DisableKeepTogether();
                else break;
            }

            RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
            // The next section starts again on the leftmost page of the row.
            _pageDesc = _pageRow.Pages[0];
        }

        #endregion
    }
}
