/*
 * Builds the two templates a designer property editor uses for a list of days. The inline template
 * is parsed from a XAML string when the editor is constructed and shows the text (Collection) next
 * to a pe:EditModeSwitchButton. The extended template is looked up by key in the shared
 * design-time resource dictionary.
 */
using System.Windows;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System.IO;
using System.Xml;
using System.Windows.Markup;

namespace BELVIVAN.Schedule.Design
{
    internal class DayListEditor : ExtendedPropertyValueEditor
    {
        /// <summary>
        /// The DataTemplate element does not declare the pe prefix; the Grid gets it from
        /// NamespaceConstants.PropertyEditing, which already has spaces on both sides, so the
        /// concatenated start tag stays well formed.
        /// </summary>
        private static string DayListInlineEditorTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" >" +
                "<Grid " + NamespaceConstants.PropertyEditing + ">" +
                    "<Grid.ColumnDefinitions>" +
                        "<ColumnDefinition Width=\"1*\" />" +
                        "<ColumnDefinition Width=\"Auto\" />" +
                    "</Grid.ColumnDefinitions>" +
                    "<TextBlock Margin=\"3,0,0,0\" VerticalAlignment=\"Center\" Grid.Column=\"0\">(Collection)</TextBlock>" +
                    "<pe:EditModeSwitchButton Grid.Column=\"1\" />" +
                "</Grid>" +
            "</DataTemplate>";

        public DayListEditor()
        {
            ResourceDictionary rd = DesignResources.GetResources();
            using (StringReader sr = new StringReader(DayListInlineEditorTemplate))
            using (XmlReader xr = XmlReader.Create(sr))
            {
                // XamlReader.Load throws if the string is not valid XAML, so a broken edit to the
                // template string fails here, when the editor is constructed.
                InlineEditorTemplate = XamlReader.Load(xr) as DataTemplate;
            }

            // The ResourceDictionary indexer returns null for a missing key, and the as cast turns
            // a resource of another type into null, so a bad key leaves ExtendedEditorTemplate
            // null instead of throwing.
            ExtendedEditorTemplate = rd["DayListExtendedEditorTemplate"] as DataTemplate;
        }
    }
}
