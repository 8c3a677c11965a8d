namespace BELVIVAN.DxToolkit
{
    /// <summary>
    /// Vertical scroll bar.
    /// </summary>
    internal class DxVScrollBar : DxScrollBar
    {
        /// <summary>
        /// Passes true to the base to select the vertical orientation.
        /// </summary>
        public DxVScrollBar()
            : base(true)
        {
        }
    }
}
