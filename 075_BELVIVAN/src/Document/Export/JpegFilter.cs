using System;
using System.Windows;
using BELVIVAN.Document.Util;
using C1.Util.DX.WIC;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Use the <see cref="JpegFilter"/> class to export a <see cref="C1Document"/> to JPEG files.
    /// </summary>
    public class JpegFilter : RasterImageFilter
    {
        internal override Guid GetFormatGuid()
        {
            // Selects the WIC JPEG container encoder.
            return ContainerFormatGuids.Jpeg;
        }

        internal override bool IsRandomAccessStreamRequired()
        {
            // JPEG is encoded straight into the destination stream, with no buffering.
            return false;
        }

        /// <summary>
        /// Gets the <see cref="JpegExportProvider"/> to access this filter class.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return ExportProvider.JpegExportProvider;
            }
        }
    }
}
