// Written for the build: what 158's C1TextBox (WinUI edition, compiled here through BELVIVAN.Core's WpfEdition step)
// takes from WinUI's TextBox and WPF's TextBox lacks: the placeholder text, the BeforeTextChanging event, and the
// preview key override taking the WinUI edition's key arguments.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELVIVAN.Input
{
    public partial class C1TextBox
    {
        static C1TextBox()
        {
            // WPF sets Text through the property system both when the user edits and when code sets it; the coercion
            // runs while Text still holds the old text, so BeforeTextChanging is raised from it, then WPF's own
            // coercion runs.
            var coerceText = TextProperty.GetMetadata(typeof(TextBox)).CoerceValueCallback;
            TextProperty.OverrideMetadata(typeof(C1TextBox), new FrameworkPropertyMetadata
            {
                CoerceValueCallback = (d, value) =>
                {
                    var box = (C1TextBox)d;
                    var newText = value == null ? "" : value as string;
                    if (newText != null && newText != box.Text)
                        box.BeforeTextChanging?.Invoke(box, new TextBoxBeforeTextChangingEventArgs(newText));
                    return coerceText != null ? coerceText(d, value) : value;
                }
            });
        }

        /// <summary>
        /// Identifies the <see cref="PlaceholderText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.Register(
            nameof(PlaceholderText), typeof(string), typeof(C1TextBox), new PropertyMetadata(""));

        /// <summary>
        /// Gets or sets the text shown (by the template) while the box is empty.
        /// </summary>
        public string PlaceholderText
        {
            get { return (string)GetValue(PlaceholderTextProperty); }
            set { SetValue(PlaceholderTextProperty, value); }
        }

        /// <summary>
        /// Occurs before the text changes; the box's Text still holds the old text.
        /// </summary>
        public event System.Action<TextBox, TextBoxBeforeTextChangingEventArgs> BeforeTextChanging;

        /// <summary>
        /// Called before a key is pressed, with the key arguments of the WinUI edition's override.
        /// </summary>
        protected virtual void OnPreviewKeyDown(KeyRoutedEventArgs e)
        {
            base.OnPreviewKeyDown(e.Args);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            OnPreviewKeyDown(new KeyRoutedEventArgs(e));
        }
    }
}
