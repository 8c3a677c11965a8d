// Namespaces that 119's chart files name in their usings but whose classes this build does not need (the designer's
// editors, the WPF chart, the strings resources): declared so the usings resolve.
namespace C1.CustomFields.Utility.Contracts
{
}

namespace C1.CustomFields.Utility
{
}

namespace CFUtility
{
}

namespace C1.C1Report.Behaviors
{
}

namespace C1.C1Report.CustomFields.Resources
{
}

namespace C1.C1Report.Designer.Design
{
}

namespace BELVIVAN.C1Chart
{
}
