using System;
using System.Windows;
using BELVIVAN.Document.Util;
using C1.Util.DX.WIC;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Use the <see cref="GifFilter"/> class to export a <see cref="C1Document"/> to GIF files.
    /// </summary>
    public class GifFilter : RasterImageFilter
    {
        internal override Guid GetFormatGuid()
        {
            // Selects the WIC GIF container encoder.
            return ContainerFormatGuids.Gif;
        }

        internal override bool IsRandomAccessStreamRequired()
        {
            // GIF output is buffered in memory before it is copied to the destination.
            return true;
        }

        /// <summary>
        /// Gets the <see cref="GifExportProvider"/> to access this filter class.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return ExportProvider.GifExportProvider;
            }
        }
    }
}
