using System;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Provides data for the <b>ActivePageChanged</b> event.
    /// </summary>
    public class ActivePageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivePageChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldActivePage">Former active page before this change.</param>
        /// <param name="newActivePage">New active page after this change.</param>
        public ActivePageChangedEventArgs(C1AccordionPage? oldActivePage, C1AccordionPage? newActivePage)
        {
            // Either side may be null, for example when no page was active before or none is
            // active after.
            OldActivePage = oldActivePage;
            // MaybeNull on the getters tells nullable-aware callers to check before use.
            NewActivePage = newActivePage;
        }

        /// <summary>
        /// Gets the former active page.
        /// </summary>
        [MaybeNull]
        public C1AccordionPage OldActivePage { get; }

        /// <summary>
        /// Gets the new active page.
        /// </summary>
        [MaybeNull]
        public C1AccordionPage NewActivePage { get; }
    }
}
