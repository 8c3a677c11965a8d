/*
 * Wraps another cell factory and forwards styling, cell content, editing permission, editor
 * creation and edit-end handling to it, so a subclass can override only the calls it needs to
 * change. The constructor makes this wrapper the inner factory's parent.
 */
#pragma warning disable 1591
using System;
using System.Linq;

using Microsoft.AspNetCore.Components;
using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    public class GridWrapCellFactory : GridCellFactory
    {
        public GridWrapCellFactory(GridCellFactory cellFactory) 
        {
            this.InnerFactory = cellFactory;
            this.InnerFactory.Parent = this;
        }

        public GridCellFactory InnerFactory { get; private set; }

        protected internal override bool Contains(GridControlAdapter cellFactory)
        {
            // Matches itself or anything the inner factory contains, so nested wrappers are
            // searched down the chain; with no inner factory the answer is false.
            if (this == cellFactory) return true;
            return InnerFactory?.Contains(cellFactory) ?? false;
        }

        public override void PrepareCellStyle(GridCellType cellType, GridCellRange range, C1Style style, C1Thickness internalBorders)
        {
            InnerFactory.PrepareCellStyle(cellType, range, style, internalBorders);
        }

        public override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridCellRange range)
        {
            return InnerFactory.GetCellContentRenderFragment(cellType, range);
        }

        public override bool AllowEditing(GridCellRange range)
        {
            return InnerFactory.AllowEditing(range);
        }

        protected internal override RenderFragment GetCellEditorFragment(GridCellRange range, Action<ComponentBase> editorCreated) 
        {
            return InnerFactory?.GetCellEditorFragment(range, editorCreated);
        }

        public override void OnEditEnded(GridCellRange range, ComponentBase editor, bool editCancelled)
        {
            InnerFactory.OnEditEnded(range, editor, editCancelled);
        }
    }
}
