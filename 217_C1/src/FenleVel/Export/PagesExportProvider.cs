using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.FenleVel.Forms;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Base class for export providers that export pages from <see cref="C1PrintDocument"/>
    /// or <see cref="PrintDocument"/>.
    /// This class is an abstract class.
    /// </summary>
    public abstract class PagesExportProvider : ExportProvider
    {

        /// <summary>
        /// Page exporters always generate the document first so page counts reflect generated
        /// content.
        /// </summary>
        protected internal override bool ShouldEnsureGeneratedDocument
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Determines whether an object can be exported.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to be exported.</param>
        /// <returns><c>true</c> if an object can be exported, otherwise <c>false</c>.</returns>
        public override bool CanExportObject(object obj)
        {
            // Accepts C1 documents, PrintDocument instances and lists of metafiles, the same
            // sources ExportUtil.GetPages can read.
            return Utils.IsC1Document(obj) || 
                obj is PrintDocument || 
                Utils.ObjectIsMetafileList(obj, false);
        }


        /// <summary>
        /// Determines whether a type can be exported.
        /// </summary>
        /// <param name="documentType">The <see cref="System.Type"/> to be exported.</param>
        /// <returns><c>true</c> if a type can be exported, otherwise <c>false</c>.</returns>
        public override bool CanExportType(Type documentType)
        {
            // The type check does not include metafile lists, which are recognized only from an
            // instance.
            return Utils.IsC1PrintDocumentType(documentType) ||
                typeof(PrintDocument).IsAssignableFrom(documentType) ||
                Utils.IsC1DocumentType(documentType);
        }


        /// <summary>
        /// Determines whether a range can be exported.
        /// </summary>
        /// <param name="documentRange">
        /// A <see cref="OutputRangeTypeEnum"/> value to be exported.
        /// </param>
        /// <returns>
        /// <c>true</c> if a range can be exported, otherwise <c>false</c>.
        /// </returns>
        public override bool CanExportRange(OutputRangeTypeEnum documentRange)
        {
            // Page exporters add explicit page lists and ranges to the All range of the base
            // provider.
            return documentRange == OutputRangeTypeEnum.All ||
                documentRange == OutputRangeTypeEnum.PageList ||
                documentRange == OutputRangeTypeEnum.PageRange;
        }
    }
}
