using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Object that describes the report's content.
    /// </summary>
    public class ReportOptions : INotifyPropertyChanged
    {
        #region ** Events

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region ** constants

        /// <summary>
        /// Conversion factor between the inch value exposed by LegendWidth and the pixel value
        /// stored in legendWidth.
        /// </summary>
        const double pixelsPerInch = 90;
        #endregion

        #region ** Fields

        bool showHeaderSeparator;
        bool showFooterSeparator;
        bool printEntrieProject;
        string headerLeft;
        string headerCenter;
        string headerRight;
        string footerLeft;
        string footerCenter;
        string footerRight;

        /// <summary>
        /// The four font objects back the forwarding font properties below. Those properties
        /// dereference them directly, so they must be assigned before any font property is read or
        /// set.
        /// </summary>
        GanttViewFont headerFont;
        GanttViewFont footerFont;
        GanttViewFont legendFont;
        GanttViewFont legendLabelFont;

        string legendLeft;
        string legendRight;
        string legendCenter;
        double legendWidth;

        bool isAdjust;
        double scaling;
        FitType fitType;
        bool isPrintAll;
        int numberOfFirstColumns;
        bool isPrintRepeatly;
        int numberOfRepeatColumns;

        /// <summary>
        /// Margin and Padding are Thickness structs, so assigning them copies the value and Clone
        /// shares nothing with the source.
        /// </summary>
        Thickness margin;
        Thickness padding;
        DateTime startDate;
        DateTime endDate;

        PrintType printType;
        object content;
        ControlTemplate customerStyle;
        #endregion

        #region ** object model

        #region ** Common
        /// <summary>Gets or sets whether need to show the top interval line.</summary>
        /// <value>default value true.</value>
        public bool ShowHeaderSeparator
        {
            get { return showHeaderSeparator; }
            set
            {
                showHeaderSeparator = value;
                RaisePropertyChanged("ShowHeaderSeparator");
            }
        }
        /// <summary>Gets or sets whether need to show the bottom interval line.</summary>
        /// <value>default value true.</value>
        public bool ShowFooterSeparator
        {
            get { return showFooterSeparator; }
            set
            {
                showFooterSeparator = value;
                RaisePropertyChanged("ShowFooterSeparator");
            }
        }
        /// <summary>Gets or sets whether need to print the entire project.</summary>
        /// <value>default value true.</value>
        public bool PrintEntrieProject
        {
            get { return printEntrieProject; }
            set
            {
                printEntrieProject = value;
                RaisePropertyChanged("PrintEntrieProject");
            }
        }
        /// <summary>Gets or sets the margin of the report.</summary>
        public Thickness Margin
        {
            get { return margin; }
            set
            {
                margin = value;
                RaisePropertyChanged("Margin");
            }
        }

        /// <summary>Gets or sets the padding.</summary>
        public Thickness Padding
        {
            get { return padding; }
            set
            {
                padding = value;
                RaisePropertyChanged("Padding");
            }
        }

        /// <summary>Gets or sets the start date of an arbitrary print range. </summary>
        /// <value>default is <see cref="DateTime.Today"/></value>
        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                RaisePropertyChanged("StartDate");
            }
        }

        /// <summary>Gets or sets the end date of an arbitrary print range. </summary>
        /// <value>default is <see cref="DateTime.Today"/></value>
        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Specifies the print type.<br/>
        /// For example:
        /// <code>
        /// report.PrintType = PrintType.LegendEveryPage;
        /// </code>
        /// </summary>
        /// <remarks>Default value is <see cref="PrintType.General"/></remarks>
        public PrintType PrintType
        {
            get { return printType; }
            set
            {
                printType = value;
                RaisePropertyChanged("PrintType");
            }
        }

        /// <summary>Use user-defined template to expand the report.</summary>
        /// <remarks>If specific, the <see cref="PrintType"/> value will turn to <see cref="PrintType.Customer"/></remarks>
        public ControlTemplate CustomerStyle
        {
            get { return customerStyle; }
            set
            {
                customerStyle = value;
                // Assigning any template, including null, switches the print type to Customer. The
                // field is written directly, so only one change notification, for PrintType, is
                // raised.
                printType = PrintType.Customer;
                RaisePropertyChanged("PrintType");
            }
        }

        /// <summary>
        /// Gets or sets the print content. We can use a screenshot to assign to here.
        /// </summary>
        public object Content
        {
            get { return content; }
            // Unlike the other properties, this setter raises no PropertyChanged event, so
            // bindings to Content are not refreshed when it changes.
            set { content = value; }
        }
        #endregion

        #region ** Header's or Footer's settings
        internal GanttViewFont HeaderFont
        {
           get { return headerFont; }
           set { headerFont = value; }
        }
        internal GanttViewFont FooterFont
        {
            get { return footerFont; }
            set { footerFont = value; }
        }

        public FontFamily HeaderFontFamily
        {
            // The header font properties forward to headerFont. They throw if HeaderFont has been
            // set to null.
            get { return headerFont.FontFamily; }
            set
            {
                headerFont.FontFamily = value;
                RaisePropertyChanged("HeaderFontFamily");
            }
        }
        public FontStyle HeaderFontStyle
        {
            get { return headerFont.FontStyle; }
            set
            {
                headerFont.FontStyle = value;
                RaisePropertyChanged("HeaderFontStyle");
            }
        }
        public FontWeight HeaderFontWeight
        {
            get { return headerFont.FontWeight; }
            set
            {
                headerFont.FontWeight = value;
                RaisePropertyChanged("HeaderFontWeight");
            }
        }
        public double HeaderFontSize
        {
            get { return headerFont.FontSize; }
            set
            {
                headerFont.FontSize = value;
                RaisePropertyChanged("HeaderFontSize");
            }
        }

        public Brush HeaderForeground
        {
            get { return headerFont.Foreground; }
            set
            {
                headerFont.Foreground = value;
                RaisePropertyChanged("FooterLeft");
            }
        }
        public TextDecorationCollection HeaderTextDecorations
        {
            get { return headerFont.TextDecorations; }
            set
            {
                headerFont.TextDecorations = value;
                RaisePropertyChanged("HeaderTextDecorations");
            }
        }
        public FontFamily FooterFontFamily
        {
            // The footer properties read through the FooterFont property rather than the field,
            // but they behave the same way. A null font throws here.
            get { return FooterFont.FontFamily; }
            set
            {
                FooterFont.FontFamily = value;
                RaisePropertyChanged("FooterFontFamily");
            }
        }
        public FontStyle FooterFontStyle
        {
            get { return FooterFont.FontStyle; }
            set
            {
                FooterFont.FontStyle = value;
                RaisePropertyChanged("FooterFontStyle");
            }
        }
        public FontWeight FooterFontWeight
        {
            get { return FooterFont.FontWeight; }
            set
            {
                FooterFont.FontWeight = value;
                RaisePropertyChanged("FooterFontWeight");
            }
        }
        public double FooterFontSize
        {
            get { return FooterFont.FontSize; }
            set
            {
                FooterFont.FontSize = value;
                RaisePropertyChanged("FooterFontSize");
            }
        }

        public Brush FooterForeground
        {
            get { return FooterFont.Foreground; }
            set
            {
                FooterFont.Foreground = value;
                RaisePropertyChanged("FooterLeft");
            }
        }
        public TextDecorationCollection FooterTextDecorations
        {
            get { return FooterFont.TextDecorations; }
            set
            {
                FooterFont.TextDecorations = value;
                RaisePropertyChanged("FooterTextDecorations");
            }
        }

        /// <summary>Gets or sets the content of footer's left portion.</summary>
        /// <remarks> 
        /// Use these prefix keywords to special purpose:<br/>
        /// Keyword	        | Display Value
        /// --------        |--------------
        /// &[Page]	        | The current page number
        /// &[PageCount]    | The page count
        /// &[Date]         | The date of the day. Format is 'yyyy/m/d'
        /// &[Time]         | The current time. Format is 'h:mm AM/PM'
        /// &[BeginDate]    | The start date of the range. Format is 'yyyy/m/d'
        /// &[EndDate]      | The end date of the range. Format is 'yyyy/m/d'
        /// &[Vertical]     | The Vertical page index. Starts at 1
        /// &[Horizontal]   | The Horizontal page index. Starts at 1
        /// &[Tags]         | Data markers that are specified by user
        /// </remarks>
        public string FooterLeft
        {
            get { return footerLeft; }
            set
            {
                footerLeft = value;
                RaisePropertyChanged("FooterLeft");
            }
        }
        /// <summary>Gets or sets the content of footer's center portion.</summary>
        /// <value>default value is "&amp;[Page]/&amp;[PageCount]".</value>
        /// <remarks>ref <see cref="FooterLeft">FooterLeft</see>.</remarks>
        public string FooterCenter
        {
            get { return footerCenter; }
            set
            {
                footerCenter = value;
                RaisePropertyChanged("FooterCenter");
            }
        }
        /// <summary>Gets or sets the content of footer's right portion.</summary>
        /// <value>default value is "&amp;[Date]".</value>
        /// <remarks>ref <see cref="FooterLeft">FooterLeft</see>.</remarks>
        public string FooterRight
        {
            get { return footerRight; }
            set
            {
                footerRight = value;
                RaisePropertyChanged("FooterRight");
            }
        }

        /// <summary>Gets or sets the content of header's left portion.</summary>
        /// <remarks> 
        /// Use these prefix keywords to special purpose:<br/>
        /// Keyword	        | Display Value
        /// --------        |--------------
        /// &[Page]	        | The current page number
        /// &[PageCount]    | The page count
        /// &[Date]         | The date of the day. Format is 'yyyy/m/d'
        /// &[Time]         | The current time. Format is 'h:mm AM/PM'
        /// &[BeginDate]    | The start date of the range. Format is 'yyyy/m/d'
        /// &[EndDate]      | The end date of the range. Format is 'yyyy/m/d'
        /// &[Vertical]     | The Vertical page index. Starts at 1
        /// &[Horizontal]   | The Horizontal page index. Starts at 1
        /// &[Tags]         | Data markers that are specified by user
        /// </remarks>
        public string HeaderLeft
        {
            get { return headerLeft; }
            set
            {
                headerLeft = value;
                RaisePropertyChanged("HeaderLeft");
            }
        }
        /// <summary>Gets or sets the content of header's center portion.</summary>
        /// <value>default value is null.</value>
        /// <remarks>ref <see cref="HeaderLeft">HeaderLeft</see>.</remarks>
        public string HeaderCenter
        {
            get { return headerCenter; }
            set
            {
                headerCenter = value;
                RaisePropertyChanged("HeaderCenter");
            }
        }
        /// <summary>Gets or sets the content of header's right portion.</summary>
        /// <value>default value is null.</value>
        /// <remarks>ref <see cref="HeaderLeft">HeaderLeft</see>.</remarks>
        public string HeaderRight
        {
            get { return headerRight; }
            set
            {
                headerRight = value;
                RaisePropertyChanged("HeaderRight");
            }
        }
        #endregion

        #region ** legend's settings
        internal GanttViewFont LegendFont
        {
            get { return legendFont; }
            set { legendFont = value; }
        }
        internal GanttViewFont LegendLabelFont
        {
            get { return legendLabelFont; }
            set { legendLabelFont = value; }
        }

        public FontFamily LegendFontFamily
        {
            // The legend font properties forward to LegendFont. The legend label font properties
            // below forward to LegendLabelFont, which is a separate object, so the two fonts can
            // be styled independently.
            get { return LegendFont.FontFamily; }
            set
            {
                LegendFont.FontFamily = value;
                RaisePropertyChanged("LegendFontFamily");
            }
        }
        public FontStyle LegendFontStyle
        {
            get { return LegendFont.FontStyle; }
            set
            {
                LegendFont.FontStyle = value;
                RaisePropertyChanged("LegendFontStyle");
            }
        }
        public FontWeight LegendFontWeight
        {
            get { return LegendFont.FontWeight; }
            set
            {
                LegendFont.FontWeight = value;
                RaisePropertyChanged("LegendFontWeight");
            }
        }
        public double LegendFontSize
        {
            get { return LegendFont.FontSize; }
            set
            {
                LegendFont.FontSize = value;
                RaisePropertyChanged("LegendFontSize");
            }
        }
        public Brush LegendForeground
        {
            get { return LegendFont.Foreground; }
            set
            {
                LegendFont.Foreground = value;
                RaisePropertyChanged("LegendLeft");
            }
        }
        public TextDecorationCollection LegendTextDecorations
        {
            get { return LegendFont.TextDecorations; }
            set
            {
                LegendFont.TextDecorations = value;
                RaisePropertyChanged("LegendTextDecorations");
            }
        }
        public FontFamily LegendLabelFontFamily
        {
            get { return LegendLabelFont.FontFamily; }
            set
            {
                LegendLabelFont.FontFamily = value;
                RaisePropertyChanged("LegendLabelFontFamily");
            }
        }
        public FontStyle LegendLabelFontStyle
        {
            get { return LegendLabelFont.FontStyle; }
            set
            {
                LegendLabelFont.FontStyle = value;
                RaisePropertyChanged("LegendLabelFontStyle");
            }
        }
        public FontWeight LegendLabelFontWeight
        {
            get { return LegendLabelFont.FontWeight; }
            set
            {
                LegendLabelFont.FontWeight = value;
                RaisePropertyChanged("LegendLabelFontWeight");
            }
        }
        public double LegendLabelFontSize
        {
            get { return LegendLabelFont.FontSize; }
            set
            {
                LegendLabelFont.FontSize = value;
                RaisePropertyChanged("LegendLabelFontSize");
            }
        }

        public Brush LegendLabelForeground
        {
            get { return LegendLabelFont.Foreground; }
            set
            {
                LegendLabelFont.Foreground = value;
                RaisePropertyChanged("LegendLabelLeft");
            }
        }
        public TextDecorationCollection LegendLabelTextDecorations
        {
            get { return LegendLabelFont.TextDecorations; }
            set
            {
                LegendLabelFont.TextDecorations = value;
                RaisePropertyChanged("LegendLabelTextDecorations");
            }
        }
        /// <summary>Gets or sets the width of legend area. (Unit:Inch)</summary>
        /// <value>default value is 1.</value>
        public double LegendWidth
        {
            // The value is stored in pixels and converted on read. For example, 1 inch is stored
            // as 90 and 2.5 inches as 225. Reading returns the inch value, subject to floating
            // point rounding.
            get { return legendWidth / pixelsPerInch; }
            set
            {
                legendWidth = value * pixelsPerInch;
                RaisePropertyChanged("LegendWidth");
            }
        }
        /// <summary>Gets the width of legend area in pixel.</summary>
        public double LegendWidthPixel
        {
            // This is the raw stored pixel value, with no conversion. With the default of 1 inch
            // it is 90.
            get { return legendWidth; }
        }
        /// <summary>Gets or sets the content of legend's left portion.</summary>
        /// <remarks> 
        /// Use these prefix keywords to special purpose:<br/>
        /// Keyword	        | Display Value
        /// --------        |--------------
        /// &[Page]	        | The current page number
        /// &[PageCount]    | The page count
        /// &[Date]         | The date of the day. Format is 'yyyy/m/d'
        /// &[Time]         | The current time. Format is 'h:mm AM/PM'
        /// &[BeginDate]    | The start date of the range. Format is 'yyyy/m/d'
        /// &[EndDate]      | The end date of the range. Format is 'yyyy/m/d'
        /// &[Vertical]     | The Vertical page index. Starts at 1
        /// &[Horizontal]   | The Horizontal page index. Starts at 1
        /// &[Tags]         | Data markers that are specified by user
        /// </remarks>
        public string LegendLeft
        {
            get { return legendLeft; }
            set
            {
                legendLeft = value;
                RaisePropertyChanged("LegendLeft");
            }
        }
        /// <summary>Gets or sets the content of legend's center portion.</summary>
        /// <value>default value is null.</value>
        /// <remarks>ref <see cref="LegendLeft">LegendLeft</see>.</remarks>
        public string LegendCenter
        {
            get { return legendCenter; }
            set
            {
                legendCenter = value;
                RaisePropertyChanged("LegendCenter");
            }
        }
        /// <summary>Gets or sets the content of legend's right portion.</summary>
        /// <value>default value is null.</value>
        /// <remarks>ref <see cref="LegendLeft">LegendLeft</see>.</remarks>
        public string LegendRight
        {
            get { return legendRight; }
            set
            {
                legendRight = value;
                RaisePropertyChanged("LegendRight");
            }
        }
        #endregion

        #region ** ViewArea's settings
        /// <summary>
        /// Gets or sets whether need to adjust scale ratio.<br/>
        /// For example: 
        /// <code>
        /// report.IsAdjust = true;
        /// report.FitType = FitType.FitHorizontal;
        /// </code>
        /// </summary>
        /// <value>default is true</value>
        public bool IsAdjust
        {
            get { return isAdjust; }
            set
            {
                isAdjust = value;
                RaisePropertyChanged("IsAdjust");
            }
        }

        /// <summary>Gets or sets whether always print first <see cref="NumberOfRepeatColumns"/> columns. </summary>
        /// <value>default is false.</value>
        /// <remarks>Caution: The column number is part of the DataGrid's width, not the GanttView's absolute width. 
        /// It can be calcaulated by <see cref="BELVIVAN.Grid.C1DataGrid.AutoSizeColumns"/></remarks>
        public bool IsPrintRepeatly
        {
            get { return isPrintRepeatly; }
            set
            {
                isPrintRepeatly = value;
                RaisePropertyChanged("IsPrintRepeatly");
            }
        }

        /// <summary>
        /// Gets or sets the type of fit that is applied when <see cref="ReportOptions.IsAdjust"/> is true.
        /// </summary>
        /// <remarks>Default is <see cref="BELVIVAN.GanttView.FitType.FitHorizontal"/></remarks>
        public FitType FitType
        {
            get { return fitType; }
            set
            {
                fitType = value;
                RaisePropertyChanged("FitType");
            }
        }

        /// <summary>
        /// Gets or sets the scaling factor.
        /// </summary>
        /// <remarks>
        /// This value must be in range at [0.1- 5].
        /// default value is 1.
        /// </remarks>
        /// <value>
        /// Default is 1.
        /// </value>
        public double Scaling
        {
            get { return scaling; }
            set
            {
                // The value is clamped into the range [0.1, 5]. For example, 7 becomes 5, 0.01
                // becomes 0.1 and 2 stays 2. NaN is not clamped, because Math.Min and Math.Max
                // both return NaN.
                value = Math.Min(value, 5.0);
                value = Math.Max(value, 0.1);
                scaling = value;
                RaisePropertyChanged("Scaling");
            }
        }

        /// <summary>Gets or sets whether need print all of the GanttView. </summary>
        /// <value>default is true</value>
        public bool IsPrintAll
        {
            get { return isPrintAll; }
            set
            {
                isPrintAll = value;
                RaisePropertyChanged("IsPrintAll");
            }
        }

        /// <summary>
        /// Gets or sets the number of columns that need repeat each vertical pages.
        /// </summary>
        /// <remarks>
        /// Caution: The column number is part of the DataGrid's width, not the GanttView's absolute width. 
        /// It can be calcaulated by <see cref="BELVIVAN.Grid.C1DataGrid.AutoSizeColumns"/>
        /// </remarks>
        public int NumberOfFirstColumns
        {
            get { return numberOfFirstColumns; }
            set
            {
                // Negative counts are stored as 0. For example, -3 becomes 0.
                numberOfFirstColumns = Math.Max(0, value);
                RaisePropertyChanged("NumberOfFirstColumns");
            }
        }

        /// <summary>
        /// Gets or sets the number of columns that stepped by printing.
        /// </summary>
        /// <remarks>
        /// Caution: The column number is part of the DataGrid's width, not the GanttView's absolute width. 
        /// It can be calcaulated by <see cref="BELVIVAN.Grid.C1DataGrid.AutoSizeColumns"/>;
        /// </remarks>
        public int NumberOfRepeatColumns
        {
            get
            {
                return numberOfRepeatColumns;
            }
            set
            {
                // Negative counts are stored as 0, the same rule as NumberOfFirstColumns.
                numberOfRepeatColumns = Math.Max(0, value);
                RaisePropertyChanged("NumberOfRepeatColumns");
            }
        }

        #endregion
        #endregion

        #region ** ctor
        /// <summary>
        /// Default ctor.
        /// </summary>
        public ReportOptions()
        {
            // All the defaults below go through the property setters, so a PropertyChanged event
            // is raised for each one. Nothing can be subscribed yet, so these raises have no
            // effect.
            Margin = new Thickness(96);
            Padding = new Thickness(0d);

            ShowFooterSeparator = true;
            ShowHeaderSeparator = true;

            PrintEntrieProject = true;

            // The default print range is empty, with the start equal to the end, both on today's
            // date.
            StartDate = EndDate = DateTime.Today;

            this.PrintType = PrintType.General;
            FooterCenter = @"&[Page]/&[PageCount]";
            FooterRight = @"&[Date]";
            LegendLeft = @"&[Date]";

            LegendWidth = 1;
            IsAdjust = true;
            // Scaling goes through the clamp. A default of 1 is already inside the range.
            Scaling = 1;

            IsPrintAll = true;
            NumberOfFirstColumns = 0;
            IsPrintRepeatly = false;
            NumberOfRepeatColumns = 0;
            FitType = FitType.FitHorizontal;

            // The fonts are created last. This only works because none of the setters above touch
            // a font property.
            LegendFont = new GanttViewFont();
            LegendLabelFont = new GanttViewFont();
            HeaderFont = new GanttViewFont();
            FooterFont = new GanttViewFont();
        }

        /// <summary>
        /// Copies the settings into a new instance. The fonts are cloned, so changing a font on the
        /// copy does not affect this object. Strings are immutable and Thickness is a value type,
        /// so the copy is independent for those as well.
        /// </summary>
        internal ReportOptions Clone()
        {
            // The object initializer runs after the constructor, so the fonts are assigned only
            // after the defaults are set. No font-forwarding property is used in this initializer.
            return new ReportOptions()
            {
                EndDate = EndDate,
                StartDate = StartDate,

                ShowHeaderSeparator = ShowHeaderSeparator,
                ShowFooterSeparator = ShowFooterSeparator,

                PrintEntrieProject = PrintEntrieProject,

                Margin = Margin,
                Padding = Padding,

                FooterLeft = FooterLeft,
                FooterRight = FooterRight,
                FooterCenter = FooterCenter,
                HeaderLeft = HeaderLeft,
                HeaderRight = HeaderRight,
                HeaderCenter = HeaderCenter,

                LegendWidth = LegendWidth,
                LegendLeft = LegendLeft,
                LegendCenter = LegendCenter,
                LegendRight = LegendRight,

                PrintType = PrintType,
                IsAdjust = IsAdjust,
                Scaling = Scaling,
                FitType = this.FitType,
                IsPrintAll = IsPrintAll,
                NumberOfFirstColumns = NumberOfFirstColumns,
                IsPrintRepeatly = IsPrintRepeatly,
                NumberOfRepeatColumns = NumberOfRepeatColumns,

                LegendLabelFont = LegendLabelFont.Clone(),
                LegendFont = LegendFont.Clone(),
                HeaderFont = HeaderFont.Clone(),
                FooterFont = FooterFont.Clone()
            };
        }
        #endregion

        #region ** Functions
        /// <summary>
        /// Raises the notification for the given name. The null check means nothing happens when
        /// there are no subscribers.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
