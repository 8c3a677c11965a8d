using System.ComponentModel;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Provides data for the <b>PageExpandStateChanging</b> event.
    /// </summary>
    public class PageExpandStateChangingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageExpandStateChangingEventArgs"/> class.
        /// </summary>
        /// <param name="page">The changed page.</param>
        /// <param name="newExpandedState">The new expanded state of the <paramref name="page"/>.</param>
        public PageExpandStateChangingEventArgs(C1AccordionPage page, bool newExpandedState)
        {
            // Stores the state the page is about to take; a handler sets Cancel to keep the
            // current state instead.
            NewExpandedState = newExpandedState;
            // Page is taken as given with no null check, so handlers see whatever page the raiser
            // supplied.
            Page = page;
        }

        /// <summary>
        /// Gets whether the changed page will be expanded.
        /// </summary>
        public bool NewExpandedState { get; }

        /// <summary>
        /// Gets the page where state is changed.
        /// </summary>
        public C1AccordionPage Page { get; }
    }
}
