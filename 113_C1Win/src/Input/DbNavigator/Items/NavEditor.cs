namespace C1.Win.Input.DbNavigator.Items
{
  using System.ComponentModel;
  using System.Windows.Forms;
  using C1.Win.Input.DbNavigator.Events;
  using C1.Win.Input.DbNavigator.Localization;
  using C1.Win.Input.DbNavigator.Styles;
  using C1.Win.Input.DbNavigator.View;

  /// <summary>
  /// Specifies a item with an editor in a <see cref="NavControl"/>.
  /// </summary>
  public class NavEditor : NavItem
  {
    /// <summary>
    /// This is the default text. ShouldSerializeText and ResetText treat exactly this value as the
    /// default.
    /// </summary>
    private const string c_text = "{0}";

    #region ** events

    /// <summary>
    /// Occurs when the item text is changed.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavEditor.TextChanged", "Occurs when the item text is changed.")]
    public event NavItemTextChangedEventHandler TextChanged;

    /// <summary>
    /// Converts the specifies values of the item text to a value of the NavControl.RecordPosition.
    /// </summary>
    /// <param name="e">The item text object.</param>
    protected internal virtual void OnTextChanged(NavItemTextChangedEventArgs e)
    {
      if (TextChanged != null)
        TextChanged(this, e);

      // Runs after the handlers, so a handler that sets Handled suppresses navigation. The text is
      // 1-based: "5" sets RecordPosition 4. Empty, non-numeric or out-of-int-range text fails
      // TryParse and leaves the position unchanged. No range check is made here, so "0" assigns
      // -1.
      if (!e.Handled && e.Navigator != null && int.TryParse(e.Text, out var position))
        e.Navigator.RecordPosition = position - 1;
    }

    #endregion

    #region ** object model

    /// <summary>
    /// Initializes a new instance of the <see cref="NavEditor"/> class.
    /// </summary>
    public NavEditor()
      : base()
    {
      this.Text = c_text;
      // Must match the DefaultValue attribute on Regex, or the designer persists the default
      // value.
      this.Regex = "[0-9]";
      this.Style = new NavEditorCustomStyle();
      this.Style.PropertyChanged += (e, s) => OnPropertyChanged(new PropertyChangedEventArgs("Style"));
    }

    /// <summary>
    /// Gets or sets a value indicating the regular expression that defines the input format.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavEditor.Regex", "The regular expression that defines the input format.")]
    [DefaultValue("[0-9]")]
    public string Regex { get; set; }

    /// <summary>
    /// Gets or sets value indicating the item custom style.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Style", "The item custom style.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavEditorCustomStyle Style { get; }

    internal override NavBaseCustomStyle GetStyle()
    {
      return this.Style;
    }

    /// <summary>
    /// Gets a value indicating whether to Serialize the <see cref="NavItem.Text"/> property.
    /// </summary>
    /// <returns>If the Text property differs from its default value, returns true; otherwise, false.</returns>
    protected override bool ShouldSerializeText()
    {
      // Compared with "{0}" rather than with empty, so an empty Text is persisted.
      return this.Text != c_text;
    }

    /// <summary>
    /// Resets the value of the <see cref="NavItem.Text"/> property.
    /// </summary>
    protected override void ResetText()
    {
      // Unlike the base reset, this goes through the setter and raises PropertyChanged.
      this.Text = c_text;
    }

    /// <summary>
    /// Creates the default visual representation of the item.
    /// </summary>
    /// <param name="orientation">Used to set the opposite value for the <see cref="NavControl.Orientation">NavControl</see>.</param>
    /// <returns>Returns the default visual representation of the item.</returns>
    protected internal override NavElement CreateView(Orientation orientation)
    {
      return new NavEditorElement(orientation, this);
    }

    #endregion
  }
}
