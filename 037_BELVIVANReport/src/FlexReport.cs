/*
 * Holds a report's definition and its state while rendering, and places rendered section bricks
 * onto pages. Bricks go into columns, or across the pages of a page row, where a brick wider than
 * the printable width is split horizontally (RenderSectionLeftToRight). After each brick is
 * placed, UpdateOffsets rewrites the background and content offsets of its fragments so that split
 * pieces share one border and padding frame. PushPageRow turns a finished page row into pages
 * while holding _contentSyncObject, then raises page-count events outside that lock. The script
 * data scope is switched around each section render and restored afterwards. The nested Build type
 * parses and orders dotted four-part build numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents the main report object - a container for report fields and all global properties/methods of a report.
    /// </summary>
    public partial class FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
    {
        #region signature

        // signature object.
        private sealed class Build : IComparable
        {
            /// <summary>
            /// Splits the text on any run of dots, slashes, backslashes, colons or whitespace,
            /// keeps the first four parts and pads missing ones with "0". For example,
            /// "3.6.20091.52011" gives 3, 6, 20091, 52011 and "2.1" gives 2, 1, 0, 0. Parts after
            /// the fourth are ignored, and a part that is not an integer makes Convert.ToInt32
            /// throw a FormatException.
            /// </summary>
            public static Build ParseFromString(string buildString)
            {
                string r = "[.\\/\\:\\s]+";
                string[] parts = Regex.Split(buildString, r);

                int i = 0;
                System.Collections.Generic.List<object> valueParts = new System.Collections.Generic.List<object>();
                // Always yields exactly four entries, so indexes 0 to 3 below exist even for short
                // input.
                while (i < 4)
                {
                    valueParts.Add(i < parts.Length ? parts[i] : "0");
                    i++;
                }

                int v0 = System.Convert.ToInt32(valueParts[0]);
                int v1 = System.Convert.ToInt32(valueParts[1]);
                int v2 = System.Convert.ToInt32(valueParts[2]);
                int v3 = System.Convert.ToInt32(valueParts[3]);

                return new Build(v0, v1, v2, v3);
            }

            /// <summary>
            /// Stores the components from most to least significant; CompareTo depends on this
            /// order.
            /// </summary>
            public Build(int v0, int v1, int v2, int v3)
            {
                values = new int[]
                {
                    v0, v1, v2, v3
                };
            }

            /// <summary>
            /// Compares the components from the first onward, and the first one that differs
            /// decides. For example, 3.6.20091.52011 against 3.6.20100.0 returns -1 at the third
            /// component and never looks at the fourth. Anything that is not a Build, null
            /// included, counts as smaller, so this instance returns 1 for it.
            /// </summary>
            public int CompareTo(object other)
            {
                var o = other as Build;
                if (o == null)
                    return 1;

                for (int i = 0; i <= 3; i++)
                {
                    if (values[i] < o.values[i])
                        return -1;
                    if (values[i] > o.values[i])
                        return 1;
                }
                return 0;
            }

            // private stuff
            private readonly int[] values;
        }

        #endregion

        /// <summary>
        /// Unit in which report geometry is expressed, ninetieths of an inch.
        /// </summary>
        internal const UnitTypeEnum MeasurementUnits = UnitTypeEnum.NinetiethsInch;

        /// <summary>
        /// XML version text; s_FormatVersion pairs it with a build string.
        /// </summary>
        private const string c_ReportXmlVersion = "1.0";
        private const string c_FormatVersionElementName = "FormatVersion";

        #region Script Object Constants

        /// <summary>
        /// Fixed names for the report-level event scripts and the global script block. They are
        /// public but hidden from editor completion through EditorBrowsableState.Never.
        /// </summary>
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

        #endregion

        /// <summary>
        /// Name used for user-supplied scripts, hidden from editor completion like the names above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameUserScript = "User script";

        /// <summary>
        /// Static, so one feature set is shared by every FlexReport instance.
        /// </summary>
        private static FlexReport.DocumentSourceFeatures s_Features = new FlexReport.DocumentSourceFeatures();

        /// <summary>
        /// Five default section names, in this fixed order.
        /// </summary>
        private static string[] s_DefaultSections = new string[] { "Detail", "Header", "Footer", "PageHeader", "PageFooter" };

        private bool _exposeScriptObjects;
        private const bool c_DefDefaultRightToLeft = false;

        /// <summary>
        /// Defaults for the settings fields. Unless changed, script errors are ignored, DoEvents is
        /// on, and the data source name is "Main".
        /// </summary>
        private const int c_DefMaxPages = 0;
        private const GrowShrinkModeEnum c_DefGrowShrinkMode = GrowShrinkModeEnum.C1Report;
        private const bool c_DefIgnoreScriptErrors = true;
        private const bool c_DefExposeScriptObjects = false;
        private const bool c_DefDoEvents = true;
        private const int c_DefRecordsPerPage = 0;
        private const int c_DefLabelOffset = 0;
        private const string c_DefDataSourceName = "Main";

        #region private fields

        // report definition.
        private ReportFields _fields;
        private SectionCollection _sections;
        private GroupCollection _groups;
        private DataSourceCollection _dataSources;
        private FontHolder _font;

        // settings.
        private Layout _layout;
        private BehaviorOptions _behaviorOptions;
        private ReportInfo _reportInfo;
        private string _reportName;
        internal int _maxPages;

        // script code.
        internal string _onOpen;
        /// <summary>
        /// Script source for report events, held as plain strings.
        /// </summary>
        internal string _onClose;
        internal string _onNoData;
        internal string _onPage;
        internal string _onError;
        internal string _globalScripts;

        // misc.
        private object _tag;

        #endregion

        /// <summary>
        /// Shared by all instances; GetPropsTable returns it unless overridden.
        /// </summary>
        private static FlexReport.PropsTable<FlexReport> s_PropsTable = new FlexReport.PropsTable<FlexReport>();
        private const string c_AutoBookmarkPrefix = "@FLXR@";

        private static bool s_DefaultRightToLeft = false;
        private static string s_DefaultBasePath;
        internal const bool UseGdiCompatibleTextLayout = false;

        #region ** serialization

        /// <summary>
        /// Three ways to load report XML into a wrapper: from a stream, from XML text, or from a
        /// file path. Each one forwards to the matching XmlDocumentWrapper factory.
        /// </summary>
        private static BELVIVAN.Document.Serialization.XmlDocumentWrapperBase CreateXmlDocumentWrapper(System.IO.Stream ms)
        {
            return BELVIVAN.Document.Serialization.XmlDocumentWrapper.FromStream(ms);
        }

        private static BELVIVAN.Document.Serialization.XmlDocumentWrapperBase CreateXmlDocumentWrapper(string s)
        {
            return BELVIVAN.Document.Serialization.XmlDocumentWrapper.FromString(s);
        }

        private static BELVIVAN.Document.Serialization.XmlDocumentWrapperBase CreateXmlDocumentWrapperFromFile(string fileName)
        {
            return BELVIVAN.Document.Serialization.XmlDocumentWrapper.FromFile(fileName);
        }
        #endregion ** serialization

        private int _labelOffset;
        private GrowShrinkModeEnum _growShrinkMode;
        private int _recordsPerPage;
        /// <summary>
        /// These two take their c_Def values at field initialisation, so every new instance starts
        /// with DoEvents on and script errors ignored.
        /// </summary>
        private bool _doEvents = c_DefDoEvents;
        private bool _ignoreScriptErrors = c_DefIgnoreScriptErrors;
        private System.Net.NetworkCredential _credential;
        private string _dataSourceName;
        private System.Globalization.CultureInfo _culture;
        private Watermark _watermark;
        private Watermark _overlay;
        /// <summary>
        /// Nullable: null means no explicit value, which is what ShouldSerializeRightToLeft and
        /// ResetRightToLeft test and restore.
        /// </summary>
        private bool? _rightToLeft;
        private int _updateCounter;

        private bool _isGlobalScriptDirty = true;

        BELVIVAN.Report.ScriptEngine.ScriptEngine _scriptEngine;
        private BELVIVAN.Report.ScriptEngine.ReportScriptContext _scriptContext;

        private string _fileName;
        private string _basePath;


        // flags and counters.
        private BELVIVAN.Document.GraphicsHolder _measureGraphics;
        private bool _cancel;
        private bool _fireDocumentSourceEvents;
        private DataHandler _mainDataHandler;
        private GroupNodeList _mainGroupNodes;
        private DataSource _mainDataSource;
        /// <summary>
        /// The scope RenderPageHeaderFooterSection switches to, whatever scope is current.
        /// </summary>
        private DataScope _reportDataScope;
        private GroupPageInfo _currentGroupPageInfo;


        #region rendering state

        private IC1ReportOwner _owner;
        /// <summary>
        /// Lock object; PushPageRow holds it while appending pages to _renderContent.
        /// </summary>
        private Object _contentSyncObject;
        private FlexReport.Content _paginatedContent;
        private FlexReport.Content _nonPaginatedContent;
        /// <summary>
        /// PushPageRow writes pages only into _renderContent.
        /// </summary>
        private FlexReport.Content _activeContent;
        private FlexReport.Content _renderContent;

        /// <summary>
        /// _pageRow is the row of pages being filled, and _pageDesc is the page in it that receives
        /// the next brick. RenderSectionLeftToRight resets _pageDesc to the row's first page after
        /// each section.
        /// </summary>
        private FlexReport.PageRow _pageRow;
        private FlexReport.PageDesc _pageDesc;

        private int _column;
        private int _pageCount;

        private BELVIVAN.Report.Rendering.ColumnLayout _columnLayout;
        /// <summary>
        /// _topPosition, _leftPosition and _maxColumnBottom form the running layout cursor used by
        /// RenderRepeatedColumnFooters; _topPosition moves down past each footer drawn top-down.
        /// </summary>
        private double _columnTopPosition;
        private double _topPosition;
        private double _maxColumnBottom;
        private double _leftPosition;
        private bool _maxHeightAvailable;
        private BELVIVAN.Report.Rendering.BreakType _pendingBreak;
        private bool _renderingReportHeader;
        private bool _renderingReportFooter;
        private RenderGroupStack _renderGroupStack;
        /// <summary>
        /// _hBreaks is cleared and rebuilt for each remainder brick that RenderSectionLeftToRight
        /// splits.
        /// </summary>
        private BELVIVAN.Report.Rendering.Breaks _vBreaks;
        private BELVIVAN.Report.Rendering.Breaks _hBreaks;
        private DataScope _lastPageDataScope;
        private int _lastPageGlobalBookmark;
        #endregion // rendering state
        private List<ISecondPassRenderer> _secondPassRenderers;
        private BELVIVAN.Report.Rendering.ReportOutlinesBuilder _outlinesBuilder;
        private Size _nonPaginatedSize;
        private int _autoBookmarkId;

        /// <summary>
        /// Virtual, so a derived report can supply a different property table than the shared
        /// static one.
        /// </summary>
        internal virtual BELVIVAN.Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Empty virtual hooks that a derived class can override to write or read its own
        /// properties.
        /// </summary>
        protected virtual void Write(BELVIVAN.Document.Serialization.C1WriterBase writer)
        {
        }

        protected virtual void ReadProp(BELVIVAN.Document.Serialization.C1ReaderBase reader)
        {
        }

        #region Serialization

        /// <summary>
        /// Reads an element of an unknown field type into a TextField. The TextField's text is the
        /// formatted unsupported-type message naming typeName, and the element's properties are
        /// then deserialized into it, so reading can continue past the unknown field.
        /// </summary>
        private object ReadUnknownField(BELVIVAN.Document.Serialization.C1ReaderBase reader, string typeName)
        {
            TextField f = new TextField();
            // For example, a type name "Foo" is inserted into the Strings.UnsupportedFieldType
            // format at its placeholder.
            f.Text = (ScriptObjectValue)string.Format(Strings.UnsupportedFieldType, typeName);
            new FieldBase.PropsTable<TextField>().Deserialize(reader, f);
            return f;
        }



        /// <summary>
        /// The private ShouldSerializeX/ResetX pairs follow the component-model naming pattern, so
        /// designers and property descriptors find them by name; renaming one half separates it
        /// from its property. RightToLeft is written only when explicitly set, and resetting
        /// returns it to unset.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        /// <summary>
        /// Report info, layout, behavior options, watermark, overlay and font each decide for
        /// themselves whether they differ from their defaults and how they reset.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private bool ShouldSerializeReportInfo()
        {
            return _reportInfo.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private void ResetReportInfo()
        {
            _reportInfo.Clear();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private bool ShouldSerializeLayout()
        {
            return _layout.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private void ResetLayout()
        {
            _layout.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private bool ShouldSerializeBehaviorOptions()
        {
            return _behaviorOptions.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private void ResetBehaviorOptions()
        {
            _behaviorOptions.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private bool ShouldSerializeWatermark()
        {
            return _watermark.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private void ResetWatermark()
        {
            _watermark.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private bool ShouldSerializeOverlay()
        {
            return _overlay.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private void ResetOverlay()
        {
            _overlay.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscateAttribute]
        private void ResetFont()
        {
            _font.Reset();
        }

        private static BELVIVAN.Document.Serialization.C1FormatVersion s_FormatVersion = new BELVIVAN.Document.Serialization.C1FormatVersion(c_ReportXmlVersion, "1.0.0.0");

        #endregion // Serialzation

        #region rendering

        private BELVIVAN.Document.Util.C1DXTextMeasurementContext _measureContext;

        #endregion rendering


        // constructor.
        public FlexReport()
        {
            // Validates the licence for this type and instance; the ShouldNag result decides
            // whether AddNagWatermark is set.
            var vld = C1.Util.Licensing.ProviderInfo.Validate(typeof(BELVIVAN.Report.FlexReport), this);
            this.AddNagWatermark = vld.ShouldNag;
        }

        /// <summary>
        /// Creates the three error styles on the first call only; later calls return at the null
        /// check.
        /// </summary>
        private void InitErrorStyles()
        {
            if (_errorStyle != null)
                return;

            // Create error visualization styles
            _errorStyle = new BELVIVAN.Document.Style() { Owner = RenderDocument.Style.Children };
            // The caption and text styles below set Parents to this style. Each overrides one
            // value: the caption its font size (12), the text its color (red).
            _errorStyle.FontName = "Arial";
            _errorStyle.FontSize = 10;
            // Culture and direction are read once, on the first call. Later changes to the
            // report's values do not reach these styles, because the early return skips
            // recreation.
            _errorStyle.Culture = ActualCulture;
            _errorStyle.RightToLeft = ActualRightToLeft;
            _errorStyle.ForeColor = BELVIVAN.Core.ColorEx.Black;
            _errorStyle.Borders = new Border(15, BELVIVAN.Core.ColorEx.Red, DashStyle.Solid);

            _errorCaptionStyle = new BELVIVAN.Document.Style() { Owner = _errorStyle.Children };
            _errorCaptionStyle.FontSize = 12;
            _errorCaptionStyle.Parents = _errorStyle;

            _errorTextStyle = new BELVIVAN.Document.Style() { Owner = _errorStyle.Children };
            _errorTextStyle.ForeColor = BELVIVAN.Core.ColorEx.Red;
            _errorTextStyle.Parents = _errorStyle;
        }

        /// <summary>
        /// Both handlers only forward to OnReportDefinitionChanged, so a change in report info or
        /// font is treated like any other definition change.
        /// </summary>
        private void ReportInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnReportDefinitionChanged();
        }

        private void FontPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnReportDefinitionChanged(); 
        }

        private BELVIVAN.Document.Style _errorStyle;
        private BELVIVAN.Document.Style _errorCaptionStyle;
        private BELVIVAN.Document.Style _errorTextStyle;

        /// <summary>
        /// Gets a unique name from the prefix and adds the image to the dictionary before returning
        /// it, so the next call with the same prefix gets a different name.
        /// </summary>
        internal BELVIVAN.Document.DictionaryImage GetDictionaryImage(string prefix)
        {
            var obj = new BELVIVAN.Document.DictionaryImage(RenderDocument.Dictionary.GetUniqueName(prefix));
            RenderDocument.Dictionary.Add(obj);
            return obj;
        }

        #region columnar reports rendering

        /// <summary>
        /// Gives each fragment of a brick split into rows and cells offsets into one shared frame,
        /// so background and borders are laid out as if the pieces were one object. The first pass
        /// sets each row's height to its tallest fragment and its width to the sum of its widths.
        /// Half borders and padding are subtracted on the outer edges, or on every edge when the
        /// split mode is not Split. fullSize is the widest row by the summed heights; contentSize
        /// is the same without padding. A brick without CommonInfo is left untouched.
        /// </summary>
        private void UpdateOffsets(BELVIVAN.Report.Rendering.BrickBase brick)
        {
            if (brick.CommonInfo == null)
                return;

            var info = brick.CommonInfo;
            var renderObject = brick.RenderObject;

            var border = renderObject.Style.GetBorder();
            Thickness halfBorder = new Thickness(border.Left.ActualWidth / 2, border.Top.ActualWidth / 2, border.Right.ActualWidth / 2, border.Bottom.ActualWidth / 2);
            Thickness padding = renderObject.Style.Padding;

            var vBorders = new double[info.Rows.Count];
            var vPadding = new double[info.Rows.Count];

            Size fullSize  = BELVIVAN.Document.Utils.ZeroSize;
            Size contentSize = BELVIVAN.Document.Utils.ZeroSize;
            {
                for (int i = 0; i < info.Rows.Count; i++)
                {
                    var row = info.Rows[i];
                    double height = 0;
                    double width = 0;

                    for (int j = 0; j < row.Count; j++)
                    {
                        var rf = row[j].RenderFragment;
                        height = System.Math.Max(height, rf.Bounds.Height);
                        width += rf.Bounds.Width;
                    }
                    double bottomBorder = height;
                    double bottomPadding = height;

                    // The top is trimmed only on the first row when rows are split; otherwise
                    // every row loses both top and bottom half borders and padding.
                    if (i == 0 || renderObject.BordersSplitVertMode != BordersSplitMode.Split)
                    {
                        bottomBorder -= halfBorder.Top;
                        bottomPadding -= halfBorder.Top + padding.Top;
                    }
                    if (i == (brick.CommonInfo.Rows.Count - 1) || renderObject.BordersSplitVertMode != BordersSplitMode.Split)
                    {
                        bottomBorder -= halfBorder.Bottom;
                        bottomPadding -= halfBorder.Bottom + padding.Bottom;
                    }

                    double rightBorder = width - halfBorder.Left - halfBorder.Right;
                    double rightPadding = width - halfBorder.Left - halfBorder.Right - padding.Left - padding.Right;

                    // Worked example: not Split, one row of widths 100 and 50, half borders of 5,
                    // no padding. rightBorder = 150 - 10 = 140, then 140 - (2 - 1) * 10 = 130,
                    // which matches the per-cell widths 90 + 40 computed in the second pass.
                    if (renderObject.BordersSplitHorzMode != BordersSplitMode.Split)
                    {
                        rightBorder -= (row.Count - 1) * (halfBorder.Left + halfBorder.Right);
                        rightPadding -= (row.Count - 1) * (halfBorder.Left + halfBorder.Right + padding.Left + padding.Right);
                    }

                    fullSize.Width = System.Math.Max(fullSize.Width, rightBorder);
                    contentSize.Width = System.Math.Max(contentSize.Width, rightPadding);

                    vBorders[i] = bottomBorder;
                    vPadding[i] = bottomPadding;

                    fullSize.Height += bottomBorder;
                    contentSize.Height += bottomPadding;
                }
            }

            double vBordersStart = 0;
            double vPaddingStart = 0;

            for(int i = 0; i < info.Rows.Count; i++)
            {
                var row = info.Rows[i];
                var bordersOffsets = new Thickness();
                
                // Offsets are the negative distance back to the frame's start and the extent left
                // after this piece. For stacked rows of heights 30 and 20, row 0 gets Top 0 and
                // Bottom 50 - 30 = 20, and row 1 gets Top -30 and Bottom 50 - 30 - 20 = 0.
                bordersOffsets.Top = vBordersStart;
                bordersOffsets.Bottom = fullSize.Height + vBordersStart - vBorders[i];

                var paddingOffsets = new Thickness();

                // In each direction, content offsets stay zero unless the brick sets
                // VUseContentOffset or HUseContentOffset.
                if (brick.VUseContentOffset)
                {
                    paddingOffsets.Top = vPaddingStart;
                    paddingOffsets.Bottom = contentSize.Height + vPaddingStart - vPadding[i];
                }

                vBordersStart -= vBorders[i];
                vPaddingStart -= vPadding[i];

                double hBordersStart = 0;
                double hPaddingStart = 0;

                for(int j = 0; j < row.Count; j++)
                {
                    var rf = row[j].RenderFragment;
                    double fullWidth = rf.Bounds.Width;
                    double contentWidth = rf.Bounds.Width;

                    if (j == 0 || renderObject.BordersSplitHorzMode != BordersSplitMode.Split)
                    {
                        fullWidth -= halfBorder.Left;
                        contentWidth -= halfBorder.Left + padding.Left;
                    }
                    if (j == (row.Count - 1) || renderObject.BordersSplitHorzMode != BordersSplitMode.Split)
                    {
                        fullWidth -= halfBorder.Right;
                        contentWidth -= halfBorder.Right + padding.Right;
                    }

                    // With the widths 90 and 40 from above, cell 0 gets Left 0 and Right 130 - 90
                    // = 40, and cell 1 gets Left -90 and Right 130 - 90 - 40 = 0.
                    bordersOffsets.Left = hBordersStart;
                    bordersOffsets.Right = fullSize.Width + hBordersStart - fullWidth;

                    if (brick.HUseContentOffset)
                    {
                        paddingOffsets.Left = hPaddingStart;
                        paddingOffsets.Right = contentSize.Width + hPaddingStart - contentWidth;
                    }
                    hBordersStart -= fullWidth;
                    hPaddingStart -= contentWidth;

                    // Thickness is a value type, so each assignment stores a copy. Reusing
                    // bordersOffsets and paddingOffsets for the next cell does not change
                    // fragments already assigned.
                    rf.BackgroundOffset = bordersOffsets;
                    rf.ContentOffset = paddingOffsets;
                }
            }

            // CommonInfo is cleared only after all offsets are written; children are then handled
            // by recursion, and a child without CommonInfo returns at the first check.
            foreach (var row in info.Rows)
            {
                foreach (var cell in row)
                {
                    cell.CommonInfo = null;

                    if (cell.HasChildren)
                    {
                        foreach (var child in cell.Children)
                        {
                            UpdateOffsets(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called after each RenderSectionBrick in this file, so a placed section brick always has
        /// its final offsets.
        /// </summary>
        private void SectionBrickProcessingFinished(BELVIVAN.Report.Rendering.SectionBrick brick)
        {
            UpdateOffsets(brick);
        }


        /// <summary>
        /// Turns one row of laid-out page descriptions into pages of the render content. Pages are
        /// created and appended under _contentSyncObject, and events are raised only after the lock
        /// is released.
        /// </summary>
        private void PushPageRow(FlexReport.PageRow pageRow)
        {
            int firstPageIndex;

            lock (_contentSyncObject)
            {
                RenderSection section;
                // All pages share the body's first RenderSection; one is created when the body has
                // none.
                if (_renderContent.Document.Body.Sections.Count > 0)
                    section = _renderContent.Document.Body.Sections[0];
                else
                {
                    section = new RenderSection();
                    _renderContent.Document.Body.Sections.Add(section);
                }

                // Index of the first new page, taken before any page is appended, so OnPagesLoaded
                // receives exactly the range added here. Each page's PageIndex is its position at
                // the moment it is added.
                firstPageIndex = _renderContent.Pages.Count;
                foreach (var page in pageRow.Pages)
                {
                    // X, width and left/right margins come from the page; Y, height and top/bottom
                    // margins come from the row, so every page in a row shares its vertical
                    // geometry.
                    C1Page c1Page = new C1Page(RenderDocument);
                    c1Page.Owner = this;
                    c1Page.PageIndex = _renderContent.Pages.Count;
                    c1Page.X = page.PageX;
                    c1Page.Y = pageRow.PageY;
                    c1Page.PageNo = page.PageNo;
                    c1Page.PageCount = page.PageCount;
                    c1Page.FullWidth = page.PageWidth;
                    c1Page.FullHeight = pageRow.PageHeight;
                    c1Page.Margins = new Thickness(page.MarginLeft, pageRow.MarginTop, page.MarginRight, pageRow.MarginBottom);

                    RenderSectionFragment sectionFragment = new RenderSectionFragment(section);
                    sectionFragment.Bounds = new Rect(0, 0, c1Page.FullWidth, c1Page.FullHeight);

                    c1Page.Fragments.Add(sectionFragment);

                    // The watermark fragment is added before the section bricks and the overlay
                    // after them, so in ChildFragments the watermark precedes the content and the
                    // overlay follows it.
                    var renderedWatermark = _watermark.Render(c1Page, "Watermark");
                    if (renderedWatermark != null)
                    {
                        section.ChildObjects.Add(renderedWatermark.RenderObject);
                        sectionFragment.ChildFragments.Add(renderedWatermark);
                    }

                    foreach (var sectionBrick in page.Sections)
                    {
                        // A render object that already has an owner is not added again; only its
                        // fragment is attached to this page.
                        if (sectionBrick.RenderObject.Owner == null)
                        {
                            section.ChildObjects.Add(sectionBrick.RenderObject);
                        }

                        sectionFragment.ChildFragments.Add(sectionBrick.RenderFragment);
                    }

                    renderedWatermark = _overlay.Render(c1Page, "Overlay");
                    if (renderedWatermark != null)
                    {
                        section.ChildObjects.Add(renderedWatermark.RenderObject);
                        sectionFragment.ChildFragments.Add(renderedWatermark);
                    }

                    _renderContent.Pages.Add(c1Page);
                }
            }

            // Page count and page-load notifications are sent only when _fireDocumentSourceEvents
            // is set; base.PageCount grows by the number of pages in the row.
            if (_fireDocumentSourceEvents)
            {
                base.PageCount += pageRow.Pages.Count;
                base.FirePageCountChanged();
                OnPagesLoaded(firstPageIndex, pageRow.Pages.Count);
            }
        }


        /// <summary>
        /// Renders a page header or footer in the report-wide data scope and restores the previous
        /// scope afterwards. The print hook runs before the brick is built and refreshed, and
        /// offsets are fixed only after the brick is rendered.
        /// </summary>
        private void RenderPageHeaderFooterSection(Section section, double left, double top, double right, double bottom)
        {
            var prevScope = _scriptContext.SetDataScope(_reportDataScope);

            DoOnPrintSection(section);
            var brick = section.BuildBrick();
            section.RefreshBrick(brick);
            RenderSectionBrick(brick, _pageDesc, left, top, right, bottom);
            SectionBrickProcessingFinished(brick);

            _scriptContext.SetDataScope(prevScope);
        }

        /// <summary>
        /// Draws the group footers repeated for the current column, in two passes. Pass one walks
        /// the group stack from innermost outward and stacks bottom-anchored footers upward from
        /// the estimated page bottom; it stops at the first column-repeated footer that is not
        /// bottom-anchored. Pass two draws column-repeated footers from outermost inward, top-down
        /// from _topPosition, and stops once FC.L(_topPosition, bottomPosition) is false. Entries
        /// with other repeat types are skipped in both passes.
        /// </summary>
        private void RenderRepeatedColumnFooters()
        {
            bool hasFooters = false;
            double bottomPosition = _pageRow.EstimatePageBottomPosition;

            // If pass one never breaks, i ends at -1 and pass two draws nothing.
            int i = _renderGroupStack.Level - 1;
            for (; i >= 0; i--)
            {
                var rgi = _renderGroupStack[i];
                if (rgi.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                {
                    Section section = rgi.Group.SectionFooter;

                    if (!section.PrintAtPageBottom)
                        break;

                    // hasFooters becomes true even when the section later proves not visible.
                    hasFooters = true;

                    var prevScope = _scriptContext.SetDataScope(rgi.DataScope);

                    // With FireOnFormatForEachInstanceOfRepeatedGroupSection set, the size is
                    // recalculated for each repeated instance before Visible and RenderHeight are
                    // read.
                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                    {
                        section.InternalCalculateSize(false, true);
                    }

                    if (section.Visible)
                    {
                        DoOnPrintSection(section);
                        var brick = section.BuildBrick();
                        section.RefreshBrick(brick);
                        var height = section.RenderHeight;

                        // Example: with the page bottom at 1000 and footers of height 60 then 40,
                        // the first is drawn at 940 to 1000 and the second at 900 to 940, leaving
                        // bottomPosition at 900.
                        RenderSectionBrick(brick, _pageDesc, _leftPosition, bottomPosition - height, _leftPosition + _pageRow.ColumnWidth, bottomPosition);

                        bottomPosition -= height;
                        SectionBrickProcessingFinished(brick);
                    }

                    _scriptContext.SetDataScope(prevScope);
                }
            }

            // Runs up to i inclusive, so the footer that stopped pass one is drawn here, top-down.
            for (int j = 0; j <= i; j++)
            {
                if (!Rendering.FC.L(_topPosition, bottomPosition))
                    break;

                var rgi = _renderGroupStack[j];
                if (rgi.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                {
                    Section section = rgi.Group.SectionFooter;
                    var prevScope = _scriptContext.SetDataScope(rgi.DataScope);

                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                    {
                        section.InternalCalculateSize(false, true);
                    }

                    if (section.Visible)
                    {
                        DoOnPrintSection(section);
                        var brick = section.BuildBrick();
                        section.RefreshBrick(brick);

                        RenderSectionBrick(brick, _pageDesc,
                            _leftPosition, _topPosition,
                            _leftPosition + _pageRow.ColumnWidth, _topPosition + section.RenderHeight);

                        _topPosition = brick.Bottom;
                        SectionBrickProcessingFinished(brick);
                    }

                    _scriptContext.SetDataScope(prevScope);
                }
            }

            // A column with bottom-anchored footers counts as filled to the page bottom; otherwise
            // its bottom is where the last top-down footer ended.
            if (hasFooters)
                _maxColumnBottom = System.Math.Max(_maxColumnBottom, _pageRow.EstimatePageBottomPosition);
            else
                _maxColumnBottom = System.Math.Max(_maxColumnBottom, _topPosition);
        }
        #endregion // columnar reports rendering

        #region linear reports rendering

        /// <summary>
        /// Places one section brick across the pages of the current row, splitting it horizontally
        /// where it is wider than a page's printable width.
        /// </summary>
        private void RenderSectionLeftToRight(BELVIVAN.Report.Rendering.SectionBrick sectionBrick,
                                              double top, double bottom)
        {

            // Without horizontal splitting, the brick gets the full width of all columns, starting
            // at the left margin, however wide it is.
            if (!BehaviorOptions.AllowHorizontalSplitting)
            {
                RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top, _pageRow.ColumnWidth * _pageRow.Columns + _pageDesc.MarginLeft, bottom);
                return;
            }

            // Breaks are the candidate horizontal split positions across the brick's full width.
            // They are rebuilt after every split, because the remaining brick is a different
            // brick.
            sectionBrick.HBuildBreaks(this, _hBreaks, sectionBrick.Width, 0, 0, sectionBrick.Width);

            var splitContext = new BELVIVAN.Report.Rendering.SplitContext(this);

            Rendering.SplitPositionBase split;

            while (true)
            {
                // Printable width of one page; every split is sought at or before this position.
                double rightPosition = _pageDesc.PageWidth - _pageDesc.MarginLeft - _pageDesc.MarginRight;

                if (_hBreaks.Count > 0 && Rendering.FC.LEQ(_hBreaks[0].Position, rightPosition))
                {
                    int i = 0;
                    split = null;

                    // Tries each break up to the printable width, in order, and takes the first
                    // one the brick accepts; the requested extra width is the distance from that
                    // break to the right edge. If none is accepted, i ends one past the last break
                    // inside the width, so _hBreaks[i - 1] is that break. i is at least 1 because
                    // break 0 passed the check above.
                    for (; i < _hBreaks.Count && Rendering.FC.LEQ(_hBreaks[i].Position, rightPosition); i++)
                    {
                        split = sectionBrick.HFindSplitPosition(new Rendering.RequestedSplitPosition(_hBreaks[i], rightPosition - _hBreaks[i].Position), splitContext);

                        if (split != null)
                        {
                            break;
                        }
                    }

                    if (split != null)
                    {

                        // The left part goes on the current page; HNewPage moves to the next page
                        // of the row, and the remainder continues there with rebuilt breaks
                        // trimmed by RemoveMinAndMax.
                        var firstPart = (Rendering.SectionBrick)sectionBrick.HSplit(split);

                        RenderSectionBrick(firstPart, _pageDesc, _pageDesc.MarginLeft, top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);

                        HNewPage();
                        _hBreaks.Clear();
                        sectionBrick.HBuildBreaks(this, _hBreaks, sectionBrick.Width, 0, 0, sectionBrick.Width);

                        _hBreaks.RemoveMinAndMax(sectionBrick.Width);

                        continue;
                    }
                    else if (Rendering.FC.EQ(_hBreaks[i - 1].Position, rightPosition))
                    {
                        RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, _pageRow.TopPosition, _pageDesc.PageWidth - _pageDesc.MarginRight, _pageRow.EstimateBottomPosition);
                        _pageDesc = _pageRow.Pages[0];
                        return;
                    }
                }

                // A brick that fits is rendered on the current page, and _pageDesc goes back to
                // the row's first page so the next section starts there.
                if (sectionBrick.HIsFit(rightPosition))
                {
                    RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                    _pageDesc = _pageRow.Pages[0];
                    return;
                }

                // Next tries splitting exactly at the printable width, with no extra width
                // requested.
                split = sectionBrick.HFindSplitPosition(new Rendering.RequestedSplitPosition(rightPosition, 0), splitContext);

                if (split != null)
                {
                    Rendering.SectionBrick firstPart;

                    firstPart = (Rendering.SectionBrick)sectionBrick.HSplit(split);

                    RenderSectionBrick(firstPart, _pageDesc, _pageDesc.MarginLeft, top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);

                    HNewPage();
                    _hBreaks.Clear();
                    sectionBrick.HBuildBreaks(this, _hBreaks, sectionBrick.Width, 0, 0, sectionBrick.Width);

                    _hBreaks.RemoveMinAndMax(sectionBrick.Width);
                    continue;
                }

                // As a last resort, keep-together rules are switched off and the search repeats.
                // Once none remain and no split is found, the loop ends and the brick is rendered
                // unsplit even though it does not fit.
                if (splitContext.HasKeepTogether())
                {
                    splitContext.DisableKeepTogether();
                    continue;
                }

                break;
            }
            RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
            _pageDesc = _pageRow.Pages[0];
        }

        /// <summary>
        /// Uses the same two-pass layout as the column footers, for page-wide repeated footers in
        /// list order and without a repeat-type filter. Each section's state is reset before its
        /// brick is built. Rendering goes through RenderSectionLeftToRight, so a wide footer can
        /// split across the pages of the row. topPosition and bottomPosition are local copies; the
        /// caller's values are not changed.
        /// </summary>
        private void RenderRepeatedPageFooters(List<IRepeatedFooter> repeatedFooters, double topPosition, double bottomPosition)
        {
            int i = repeatedFooters.Count - 1;
            for (; i >= 0; i--)
            {
                IRepeatedFooter rf = repeatedFooters[i];
                if (!rf.Section.PrintAtPageBottom)
                    break;

                Section section = rf.Section;
                var prevScope = _scriptContext.SetDataScope(rf.DataScope);

                if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                {
                    section.InternalCalculateSize(false, true);
                }

                if (section.Visible)
                {
                    DoOnPrintSection(section);
                    section.ResetState();
                    var brick = section.BuildBrick();
                    section.RefreshBrick(brick);
                    var height = section.RenderHeight;

                    RenderSectionLeftToRight(brick, bottomPosition - height, bottomPosition);

                    bottomPosition -= height;
                    SectionBrickProcessingFinished(brick);
                }

                _scriptContext.SetDataScope(prevScope);
            }

            // j runs through i inclusive, so the footer that ended pass one is drawn here from the
            // top.
            for (int j = 0; j <= i; j++)
            {
                if (!Rendering.FC.L(topPosition, bottomPosition))
                    break;

                IRepeatedFooter rf = repeatedFooters[j];

                Section section = rf.Section;
                var prevScope = _scriptContext.SetDataScope(rf.DataScope);

                if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                {
                    section.InternalCalculateSize(false, true);
                }

                if (section.Visible)
                {
                    DoOnPrintSection(section);
                    section.ResetState();
                    var brick = section.BuildBrick();
                    section.RefreshBrick(brick);

                    RenderSectionLeftToRight(brick, topPosition, bottomPosition);

                    topPosition = brick.Bottom;
                    SectionBrickProcessingFinished(brick);
                }

                _scriptContext.SetDataScope(prevScope);
            }
        }
        #endregion

        #region ** private fields

        // settings - misc.
        private static BELVIVAN.Document.MeasurementDevice s_MeasurementDevice = BELVIVAN.Document.MeasurementDevice.Monitor;
        /// <summary>
        /// Static, so the measurement device (Monitor by default) and the printer name are shared
        /// by every report in the process.
        /// </summary>
        private static string s_MeasurementPrinterName;
        #endregion ** private fields

        #region ** client utilities

        /// <summary>
        /// Nullable static that stays null until a value is assigned.
        /// </summary>
        static bool? _isEnterpriseLicense;
        /// <summary>
        /// Parsed once at type initialisation; by the rules of ParseFromString it holds 3, 6,
        /// 20091, 52011 for comparisons through CompareTo.
        /// </summary>
        static Build s_LineSpacingBuild = Build.ParseFromString("3.6.20091.52011");

        #endregion client utilities
    }
}
