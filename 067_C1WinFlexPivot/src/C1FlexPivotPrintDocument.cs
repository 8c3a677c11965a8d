using C1.Win.FlexGrid;
using C1.Win.FlexPivot;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using C1.Win.FlexPivot.Localization;
using C1.PivotEngine;

namespace C1.Win.FlexPivot
{
	/// <summary>
	/// Represents a <see cref="PrintDocument"/> component that allows to print <see cref="C1FlexPivotGrid"/> and <see cref="IFlexPivotChart"/> views.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(C1FlexPivotPrintDocument), "C1FlexPivotPrintDocument.png")]
	[System.ComponentModel.Designer("C1.Win.Design.C1ComponentDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
	[C1Description("C1FlexPivotPrintDocument", "Represents a PrintDocument component that allows to print FlexPivot views.")]
	public class C1FlexPivotPrintDocument : PrintDocument
	{
		#region fields
		private C1FlexPivotGrid _grid;
		private IFlexPivotChart _chart;
		private C1FlexGrid _rawDataGrid;
		private string _header;
		private string _footer;
		private Font _headerFont;
		private Font _footerFont;
		private bool _headerSeparator;
		private bool _footerSeparator;
		private int _currentPage;
		private bool _chartFillsPage;
		private bool _chartRendered;
		private bool _showGrid;
		private bool _showChart;
		private bool _showRawData;
		private PrintGridFlags _gridFlags = PrintGridFlags.RepeatFixedRows;
		private PrintGridFlags _rawDataFlags = PrintGridFlags.RepeatFixedRows;
		private PrintDocumentGridRenderer _gridPrinter;
		private PrintDocumentGridRenderer _rawDataPrinter;
		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		#region ** constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1FlexPivotPrintDocument"/> class.
		/// </summary>
		public C1FlexPivotPrintDocument()
		{
			Init();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1FlexPivotPrintDocument"/> class
		/// based on a <see cref="FlexPivotPage"/>.
		/// </summary>
		/// <param name="page">Source <see cref="FlexPivotPage"/>.</param>
		public C1FlexPivotPrintDocument(FlexPivotPage page)
		{
			Init();

			// A null page yields a document with no sources, and it prints only headers and
			// footers.
			if (page != null)
			{
				FlexPivotGrid = page.FlexPivotGrid;
				FlexPivotChart = page.FlexPivotChart;
				RawDataGrid = page.RawDataGrid;
			}
		}

		private void Init()
		{
			this.DocumentName = Strings.DefaultDocumentName;
			HeaderText = Strings.DefaultHeader;
			// The header and footer start out sharing a single Font instance.
			FooterFont = HeaderFont = new Font("Arial", 9);
			HeaderSeparator = true;
			FooterText = "";
			// ShowRawData is left false, matching its DefaultValue.
			ShowGrid =
			ShowChart = 
			ChartFillsPage = true;
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets the <see cref="C1FlexPivotGrid"/> used to create the report.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.FlexPivotGrid", "Gets or sets the C1FlexPivotGrid used to create the report.")]
		[DefaultValue(null)]
		public C1FlexPivotGrid FlexPivotGrid
		{
			get { return _grid; }
			set { _grid = value; }
		}

		/// <summary>
		/// Gets or sets whether the FlexPivot data is included in the report.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.ShowGrid", "Gets or sets whether the FlexPivot data is included in the report.")]
		[DefaultValue(true)]
		public bool ShowGrid
		{
			get { return _showGrid; }
			set { _showGrid = value; }
		}

		/// <summary>
		/// Gets or sets options used to render the FlexPivot data in the report.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.GridOptions", "Gets or sets options used to render the FlexPivot data in the report.")]
		[DefaultValue(PrintGridFlags.RepeatFixedRows)]
		public PrintGridFlags GridOptions
		{
			get { return _gridFlags; }
			set { _gridFlags = value; }
		}

		/// <summary>
		/// Gets or sets the chart that is included in the report.
		/// </summary>
		/// <remarks>
		/// The chart should have as its DataSource the <see cref="FlexPivotGrid"/> specified for this document.
		/// </remarks>
		[C1Description("C1FlexPivotPrintDocument.FlexPivotChart", "Gets or sets the chart that is included in the report.")]
		[DefaultValue(null)]
		public IFlexPivotChart FlexPivotChart
		{
			get { return _chart; }
			set { _chart = value; }
		}

		/// <summary>
		/// Gets or sets whether the chart fills the page or keeps its aspect ratio.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.ChartFillsPage", "Gets or sets whether the chart fills the page or keeps its aspect ratio.")]
		[DefaultValue(true)]
		public bool ChartFillsPage
		{
			get { return _chartFillsPage; }
			set { _chartFillsPage = value; }
		}

		/// <summary>
		/// Gets or sets whether the chart is included in the report.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.ShowChart", "Gets or sets whether the chart is included in the report.")]
		[DefaultValue(true)]
		public bool ShowChart
		{
			get { return _showChart; }
			set { _showChart = value; }
		}

		/// <summary>
		/// Gets or sets the grid that contains the raw data for the report.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.RawDataGrid", "Gets or sets the grid that contains the raw data for the report.")]
		[DefaultValue(null)]
		public C1FlexGrid RawDataGrid
		{
			get { return _rawDataGrid; }
			set { _rawDataGrid = value; }
		}

		/// <summary>
		/// Gets or sets options used to render the raw data in the report.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.RawDataOptions", "Gets or sets options used to render the raw data in the report.")]
		[DefaultValue(PrintGridFlags.RepeatFixedRows)]
		public PrintGridFlags RawDataOptions
		{
			get { return _rawDataFlags; }
			set { _rawDataFlags = value; }
		}

		/// <summary>
		/// Gets or sets whether the raw data should be included in the report.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.ShowRawData", "Gets or sets whether the raw data should be included in the report.")]
		[DefaultValue(false)]
		public bool ShowRawData
		{
			get { return _showRawData; }
			set { _showRawData = value; }
		}

        /// <summary>
        /// Gets a reference to this control's <see cref="C1.FlexPivot.C1FlexPivotEngine" />.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Use the PivotEngine property.")]
        public C1.FlexPivot.C1FlexPivotEngine FlexPivotEngine
        {
            get
            {
                // The grid's engine takes precedence, and the chart's engine is used only when the
                // grid or its DataSource is missing. The result is null if neither is available.
                if (FlexPivotGrid != null && FlexPivotGrid.DataSource != null)
                {
                    return FlexPivotGrid.DataSource.FlexPivotEngine;
                }
                else
                {
                    return FlexPivotChart?.FlexPivotEngine;
                }
            }
        }

        /// <summary>
        /// Gets a reference to this control's pivot engine.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.PivotEngine.C1PivotEngine PivotEngine
        {
            get
            {
                if (FlexPivotGrid != null && FlexPivotGrid.DataSource != null)
                {
                    return FlexPivotGrid.DataSource.PivotEngine;
                }
                else
                {
                    return FlexPivotChart?.PivotEngine;
                }
            }
        }

     
		/// <summary>
		/// Gets or sets the string used as a report header.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.HeaderText", "Gets or sets the string used as a report header.")]
		[DefaultValue("&[ViewTitle]\t&[Date]\tPage &[Page]")]
		public string HeaderText
		{
			get { return _header; }
			set { _header = value; }
		}

		/// <summary>
		/// Gets or sets whether a separator is drawn below the header.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.HeaderSeparator", "Gets or sets whether a separator is drawn below the header.")]
		[DefaultValue(true)]
		public bool HeaderSeparator
		{
			get { return _headerSeparator; }
			set { _headerSeparator = value; }
		}

		/// <summary>
		/// Gets or sets the font used to render the report header.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.HeaderFont", "Gets or sets the font used to render the report header.")]
		[DefaultValue(typeof(Font), "Arial, 9")]
		public Font HeaderFont
		{
			get { return _headerFont; }
			set { _headerFont = value; }
		}

		/// <summary>
		/// Gets or sets the string used as a report footer.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.FooterText", "Gets or sets the string used as a report footer.")]
		[DefaultValue("")]
		public string FooterText
		{
			get { return _footer; }
			set { _footer = value; }
		}

		/// <summary>
		/// Gets or sets whether a separator is drawn above the footer.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.FooterSeparator", "Gets or sets whether a separator is drawn above the footer.")]
		[DefaultValue(false)]
		public bool FooterSeparator
		{
			get { return _footerSeparator; }
			set { _footerSeparator = value; }
		}

		/// <summary>
		/// Gets or sets the font used to render the report footer.
		/// </summary>
		[C1Description("C1FlexPivotPrintDocument.FooterFont", "Gets or sets the font used to render the report footer.")]
		[DefaultValue(typeof(Font), "Arial, 9")]
		public Font FooterFont
		{
			get { return _footerFont; }
			set { _footerFont = value; }
		}

		/// <summary>
		/// Gets the current page number.
		/// </summary>
		/// <returns>Returns the current page number.</returns>
		public int GetCurrentPage()
		{
			return _currentPage;
		}

		/// <summary>
		/// Gets the view title.
		/// </summary>
		/// <returns>Returns the view title.</returns>
		public string GetViewTitle()
		{
			// An empty title is returned when there is no engine, so the ViewTitle macro expands
			// to nothing.
			return this.PivotEngine == null ? string.Empty : this.PivotEngine.GetViewTitle(Strings.TitleBy, Strings.TitleAnd);
		}
		#endregion

		#region ** Show Options
		/// <summary>
		/// Shows a dialog that allows users to configure the report.
		/// </summary>
		/// <param name="theme">
		/// An object implementing an ApplyTheme method to apply to the options dialog.
		/// </param>
		/// <returns>The value returned by the dialog.</returns>
		public DialogResult ShowOptions(object theme)
		{
			using (var dlg = new PrintDocumentOptions())
			{
				// The dialog borrows the raw data grid's font when one is set.
				if (this.RawDataGrid != null)
                {
                    dlg.Font = this.RawDataGrid.Font;
                }
				dlg.Document = this;
				dlg.ApplyTheme(theme);
				return dlg.ShowDialog();
			}
		}
		#endregion

        #region ** serialization

        /// <summary>
        /// Saves the object state into an <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xw">destination <see cref="XmlWriter"/>.</param>
        public void WriteXml(XmlWriter xw)
        {
            // start element
            xw.WriteStartElement("C1FlexPivotPrintDocument");

            // save header and footer
            SaveHeaderFooter(xw, "Header", this.HeaderText, this.HeaderFont, HeaderSeparator);
            SaveHeaderFooter(xw, "Footer", this.FooterText, this.FooterFont, this.FooterSeparator);

            // save grid, chart, raw data
            xw.WriteStartElement("Grid");
            xw.WriteAttributeString("ShowGrid", this.ShowGrid.ToString());
            // Flags are stored as their integer value, and ReadXml casts that integer straight
            // back.
            xw.WriteAttributeString("GridOptions", ((int)GridOptions).ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("Chart");
            xw.WriteAttributeString("ShowChart", this.ShowChart.ToString());
            xw.WriteAttributeString("ChartFillsPage", ChartFillsPage.ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("RawData");
            xw.WriteAttributeString("ShowRawData", this.ShowRawData.ToString());
            xw.WriteAttributeString("RawDataOptions", ((int)RawDataOptions).ToString());
            xw.WriteEndElement();

            // save other properties
            // Page settings are read from the printer, and with no printer installed reading them throws
            // InvalidPrinterException, which made the view (and every view change of the page) fail; then they
            // are left out, and ReadXml keeps the current ones.
            if (PrinterSettings.IsValid)
            {
            var ps = DefaultPageSettings;
            var margins = ps.Margins;
            CultureInfo ci = CultureInfo.InvariantCulture;
            xw.WriteStartElement("PageSettings");
            xw.WriteAttributeString("Landscape", ps.Landscape.ToString());
            // The margins are written as invariant, comma-separated Left,Right,Top,Bottom, which
            // is the order ReadXml passes to the Margins constructor.
            xw.WriteAttributeString("Margins",
                string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", margins.Left, margins.Right, margins.Top, margins.Bottom));
            xw.WriteEndElement();
            }

            // done
            xw.WriteEndElement();
        }
        private void SaveHeaderFooter(XmlWriter xw, string element, string text, Font font, bool separator)
        {
            xw.WriteStartElement(element);
            // A null text is written as an empty string, so after a round trip null header or
            // footer text comes back as "".
            xw.WriteAttributeString("Text", string.IsNullOrEmpty(text) ? "" : text);
            xw.WriteAttributeString("Separator", separator.ToString());
            // With no font, the font attributes are left out entirely.
            if (font != null)
            {
                xw.WriteAttributeString("FontName", font.Name);
                xw.WriteAttributeString("FontSize", font.Size.ToString(CultureInfo.InvariantCulture));
                xw.WriteAttributeString("FontStyle", font.Style.ToString());
            }
            xw.WriteEndElement();
        }
        /// <summary>
        /// Serializes the object state into an XML file.
        /// </summary>
        /// <param name="path">Destination file path.</param>
        public void WriteXml(string path)
        {
            // FileMode.Create overwrites any existing file.
            using (var fs = new FileStream(path, FileMode.Create))
            using (var xw = XmlWriter.Create(fs, C1.PivotEngine.C1PivotEngine.GetXmlWriterSettings()))
            {
                WriteXml(xw);
            }
        }

        /// <summary>
        /// Reads the object state from an <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="xr">Source <see cref="XmlReader"/>.</param>
        public void ReadXml(XmlReader xr)
        {
            // read data until end tag
            bool done = false;
            // The reader is expected to be positioned at or before the document element. The loop
            // stops at its end tag or at the end of the input, and unknown elements are skipped.
            while (!done)
            {
                if (xr.NodeType == System.Xml.XmlNodeType.Element)
                {
                    switch (xr.Name)
                    {
                        // header/footer
                        case "Header":
                            this.HeaderText = XmlHelper.GetStringAttribute(xr, "Text", "");
                            this.HeaderSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);
                            // When the Font attributes are absent, the font is replaced with
                            // whatever XmlHelper returns, not with the default from Init.
                            this.HeaderFont = XmlHelper.GetFontAttribute(xr, "Font");
                            break;
                        case "Footer":
                            this.FooterText = XmlHelper.GetStringAttribute(xr, "Text", "");
                            this.FooterSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);
                            this.FooterFont = XmlHelper.GetFontAttribute(xr, "Font");
                            break;

                        // grid/chart/rawdata
                        case "Grid":
                            this.ShowGrid = XmlHelper.GetBoolAttribute(xr, "ShowGrid", true);
                            this.GridOptions = (PrintGridFlags)XmlHelper.GetIntAttribute(xr, "GridOptions", (int)PrintGridFlags.RepeatFixedRows);
                            break;
                        case "Chart":
                            this.ShowChart = XmlHelper.GetBoolAttribute(xr, "ShowChart", true);
                            this.ChartFillsPage = XmlHelper.GetBoolAttribute(xr, "ChartFillsPage", true);
                            break;
                        case "RawData":
                            this.ShowRawData = XmlHelper.GetBoolAttribute(xr, "ShowRawData", false);
                            this.RawDataOptions = (PrintGridFlags)XmlHelper.GetIntAttribute(xr, "RawDataOptions", (int)PrintGridFlags.RepeatFixedRows);
                            break;

                        // other
                        case "PageSettings":
                            var ps = DefaultPageSettings;
                            ps.Landscape = XmlHelper.GetBoolAttribute(xr, "Landscape", false);
                            try
                            {
                                // A missing or malformed Margins value leaves the current margins
                                // unchanged. The exception is swallowed on purpose so that the
                                // rest of the settings still load.
                                var a = XmlHelper.GetStringAttribute(xr, "Margins", null).Split(',');
                                ps.Margins = new Margins(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3]));
                            }
                            catch
                            {
                            }
                            break;
                    }
                }
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1FlexPivotPrintDocument")
                {
                    break;
                }

                done = !xr.Read();
            }
        }
        /// <summary>
        /// Deserializes the object state from an XML file.
        /// </summary>
        /// <param name="path">Source file path.</param>
        public void ReadXml(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open))
            {
                XmlReader xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }
        #endregion

        internal bool HasChart
		{
			get { return this.FlexPivotChart != null; }
		}

        #region ** printing

        /// <summary>
        /// Overridden to ensure all prerequisites are met before printing.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBeginPrint(PrintEventArgs e)
		{
			// These fields are reset on every print run, so one document can be printed or
			// previewed again. The renderers are rebuilt only for the sections that are enabled
			// and have a source grid.
			_currentPage = 0;
			_gridPrinter = null;
			_rawDataPrinter = null;
			_chartRendered = false;
			if (this.FlexPivotGrid != null && this.ShowGrid)
			{
				_gridPrinter = new PrintDocumentGridRenderer(FlexPivotGrid);
				_gridPrinter.Options = _gridFlags;
			}
			if (this.RawDataGrid != null && this.ShowRawData)
			{
				_rawDataPrinter = new PrintDocumentGridRenderer(RawDataGrid);
				_rawDataPrinter.Options = _rawDataFlags;
			}
			base.OnBeginPrint(e);
		}
		/// <summary>
		/// Overridden to draw header, footer and content.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			// keep track of page number
			_currentPage++;

			// print header, footer
			RenderHeader(e);
			RenderFooter(e);

			// print grid, chart, raw data
			if (this.ShowGrid && _gridPrinter != null && _gridPrinter.CurrentPage < _gridPrinter.PageCount)
			{
				_gridPrinter.PrintPage(e);
			}
			else if (this.ShowChart && HasChart && !_chartRendered)
			{
                var fpchart = FlexPivotChart;
				if (fpchart != null)
				{
                    // When ChartFillsPage is true, the chart is stretched to the whole margin
                    // area. Otherwise it is fitted inside that area at the chart control's own
                    // aspect ratio.
                    Rectangle rc = _chartFillsPage ? e.MarginBounds : GetImageRectangle(e, fpchart.Size);
                    // The chart's fore colour is changed only while it draws onto the page and is
                    // restored afterwards, so the on-screen chart keeps its look. Update runs
                    // first so the drawing reflects current data.
                    fpchart.SetForeColor();
                    fpchart.Update();
					fpchart.Draw(e.Graphics, rc);
                    fpchart.ResetForeColor();
                }
				// This is set even if the chart is null, so a chart that went missing between
				// pages cannot keep HasMorePages true and loop forever.
				_chartRendered = true;
			}
			else if (this.ShowRawData && _rawDataPrinter != null && _rawDataPrinter.CurrentPage < _rawDataPrinter.PageCount)
			{
				_rawDataPrinter.PrintPage(e);
			}

			// set HasMorePages property
            e.HasMorePages =
                (this.ShowGrid && _gridPrinter != null && _gridPrinter.CurrentPage < _gridPrinter.PageCount) ||
                (this.ShowChart && HasChart && !_chartRendered) ||
                (this.ShowRawData && _rawDataPrinter != null && _rawDataPrinter.CurrentPage < _rawDataPrinter.PageCount);

			// done
			base.OnPrintPage(e);
		}
		private Rectangle GetImageRectangle(PrintPageEventArgs e, Size imageSize)
		{
            // start with margin bounds rectangle
            Rectangle rc = e.MarginBounds;

            // get size ratio
            float ratio = (float)imageSize.Width / (float)imageSize.Height;
            // The margin area is wider in proportion than the image, so width is kept and height
            // shrinks. For example, a 400x200 image (ratio 2) in a 600x800 area gives 600x300. The
            // rectangle keeps the margin's top-left corner and is not centred.
            if ((float)rc.Width / (float)rc.Height < ratio)
            {
                rc.Height = (int)(rc.Width / ratio);
            }
            else
            {
                rc.Width = (int)(rc.Height * ratio);
            }

            // done
            return rc;
		}
		private void RenderHeader(PrintPageEventArgs e)
		{
			// copy header rectangle from margins
			Rectangle rc = e.MarginBounds;
			// The header band runs from the top edge of the page down to the top margin. The
			// footer band runs from the bottom margin for a height equal to the bottom margin.
			rc.Y = 0;
			rc.Height = e.PageSettings.Margins.Top;

			// locate and draw header text
			int h = RenderHeaderFooter(e, rc, HeaderFont, HeaderText);

			// draw header separator
			if (HeaderSeparator)
			{
				// The separator sits 2 units below the text, which is vertically centred in the
				// top margin: the text's top is at (Height - h) / 2. With a top margin of 100 and
				// text 14 high, the line is drawn at 43 + 14 + 2 = 59.
				rc.Y += (rc.Height - h) / 2 + h + 2;
				e.Graphics.DrawLine(Pens.Black, rc.Left, rc.Y, rc.Right, rc.Y);
			}
		}
		private void RenderFooter(PrintPageEventArgs e)
		{
			// copy footer rectangle from margins
			Rectangle rc = e.MarginBounds;
			rc.Y = rc.Bottom;
			rc.Height = e.PageSettings.Margins.Bottom;

			// locate and draw footer text
			int h = RenderHeaderFooter(e, rc, FooterFont, FooterText);

			// draw footer separator
			if (FooterSeparator)
			{
				// The footer band starts at MarginBounds.Bottom, so this puts the line 2 units
				// above the centred text. With a bottom margin of 100 and text 14 high, the line
				// sits 41 below the band's top. If the text is empty, h is 0 and the line falls
				// mid-band.
				rc.Y += (rc.Height - h) / 2 - 2;
				e.Graphics.DrawLine(Pens.Black, rc.Left, rc.Y, rc.Right, rc.Y);
			}
		}
		/// <summary>
		/// Renders header or footer text in a given rectangle.
		/// </summary>
		private int RenderHeaderFooter(PrintPageEventArgs e, Rectangle rc, Font font, string content)
		{
			int h = 0;
			if (!string.IsNullOrEmpty(content))
			{
				// expand macros
				content = content.Replace("&[Page]", GetCurrentPage().ToString());
				content = content.Replace("&[Date]", DateTime.Today.ToShortDateString());
				content = content.Replace("&[Time]", DateTime.Now.ToShortTimeString());
				content = content.Replace("&[DocName]", this.DocumentName);
				content = content.Replace("&[ViewTitle]", GetViewTitle());
				content = content.Replace("&[UserName]", Environment.UserName);
                // Item count macros are expanded only when an engine exists. Without one, the
                // literal tokens stay in the printed text.
                if (this.PivotEngine != null)
                {
                    content = content.Replace("&[ItemCount]", this.PivotEngine.ItemCount.ToString());
                    content = content.Replace("&[FilteredItemCount]", this.PivotEngine.FilteredItemCount.ToString());
                }

				// draw text
				string[] text = content.Split('\t');
				var g = e.Graphics;
				var sf = new StringFormat(StringFormat.GenericTypographic);
				sf.LineAlignment = StringAlignment.Center;
				if (!string.IsNullOrEmpty(text[0]))
				{
					sf.Alignment = StringAlignment.Near;
					g.DrawString(text[0], font, Brushes.Black, rc, sf);
					// The returned height is the tallest of the drawn parts, measured with
					// wrapping at the band width. It is 0 when nothing is drawn, and the separator
					// placement depends on it.
					h = Math.Max(h, (int)g.MeasureString(text[0], font, rc.Width).Height);
				}
				if (text.Length > 1 && !string.IsNullOrEmpty(text[1]))
				{
					sf.Alignment = StringAlignment.Center;
					g.DrawString(text[1], font, Brushes.Black, rc, sf);
					h = Math.Max(h, (int)g.MeasureString(text[1], font, rc.Width).Height);
				}
				if (text.Length > 2 && !string.IsNullOrEmpty(text[2]))
				{
					sf.Alignment = StringAlignment.Far;
					g.DrawString(text[2], font, Brushes.Black, rc, sf);
					h = Math.Max(h, (int)g.MeasureString(text[2], font, rc.Width).Height);
				}
			}

			// return the height used to draw the text
			return h;
		}
		#endregion
	}
}
