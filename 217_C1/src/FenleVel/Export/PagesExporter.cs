using System.Windows.Forms;
using C1.FenleVel.Forms;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Base class for exporters that export pages from <see cref="C1PrintDocument"/>.
    /// This class is an abstract class.
    /// </summary>
    public abstract class PagesExporter : Exporter
    {
        /// <summary>
        /// Creates new instance of <b>PagesExporter</b> class.
        /// </summary>
        public PagesExporter()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalExport()
        {        
            // Page exporters write nothing beyond the pages; all output comes from ProcessPage
            // calls.
            EnumeratePages();
        }
    }
}
