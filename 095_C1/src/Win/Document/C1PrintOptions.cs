using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Reflection;
using SmartAssembly.Attributes;
// ReSharper disable CheckNamespace

namespace C1.Win.Document
{
	/// <summary>
	/// <para>Provides settings for different print managers.</para>
	/// </summary>
	public partial class C1PrintOptions
	{
		private const PageScaling c_DefPageScaling = PageScaling.FitToPaper;
		private const float c_DefImagesScaleFactor = 1f;

		#region Constructor

		/// <overloads>
		/// Initializes a new instance of the <see cref="C1PrintOptions"/> class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="C1PrintOptions"/> class.
		/// </summary>
		public C1PrintOptions() { }
#endregion

		#region Private fields
		private float _imagesScaleFactor = c_DefImagesScaleFactor;
		private PrinterSettings _printerSettings;
		private PageSettings _pageSettings;
		private OutputRange _outputRange;
		private string _printJobName;
		private PageScaling _pageScaling;
		#endregion

		#region Internal

		/// <summary>
		/// Shallow copy: PrinterSettings, PageSettings and OutputRange are shared by reference, not
		/// cloned.
		/// </summary>
		public void AssignFrom(C1PrintOptions source)
		{
			_printerSettings = source._printerSettings;
			_pageSettings = source._pageSettings;
			_printJobName = source._printJobName;
			_outputRange = source._outputRange;
			_pageScaling = source._pageScaling;
			_imagesScaleFactor = source._imagesScaleFactor;

			IsTurnOver = source.IsTurnOver;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// Only PageScaling and ImagesScaleFactor decide serialization; printer, page, range,
			// job name and IsTurnOver never do.
			return _pageScaling != c_DefPageScaling
				|| _imagesScaleFactor != c_DefImagesScaleFactor
				;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void Reset()
		{
			// Leaves the printer, page, range, job name and IsTurnOver settings untouched.
			_pageScaling = c_DefPageScaling;
			_imagesScaleFactor = c_DefImagesScaleFactor;
		}

		/// <summary>
		/// <see cref="Document.C1DocumentSource.AutoRotate"/>
		/// </summary>
		internal bool AutoRotate
		{
			get
			{
				// Always true, so the metafile manager always turns the paper when the page
				// orientation differs.
				return true;
			}
		}

		/// <summary>
		/// <see cref="Document.C1DocumentSource.CenterPage"/>
		/// </summary>
		internal bool CenterPage
		{
			get
			{
				// Always true.
				return true;
			}
		}
		#endregion

		#region Overrides

		public override string ToString()
		{
			// Returns only the type name, whatever the settings.
			return GetType().Name;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the printer settings.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrinterSettings PrinterSettings
		{
			get { return _printerSettings; }
			set { _printerSettings = value; }
		}

		/// <summary>
		/// Gets or sets the page settings.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PageSettings PageSettings
		{
			get { return _pageSettings; }
			set { _pageSettings = value; }
		}

		/// <summary>
		/// Gets or sets the page scaling during print.
		/// </summary>
		[DefaultValue(c_DefPageScaling)]
		public PageScaling PageScaling
		{
			get { return _pageScaling; }
			set { _pageScaling = value; }
		}

		/// <summary>
		/// Gets or sets the images scale factor during print.
		/// </summary>
		[DefaultValue(c_DefImagesScaleFactor)]
		public float ImagesScaleFactor
		{
			get { return _imagesScaleFactor; }
			set { _imagesScaleFactor = value; }
		}

		/// <summary>
		/// Gets or sets range of pages which should be printed. If not set then the <see cref="PrinterSettings.FromPage"/> and <see cref="PrinterSettings.ToPage"/>
		/// properties are used.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public OutputRange OutputRange
		{
			// Null means the range comes from PrinterSettings when printing begins.
			get { return _outputRange; }
			set { _outputRange = value; }
		}

		/// <summary>
		/// Gets or sets the name in the print queue; or spooler control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string PrintJobName
		{
			get { return _printJobName; }
			set { _printJobName = value; }
		}

		/// <summary>
		/// Developer: Determines whether print the document as facing page with second page turning over.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsTurnOver { get; set; }
		#endregion
	}
}
