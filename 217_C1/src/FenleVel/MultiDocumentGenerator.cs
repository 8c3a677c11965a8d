/*
 * Small shared types for multi-document generation: a progress interval that maps one part's 0..1
 * completion into its slice of overall progress, a pairing of a generated item with that slice,
 * and the event argument classes carrying page ranges, items and loaded documents.
 */
using System;

namespace C1.FenleVel
{
    #region ** common generator

    /// <summary>
    /// An interval of overall progress assigned to one part of the work. Empty marks "no range"
    /// with NaN bounds, and default(ProgressRange) is 0..0, not Empty.
    /// </summary>
    internal struct ProgressRange
    {
        public double Min;
        public double Max;

        public ProgressRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Maps completion linearly into the interval: Min 0.2, Max 0.6 and complete 0.5 give 0.2 +
        /// 0.4 × 0.5 = 0.4. Values outside 0..1 are not clamped, and on Empty the result is NaN.
        /// </summary>
        public double ScaleComplete(double complete)
        {
            return Min + (Max - Min) * complete;
        }

        public bool IsEmpty
        {
            // Tested with IsNaN because NaN never equals itself, so comparing with Empty would
            // never be true.
            get { return double.IsNaN(Min) || double.IsNaN(Max); }
        }

        public double Delta
        {
            get { return Max - Min; }
        }

        public static readonly ProgressRange Empty = new ProgressRange(double.NaN, double.NaN);
        public static readonly ProgressRange Full = new ProgressRange(0d, 1d);
    }

    /// <summary>
    /// Pairs the item being generated with the progress interval it reports into.
    /// </summary>
    internal class GenerateData
    {
        public C1MultiDocumentItem GeneratedItem;
        public ProgressRange ProgressRange;
    }

    #endregion ** common generator

    #region ** common public

    #region ** event args

    /// <summary>
    /// Provides data to the Pages event.
    /// </summary>
    public class PagesEventArgs : EventArgs
    {
        #region ** fields

        private int _firstPageIndex;
        private int _pageCount;

        #endregion ** fields

        #region ** initializing

        /// <summary>
        /// The constructor is internal, so only this assembly creates these arguments, and the
        /// values cannot change afterwards.
        /// </summary>
        internal PagesEventArgs(int firstPageIndex, int pageCount)
        {
            _firstPageIndex = firstPageIndex;
            _pageCount = pageCount;
        }

        #endregion ** initializing

        #region ** object model

        /// <summary>
        /// Zero based index of the first page.
        /// </summary>
        public int FirstPageIndex { get { return _firstPageIndex; } }

        /// <summary>
        /// Number of pages appended.
        /// </summary>
        public int PageCount { get { return _pageCount; } }

        #endregion ** object model
    }

    /// <summary>
    /// Provides data to the C1MultiDocumentItem event.
    /// </summary>
    public class MultiDocumentItemEventArgs : EventArgs
    {
        #region ** fields

        private C1MultiDocumentItem _item;

        #endregion ** fields

        #region ** initializing

        internal MultiDocumentItemEventArgs(C1MultiDocumentItem item)
        {
            _item = item;
        }

        #endregion ** initializing

        #region ** object model

        /// <summary>
        /// MultiDocumentItem.
        /// </summary>
        public C1MultiDocumentItem Item { get { return _item; } }

        #endregion ** object model
    }

    /// <summary>
    /// Provides data to the C1MultiDocumentItem DocumentLoaded event.
    /// </summary>
    public class MultiDocumentItemLoadedEventArgs : MultiDocumentItemEventArgs
    {
        #region ** fields

        /// <summary>
        /// Typed as object, so handlers cast it to the document type they expect.
        /// </summary>
        private object _document;

        #endregion ** fields

        #region ** initializing

        internal MultiDocumentItemLoadedEventArgs(C1MultiDocumentItem item, object document)
            : base(item)
        {
            _document = document;
        }

        #endregion ** initializing

        #region ** object model

        /// <summary>
        /// Provides access to the loaded document.
        /// </summary>
        public object Document { get { return _document; } }

        #endregion ** object model
    }

    #endregion ** event args
    #endregion ** common public
}
