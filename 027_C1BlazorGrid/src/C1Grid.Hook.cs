/*
 * Gives browser script an object it can call through JS interop to forward column and row resizes
 * and drag moves to the owning grid's adapter. The grid creates one in InitializeAsync and hands
 * it to script inside a DotNetObjectReference.
 */
using C1.Blazor.Core;
using Microsoft.JSInterop;

namespace C1.Blazor.Grid
{
    partial class C1GridControl
    {
        public class GridBaseReference
        {
            /// <summary>
            /// Grid is fixed at construction, and every invokable method works through that grid's
            /// current Adapter.
            /// </summary>
            C1GridControl Grid;

            internal GridBaseReference(C1GridControl grid)
            {
                Grid = grid;
            }

            [JSInvokable]
            public void ResizeColumn(int colIndex, double width)
            {
                Grid.Adapter.SetColumnWidth(colIndex, width);
            }

            [JSInvokable]
            public void ResizeRow(int rowIndex, double height)
            {
                Grid.Adapter.SetRowHeight(rowIndex, height);
            }

            [JSInvokable]
            public void MoveColumn(int currentIndex, int newIndex)
            {
                Grid.Adapter.DropColumnAsync(currentIndex, newIndex);
            }

            [JSInvokable]
            public void MoveRow(int currentIndex, int newIndex)
            {
                Grid.Adapter.DropRowAsync(currentIndex, newIndex);
            }
        }
    }
}
