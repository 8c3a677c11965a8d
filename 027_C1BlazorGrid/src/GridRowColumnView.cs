/*
 * Declares two views. One is a border used as a freezing separator. The other shows a single row
 * or column of a grid and is bound to that grid with InitializeUI. SetData then gives it an
 * orientation, a first index and a count, and a subclass adds displacement count and offsets for
 * views that are moved aside.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace C1.Blazor.Grid
{
    internal class GridFreezingSeparator : C1Border
    {
        private double? _offset;
    }

    internal class GridRowColumnView : C1View
    {
        private double? _crossOffset;
        private double _layoutOffset;

        static double MAX_LAYOUT_SIZE = 1000000;


        public void InitializeUI(C1GridControl grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// IsColumn picks the axis: Index is the first column or row, and Count is how many follow.
        /// For example, (true, 3, 2) covers columns 3 and 4.
        /// </summary>
        public void SetData(bool isColumn, int index, int count)
        {
            Index = index;
            Count = count;
            IsColumn = isColumn;
        }

        public C1GridControl Grid { get; private set; }
        public GridControlPanel HeadersPanel { get; private set; }
        public GridControlPanel CellsPanel { get; private set; }
        public bool IsColumn { get; private set; }

        public double? CrossOffset
        {
            get { return _crossOffset; }
            set
            {
                _crossOffset = value;
            }
        }

        public int Index { get; private set; }
        public int Count { get; private set; }
        public bool IsRecycled { get; internal set; }

    }

    internal class GridDisplacedRowColumnView : GridRowColumnView
    {
        public int DisplacementCount { get; internal set; }
        public double DisplacementOffset { get; internal set; }
        /// <summary>
        /// Null until an offset is assigned, unlike the target offset, which defaults to 0.
        /// </summary>
        public double? CurrentAbsoluteOffset { get; internal set; }
        public double TargetAbsoluteOffset { get; internal set; }
    }
}
