namespace BELVIVAN.DxToolkit
{
    /// <summary>
    /// Horizontal scroll bar.
    /// </summary>
    internal class DxHScrollBar : DxScrollBar
    {
        /// <summary>
        /// Passes false to the base to select the horizontal orientation.
        /// </summary>
        public DxHScrollBar()
            : base(false)
        {
        }
    }
}
