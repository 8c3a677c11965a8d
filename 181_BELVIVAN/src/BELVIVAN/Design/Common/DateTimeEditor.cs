using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVIVAN.Design.Common
{
    /// <summary>
    /// Property grid editor that shows a WPF DatePicker inline for date properties.
    /// </summary>
    public class DateTimeEditor : PropertyValueEditor
    {
        /// <summary>
        /// Lets a caller pass in a ready-made template in place of the built-in date picker.
        /// </summary>
        public DateTimeEditor(DataTemplate inlineEditorTemplate)
            : base(inlineEditorTemplate)
        {
        }

        public DateTimeEditor()
        {
            // Create the root element of the DataTemplate for our editor
            FrameworkElementFactory root = new FrameworkElementFactory(typeof(DatePicker));


            // Get the value of property as two way binding to the value of the DatePicker.SelectedDate.
            Binding valueBinding = new Binding();
            // The binding path is the grid's Value, so the picker reads and writes the edited
            // property's value.
            valueBinding.Path = new PropertyPath("Value");
            // Two-way binding is needed so that a picked date is written back to the property and
            // not only shown.
            valueBinding.Mode = BindingMode.TwoWay;
            root.SetBinding(DatePicker.SelectedDateProperty, valueBinding);

            // set the root element (corresponding to our editor UI) to be shown when the value editor for a property with this type is initialized
            DataTemplate editorTemplate = new DataTemplate();
            editorTemplate.VisualTree = root;
            InlineEditorTemplate = editorTemplate;
        }
    }
}
