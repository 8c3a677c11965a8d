using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Metadata;
using System.Windows.Markup;
using System.IO;

namespace BELVIVAN.PrintDocument.Design
{
	/// <summary>
	/// Represents the specific editor for the document viewer's File names
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FileNameDialogEditor : PropertyValueEditor
    {
        /// <summary>
        /// Each editor builds its own resource dictionary, so the template and its click handler
        /// come from that instance.
        /// </summary>
        EditorResources res = new EditorResources();

        /// <summary>
        /// Creates a new instance of a the FileNameDialogEditor class.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public FileNameDialogEditor()
        {
            // The key must match the DataTemplate key in EditorResources.xaml; otherwise the cast
            // yields null and no inline editor is set.
            this.InlineEditorTemplate = res["FileNameInlineEditorTemplate"] as DataTemplate;
        }
    }
}
