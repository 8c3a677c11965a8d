using System;
using System.ComponentModel;
using Microsoft.Win32;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Represents the ExportProvider object for C1d format.
	/// </summary>
	public class C1dExportProvider : ExportProvider
	{
		/// <summary>
		/// Determines whether a client object can be exported by the current C1dExportProvider.
		/// </summary>
		/// <param name="obj">Object to be evaluated.</param>
		/// <returns>True if the C1dExportProvider can process the specified object, False if otherwise.</returns>
		public override bool CanExportObject(object obj)
		{
			// Accepts only objects the shared check treats as print documents.
			return Utils.IsC1PrintDocument(obj);
		}

		/// <summary>
		/// Determines whether a client object can be exported by the current C1dExportProvider.
		/// </summary>
		/// <param name="documentType">Object to be evaluated.</param>
		/// <returns>True if the C1dExportProvider can process the specified document type, False if otherwise.</returns>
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
			return new C1dExporter();
		}
		/// <summary>
		/// Gets preferred ordinal to determine order on the menu.
		/// </summary>
		public override int PreferredOrdinal
		{
			get
			{
				// Sets the menu position, just after the C1db entry at 300.
				return 301;
			}
		}

		/// <summary>
		/// Gets the user-presentable format name.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.Export.C1dFormatName;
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
				return "c1d";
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
				// The C1db exporter uses this same options form.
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
		/// C1d format is publicly supported by Preview and can be exported "as is".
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
