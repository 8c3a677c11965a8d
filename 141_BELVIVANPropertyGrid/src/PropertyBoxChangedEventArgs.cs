namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the event parameters for the <see cref="C1PropertyGrid.PropertyBoxChanged"/> event.
    /// </summary>
    public class PropertyBoxChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBoxChangedEventArgs"/> class.
        /// </summary>
        public PropertyBoxChangedEventArgs(PropertyBox propertyBox)
        {
            // The box is kept as passed in; derived args reuse this constructor, so a null box
            // stays null for subscribers too.
            PropertyBox = propertyBox;
        }

        /// <summary>
        /// Gets  the PropertyBox instance representing the property that changed.
        /// </summary>
        public PropertyBox PropertyBox { get; private set; }
    }

    /// <summary>
    /// Represents the event parameters for the <see cref="C1PropertyGrid.ChangingPropertyBox"/> event.
    /// </summary>
    public class ChangingPropertyBoxEventArgs : PropertyBoxChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangingPropertyBoxEventArgs"/> class.
        /// </summary>
        /// <param name="property">The property that the PropertyBox represents.</param>
        /// <param name="propertyBox">The PropertyBox instance representing the property that is going to change.</param>
        public ChangingPropertyBoxEventArgs(System.Reflection.PropertyInfo property, PropertyBox propertyBox) :
            base(propertyBox)
        {
            // Handlers read Property to decide on Cancel; setting Cancel to true asks the grid not
            // to show this property.
            Property = property;
        }

        /// <summary>
        /// Gets the property that the PropertyBox represents.
        /// </summary>
        public System.Reflection.PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets or sets a value indicatging wheter the property will be removed from the PropertyGrid.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
