using System;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Provides data for the <b>PageHeaderClick</b> event.
    /// </summary>
    public class PageHeaderClickEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageHeaderClickEventArgs"/> class.
        /// </summary>
        /// <param name="page">Page where mouse click is occured.</param>
        /// <param name="clickType">Mouse click is occurred in header or collapse part of the header.</param>
        public PageHeaderClickEventArgs(C1AccordionPage page, HeaderClickType clickType)
        {
            // ClickType tells the header body apart from its collapse part, so one handler can
            // serve both.
            Page = page;
            // Page is stored as passed, with no null check.
            ClickType = clickType;
        }

        /// <summary>
        /// Gets where click is happened on header.
        /// </summary>
        public HeaderClickType ClickType { get; }

        /// <summary>
        /// Gets a clicked page.
        /// </summary>
        public C1AccordionPage Page { get; }
    }
}
