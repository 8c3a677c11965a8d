using BELVIVAN.Accordion;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the event parameters for the <see cref="C1PropertyGrid.CategoryContainerChanged"/> event.
    /// </summary>
    public class CategoryContainerChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryContainerChangedEventArgs"/> class.
        /// </summary>
        public CategoryContainerChangedEventArgs(C1Expander categoryContainer)
        {
            // The expander is stored as given and may be null; the property only exposes it and
            // never changes after construction.
            CategoryContainer = categoryContainer;
        }

        /// <summary>
        /// Gets the C1Expander instance representing the category that changed.
        /// </summary>
        public C1Expander CategoryContainer { get; private set; }
    }
}
