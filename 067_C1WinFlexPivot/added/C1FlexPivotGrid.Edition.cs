using C1.Win.FlexGrid;

namespace C1.Win.FlexPivot
{
    public partial class C1FlexPivotGrid
    {
        /// <summary>
        /// Sizes the rows of a range to their contents (the four-argument form of a newer grid edition).
        /// </summary>
        public void AutoSizeRows(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            AutoSizeRows(topRow, leftCol, bottomRow, rightCol, 0, AutoSizeFlags.None);
        }
    }
}
