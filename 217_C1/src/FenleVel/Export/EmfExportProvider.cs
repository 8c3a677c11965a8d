using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.FenleVel.Localization;
using C1.FenleVel.Scripting;
using lib = C1.FenleVel;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Export provider for EMF format.
    /// </summary>
    public class EmfExportProvider : PagesExportProvider
    {
        internal EmfExportProvider()
        {
        }

        /// <summary>
        /// Creates a new exporter object.
        /// </summary>
        /// <returns>New EMF exporter object.</returns>
        public override Exporter NewExporter()
        {
            return new EmfExporter();
        }

        /// <summary>
        /// Gets the preferred ordinal for the provider.
        /// If two providers have the same extension then Export dialog will use provider with lower ordinal.
        /// </summary>
        public override int PreferredOrdinal
        {
            get
            {
                // A higher ordinal than other providers with the same extension makes the Export
                // dialog prefer those.
                return 100;
            }
        }

        /// <summary>
        /// Gets the format name of the provider.
        /// </summary>
        public override string FormatName
        {
            get
            {
                return Strings.Export.EmfFormatName;
            }
        }

        /// <summary>
        /// Gets the default extension of the provider.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return "emf";
            }
        }

        /// <summary>
        /// Determines whether the exporter can export to stream.
        /// </summary>
        public override bool CanExportToStream
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Determines whether the provider can show options dialog.
        /// </summary>
        public override bool CanShowOptions
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the default options dialog type.
        /// </summary>
        public override Type DefaultOptionsFormClass
        {
            get
            {
                return typeof(EmfOptionsForm);
            }
        }
    }
}
