namespace BELVIVAN.DxToolkit
{
    internal partial class DxElement
    {
        /// <summary>
        /// The element this one holds: a content element's content, none for other elements (the pane reads the page
        /// element of a page frame through the page panel's element list).
        /// </summary>
        internal DxElement Content
        {
            get
            {
                var contentElement = this as DxContentElement;
                return contentElement != null ? contentElement.Content : null;
            }
        }
    }
}
