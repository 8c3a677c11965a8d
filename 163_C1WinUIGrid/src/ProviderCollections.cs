/*
 * Internal interfaces for collections that accept a factory for detail rows or store where group
 * rows go.
 */
using System;

namespace C1.WinUI.Grid
{
    internal interface IDetailsProviderCollection
    {
        void SetCreateDetails(Func<GridRow, GridRow> createDetails);
    }

    internal interface IGroupsProviderCollection
    {
        GridGroupRowPosition GroupRowPosition { get; set; }
    }
}
