namespace C1.Win.FlexReport
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using System.Globalization;
    using System.Text;
    using System.Threading.Tasks;
    using C1.Win.C1Document;
    using C1.Win.C1Document.Export;
    using C1.Win.C1Document.Serialization;
    using C1.Win.C1Document.Util;
    using C1.Win.Interop;
    using C1.Win.FlexReport.Serialization;
    using C1.Win.FlexReport.ScriptEngine;

    /// <summary>
    /// 	Represents a control that creates banded reports and provides previewing,
    /// 	printing and exporting functionalities.
    /// </summary>
    /// <remarks>
    /// 	<para><B>C1FlexReport</B> control allows you to create multi-section
    /// 	banded reports, and offers built-in previewing, printing and exporting
    /// 	capabilities.</para>
    /// 	<para>The control has built-in support for bounds checking, cross-tabbing
    /// 	images, subreports, labels, core fields, and more.</para>
    /// 	<para>Additionally, advanced users can use VBA or JavaScript scripting to customize
    /// 	one or more report artifacts.</para>
    /// 	<para>The control can send the report output to file (PDF, XLS, RTF,
    /// 	DOCS, PPTX, HTML, TXT, images), preview it in a built-in stand-alone preview
    /// 	window or hosted control, print it to a specified printer, or distribute it
    /// 	via email.</para>
    /// </remarks>
    public partial class C1FlexReport : C1.Win.C1Document.C1DocumentSource, C1.Win.C1Document.Serialization.IC1Serializable, IRepeatedFooter
    {
        #region protected members
        /// <summary>
        /// The label offset.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LabelOffset
        {
            get { return _labelOffset; }
            set
            {
                // Zero is allowed, and negative values throw before anything changes.
                if (value < 0)
                {
                    throw new ArgumentException(Strings.LabelOffsetCannotBeNegative);
                }
                // Assigning the current value raises no ReportDefinitionChanged event. The other
                // definition setters below follow the same rule.
                if (_labelOffset == value)
                {
                    return;
                }
                _labelOffset = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a property affecting the processing of grow/shrink fields.
        /// </summary>
        [DefaultValue(GrowShrinkModeEnum.C1Report), C1Category("Behavior"), C1Description("C1FlexReport.GrowShrinkMode", "Method used to process CanGrow/CanShrink fields.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GrowShrinkModeEnum GrowShrinkMode
        {
            get { return _growShrinkMode; }
            set
            {
                if (_growShrinkMode == value)
                {
                    return;
                }
                _growShrinkMode = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Indicates whether any errors that occur while scripts are being executed should be ignored.
        /// </summary>
        [DefaultValue(true), C1Category("Behavior"), C1Description("C1FlexReport.IgnoreScriptErrors", "Indicates whether by default script errors should be ignored.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IgnoreScriptErrors
        {
            get { return _ignoreScriptErrors; }
            set
            {
                if (_ignoreScriptErrors == value)
                {
                    return;
                }
                _ignoreScriptErrors = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying whether master report's script objects should be visible in subreports.
        /// </summary>
        [DefaultValue(false), C1Category("Behavior"), C1Description("C1FlexReport.ExposeScriptObjects", "Indicates whether master report's script objects should be visible to subreports.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ExposeScriptObjects
        {
            get { return _exposeScriptObjects; }
            set
            {
                if (_exposeScriptObjects == value)
                {
                    return;
                }
                _exposeScriptObjects = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>
        /// If non-0, specifies the number of detail records to render per page or group. By default, 0.
        /// </summary>
        [DefaultValue(0), C1Category("Behavior"), C1Description("C1FlexReport.RecordsPerPage", "If non-0, specifies the number of detail records to render per page or group.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RecordsPerPage
        {
            get { return _recordsPerPage; }
            set
            {
                if (_recordsPerPage == value)
                {
                    return;
                }
                _recordsPerPage = value;
                OnReportDefinitionChanged();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Page
        {
            // Reads as 0 when no page descriptor exists. Setting it in that state throws, because
            // there is nothing to store the number in.
            get { return _pageDesc != null ? _pageDesc.PageNo : 0; }
            set
            {
                if (_pageDesc == null)
                {
                    throw new InvalidOperationException();
                }
                _pageDesc.PageNo = value;
            }
        }
        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexReport ParentReport
        {
            // Null when the report has no owner, meaning it is a top-level report rather than a
            // subreport.
            get { return _owner != null ? _owner.ParentReport : null; }
        }
        #endregion protected members

        #region internal members
        [Browsable(false)]
        public string ReportDefinition
        {
            get
            {
                // The writer uses the invariant culture, so numbers in the definition do not
                // depend on the current culture.
                using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
                {
                    XmlWriterSettings xmlSettings = new XmlWriterSettings();
                    // The declaration is omitted because a StringWriter is UTF-16 and the
                    // declaration would name that encoding. The string is meant to be reloaded
                    // through SetReportDefinition.
                    xmlSettings.OmitXmlDeclaration = true;
                    using (XmlWriter xmlWriter = XmlWriter.Create(writer, xmlSettings))
                    {
                        // Passing true embeds both images and subreports, so the string holds the
                        // whole definition.
                        Save(xmlWriter, true);
                    }
                    writer.Flush();
                    return writer.ToString();
                }
            }
            set 
            {
                SetReportDefinition(value, true);
            }
        }

        [C1Category("Layout"), C1Description("C1FlexReport.Watermark", "The watermark drawn under the report's main content.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Watermark Watermark
        {
            get { return _watermark; }
        }

        [C1Category("Layout"), C1Description("C1FlexReport.Overlay", "The overlay drawn over the report's main content.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Watermark Overlay
        {
            get { return _overlay; }
        }
        #endregion internal members

        #region page and definition methods
        /// <summary>
        /// Sorts the report fields into their rendering order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SortFields()
        {
            // List.Sort is not stable, so fields the comparer treats as equal may swap places
            // between calls.
            _fields.Items.Sort(FieldComparer.Instance);
            // m_RenderIndex always equals the field's position after sorting. Any later reorder of
            // _fields needs this method run again.
            for (int i = 0; i < _fields.Count; i++)
            {
                _fields[i].m_RenderIndex = i;
            }
        }

        /// <summary>
        /// Begins a batch of changes to the report definition.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginUpdate()
        {
            // Calls must be balanced with EndUpdate, because the counter is a plain integer and
            // can go negative.
            _updateCounter++;
        }

        /// <summary>
        /// Ends a batch of changes to the report definition.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndUpdate()
        {
            _updateCounter--;
            // Raises the change notification on every EndUpdate, including inner ones of nested
            // batches.
            OnReportDefinitionChanged();
        }

        /// <summary>
        /// Gets the metafile image of the specified page.
        /// </summary>
        /// <param name="pageIndex">The zero-based page index.</param>
        /// <param name="metafile">The page image.</param>
        /// <param name="disposeMetafile">Whether the caller must dispose the image.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile)
        {
            metafile = GetPageImage(pageIndex);
            // The caller owns and must dispose every non-null image. When the page is not loaded,
            // metafile is null and there is nothing to dispose.
            disposeMetafile = metafile != null;
        }

        /// <summary>
        /// Gets the metafile image of the specified page using a reference graphics.
        /// </summary>
        /// <param name="pageIndex">The zero-based page index.</param>
        /// <param name="referenceGraphics">The graphics used as the reference device.</param>
        /// <returns>The page image, or null if the page is not loaded.</returns>
        public Metafile GetPageImage(int pageIndex, Graphics referenceGraphics)
        {
            // Returns null, without touching referenceGraphics, when no content is generated or
            // the index is past the last page.
            C1Page page = GetLoadedPage(pageIndex);
            if (page == null)
            {
                return null;
            }
            float dpiX = referenceGraphics.DpiX;
            float dpiY = referenceGraphics.DpiY;
            // The HDC stays acquired until ReleaseHdc below, and referenceGraphics must not be
            // drawn on in between. The metafile takes its reference resolution from this device.
            IntPtr hdc = referenceGraphics.GetHdc();
            // Page size is converted from the document's measurement units to pixels at the
            // reference DPI, to match MetafileFrameUnit.Pixel. For example, an 8.5 inch wide page
            // at 96 DPI gives a frame 816 pixels wide.
            RectangleF bounds = new RectangleF(0f, 0f,
                (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, dpiX),
                (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, dpiY));
            Metafile image = new Metafile(hdc, bounds, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
            using (Graphics g = Graphics.FromImage(image))
            {
                using (C1GdiGraphics gdiGraphics = new C1GdiGraphics(g))
                {
                    // Whiten is passed so the page is painted onto the metafile with a white
                    // background.
                    page.Draw(gdiGraphics, C1.Win.C1Document.Utils.ZeroPoint, null, null, DrawAttrs.Whiten);
                }
            }
            referenceGraphics.ReleaseHdc(hdc);
            return image;
        }

        /// <summary>
        /// Gets the metafile image of the specified page.
        /// </summary>
        /// <param name="pageIndex">The zero-based page index.</param>
        /// <returns>The page image, or null if the page is not loaded.</returns>
        public Metafile GetPageImage(int pageIndex)
        {
            // The 1x1 bitmap exists only as a reference device, and its resolution sets the DPI of
            // the page image. Both the bitmap and its Graphics are disposed here, while the
            // returned metafile outlives them.
            using (Bitmap bitmap = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    return GetPageImage(pageIndex, g);
                }
            }
        }

        /// <summary>
        /// Marks the report definition as changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDirty()
        {
            OnReportDefinitionChanged();
        }

        /// <summary>
        /// Replaces the current report definition with the specified one.
        /// </summary>
        /// <param name="reportDefinition">The report definition XML.</param>
        /// <param name="isDirty">The value to assign to the dirty flag.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetReportDefinition(string reportDefinition, bool isDirty)
        {
            // A null or empty definition only clears the report, and the base path is reset too.
            if (string.IsNullOrEmpty(reportDefinition))
            {
                Clear();
            }
            else
            {
                // Clear nulls _basePath, so it is saved and restored here. That keeps relative
                // image and subreport paths resolving against the same base while loading.
                string basePath = _basePath;
                Clear();
                _basePath = basePath;
                XmlDocumentWrapperBase doc = CreateXmlDocumentWrapper(reportDefinition);
                // The first child of the document root is taken as the report node. The current
                // FormatVersion is passed as the version to load with.
                Load(doc.Root.GetFirstChild(), GetActualBasePath(this), FormatVersion, null, null);
            }
            // Set after Load, so the caller's value wins over anything loading does to the dirty
            // flag.
            Dirty = isDirty;
            OnReportDefinitionChanged();
        }

        /// <summary>
        /// Gets the generated page with the specified index.
        /// </summary>
        /// <param name="pageIndex">The zero-based page index.</param>
        /// <returns>The page, or null if it is not available.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override C1Page GetLoadedPage(int pageIndex)
        {
            // Page access is serialized with the content clearing in ClearInternal, which takes
            // the same lock.
            lock (_contentSyncObject)
            {
                if (_activeContent == null || pageIndex >= _activeContent.Pages.Count)
                {
                    return null;
                }
                return _activeContent.Pages[pageIndex];
            }
        }
        #endregion page and definition methods

        #region public members
        public static C1FormatVersion FormatVersion
        {
            get { return s_FormatVersion; }
        }

        /// <summary>
        /// Gets or sets whether report is RightToLeft and Culture has RightToLeft.
        /// </summary>
        static public bool DefaultRightToLeft
        {
            get { return s_DefaultRightToLeft; }
            set { s_DefaultRightToLeft = value; }
        }

        /// <summary>
        /// Gets or sets the default base path to use if the <see cref="C1FlexReport.BasePath"/> property is null.
        /// </summary>
        static public string DefaultBasePath
        {
            get { return s_DefaultBasePath; }
            set { s_DefaultBasePath = value; }
        }

        /// <summary>
        /// Specifies the name of the printer we measure the document
        /// chanracter kerning with when setting up the <see cref="C1FlexReport"/>
        /// graphics and font.
        /// </summary>
        /// <remarks>
        /// You must use reference the same printer when publishing or compiling
        /// your application as measurements are device specific.
        /// </remarks>
        static public string MeasurementPrinterName
        {
            get { return s_MeasurementPrinterName; }
            set { s_MeasurementPrinterName = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1.Win.C1Document.MeasurementDevice"/> to be used for report
        /// measurements. Note, that the settings of the render device provider defined by
        /// <see cref="MeasurementDevice"/> overrides the
        /// <see cref="MeasurementPrinterName"/> setting.
        /// </summary>
        static public MeasurementDevice MeasurementDevice
        {
            get { return s_MeasurementDevice; }
            set { s_MeasurementDevice = value; }
        }
        #endregion public members

        #region internal methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string GetActualBasePath(C1FlexReport report)
        {
            // Empty strings count as unset. The order is the report's BasePath, then
            // DefaultBasePath, then the process current directory. A null report skips straight to
            // the defaults.
            if (report != null && !String.IsNullOrEmpty(report.BasePath))
            {
                return report.BasePath;
            }
            if (!String.IsNullOrEmpty(DefaultBasePath))
            {
                return DefaultBasePath;
            }
            // The current directory can change at run time, so the same relative path may resolve
            // differently between calls.
            return System.Environment.CurrentDirectory;
        }

        #endregion internal methods

        #region public methods
        /// <summary>
        /// Gets a list of report definition names stored in an XML file.
        /// </summary>
        /// <param name="fileName">The XML file name.</param>
        /// <returns>The array of report names.</returns>
        static public string[] GetReportList(string fileName)
        {
            return GetReportList(CreateXmlDocumentWrapperFromFile(fileName));
        }

        /// <summary>
        /// Gets a list of report definition names from an XML stream.
        /// </summary>
        /// <param name="stream">The XML stream.</param>
        /// <returns>The array of report names.</returns>
        static public string[] GetReportList(System.IO.Stream stream)
        {
            return GetReportList(CreateXmlDocumentWrapper(stream));
        }

        /// <summary>
        /// Gets a list of report definition names from an <see cref="XmlDocument"/>.
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/>.</param>
        /// <returns>The array of report names.</returns>
        static public string[] GetReportList(System.Xml.XmlDocument doc)
        {
            return GetReportList(XmlDocumentWrapper.FromXmlDocument(doc));
        }

        /// <summary>
        /// Gets a list of report definition names from an <see cref="XDocument"/>.
        /// </summary>
        /// <param name="doc">The <see cref="XDocument"/>.</param>
        /// <returns>The array of report names.</returns>
        static public string[] GetReportList(XDocument doc)
        {
            return GetReportList(XDocumentWrapper.FromXDocument(doc));
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [Obsolete("Use GenerateCompleted instead")]
        [C1Description("C1FlexReport.RenderCompleted", "Occurs when the RenderAsync method has completed.")]
        public event System.EventHandler<AsyncCompletedEventArgs> RenderCompleted
        {
            // Handlers are forwarded to GenerateCompleted, so subscribing to either event gets the
            // same notifications.
            add { GenerateCompleted += value; }
            remove { GenerateCompleted -= value; }
        }

        /// <summary>
        /// Occurs when the current report definition changes.
        /// </summary>
        [C1Description("C1FlexReport.ReportDefinitionChanged", "Occurs when the current report definition changes.")]
        public event EventHandler ReportDefinitionChanged;

        /// <summary>
        /// Occurs when the report starts rendering, before it opens the datasources and checks parameters.
        /// </summary>
        [C1Description("C1FlexReport.StartReport", "Occurs when the report starts rendering, before it opens the datasources and checks parameters.")]
        public event EventHandler StartReport;

        /// <summary>
        /// Occurs when the report finishes rendering.
        /// </summary>
        [C1Description("C1FlexReport.EndReport", "Occurs when the report finishes rendering.")]
        public event EventHandler EndReport;

        /// <summary>
        /// Occurs when an error occurs while rendering a report.
        /// </summary>
        [C1Description("C1FlexReport.ReportError", "Occurs when an error occurs while rendering a report.")]
        public event ReportErrorEventHandler ReportError;

        /// <summary>
        /// Occurs when an unknown object is found in the report's script or expression.
        /// </summary>
        [C1Description("C1FlexReport.GetScriptObject", "Occurs when an unknown object is found in the report's script or expression.")]
        public event ReportGetScriptObjectEventHandler GetScriptObject;

        /// <summary>
        /// Occurs when the report starts rendering and the main report data source is empty.
        /// </summary>
        [C1Description("C1FlexReport.NoData", "Occurs when the report starts rendering and the main report data source is empty.")]
        public event EventHandler NoData;

        /// <summary>
        /// Occurs before each section is formatted.
        /// </summary>
        [C1Description("C1FlexReport.StartSection", "Occurs before each section is formatted.")]
        public event ReportEventHandler StartSection;

        /// <summary>
        /// Occurs before each Section is printed (after it has been formatted.)
        /// </summary>
        [C1Description("C1FlexReport.PrintSection", "Occurs before each Section is printed (after it has been formatted.)")]
        public event ReportEventHandler PrintSection;

        /// <summary>
        /// Occurs when a new page starts rendering.
        /// </summary>
        [C1Description("C1FlexReport.StartPage", "Occurs when a new page starts rendering.")]
        public event ReportEventHandler StartPage;

        /// <summary>
        /// Occurs when a page finishes rendering.
        /// </summary>
        [C1Description("C1FlexReport.EndPage", "Occurs when a page finishes rendering.")]
        public event ReportEventHandler EndPage;
        #endregion public methods

        #region Serialization
        void C1.Win.C1Document.Serialization.IC1Serializable.Serialize(C1.Win.C1Document.Serialization.C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
            Write(writer);
        }

        void C1.Win.C1Document.Serialization.IC1Serializable.Deserialize(C1.Win.C1Document.Serialization.C1ReaderBase reader)
        {
            // Sections and data sources are emptied first so the deserialized items replace the
            // existing ones instead of adding to them. Other collections are not cleared here.
            _sections.ClearInt();
            _dataSources.ClearInt();
            GetPropsTable().Deserialize(reader, this);
        }

        void C1.Win.C1Document.Serialization.IC1Serializable.ReadProp(C1.Win.C1Document.Serialization.C1ReaderBase reader)
        {
            ReadProp(reader);
        }

        #endregion
        #region Import
        /// <summary>
        /// The report footer and the report-wide data scope are what the repeated-footer logic
        /// works with at the report level.
        /// </summary>
        Section IRepeatedFooter.Section
        {
            get { return _sections.Footer; }
        }
        DataScope IRepeatedFooter.DataScope
        {
            get { return _reportDataScope; }
        }

        private Field ImportField(XmlNodeWrapperBase fieldNode, string version)
        {
            Field f = new Field();
            f.ParentReport = this;
            f.Import(fieldNode);
            // Definitions saved by a build older than s_LineSpacingBuild, or with an unparsable
            // version, get LineSpacing 100. This is assigned after Import so it overrides whatever
            // Import read.
            Build build = Build.ParseFromString(version);
            if (build == null || Build.Compare(build, s_LineSpacingBuild) < 0)
            {
                f.LineSpacing = 100F;
            }
            return f;
        }
        private FieldBase ImportChartField(XmlNodeWrapperBase fieldNode, string typeName)
        {
            ChartField fld = new ChartField();
            fld.ParentReport = this;
            fld.Import(fieldNode);
            return fld;
        }
        private BarCodeField ImportQRCodeField(XmlNodeWrapperBase fieldNode)
        {
            BarCodeField res = new BarCodeField();
            res.ParentReport = this;
            res.Import(fieldNode);
            return res;
        }
        private TextField ImportGradientField(XmlNodeWrapperBase fieldNode)
        {
            TextField res = new TextField();
            res.ParentReport = this;
            res.Import(fieldNode);
            return res;
        }
        private static bool ReadPropertyValue(object obj, System.Reflection.PropertyInfo pi, string s)
        {
            // I need to read values written by ToString... that sucks.
            object val = null;
            // Returns true only when the property was actually set. On any parse, conversion or
            // setter failure it returns false, leaves the property unchanged, and never throws.
            if (pi.PropertyType == typeof(bool))
            {
                // Booleans are stored as integers, and any non-zero value reads as true, so the
                // "-1" written by SaveCustomProperties gives true. Text such as "True" fails
                // TryParse and is rejected.
                int iRes;
                if (!int.TryParse(s, out iRes))
                {
                    return false;
                }
                val = iRes == 0 ? false : true;
            }
            else if (pi.PropertyType == typeof(Color))
            {
                Color color;
                if (!Legacy.Utils.TryReadColor(s, out color))
                {
                    return false;
                }
                val = color;
            }
            else
            {
                TypeConverter conv = TypeDescriptor.GetConverter(pi.PropertyType);
                if (conv == null)
                {
                    return false;
                }
                try
                {
                    if (!conv.CanConvertFrom(typeof(string)))
                    {
                        return false;
                    }
                    // Values are parsed with the invariant culture, matching
                    // ConvertToInvariantString in SaveCustomProperties.
                    val = conv.ConvertFromInvariantString(s);
                }
                catch
                {
                    return false;
                }
            }
            try
            {
                pi.SetValue(obj, val, null);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        internal static void SaveCustomProperties(object obj, System.Xml.XmlWriter xmlWriter)
        {
            // Only public instance properties declared on the object's own type are considered,
            // not inherited ones.
            System.Reflection.PropertyInfo[] pis = obj.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.PropertyInfo pi in pis)
            {
                // A property needs a getter and a setter, a serializable type, and must not be
                // marked Hidden before its value is written.
                if (!pi.CanRead || !pi.CanWrite) continue;
                if (!pi.PropertyType.IsSerializable) continue;
                object[] atts = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false);
                if ((atts.Length > 0) && ((atts[0] as DesignerSerializationVisibilityAttribute).Visibility == DesignerSerializationVisibility.Hidden))
                    continue;
                object valObj = pi.GetValue(obj, null);
                // Null values are never written.
                if (valObj == null) continue;
                object defObj = null;
                atts = pi.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                if (atts.Length > 0)
                {
                    DefaultValueAttribute defAtt = (DefaultValueAttribute)atts[0];
                    defObj = defAtt.Value;
                }
                else
                {
                    // A ShouldSerialize method is consulted only when the property has no
                    // DefaultValue attribute, and a false result skips the property.
                    System.Reflection.MethodInfo mi = obj.GetType().GetMethod("ShouldSerialize" + pi.Name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[0], null);
                    if (mi != null)
                    {
                        if (!(bool)mi.Invoke(obj, null))
                            continue;
                    }
                }
                // Values equal to the declared default are omitted, so reading back leaves the
                // default in place.
                if (valObj.Equals(defObj)) continue;
                // An empty string with no declared default is treated as unset and omitted.
                if (valObj.Equals(string.Empty) && defObj == null) continue;

                // Booleans are written as "-1" or "0", which ReadPropertyValue reads back through
                // its non-zero test.
                if (valObj is bool)
                    xmlWriter.WriteElementString(pi.Name, ((bool)valObj) ? "-1" : "0");
                else if (pi.PropertyType.IsEnum)
                {
                    // Enums are written as their underlying integer rather than their name.
                    if (pi.PropertyType.GetEnumUnderlyingType() == typeof(int))
                        xmlWriter.WriteElementString(pi.Name, ((int)valObj).ToString(CultureInfo.InvariantCulture));
                    if (pi.PropertyType.GetEnumUnderlyingType() == typeof(short))
                        xmlWriter.WriteElementString(pi.Name, ((short)valObj).ToString(CultureInfo.InvariantCulture));

                }
                else if (valObj is Color)
                {
                    Color c = (Color)valObj;
                    // A default given as a color name is compared on ARGB components. Color.Equals
                    // also compares the name, so Color.Red would not equal FromArgb(255, 0, 0).
                    if (defObj is string)
                    {
                        Color defClr = Color.FromName((string)defObj);
                        if (c.R == defClr.R && c.G == defClr.G && c.B == defClr.B && c.A == defClr.A) continue;
                    }
                    // Written as an OLE color, 0x00BBGGRR, so alpha is dropped. Pure red becomes
                    // 255 and pure blue becomes 16711680.
                    xmlWriter.WriteElementString(pi.Name, ColorTranslator.ToOle(c).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    TypeConverter conv = TypeDescriptor.GetConverter(valObj.GetType());
                    xmlWriter.WriteElementString(pi.Name, conv.ConvertToInvariantString(valObj));
                }
            }
        }

        #region members
        /// <summary>
        /// Clears all the properties to their default values.
        /// </summary>
        public void Clear()
        {
            // Clearing also drops the file name and base path, so later relative paths fall back
            // to DefaultBasePath or the current directory.
            _fileName = null;
            _basePath = null;
            ClearInternal();
        }

        /// <summary>
        /// Reinitializes all properties to their default values.
        /// </summary>
        private void ClearInternal()
        {
            lock (_contentSyncObject)
            {
                // Both the paginated and the non-paginated content are cleared under the same lock
                // that GetLoadedPage takes.
                _paginatedContent.Clear();
                _nonPaginatedContent.Clear();
            }
            _fields.ClearInt();
            _sections.ClearInt();
            Parameters.ClearInt();
            _groups.ClearInt();
            _dataSources.ClearInt();
            // After a clear the data source collection is never empty. It holds one default
            // source, and _dataSourceName points at it.
            _dataSources.Items.Add(new DataSource() { ParentReport = this, _name = c_DefDataSourceName });
            _dataSourceName = c_DefDataSourceName;
            _font._font = null;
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
            // This must come after the groups are cleared, so the sections are normalized for zero
            // groups.
            _sections.Normalize(_groups.Count);
            // PageCountChanged is raised only when the count actually goes from non-zero to 0.
            if (base.PageCount != 0)
            {
                base.PageCount = 0;
                OnPageCountChanged();
            }
        }

        /// <summary>
        /// Loads a report definition from a stream.
        /// </summary>
        /// <param name="stream">The stream to load from.</param>
        /// <param name="reportName">The name of the report to load from the source.</param>
        /// <param name="converted">Whether the report has been converted from an earlier version.</param>
        public void Load(System.IO.Stream stream, string reportName, out bool converted)
        {
            // Loading while a generation is running throws before the stream is read.
            if (IsBusy)
            {
                throw new Exception(Strings.Busy);
            }
            XmlDocumentWrapperBase doc = CreateXmlDocumentWrapper(stream);
            Load(doc, reportName, out converted);
        }

        /// <summary>
        /// Loads a report definition from a stream.
        /// </summary>
        /// <param name="stream">The stream to load from.</param>
        /// <param name="reportName">The name of the report to load from the source.</param>
        public void Load(System.IO.Stream stream, string reportName)
        {
            bool converted;
            Load(stream, reportName, out converted);
        }

        /// <summary>
        /// Loads a report definition from a file.
        /// </summary>
        /// <param name="fileName">The file to load.</param>
        /// <param name="reportName">The name of the report to load from the source.</param>
        /// <param name="converted">Whether the report has been converted from an earlier version.</param>
        public void Load(string fileName, string reportName, out bool converted)
        {
            if (IsBusy)
            {
                throw new Exception(Strings.Busy);
            }
            XmlDocumentWrapperBase doc = CreateXmlDocumentWrapperFromFile(fileName);
            Load(doc, reportName, out converted);
        }

        /// <summary>
        /// Loads a report definition from a file.
        /// </summary>
        /// <param name="fileName">The file to load.</param>
        /// <param name="reportName">The name of the report to load from the source.</param>
        public void Load(string fileName, string reportName)
        {
            bool converted;
            Load(fileName, reportName, out converted);
        }

        /// <summary>
        /// Saves the report definitions to a file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="saveAll">Indicates whether to save all definitions or just the current one.</param>
        public void Save(string fileName, bool saveAll = false)
        {
            Save(fileName, false, saveAll);
        }

        /// <summary>
        /// Saves the report definitions to a file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="embedAll">Whether to embed images and subreports.</param>
        /// <param name="saveAll">Indicates whether to save all definitions or just the current one.</param>
        public void Save(string fileName, bool embedAll, bool saveAll = false)
        {
            Save(fileName, embedAll, embedAll, saveAll);
        }
        
        /// <summary>
        /// Saves the report definitions to a file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="embedImages">Whether to embed images.</param>
        /// <param name="embedSubReports">Whether to embed subreport definitions.</param>
        /// <param name="saveAll">Indicates whether to save all definitions or just the current one.</param>
        public void Save(string fileName, bool embedImages, bool embedSubReports, bool saveAll = false)
        {
            // FileMode.Create truncates an existing file. FileShare.Read lets other readers open
            // it while it is being written.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                Save(stream, embedImages, embedSubReports, saveAll);
            }
        }

        /// <summary>
        /// Loads a report definition from an <see cref="XmlDocument"/>.
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/>.</param>
        /// <param name="reportName">The name of the report to load from the source.</param>
        /// <param name="converted">Whether the report has been converted from an earlier version.</param>
        public void Load(System.Xml.XmlDocument doc, string reportName, out bool converted)
        {
            XmlDocumentWrapperBase wrapper = XmlDocumentWrapper.FromXmlDocument(doc);
            Load(wrapper, reportName, out converted);
        }

        /// <summary>
        /// Loads a report definition from an <see cref="XmlDocument"/>.
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/>.</param>
        /// <param name="reportName">The name of the report to load from the source.</param>
        public void Load(System.Xml.XmlDocument doc, string reportName)
        {
            bool converted;
            Load(doc, reportName, out converted);
        }

        /// <summary>
        /// Loads a report definition from an <see cref="XDocument"/>.
        /// </summary>
        /// <param name="doc">The <see cref="XDocument"/>.</param>
        /// <param name="reportName">The name of the report to load from the source.</param>
        /// <param name="converted">Whether the report has been converted from an earlier version.</param>
        public void Load(XDocument doc, string reportName, out bool converted)
        {
            XmlDocumentWrapperBase wrapper = XDocumentWrapper.FromXDocument(doc);
            Load(wrapper, reportName, out converted);
        }

        /// <summary>
        /// Loads a report definition from an <see cref="XDocument"/>.
        /// </summary>
        /// <param name="doc">The <see cref="XDocument"/>.</param>
        /// <param name="reportName">The name of the report to load from the source.</param>
        public void Load(XDocument doc, string reportName)
        {
            bool converted;
            Load(doc, reportName, out converted);
        }

        /// <summary>
        /// Saves the report definitions to a stream.
        /// </summary>
        /// <param name="stream">The stream to save to.</param>
        /// <param name="embedImages">Whether to embed images.</param>
        /// <param name="embedSubReports">Whether to embed subreport definitions.</param>
        /// <param name="saveAll">Indicates whether to save all definitions or just the current one.</param>
        public void Save(System.IO.Stream stream, bool embedImages, bool embedSubReports, bool saveAll = false)
        {
            // A null encoding makes XmlTextWriter write UTF-8 with no encoding attribute in the
            // declaration. Disposing the writer also closes the caller's stream.
            using (XmlTextWriter writer = new XmlTextWriter(stream, null))
            {
                writer.Formatting = Formatting.Indented;
                writer.IndentChar = ' ';
                writer.Indentation = 2;

                writer.WriteStartDocument();
                writer.WriteStartElement("Reports");
                {
                    // The format version element is always the first child of "Reports", in both
                    // the single and the save-all branches.
                    writer.WriteStartElement(c_FormatVersionElementName);
                    writer.WriteString(FormatVersion.ToString());
                    writer.WriteEndElement();

                    // Must run before any raw write to BaseStream. Otherwise the buffered
                    // "Reports" start tag and version element would land after the raw report
                    // text.
                    writer.Flush();
                    if (saveAll)
                    {
                        // Runs before the loop, so whatever it stores in _reports is part of what
                        // gets written out.
                        SaveCurrentReport();
                        foreach (var report in _reports)
                        {
                            var data = Encoding.UTF8.GetBytes(report.Value);
                            // Each stored definition is written as raw UTF-8 bytes straight to the
                            // base stream, after a CR LF, without going through the XmlTextWriter.
                            // This relies on the Flush above having already pushed the version
                            // element out. It also relies on the writer having been created with a
                            // null encoding, which makes it emit UTF-8 as well.
                            writer.BaseStream.Write(new byte[] { 13, 10 }, 0, 2);
                            writer.BaseStream.Write(data, 0, data.Length);
                        }
                    }
                    else
                    {
                        Save(writer, embedImages, embedSubReports);
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Saves the active report definition to an <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer">An <see cref="XmlWriter"/>.</param>
        public void Save(System.Xml.XmlWriter writer)
        {
            Save(writer, false, false);
        }

        /// <summary>
        /// Saves the active report definition to an <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer">An <see cref="XmlWriter"/>.</param>
        /// <param name="embed">Whether to embed image definitions.</param>
        public void Save(System.Xml.XmlWriter writer, bool embed)
        {
            Save(writer, embed, embed);
        }

        /// <summary>
        /// Saves the active report definition to an <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer">An <see cref="XmlWriter"/>.</param>
        /// <param name="embedImages">Whether to embed images.</param>
        /// <param name="embedSubReports">Whether to embed subreport definitions.</param>
        public void Save(System.Xml.XmlWriter writer, bool embedImages, bool embedSubReports)
        {
            C1ReportSerializer serializer = new C1ReportSerializer();
            serializer.EmbedImages = embedImages;
            serializer.EmbedSubReports = embedSubReports;
            // A null base path is passed to the serializer rather than this report's _basePath.
            serializer.BasePath = null;
            serializer.Serialize(writer, this, "Report");
        }

        /// <summary>
        /// Copies the definition of the specified C1FlexReport into this report definition.
        /// </summary>
        /// <param name="source">The C1FlexReport that will be copied.</param>
        /// <remarks>
        /// This method is useful in applications that give the user direct access to the report definition.
        /// </remarks>
        public void CopyDefinitionFrom(C1FlexReport source)
        {
            // Clearing first ensures nothing from the previous definition survives the copy that
            // is not in the source.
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
            _credential = source._credential;
            _culture = source._culture;
            // The file name and base path are copied as well, so relative references resolve as
            // they did in the source.
            _fileName = source._fileName;
            _basePath = source._basePath;
            _rightToLeft = source._rightToLeft;

            // Collections are copied after all scalar settings, with fields last.
            Parameters.AssignFrom(source.Parameters);

            _dataSources.AssignFrom(source._dataSources);
            _groups.AssignFrom(source._groups);
            _sections.AssignFrom(source._sections);
            _fields.AssignFrom(source._fields);

            // The copied definition is stored before ReportDefinitionChanged is raised.
            SaveCurrentReport();
            OnReportDefinitionChanged();
        }

        /// <summary>
        /// Returns the result of the specified report script expression as an object.
        /// </summary>
        /// <param name="expression">The expression to be evaluated.</param>
        /// <returns>The value of the report script expression.</returns>
        public object Evaluate(string expression)
        {
            object result;
            _scriptContext.Evaluate(expression, expression, out result);
            return result;
        }

        /// <summary>
        /// Returns the result of the specified report script expression as an object.
        /// </summary>
        /// <param name="expression">The expression to be evaluated.</param>
        /// <param name="context">An <see cref="IReportScriptContext"/> that provides objects referenced in the expression.</param>
        /// <returns>The value of the report script expression.</returns>
        public object Evaluate(string expression, IReportScriptContext context)
        {
            // The wrapper combines the report's own context with the caller's, so the caller's
            // objects are available only for this one call.
            CustomScriptContext customContext = new CustomScriptContext(_scriptContext, context);
            object result;
            customContext.Evaluate(expression, expression, out result);
            return result;
        }

        /// <summary>
        /// Executes VB.NET statement at run time.
        /// </summary>
        /// <param name="statement">The statement to execute.</param>
        public void Execute(string statement)
        {
            _scriptContext.Execute(statement, c_ScriptNameUserScript, true);
        }

        /// <summary>
        /// Executes VB.NET statement at run time.
        /// </summary>
        /// <param name="statement">The statement to execute.</param>
        /// <param name="context">An <see cref="IReportScriptContext"/> that provides objects referenced in the statement.</param>
        public void Execute(string statement, IReportScriptContext context)
        {
            CustomScriptContext customContext = new CustomScriptContext(_scriptContext, context);
            customContext.Execute(statement, c_ScriptNameUserScript, true);
        }

        /// <summary>
        /// Parses the expression and returns the parsing exception if found.
        /// </summary>
        /// <param name="expression">The expression to parse</param>
        /// <returns>The <see cref="Exception"/> that occurred during parse, if any</returns>
        public Exception ParseExpression(string expression)
        {
            // Parse errors come back as the return value instead of being thrown, and null means
            // the expression parsed.
            try
            {
                _scriptContext.Parse(expression);
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Parses the statement and returns the parsing exception if found.
        /// </summary>
        /// <param name="statement">The statement to parse</param>
        /// <returns>The <see cref="Exception"/> that occurred during parse, if any</returns>
        public Exception ParseStatement(string statement)
        {
            try
            {
                _scriptContext.ParseStatement(new Script(statement, c_ScriptNameUserScript, false));
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Parses the specified script and returns the parsing exception if found.
        /// </summary>
        /// <param name="statement">The statement to parse</param>
        /// <param name="name">The name of the script that will appear when exceptions are reported.</param>
        /// <param name="isGlobal">Indicates whether the script is "global."</param>
        /// <returns>The <see cref="Exception"/> that occurred during parse, if any</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Exception ParseStatement(string statement, string name, bool isGlobal)
        {
            try
            {
                _scriptContext.ParseStatement(new Script(statement, name, isGlobal));
                // This runs only on a successful global parse. It forces the next
                // ParseGlobalScript to re-parse the report's own GlobalScripts.
                if (isGlobal)
                {
                    _isGlobalScriptDirty = true;
                }
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Parses the report's global script (<see cref="C1FlexReport.GlobalScripts"/>) if not done already.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseGlobalScript()
        {
            // Nothing happens when the script is already parsed or empty.
            if (_isGlobalScriptDirty && !string.IsNullOrEmpty(_globalScripts))
            {
                try
                {
                    _scriptContext.ParseStatement(new Script(_globalScripts, c_ScriptNameGlobalScripts, true));
                    // This line is reached only on success. A parse error is swallowed and the
                    // flag stays set, so the next call tries again.
                    _isGlobalScriptDirty = false;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Gets the names of the subroutines in the report's global scripts (<see cref="C1FlexReport.GlobalScripts"/>).
        /// </summary>
        /// <returns>The names of the subroutines in the global scripts</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetGlobalSubs()
        {
            // If the global script fails to parse, the names come from whatever the engine last
            // parsed successfully.
            ParseGlobalScript();
            return _scriptEngine.GetSubs(true);
        }

        /// <summary>
        /// Gets the names of the functions in the report's global scripts (<see cref="C1FlexReport.GlobalScripts"/>).
        /// </summary>
        /// <returns>The names of the functions in the global scripts</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetGlobalFunctions()
        {
            ParseGlobalScript();
            return _scriptEngine.GetFunctions(true);
        }

        /// <summary>
        /// Returns the string representation of the given value.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>The string representation of the given value</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ValueToString(object value)
        {
            return _scriptContext.ValueToString(value);
        }

        /// <summary>
        /// Generates content of the report synchronously.
        /// </summary>
        public void Render()
        {
            // Same as Generate. The Render methods below are just the older names for Generate and
            // Export.
            Generate();
        }

        /// <summary>
        /// Generates the report asynchronously.
        /// </summary>
        /// <returns>The <see cref="IAsyncActionWithProgress{TProgressInfo}"/> that represents the currently running operation.</returns>
        public IAsyncActionWithProgress<double> RenderAsyncEx()
        {
            return GenerateAsyncEx();
        }

        /// <summary>
        /// Generates the report asynchronously.
        /// </summary>
        /// <returns>The asynchronous action.</returns>
        public Task RenderAsync()
        {
            return GenerateAsync();
        }

        /// <summary>
        /// Generates the report and exports it to a file using the specified filter.
        /// </summary>
        /// <param name="filter">The export filter.</param>
        public void RenderToFilter(ExportFilter filter)
        {
            Export(filter);
        }

        /// <summary>
        /// Generates the report and exports it to a file using the specified filter asynchronously.
        /// </summary>
        /// <param name="filter">The export filter.</param>
        /// <returns>The <see cref="IAsyncActionWithProgress{TProgressInfo}"/> that represents the currently running operation. The result value for the operation indicates whether user cancelled the operation while exporting or not.</returns>
        public IAsyncActionWithProgress<double> RenderToFilterAsyncEx(ExportFilter filter)
        {
            return ExportAsyncEx(filter);
        }

        /// <summary>
        /// Generates the report and exports it to a file using the specified filter asynchronously.
        /// </summary>
        /// <param name="filter">The export filter.</param>
        /// <returns>The asynchronous action.</returns>
        public Task RenderToFilterAsync(ExportFilter filter)
        {
            return ExportAsync(filter);
        }

        #endregion members
    }
}
