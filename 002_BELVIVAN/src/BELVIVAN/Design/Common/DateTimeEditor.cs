namespace BELVIVAN.Design.Common
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
   
    /// <summary>
    /// DateTimeEditor.
    /// </summary>
    public class DateTimeEditor : PropertyValueEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeEditor"/> class.
        /// </summary>
        /// <param name="inlineEditorTemplate">Editor template</param>
        public DateTimeEditor(DataTemplate inlineEditorTemplate)
            : base(inlineEditorTemplate)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeEditor"/> class.
        /// </summary>
        public DateTimeEditor()
        {
            // The inline template is built in code: a DatePicker whose SelectedDate is bound to
            // the property entry's Value.
            var factory = new FrameworkElementFactory(typeof(DatePicker));

            var binding = new Binding();
            binding.Path = new PropertyPath("Value");
            // TwoWay is needed so a picked date is written back to the edited property, not only
            // displayed.
            binding.Mode = BindingMode.TwoWay;
            factory.SetBinding(DatePicker.SelectedDateProperty, binding);

            var dataTemplate = new DataTemplate();
            dataTemplate.VisualTree = factory;

            InlineEditorTemplate = dataTemplate;
        }
    }
}
