/*
 * Holds the print and preview settings of a RenvaLin control and turns them into a print document.
 * Headers, footers, legend texts, fonts, colors, date range, scale and column options are stored
 * here, and the CurrentStyle and PrintType setters keep those two values in step. Print and
 * Preview share one path: an optional options dialog (EditPrintOptions), then SetupPrintContext.
 * SetupPrintContext reads the screen DPI, loads the style, derives the date range from the task
 * bars when the whole project is printed, and adds the main table through AddMainTable. The print
 * path also records the chart into a metafile and places it as an image in the table's last
 * column, and MakeLegendTable builds a separate legend table from the current style's tags. Images
 * created along the way go into a shared list that Clean disposes after a preview, and the control
 * is attached as a document tag from document start to document end.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Reflection;
using C1.Win.GanttView.Localization;
using C1.Win.GanttView.Printing.PrintPreview;

namespace C1.Win.GanttView.Printing
{
	/// <summary>
	/// Provides services for printing or previewing RenvaLin control.
	/// </summary>
	public class PrintInfo
	{
		/// <summary>
		/// Fires before the printing occurs.
		/// </summary>
		internal event CancelEventHandler BeforePrint;

		/// <summary>
		/// Raises the <see cref="BeforePrint"/> event and validates printing.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		private void OnBeforePrint(CancelEventArgs e)
		{
			// Handlers may set Cancel on the shared arguments. InternalPrint checks the flag after
			// this call and skips printing when a handler set it.
			if (BeforePrint != null)
				BeforePrint(this, e);
		}

		/// <summary>
		/// Fires before the print preview occurs.
		/// </summary>
		internal event CancelEventHandler BeforePrintPreview;

		/// <summary>
		/// Raises the <see cref="BeforePrintPreview"/> event and validates print preview.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		private void OnBeforePrintPreview(CancelEventArgs e)
		{
			// Works like OnBeforePrint. When Cancel is set, PreviewCurrentStyle returns before
			// showing the preview and before Clean runs.
			if (BeforePrintPreview != null)
				BeforePrintPreview(this, e);
		}

		/// <summary>
		/// The control being printed. The parameterless constructor leaves it null, and
		/// IsPrintingEnabled, SetupPrintContext and the table builders dereference it, so it must
		/// be set before they are used.
		/// </summary>
		RenvaLin _ganttView;
		/// <summary>
		/// Created once per instance. The main table, stacking rule and document tags are applied
		/// to it, and it is either printed or handed to the preview wrapper.
		/// </summary>
		PrintDocumentWrapper _printDoc;
		PreviewWrapper _preview;
		/// <summary>
		/// Active print style, kept in step with _printType by both property setters. Its Tags
		/// dictionary supplies every value FormatLegendTable uses.
		/// </summary>
		PrintStyle _currentStyle;
		/// <summary>
		/// Maps user-facing placeholders such as "[Page number]" to the expression tags used in the
		/// document. It is filled once in the constructor and exposed through StandardTags.
		/// </summary>
		Dictionary<string, string> _standardTags = new Dictionary<string,string>();
		/// <summary>
		/// Built lazily by the CurrentPageSettings getter on first read. Assigning null makes the
		/// next read build the defaults again.
		/// </summary>
		PageSettings _currentPagesettings;
		/// <summary>
		/// Images that must stay alive until the document has been rendered: the chart metafile and
		/// the legend sample patterns. Clean disposes and clears them.
		/// </summary>
		List<Image> _imagesToDispose = new List<Image>();
		bool _printHighlight;
		bool _showOptionsForm = true;
		bool _showProgressForm = true;
		bool _printBorders = true;
		/// <summary>
		/// When true, SetupPrintContext replaces _startDate and _endDate with the range covered by
		/// the task bars, whenever that range is not empty.
		/// </summary>
		bool _printEntireProject = true;
		PrintType _printType;
		/// <summary>
		/// Both dates start at today. They only have to pass ValidateDateTime while a specific
		/// range is printed.
		/// </summary>
		DateTime _startDate = DateTime.Today;
		DateTime _endDate = DateTime.Today;
		int _numberOfRepeatColumns;
		int _numberOfFirstColumns;
		/// <summary>
		/// Resolution used to turn pixel widths into print units. It stays 96 until
		/// SetupPrintContext reads the control's DpiX.
		/// </summary>
		double _dpi = 96;

		string _headerLeft = "";
		string _headerCenter = "";
		string _headerRight = "";
		/// <summary>
		/// Reference font for the ShouldSerialize checks. Header, footer and legend fonts equal to
		/// it are not persisted.
		/// </summary>
		Font _defaultFont = new Font("Segoe UI", 9);

		Font _headerFont = new Font("Segoe UI", 9);
		Color _headerColor = Color.Black;
		
		string _footerLeft = "";
		/// <summary>
		/// The default footer is a localized prefix followed by the "[Page number]" placeholder,
		/// which _standardTags maps to the page-number tag.
		/// </summary>
		string _footerCenter = C1.Win.GanttView.Localization.Strings.Print.Page + " [Page number]";
		string _footerRight = "";
		
		Font _footerFont = new Font("Segoe UI", 9);
		Color _footerColor = Color.Black;

		/// <summary>
		/// The legend text defaults to a localized prefix followed by the "[Date printed]"
		/// placeholder.
		/// </summary>
		string _legendLeft = C1.Win.GanttView.Localization.Strings.Print.Date + " [Date printed]";
		string _legendCenter = "";
		string _legendRight = "";

		Font _legendFont = new Font("Segoe UI", 9);
		Color _legendColor = Color.Black;

		/// <summary>
		/// Bold, unlike _defaultFont, so ShouldSerializeLegendLabelFont compares against its own
		/// bold font rather than _defaultFont.
		/// </summary>
		Font _legendLabelFont = new Font("Segoe UI", 9, FontStyle.Bold);
		Color _legendLabelColor = Color.Black;
		/// <summary>
		/// Width of the legend text column in inches. FormatLegendTable reads it back from the
		/// style tags and creates an inch unit from it.
		/// </summary>
		float _legendTextAreaWidth = 2;
		bool _printAllGridColumns = true;
		/// <summary>
		/// Kept between 0.1 and 5.0 by the Scale setter. AddMainTable applies it to the chart
		/// column width.
		/// </summary>
		double _scale = 1;

		internal PrintInfo()
		{
			// The wrapper is given a reference to these settings when it is created.
			_printDoc = new PrintDocumentWrapper(this);
			_currentStyle = PrintStyle.General;
			// These handlers tie the "RenvaLin" document tag to the document's lifetime: the tag
			// is added when the document starts and removed when it ends.
			_printDoc.DocumentStarting += new EventHandler(_printDoc_DocumentStarting);
			_printDoc.DocumentEnded += new EventHandler(_printDoc_DocumentEnded);
			_preview = new PreviewWrapper(this);
			// Four placeholders are defined: page number, page count, and date and time printed.
			// The last two format the document's GeneratedDateTime system tag with the standard
			// "d" (short date) and "T" (long time) patterns.
			_standardTags.Add("[Page number]", "[PageNo]");
			_standardTags.Add("[Page count]", "[PageCount]");
			_standardTags.Add("[Date printed]", "[((DateTime)(Document.SystemTags[\"GeneratedDateTime\"].Value)).ToString(\"d\")]");
			_standardTags.Add("[Time printed]", "[((DateTime)(Document.SystemTags[\"GeneratedDateTime\"].Value)).ToString(\"T\")]");
		}

		/// <summary>
		/// The usual constructor. Chaining to the parameterless constructor creates the document,
		/// preview wrapper, event hooks and tags before the owner is stored.
		/// </summary>
		internal PrintInfo(RenvaLin ganttView)
			: this()
		{
			_ganttView = ganttView;
		}

		internal RenvaLin Owner
		{
			get
			{
				return _ganttView;
			}
		}

		/// <summary>
		/// Holds the real screen value only after SetupPrintContext has run for the current print.
		/// Before that it returns the initial 96.
		/// </summary>
		internal double Dpi
		{
			get
			{
				return _dpi;
			}
		}

		internal PrintDocumentWrapper PrintDocumentHelper
		{
			get
			{
				return _printDoc;
			}
		}

		internal Dictionary<string,string> StandardTags
		{
			get
			{
				return _standardTags;
			}
		}

		/// <summary>
		/// Internal counterpart of PrintType. Setting either one keeps both values consistent.
		/// </summary>
		internal PrintStyle CurrentStyle
		{
			get
			{
				return _currentStyle;
			}
			set
			{
				// Only an actual change updates _printType. The three built-in styles map to their
				// matching PrintType values, and any other style instance, such as one loaded from
				// a file, counts as Custom.
				if (_currentStyle != value)
				{
					_currentStyle = value;
					if (_currentStyle == PrintStyle.General)
						_printType = PrintType.General;
					else if (_currentStyle == PrintStyle.LegendEveryPage)
						_printType = PrintType.LegendEveryPage;
					else if (_currentStyle == PrintStyle.LegendLastPage)
						_printType = PrintType.LegendLastPage;
					else
						_printType = PrintType.Custom;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("PrintInfo.PreviewWrapper", "The preview wrapper.")]
		public PreviewWrapper PreviewHelper
		{
			get
			{
				return _preview;
			}
		}

		/// <summary>
		/// Indicates whether print entire project or specific date range.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("PrintInfo.PrintEntireProject", "Indicates whether print entire project or specific date range.")]
		public bool PrintEntireProject
		{
			get
			{
				return _printEntireProject;
			}
			// The new value is stored before the dates are checked. When a check fails, the
			// exception leaves the property false with the rejected dates still in the fields.
			set
			{
				_printEntireProject = value;
				if (!value)
				{
					if (!ValidateDateTime(_startDate))
						throw new ArgumentException(string.Format(Localization.Strings.Print.Exception_StartDateEndDateInvalid, _startDate, "StartDate"), "StartDate");
					if (!ValidateDateTime(_endDate))
						throw new ArgumentException(string.Format(Localization.Strings.Print.Exception_StartDateEndDateInvalid, _endDate, "EndDate"), "EndDate");
				}
			}
		}

		/// <summary>
		/// Gets whether printing is enabled and valid to print.
		/// </summary>
		[Browsable(false)]
		public bool IsPrintingEnabled
		{
			get
			{
				bool bResult = _ganttView.EnablePrinting;
				// At design time only EnablePrinting counts. At run time the print document must
				// also report Loaded.
				if (!_ganttView.IsDesignMode)
					bResult = bResult && _printDoc.Loaded;
				return bResult;
			}
		}

		/// <summary>
		/// Gets whether printing is enabled and valid to preview.
		/// </summary>
		[Browsable(false)]
		public bool IsPreviewEnabled
		{
			get
			{
				// Preview also needs the preview wrapper to have its preview dialog.
				return IsPrintingEnabled && _preview.C1PrintPreviewDialog != null;
			}
		}

		/// <summary>
		/// Gets the current page settings.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PageSettings CurrentPageSettings
		{
			get
			{
				// With no valid printer installed the getter returns null instead of building
				// settings, so callers must handle null.
				if (!CheckPrinterInstalled())
					return null;
				if (_currentPagesettings == null)
				{
					// A new PrinterSettings refers to the default printer, so the defaults are
					// based on that printer.
					PrinterSettings printerSettings = new PrinterSettings();

					_currentPagesettings = new PageSettings(printerSettings);
					// Defaults are landscape and color, margins of 100 hundredths of an inch (one
					// inch) on every side, and a custom resolution of 600 by 600 dots per inch.
					_currentPagesettings.Landscape = true;
					_currentPagesettings.Color = true;

					_currentPagesettings.Margins.Left = 100;
					_currentPagesettings.Margins.Right = 100;
					_currentPagesettings.Margins.Top = 100;
					_currentPagesettings.Margins.Bottom = 100;

					PrinterResolution pr = new PrinterResolution();
					pr.X = 600;
					pr.Y = 600;
					pr.Kind = PrinterResolutionKind.Custom;
					_currentPagesettings.PrinterResolution = pr;
				}
				return _currentPagesettings;
			}
			set
			{
				_currentPagesettings = value;
			}
		}

		/// <summary>
		/// Specifies the type of printing layout style.
		/// This style is applicable when printing legend.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(typeof(PrintStyle), "General")]
		[C1Description("PrintInfo.PrintType", "Specifies the type of printing layout style.")]
		public PrintType PrintType
		{
			get
			{
				return _printType;
			}
			set
			{
				// Mirrors the CurrentStyle setter and runs only on a change. Choosing Custom
				// creates a fresh PrintStyle, whose StyleSource can then be set.
				if (_printType != value)
				{
					_printType = value;
					if (_printType == PrintType.General)
						_currentStyle = PrintStyle.General;
					else if (_printType == PrintType.LegendEveryPage)
						_currentStyle = PrintStyle.LegendEveryPage;
					else if (_printType == PrintType.LegendLastPage)
						_currentStyle = PrintStyle.LegendLastPage;
					else
						_currentStyle = new PrintStyle();
				}
			}
		}

		/// <summary>
		/// Determines whether the Options form appears.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("PrintInfo.ShowOptionsForm", "Determines whether the Options form appears.")]
		public bool ShowOptionsForm
		{
			get
			{
				return _showOptionsForm;
			}
			set
			{
				_showOptionsForm = value;
			}
		}

		/// <summary>
		/// Determines whether the Progress Form appears.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("PrintInfo.ShowProgressForm", "Determines whether the Progress Form appears.")]
		public bool ShowProgressForm
		{
			get
			{
				return _showProgressForm;
			}
			set
			{
				_showProgressForm = value;
			}
		}

		/// <summary>
		/// Indicates whether highlighted cells are printed as such.
		/// </summary>
		[C1Description("PrintInfo.PrintHighlight", "Indicates whether highlighted cells are printed as such.")]
		[DefaultValue(false)]
		public bool PrintHighlight
		{
			get
			{
				return _printHighlight;
			}
			set
			{
				_printHighlight = value;
			}
		}

		/// <summary>
		/// Indicates whether borders specified by the grid styles are printed.
		/// </summary>
		[C1Description("PrintInfo.PrintBorders", "Indicates whether borders specified by the grid styles are printed.")]
		[DefaultValue(true)]
		public bool PrintBorders
		{
			get
			{
				return _printBorders;
			}
			set
			{
				_printBorders = value;
			}
		}

		/// <summary>
		/// The start date of printing range.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("PrintInfo.StartDate", "The start date of printing range.")]
		public DateTime StartDate
		{
			get
			{
				return _startDate;
			}
			set
			{
				// Dates are validated only in range mode. In entire-project mode any date is
				// accepted, because SetupPrintContext may replace it when printing.
				if (!_printEntireProject && !ValidateDateTime(value))
					throw new ArgumentException(string.Format(Localization.Strings.Print.Exception_StartDateEndDateInvalid, value, "StartDate"), "StartDate");
				if (_startDate != value)
					_startDate = value;
			}
		}

		/// <summary>
		/// A value indicating whether the <see cref="StartDate"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the property value should be persisted; otherwise, <b>false</b>.
		/// </returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeStartDate()
		{
			// Dates are persisted only in range mode, because in entire-project mode they are
			// derived at print time.
			return !_printEntireProject;
		}

		/// <summary>
		/// The end date of printing range.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("PrintInfo.EndDate", "The end date of printing range.")]
		public DateTime EndDate
		{
			get
			{
				return _endDate;
			}
			set
			{
				if (!_printEntireProject && !ValidateDateTime(value))
					throw new ArgumentException(string.Format(Localization.Strings.Print.Exception_StartDateEndDateInvalid, value, "EndDate"), "EndDate");
				if (_endDate != value)
					_endDate = value;
			}
		}

		/// <summary>
		/// A value indicating whether the <see cref="EndDate"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the property value should be persisted; otherwise, <b>false</b>.
		/// </returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeEndDate()
		{
			return !_printEntireProject;
		}

		private bool ValidateDateTime(DateTime dt)
		{
			// The strict comparisons reject both extremes. An unset DateTime equals MinValue, so
			// it fails this check.
			return dt > DateTime.MinValue && dt < DateTime.MaxValue;
		}

		/// <summary>
		/// The scale of the printing gantt view.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("PrintInfo.Scale", "The scale of the printing gantt view.")]
		[DefaultValue(1.0)]
		public double Scale
		{
			get
			{
				return _scale;
			}
			set
			{
				// Clamps the value to the range 0.1 to 5.0. For example, 7 becomes 5.0 and 0
				// becomes 0.1.
				value = Math.Max(0.1, value);
				value = Math.Min(5.0, value);
				_scale = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the RenvaLin should be fitted into the page horizontally.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("PrintInfo.FitHorizontally", "Gets or sets whether the RenvaLin should be fitted into the page horizontally.")]
		[DefaultValue(false)]
		public bool FitHorizontally{ get; set; }

		/// <summary>
		/// Gets or sets whether the RenvaLin should be fitted into the page vertically.
		/// </summary>		
		[C1Category("Behavior")]
		[C1Description("PrintInfo.FitVertically", "Gets or sets whether the RenvaLin should be fitted into the page vertically.")]
		[DefaultValue(false)]
		public bool FitVertically { get; set; }

		/// <summary>
		/// The font that used for printing page headers.
		/// </summary>
		[DefaultValue((string)null)]
		[C1Description("PrintInfo.HeaderFont", "The font that used for printing page headers.")]
		public Font HeaderFont
		{
			get
			{
				return _headerFont;
			}
			set
			{
				_headerFont = value;
			}
		}

		/// <summary>
		/// A value indicating whether the <see cref="HeaderFont"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the property value should be persisted; otherwise, <b>false</b>.
		/// </returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeHeaderFont()
		{
			// Font.Equals compares family, size, style and unit. A separate instance with the same
			// settings as _defaultFont is therefore still treated as the default and not
			// persisted.
			return Util.ShouldSerializeObject(_headerFont) && !_headerFont.Equals(_defaultFont);
		}

		/// <summary>
		/// The text color used for printing page headers.
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		[C1Description("PrintInfo.HeaderColor", "The text color used for printing page headers.")]
		public Color HeaderColor
		{
			get
			{
				return _headerColor;
			}
			set
			{
				_headerColor = value;
			}
		}

		/// <summary>
		/// The font used for printing page footers.
		/// </summary>
		[DefaultValue((string)null)]
		[C1Description("PrintInfo.FooterFont", "The font used for printing page footers.")]
		public Font FooterFont
		{
			get
			{
				return _footerFont;
			}
			set
			{
				_footerFont = value;
			}
		}

		/// <summary>
		/// A value indicating whether the <see cref="FooterFont"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the property value should be persisted; otherwise, <b>false</b>.
		/// </returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeFooterFont()
		{
			return Util.ShouldSerializeObject(_footerFont) && !_footerFont.Equals(_defaultFont);
		}


		/// <summary>
		/// The text color used for printing footers.
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		[C1Description("PrintInfo.FooterColor", "The text color used for printing footers.")]
		public Color FooterColor
		{
			get
			{
				return _footerColor;
			}
			set
			{
				_footerColor = value;
			}
		}

		/// <summary>
		/// The font used for printing legends.
		/// </summary>
		[DefaultValue((string)null)]
		[C1Description("PrintInfo.LegendFont", "The font used for printing legends.")]
		public Font LegendFont
		{
			get
			{
				return _legendFont;
			}
			set
			{
				_legendFont = value;
			}
		}

		/// <summary>
		/// A value indicating whether the <see cref="LegendFont"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the property value should be persisted; otherwise, <b>false</b>.
		/// </returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeLegendFont()
		{
			return Util.ShouldSerializeObject(_legendFont) && !_legendFont.Equals(_defaultFont);
		}

		/// <summary>
		/// The text color used for printing legends.
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		[C1Description("PrintInfo.LegendColor", "The text color used for printing legends.")]
		public Color LegendColor
		{
			get
			{
				return _legendColor;
			}
			set
			{
				_legendColor = value;
			}
		}

		/// <summary>
		/// The font used for printing legend labels.
		/// </summary>
		[DefaultValue((string)null)]
		[C1Description("PrintInfo.LegendLabelFont", "The font used for printing legend labels.")]
		public Font LegendLabelFont
		{
			get
			{
				return _legendLabelFont;
			}
			set
			{
				_legendLabelFont = value;
			}
		}

		/// <summary>
		/// A value indicating whether the <see cref="LegendLabelFont"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the property value should be persisted; otherwise, <b>false</b>.
		/// </returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeLegendLabelFont()
		{
			// Compares against a new bold font because the label default is bold, while
			// _defaultFont is regular.
			return Util.ShouldSerializeObject(_legendLabelFont) && !_legendLabelFont.Equals(new Font("Segoe UI", 9, FontStyle.Bold));
		}

		/// <summary>
		/// The text color used for printing legend labels.
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		[C1Description("PrintInfo.LegendLabelColor", "The text color used for printing legend labels.")]
		public Color LegendLabelColor
		{
			get
			{
				return _legendLabelColor;
			}
			set
			{
				_legendLabelColor = value;
			}
		}

		/// <summary>
		/// The text on the left of page headers.
		/// </summary>
		[DefaultValue("")]
		[C1Description("PrintInfo.HeaderLeft", "The text on the left of page headers.")]
		public string HeaderLeft
		{
			get
			{
				return _headerLeft;
			}
			set
			{
				_headerLeft = value;
			}
		}

		/// <summary>
		/// The text on the center of page headers.
		/// </summary>
		[DefaultValue("")]
		[C1Description("PrintInfo.HeaderCenter", "The text on the center of page headers.")]
		public string HeaderCenter
		{
			get
			{
				return _headerCenter;
			}
			set
			{
				_headerCenter = value;
			}
		}

		/// <summary>
		/// The text on the right of page headers.
		/// </summary>
		[DefaultValue("")]
		[C1Description("PrintInfo.HeaderRight", "The text on the right of page headers.")]
		public string HeaderRight
		{
			get
			{
				return _headerRight;
			}
			set
			{
				_headerRight = value;
			}
		}

		/// <summary>
		/// The text on the left of page footers.
		/// </summary>
		[DefaultValue("")]
		[C1Description("PrintInfo.FooterLeft", "The text on the left of page footers.")]
		public string FooterLeft
		{
			get
			{
				return _footerLeft;
			}
			set
			{
				_footerLeft = value;
			}
		}

		/// <summary>
		/// The text on the centter of page footers.
		/// </summary>
		[DefaultValue("Page [Page number]")]
		[C1Description("PrintInfo.FooterCenter", "The text on the centter of page footers.")]
		public string FooterCenter
		{
			get
			{
				return _footerCenter;
			}
			set
			{
				_footerCenter = value;
			}
		}

		/// <summary>
		/// The text on the right of page footers.
		/// </summary>
		[DefaultValue("")]
		[C1Description("PrintInfo.FooterRight", "The text on the right of page footers.")]
		public string FooterRight
		{
			get
			{
				return _footerRight;
			}
			set
			{
				_footerRight = value;
			}
		}

		/// <summary>
		/// The text on the left of legend text area.
		/// </summary>
		[DefaultValue("Date: [Date printed]")]
		[C1Description("PrintInfo.LegendLeft", "The text on the left of legend text area.")]
		public string LegendLeft
		{
			get
			{
				return _legendLeft;
			}
			set
			{
				_legendLeft = value;
			}
		}

		/// <summary>
		/// The text on the center of legend text area.
		/// </summary>
		[DefaultValue("")]
		[C1Description("PrintInfo.LegendCenter", "The text on the center of legend text area.")]
		public string LegendCenter
		{
			get
			{
				return _legendCenter;
			}
			set
			{
				_legendCenter = value;
			}
		}

		/// <summary>
		/// The text on the right of legend text area.
		/// </summary>
		[DefaultValue("")]
		[C1Description("PrintInfo.LegendRight", "The text on the right of legend text area.")]
		public string LegendRight
		{
			get
			{
				return _legendRight;
			}
			set
			{
				_legendRight = value;
			}
		}

		/// <summary>
		/// The width of legend text area by inch.
		/// </summary>
		[DefaultValue(2)]
		[C1Description("PrintInfo.LegendTextAreaWidth", "The width of legend text area by inch.")]
		public float LegendTextAreaWidth
		{
			get
			{
				return _legendTextAreaWidth;
			}
			set
			{
				_legendTextAreaWidth = value;
			}
		}

		/// <summary>
		/// Indicates whether print all columns of gridview.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("PrintInfo.PrintAllGridColumns", "Indicates whether print all columns of gridview.")]
		public bool PrintAllGridColumns
		{
			get
			{
				return _printAllGridColumns;
			}
			set
			{
				_printAllGridColumns = value;
			}
		}

		/// <summary>
		/// The number of repeat columns in gridview when printing.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("PrintInfo.NumberOfRepeatColumns", "The number of repeat columns in gridview when printing.")]
		public int NumberOfRepeatColumns
		{
			get
			{
				return _numberOfRepeatColumns;
			}
			set
			{
				// AddMainTable limits larger values to one fewer than the table's column count.
				// Zero or a negative value means no columns repeat.
				_numberOfRepeatColumns = value;
			}
		}

		/// <summary>
		/// A value indicating whether the <see cref="NumberOfRepeatColumns"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the property value should be persisted; otherwise, <b>false</b>.
		/// </returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeNumberOfRepeatCols()
		{
			// Only a positive count is persisted, matching the DefaultValue of 0.
			return Util.ShouldSerializeObject(_numberOfRepeatColumns) && _numberOfRepeatColumns > 0;
		}

		/// <summary>
		/// The number of first columns to be printed when PrintAllGridColumns equals false.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("PrintInfo.NumberOfFirstColumns", "The number of first columns to be printed when PrintAllGridColumns equals false.")]
		public int NumberOfFirstColumns
		{
			get
			{
				return _numberOfFirstColumns;
			}
			set
			{
				_numberOfFirstColumns = value;
			}
		}

		/// <summary>
		/// The source name of C1PrintDocument template.
		/// </summary>
		/// <remarks>
		/// Default value: the print file stored in the Styles folder.
		/// </remarks>
		[Editor("C1.Win.GanttView.Design.StyleSourceEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("PrintInfo.StyleSource", "The source name of C1PrintDocument template.")]
		public string StyleSource
		{
			get
			{
				// Reads through to the current style. Changing the style therefore changes what
				// this returns.
				return _currentStyle.StyleSource;
			}
			set
			{
				// Only a custom style accepts a new source. For the built-in styles the assignment
				// is ignored without error.
				if (_printType == PrintType.Custom)
					_currentStyle.StyleSource = value;
			}
		}
			

		/// <summary>
		/// Prints the RenvaLin control.
		/// </summary>
		public void Print()
		{
			// Returns silently when printing is disabled. SetupPrintContext(true) may show the
			// options dialog, which can choose preview instead, and only a true result goes on to
			// print.
			if (!IsPrintingEnabled)
				return;

			if (SetupPrintContext(true))
				InternalPrint();
		}

		internal void Print(PrintStyle style)
		{
			// This overload skips the options dialog and uses the given style directly.
			if (!IsPrintingEnabled)
				return;
			if (style == null)
				return;
			if (SetupPrintContext(style, true))
				InternalPrint();
		}

		/// <summary>
		/// Prints the RenvaLin control using a specified style.
		/// </summary>
		/// <param name="fileName">String that contains the print style object to use for printing.</param>
		public void Print(string fileName)
		{
			// The style is built from the file. LoadStyle later makes it current only if its Load
			// call returns true.
			PrintStyle style = new PrintStyle(fileName);

			Print(style);
		}

		/// <summary>
		/// Displays a print preview of RenvaLin control using the default style.
		/// </summary>
		public void Preview()
		{
			if (!IsPreviewEnabled)
				return;

			// Previews with the current style without showing the options dialog.
			InternalPreview(CurrentStyle);
		}

		/// <summary>
		/// Displays a print preview of RenvaLin control using a specified style.
		/// </summary>
		/// <param name="fileName">String that contains the print style object to use for previewing.</param>
		public void Preview(string fileName)
		{
			if (!IsPreviewEnabled)
				return;

			// A style built from the file goes through InternalPreview. If it does not load,
			// CurrentStyle stays unchanged and the preview uses the previous style.
			PrintStyle style = new PrintStyle(fileName);

			InternalPreview(style);
		}

		private void _printDoc_DocumentStarting(object sender, EventArgs e)
		{
			// Exposes the control to the document under the "RenvaLin" tag while the document is
			// generated. The tag is skipped when there is no owner.
			if (_ganttView != null)
				_printDoc.AddDocumentTag("RenvaLin", _ganttView);
		}

		private void _printDoc_DocumentEnded(object sender, EventArgs e)
		{
			// Removed unconditionally, including for a document that started without an owner.
			_printDoc.RemoveDocumentTag("RenvaLin");
		}

		internal void LoadStyle(PrintStyle style)
		{
			// Ignored when printing is disabled, which leaves the previous style current.
			if (!IsPrintingEnabled)
				return;
			// A false result keeps the previous CurrentStyle. Exceptions from Load reach
			// SetupPrintContext, which shows them in a message box.
			if (style.Load(this))
				CurrentStyle = style;
		}

		internal bool SetupPrintContext(bool print)
		{
			// With the options form, the dialog must end with OK before the context is built. A
			// preview chosen in the dialog runs inside EditPrintOptions and returns false here, so
			// nothing is printed.
			if (_showOptionsForm)
				return EditPrintOptions() && SetupPrintContext(CurrentStyle, print);
			else
			{
				// Without the dialog, a missing style cancels the job by returning false.
				if (CurrentStyle == null)
					return false;
				else
					return SetupPrintContext(CurrentStyle, print);
			}
		}

		internal bool SetupPrintContext(PrintStyle style, bool print)
		{
			// The DPI is read first because AddMainTable converts the chart column width using
			// Dpi.
			using (Graphics g = _ganttView.CreateGraphics())
			{
				_dpi = g.DpiX;
			}

			try
			{
				// A load exception is reported and stops the setup with false before the date
				// range or table is touched.
				LoadStyle(style);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, C1.Win.GanttView.Localization.Strings.Print.Options_LoadCustomStyle,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}			

			// In entire-project mode the range is recomputed on every run from the bars' bounding
			// rectangle. An empty rectangle, meaning no printable bars, keeps the previous dates.
			if (_printEntireProject)
			{
				ChartView chartView = _ganttView.Chart;
				Rectangle entireRect = GetEntireProjectRectangle();
				if (!entireRect.Equals(Rectangle.Empty))
				{
					entireRect.X = entireRect.X - chartView.ScrollPosition.X;
					// Example: a union X of 250 with a scroll of 50 gives 200. With XOffset 0 and
					// DayWidth 20, the start day is 10. A Right of 330 gives 16.5, rounded up to
					// 17, so partly covered days at both ends are included before the counts are
					// added to BaseDate and adjusted.
					int startDay	= (int)Math.Truncate((entireRect.X + chartView.XOffset) / chartView.DayWidth);
					int endDay		= (int)Math.Ceiling((entireRect.Right + chartView.XOffset) / chartView.DayWidth);
					_startDate = chartView.BaseDate.Add(new TimeSpan(startDay, 0, 0, 0));
					_startDate = Util.AdjustDateTime(_startDate);
					_endDate = chartView.BaseDate.Add(new TimeSpan(endDay, 0, 0, 0));
					_endDate = Util.AdjustDateTime(_endDate);
				}
			}
			// Runs in both modes. The print flag selects the metafile path that also produces the
			// chart image.
			AddMainTable(print);
			return true;
		}

		/// <summary>
		/// Computes the bounding rectangle of everything the printed bars draw, including the text
		/// placed around the bars. SetupPrintContext converts its X extent into a date range.
		/// </summary>
		internal Rectangle GetEntireProjectRectangle()
		{
			ChartView chartView = _ganttView.Chart;
			C1.Win.FlexGrid.RowCollection rows = chartView.Rows;
			Rectangle unionRect = Rectangle.Empty;
			for (int i = 0; i < rows.Count; i++)
			{
				// Skips rows that are hidden, not bound to a task, not initialized, or without a
				// bar. If no row qualifies, the result stays Rectangle.Empty.
				if (!rows[i].Visible)
					continue;
				BaseTask task = rows[i].DataSource as BaseTask;
				if (task == null)
					continue;
				if (!task.Initialized)
					continue;
				BarType barType = task.IdentifyBarType();
				if (barType == BarType.None)
					continue;
				Rectangle barRect = chartView.GetTaskRect(task);
				// The full bar's extent is measured with its own bar style and the print text
				// flags.
				Rectangle textIncludeRect = chartView.GetTextIncludeRect(task, chartView.GetTaskRect(task), task.GetStyle(barType), Const.PrintTextFlags);
				// The progress extent reuses the bar rectangle with its width cut to the progress
				// width. It is measured with the summary progress style for summary tasks and the
				// plain progress style otherwise.
				barRect.Width = chartView.GetProgressWidth(rows[i], task, barType);
				BarType progressBarType = task.Summary ? BarType.SummaryProgress : BarType.Progress;
				Rectangle progressTextIncludeRect = chartView.GetTextIncludeRect(task, barRect, task.GetStyle(progressBarType), Const.PrintTextFlags);
				unionRect = Util.Union(unionRect, textIncludeRect);
				unionRect = Util.Union(unionRect, progressTextIncludeRect);
				if (task.Deadline != null)
				{
					BarStyle deadlineStyle = task.GetStyle(BarType.Deadline);
					Rectangle deadlineRect = Rectangle.Empty;
					// The deadline marker is a rectangle 10 wide at the deadline date's X. Its
					// height comes from the deadline style, and its Y from GetRectY depending on
					// whether top and bottom text are configured.
					deadlineRect.Height = deadlineStyle.BarHeight;
					deadlineRect.Y = chartView.GetRectY(rows[i],
						deadlineStyle.TopText1_ID != UniqueID.None,
						deadlineStyle.BottomText1_ID != UniqueID.None,
						deadlineStyle);
					deadlineRect.X = chartView.GetDateX(task.Deadline.Value);
					// The scroll offset is added to both coordinates. SetupPrintContext subtracts
					// ScrollPosition.X again before turning X into day counts.
					deadlineRect.X = deadlineRect.X + chartView.ScrollPosition.X;
					deadlineRect.Y = deadlineRect.Y + chartView.ScrollPosition.Y;
					deadlineRect.Width = 10;
					Rectangle deadlineTextRect = chartView.GetTextIncludeRect(task, deadlineRect, deadlineStyle, Const.PrintTextFlags);
					unionRect = Util.Union(unionRect, deadlineTextRect);
				}
			}
			return unionRect;
		}
		
		private void AddMainTable(bool print)
		{
			RenvaLinPrintable tableHelper = new RenvaLinPrintable(_ganttView, this);
			// With no rows or no columns nothing is added to the document, yet SetupPrintContext
			// still returns true.
			if (tableHelper.RowCount == 0 || tableHelper.ColumnCount <= 0)
				return;

			using (RenvaLinPrinter printer = new RenvaLinPrinter(tableHelper))
			{
				Metafile mf = null;
				object renderTable = null;

				if (print)
				{
					// Graphics for window handle zero (the screen) supplies the reference device
					// context for the metafile.
					using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
					{
						// The frame, in pixels, is the chart's print width for the table's date
						// range by the bottom of the last grid row.
						Rectangle rect = new Rectangle(0, 0, _ganttView.Chart.GetColumnPrintWidth(tableHelper.StartDate, tableHelper.EndDate), _ganttView.Grid.Rows[tableHelper.RowCount - 1].Bottom);
						IntPtr ipHdc = graphics.GetHdc();
						// A zero width is raised to 1 so the Metafile constructor gets a frame
						// with area.
						if (rect.Width == 0)
							rect.Width = 1;
						mf = new Metafile(ipHdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
						using (Graphics g = Graphics.FromImage(mf))
						{
							// MakeGridTable receives the metafile's Graphics, so whatever it draws
							// there is recorded into mf. The preview path passes null and gets no
							// metafile.
							renderTable = printer.MakeGridTable(
								PrintDocumentHelper, g);
						}
						// The device context is released only after the using block has disposed
						// the metafile Graphics.
						graphics.ReleaseHdc(ipHdc);
					}
				}
				else
				{
					renderTable = printer.MakeGridTable(
						PrintDocumentHelper, null);
				}
				C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable,
					"Name", "GanttChart");
				if (this._numberOfRepeatColumns > 0)
				{
					// Example: with 4 columns and 5 requested, 3 columns repeat. The last column,
					// which holds the chart image on the print path, never joins the repeated
					// group.
					int numberOfRepeatColumns = Math.Min(this._numberOfRepeatColumns, tableHelper.ColumnCount - 1);
					if (numberOfRepeatColumns > 0)
					{
						// Columns starting at index 0 are marked as a page header group, so they
						// repeat with the table.
						C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfColGroup(renderTable, 0, numberOfRepeatColumns,
							"Header", TableHeaderEnum.Page);
					}
				}
				// The table is added to the body, then its ZOrder is set to -1, and the document
				// stacks blocks top to bottom.
				this._printDoc.AddROToBody(renderTable);
				C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable,
					"ZOrder", -1);
				this._printDoc.SetValueToProperty("Stacking", StackingRulesEnum.BlockTopToBottom);

				// Only the print path has a metafile, so the chart image is placed only there.
				if (tableHelper.ShouldPrintChartView && print)
				{
					object renderImage = C1PrintingHelper.Instance.RenderImage_Create(mf);

					C1PrintingHelper.Instance.RenderImage_SetValueToProperty(ref renderImage,
						"SplitHorzBehavior", SplitBehaviorEnum.SplitIfNeeded);
					C1PrintingHelper.Instance.RenderImage_SetValueToProperty(ref renderImage,
						"SplitVertBehavior", SplitBehaviorEnum.SplitIfNeeded);

					int chartViewCellColIndex = tableHelper.ColumnCount - 1;
					// The image goes into the top cell of the last column, spanning every visible
					// row, so one picture covers the whole chart column.
					object chartViewCell = C1PrintingHelper.Instance.RenderTable_GetTableCell(renderTable, 0, chartViewCellColIndex);
					C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref chartViewCell,
						"SpanRows", tableHelper.VisibleRowCount);

					int chartViewColWidth = tableHelper.GetColumnPrintWidth(chartViewCellColIndex);
					// The pixel width is scaled by Scale and converted with the Dpi read in
					// SetupPrintContext.
					chartViewColWidth = Utility.ScaleByPercentage(chartViewColWidth, Scale);
					C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfColumn(renderTable, chartViewCellColIndex,
						"Width", C1PrintingHelper.Instance.PixelsToUnit(chartViewColWidth, this.Dpi));

					C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref chartViewCell,
						"RenderObject", renderImage);
					C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref chartViewCell,
						"VertSplitBehavior", CellSplitBehaviorEnum.Split);
				}
				// Queued for Clean. On the preview path mf is null, and AddToDispose ignores it.
				AddToDispose(mf);
			}
		}

		/// <summary>
		/// Makes a legend table.
		/// </summary>
		/// <returns>The legend table that has been made.</returns>
		public object MakeLegendTable()
		{
			// Returns null when the gantt table has no rows or columns. Otherwise it returns a 7
			// by 5 table, with column 0 holding the legend texts.
			RenvaLinPrintable tableHelper = new RenvaLinPrintable(_ganttView, this);
			if (tableHelper.RowCount <= 0 || tableHelper.ColumnCount <= 0)
				return null;

			object renderTable = C1PrintingHelper.Instance.RenderTable_Create();
			FormatLegendTable(renderTable);

			// Columns 1 and 2 hold a label and a sample image for seven bar types, in rows 0 to 6.
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 0, 1,
				"Text", Localization.Strings.FormatBar.BarType_AutoTask + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 0, 2,
				"RenderObject", GetRenderImageByBarType(BarType.AutoTask));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 1, 1,
				"Text", Localization.Strings.FormatBar.BarType_ManualTask + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 1, 2,
				"RenderObject", GetRenderImageByBarType(BarType.ManualTask));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 2, 1,
				"Text", Localization.Strings.FormatBar.BarType_Progress + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 2, 2,
				"RenderObject", GetRenderImageByBarType(BarType.Progress));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 3, 1,
				"Text", Localization.Strings.FormatBar.BarType_SummaryProgress + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 3, 2,
				"RenderObject", GetRenderImageByBarType(BarType.SummaryProgress));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 4, 1,
				"Text", Localization.Strings.FormatBar.BarType_Milestone + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 4, 2,
				"RenderObject", GetRenderImageByBarType(BarType.Milestone));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 5, 1,
				"Text", Localization.Strings.FormatBar.BarType_Deadline + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 5, 2,
				"RenderObject", GetRenderImageByBarType(BarType.Deadline));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 6, 1,
				"Text", Localization.Strings.FormatBar.BarType_GroupTask + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 6, 2,
				"RenderObject", GetRenderImageByBarType(BarType.GroupTask));

			// Columns 3 and 4 hold six more bar types in rows 0 to 5, so row 6 of those columns
			// stays empty.
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 0, 3,
				"Text", Localization.Strings.FormatBar.BarType_DurationOnly + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 0, 4,
				"RenderObject", GetRenderImageByBarType(BarType.DurationOnly));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 1, 3,
				"Text", Localization.Strings.FormatBar.BarType_DurationOnlyMilestone + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 1, 4,
				"RenderObject", GetRenderImageByBarType(BarType.DurationOnlyMilestone));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 2, 3,
				"Text", Localization.Strings.FormatBar.BarType_StartOnly + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 2, 4,
				"RenderObject", GetRenderImageByBarType(BarType.StartOnly));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 3, 3,
				"Text", Localization.Strings.FormatBar.BarType_FinishOnly + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 3, 4,
				"RenderObject", GetRenderImageByBarType(BarType.FinishOnly));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 4, 3,
				"Text", Localization.Strings.FormatBar.BarType_SummaryTask + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 4, 4,
				"RenderObject", GetRenderImageByBarType(BarType.SummaryTask));
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 5, 3,
				"Text", Localization.Strings.FormatBar.BarType_ProjectSummary + ":");
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfCell(renderTable, 5, 4,
				"RenderObject", GetRenderImageByBarType(BarType.ProjectSummary));

			return renderTable;
		}

		private void FormatLegendTable(object legendTable)
		{
			// Every legend setting comes from the current style's tags, so a key missing from Tags
			// throws KeyNotFoundException.
			Dictionary<string, TagInfo> tags = CurrentStyle.Tags;
			// This is an unboxing cast, so the tag value must be a boxed float or an
			// InvalidCastException follows.
			float width = (float)tags["LegendTextAreaWidth"].Value;
			object widthOut = C1PrintingHelper.Instance.Unit_Create(width, UnitTypeEnum.Inch);
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfRowCollection(legendTable,
				"Count", 7);
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfColumnCollection(legendTable,
				"Count", 5);

			object table2BorderColor = C1PrintingHelper.Instance.LineDef_Create(Color.Black);
			// The table-wide style gives all borders a black line and uses the label color and
			// font for the label cells.
			object table2Style = C1PrintingHelper.Instance.RenderTable_GetValueOfProperty(legendTable, "Style");
			object borders = C1PrintingHelper.Instance.Style_GetValueOfProperty(
				table2Style, "Borders");
			C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref borders,
				"All", table2BorderColor);
			C1PrintingHelper.Instance.Style_SetValueToProperty(ref table2Style,
				"TextColor", tags["LegendLabelColor"].Value);
			C1PrintingHelper.Instance.Style_SetValueToProperty(ref table2Style, 
				"Font", tags["LegendLabelFont"].Value);

			// Every cell gets a left padding of 2 mm.
			object headerDescPadding = C1PrintingHelper.Instance.Unit_Create("2mm");
			object renderTableCellStyle = C1PrintingHelper.Instance.RenderTable_GetValueOfProperty(legendTable, "CellStyle");
			object paddingProp = C1PrintingHelper.Instance.Style_GetValueOfProperty(renderTableCellStyle, "Padding");
			C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref paddingProp, "Left"
				, headerDescPadding);

			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfColumn(legendTable, 0,
				"Width", widthOut);

			// Cell (0,0) spans all seven rows and holds the three legend texts. It has its own
			// right border, color and font.
			object cell_0_0 = C1PrintingHelper.Instance.RenderTable_GetTableCell(legendTable, 0, 0);
			C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref cell_0_0,
				"SpanRows", 7);

			object cell_0_0_style = C1PrintingHelper.Instance.TableCell_GetValueOfProperty(cell_0_0, "Style");
			object cell_0_0_borders = C1PrintingHelper.Instance.Style_GetValueOfProperty(
				cell_0_0_style, "Borders");
			C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref cell_0_0_borders, "Right",
				table2BorderColor);
			C1PrintingHelper.Instance.Style_SetValueToProperty(ref cell_0_0_style,
				"TextColor", tags["LegendColor"].Value);
			C1PrintingHelper.Instance.Style_SetValueToProperty(ref cell_0_0_style,
				"Font", tags["LegendFont"].Value);
			object leftText = C1PrintingHelper.Instance.RenderText_Create(tags["LegendLeft"].Value as string, AlignHorzEnum.Left);
			object centerText = C1PrintingHelper.Instance.RenderText_Create(tags["LegendCenter"].Value as string, AlignHorzEnum.Center);
			object rightText = C1PrintingHelper.Instance.RenderText_Create(tags["LegendRight"].Value as string, AlignHorzEnum.Right);
			// The left text's Y is set first and read back, and that value is given to the center
			// and right texts so all three share one vertical position.
			object Y = C1PrintingHelper.Instance.Unit_Create(45, DimensionEnum.Height);
			C1PrintingHelper.Instance.RenderText_SetValueToProperty(ref leftText, "Y", Y);
			object newY = C1PrintingHelper.Instance.RenderText_GetValueOfProperty(leftText, "Y");
			C1PrintingHelper.Instance.RenderText_SetValueToProperty(ref centerText, "Y", newY);
			C1PrintingHelper.Instance.RenderText_SetValueToProperty(ref rightText, "Y", newY);
			object texts = C1PrintingHelper.Instance.RenderArea_Create();
			C1PrintingHelper.Instance.RenderArea_AddRenderObject(ref texts, leftText);
			C1PrintingHelper.Instance.RenderArea_AddRenderObject(ref texts, centerText);
			C1PrintingHelper.Instance.RenderArea_AddRenderObject(ref texts, rightText);
			C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref cell_0_0,
				"RenderObject", texts);

			// Every row gets the same height, converted from 15 pixels at 96 DPI.
			object height = C1PrintingHelper.Instance.PixelsToUnit(15, 96);
			for (int i = 0; i < 7; i++)
				C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfRow(legendTable, i,
					"Height", height);
		}

		internal object GetRenderImageByBarType(BarType barType)
		{
			// Takes the sample pattern from the control's bar style. The image is queued for
			// disposal because the document still uses it after this method returns.
			Image sample = _ganttView.GetBarStyle(barType).GetSamplePattern();
			AddToDispose(sample);
			return C1PrintingHelper.Instance.RenderImage_Create(sample);
		}

		internal bool EditPrintStyleSettings()
		{
			// Shows the dialog modally and returns true only for OK.
			PrintStyleOptionsForm options = new PrintStyleOptionsForm(this);
			DialogResult result = options.ShowDialog();
			if (result == DialogResult.OK)
				return true;
			return false;
		}

		internal bool EditPrintOptions()
		{
			using (PrintOptionsForm options = new PrintOptionsForm(this, CurrentStyle))
			{
				// The dialog is seeded with the project's timescale range in entire-project mode
				// and with the stored range otherwise.
				if (_printEntireProject)
				{
					options.StartDate = _ganttView.Project.GetTimescaleStartDate();
					options.EndDate = _ganttView.Project.GetTimescaleFinishDate();
				}
				else
				{
					options.StartDate = _startDate;
					options.EndDate = _endDate;
				}
				DialogResult result = options.ShowDialog();
				// OK means print and Ignore means preview. Both apply the chosen mode, dates and
				// style, then Ignore starts Preview and returns false. Any other result leaves the
				// settings unchanged.
				if (result == DialogResult.OK || result == DialogResult.Ignore)
				{
					bool print = result == DialogResult.OK;
					_printEntireProject = options.PrintEntireProject;
					if (!_printEntireProject)
					{
						// Written to the fields directly, so the StartDate and EndDate validation
						// does not run.
						_startDate = options.StartDate;
						_endDate = options.EndDate;
					}
					// Assigning through CurrentStyle keeps PrintType in step with the chosen
					// style.
					CurrentStyle = options.SelectedStyle;
					if (!print)
						Preview();
					return print;
				}
			}
			return false;
		}

		private void InternalPrint()
		{
			// A message box reports the lack of a printer instead of an exception.
			if (CheckPrinterInstalled())
			{
				CancelEventArgs e = new CancelEventArgs();
				OnBeforePrint(e);
				if (e.Cancel)
				{
					return;
				}
				// Runs only when no BeforePrint handler cancelled.
				_printDoc.Print();
			}
			else
				MessageBox.Show(C1.Win.GanttView.Localization.Strings.Print.Alert_NoPrintersAreInstalled, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		internal void InternalPreview(PrintStyle style)
		{
			if (style == null)
				return;
			// Setup with print false builds the table without the metafile. Preview follows only
			// if the setup succeeded.
			if (SetupPrintContext(style, false))
				PreviewCurrentStyle();
		}

		private void PreviewCurrentStyle()
		{
			CancelEventArgs e = new CancelEventArgs();
			OnBeforePrintPreview(e);
			if (e.Cancel)
			{
				return;
			}
			// Clean runs right after Preview returns, disposing the queued images and the preview
			// wrapper.
			_preview.Preview(_printDoc);
			this.Clean();
		}

		internal bool CheckPrinterInstalled()
		{
			// Returns true at the first printer whose settings are valid, skipping listed names
			// that are not. Returns false when none is valid, including when no printers are
			// listed.
			foreach (string printerName in PrinterSettings.InstalledPrinters)
			{
				PrinterSettings printer = new PrinterSettings();
				printer.PrinterName = printerName;
				if (printer.IsValid)
					return true;
			}
			return false;
		}

		internal void AddToDispose(Image image)
		{
			// Null is ignored, so callers can pass results without checking them.
			if (image != null)
				_imagesToDispose.Add(image);
		}

		internal void Clean()
		{
			foreach(Image current in _imagesToDispose)
			{
				current.Dispose();
			}
			_imagesToDispose.Clear();
			// The preview wrapper is disposed together with the images.
			_preview.Dispose();
		}
	}
}
