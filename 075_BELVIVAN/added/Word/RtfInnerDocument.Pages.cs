namespace BELVIVAN.Word.Objects
{
    /// <summary>
    /// The page count of the WPF edition's document (075's ElbeLioDocument): the index of the page being written,
    /// which the document moves on at each page and section break and shows as its CurrentPageIndex.
    /// </summary>
    internal partial class RtfInnerDocument
    {
        /// <summary>The index of the page being written (0 for the first page).</summary>
        internal int CurrentPageIndex { get; set; }
    }
}
