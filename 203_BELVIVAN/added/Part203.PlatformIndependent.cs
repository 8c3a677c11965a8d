// Helper of the older WPF core that 203's controls call (PlatformIndependent.IsInDesignMode) and no part holds
// for this assembly; the same as BELVIVAN.Input's and BELVIVAN.ExpressionEditor's copies (internal there).
using System.Windows;

namespace BELVIVAN.Olap
{
    internal static class PlatformIndependent
    {
        internal static bool IsInDesignMode(DependencyObject obj)
        {
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(obj);
        }
    }
}
