using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

using BELVIVAN.Document;
using BELVIVAN.Document.Export;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Serialization;

using GdiGraphics = BELVIVAN.Document.Util.C1GdiGraphics;
using BELVIVAN.Report.ScriptEngine;
using System.Xml.Linq;
using System.Windows;
using System.Threading.Tasks;

namespace BELVIVAN.Report
{
    public partial class FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
    {
        #region Private members for internal use

        internal override void InternalPrint(C1PrintOptions options, IExecutionContext context)
        {
            C1DXPrintManager pm = new C1DXPrintManager();
            pm.DocumentSource = this;
            pm.Options = options;

            pm.Print();
        }

        internal void Load(XmlDocumentWrapperBase doc, string reportName, out bool converted)
        {
            if (IsBusy)
                throw new Exception(Strings.Busy);

            string fileName = doc.FileName;

            XmlNodeWrapperBase rootInfo = doc.Root.SelectSingleNode("Reports");
            if (rootInfo == null)
                throw new ArgumentException(string.Format(Strings.NoReportDefinitions, doc.BaseURI));

            IList<XmlNodeWrapperBase> nameNodes = rootInfo.SelectNodes("Report/Name");

            XmlNodeWrapperBase reportNode = null;
            // With no report name, the first Report element under Reports is taken, falling back
            // to the first child whatever its element name is; Report/Name nodes are not consulted.
            if (string.IsNullOrEmpty(reportName))
            {
                reportNode = rootInfo.SelectSingleNode("Report");
                if (reportNode == null)
                    reportNode = rootInfo.GetFirstChild();
                if (reportNode == null)
                    throw new ArgumentException(string.Format(Strings.NoReportDefinitions, doc.BaseURI));
            }
            else
            {
                if (nameNodes == null || nameNodes.Count <= 0)
                    throw new ArgumentException(string.Format(Strings.NoReportDefinitions, doc.BaseURI));

                foreach (XmlNodeWrapperBase nameNode in nameNodes)
                {
                    // Names are matched ignoring case with ordinal rules, and the first match wins
                    // if two reports share a name.
                    if (string.Compare(nameNode.GetInnerText(), reportName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The parent of the matching Name element is the Report element itself.
                        reportNode = nameNode.GetParent();
                        break;
                    }
                }

                if (reportNode == null)
                    throw new ArgumentException(string.Format(Strings.ReportNotFound, reportName, doc.BaseURI));
            }

            // Everything before this point only reads the document and can throw, so a missing or
            // unknown report leaves the current definition intact; from here on the old definition
            // is discarded.
            Clear();

            // The file name is taken from the wrapper before Clear runs, because Clear resets both
            // the file name and the base path to null.
            _fileName = fileName;
            // Documents without a file name leave the base path null after Clear, so relative
            // references are then resolved by GetActualBasePath alone.
            if (!string.IsNullOrEmpty(fileName))
                _basePath = Path.GetDirectoryName(fileName);

            // A FormatVersion element marks the current format; its absence is treated as a legacy
            // definition, which is imported and reported back through the converted flag.
            XmlNodeWrapperBase formatVersionNode = doc.Root.SelectSingleNode("Reports/FormatVersion");
            if (formatVersionNode != null)
            {
                C1FormatVersion version = C1FormatVersion.Parse(formatVersionNode.GetInnerText(), false);
                // Parse is called with false and returns null instead of throwing on bad text, so
                // the invalid version is turned into an argument error here.
                if (version == null)
                    throw new ArgumentException(Strings.InvalidReportDefinition);

                // The full list of report name nodes is passed along with the chosen node, so
                // loading can look up other reports in the same document by name.
                Load(reportNode, GetActualBasePath(this), version, nameNodes);

                converted = false;
            }
            else
            {
                ImportLegacy(reportNode);
                converted = true;
            }

            // Raised once after the whole definition is in place, for both the current and the
            // legacy path.
            OnReportDefinitionChanged();
        }

        /// <summary>
        /// Returns false without throwing on a document that has no Reports element, no named
        /// report or no readable format version. Legacy import is never attempted here, and only
        /// the first named report is loaded.
        /// </summary>
        private bool InternalLoadFromBytes(byte[] template)
        {
            using (MemoryStream ms = new MemoryStream(template))
            {
                XmlNodeWrapperBase rootInfo = CreateXmlDocumentWrapper(ms).Root.SelectSingleNode("Reports");
                if (rootInfo == null)
                    return false;

                IList<XmlNodeWrapperBase> nameNodes = rootInfo.SelectNodes("Report/Name");
                if (nameNodes == null || nameNodes.Count <= 0)
                    return false;

                XmlNodeWrapperBase reportNode = nameNodes[0].GetParent();
                // Clear runs before the format version is checked, so a false result after this
                // point leaves the report already emptied.
                Clear();


                // The version is looked up under Reports here, while the public Load looks it up
                // from the document root with a path.
                XmlNodeWrapperBase formatVersionNode = rootInfo.SelectSingleNode(c_FormatVersionElementName);
                if (formatVersionNode == null)
                    return false;

                C1FormatVersion version = C1FormatVersion.Parse(formatVersionNode.GetInnerText(), false);
                if (version == null)
                    return false;

                Load(reportNode, GetActualBasePath(this), version, nameNodes);

                return true;
            }
        }
        #endregion

        #region Public static members for library consumers
        
        /// <summary>
        /// Returns null, not an empty array, when the document holds no named reports.
        /// </summary>
        public static string[] GetReportList(XmlDocumentWrapperBase doc)
        {
            IList<XmlNodeWrapperBase> nameNodes = doc.Root.SelectNodes("Reports/Report/Name");
            if (nameNodes.Count < 1)
                return null;

            string[] rv = new string[nameNodes.Count];
            for (int i = 0; i < nameNodes.Count; i++)
                rv[i] = nameNodes[i].GetInnerText();

            return rv;
        }

        /// <summary>
        /// The actual device and printer name returned by FromDevice are thrown away; only the
        /// graphics holder is used.
        /// </summary>
        internal static GraphicsHolder CreateMeasurementGraphics()
        {
            MeasurementDevice actualDevice = default;
            string actualPrinterName = null;
            return GraphicsHolder.FromDevice(s_MeasurementDevice, s_MeasurementPrinterName, ref actualDevice, ref actualPrinterName);
        }

        #endregion

        #region Public members for library consumers

        public bool? RightToLeft
        {
            get
            {
                return _rightToLeft;
            }
            set
            {
                if (_rightToLeft == value)
                    return;

                _rightToLeft = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Resolution order is the explicit value, then the owner's setting, then the library
        /// default, so null means inherit.
        /// </summary>
        public bool ActualRightToLeft
        {
            get
            {
                if (_rightToLeft.HasValue)
                    return _rightToLeft.Value;

                if (_owner != null)
                    return _owner.RightToLeft;

                return FlexReport.DefaultRightToLeft;
            }
        }

        /// <summary>
        /// Gets the available height at rendering time.
        /// </summary>
        [Browsable(false)]
        public double AvailableHeight
        {
            // Returns -1 outside generation and double.MaxValue for non-paginated output, so
            // callers must check both special values before using the result as a height.
            get
            {
                // The busy state and the Paginated flag are read from the master report, because a
                // subreport has no generation state of its own.
                FlexReport rootReport = this.MasterReport;
                if (rootReport.BusyState != C1DocumentSourceBusyState.Generating)
                    return -1;

                if (!rootReport.Paginated)
                    return double.MaxValue;

                // Remaining space on the current page: for example an estimated bottom of 900 with
                // a top position of 650 leaves 250.
                return _pageRow.EstimateBottomPosition - _topPosition;
            }
        }

        /// <summary>
        /// Gets the data scope of the currently initialized data element.
        /// </summary>
        [Browsable(false)]
        public DataScope CurrentDataScope
        {
            get
            {
                return _scriptContext.DataScope;
            }
        }

        /// <summary>
        /// Every PushDataScope must be matched by a PopDataScope on the same script context, or
        /// later expressions evaluate in the wrong scope.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushDataScope(DataScope scope)
        {
            _scriptContext.PushDataScope(scope);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PopDataScope()
        {
            _scriptContext.PopDataScope();
        }

        /// <summary>
        /// Gets or sets the page settings of the report.
        /// </summary>
        public override C1PageSettings PageSettings
        {
            get { return Layout.GetPageSettings(); }
            set
            {
                // A null value is rejected before it reaches the layout, which always keeps a page
                // settings object.
                if (value == null) throw new ArgumentException("PageSettings");
                Layout.SetPageSettings(value);
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets the actual <see cref="System.Globalization.CultureInfo"/> to be used.
        /// </summary>
        [Browsable(false)]
        public CultureInfo ActualCulture
        {
            get
            {
                if (_culture != null)
                    return _culture;

                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="System.Globalization.CultureInfo"/> object that indicates the culture context to be used for localization.
        /// </summary>
        [DefaultValue(null)]
        public CultureInfo Culture
        {
            get { return _culture; }
            set
            {
                // Comparing through the helper avoids raising a change event when the same culture
                // is assigned as a different instance.
                if (Utils.IsCulturesSame(_culture, value))
                    return;

                _culture = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets the supported export provider types for the <see cref="C1DocumentSource"/>.
        /// </summary>
        public override ExportProvider[] SupportedExportProviders
        {
            get
            {
                // A new array is built on each call, so callers may change the one they get
                // without affecting the report.
                return new ExportProvider[]
                {
                    ExportProvider.PdfExportProvider,
                    ExportProvider.HtmlExportProvider,
                    ExportProvider.DocxExportProvider,
                    ExportProvider.RtfExportProvider,
                    ExportProvider.XlsxExportProvider,
                    ExportProvider.MetafileExportProvider,
                    ExportProvider.TiffExportProvider,
                    ExportProvider.BmpExportProvider,
                    ExportProvider.PngExportProvider,
                    ExportProvider.JpegExportProvider,
                    ExportProvider.GifExportProvider,
                    ExportProvider.CsvExportProvider,
                };
            }
        }

        /// <summary>
        /// Gets an object representing the features exposed by the source.
        /// </summary>
        public override C1DocumentSourceFeatures Features
        {
            get { return s_Features; }
        }

        /// <summary>
        /// Gets or sets the credential required to read a remote report definition file.
        /// </summary>
        public override NetworkCredential Credential
        {
            get { return _credential; }
            set { _credential = value; }
        }

        /// <summary>
        /// Gets a <see cref="BELVIVAN.Document.C1Document"/> (virtual or rendered) of the source.
        /// </summary>
        public override C1Document Document
        {
            get
            {
                // Pages are swapped under this lock while generation runs, so the active content
                // is read under the same lock.
                lock (_contentSyncObject)
                {
                    return _activeContent == null ? null : _activeContent.Document;
                }
            }
        }

        /// <summary>
        /// Gets the name of the document.
        /// Returns the ReportName of the report.
        /// </summary>
        public override string DocumentName
        {
            get { return _reportName; }
        }

        /// <summary>
        /// Gets or sets the name of the report.
        /// </summary>
        [DefaultValue(null)]
        public string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }

        /// <summary>
        /// Gets the list of the Fields in the report definition
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FieldCollection Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Gets the list of the DataSources in the report definition
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataSourceCollection DataSources
        {
            get { return _dataSources; }
        }

        /// <summary>
        /// Gets the list of the rows (Row) sections as Sections in the report definition
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SectionCollection Sections
        {
            get { return _sections; }
        }

        /// <summary>
        /// Gets the list of the Parameters in the report definition
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportParameterCollection Parameters
        {
            get { return (ReportParameterCollection)base.Parameters; }
        }

        /// <summary>
        /// Gets the list of the Groups in the report definition
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GroupCollection Groups
        {
            get { return _groups; }
        }

        /// <summary>
        /// Gets FileName of the report definition file for internal use.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FileName
        {
            get { return _fileName; }
            internal set { _fileName = value; }
        }

        /// <summary>
        /// Gets BasePath of the report definition file for internal use.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string BasePath
        {
            get { return _basePath; }
            set { _basePath = value; }
        }

        /// <summary>
        /// Gets the Font of the report. The change in the Font object is reflected in the report definition.
        /// </summary>
        public FontHolder Font
        {
            get { return _font; }
            set
            {
                // Only the font inside the holder is copied; the holder instance is never
                // replaced, so its change subscription stays in place. Null, or a holder without a
                // font, still raises the change event.
                if (_font == value)
                    return;
                if (value != null && value.Font != null)
                {
                    _font.Font = value.Font;
                }

                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets an object that contains data about the report.
        /// </summary>
        [DefaultValue(null)]
        public object Tag
        {
            get { return _tag; }
            set
            {
                if (_tag == value)
                    return;

                _tag = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets a collection of BehaviorOptions to be used for behavior options. The change in the properties of the BehaviorOptions object is reflected in the report definition.
        /// </summary>
        public BehaviorOptions BehaviorOptions
        {
            get { return _behaviorOptions; }
        }

        /// <summary>
        /// Gets or sets ReportInfo (stroe document info such as Title, Subject, Author). 
        /// The change in the properties of the object is reflected in the report definition.
        /// </summary>
        public ReportInfo ReportInfo
        {
            get { return _reportInfo; }
            set
            {
                if (_reportInfo == value)
                    return;

                // The old object is unsubscribed before the swap so that it no longer marks this
                // report as changed.
                if (_reportInfo != null)
                    _reportInfo.PropertyChanged -= ReportInfoPropertyChanged;

                _reportInfo = value;

                if (_reportInfo != null)
                    _reportInfo.PropertyChanged += ReportInfoPropertyChanged;

                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets the DataSource of the report.
        /// </summary>
        public DataSource DataSource
        {
            // Returns null when no data source with the stored name exists, for example after
            // DataSourceName was set to a name that is not in the collection.
            get { return _dataSources.FindByName(_dataSourceName); }
            set
            {
                if (value == null)
                {
                    if (string.IsNullOrEmpty(_dataSourceName))
                        return;
                    _dataSourceName = null;
                }
                else
                {
                    // Only a data source already in this report's collection is accepted; the
                    // report keeps the name, not the object.
                    if (_dataSources.IndexOf(value) < 0)
                        throw new ArgumentException();

                    // Assigning a different object that has the same name changes nothing and
                    // raises no event.
                    if (_dataSourceName == value.Name)
                        return;

                    _dataSourceName = value.Name;
                }
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets the DataSource name of the report.
        /// </summary>
        public string DataSourceName
        {
            get { return _dataSourceName; }
            set
            {
                if (_dataSourceName == value)
                    return;

                _dataSourceName = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets the Layout to be used for the page layout. 
        /// The change in properties of the Layout object is reflected in the report definition.
        /// </summary>
        public Layout Layout
        {
            get { return _layout; }
        }

        /// <summary>
        /// A maximum number of pages that a report generates.
        /// </summary>
        [DefaultValue(0)]
        public int MaxPages
        {
            get { return _maxPages; }
            set
            {
                if (_maxPages == value)
                    return;

                _maxPages = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Whether process an event and update the UI while generating report is in process.
        /// </summary>
        [DefaultValue(true)]
        public bool DoEvents
        {
            get { return _doEvents; }
            set { _doEvents = value; }
        }

        /// <summary>
        /// Gets or sets whether the report generation should be cancelled.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        /// <summary>
        /// Gets or sets the statement executed before the report is generated.
        /// </summary>
        [DefaultValue(null)]
        public string OnOpen
        {
            get { return _onOpen; }
            set { _onOpen = value; }
        }

        /// <summary>
        /// Gets or sets the statement executed after the report is generated.
        /// </summary>
        [DefaultValue(null)]
        public string OnClose
        {
            get { return _onClose; }
            set { _onClose = value; }
        }

        /// <summary>
        /// Gets or sets the statement executed when there is no record in the data source.
        /// </summary>
        [DefaultValue((string)null)]
        public string OnNoData
        {
            get { return _onNoData; }
            set { _onNoData = value; }
        }

        /// <summary>
        /// Gets or sets the statement executed each time a page is generated.
        /// </summary>
        [DefaultValue(null)]
        public string OnPage
        {
            get { return _onPage; }
            set { _onPage = value; }
        }

        /// <summary>
        /// Gets or sets the statement executed when there is an error while the report is generated.
        /// </summary>
        [DefaultValue(null)]
        public string OnError
        {
            get { return _onError; }
            set { _onError = value; }
        }

        /// <summary>
        /// Gets or sets the global script shared by procedures (Sub's):
        /// </summary>
        [DefaultValue(null)]
        public string GlobalScripts
        {
            get { return _globalScripts; }
            set { _globalScripts = value; }
        }

        /// <summary>
        /// Gets or sets the moving value of X and Y of Label when drawn on the XPS of the report.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LabelOffset
        {
            get { return _labelOffset; }
            set
            {
                // Negative values are rejected before the equality check, so a negative value
                // always throws even when nothing would change.
                if (value < 0)
                    throw new ArgumentException(Strings.LabelOffsetCannotBeNegative);

                if (_labelOffset == value)
                    return;

                _labelOffset = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets the report generation mode for a field that dynamically changed the size of the controls.
        /// This property is ignored if <see cref="FlexReport.Paginated"/> is false.
        /// </summary>
        [DefaultValue(GrowShrinkModeEnum.C1Report)]
        public GrowShrinkModeEnum GrowShrinkMode
        {
            get { return _growShrinkMode; }
            set
            {
                if (_growShrinkMode == value)
                    return;

                _growShrinkMode = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Whether to ignore script errors while generating report.
        /// </summary>
        [DefaultValue(true)]
        public bool IgnoreScriptErrors
        {
            get { return _ignoreScriptErrors; }
            set
            {
                if (_ignoreScriptErrors == value)
                    return;

                _ignoreScriptErrors = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Whether to load COM objects and allow script to access to the objects.
        /// </summary>
        [DefaultValue(false)]
        public bool ExposeScriptObjects
        {
            get { return _exposeScriptObjects; }
            set
            {
                if (_exposeScriptObjects == value)
                    return;

                _exposeScriptObjects = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of records to be displayed on a single page.
        /// </summary>
        [DefaultValue(0)]
        public int RecordsPerPage
        {
            get { return _recordsPerPage; }
            set
            {
                if (_recordsPerPage == value)
                    return;

                _recordsPerPage = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets the page number while scripting.
        /// </summary>
        public int Page
        {
            // Reads 0 outside page generation, while the setter throws there, so read and write
            // are not symmetric.
            get { if (_pageDesc != null) return _pageDesc.PageNo; else return 0; }
            set
            {
                if (_pageDesc == null)
                    throw new InvalidOperationException();

                _pageDesc.PageNo = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlexReport ParentReport
        {
            get
            {
                // A report with no owner is a top level report and has no parent.
                if (_owner != null)
                    return _owner.ParentReport;

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the XML contents of the report definition.
        /// You cannot specify a value to this property in the rendering thread.
        /// </summary>
        /// <remarks>
        /// This property is designed for WPF report designer.
        /// If you want to use parameters for your data adapter object,
        /// you should write a script code in <strong>OnOpen</strong> event
        /// because this property will clear all existing parameters.
        /// If you want to set the data source directly,
        /// declare and write a script code for a parameter.
        /// <example>
        /// <code lang="vbnet">
        /// Public Parameters
        ///     Dim myData As Object
        /// End Public
        /// 
        /// Function GetParameter(ByVal name As String) As Object
        ///     Select Case name
        ///         Case "myData"
        ///             Return myData
        ///         Case Else
        ///             Return Nothing
        ///     End Select
        /// End Function
        /// </code>
        /// </example>
        /// </remarks>
        [Browsable(false)]
        public string ReportDefinition
        {
            get
            {
                using (StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    // The XML declaration is left out so the string can be stored and fed back
                    // through SetReportDefinition.
                    settings.OmitXmlDeclaration = true;
                    using (XmlWriter xw = XmlWriter.Create(sw, settings))
                    {
                        // The definition string always embeds images and subreports, so it does
                        // not depend on files next to the report.
                        Save(xw, true);
                    }
                    sw.Flush();
                    return sw.ToString();
                }
            }
            set
            {
                SetReportDefinition(value, true);
            }
        }

        /// <summary>
        /// Gets watermark of the report. The change in the object is reflected in the report definition.
        /// </summary>
        public Watermark Watermark
        {
            get { return _watermark; }
        }

        /// <summary>
        /// Gets overlay of the report. The change in the object is reflected in the report definition.
        /// </summary>
        public Watermark Overlay
        {
            get { return _overlay; }
        }
        #endregion

        #region Internal methods for WPF report designer

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SortFields()
        {
            // Render indexes follow the new order, so drawing order matches the sorted field list.
            _fields.Items.Sort(FieldComparer.Instance);
            for (int i = 0; i < _fields.Count; i++)
                _fields[i].m_RenderIndex = i;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginUpdate()
        {
            // Begin and end calls must be paired; EndUpdate raises the change event on every call,
            // not only when the counter reaches zero.
            _updateCounter++;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndUpdate()
        {
            _updateCounter--;
            OnReportDefinitionChanged();
        }

        /// <summary>
        /// Gets metafile data of the specified page
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="metafile"></param>
        /// <param name="disposeMetafile"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile)
        {
            metafile = GetPageImage(pageIndex);
            // A metafile is handed back only when a page was found, and the caller owns and must
            // dispose it.
            disposeMetafile = metafile != null;
        }

        /// <summary>
        /// Gets metafile data of the specified page using the given reference graphics.
        /// </summary>
        /// <param name="pageIndex">Zero based page index.</param>
        /// <param name="referenceGraphics">Graphics object to receive the metafile data.</param>
        /// <returns>Metafile data of the page.</returns>
        public Metafile GetPageImage(int pageIndex, Graphics referenceGraphics)
        {
            var page = GetLoadedPage(pageIndex);
            if (page == null)
                return null;

            // The page size is converted to pixels at the reference resolution, so a 96 DPI
            // reference gives a metafile sized at 96 pixels per inch.
            float dpix = referenceGraphics.DpiX;
            float dpiy = referenceGraphics.DpiY;
            // The device context stays held while the metafile is created and drawn, and is
            // released only after drawing ends. An exception before the release leaves it held.
            IntPtr hdc = referenceGraphics.GetHdc();
            RectangleF rect = new RectangleF(0.0f, 0.0f,
                                           (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, dpix),
                                           (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, dpiy));
            var metafile = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
            using (Graphics g = Graphics.FromImage(metafile))
            {
                using (var graphics = new GdiGraphics(g))
                {
                    // Whiten paints the page background, so the image is not transparent.
                    page.Draw(graphics, Utils.ZeroPoint, null, null, DrawAttrs.Whiten);
                }
            }
            referenceGraphics.ReleaseHdc(hdc);
            return metafile;
        }

        /// <summary>
        /// Gets metafile data of the specified page.
        /// </summary>
        /// <param name="pageIndex">Zero based page index.</param>
        /// <returns>Metafile data of the page.</returns>
        public Metafile GetPageImage(int pageIndex)
        {
            // A 1 by 1 bitmap serves only as a reference device for resolution and device context;
            // the metafile does not depend on its size.
            using (var bitmap = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    return GetPageImage(pageIndex, g);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDirty()
        {
            OnReportDefinitionChanged();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetReportDefinition(string reportDefinition, bool isDirty)
        {
            if (string.IsNullOrEmpty(reportDefinition))
            {
                Clear();
            }
            else
            {
                // The base path is saved around Clear, which nulls it, so relative resources still
                // resolve after a reload from a string.
                string basePath = _basePath;
                Clear();
                _basePath = basePath;
                XmlDocumentWrapperBase doc = CreateXmlDocumentWrapper(reportDefinition);
                // The string holds a single Report element with no FormatVersion wrapper, so the
                // current format version of this source is assumed.
                Load(doc.Root.GetFirstChild(), GetActualBasePath(this), FormatVersion, null);
            }
            // Load raises a change event that can mark the report dirty, so the flag is set last
            // to the value the caller asked for.
            base.Dirty = isDirty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override C1Page GetLoadedPage(int pageIndex)
        {
            lock (_contentSyncObject)
            {
                // Returns null for an index past the generated pages, including while generation
                // is still adding pages. Negative indexes are not checked here.
                if (_activeContent == null || pageIndex >= _activeContent.Pages.Count)
                    return null;

                return _activeContent.Pages[pageIndex];
            }
        }
        #endregion

        #region Public methods for library consumers

        /// <summary>
        /// Clears the report definition, then reset to default state.
        /// </summary>
        public void Clear()
        {
            lock (_contentSyncObject)
            {
                // Generated content is dropped under the content lock, so readers never see pages
                // from the old definition.
                _paginatedContent.Clear();
                _nonPaginatedContent.Clear();
            }

            _fields.ClearInt();
            _sections.ClearInt();
            Parameters.ClearInt();
            _groups.ClearInt();
            _dataSources.ClearInt();
            // After Clear the report always holds one default data source and points at it, so
            // DataSource is never null straight after a reset.
            _dataSources.Items.Add(new DataSource { ParentReport = this, _name = c_DefDataSourceName });

            _dataSourceName = c_DefDataSourceName;
            _font._font = null;
            // This handler is added on every Clear without first removing it, so repeated clears
            // attach it more than once.
            _font.PropertyChanged += FontPropertyChanged;
            _layout.Reset();
            _behaviorOptions.Reset();
            _watermark.Reset();
            _overlay.Reset();

            _rightToLeft = null;
            _reportInfo.Clear();
            _exposeScriptObjects = false;
            _ignoreScriptErrors = true;
            _reportName = null;
            _maxPages = 0;
            _onOpen = null;
            _onClose = null;
            _onNoData = null;
            _onPage = null;
            _onError = null;
            _globalScripts = null;
            _labelOffset = 0;
            _growShrinkMode = GrowShrinkModeEnum.C1Report;
            _recordsPerPage = 0;
            _fileName = null;
            _basePath = null;
            // Sections are brought into line with the group count, which is now zero after the
            // groups were cleared.
            _sections.Normalize(_groups.Count);
            // The page count event fires only when pages actually existed.
            if (PageCount != 0)
            {
                PageCount = 0;
                OnPageCountChanged();
            }
        }

        /// <summary>
        /// Loads a report definition from a <see cref="Stream">Stream</see> object.
        /// </summary>
        public void Load(Stream stream, string reportName, out bool converted)
        {
            if (IsBusy)
                throw new Exception(Strings.Busy);

            XmlDocumentWrapperBase doc = CreateXmlDocumentWrapper(stream);
            Load(doc, reportName, out converted);
        }

        public void Load(Stream stream, string reportName)
        {
            bool converted;
            Load(stream, reportName, out converted);
        }

        /// <summary>
        /// Loads a report definition from the specified file.
        /// </summary>
        public void Load(string fileName, string reportName, out bool converted)
        {
            if (IsBusy)
                throw new Exception(Strings.Busy);

            XmlDocumentWrapperBase doc = CreateXmlDocumentWrapperFromFile(fileName);
            Load(doc, reportName, out converted);
        }

        public void Load(string fileName, string reportName)
        {
            bool converted;
            Load(fileName, reportName, out converted);
        }

        /// <summary>
        /// Save the report definition to the specified file.
        /// </summary>
        public void Save(string fileName)
        {
            Save(fileName, false);
        }

        public void Save(string fileName, bool embedAll)
        {
            Save(fileName, embedAll, embedAll);
        }

        public void Save(string fileName, bool embedImages, bool embedSubReports)
        {
            // FileMode.Create truncates an existing file, and other readers may open it while it
            // is being written.
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                Save(fs, embedImages, embedSubReports);
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "Clear")]
        public void Load(XmlDocument doc, string reportName, out bool converted)
        {
            Load(XmlDocumentWrapper.FromXmlDocument(doc), reportName, out converted);
        }

        public void Load(XmlDocument doc, string reportName)
        {
            bool converted;
            Load(doc, reportName, out converted);
        }

        public void Load(XDocument doc, string reportName, out bool converted)
        {
            Load(XDocumentWrapper.FromXDocument(doc), reportName, out converted);
        }

        public void Load(XDocument doc, string reportName)
        {
            bool converted;
            Load(doc, reportName, out converted);
        }

        /// <summary>
        /// Saves report definition into the given Stream.
        /// </summary>
        public void Save(Stream stream, bool embedImages, bool embedSubReports)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // The caller's stream stays open after saving.
            settings.CloseOutput = false;
            settings.Indent = true;
            settings.IndentChars = "  ";
            using (XmlWriter xw = XmlWriter.Create(stream, settings))
            {
                xw.WriteStartDocument();
                xw.WriteStartElement("Reports");
                xw.WriteStartElement(c_FormatVersionElementName);
                // The version element is written before the report, since Load reads it to choose
                // between the current and legacy formats.
                xw.WriteString(FormatVersion.ToString());
                xw.WriteEndElement();
                Save(xw, embedImages, embedSubReports);
                xw.WriteEndElement();
                xw.WriteEndDocument();
            }
        }

        /// <summary>
        /// Saves report definition into the given XmlWriter.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            Save(writer, false, false);
        }

        /// <summary>
        /// Saves report definition into the given XmlWriter.
        /// </summary>
        public void Save(XmlWriter writer, bool embed)
        {
            Save(writer, embed, embed);
        }

        /// <summary>
        /// Saves report definition into the given XmlWriter.
        /// </summary>
        public void Save(XmlWriter writer, bool embedImages, bool embedSubReports)
        {
            // BasePath is set to null on the serializer, so paths to files that are not embedded
            // are written as they are held and not rewritten relative to a folder.
            new C1ReportSerializer { EmbedImages = embedImages, EmbedSubReports = embedSubReports, BasePath = null }
                .Serialize(writer, this, "Report");
        }

        /// <summary>
        /// Initializes FlexReport to a default state and makes it identical to another.
        /// </summary>
        public void CopyDefinitionFrom(FlexReport source)
        {
            // Clear runs first so that any member not copied below is left at its default value.
            Clear();

            _font.AssignFrom(source._font);
            _layout.AssignFrom(source._layout);
            _behaviorOptions.AssignFrom(source._behaviorOptions);
            _watermark.AssignFrom(source._watermark);
            _overlay.AssignFrom(source._overlay);
            _reportInfo.AssignFrom(source._reportInfo);

            _maxPages = source._maxPages;
            _reportName = source._reportName;
            _onOpen = source._onOpen;
            _onClose = source._onClose;
            _onNoData = source._onNoData;
            _onPage = source._onPage;
            _onError = source._onError;
            _globalScripts = source._globalScripts;
            _dataSourceName = source._dataSourceName;

            _tag = source._tag;
            _labelOffset = source._labelOffset;
            _growShrinkMode = source._growShrinkMode;
            _recordsPerPage = source._recordsPerPage;
            // Credential, culture and tag are copied by reference, so both reports share the same
            // objects afterwards.
            _credential = source._credential;
            _culture = source._culture;
            _fileName = source._fileName;
            _basePath = source._basePath;
            _rightToLeft = source._rightToLeft;

            // The collections are copied after the scalar settings, with groups before sections
            // and sections before fields.
            Parameters.AssignFrom(source.Parameters);
            _dataSources.AssignFrom(source._dataSources);
            _groups.AssignFrom(source._groups);
            _sections.AssignFrom(source._sections);
            _fields.AssignFrom(source._fields);

            // A single change event is raised once the whole copy is done.
            OnReportDefinitionChanged();
        }

        /// <summary>
        /// Evaluates an expression and returns its resulting value.
        /// </summary>
        /// <param name="expression">The expression to evaluate.</param>
        /// <returns>The resulting value.</returns>
        public object Evaluate(string expression)
        {
            object rv;
            // The expression text is also passed as the script name, so errors point back to the
            // expression.
            _scriptContext.Evaluate(expression, expression, out rv);
            return rv;
        }

        /// <summary>
        /// Evaluates an expression by using a custom script context and returns its resulting value.
        /// </summary>
        /// <param name="expression">The expression to evaluate.</param>
        /// <param name="context">An <see cref="IReportScriptContext"/> containing custom functions and symbols.</param>
        /// <returns>The resulting value.</returns>
        public object Evaluate(string expression, IReportScriptContext context)
        {
            // The custom context wraps the report's own context, so report symbols stay visible
            // next to the custom ones.
            CustomScriptContext customContext = new CustomScriptContext(_scriptContext, context);
            object rv;
            customContext.Evaluate(expression, expression, out rv);
            return rv;
        }

        /// <summary>
        /// Executes a statement.
        /// </summary>
        /// <param name="statement">The statement to execute.</param>
        public void Execute(string statement)
        {
            _scriptContext.Execute(statement, c_ScriptNameUserScript, true);
        }

        /// <summary>
        /// Executes a statement by using a custom script context.
        /// </summary>
        /// <param name="statement">The statement to execute.</param>
        /// <param name="context">An <see cref="IReportScriptContext"/> containing custom functions and symbols.</param>
        public void Execute(string statement, IReportScriptContext context)
        {
            CustomScriptContext customContext = new CustomScriptContext(_scriptContext, context);
            customContext.Execute(statement, c_ScriptNameUserScript, true);
        }

        /// <summary>
        /// Parses expression and returns null if expression is parsible, otherwise returns an exeption.
        /// </summary>
        /// <param name="expression">The expression to parse.</param>
        public Exception ParseExpression(string expression)
        {
            // Parse failures are returned instead of thrown, so a designer can check input without
            // handling exceptions.
            try
            {
                _scriptContext.Parse(expression);
                return null;
            }
            catch (Exception exception)
            {
                return exception;
            }
        }

        /// <summary>
        /// Parses statement and returns null if statement is parsible, otherwise returns an exeption.
        /// </summary>
        /// <param name="statement">The statement to parse.</param>
        public Exception ParseStatement(string statement)
        {
            try
            {
                _scriptContext.ParseStatement(new Script(statement, c_ScriptNameUserScript, false));
                return null;
            }
            catch (Exception exception)
            {
                return exception;
            }
        }

        /// <summary>
        /// Parses statement and returns null if statement is parsible, otherwise returns an exeption.
        /// </summary>
        /// <param name="statement">The statement to parse.</param>
        /// <param name="name">The script name.</param>
        /// <param name="isGlobal">Whether the statement is global or not.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Exception ParseStatement(string statement, string name, bool isGlobal)
        {
            try
            {
                _scriptContext.ParseStatement(new Script(statement, name, isGlobal));
                // A parsed global statement marks the global script dirty, so the next
                // ParseGlobalScript runs it again.
                if (isGlobal)
                    _isGlobalScriptDirty = true;
            }
            catch (Exception exception)
            {
                return exception;
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseGlobalScript()
        {
            // Nothing is reparsed unless something was marked dirty and global scripts exist. A
            // parse failure is swallowed and leaves the dirty flag set, so the next call tries
            // again.
            if (_isGlobalScriptDirty && !string.IsNullOrEmpty(_globalScripts))
            {
                try
                {
                    _scriptContext.ParseStatement(new Script(_globalScripts, c_ScriptNameGlobalScripts, true));
                    _isGlobalScriptDirty = false;
                }
                catch
                {
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetGlobalSubs()
        {
            // The global script is refreshed first so the lists reflect the latest global code.
            ParseGlobalScript();

            return _scriptEngine.GetSubs(true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetGlobalFunctions()
        {
            ParseGlobalScript();

            return _scriptEngine.GetFunctions(true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ValueToString(object value)
        {
            return _scriptContext.ValueToString(value);
        }

        /// <summary>
        /// Generates the report immediately.
        /// </summary>
        public void Render()
        {
            Generate();
        }

        /// <summary>
        /// Allows to asynchronously generate report with optional progress updates.
        /// </summary>
        /// <returns>An object allowing to await action completion and receive progress updates.</returns>
        public IAsyncActionWithProgress<double> RenderAsyncEx()
        {
            return GenerateAsyncEx();
        }

        /// <summary>
        /// Asynchronously generates report.
        /// </summary>
        /// <returns>A task allowing to await action completion.</returns>
        public Task RenderAsync()
        {
            return GenerateAsync();
        }

        #endregion
    }
}
