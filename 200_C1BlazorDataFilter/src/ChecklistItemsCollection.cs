namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Provides a collection that represents a collection of <see cref="ChecklistItem"/>objects.
    /// </summary>
    public class ChecklistItemsCollection : ObservableCollectionBase<ChecklistItem>
    {
        /// <summary>
        /// Checks if this ChecklistFilter contains a value.
        /// </summary>
        /// <param name="value">A value to check.</param>
        /// <returns></returns>
        public bool Contains(object value)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                object item = this[i].Value;

                // Matches by item Value, not by ChecklistItem reference. It uses the stored
                // value's Equals, and reference equality lets a null value match a null item.
                if ((item != null && item.Equals(value)) || item == value)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
