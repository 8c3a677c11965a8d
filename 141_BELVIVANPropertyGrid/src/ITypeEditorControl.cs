using System.Linq;
using System.ComponentModel;

#if WPF
namespace BELVIVAN.PropertyGrid
#else
using BELVIVAN.PropertyGrid;
using C1.Silverlight.PropertyGrid;

namespace C1.Silverlight.PropertyGrid
#endif
{
  /// <summary>
  /// Provides interface for editor on <see cref="PropertyBox"/>
  /// </summary>
  public interface ITypeEditorControl
  {
    /// <summary>
    /// return a bool if PropertyAttribute is supported by this editor.
    /// </summary>
    /// <param name="Property">PropertyAttribute to be examined.</param>
    /// <returns>bool, indicating whether the supported.</returns>
    bool Supports(PropertyAttribute Property);

    /// <summary>
    /// while the editorControl is created and the value of the editorControl is submitted, this method is called.
    /// </summary>
    /// <param name="property">see <see cref="PropertyAttribute"/>, the new created editorControl.</param>
    void Attach(PropertyAttribute property);

    /// <summary>
    /// Detach the editorControl from PropertyBox.
    /// </summary>
    /// <param name="property">
    /// <see cref="PropertyAttribute"/>, the editor control ready to be detached.
    /// </param>
    void Detach(PropertyAttribute property);

    /// <summary>
    /// Requests the control to construct and initialize a new instance of the control.
    /// </summary>
    /// <returns>ITypeEditor, the initialized instance of the control.</returns>
    ITypeEditorControl Create();

    /// <summary>
    /// Event ValueChanged
    /// </summary>
    event PropertyChangedEventHandler ValueChanged;
  }

  /// <summary>
  /// Provides interface for editor editing a group of properties at once.
  /// </summary>
  public interface ITypeMutipleEditorControl: ITypeEditorControl
  {
    /// <summary>
    /// Provide Detail Property for Mutiple-Cell Editor;
    /// </summary>
    /// <param name="group">see <see cref="PropertyGroup"/>.</param>
    void Attach(PropertyGroup group);

    /// <summary>
    /// Set default value of editor.
    /// </summary>
    void SetDefaultValue();
  }
}
