using System;

#nullable enable

namespace C1.Win.Accordion
{
    /// <summary>
    /// Provides data for the <b>PageExpandStateChanged</b> event.
    /// </summary>
    public class PageExpandStateChangedEventArgs : EventArgs
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PageExpandStateChangedEventArgs"/> class.
        /// </summary>
        /// <param name="page">The changed page.</param>
        /// <param name="newExpandedState">Whether the page is now expanded or not.</param>
        public PageExpandStateChangedEventArgs(C1AccordionPage page, bool newExpandedState)
        {
            // Set after the change is done, so this is the state the page now has; there is no
            // Cancel here.
            NewExpandedState = newExpandedState;
            // Page is stored as passed, with no null check.
            Page = page;
        }

        /// <summary>
        /// Gets whether the changed page currently expanded.
        /// </summary>
        public bool NewExpandedState { get; }

        /// <summary>
        /// Gets the changed page.
        /// </summary>
        public C1AccordionPage Page { get; }
    }
}
