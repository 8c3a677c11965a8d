using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;
using lib = C1.FenleVel;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// EMF (metafile) format exporter (<see cref="EmfExportProvider"/>).
    /// </summary>
    public class EmfExporter : PagesExporter
    {
        private bool _emfPlusToEmfOnly;

        /// <summary>
        /// Creates a new EMF exporter.
        /// </summary>
        public EmfExporter()
        {
        }

        /// <summary>
        /// Export provider for EMF format
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return ExportProviders.EmfExportProvider;
            }
        }

        /// <summary>
        /// Export single page
        /// </summary>
        /// <param name="pageImage">Rendered page image</param>
        /// <param name="metafileInfo">Metafile information</param>
        /// <param name="pageNo">Page no</param>
        /// <param name="firstPage">Is this the first page</param>
        protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
        {
            if (OutputStream != null)
            {
                // The stream layout is the page count, then each page as a length followed by its
                // metafile bytes.
                if (firstPage)
                {
                    // The count is written once, with the first page, and is the count of the
                    // export range.
                    Utils.WriteInt(OutputStream, Range.PageCount);
                }

                byte[] bytes = GraphicsUtils.WriteMetafileToMemory(pageImage);

                Utils.WriteInt(OutputStream, bytes.Length);

                OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                // Without a stream every page goes to its own file, and each file name is recorded
                // in OutputFiles.
                var fileName = GetPageFileName(pageNo);
                OutputFiles.Add(fileName);
                GraphicsUtils.WriteMetafileToFile(pageImage, fileName);
            }
        }

        /// <summary>
        /// Gets the value indicating whether the EMF+ commands must be converted to the EMF ones for each page.
        /// </summary>
        protected override bool ConvertEmfPlusToEmfOnly()
        {
            return _emfPlusToEmfOnly;
        }

        /// <summary>
        /// Syncs all the export properties with option dialog
        /// </summary>
        /// <param name="f">The option dialog</param>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            ((EmfOptionsForm)f).EmfPlusToEmfOnly = _emfPlusToEmfOnly;
        }

        /// <summary>
        /// Copy properties from dialog and synchronizes with this object
        /// </summary>
        /// <param name="f">The option dialog</param>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            var form = (EmfOptionsForm)f;
            _emfPlusToEmfOnly = form.EmfPlusToEmfOnly;
        }

        /// <summary>
        /// A value indicating whether convert the EMF+ commands to the EMF ones for each page
        /// </summary>
        public bool EmfPlusToEmfOnly
        {
            get
            {
                return _emfPlusToEmfOnly;
            }
            set
            {
                _emfPlusToEmfOnly = value;
            }
        }
    }
}
