using System;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Provides data for the <b>HotPageChanged</b> event.
    /// </summary>
    public class HotPageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HotPageChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldHotPage">Old hot page before this change.</param>
        /// <param name="newHotPage">New hot page after this change.</param>
        public HotPageChangedEventArgs(C1AccordionPage? oldHotPage, C1AccordionPage? newHotPage)
        {
            // Either page may be null, for example when the pointer enters a header from outside
            // or leaves all headers.
            OldHotPage = oldHotPage;
            // Null is allowed here, so handlers must check NewHotPage before use.
            NewHotPage = newHotPage;
        }

        /// <summary>
        /// Gets the old hot page.
        /// </summary>
        [MaybeNull]
        public C1AccordionPage OldHotPage { get; }

        /// <summary>
        /// Gets the new hot page.
        /// </summary>
        [MaybeNull]
        public C1AccordionPage NewHotPage { get; }
    }
}
