#if CLIENTSIDE
extern alias WinControls;
#endif

using System;
using System.Linq;
using C1.FenleVel.NativeSerialization;
using System.ComponentModel;
using System.Drawing.Design;
using C1.FenleVel.Export;
using C1.FenleVel.Scripting;
using WinForms = System.Windows.Forms;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using Xml = System.Xml;
using C1.FenleVel;
using C1.Util.Win;
using static C1.Util.Win.Win32;
using FormsSizeGripStyle = System.Windows.Forms.SizeGripStyle;

namespace C1.FenleVel
{
    /// <summary>Represents the base class for report actions.</summary>
    [C1ClassSerialization(PartialSerializationSupported = true)]
    public abstract class ActionHandlerBase : C1.FenleVel.NativeSerialization.IC1NativeSerializable
    {
		#region Constants

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;

		#endregion

		#region Object model

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

        internal string EncodeToString()
        {
			return C1PrintDocument.CreateSerializerStatic(C1DocumentFormatEnum.C1d).SerializeToString(this, C1DocumentFormatEnum.C1d);
        }

        internal virtual C1.C1Pdf.PdfPushButton.Action ToPdfAction(int currentPage, int pageCount)
        {
            return null;
        }

        internal static ActionHandlerBase DecodeFromString(string s)
		{
			return C1PrintDocument.CreateSerializerStatic(C1DocumentFormatEnum.C1d).DeserializeFromString(s, null) as ActionHandlerBase;
        }

		#endregion
	}

	/// <summary>Represents the action handler for the link.</summary>
	public class ActionHandlerLink : ActionHandlerBase
	{
		#region Constants

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = ActionHandlerBase.c_pidFirst + 1000; // used by inherited types

		private const int c_pidLinkTaget = c_pidFirst;

		#endregion

		#region Fields

		[XmlElement("LinkTarget")]
		private C1LinkTarget _linkTarget;

		#endregion

		#region Object model

		internal ActionHandlerLink()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerLink"/> class.
		/// </summary>
		/// <param name="linkTarget">Initializes the link target.</param>
		public ActionHandlerLink(C1LinkTarget linkTarget)
		{
			_linkTarget = linkTarget;
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteObjectPropIfNotNull(c_pidLinkTaget, _linkTarget, false);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidLinkTaget:
					_linkTarget = (C1LinkTarget)reader.ReadObject(_linkTarget);
					break;

				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		/// <summary>
		/// Gets or sets the link target.
		/// </summary>
		public C1LinkTarget LinkTarget
		{
			get { return _linkTarget; }
			set { _linkTarget = value; }
		}

        internal override C1.C1Pdf.PdfPushButton.Action ToPdfAction(int currentPage, int pageCount)
        {
            if (_linkTarget == null)
                return base.ToPdfAction(currentPage, pageCount);

            C1LinkTargetFile targetFile = _linkTarget as C1LinkTargetFile;
            if (targetFile != null)
            {
                string url = targetFile.PdfURL;
                if (!string.IsNullOrEmpty(url))
                    return new C1.C1Pdf.PdfPushButton.Action(C1.C1Pdf.ButtonAction.GoTo, url);
            }
            else
            {
                C1LinkTargetPage targetPage = _linkTarget as C1LinkTargetPage;
                if (targetPage != null)
                {
                    int newPage;
                    switch (targetPage.PageJumpType)
                    {
                        case PageJumpTypeEnum.Absolute:
                            newPage = targetPage.PageNo;
                            break;
                        case PageJumpTypeEnum.First:
                            newPage = 1;
                            break;
                        case PageJumpTypeEnum.Last:
                            newPage = pageCount;
                            break;
                        case PageJumpTypeEnum.Next:
                            newPage = currentPage + 1;
                            break;
                        case PageJumpTypeEnum.Previous:
                            newPage = currentPage - 1;
                            break;
                        case PageJumpTypeEnum.Relative:
                            newPage = currentPage + targetPage.PageNo;
                            break;
                        default:
                            return null;
                    }

                    if (newPage != 0)
                    {
                        newPage = Math.Max(1, newPage);
                        newPage = Math.Min(newPage, pageCount);
                        return new C1.C1Pdf.PdfPushButton.Action(C1.C1Pdf.ButtonAction.PageNo, newPage.ToString());
                    }
                }
            }

            return base.ToPdfAction(currentPage, pageCount);
        }
		#endregion
    }

    /// <summary>Represents the base class for <see cref="ActionHandlerFileOpen"/> and <see cref="ActionHandlerFileSave"/>.</summary>
    public abstract class ActionHandlerFile : ActionHandlerBase
    {
		#region Constants
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = ActionHandlerBase.c_pidFirst + 1000; // used by inherited types

		private const int c_pidFileName = c_pidFirst;

		#endregion

		#region Fields

		[XmlAttribute("FileName")]
		private string _fileName;

		#endregion

		#region Object model

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerFile"/> class.
		/// </summary>
		public ActionHandlerFile()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerFile"/> class with the default file name.
		/// </summary>
		public ActionHandlerFile(string fileName)
		{
			_fileName = fileName;
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidFileName, _fileName);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidFileName:
					_fileName = reader.ReadString();
					break;

				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		/// <summary>
		/// Gets or sets the file name.
		/// </summary>
		public string FileName
		{
			get { return _fileName == null ? string.Empty : _fileName; }
			set { _fileName = value; }
		}

		#endregion
	}

    /// <summary>Represents the save file action.</summary>
    public class ActionHandlerFileSave : ActionHandlerFile
    {
		#region Constants
				
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = ActionHandlerFile.c_pidFirst + 1000;

        private const int c_pidExportProvider = c_pidFirst;

		#endregion

		#region Fields

		private ExportProvider _exportProvider;

		#endregion

		#region Object model

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerFileSave"/> class.
		/// </summary>
		public ActionHandlerFileSave()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerFileSave"/> class.
		/// </summary>
		public ActionHandlerFileSave(string fileName) : base(fileName)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerFileSave"/> class.
		/// </summary>
		public ActionHandlerFileSave(string fileName, ExportProvider exportProvider) : this(fileName)
		{
			_exportProvider = exportProvider;
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
            writer.WriteStringPropIfNotEmpty(c_pidExportProvider, (_exportProvider == null) ? null : _exportProvider.GetType().Name);
        }

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidExportProvider:
					string providerName = reader.ReadString();
				    foreach (ExportProvider provider in ExportProviders.RegisteredProviders)
				    {
				        if (provider.GetType().Name == providerName)
				        {
				            _exportProvider = provider;
				            break;
				        }
				    }
					break;

				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		[XmlAttribute("ExportProvider")]
		private string SerializeExportProvider
		{
			get { return _exportProvider == null ? null : _exportProvider.GetType().Name; }
			set
			{
			    foreach (ExportProvider provider in ExportProviders.RegisteredProviders)
			    {
			        if (provider.GetType().Name == value)
			        {
			            _exportProvider = provider;
			            break;
			        }
			    }
			}
		}

		/// <summary>
		/// Gets or sets the export provider.
		/// </summary>
		public ExportProvider ExportProvider
		{
			get { return _exportProvider; }
			set { _exportProvider = value; }
		}

		#endregion
	}

	/// <summary>
	/// Represents the open file action.
	/// </summary>
    public class ActionHandlerFileOpen : ActionHandlerFile
    {
		#region Object model

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerFileOpen"/> class.
		/// </summary>
		public ActionHandlerFileOpen()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerFileOpen"/> class.
		/// </summary>
		public ActionHandlerFileOpen(string fileName) : base(fileName)
		{
		}

		#endregion
	}

	/// <summary>
	/// Represents the page setup action.
	/// </summary>
	public class ActionHandlerPageSetup : ActionHandlerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerPageSetup"/> class.
		/// </summary>
		public ActionHandlerPageSetup()
		{
		}
	}

	/// <summary>
	/// Represents the print action.
	/// </summary>
    public class ActionHandlerPrint : ActionHandlerBase
    {
		#region Constants
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = ActionHandlerBase.c_pidFirst + 1000; // used by inherited types

		private const int c_pidPrinterName = c_pidFirst;

		#endregion

		#region Fields

		[XmlAttribute("PrinterName")]
		private string _printerName;

		#endregion

		#region Object model

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerPrint"/> class.
		/// </summary>
		public ActionHandlerPrint()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerPrint"/> class with the default printer name.
		/// </summary>
		/// <param name="printerName">Specifies the printer name.</param>
		public ActionHandlerPrint(string printerName) : this()
		{
			_printerName = printerName;
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidPrinterName, _printerName);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidPrinterName:
					_printerName = reader.ReadString();
					break;

				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		/// <summary>
		/// Gets or sets the printer name.
		/// </summary>
		public string PrinterName
		{
			get { return _printerName == null ? string.Empty : _printerName; }
			set { _printerName = value; }
		}

		#endregion
	}

	/// <summary>
	/// Represents the reflow action.
	/// </summary>
    public class ActionHandlerReflow : ActionHandlerBase
    {
		#region Object model

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerReflow"/> class.
		/// </summary>
		public ActionHandlerReflow()
		{
		}

		#endregion
	}

	//---------------------------------------------------------------------------

	/// <summary>
	/// Represents the page view action.
	/// </summary>
    public class ActionHandlerPageView : ActionHandlerBase
    {
		#region Constants

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = ActionHandlerBase.c_pidFirst + 1000; // used by inherited types

        private const int c_pidFacing = c_pidFirst + 1;
        private const int c_pidContinuous = c_pidFirst + 2;

		#endregion

		#region Fields
		
		[XmlAttribute("Facing")]
		[DefaultValue(false)]
		private bool _facing;

		[XmlAttribute("Continuous")]
		[DefaultValue(false)]
		private bool _continuous;

		#endregion

		#region Object model

		internal ActionHandlerPageView()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerPageView"/> class.
		/// </summary>
		/// <param name="facing">True to enable the two-page view.</param>
		/// <param name="continuous">True to enable one-column view.</param>
		public ActionHandlerPageView(bool facing, bool continuous) : this()
		{
			_facing = facing;
			_continuous = continuous;
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
        	writer.WriteBoolProp(c_pidFacing, _facing, false);
        	writer.WriteBoolProp(c_pidContinuous, _continuous, false);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidFacing:
					_facing = reader.ReadBool();
					break;

				case c_pidContinuous:
					_continuous = reader.ReadBool();
					break;

				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to enable the two-page view.
		/// </summary>
		public bool Facing
		{
			get { return _facing; }
			set { _facing = value; }
		}

		/// <summary>
		/// Gets or sets the value indicating whether to enable one-column view.
		/// </summary>
		public bool Continuous
		{
			get { return _continuous; }
			set { _continuous = value; }
		}

		#endregion
	}

	/// <summary>
	/// Represents the action for going back to the previous page.
	/// </summary>
	public class ActionHandlerHistoryPrev : ActionHandlerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerHistoryPrev"/> class.
		/// </summary>
		public ActionHandlerHistoryPrev()
		{
		}
	}

    /// <summary>
	/// Represents the action for going to the next previewed page.
	/// </summary>
    public class ActionHandlerHistoryNext : ActionHandlerBase
	{
        /// <summary>
		/// Initializes a new instance of the <see cref="ActionHandlerHistoryNext"/> class.
		/// </summary>
        public ActionHandlerHistoryNext()
		{
		}
	}
}
