namespace C1.Win.DataFilter.Util
{
    internal static class DataFilterConst
    {
        /// <summary>
        /// Button and icon sizes. The drag button is smaller than both.
        /// </summary>
        internal const int BUTTON_SIZE = 18;
        internal const int SMALL_ICON_SIZE = 16;
        internal const int BUTTON_DRAG_SIZE = 11;
        /// <summary>
        /// The time interval after which the drop-down list closes and the selected value is applied.
        /// </summary>
        internal const long CLOSE_UP_INTERVAL = 2000000;
    }
}
