/*
 * Holds user-set overrides for a navigator button, with one NavStateCustomStyle for each visual
 * state: Default, Hot, Pressed, HotPressed and Disabled. The state objects are created once in the
 * constructor and exposed through get-only properties, so callers edit them in place and cannot
 * replace them. Each state's PropertyChanged is re-raised as this object's PropertyChanged under
 * the state's name. A listener on the button style therefore learns which state changed, but not
 * which color.
 */
using System.ComponentModel;
using C1.Win.Input.DbNavigator.Localization;

namespace C1.Win.Input.DbNavigator.Styles
{
  public class NavButtonCustomStyle : NavBaseCustomStyle
  {
    /// <summary>
    /// Creates each state and subscribes to it right away. Because the instances are never
    /// replaced, these handlers stay attached for the object's whole life.
    /// </summary>
    public NavButtonCustomStyle()
    {
      this.Default = new NavStateCustomStyle();
      // The lambda ignores the inner event args. For example, changing Default.ForeColor raises
      // PropertyChanged here with PropertyName "Default", not "ForeColor".
      this.Default.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("Default"));
      this.Hot = new NavStateCustomStyle();
      this.Hot.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("Hot"));
      this.Pressed = new NavStateCustomStyle();
      this.Pressed.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("Pressed"));
      this.HotPressed = new NavStateCustomStyle();
      this.HotPressed.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("HotPressed"));
      this.Disabled = new NavStateCustomStyle();
      this.Disabled.PropertyChanged += (s, e) => this.OnPropertyChanged(new PropertyChangedEventArgs("Disabled"));
    }

    [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle Default { get; }

    [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle Hot { get; }

    [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle Pressed { get; }

    [C1Description("Style.HotPressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle HotPressed { get; }

    [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateCustomStyle Disabled { get; }
  }
}
