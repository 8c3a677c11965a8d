namespace C1.Win.DxToolkit
{
    internal partial class DxGridPanel
    {
        /// <summary>
        /// The width or height of a column or row that takes the space left over (one star share: negative sizes are
        /// shares of the rest, see the layout).
        /// </summary>
        public const float Fill = -1f;
    }
}
