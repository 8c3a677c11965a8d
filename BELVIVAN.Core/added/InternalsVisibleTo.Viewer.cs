// The WPF viewer (part 244) calls the transform helper C1TransformToVisual (ViewEx).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.Viewer")]
