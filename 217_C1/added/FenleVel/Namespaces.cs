// The namespaces 217's engine files name in their usings for their resources and localized strings: in this build the
// engine's strings are C1.FenleVel.Strings (204's Strings.cs, shared), and no resources are embedded.
namespace C1.FenleVel.Localization
{
}

namespace C1.FenleVel.Properties
{
}
