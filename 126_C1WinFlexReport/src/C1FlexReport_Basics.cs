/*
 * Holds one part of the report component: its format and script-name constants, the static
 * defaults set up once per process, the per-instance definition and rendering state, and the
 * design-time serialization hooks. Rendering runs through these helpers in a fixed order. A
 * section is built into a SectionBrick and placed on the current page, and
 * RenderSectionLeftToRight splits it across pages when it is too wide. UpdateOffsets then computes
 * background and content offsets for the fragments a split produced. PushPageRow turns a finished
 * row of page descriptions into document pages under a lock and then raises the page events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

using C1.Util.Licensing;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

using C1.Win.FlexReport.Rendering;

using Interop = C1.Win.Interop;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// <para>The <b>C1FlexReport</b> class allows designing XML based downloadable report templates at design time and rendering them at run time using customized data.</para>
	/// <para>The report definition and the data can be set separately thus making the same report definition using different data sources possible. Optionally the <see cref="Rendering.RenderText" qualifyHint="true"/> event provides a way to intercept the report rendering process and replace various telements of the report with  custom code.</para>
	/// </summary>
	/// <remarks><para>Report definition added to the control can be rendered, optionally with data, using one of the <b>Render*</b>. The resulting document can be accessed via the <see cref="C1DocumentSource.Document" qualifyHint="true"/> property of type <see cref="C1.Win.C1Document.C1Document" qualifyHint="true"/> which can be saved in various formats using <see cref="C1.Win.C1Document.C1DocumentSource.Save" qualifyHint="true"/> . The same <see cref="C1.Win.C1Document.C1Document" qualifyHint="true"/> object can be used with <see cref="C1.Win.C1Document.C1DocumentView.DocumentSource" qualifyHint="true"/> , allowing for flexible use of various parts of <b>VelteNor Doc</b> library.</para><para>For convenience a number of helper methods used to save the rendered document in various formats directly from the control is provided, that is <see cref="M:RenderToFile" qualifyHint="true"/>, <see cref="M:RenderToStream" qualifyHint="true"/> and similar.</para>
	/// <para>In order to speed up rendering, the report can be broken up into parts and processed in parallel by the system threads. (See <see cref="M:RenderAsync" qualifyHint="true"/>, <see cref="M:BeginRender" qualifyHint="true"/>.)</para>
	/// </remarks>
	[LicenseProvider]
	[Designer(typeof(C1.Win.FlexReport.Design.C1FlexReportDesigner))]
	[ToolboxBitmap(typeof(C1FlexReport), "C1FlexReport.png")]
	[C1Description("C1FlexReport", "Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.")]
	[DefaultProperty("ReportName")]
	public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
		internal const UnitTypeEnum MeasurementUnits = UnitTypeEnum.Document;

		/// <summary>
		/// Used with the assembly version to build s_FormatVersion in the static constructor.
		/// </summary>
		private const string c_ReportXmlVersion = "1.0";
		private const string c_FormatVersionElementName = "FormatVersion";

		#region Standard script names

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_ScriptNameReportOnError = "Report.OnError";

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_ScriptNameReportOnNoData = "Report.OnNoData";

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_ScriptNameReportOnOpen = "Report.OnOpen";

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_ScriptNameReportOnPage = "Report.OnPage";

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_ScriptNameGlobalScripts = "Report.GlobalScripts";

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_ScriptNameOnClose = "Report.OnClose";

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_ScriptNameUserScript = "User script";

		#endregion // Standard script names

		/// <summary>
		/// One instance shared by every report in the process.
		/// </summary>
		static private C1FlexReport.DocumentSourceFeatures s_Features = new C1FlexReport.DocumentSourceFeatures();

		private const bool c_DefDefaultRightToLeft = false;
		private const string c_AutoBookmarkPrefix = "@FLXR@";

		/// <exclude/>
		internal const bool UseGdiCompatibleTextLayout = false;

		/// <summary>
		/// Default values for instance settings; c_DefIgnoreScriptErrors seeds _ignoreScriptErrors
		/// below.
		/// </summary>
		private const int c_DefMaxPages = 0;
		private const GrowShrinkModeEnum c_DefGrowShrinkMode = GrowShrinkModeEnum.C1Report;
		private const bool c_DefIgnoreScriptErrors = true;
		private const bool c_DefExposeScriptObjects = false;
		private const bool c_DefDoEvents = true;
		private const int c_DefRecordsPerPage = 0;
		private const int c_DefLabelOffset = 0;
		private const string c_DefDataSourceName = "Main";

		#region Static fields

		/// <summary>
		/// Filled by the static constructor with five standard section names.
		/// </summary>
		private static string[] s_DefaultSections;
		private static C1FormatVersion s_FormatVersion;
		private static C1FlexReport.PropsTable<C1FlexReport> s_PropsTable;
		static private bool s_DefaultRightToLeft;
		private static string s_DefaultBasePath;
		private static C1.Win.C1Document.MeasurementDevice s_MeasurementDevice;
		private static string s_MeasurementPrinterName;
		private static System.Nullable<bool> _isEnterpriseLicense;
		/// <summary>
		/// Every entry is lowercase, and List&lt;string&gt;.Contains compares with case, so a name
		/// must be lowercased before it is looked up here.
		/// </summary>
		private static readonly List<string> s_CustomFieldsAliases;
		/// <summary>
		/// Parsed once in the static constructor from a fixed build string.
		/// </summary>
		private static C1FlexReport.Build s_LineSpacingBuild;

		#endregion // Static fields

		#region Fields

		private bool _exposeScriptObjects;
		private ReportFields _fields;
		private SectionCollection _sections;
		private GroupCollection _groups;
		private DataSourceCollection _dataSources;
		private FontHolder _font;
		private Layout _layout;
		private BehaviorOptions _behaviorOptions;
		private ReportInfo _reportInfo;
		private string _reportName;

		/// <summary>
		/// Script source for each report-level event; the c_ScriptName* constants above name the
		/// same events.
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
		/// <summary>
		/// Null means no explicit value: ShouldSerializeRightToLeft reports HasValue and
		/// ResetRightToLeft sets it back to null.
		/// </summary>
		private System.Nullable<bool> _rightToLeft;
		private int _updateCounter;

		private C1.Win.FlexReport.ScriptEngine.ScriptEngine _scriptEngine;
		private C1.Win.FlexReport.ScriptEngine.ReportScriptContext _scriptContext;

		private string _fileName;
		private string _basePath;

		private C1.Win.C1Document.GraphicsHolder _measureGraphics;
		private C1.Win.C1Document.Util.C1DXTextMeasurementContext _measureContext;

		private bool _cancel;
		private bool _fireDocumentSourceEvents;

		private DataHandler _mainDataHandler;
		private GroupNodeList _mainGroupNodes;
		private DataSource _mainDataSource;
		/// <summary>
		/// Data scope at report level; RenderPageHeaderFooterSection switches the script context to
		/// it while page headers and footers are rendered.
		/// </summary>
		private DataScope _reportDataScope;
		private GroupPageInfo _currentGroupPageInfo;
		private IC1ReportOwner _owner;

		/// <summary>
		/// Lock object that PushPageRow holds while it changes the sections and pages of
		/// _renderContent.
		/// </summary>
		private object _contentSyncObject;
		private Content _paginatedContent;
		private Content _nonPaginatedContent;
		private Content _activeContent;
		/// <summary>
		/// Sets/gets variable reffering to current render object.
		/// </summary>
		private Content _renderContent;

		/// <summary>
		/// Current <see cref="PageRow"/>.
		/// </summary>
		private PageRow _pageRow;

		/// <summary>
		/// Desription of current page.
		/// </summary>
		private PageDesc _pageDesc;

		/// <summary>
		/// Currently rendered column.
		/// </summary>
		/// <remarks>Column counting starts from 0.</remarks>
		private int _column;
		private int _pageCount;

		private ColumnLayout _columnLayout;
		/// <summary>
		/// Vertical positions in document units; the repeated-footer code moves _topPosition down
		/// to each rendered brick's Bottom and raises _maxColumnBottom to the lowest point reached.
		/// </summary>
		private double _columnTopPosition;
		private double _topPosition;
		private double _maxColumnBottom;
		private double _leftPosition;
		private bool _maxHeightAvailable;
		private BreakType _pendingBreak;
		private bool _renderingReportHeader;
		private bool _renderingReportFooter;
		/// <summary>
		/// Groups being rendered, indexed 0 to Level-1; RenderRepeatedColumnFooters reads it from
		/// both ends.
		/// </summary>
		private RenderGroupStack _renderGroupStack;

		private Breaks _vBreaks;
		/// <summary>
		/// Horizontal break positions for the section being split; RenderSectionLeftToRight clears
		/// and rebuilds them after every split.
		/// </summary>
		private Breaks _hBreaks;

		private DataScope _lastPageDataScope;
		private int _lastPageGlobalBookmark;
		private List<ISecondPassRenderer> _secondPassRenderers;
		private ReportOutlinesBuilder _outlinesBuilder;
		private C1.Win.Interop.Size _nonPaginatedSize;
		private int _autoBookmarkId;

		/// <summary>
		/// Built lazily by InitErrorStyles; null until the first call.
		/// </summary>
		private C1.Win.C1Document.Style _errorStyle;
		private C1.Win.C1Document.Style _errorCaptionStyle;
		private C1.Win.C1Document.Style _errorTextStyle;

		/// <summary>
		/// Starts at true, matching c_DefDoEvents.
		/// </summary>
		private bool _doEvents = true;
		private bool _ignoreScriptErrors = c_DefIgnoreScriptErrors;
		private bool _isGlobalScriptDirty = true;
		private Dictionary<string, string> _reports = new Dictionary<string, string>();
		/// <summary>
		/// Instance fields holding fully qualified names for the custom field assembly and types.
		/// </summary>
		private string c_CustomFieldsAssembly = "C1.Win.FlexReport.CustomFields.4.5";
		private string c_SuperLabelCustomField = "C1.Win.FlexReport.CustomFields.SuperLabel";
		private string c_MapCustomField = "C1.Win.FlexReport.CustomFields.Map";

		#endregion // Fields

		#region Ctor/initialization

		/// <summary>
		/// Runs once before the type is first used. It sets every static default the instances
		/// share: the section names, right-to-left default, measurement device (printer), custom
		/// field aliases and format version.
		/// </summary>
		static C1FlexReport()
		{
			s_DefaultSections = new string[] { "Detail", "Header", "Footer", "PageHeader", "PageFooter" };
			s_DefaultRightToLeft = c_DefDefaultRightToLeft;
			s_MeasurementDevice = C1.Win.C1Document.MeasurementDevice.Printer;
			s_CustomFieldsAliases = new List<string>(new string[] { "c1.win.c1report.customfields", "c1.win.c1report.customfields.2", "c1.c1report.customfields.2", "c1.c1report.customfields.4", "c1.c1report.customfields.4.5", "c1.c1report.customfields.5", "c1.c1report.customfields.6", "c1.wpf.c1report.customfields.4" });
			s_LineSpacingBuild = C1FlexReport.Build.ParseFromString("2.6.20091.52011");
			s_FormatVersion = new C1FormatVersion(c_ReportXmlVersion, "1.0.0.0");
			s_PropsTable = new PropsTable<C1FlexReport>();
		}

		/// <summary>
		/// Creates a new instance of the <see cref="C1FlexReport"/> class.
		/// </summary>
		public C1FlexReport()
		{
			// The validation result decides whether the rendered document gets the nag watermark.
			var li = ProviderInfo.Validate(typeof(C1FlexReport), this);
			this.AddNagWatermark = (li.ShouldNag);
		}

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FlexReport(string info)
        {
            // Unlike the parameterless constructor, this one also turns the watermark on when
            // validation returns null or an invalid result.
            var li = ProviderInfo.Validate(ProviderInfo.GetC1Type(this), this, Assembly.GetExecutingAssembly(), info);
            this.AddNagWatermark = (li == null || !li.IsValid || li.ShouldNag);
        }

        /// <summary>
        /// The component model finds this method and ResetRightToLeft by name, so both names must
        /// match the RightToLeft property.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

		#endregion Ctor/initialization

		#region Serialization helpers

		/// <summary>
		/// Each ShouldSerialize/Reset pair below passes the call to the sub-object that owns the
		/// state. ReportInfo is reset through Clear, the others through Reset.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeReportInfo()
		{
			return _reportInfo.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetReportInfo()
		{
			_reportInfo.Clear();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeLayout()
		{
			return _layout.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetLayout()
		{
			_layout.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeBehaviorOptions()
		{
			return _behaviorOptions.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetBehaviorOptions()
		{
			_behaviorOptions.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeWatermark()
		{
			return _watermark.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetWatermark()
		{
			_watermark.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeOverlay()
		{
			return _overlay.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetOverlay()
		{
			_overlay.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetFont()
		{
			_font.Reset();
		}

		/// <summary>
		/// Stands in for a field whose type can't be read. A TextField is made to show the
		/// unsupported-type message with the type name, and then the remaining properties of the
		/// element are read into it, so the placeholder keeps the stored layout values.
		/// </summary>
		object ReadUnknownField(C1ReaderBase reader, string typeName)
		{
			TextField field = new TextField();
            field.Text = (ScriptObjectValue)string.Format(Strings.UnsupportedFieldType, typeName);
			new FieldBase.PropsTable<TextField>().Deserialize(reader, field);
			return field;
		}

        /// <summary>
        /// Returns the static table shared by all instances; a derived class can override it to
        /// supply its own.
        /// </summary>
        internal virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

		/// <exclude/>
		protected virtual void Write(C1WriterBase writer)
		{
		}

		/// <exclude/>
		protected virtual void ReadProp(C1ReaderBase reader)
		{
		}

		#endregion // Serialization helpers

        /// <summary>
        /// Creates the error styles only on the first call, so the culture and right-to-left values
        /// are fixed at that moment and later changes don't reach them. The base style belongs to
        /// the root style of RenderDocument, which must already exist. The caption and text styles
        /// are its children and inherit through Parents, overriding only the font size (12) and the
        /// fore color (red).
        /// </summary>
        private void InitErrorStyles()
        {
            if (_errorStyle != null)
                return;
            _errorStyle = new C1.Win.C1Document.Style() { Owner = RenderDocument.Style.Children };
            _errorStyle.FontName = "Arial";
            _errorStyle.FontSize = 10f;
            _errorStyle.Culture = ActualCulture;
            _errorStyle.RightToLeft = ActualRightToLeft;
            _errorStyle.ForeColor = Interop.C1Colors.Black;
            _errorStyle.Borders = new C1.Win.C1Document.Border(15, Interop.C1Colors.Red, DashStyle.Solid);

            _errorCaptionStyle = new C1.Win.C1Document.Style() { Owner = _errorStyle.Children };
            _errorCaptionStyle.FontSize = 12;
            _errorCaptionStyle.Parents = _errorStyle;

            _errorTextStyle = new C1.Win.C1Document.Style() { Owner = _errorStyle.Children };
            _errorTextStyle.ForeColor = Interop.C1Colors.Red;
            _errorTextStyle.Parents = _errorStyle;
        }

		/// <summary>
		/// Any change to the report info, like a font change below, counts as a change to the
		/// report definition.
		/// </summary>
		private void ReportInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnReportDefinitionChanged();
		}

		private void FontPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnReportDefinitionChanged();
		}

		private static XmlDocumentWrapperBase CreateXmlDocumentWrapper(System.IO.Stream ms)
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
		/// Gets a name that is unique for the prefix and adds the image to the dictionary at once,
		/// so the name is already in the dictionary before the next call asks for one.
		/// </summary>
		internal DictionaryImage GetDictionaryImage(string prefix)
		{
			DictionaryImage image = new DictionaryImage(RenderDocument.Dictionary.GetUniqueName(prefix));
			RenderDocument.Dictionary.Add(image);
			return image;
		}

		#region Offsets

		/// <summary>
		/// For a brick split into a matrix of fragments (rows by columns sharing CommonInfo), each
		/// fragment gets a background offset and a content offset that place it inside the area of
		/// the whole unsplit object. A brick whose CommonInfo is already null is skipped, so each
		/// matrix is processed once.
		/// </summary>
		private void UpdateOffsets(C1.Win.FlexReport.Rendering.BrickBase brick)
		{
			if (brick.CommonInfo == null)
                return;

			C1.Win.FlexReport.Rendering.BrickCommonInfo commonInfo = brick.CommonInfo;
			RenderObject ro = brick.RenderObject;
			Border border = ro.Style.GetBorder();
			Interop.Thickness halfBorder = new Interop.Thickness(border.Left.ActualWidth / 2, border.Top.ActualWidth / 2, border.Right.ActualWidth / 2, border.Bottom.ActualWidth / 2);
			Interop.Thickness padding = ro.Style.Padding;

            // heights and maxMatrixSize measure without the border halves. heights2 and
            // maxMatrixSize2 also remove padding, and these feed the content offsets.
            double[] heights = new double[commonInfo.Rows.Count];
            double[] heights2 = new double[commonInfo.Rows.Count];

            Interop.Size maxMatrixSize = C1.Win.C1Document.Utils.ZeroSize;
            Interop.Size maxMatrixSize2 = C1.Win.C1Document.Utils.ZeroSize;

			// First pass: a row's height is its tallest fragment and its width is the sum of its
			// fragments. Outer edges, and every edge when borders are split, lose half the border
			// width, plus the padding on the content side.
			for (int r = 0; r < commonInfo.Rows.Count; r++)
			{
				BrickCommonInfo.MatrixRow row = commonInfo.Rows[r];
                double h = 0;
				double w = 0;

				for (int c = 0; c < row.Count; c++)
				{
                    RenderFragment rf = row[c].RenderFragment;
                    h = Math.Max(h, rf.Bounds.Height);
					w += rf.Bounds.Width;
				}

                double h1 = h;
                double h2 = h;
				if (r == 0 || ro.BordersSplitVertMode != BordersSplitMode.None)
				{
					h1 -= halfBorder.Top;
					h2 -= halfBorder.Top + padding.Top;
				}
				if (r == brick.CommonInfo.Rows.Count - 1 || ro.BordersSplitVertMode != BordersSplitMode.None)
				{
                    h1 -= halfBorder.Bottom;
					h2 -= halfBorder.Bottom + padding.Bottom;
				}

				double w1 = w - halfBorder.Left - halfBorder.Right;
				double w2 = w - halfBorder.Left - halfBorder.Right - padding.Left - padding.Right;
				// With horizontally split borders each of the row.Count-1 inner seams also draws
				// borders, so their halves are taken off too. For example, 3 cells with half
				// borders of 1 and 1 take off 2 for the outer sides plus 2*2 for the seams.
				if (ro.BordersSplitHorzMode != BordersSplitMode.None)
				{
					w1 -= (row.Count - 1) * (halfBorder.Left + halfBorder.Right);
					w2 -= (row.Count - 1) * (halfBorder.Left + halfBorder.Right + padding.Left + padding.Right);
				}

                maxMatrixSize.Width = Math.Max(maxMatrixSize.Width, w1);
                maxMatrixSize2.Width = Math.Max(maxMatrixSize2.Width, w2);

                heights[r] = h1;
                heights2[r] = h2;

                maxMatrixSize.Height += h1;
                maxMatrixSize2.Height += h2;
			}

			// Second pass: curH and curH2 fall by each row's height. With trimmed heights 50 and
			// 30 (total 80), row 0 gets Top 0 and Bottom 30, and row 1 gets Top -50 and Bottom 0.
			double curH = 0;
			double curH2 = 0;

			for (int r = 0; r < commonInfo.Rows.Count; r++)
			{
				BrickCommonInfo.MatrixRow row = commonInfo.Rows[r];
                Interop.Thickness backOffset = new Interop.Thickness();
				backOffset.Top = curH;
				backOffset.Bottom = maxMatrixSize.Height + curH - heights[r];

                Interop.Thickness contentOffset = new Interop.Thickness();
				// Content offsets are filled only when the brick asks for them in that direction;
				// otherwise they stay zero.
				if (brick.VUseContentOffset)
                {
                    contentOffset.Top = curH2;
					contentOffset.Bottom = maxMatrixSize2.Height + curH2 - heights2[r];
                }

                curH -= heights[r];
                curH2 -= heights2[r];

				double curW = 0; // width of cells before current column
				double curW2 = 0; // width of cells before current column

				// Columns use the same scheme as rows: the Left/Right offsets come from curW and
				// the matrix width, trimmed the same way as the row heights above.
				for (int c = 0; c < row.Count; c++)
				{
                    RenderFragment rf = row[c].RenderFragment;
					double width1 = rf.Bounds.Width;
					double width2 = rf.Bounds.Width;

					if (c == 0 || ro.BordersSplitHorzMode != BordersSplitMode.None)
					{
						width1 -= halfBorder.Left;
						width2 -= halfBorder.Left + padding.Left;
					}
					if (c == row.Count - 1 || ro.BordersSplitHorzMode != BordersSplitMode.None)
					{
						width1 -= halfBorder.Right;
						width2 -= halfBorder.Right + padding.Right;
					}

					backOffset.Left = curW;
					backOffset.Right = maxMatrixSize.Width + curW - width1;

					if (brick.HUseContentOffset)
					{
						contentOffset.Left = curW2;
						contentOffset.Right = maxMatrixSize2.Width + curW2 - width2;
					}

					curW -= width1;
					curW2 -= width2;

					// Store offsets in the render fragment.
					rf.BackgroundOffset = backOffset;
					rf.ContentOffset = contentOffset;
                }
			}

            // Reset common info and update offsets of the children.
			for (int r = 0; r < commonInfo.Rows.Count; r++)
			{
				// Clearing CommonInfo on every cell marks the matrix as done before recursing into
				// child bricks, which may belong to matrices of their own.
				BrickCommonInfo.MatrixRow row = commonInfo.Rows[r];
				for (int c = 0; c < row.Count; c++)
				{
                    C1.Win.FlexReport.Rendering.BrickBase curbr = row[c];
					curbr.CommonInfo = null;
					if (curbr.HasChildren)
					{
						foreach (BrickBase brick1 in curbr.Children)
							UpdateOffsets(brick1);
					}
				}
			}
		}

		/// <summary>
		/// Called after each section brick has been rendered, so offsets are computed only once all
		/// of its fragments exist.
		/// </summary>
		private void SectionBrickProcessingFinished(C1.Win.FlexReport.Rendering.SectionBrick brick)
		{
            UpdateOffsets(brick);
		}

		#endregion // Offsets

		#region Rendering

		/// <summary>
		/// Turns a row of page descriptions into document pages. Every page shares the row's Y,
		/// height and top and bottom margins, while X, width, side margins and numbering come from
		/// each PageDesc.
		/// </summary>
		void PushPageRow(PageRow pageRow)
		{
			int pagesLoadedOffset;
			lock (_contentSyncObject)
			{
				C1.Win.C1Document.RenderSection renderSection;
				// All pages use a single RenderSection, created on the first push.
				if (_renderContent.Document.Body.Sections.Count <= 0)
				{
					renderSection = new C1.Win.C1Document.RenderSection();
					_renderContent.Document.Body.Sections.Add(renderSection);
				}
				else
				{
					renderSection = _renderContent.Document.Body.Sections[0];
				}

				pagesLoadedOffset = _renderContent.Pages.Count; // OnPagesLoaded expects the offset - get it before adding new pages

				foreach (PageDesc pageDesc in pageRow.Pages)
				{
					C1.Win.C1Document.C1Page page = new C1.Win.C1Document.C1Page(RenderDocument);
					page.Owner = this;

					// PageIndex equals the page count before the page is added, so indexes stay
					// sequential across pushes.
					page.PageIndex = _renderContent.Pages.Count;

					page.X = pageDesc.PageX;
					page.Y = pageRow.PageY;

					page.PageNo = pageDesc.PageNo;
					page.PageCount = pageDesc.PageCount;

					page.FullWidth = pageDesc.PageWidth;
					page.FullHeight = pageRow.PageHeight;

					page.Margins = new Interop.Thickness(
						pageDesc.MarginLeft, pageRow.MarginTop, pageDesc.MarginRight, pageRow.MarginBottom);

					C1.Win.C1Document.RenderSectionFragment renderFragment =
						new C1.Win.C1Document.RenderSectionFragment(renderSection);

					renderFragment.Bounds = new Interop.Rect(0, 0, page.FullWidth, page.FullHeight);
					page.Fragments.Add(renderFragment);

					RenderFragment rf;
					// Fragments are added in a fixed order: watermark, then the page's section
					// bricks, then overlay.
					rf = _watermark.Render(page, "Watermark");
					if (rf != null)
					{
						renderSection.ChildObjects.Add(rf.RenderObject);
						renderFragment.ChildFragments.Add(rf);
					}

					foreach (SectionBrick sectionBrick in pageDesc.Sections)
					{
						// A render object already owned by another section is not added again;
						// only its fragment is attached to this page.
						if (sectionBrick.RenderObject.Owner == null)
							renderSection.ChildObjects.Add(sectionBrick.RenderObject);

                        renderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
					}

					rf = _overlay.Render(page, "Overlay");
					if (rf != null)
					{
						renderSection.ChildObjects.Add(rf.RenderObject);
						renderFragment.ChildFragments.Add(rf);
					}

					_renderContent.Pages.Add(page);
				}
			}

            // Runs outside the lock and only when document-source events are enabled;
            // base.PageCount grows by the number of pages just pushed.
            if (_fireDocumentSourceEvents)
            {
                base.PageCount += pageRow.Pages.Count;

                base.FirePageCountChanged();
                OnPagesLoaded(pagesLoadedOffset, pageRow.Pages.Count);
            }
		}

        #region Special sections

        /// <summary>
        /// Page headers and footers are evaluated against the report-level data scope, not the
        /// current group's, and the previous scope is restored afterwards. The steps run in order:
        /// print event, build, refresh external objects, render, offset fix-up.
        /// </summary>
        void RenderPageHeaderFooterSection(Section section, double left, double top, double right, double bottom)
        {
            DataScope oldDataScope = _scriptContext.SetDataScope(_reportDataScope);
            DoOnPrintSection(section);

            var brick = section.BuildBrick();

            // re-evaluate external objects
            section.RefreshBrick(brick);

            RenderSectionBrick(brick, _pageDesc, left, top, right, bottom);

            SectionBrickProcessingFinished(brick);

            _scriptContext.SetDataScope(oldDataScope);
        }

        #endregion

        #region Repeated footers on page end
        /// <summary>
        /// Renders the footers of groups whose footer repeats per column. It walks from the
        /// innermost level outward. Footers marked PrintAtPageBottom are stacked upward from the
        /// page bottom estimate, and the walk stops at the first repeating footer without that
        /// flag.
        /// </summary>
        void RenderRepeatedColumnFooters()
        {
            bool isAtPageEnd = false;

            double curPos = _pageRow.EstimatePageBottomPosition;

            int i = _renderGroupStack.Level - 1;
            for (; i >= 0; i--)
            {
                RenderGroupInfo rg = _renderGroupStack[i];
                if (rg.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                {
                    Section section = rg.Group.SectionFooter;

                    if (!section.PrintAtPageBottom)
                        break;

                    // Set even when the section turns out hidden, so _maxColumnBottom then goes to
                    // the page bottom.
                    isAtPageEnd = true;

                    DataScope oldScope = _scriptContext.SetDataScope(rg.DataScope);

                    // Only with this option is the size recalculated for each instance; otherwise
                    // the section's earlier RenderHeight is used.
                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                        section.InternalCalculateSize(false, true);
                    if (section.Visible)
                    {
                        DoOnPrintSection(section);
                        SectionBrick brick = section.BuildBrick();

                        // re-evaluate external objects
                        section.RefreshBrick(brick);

                        double h = section.RenderHeight;

                        RenderSectionBrick(brick, _pageDesc,
                                            _leftPosition, curPos - h, _leftPosition + _pageRow.ColumnWidth, curPos);
                        curPos -= h;

                        SectionBrickProcessingFinished(brick);
                    }

                    _scriptContext.SetDataScope(oldScope);
                }
            }

            // Levels 0..i that were left over are rendered top-down from _topPosition while it is
            // above curPos. Example: at Level 3, if level 2's footer prints at the bottom and
            // level 1's does not, the first loop stops with i=1 and this loop renders levels 0 and
            // 1.
            for (int j = 0; j <= i && FC.L(_topPosition, curPos); j++)
            {
                RenderGroupInfo rg = _renderGroupStack[j];
                if (rg.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                {
                    Section section = rg.Group.SectionFooter;

                    DataScope oldScope = _scriptContext.SetDataScope(rg.DataScope);

                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                        section.InternalCalculateSize(false, true);
                    if (section.Visible)
                    {
                        DoOnPrintSection(section);

                        SectionBrick brick = section.BuildBrick();

                        // re-evaluate external objects
                        section.RefreshBrick(brick);

                        RenderSectionBrick(brick, _pageDesc,
                                            _leftPosition, _topPosition, _leftPosition + _pageRow.ColumnWidth, _topPosition + section.RenderHeight);
                        _topPosition = brick.Bottom;

                        SectionBrickProcessingFinished(brick);
                    }

                    _scriptContext.SetDataScope(oldScope);
                }
            }

            if (isAtPageEnd)
                _maxColumnBottom = Math.Max(_maxColumnBottom, _pageRow.EstimatePageBottomPosition);
            else
                _maxColumnBottom = Math.Max(_maxColumnBottom, _topPosition);
        }

        #endregion // Repeated footers on page end

        #region Render section

        /// <summary>
        /// Places a section across one or more horizontally adjacent pages. When horizontal
        /// splitting is off, the whole section is rendered at once across the width of every
        /// column, with no page break.
        /// </summary>
        void RenderSectionLeftToRight(SectionBrick sectionBrick, double top, double bottom)
        {
            if (!this.BehaviorOptions.AllowHorizontalSplitting)
            {
                RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top,
                    _pageRow.ColumnWidth * _pageRow.Columns + _pageDesc.MarginLeft, bottom);
                return;
            }

            // Initialize breaks.
            sectionBrick.HBuildBreaks(this, _hBreaks,
                sectionBrick.Width, 0d, 0d, sectionBrick.Width);

            SplitPositionBase p;
			SplitContext splitContext = new SplitContext(this);

            // Each pass renders a left piece and moves to a new page, or renders the rest and
            // stops. It tries known breaks first, then a split at the printable width, then drops
            // keep-together, and at last lets the rest overflow.
            for (; ; )
            {
                double sectionWidth = _pageDesc.PageWidth - _pageDesc.MarginLeft - _pageDesc.MarginRight;

                // 1. While current break position is less or equal to 
                // current right position of page.
                if (_hBreaks.Count > 0 && FC.LEQ(_hBreaks[0].Position, sectionWidth))
                {
                    // 1.1. Try find current best break position, depending on situation.
                    int i = 0;
                    p = null;
                    // Breaks are tried left to right within the printable width, and the first one
                    // the brick accepts wins. At least one break qualifies here, so i-1 is a valid
                    // index below.
                    for (; i < _hBreaks.Count && FC.LEQ(_hBreaks[i].Position, sectionWidth); i++)
                    {
                        p = sectionBrick.HFindSplitPosition(
                            new RequestedSplitPosition(_hBreaks[i],
                            sectionWidth - _hBreaks[i].Position), splitContext);
                        if (p != null)
                            break;
                    }

                    if (p != null)
                    {
                        // 1.2. One of break positions is best for current situation.
                        // Render it to page range.
                        SectionBrick nextBrick = (SectionBrick)sectionBrick.HSplit(p);
                        // HSplit's result is rendered on the current page; sectionBrick keeps the
                        // remainder, whose breaks are rebuilt for the new page.
                        RenderSectionBrick(nextBrick, _pageDesc, _pageDesc.MarginLeft, top,
                            _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);

                        // 1.3. Create new page and go on through new 
                        // remaining part of section brick.
                        HNewPage();
                        _hBreaks.Clear();
                        sectionBrick.HBuildBreaks(this, _hBreaks,
                            sectionBrick.Width, 0d, 0d, sectionBrick.Width);
                        _hBreaks.RemoveMinAndMax(sectionBrick.Width);
                        continue;
                    }
                    else
                    {
                        // When the last break tried lies exactly at the page width, the rest is
                        // rendered between the page row's top and estimated bottom rather than the
                        // top/bottom arguments. Otherwise control falls through to the fit test.
                        if (FC.EQ(_hBreaks[i - 1].Position, sectionWidth))
                        {
                            // 1.4. No break position found. Most likely this is because table is fitted.
                            // Render rest of the section brick to page range.
                            RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, _pageRow.TopPosition,
                                _pageDesc.PageWidth - _pageDesc.MarginRight, _pageRow.EstimateBottomPosition);
                            break;
                        }
                    }
                }

                if (sectionBrick.HIsFit(sectionWidth))
                {
                    // 2. Remaining brick fits for sectionWidth, or sectionWidth is 
                    // greater than width of brick. Simply render it.
                    RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top,
                        _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                    break;
                }

                // 3. Find split position for row width and create new page.                        
                p = sectionBrick.HFindSplitPosition(
                    new RequestedSplitPosition(sectionWidth, 0), splitContext);
                if (p != null)
                {
                    // 3.1  Split position found.
                    SectionBrick nextBrick = (SectionBrick)sectionBrick.HSplit(p);
                    RenderSectionBrick(nextBrick, _pageDesc, _pageDesc.MarginLeft, top,
                        _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);

                    HNewPage();
                    _hBreaks.Clear();
                    sectionBrick.HBuildBreaks(this, _hBreaks,
                        sectionBrick.Width, 0d, 0d, sectionBrick.Width);
                    _hBreaks.RemoveMinAndMax(sectionBrick.Width);
                }
                else
                {
                    // 3.2 Column splitting by KeepTogether is disabled. If this property
                    // is set eliminate its effect and try again.
                    if (splitContext.HasKeepTogether())
                    {
                        // Retries the same width with keep-together ignored; this branch is taken
                        // only while HasKeepTogether reports true.
                        splitContext.DisableKeepTogether();
                    }
                    else
                    {
                        // 3.3 We give up to find split position and render rest of section brick
                        // to page range.
                        RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top,
                            _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                        break;
                    }
                }
            }

            // Restore _pageDesc to the first page of the row, because horizontal split
            // changes it, but it will be used later.
            _pageDesc = _pageRow.Pages[0];
        }

        #endregion // Render section

		#endregion // Rendering
	}
}
