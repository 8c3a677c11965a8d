// Written for the build: the names GridRow.cs uses for the grid's resizing and dragging flags, which this edition
// calls GridAllowResizing and GridAllowDragging (096).
global using DataGridResizeFlags = C1.WinUI.Grid.GridAllowResizing;
global using DataGridDragFlags = C1.WinUI.Grid.GridAllowDragging;
