/*
 * Drives page-by-page export for formats that render each page. InternalExport calls Init, then
 * ExportPage for each 1-based page number in Range, then ExportFinished after the last page, and
 * Deinit in every case.
 */
using System.Collections.Generic;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Represents a document in the raster image format.
    /// </summary>
    public abstract class GraphicsFilter : ExportFilter
    {
        #region Common stuff for image file formats

        internal abstract void Init();

        internal abstract void Deinit();

        internal abstract void ExportFinished();

        internal abstract void ExportPage(C1Page page);

        #endregion

        #region Some hack around old implementation details
        
        internal override bool IsPaginated()
        {
            return true;
        }

        #endregion


        /// <summary>
        /// Progress is n / pageCount, so pages 3 to 5 report 1/3, 2/3 and 1. A cancellation throws
        /// out of the loop, which skips ExportFinished but still runs Deinit.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            Init();

            try
            {
                int pageCount = Range.GetPageCount(1, Pages.Count);

                int n = 1;
                IEnumerator<int> pageNoEnumerator = Range.GetEnumerator(1, Pages.Count);
                while (pageNoEnumerator.MoveNext())
                {
                    int pageNo = pageNoEnumerator.Current;
                    ExportPage(Pages[pageNo - 1]);
                    
                    context.LongOperationThrowIfCancelled((double) n / pageCount);
                    
                    ++n;
                }

                ExportFinished();
            }
            finally
            {
                Deinit();
            }
        }
    }
}
