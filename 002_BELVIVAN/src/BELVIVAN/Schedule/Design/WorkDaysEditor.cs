/*
 * Builds the two templates a designer property editor uses for a work-days collection. It parses
 * an inline XAML string that shows (Collection) beside a pe:EditModeSwitchButton, and fetches the
 * extended template from the shared design-time resources. Only the resource key differs from the
 * day-list editor.
 */
using System.Windows;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System.IO;
using System.Xml;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace BELVIVAN.Schedule.Design
{
    internal class WorkDaysEditor : ExtendedPropertyValueEditor
    {
        /// <summary>
        /// The pe prefix is not declared on the DataTemplate. It reaches the Grid through
        /// NamespaceConstants.PropertyEditing, whose own padding spaces keep the tag well formed.
        /// </summary>
        private static string WorkDaysInlineEditorTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"  xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">" +
                "<Grid " + NamespaceConstants.PropertyEditing + ">" +
                    "<Grid.ColumnDefinitions>" +
                        "<ColumnDefinition Width=\"1*\" />" +
                        "<ColumnDefinition Width=\"Auto\" />" +
                    "</Grid.ColumnDefinitions>" +
                    "<TextBlock Margin=\"3,0,0,0\" VerticalAlignment=\"Center\" Grid.Column=\"0\">(Collection)</TextBlock>" +
                    "<pe:EditModeSwitchButton Grid.Column=\"1\" />" +
                "</Grid>" +
            "</DataTemplate>";

        public WorkDaysEditor()
        {
            ResourceDictionary rd = DesignResources.GetResources();
            using (StringReader sr = new StringReader(WorkDaysInlineEditorTemplate))
            using (XmlReader xr = XmlReader.Create(sr))
            {
                // An invalid template string makes XamlReader.Load throw during construction.
                InlineEditorTemplate = XamlReader.Load(xr) as DataTemplate;
            }

            // A missing key or a resource that is not a DataTemplate leaves ExtendedEditorTemplate
            // null, because both the indexer lookup and the as cast yield null instead of
            // throwing.
            ExtendedEditorTemplate = rd["WorkDaysExtendedEditorTemplate"] as DataTemplate;
        }
    }
}
