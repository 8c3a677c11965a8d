using System;
using System.IO;

using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Represents a Html Export Provider.
    /// </summary>
    public class HtmlExportProvider : ComplexExportProvider
    {
		/// <summary>
		/// Tests whether the specified object can be exported by HTML export provider.
		/// </summary>
		/// <param name="obj">The specified object.</param>
		/// <returns></returns>
		public override bool CanExportObject(Object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// Only C1PrintDocument instances qualify; any other object, and null, is rejected.
			if (Utils.IsC1PrintDocument(obj))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Tests whether the specified document type can be exported by HTML export provider.
		/// </summary>
		/// <param name="documentType">Type of the specified document.</param>
		/// <returns></returns>
		public override bool CanExportType(Type documentType)
		{
			return Utils.IsC1PrintDocumentType(documentType);
		}

        /// <summary>
        /// Creates a new Html Export.
        /// </summary>
        /// <returns>The Html Exporter.</returns>
        public override Exporter NewExporter()
        {
            return new HtmlExporter();
        }

		/// <summary>
		/// Determines if the Export Provider supports the specified type of render range.
		/// </summary>
		/// <param name="range">The specified render range.</param>
		/// <returns>True if the specified render range is supported, false otherwise.</returns>
		public override bool CanExportRange(OutputRangeTypeEnum range)
		{
			// Every output range type is accepted, so the range choice never restricts this
			// format.
			return true;
		}

		/// <summary>
		/// Gets a value indicating the preferred place in the list of export providers.
        /// Zero value indicates that the provider should be placed according to alphabetical order.
		/// </summary>
		public override int PreferredOrdinal
		{
			// A nonzero value places this provider at a fixed position instead of alphabetically;
			// it has to stay distinct from the ordinals of other providers to keep a stable order.
			get { return 40;	}
		}

        /// <summary>
        /// Gets a value indicating the name of the export options.
        /// </summary>
        public override string FormatName
        {
			get 
			{
				return Strings.Export.HtmlFormatName;
			}
        }

        /// <summary>
        /// Gets a value indicating the default extension for the output file.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                // The extension is given without a leading dot.
                return "htm";
            }
        }

		/// <summary>
		/// Gets a value indicating whether the generated document can be saved to the Stream.
		/// </summary>
        public override bool CanExportToStream
		{
			get
			{
				// HTML output can only be written to a file, so callers must supply a file path
				// and not a stream.
				return false;
			}
		}
		
        /// <summary>
        /// Gets a value indicating the provider has the options form.
        /// </summary>
        public override bool CanShowOptions
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the type of the Options Form.
        /// </summary>
        public override Type DefaultOptionsFormClass
        {
            get
            {
                return typeof(HtmlOptionsForm);
            }
        }

		/// <summary>
		/// Returning true means the document is generated before export, so the exporter sees
		/// complete content.
		/// </summary>
		internal protected override bool ShouldEnsureGeneratedDocument
		{
			get
			{
				return true;
			}
		}
    }
}
