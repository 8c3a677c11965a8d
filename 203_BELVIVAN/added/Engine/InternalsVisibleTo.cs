// 203's WPF controls (BELVIVAN.Olap: the panel, field editor, filter editor and custom filter editor) call the
// engine's internal members (C1OlapFilter.Clone/Copy/GetListBoxValues, C1OlapField.Values/GetCaption,
// C1OlapEngine.ConnectCube/isCubeConnected, C1CubeField, DimensionType, Types), as one assembly did in the older
// single-assembly edition.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.Olap")]
