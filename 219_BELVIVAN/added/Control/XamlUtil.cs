// Reads a customer's print page style: a XAML file whose root is the page's ControlTemplate, or a resource
// dictionary holding one.
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BELVIVAN.GanttView
{
    internal static class XamlUtil
    {
        internal static ControlTemplate GetCustomerPrintStyle(Stream stream)
        {
            object root = XamlReader.Load(stream);
            ControlTemplate template = root as ControlTemplate;
            if (template == null && root is ResourceDictionary)
                template = (root as ResourceDictionary).Values.OfType<ControlTemplate>().FirstOrDefault();
            if (template == null)
                throw new InvalidDataException("The file holds no ControlTemplate for the print page.");
            return template;
        }
    }
}
