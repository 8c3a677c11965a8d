/*
 * Lets a collection receive the row-to-row function that creates row details.
 */
using System;

namespace C1.Blazor.Grid
{
    internal interface IDetailsProviderCollection
    {
        void SetCreateDetails(Func<GridRow, GridRow> createDetails);
    }
}
