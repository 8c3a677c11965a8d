namespace BELVIVAN.DateTimeEditors.DesignTools
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using BELVIVAN.DateTimeEditors;

    using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;

    /// <summary>
    /// Represents extension of ValueTypeEditor for target element.
    /// </summary>
    public class DateTimeEditor : PropertyValueEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeEditor" /> class.
        /// </summary>
        /// <param name="inlineEditorTemplate">The inline editor template.</param>
        public DateTimeEditor(DataTemplate inlineEditorTemplate)
            : base(inlineEditorTemplate)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeEditor" /> class.
        /// </summary>
        public DateTimeEditor()
        {
            // Builds the inline template in code: a DatePicker whose SelectedDate binds two-way to
            // the editor's Value, so picking a date writes back to the edited property.
            FrameworkElementFactory fe = new FrameworkElementFactory(typeof(DatePicker));
            Binding binding = new Binding();
            binding.Path = new PropertyPath("Value");
            // Two-way is required; with the default mode for this binding the picked date might
            // not flow back to the property value.
            binding.Mode = BindingMode.TwoWay;
            fe.SetBinding(DatePicker.SelectedDateProperty, binding);
            DataTemplate dt = new DataTemplate();
            dt.VisualTree = fe;
            // Overwrites any template the base constructor set; the other constructor instead
            // takes the caller's template.
            this.InlineEditorTemplate = dt;
        }
    }
}
