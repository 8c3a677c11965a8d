namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents an object that holds a ribbon control.
    /// </summary>
    public interface IC1RibbonHolder
    {
        /// <summary>
        /// Gets the ribbon control held by this object.
        /// </summary>
        C1Ribbon GetRibbonControl();
    }
}
