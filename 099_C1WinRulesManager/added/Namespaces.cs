// Namespaces that files of this part name in `using` lines (BeforeTooltipShowEventArgs.cs, Styles) and that
// hold no type the part uses; no part declares them.
namespace C1.Win.Resources
{
}

namespace C1.Util.Win.Extensions
{
}

namespace C1.Framework.Localization
{
}

namespace C1.Win.RulesManager.Data
{
}

namespace C1.Win.RulesManager.Localization.Resources
{
}

namespace C1.Util.Base
{
}

namespace C1.Serializer
{
}
