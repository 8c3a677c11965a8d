// Namespaces named by using directives of the schedule's designers that no part declares a type in.
namespace Microsoft.DotNet.DesignTools.Designers.Types
{
}

namespace Microsoft.DotNet.DesignTools.Extenders
{
}

namespace Microsoft.WinForms.Utilities.Extensions
{
}

namespace C1.Win.Design.Server.Actions
{
}

namespace C1.Win.Design.Server.Converters
{
}
