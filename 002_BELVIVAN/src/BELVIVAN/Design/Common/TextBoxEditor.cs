namespace BELVIVAN.Design.Common
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
   
    /// <summary>
    /// TextBoxEditor.
    /// </summary>
    public class TextBoxEditor : PropertyValueEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxEditor"/> class.
        /// </summary>
        /// <param name="inlineEditorTemplate">Editor template</param>
        public TextBoxEditor(DataTemplate inlineEditorTemplate)
            : base(inlineEditorTemplate)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxEditor"/> class.
        /// </summary>
        public TextBoxEditor()
        {
            // The inline template is built in code: a TextBox whose Text is bound to the property
            // entry's Value.
            var factory = new FrameworkElementFactory(typeof(TextBox));

            var binding = new Binding();
            binding.Path = new PropertyPath("Value");
            // Without TwoWay, typed text would be shown but never pushed back to the property.
            binding.Mode = BindingMode.TwoWay;
            factory.SetBinding(TextBox.TextProperty, binding);

            var dataTemplate = new DataTemplate();
            dataTemplate.VisualTree = factory;

            InlineEditorTemplate = dataTemplate;
        }
    }
}
