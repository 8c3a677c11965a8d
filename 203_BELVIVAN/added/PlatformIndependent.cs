// Helper of the older WPF core that 203's controls call (PlatformIndependent.IsInDesignMode, C1LoadXaml) and no part
// holds for this assembly; the same as BELVIVAN.Input's and BELVIVAN.ExpressionEditor's copies (internal there), and
// C1LoadXaml as 015's.
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Xml;

namespace BELVIVAN.Olap
{
    internal static class PlatformIndependent
    {
        internal static bool IsInDesignMode(DependencyObject obj)
        {
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(obj);
        }

        internal static T C1LoadXaml<T>(string strXaml) where T : class
        {
            return (T)XamlReader.Load(XmlReader.Create(new StringReader(strXaml)));
        }
    }
}
