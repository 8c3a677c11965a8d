using C1.WinUI.Core;
using Microsoft.UI.Xaml;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Displaced row or column.
    /// </summary>
    internal class GridDisplacedRowColumnView : GridRowColumnView
    {
        /// <summary>
        /// Gets or sets the displacement count.
        /// It is how many positions the column or row should be moved in the grid
        /// </summary>
        public int DisplacementCount { get; internal set; }

        /// <summary>
        /// Gets or sets the displacement offset.
        /// </summary>
        public double DisplacementOffset { get; internal set; }

        /// <summary>
        /// Gets or sets the current absolute offset of the row or column, or null if unused.
        /// </summary>
        public double? CurrentAbsoluteOffset { get; internal set; }

        /// <summary>
        /// Gets or sets the target absolute offset for the row or column.
        /// </summary>
        public double TargetAbsoluteOffset { get; internal set; }

        /// <summary>
        /// Gets or sets the offset for the row or column.
        /// </summary>
        public double Offset
        {
            // Reads the render translation along the main axis, so it moves the whole view without
            // changing its layout.
            get
            {
                if (IsColumn)
                {
                    return this.GetRenderTranslateX();
                }
                else
                {
                    return this.GetRenderTranslateY();
                }
            }
            set
            {
                if (IsColumn)
                {
                    this.SetRenderTranslateX(value);
                }
                else
                {
                    this.SetRenderTranslateY(value);
                }
            }
        }

        /// <summary>
        /// Gets whether the target is frozen.
        /// </summary>
        public bool TargetFrozen
        {
            // True when the position after moving by DisplacementCount falls inside the frozen
            // header rows or columns; for example, with Index 5, DisplacementCount -4 and 2 frozen
            // columns, 1 < 2 is true.
            get
            {
                if (IsColumn)
                {
                    return Index + DisplacementCount < Grid.TopLeftPanel.DisplayRange.ColumnsCount;
                }
                else
                {
                    return Index + DisplacementCount < Grid.TopLeftPanel.DisplayRange.RowsCount;
                }
            }
        }
    }
}
