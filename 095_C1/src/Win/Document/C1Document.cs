using System.Collections.Generic;

namespace C1.Win.Document
{
	/// <summary>
	/// Represents a document which can be viewed or printed in a viewer or print preview or exported to a file in a
	/// different format.
	/// </summary>
	public partial class C1Document : IRenderObjectOwner, IDocumentObjectOwner, IStyleOwner
	{
		/// <summary>
		/// All document geometry is measured in this unit unless MeasurementUnits is changed. Clear
		/// resets the units back to it.
		/// </summary>
		const UnitTypeEnum c_DefMeasurementUnits = UnitTypeEnum.Dip; // The main unit for all document's geometry.

		private DocumentBody _body;
		private Dictionary _dictionary;

		private Style _style;
		private CompatibilityOptions _compatibilityOptions;
		private OutlineNodeCollection _outlines;

		private	string _measurementPrinterName;
		private	MeasurementDevice _measurementDevice;
		private UnitTypeEnum _measurementUnits = c_DefMeasurementUnits;

		private DocumentInfo _documentInfo;

		/// <summary>
		/// Creates an instance of <see cref="C1Document"/> class with the default print settings 
		/// (the current default printer and its default paper format).
		/// </summary>
		public C1Document()
		{
			// Each owned part gets Owner = this so it can reach the document. CompatibilityOptions
			// and DocumentInfo are created without an owner.
			_body = new DocumentBody { Owner = this };
			_dictionary = new Dictionary { Owner = this };

			_style = new Style { Owner = this };
			_outlines = new OutlineNodeCollection { Owner = this };
			_compatibilityOptions = new CompatibilityOptions();

			_documentInfo = new DocumentInfo();
		}

		/// <summary>
		/// Builds graphics from the current measurement device and printer name. The third out
		/// value and the returned device name are discarded.
		/// </summary>
		internal GraphicsHolder CreateMeasurementGraphics()
		{
			string deviceName;
			return GraphicsHolder.FromDevice(_measurementDevice, _measurementPrinterName, out _, out deviceName);
		}

		/// <summary>
		/// Find a <see cref="RenderObject"/> object with specified name.
		/// </summary>
		public RenderObject FindRenderObject(string name)
		{
			// The body is checked before its descendants, so a body with the matching name is
			// returned first.
			if (Body.Name == name)
				return Body;

			return Body.FindChildObject(name);
		}

		/// <summary>
		/// Clears the whole document.
		/// </summary>
		public void Clear()
		{
			// The owned collections are emptied in place rather than replaced, so references
			// handed out earlier stay attached. Compatibility options, the measurement device and
			// the printer name are left unchanged.
			_style.Clear();
			_dictionary.Clear();
			_outlines.Clear();
			_body.Clear();
			// DocumentInfo is replaced, so a DocumentInfo reference obtained earlier is no longer
			// the document's.
			_documentInfo = new DocumentInfo();
			_measurementUnits = c_DefMeasurementUnits;
		}

		/// <summary>
		/// Gets or sets printer name for measurement PrinterDevice.
		/// </summary>
		public string MeasurementPrinterName
		{
			get { return _measurementPrinterName; }
			set { _measurementPrinterName = value; }
		}

		/// <summary>
		/// Gets or sets measurement device.
		/// </summary>
		public MeasurementDevice MeasurementDevice
		{
			get { return _measurementDevice; }
			set { _measurementDevice = value; }
		}

		/// <summary>
		/// Gets or sets the unit of measurements used in the document.
		/// </summary>
		public UnitTypeEnum MeasurementUnits
		{
			get { return _measurementUnits; }
			set { _measurementUnits = value; }
		}

		/// <summary>
		/// Gets the document style. For internal use only.
		/// </summary>
		public Style Style
		{
			get { return _style; }
		}

		/// <summary>
		/// Gets the document body. The root of the document rendering representation tree.
		/// </summary>
		public DocumentBody Body
		{
			get { return _body; }
		}

		/// <summary>
		/// Gets the document information such as author, title, subject, etc. 
		/// </summary>
		public DocumentInfo DocumentInfo
		{
			get { return _documentInfo; }
			set { _documentInfo = value; }
		}

		/// <summary>
		/// Gets the document compatibility options.
		/// </summary>
		public CompatibilityOptions CompatibilityOptions
		{
			get { return _compatibilityOptions; }
		}

		/// <summary>
		/// Gets the dictionary of the document. For internal use only.
		/// </summary>
		public Dictionary Dictionary
		{
			get { return _dictionary; }
		}

		/// <summary>
		/// Gets the collection of document outline nodes.
		/// </summary>
		public OutlineNodeCollection Outlines
		{
			get { return _outlines; }
		}

		C1Document IDocumentObjectOwner.Document { get { return this; } }

		/// <summary>
		/// The document is the root of the style chain, so it has no ambient parent style.
		/// </summary>
		Style IStyleOwner.GetAmbientParentStyle()
		{
			return null;
		}

		Style IStyleOwner.Style
		{
			get { return Style; }
		}

		Dictionary IStyleOwner.Dictionary
		{
			get { return Dictionary; }
		}
	}
}
