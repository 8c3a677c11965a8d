using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Win32;
using Microsoft.Windows.Design.Metadata;
using System.Windows.Markup;

namespace BELVIVAN.PrintDocument.Design
{
	/// <summary>
	/// Represent the resource dictionary of the document viewer's editros
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class EditorResources : ResourceDictionary
    {
        /// <summary>
        /// Creates a new instance of the EditorResources class.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public EditorResources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the file dialog to select a document file
        /// </summary>
        /// <param name="sender">This button</param>
        /// <param name="e">Event Arguments</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "XML Files (*.xml)|*.xml|RDL Files (*.rdl)|*.rdl|C1DX Files (*.c1dx)|*.c1dx|C1D Files (*.c1d)|*.c1d";
            // The handler acts only when the dialog was confirmed; cancelling leaves the property
            // unchanged.
            if (ofd.ShowDialog().Value == true)
            {
                DataTemplate template = this["FileNameInlineEditorTemplate"] as DataTemplate;
                if (template != null)
                {
                    Button btn = (Button)sender;
                    // The button and the TextBox share the template's DockPanel, so the TextBox is
                    // looked up by name from the button's parent.
                    TextBox tb = ((FrameworkElement)btn.Parent).FindName("txtFileName") as TextBox;
                    tb.SetValue(TextBox.TextProperty, ofd.FileName);
                    // A TwoWay TextBox binding updates its source on lost focus by default, so the
                    // picked path is pushed to StringValue here instead of waiting for focus to
                    // leave.
                    tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
            }
        }
    }
}
