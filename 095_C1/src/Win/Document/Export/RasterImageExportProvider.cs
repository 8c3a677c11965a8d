using System.Drawing.Imaging;
using System;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Represents an implementaion of <see cref="ExportProvider"/>
    /// for raster image filters.
    /// </summary>
    public abstract class RasterImageExportProvider : ExportProvider
    {
        /// <summary>
        /// All raster formats share one options form type, so CanShowOptions is true for each of
        /// them.
        /// </summary>
        public override Type OptionsFormClass
        {
            get
            {
                return typeof(RasterImageOptionsForm);
            }
        }

        protected RasterImageExportProvider()
        { }
    }
}
