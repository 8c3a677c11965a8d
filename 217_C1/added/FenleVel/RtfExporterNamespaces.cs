// The namespaces 217's RTF exporter (src/FenleVel/Export/RtfExporter.cs) imports and uses none of the classes of:
// the older report engine's and the engine's chart namespace, neither built with this library.
namespace C1.C1Report
{
}

namespace C1.FenleVel.Chart
{
}
