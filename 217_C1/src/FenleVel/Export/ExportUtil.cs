using System;
using System.Collections;
using System.Collections.Generic;

using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

using C1.FenleVel.Localization;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Provides a set of internal functions for export operations.
    /// </summary>
    public static class ExportUtil
    {
        /// <summary>
        /// Gets a value indicating whether the page number is correct for the document.
        /// </summary>
        public static bool PageExists(int pageNo, IList pages, object document) 
        {
            // pageNo is one-based while the list is zero-based, so valid numbers run from 1 to
            // pages.Count.
            if (pages != null)
            {
                // ! pages has 0-based index
                return pageNo > 0 && pageNo - 1 < pages.Count;
            }

            // Without a page list, only a C1PrintDocument can be checked; any other document type
            // throws.
            C1PrintDocument doc = Utils.AsC1PrintDocument(document);
            if (doc != null)
            {
                return pageNo > 0 && pageNo - 1 < doc.Pages.Count;
            }
            else
            {
                throw new Exception(Strings.Export.ErrorUnknownDocType);
            }
        }


        /// <summary>
        /// Gets a <see cref="System.Drawing.Imaging.Metafile">Metafile</see> corresponding
        /// to a page with page number, given via pageNo.
        /// </summary>
        /// <param name="pageNo">Page number within one-based array;</param>
        /// <param name="pages">An array of the pages, or <c>null</c>.</param>
        /// <param name="document">Object of <see cref="C1PrintDocument"/>, <see cref="C1Document"/>,
        /// or <see cref="C1MultiDocument"/> type.;</param>
        /// <param name="pdp">Parameters of the encoding into the emf-format.</param>
        public static Metafile GetPageMetafile(
            int pageNo, IList pages, object document, PageDrawParams pdp)
        {
            // With a page list, an entry that is not a Metafile yields null, which ExportPage
            // skips.
            Metafile result = null;

            // IList approach has more priority, bcs other object (like C1PrintDocument) can provide this functionality:
            if (pages != null)
            {
                // ! pages has 0-based index
                result = pages[pageNo - 1] as Metafile;
            }
            else
            {
                IC1Document doc = Utils.AsC1Document(document);
                if (doc == null)
                {
                    throw new Exception(Strings.Export.ErrorUnknownDocType);
                }
                // Numbers beyond PageCount yield null rather than throwing.
                if (pageNo <= doc.PageCount)
                {
                    result = doc.PageAsMetafile(pageNo - 1, pdp);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets a <see cref="System.Drawing.Imaging.Metafile">Metafile</see> corresponding
        /// to a page with page number, given via pageNo.
        /// </summary>
        /// <param name="pageIdx">The zero-based index of the page.</param>
        /// <param name="document">An object of type <see cref="C1Document"/>.</param>
        /// <param name="pdp">A set of parameters for the encoding into the emf-format.</param>
        public static Metafile GetPageMetafile(IC1Document document, int pageIdx,
            PageDrawParams pdp)
        {
            return document.PageAsMetafile(pageIdx, pdp);
        }

        /// <summary>
        /// Gets a <see cref="Metafile">Metafile</see> corresponding
        /// to a page with zero-based index, given via pageIdx.
        /// </summary>
        /// <param name="document">
        /// An object of type <see cref="C1PrintDocument"/>;
        /// </param>
        /// <param name="pageIdx">The zero-based index of the page.</param>
        public static Metafile GetPageMetafile(C1PrintDocument document, int pageIdx)
        {
            // Returns null for a null page entry instead of throwing.
            C1Page page = document.Pages[pageIdx];
            if (page != null)
            {
                return page.AsMetafile();
            }
            return null;
        }

        /// <summary>
        /// Gets an array with one-based pages, for document, given via document.
        /// </summary>
        /// <param name="document">Object of <see cref="C1PrintDocument"/>, <see cref="C1Document"/>,
        /// <see cref="System.Drawing.Printing.PrintDocument"/> or <see cref="C1MultiDocument"/> type.;</param>
        /// <param name="pageCount">Pages count. (out);</param>
        public static IList GetPages(object document, out int pageCount)
        {
            // For C1 documents no list is returned and pages are rendered later by number; other
            // sources are materialized up front.
            pageCount = 0;
            if (Utils.IsC1Document(document))
            {
                pageCount = Utils.AsC1Document(document).PageCount;
                return null;
            }
            else if (document is PrintDocument)
            {
                // A PrintDocument is rendered to page images here, so every page is produced
                // before any is exported.
                ArrayList pages = C1PrintController.MakePageImageList(document as PrintDocument);
                pageCount = pages.Count;
                return pages;
            }
            else if (Utils.ObjectIsMetafileList(document, false))
            {
                ArrayList pages = new ArrayList();
                foreach (object m in (IEnumerable)document)
                {
                    pages.Add(m);
                }
                pageCount = pages.Count;
                return pages;
            }
            else
            {
                throw new Exception(Strings.Export.ErrorUnknownDocType);
            }
        }


        /// <summary>
        /// Get minimum possible page number
        /// </summary>
        /// <param name="document">
        /// An object of type <see cref="C1PrintDocument"/>, <see cref="C1Document"/>,
        /// or <see cref="System.Drawing.Printing.PrintDocument"/>.
        /// </param>
        /// <returns>
        /// A minimum page number within the <b>OutputRange</b> to be exported.
        /// </returns>
        public static int GetMinPageNumber(object document)
        {
            if (Utils.IsC1Document(document))
            {
                IC1Document doc = Utils.AsC1Document(document);
                int pageCount = doc.PageCount;
                if (pageCount <= 0)
                {
                    return 0;
                }
                // C1 documents may start numbering above 1, so the smallest logical number over
                // all pages is used.
                int minC1 = int.MaxValue;
                for (int n = 0; n < pageCount; ++n)
                {
                    minC1 = Math.Min(minC1, doc.GetPageNo(n));
                }
                return minC1;
            }
            else if (document is PrintDocument)
            {
                return 1;
            }
            else if (Utils.ObjectIsMetafileList(document, false))
            {
                // A non-empty metafile list always starts at 1; an empty one gives 0.
                foreach (object m in (IEnumerable)document)
                {
                    return 1;
                }
                return 0;
            }
            else
            {
                throw new Exception(Strings.Export.ErrorUnknownDocType);
            }
        }


        /// <summary>
        /// Gets maximum possible page number.
        /// </summary>
        /// <param name="document">
        /// An object of type <see cref="C1PrintDocument"/>, <see cref="C1Document"/>,
        /// or <see cref="System.Drawing.Printing.PrintDocument"/>.
        /// </param>
        /// <param name="pageCount">
        /// Pages count. 
        /// </param>
        /// <returns> 
        /// A maximum page number within the <b>OutputRange</b> to be exported.
        /// </returns>
        public static int GetMaxPageNumber(object document, int pageCount)
        {
            if (Utils.IsC1Document(document))
            {
                IC1Document doc = Utils.AsC1Document(document);
                int maxC1 = 0;
                for (int n = 0; n < doc.PageCount; ++n)
                {
                    maxC1 = Math.Max(maxC1, doc.GetPageNo(n));
                }
                return maxC1;
            }
            else if (document is PrintDocument)
            {
                // Int32.MaxValue means the count is unknown, so a PrintDocument is capped at
                // 32000.
                return pageCount == Int32.MaxValue ? 32000 : pageCount;
            }
            else if (Utils.ObjectIsMetafileList(document, false))
            {
                // A known count is trusted; only Int32.MaxValue triggers counting the list.
                if (pageCount != Int32.MaxValue)
                {
                    return pageCount;
                }

                int n = 0;
                foreach (object m in (IEnumerable)document)
                {
                    ++n;
                }
                return n;
            }
            else
            {
                throw new Exception(Strings.Export.ErrorUnknownDocType);
            }
        }

        /// <summary>
        /// Gets maximum possible page number.
        /// </summary>
        /// <param name="document">
        /// An object of type <see cref="C1PrintDocument"/>, <see cref="C1Document"/>,
        /// or <see cref="System.Drawing.Printing.PrintDocument"/>.
        /// </param>
        /// <returns> 
        /// A maximum page number within the <b>OutputRange</b> to be exported.
        /// </returns>
        public static int GetMaxPageNumber(object document)
        {
            return GetMaxPageNumber(document, Int32.MaxValue);
        }


        /// <summary>
        /// Converts array of 0-based page <b>indices</b> to page numbers.
        /// </summary>
        /// <param name="pageIndices">
        /// An <see cref="Array"/> of zero-based indices to be converted
        /// to an array of page numbers.
        /// </param>
        /// <param name="document">
        /// An object of type <see cref="C1PrintDocument"/>, <see cref="C1Document"/>,
        /// or <see cref="System.Drawing.Printing.PrintDocument"/>.
        /// </param>
        /// <returns> 
        /// An <see cref="Array"/> of page numbers.
        /// </returns>
        public static int[] PageIndicesToPageNumbers(int[] pageIndices, object document)
        {
            List<int> list = new List<int>();
            if (Utils.IsC1Document(document))
            {
                IC1Document c1doc = Utils.AsC1Document(document);
                for (int n = 0; n < pageIndices.Length; ++n)
                {
                    // C1 documents map indices through their own logical numbering; other sources
                    // simply add 1.
                    list.Add(c1doc.GetPageNo(pageIndices[n]));
                }
            }
            else if (document is PrintDocument || Utils.ObjectIsMetafileList(document, false))
            {
                for (int n = 0; n < pageIndices.Length; ++n)
                {
                    list.Add(pageIndices[n] + 1);
                }
            }
            else
            {
                throw new Exception(Strings.Export.ErrorUnknownDocType);
            }
            return list.ToArray();
        }


        /// <summary>
        /// Converts 0-based page index to page number
        /// </summary>
        /// <param name="pageIndex">
        /// Zero-based index to be converted to a page number.
        /// </param>
        /// <param name="document">
        /// An object of type <see cref="C1PrintDocument"/>, <see cref="C1Document"/>,
        /// or <see cref="System.Drawing.Printing.PrintDocument"/>.
        /// </param>
        /// <returns> 
        /// The page number.
        /// </returns>
        public static int PageIndexToPageNumber(int pageIndex, object document)
        {
            if (Utils.IsC1Document(document))
            {
                return Utils.AsC1Document(document).GetPageNo(pageIndex);
            }
            else if (document is PrintDocument || Utils.ObjectIsMetafileList(document, false))
            {
                return pageIndex + 1;
            }
            else
            {
                throw new Exception(Strings.Export.ErrorUnknownDocType);
            }
        }
    }
}
