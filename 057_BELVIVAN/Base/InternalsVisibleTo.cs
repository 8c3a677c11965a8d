using System.Runtime.CompilerServices;

// Design assemblies that derive from ProvideAttributeTableBase and use its internal members
// (HostType, GetC1ControlAssembly, AddDefaultInitializer). Append one line per assembly.
[assembly: InternalsVisibleTo("BELVIVAN.Schedule.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.InputPanel.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.SpellChecker.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.Input.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.FlexGrid.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.DataFilter.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.ExpressionEditor.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.Sparkline.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.Chart.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.TileView.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.DataGrid.Filters.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.FlexViewer.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.Chart.Finance.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.MediaPlayer.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.Gauge.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.Extended.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.FlexChart.Design")]
[assembly: InternalsVisibleTo("BELVIVAN.Docking.Design")]
