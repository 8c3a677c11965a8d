// The namespaces 217's engine files name in their usings for their resources and localized strings: in this build the
// engine's strings are C1.FenleVel.Strings (204's Strings.cs, shared), and no resources are embedded.
namespace C1.FenleVel.Localization
{
}

namespace C1.FenleVel.Properties
{
}

// The older PDF library's namespace the input-tag and warning forms (src/FenleVel/Forms) import; they use none of its
// classes (the PDF library of this build is 116's C1.Pdf).
namespace C1.C1Pdf
{
}
