namespace C1.Win.FlexGrid
{
    public abstract partial class C1FlexGridRenderer
    {
        /// <summary>
        /// Enumerates the different types of cell in a C1FlexGrid control.
        /// </summary>
        public enum CellType
        {
            /// <summary>A normal cell</summary>
            Normal,
            /// <summary>The fixed cell in upper left corder.</summary>
            TopLeft,
            /// <summary>An unselected column header.</summary>
            ColumnHeader,
            /// <summary>A selected column header.</summary>
            ColumnHeaderSelected,
            /// <summary>A column header under mouse cursor.</summary>
            ColumnHeaderHot,
            /// <summary>A selected column header under mouse cursor.</summary>
            ColumnHeaderSelectedHot,
            /// <summary>An unselected row header.</summary>
            RowHeader,
            /// <summary>A selected row header.</summary>
            RowHeaderSelected,
            /// <summary>A row header under mouse cursor.</summary>
            RowHeaderHot,
            /// <summary>A selected row header under mouse cursor.</summary>
            RowHeaderSelectedHot,
            /// <summary>Highlighted range, but not current cell.</summary>
            Highlight,
            /// <summary>Current cell.</summary>
            Cursor,
            /// <summary>A footer cell</summary>
            Footer
        }
    }
}
