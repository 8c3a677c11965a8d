namespace C1.Win.Input.DbNavigator.Styles
{
  using C1.Win.Input.DbNavigator.Localization;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using C1.Win.Themes;
  
  /// <summary>
  /// Determines color, border type, and font rendering attributes for editor items of nav control.
  /// </summary>
  public class NavEditorStyle : NavBaseStyle
  {
    /// <summary>
    /// All four state objects are created here because the ShouldSerialize and Reset methods below
    /// dereference them without a null check, and the designer may call those at any time after
    /// construction.
    /// </summary>
    internal NavEditorStyle()
    { //Create the default style object
      Default = new NavStateStyle();
      //Create the hot style object
      Hot = new NavStateStyle();
      //Create the focused style object
      Focused = new NavStateStyle();
      //Create the disabled style object
      Disabled = new NavStateStyle();
    }

    #region Default

    /// <summary>
    /// The style containing display attributes that determine the general appearance of the element in the default state.
    /// </summary>
    [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle Default
    {
      get
      {
        // The key "Default" must stay equal to the name NavStateStyle looks up as the parent of
        // the other states. Renaming it would leave Hot, Focused and Disabled without a fallback.
        return (NavStateStyle)GetProperty("Default");
      }
      set
      {
        SetProperty(value, "Default");
      }
    }

    /// <summary>
    ///  Determines whether to use serialization to save text to a property in the NavEditorStyle.Default.
    /// </summary>
    /// <returns>If <b>Default</b> has been set to something other than its default value, returns <b>true</b>; otherwise, <b>false</b>.</returns>
    protected bool ShouldSerializeDefault()
    {
      // Only a state object with some attribute changed is written. Content visibility makes the
      // designer write the nested attributes, not a new instance.
      return !Default.IsDefault;
    }

    /// <summary>
    /// Resets the <see cref="Default"/> style to its default values.
    /// </summary>
    protected void ResetDefault()
    {
      // Resets the existing instance in place rather than replacing it, so references already held
      // to this state object stay valid.
      Default.Reset();
    }

    #endregion

    #region Hot

    /// <summary>
    /// The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
    /// </summary>
    [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle Hot
    {
      get
      {
        // Hot, Focused and Disabled resolve unset attributes through this object's "Default"
        // entry. That entry in turn resolves through the top owner's "Common" entry.
        return (NavStateStyle)GetProperty("Hot");
      }
      set
      {
        SetProperty(value, "Hot");
      }
    }

    /// <summary>
    ///  Determines whether to use serialization to save text to a property in the NavEditorStyle.Hot.
    /// </summary>
    /// <returns>If <b>Hot</b> has been set to something other than its default value, returns <b>true</b>; otherwise, <b>false</b>.</returns>
    protected bool ShouldSerializeHot()
    {
      return !Hot.IsDefault;
    }

    /// <summary>
    /// Resets the <see cref="Hot"/> style to its default values.
    /// </summary>
    protected void ResetHot()
    {
      Hot.Reset();
    }

    #endregion

    #region Focused

    /// <summary>
    /// The style containing display attributes that determine the general appearance of the focused element on the screen.
    /// </summary>
    [C1Description("Style.Focused", "The style containing display attributes that determine the general appearance of the focused element on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle Focused
    {
      get
      {
        return (NavStateStyle)GetProperty("Focused");
      }
      set
      {
        SetProperty(value, "Focused");
      }
    }

    /// <summary>
    ///  Determines whether to use serialization to save text to a property in the NavEditorStyle.Focused.
    /// </summary>
    /// <returns>If <b>Focused</b> has been set to something other than its default value, returns <b>true</b>; otherwise, <b>false</b>.</returns>
    protected bool ShouldSerializeFocused()
    {
      return !Focused.IsDefault;
    }

    /// <summary>
    /// Resets the <see cref="Focused"/> style to its default values.
    /// </summary>
    protected void ResetFocused()
    {
      Focused.Reset();
    }

    #endregion

    #region Disabled

    /// <summary>
    /// The style containing display attributes that determine the general appearance of the disabled element on the screen.
    /// </summary>
    [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavStateStyle Disabled
    {
      get
      {
        return (NavStateStyle)GetProperty("Disabled");
      }
      set
      {
        SetProperty(value, "Disabled");
      }
    }

    /// <summary>
    ///  Determines whether to use serialization to save text to a property in the NavEditorStyle.Disabled.
    /// </summary>
    /// <returns>If <b>Disabled</b> has been set to something other than its default value, returns <b>true</b>; otherwise, <b>false</b>.</returns>
    protected bool ShouldSerializeDisabled()
    {
      return !Disabled.IsDefault;
    }

    /// <summary>
    /// Resets the <see cref="Disabled"/> style to its default values.
    /// </summary>
    protected void ResetDisabled()
    {
      Disabled.Reset();
    }

    #endregion
  }
}
