// The using directives of 011's style interfaces (C1.Win.FlexPivot.Resources) and of 067's grid
// (C1.Win.FlexPivot.UI) name namespaces whose classes (the generated resource class, the dialogs)
// no part holds and that nothing in the built files calls; each gets one empty holder so the
// directives resolve.
namespace C1.Win.FlexPivot.Resources
{
    internal static class NamespaceHolder
    {
    }
}

namespace C1.Win.FlexPivot.UI
{
    internal static class NamespaceHolder
    {
    }
}
