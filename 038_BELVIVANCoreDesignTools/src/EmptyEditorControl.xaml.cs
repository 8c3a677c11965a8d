/*
 * A property editor whose inline template is the EmptyEditorTemplate entry from the shared design
 * dictionary, plus a user control that only loads its XAML.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System.Windows.Controls;

namespace BELVIVAN.Core.DesignTools
{
  public class EmptyEditor : PropertyValueEditor
  {
    public EmptyEditor()
    {
      InlineEditorTemplate = DesignResources.GetResources()["EmptyEditorTemplate"] as System.Windows.DataTemplate;
    }
  }

  public partial class EmptyEditorControl : UserControl
  {
    public EmptyEditorControl()
    {
      InitializeComponent();
    }
  }
}
