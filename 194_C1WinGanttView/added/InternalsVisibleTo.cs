// The Gantt view's tests read its panes (the grid and chart views are internal).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("GanttView.Tests")]
