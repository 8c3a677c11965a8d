// Event delegates the grid's files use and no part of the tree holds.
using System;

namespace C1.Win.TrueDBGrid
{
	public delegate void CustomizeFilterEditorEventHandler(object sender, CustomizeFilterEditorEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	public delegate void FetchCellStyleEventHandler(object sender, FetchCellStyleEventArgs e);
	public delegate void FetchCellTipsEventHandler(object sender, FetchCellTipsEventArgs e);
	public delegate void FetchRowStyleEventHandler(object sender, FetchRowStyleEventArgs e);
	public delegate void FetchScrollTipsEventHandler(object sender, FetchScrollTipsEventArgs e);
	public delegate void FilterEventHandler(object sender, FilterEventArgs e);
	public delegate void FormatTextEventHandler(object sender, FormatTextEventArgs e);
	internal delegate void GridBorderEventHandler(object sender, EventArgs e);
	public delegate void GroupColEventHandler(object sender, GroupColEventArgs e);
	public delegate void GroupColMoveEventHandler(object sender, GroupColMoveEventArgs e);
	public delegate void GroupIntervalEventHandler(object sender, GroupIntervalEventArgs e);
	public delegate void GroupTextEventHandler(object sender, GroupTextEventArgs e);
	public delegate void SplitEventHandler(object sender, SplitEventArgs e);
	public delegate void UnboundColumnFetchEventHandler(object sender, UnboundColumnFetchEventArgs e);
}
