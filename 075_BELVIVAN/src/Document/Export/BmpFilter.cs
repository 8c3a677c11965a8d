using System;
using BELVIVAN.Document.Util;
using C1.Util.DX.WIC;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Use the <see cref="BmpFilter"/> class to export 
    /// a <see cref="C1Document"/> to bitmap files (BMP).
    /// </summary>
    public class BmpFilter : RasterImageFilter
    {
        /// <summary>
        /// Selects the WIC BMP container encoder.
        /// </summary>
        internal override Guid GetFormatGuid()
        {
            return ContainerFormatGuids.Bmp;
        }

        internal override bool IsRandomAccessStreamRequired()
        {
            // The BMP encoder output is buffered in memory and copied to the destination
            // afterwards.
            return true;
        }

        /// <summary>
        /// Gets the <see cref="BmpExportProvider"/> to access this filter class.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return ExportProvider.BmpExportProvider;
            }
        }
    }
}
