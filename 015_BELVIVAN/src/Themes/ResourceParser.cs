using System.IO;
using System.Linq;
using System.Xml.Linq;
using BELVIVAN.Themes.Primitives;

namespace BELVIVAN.Themes
{
    /// <summary>
    /// Reads a theme's XAML for <see cref="System.Windows.Markup.XamlReader"/>.
    /// </summary>
    internal static class ResourceParser
    {
        /// <summary>
        /// The root must be a ResourceDictionary. Without <paramref name="msThemeOverride"/> the
        /// keyless styles of standard WPF controls are left out.
        /// </summary>
        internal static string ParseXaml(Stream stream, bool msThemeOverride)
        {
            var doc = XDocumentExtensions.Load(stream);
            if (doc.Root.Name != XName.Get("ResourceDictionary", XDocumentExtensions.DefaultNamespace))
                throw new InvalidResourceException(Resources.Resources.ResourceParser_CanOnlyParseXAMLFilesWithResourceDictionaryAsTheRootElement);
            if (!msThemeOverride)
            {
                doc.Root.Elements().Where(e => !e.HasKey() && e.HasTargetType()
                    && doc.GetName(e.TargetType())?.NamespaceName == XDocumentExtensions.DefaultNamespace).Remove();
            }
            return doc.ToString();
        }
    }
}
