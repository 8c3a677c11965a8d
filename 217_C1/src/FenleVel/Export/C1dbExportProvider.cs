using System;
using System.ComponentModel;
using Microsoft.Win32;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Represents the ExportProvider object for C1db format.
	/// </summary>
	public class C1dbExportProvider : ExportProvider
	{
		/// <summary>
		/// Determines whether a client object can be exported by the current C1dbExportProvider.
		/// </summary>
		/// <param name="obj">Object to be evaluated.</param>
		/// <returns>True if the C1dbExportProvider can process the specified object, False if otherwise.</returns>
		public override bool CanExportObject(object obj)
		{
			// Accepts only objects the shared check treats as print documents.
			return Utils.IsC1PrintDocument(obj);
		}

		/// <summary>
		/// Determines whether a client object can be exported by the current C1dbExportProvider.
		/// </summary>
		/// <param name="documentType">Object to be evaluated.</param>
		/// <returns>True if the C1dbExportProvider can process the specified document type, False if otherwise.</returns>
		public override bool CanExportType(Type documentType)
		{
			return Utils.IsC1PrintDocumentType(documentType);
		}

		/// <summary>
		/// Returns a new instance of an Exporter object based on this ExportProvider.
		/// </summary>
		/// <returns>A new instance of an Exporter object based on this ExportProvider.</returns>
		public override Exporter NewExporter()
		{
			return new C1dbExporter();
		}
		/// <summary>
		/// Gets preferred ordinal to determine order on the menu.
		/// </summary>
		public override int PreferredOrdinal
		{
			get
			{
				// Sets the menu position; C1db at 300 comes before C1d at 301.
				return 300;
			}
		}

		/// <summary>
		/// Gets the user-presentable format name.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.Export.C1dbFormatName;
			}
		}

		/// <summary>
		/// Gets a file name extension applicable to the indicated format.
		/// </summary>
		public override string DefaultExtension
		{
			get
			{
				// The extension is given without a leading dot.
				return "c1db";
			}
		}
		/// <summary>
		/// Gets a value indicating whether the format supports streams.
		/// </summary>
		public override bool CanExportToStream
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Gets the default options form class, if this ExportProvider has one.
		/// </summary>
		public override Type DefaultOptionsFormClass
		{
			get
			{
				// The C1d exporter uses this same options form.
				return typeof(C1dOptionsForm);
			}
		}
		/// <summary>
		/// Gets the document information fields supported by this exporter.
		/// </summary>
		public override DocumentInfoFields SupportedDocumentInfoFields
		{
			get
			{
				return DocumentInfoFields.All;
			}
		}
		/// <summary>
		/// C1db format is publicly supported by Preview and can be exported "as is".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool PreviewOutputFileByDefault
		{
			get
			{
				// Returning false means the exported file is not opened in the preview by default.
				return false;
			}
		}
		
		/// <summary>
		/// Keep the ShowEmptyPages property intact.
		/// </summary>
		protected internal override bool ShouldEnsureGeneratedDocument
		{
			get
			{
				// Returning false keeps export from forcing document generation, which leaves
				// ShowEmptyPages unchanged.
				return false;
			}
		}
	}
}
