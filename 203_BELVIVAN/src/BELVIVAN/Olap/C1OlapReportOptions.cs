using BELVIVAN.FlexGrid;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// A data structure used to peristed the report generation settings used when converting from
    /// a <see cref="C1OlapPage"/> into a <see cref="C1PrintDocument"/>.
    /// </summary>
    public class ReportOptions
    {
        /// <summary>
        /// Gets or sets the page margin.
        /// </summary>
        public Thickness Margin { get; set; }
        /// <summary>
        /// Gets or sets the page padding.
        /// </summary>
        public Thickness Padding { get; set; }
        /// <summary>
        /// Gets or sets the footer content aligned to the left of the page.
        /// </summary>
        public string FooterLeft { get; set; }
        /// <summary>
        /// Gets or sets the footer content aligned to the center of the page.
        /// </summary>
        public string FooterCenter { get; set; }
        /// <summary>
        /// Gets or sets the footer content aligned to the right of the page.
        /// </summary>
        public string FooterRight { get; set; }
        /// <summary>
        /// Gets or sets the header content aligned to the left of the page.
        /// </summary>
        public string HeaderLeft { get; set; }
        /// <summary>
        /// Gets or sets the header content aligned to the center of the page.
        /// </summary>
        public string HeaderCenter { get; set; }
        /// <summary>
        /// Gets or sets the header content aligned to the right of the page.
        /// </summary>
        public string HeaderRight { get; set; }
        /// <summary>
        /// Gets or sets whether the header should include a separator line.
        /// </summary>
        public bool ShowHeaderSeparator { get; set; }
        /// <summary>
        /// Gets or sets whether the footer should include a separator line.
        /// </summary>
        public bool ShowFooterSeparator { get; set; }

        /// <summary>
        /// Gets or sets whether the a content page with the Grid should be included.
        /// </summary>
        public bool IncludeGrid { get; set; }
        /// <summary>
        /// Gets or sets whether the a content page with the Chart should be included.
        /// </summary>
        public bool IncludeChart { get; set; }
        /// <summary>
        /// Gets or sets whether the a content page with the Raw data should be included.
        /// </summary>
        public bool IncludeRawData { get; set; }
        /// <summary>
        /// Gets or sets the scaling mode used when printing grid data.
        /// </summary>
        public ScaleMode GridScale { get; set; }
        /// <summary>
        /// Gets or sets the scaling mode used when printing the chart .
        /// </summary>
        public ScaleMode ChartScale { get; set; }
        /// <summary>
        /// Gets or sets the scaling mode used when printing the Raw data grid.
        /// </summary>
        public ScaleMode RawDataScale { get; set; }

        /// <summary>
        /// Saves the report settings as an Xml structure.
        /// </summary>
        /// <param name="xw">The <see cref="XmlWriter" /> to which to save.</param>
        public void WriteXml(System.Xml.XmlWriter xw)
        {
            // The element and attribute names written here must match the names ReadXml switches
            // on, or saved settings will be lost on reload.
            xw.WriteStartElement("C1OlapPrintDocument");

            SaveHeaderFooter(xw, "Header", HeaderLeft, HeaderCenter, HeaderRight, ShowHeaderSeparator);
            SaveHeaderFooter(xw, "Footer", FooterLeft, FooterCenter, FooterRight, ShowFooterSeparator);

            xw.WriteStartElement("Grid");
            xw.WriteAttributeString("ShowGrid", IncludeGrid.ToString());
            xw.WriteAttributeString("GridOptions", ((int)GridScale).ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("Chart");
            xw.WriteAttributeString("ShowChart", IncludeChart.ToString());
            // Only a true/false flag is stored for the chart, so on reload any mode other than
            // ActualSize comes back as SinglePage.
            xw.WriteAttributeString("ChartFillsPage", (ChartScale != ScaleMode.ActualSize).ToString());
            xw.WriteEndElement();

            xw.WriteStartElement("RawData");
            xw.WriteAttributeString("ShowRawData", IncludeRawData.ToString());
            xw.WriteAttributeString("RawDataOptions", ((int)RawDataScale).ToString());
            xw.WriteEndElement();

            Thickness margins = Margin;
            xw.WriteStartElement("PageSettings");
            // Margins are divided by .96 and truncated to whole numbers, so a 96 margin is written
            // as 100 and a 50 margin as 52. Reading it back gives 49.92, so fractional margins do
            // not survive a save and load.
            xw.WriteAttributeString("Margins", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                (int)(margins.Left / .96), (int)(margins.Right / .96), (int)(margins.Top / .96), (int)(margins.Bottom / .96)));
            xw.WriteEndElement();

            xw.WriteEndElement();
        }
        private void SaveHeaderFooter(System.Xml.XmlWriter xw, string element, string left, string center, string right, bool separator)
        {
            // The three parts are joined with tabs, and ReadXml splits on the tab to restore them.
            // Trimming also strips tabs, so when only the left part is set, "Left\t\t" becomes
            // "Left" and the empty center and right parts are dropped.
            string text = string.Format("{0}\t{1}\t{2}", left, center, right).TrimEnd();
            xw.WriteStartElement(element);

            // The Text attribute is left out when every part is empty; on reload the default empty
            // string yields one empty left part.
            if (!string.IsNullOrEmpty(text))
            {
                xw.WriteAttributeString("Text", text);
            }
            xw.WriteAttributeString("Separator", separator.ToString());
            xw.WriteEndElement();
        }

        /// <summary>
        /// Reads the report settings from an Xml structure.
        /// </summary>
        /// <param name="xr">The <see cref="XmlReader" /> from which to read.</param>
        public void ReadXml(System.Xml.XmlReader xr)
        {
            // The loop reads until the matching C1OlapPrintDocument end element or the end of the
            // stream, so the reader is left on that end element.
            bool gotEndElement = false;
            while (!gotEndElement)
            {
                if (xr.NodeType == System.Xml.XmlNodeType.Element)
                {
                    switch (xr.Name)
                    {
                        case "Header":
                            // Split always returns at least one item, so index 0 is always
                            // present; missing center and right parts become empty strings.
                            var header = XmlHelper.GetStringAttribute(xr, "Text", string.Empty).Split('\t');

                            HeaderLeft = header[0];
                            HeaderCenter = header.Length > 1 ? header[1] : string.Empty;
                            HeaderRight = header.Length > 2 ? header[2] : string.Empty;
                            ShowHeaderSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);

                            break;
                        case "Footer":
                            var footer = XmlHelper.GetStringAttribute(xr, "Text", string.Empty).Split('\t');

                            FooterLeft = footer[0];
                            FooterCenter = footer.Length > 1 ? footer[1] : string.Empty;
                            FooterRight = footer.Length > 2 ? footer[2] : string.Empty;
                            ShowFooterSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);

                            break;
                        case "Grid":
                            IncludeGrid = XmlHelper.GetBoolAttribute(xr, "ShowGrid", true);
                            // A GridOptions value that cannot be read as an integer is ignored,
                            // and GridScale keeps its current value.
                            try
                            {
                                GridScale = (ScaleMode)XmlHelper.GetIntAttribute(xr, "GridOptions", (int)ScaleMode.PageWidth);
                            }
                            catch { }
                            break;
                        case "Chart":
                            IncludeChart = XmlHelper.GetBoolAttribute(xr, "ShowChart", true);
                            // A missing ChartFillsPage attribute defaults to true, which restores
                            // SinglePage.
                            ChartScale = XmlHelper.GetBoolAttribute(xr, "ChartFillsPage", true) ?
                                ScaleMode.SinglePage : ScaleMode.ActualSize;
                            break;
                        case "RawData":
                            IncludeRawData = XmlHelper.GetBoolAttribute(xr, "ShowRawData", false);
                            try
                            {
                                RawDataScale = (ScaleMode)XmlHelper.GetIntAttribute(xr, "RawDataOptions", (int)ScaleMode.PageWidth);
                            }
                            catch { }
                            break;
                        case "PageSettings":
                            // A missing or malformed Margins attribute, or one with fewer than
                            // four numbers, leaves Margin unchanged.
                            try
                            {
                                var margins = XmlHelper.GetStringAttribute(xr, "Margins", null).Split(',');
                                // The stored values are multiplied by .96, reversing the division
                                // in WriteXml.
                                Margin = new Thickness(
                                    int.Parse(margins[0]) * .96,
                                    int.Parse(margins[2]) * .96,
                                    int.Parse(margins[1]) * .96,
                                    int.Parse(margins[3]) * .96);
                            }
                            catch { }
                            break;
                    }
                }
                // A matching end element stops the loop before Read, so the reader does not move
                // past this object's XML.
                if (xr.NodeType == System.Xml.XmlNodeType.EndElement && xr.Name == "C1OlapPrintDocument")
                {
                    break;
                }

                gotEndElement = !xr.Read();
            }
        }
    }

    /// <summary>
    /// Represents a control in which you can set the <see cref="ReportOptions"/>
    /// used when generating a <see cref="BELVIVAN.C1PrintDocument"/> from the <see cref="BELVIVAN.Olap.C1OlapPanel"/>
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "BtnOk", Type = typeof(Button))]
    [TemplatePart(Name = "BtnCancel", Type = typeof(Button))]
    [TemplatePart(Name = "MarginOptions", Type = typeof(C1OlapMarginOptions))]
    public class C1OlapReportOptions : Control
    {
        /// <summary>
        /// The options object is edited in place; values are copied into the dependency properties
        /// on load and written back only when OK is clicked.
        /// </summary>
        ReportOptions _reportOptions;

        /// <summary>
        /// Gets or sets the top margin.
        /// </summary>
        public double TopMargin
        {
            get { return (double)GetValue(TopMarginProperty); }
            set { SetValue(TopMarginProperty, value); }
        }
        /// <summary>
        /// Gets or sets the left margin.
        /// </summary>
        public double LeftMargin
        {
            get { return (double)GetValue(LeftMarginProperty); }
            set { SetValue(LeftMarginProperty, value); }
        }
        /// <summary>
        /// Gets or sets the bottom margin.
        /// </summary>
        public double BottomMargin
        {
            get { return (double)GetValue(BottomMarginProperty); }
            set { SetValue(BottomMarginProperty, value); }
        }
        /// <summary>
        /// Gets or sets the right margin.
        /// </summary>
        public double RightMargin
        {
            get { return (double)GetValue(RightMarginProperty); }
            set { SetValue(RightMarginProperty, value); }
        }
        /// <summary>
        /// Gets or sets the top padding.
        /// </summary>
        public double TopPadding
        {
            get { return (double)GetValue(TopPaddingProperty); }
            set { SetValue(TopPaddingProperty, value); }
        }
        /// <summary>
        /// Gets or sets the left padding.
        /// </summary>
        public double LeftPadding
        {
            get { return (double)GetValue(LeftPaddingProperty); }
            set { SetValue(LeftPaddingProperty, value); }
        }
        /// <summary>
        /// Gets or sets the bottom padding.
        /// </summary>
        public double BottomPadding
        {
            get { return (double)GetValue(BottomPaddingProperty); }
            set { SetValue(BottomPaddingProperty, value); }
        }
        /// <summary>
        /// Gets or sets the right padding.
        /// </summary>
        public double RightPadding
        {
            get { return (double)GetValue(RightPaddingProperty); }
            set { SetValue(RightPaddingProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether the Grid should be included in the report.
        /// </summary>
        public bool IncludeGrid
        {
            get { return (bool)GetValue(IncludeGridProperty); }
            set { SetValue(IncludeGridProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether the chart should be included in the report.
        /// </summary>
        public bool IncludeChart
        {
            get { return (bool)GetValue(IncludeChartProperty); }
            set { SetValue(IncludeChartProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether the raw data should be included in the report.
        /// </summary>
        public bool IncludeRaw
        {
            get { return (bool)GetValue(IncludeRawProperty); }
            set { SetValue(IncludeRawProperty, value); }
        }
        /// <summary>
        /// Gets or sets the scale mode used when printing the grid.
        /// </summary>
        public ScaleMode GridScale
        {
            get { return (ScaleMode)GetValue(GridScaleProperty); }
            set { SetValue(GridScaleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the scale mode used when printing the chart.
        /// </summary>
        public ScaleMode ChartScale
        {
            get { return (ScaleMode)GetValue(ChartScaleProperty); }
            set { SetValue(ChartScaleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="ScaleMode"/>.
        /// </summary>
        public ScaleMode RawScale
        {
            get { return (ScaleMode)GetValue(RawScaleProperty); }
            set { SetValue(RawScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content displayed on the header left section.
        /// </summary>
        public string HeaderLeft
        {
            get { return (string)GetValue(HeaderLeftProperty); }
            set { SetValue(HeaderLeftProperty, value); }
        }
        /// <summary>
        /// Gets or sets the content displayed on the header center section.
        /// </summary>
        public string HeaderCenter
        {
            get { return (string)GetValue(HeaderCenterProperty); }
            set { SetValue(HeaderCenterProperty, value); }
        }
        /// <summary>
        /// Gets or sets the content displayed on the header right section.
        /// </summary>
        public string HeaderRight
        {
            get { return (string)GetValue(HeaderRightProperty); }
            set { SetValue(HeaderRightProperty, value); }
        }
        /// <summary>
        /// Gets or sets the content displayed on the footer left section.
        /// </summary>
        public string FooterLeft
        {
            get { return (string)GetValue(FooterLeftProperty); }
            set { SetValue(FooterLeftProperty, value); }
        }
        /// <summary>
        /// Gets or sets the content displayed on the footer center section.
        /// </summary>
        public string FooterCenter
        {
            get { return (string)GetValue(FooterCenterProperty); }
            set { SetValue(FooterCenterProperty, value); }
        }
        /// <summary>
        /// Gets or sets the content displayed on the footer right section.
        /// </summary>
        public string FooterRight
        {
            get { return (string)GetValue(FooterRightProperty); }
            set { SetValue(FooterRightProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether the header area contains a line separator.
        /// </summary>
        public bool ShowHeaderSeparator
        {
            get { return (bool)GetValue(ShowHeaderSeparatorProperty); }
            set { SetValue(ShowHeaderSeparatorProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether the footer area contains a line separator.
        /// </summary>
        public bool ShowFooterSeparator
        {
            get { return (bool)GetValue(ShowFooterSeparatorProperty); }
            set { SetValue(ShowFooterSeparatorProperty, value); }
        }

        #region Implementation

        /// <summary>
        /// The default style is looked up by this type, so the control's template comes from the
        /// theme style for C1OlapReportOptions.
        /// </summary>
        static C1OlapReportOptions()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapReportOptions), new FrameworkPropertyMetadata(typeof(C1OlapReportOptions)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapReportOptions"/> class.
        /// </summary>
        /// <param name="reportOptions">The <see cref="ReportOptions"/> to edit.</param>
        public C1OlapReportOptions(ReportOptions reportOptions) : this()
        {
            _reportOptions = reportOptions;
            // Initialize reads from _reportOptions, so this constructor needs a non-null options
            // object; the template step calls Initialize again.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapReportOptions"/> class.
        /// </summary>
        public C1OlapReportOptions()
        {
        }

        /// <summary>
        /// Builds the visual tree for the control when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
            _elementBtnOk = GetTemplateChild<Button>(BtnOkElementName, true, ref errors);
            _elementBtnCancel = GetTemplateChild<Button>(BtnCancelElementName, true, ref errors);
            _elementMarginOptions = GetTemplateChild<C1OlapMarginOptions>(MarginOptionsElementName, true, ref errors);

            // Errors are raised only at run time with a template set; in the designer a missing
            // part is tolerated, and the handlers are not hooked up.
            if (!string.IsNullOrEmpty(errors))
            {
                if (Template != null && !PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1OlapReportOptions.\nDetails: {0}", errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Called only after every required part is found, so the button fields are non-null here.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            _elementBtnCancel.Click += _elementBtnCancel_Click;
            _elementBtnOk.Click += _elementBtnOk_Click;
            // This loads the options a second time, so the controls show the stored values even if
            // they were changed before the template was applied. A control made with the
            // parameterless constructor has no options to load.
            if (_reportOptions != null)
            {
                Initialize();
            }
        }

        private void Initialize()
        {
            // margins
            TopMargin = _reportOptions.Margin.Top;
            LeftMargin = _reportOptions.Margin.Left;
            BottomMargin = _reportOptions.Margin.Bottom;
            RightMargin = _reportOptions.Margin.Right;
            // padding
            TopPadding = _reportOptions.Padding.Top;
            LeftPadding = _reportOptions.Padding.Left;
            BottomPadding = _reportOptions.Padding.Bottom;
            RightPadding = _reportOptions.Padding.Right;
            // header/footer
            FooterLeft = _reportOptions.FooterLeft;
            FooterCenter = _reportOptions.FooterCenter;
            FooterRight = _reportOptions.FooterRight;
            HeaderLeft = _reportOptions.HeaderLeft;
            HeaderCenter = _reportOptions.HeaderCenter;
            HeaderRight = _reportOptions.HeaderRight;
            ShowFooterSeparator = _reportOptions.ShowFooterSeparator;
            ShowHeaderSeparator = _reportOptions.ShowHeaderSeparator;
            // Grid/Chart/Raw
            IncludeGrid = _reportOptions.IncludeGrid;
            IncludeChart = _reportOptions.IncludeChart;
            IncludeRaw = _reportOptions.IncludeRawData;
            GridScale = _reportOptions.GridScale;
            ChartScale = _reportOptions.ChartScale;
            RawScale = _reportOptions.RawDataScale;
        }

        private void Update()
        {
            // margins
            _reportOptions.Margin = new Thickness(LeftMargin, TopMargin, RightMargin, BottomMargin);
            // padding
            _reportOptions.Padding = new Thickness(LeftPadding, TopPadding, RightPadding, BottomPadding);
            // header/footer
            _reportOptions.FooterLeft = FooterLeft;
            _reportOptions.FooterCenter = FooterCenter;
            _reportOptions.FooterRight = FooterRight;
            _reportOptions.HeaderLeft = HeaderLeft;
            _reportOptions.HeaderCenter = HeaderCenter;
            _reportOptions.HeaderRight = HeaderRight;
            _reportOptions.ShowFooterSeparator = ShowFooterSeparator;
            _reportOptions.ShowHeaderSeparator = ShowHeaderSeparator;
            // Grid/Chart/Raw
            _reportOptions.IncludeGrid = IncludeGrid;
            _reportOptions.IncludeChart = IncludeChart;
            _reportOptions.IncludeRawData = IncludeRaw;
            _reportOptions.GridScale = GridScale;
            _reportOptions.ChartScale = ChartScale;
            _reportOptions.RawDataScale = RawScale;
        }

        private void _elementBtnOk_Click(object sender, RoutedEventArgs e)
        {
            // The edited values are written back before the dialog is closed, so code handling
            // the window's close sees the updated options.
            Update();
            Close();
        }

        private void _elementBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // close dialog
        void Close()
        {
            // A C1Window ancestor is required; if the control is hosted outside one, this throws.
            Util.FindAncestorOrSelf<C1Window>(this).Close();
        }

        #endregion

        #region Private fields for named parts

        internal Grid _elementRoot;
        internal Button _elementBtnOk;
        internal Button _elementBtnCancel;
        internal C1OlapMarginOptions _elementMarginOptions;

        #endregion

        #region Named part constants

        internal const string RootElementName = "Root";
        internal const string BtnOkElementName = "BtnOk";
        internal const string BtnCancelElementName = "BtnCancel";
        internal const string MarginOptionsElementName = "MarginOptions";

        #endregion

        #region DependencyProperties definition

        public static readonly DependencyProperty TopMarginProperty = DependencyProperty.Register(
            "TopMargin", 
            typeof(double),
            typeof(C1OlapReportOptions), 
            null);

        public static readonly DependencyProperty LeftMarginProperty = DependencyProperty.Register(
            "LeftMargin", 
            typeof(double),
            typeof(C1OlapReportOptions), 
            null);

        public static readonly DependencyProperty BottomMarginProperty = DependencyProperty.Register(
            "BottomMargin", 
            typeof(double),
            typeof(C1OlapReportOptions), 
            null);

        public static readonly DependencyProperty RightMarginProperty = DependencyProperty.Register(
            "RightMargin", 
            typeof(double),
            typeof(C1OlapReportOptions), 
            null);

        public static readonly DependencyProperty TopPaddingProperty = DependencyProperty.Register(
            "TopPadding", 
            typeof(double),
            typeof(C1OlapReportOptions), 
            null);

        public static readonly DependencyProperty LeftPaddingProperty = DependencyProperty.Register(
            "LeftPadding", 
            typeof(double),
            typeof(C1OlapReportOptions), 
            null);

        public static readonly DependencyProperty BottomPaddingProperty = DependencyProperty.Register(
            "BottomPadding", 
            typeof(double),
            typeof(C1OlapReportOptions), 
            null);

        public static readonly DependencyProperty RightPaddingProperty = DependencyProperty.Register(
            "RightPadding", 
            typeof(double),
            typeof(C1OlapReportOptions), 
            null);

        public static readonly DependencyProperty IncludeGridProperty = DependencyProperty.Register(
            "IncludeGrid",
            typeof(bool),
            typeof(C1OlapReportOptions),
            new PropertyMetadata(true));

        public static readonly DependencyProperty IncludeChartProperty = DependencyProperty.Register(
            "IncludeChart",
            typeof(bool),
            typeof(C1OlapReportOptions),
            new PropertyMetadata(true));

        /// <summary>
        /// No metadata is given, so IncludeRaw defaults to false, while IncludeGrid and
        /// IncludeChart default to true.
        /// </summary>
        public static readonly DependencyProperty IncludeRawProperty = DependencyProperty.Register(
            "IncludeRaw",
            typeof(bool),
            typeof(C1OlapReportOptions),
            null);

        public static readonly DependencyProperty GridScaleProperty = DependencyProperty.Register(
            "GridScale",
            typeof(ScaleMode),
            typeof(C1OlapReportOptions),
            new PropertyMetadata(ScaleMode.PageWidth));

        public static readonly DependencyProperty ChartScaleProperty = DependencyProperty.Register(
            "ChartScale",
            typeof(ScaleMode),
            typeof(C1OlapReportOptions),
            new PropertyMetadata(ScaleMode.SinglePage));

        public static readonly DependencyProperty RawScaleProperty = DependencyProperty.Register(
            "RawScale",
            typeof(ScaleMode),
            typeof(C1OlapReportOptions),
            new PropertyMetadata(ScaleMode.PageWidth));

        public static readonly DependencyProperty HeaderLeftProperty = DependencyProperty.Register(
            "HeaderLeft",
            typeof(string),
            typeof(C1OlapReportOptions),
            null);

        public static readonly DependencyProperty HeaderCenterProperty = DependencyProperty.Register(
            "HeaderCenter",
            typeof(string),
            typeof(C1OlapReportOptions),
            null);

        public static readonly DependencyProperty HeaderRightProperty = DependencyProperty.Register(
            "HeaderRight",
            typeof(string),
            typeof(C1OlapReportOptions),
            null);

        public static readonly DependencyProperty FooterLeftProperty = DependencyProperty.Register(
            "FooterLeft",
            typeof(string),
            typeof(C1OlapReportOptions),
            null);

        public static readonly DependencyProperty FooterCenterProperty = DependencyProperty.Register(
            "FooterCenter",
            typeof(string),
            typeof(C1OlapReportOptions),
            null);

        public static readonly DependencyProperty FooterRightProperty = DependencyProperty.Register(
            "FooterRight",
            typeof(string),
            typeof(C1OlapReportOptions),
            null);

        public static readonly DependencyProperty ShowHeaderSeparatorProperty = DependencyProperty.Register(
            "ShowHeaderSeparator",
            typeof(bool),
            typeof(C1OlapReportOptions),
            new PropertyMetadata(true));

        public static readonly DependencyProperty ShowFooterSeparatorProperty = DependencyProperty.Register(
            "ShowFooterSeparator",
            typeof(bool),
            typeof(C1OlapReportOptions),
            new PropertyMetadata(true));

        #endregion
    }
}
