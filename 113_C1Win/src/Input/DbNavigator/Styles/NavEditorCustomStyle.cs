/*
 * Holds user-set overrides for the navigator's editor element, with one NavStateCustomStyle each
 * for the Default, Hot, Focused and Disabled states. Unlike the button style, it has a Focused
 * state and no Pressed or HotPressed state. Padding, margins, border, corners and font overrides
 * come from NavBaseCustomStyle. The state objects are created once and exposed through get-only
 * properties. Each one's PropertyChanged is re-raised here under the state's name, so one
 * subscription on the editor style covers changes in every state.
 */
using System.ComponentModel;
using C1.Win.Input.DbNavigator.Localization;

namespace C1.Win.Input.DbNavigator.Styles
{
  public class NavEditorCustomStyle : NavBaseCustomStyle
  {
    /// <summary>
    /// Each state is subscribed immediately after it is created, and no property can swap a state
    /// out, so no handler ever needs to be detached or re-attached.
    /// </summary>
    public NavEditorCustomStyle()
    {
      this.Default = new NavStateCustomStyle();
      // The inner event args are dropped. For example, setting Focused.BorderColor reaches
      // listeners here as PropertyName "Focused".
      this.Default.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("Default"));
      this.Hot = new NavStateCustomStyle();
      this.Hot.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("Hot"));
      this.Focused = new NavStateCustomStyle();
      this.Focused.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("Focused"));
      this.Disabled = new NavStateCustomStyle();
      this.Disabled.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("Disabled"));
    }

    [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle Default { get; }

    [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle Hot { get; }

    [C1Description("Style.Focused", "The style containing display attributes that determine the general appearance of the focused element on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle Focused { get; }

    [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle Disabled { get; }
  }
}
