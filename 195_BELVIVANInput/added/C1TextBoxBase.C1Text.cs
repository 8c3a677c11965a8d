// Written from its callers (141's string, URI and image editors bind C1Text); no part holds the text box base's
// C1Text: the text as a bindable property that follows the box's Text both ways.
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
    public partial class C1TextBoxBase
    {
        /// <summary>
        /// Identifies the <see cref="C1Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty C1TextProperty = DependencyProperty.Register(
            nameof(C1Text), typeof(string), typeof(C1TextBoxBase),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((C1TextBoxBase)d).OnC1TextChanged((string)e.NewValue)));

        /// <summary>
        /// Gets or sets the text of the box.
        /// </summary>
        public string C1Text
        {
            get { return (string)GetValue(C1TextProperty); }
            set { SetValue(C1TextProperty, value); }
        }

        private void OnC1TextChanged(string text)
        {
            if (Text != (text ?? ""))
            {
                Text = text ?? "";
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (C1Text != Text)
            {
                C1Text = Text;
            }
        }
    }
}
