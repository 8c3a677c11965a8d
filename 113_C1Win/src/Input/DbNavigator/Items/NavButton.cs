namespace C1.Win.Input.DbNavigator.Items
{
  using System.ComponentModel;
  using System.Windows.Forms;
  using C1.Win.Input.DbNavigator.Localization;
  using C1.Win.Input.DbNavigator.Styles;
  using C1.Win.Input.DbNavigator.View;

  /// <summary>
  /// Specifies a item with button in a <see cref="NavControl"/>.
  /// </summary>
  public class NavButton : NavItem
  {
    #region ** object model

    /// <summary>
    /// Initializes a new instance of the <see cref="NavButton"/> class.
    /// </summary>
    public NavButton()
      : base()
    {
      this.Style = new NavButtonCustomStyle();
      // Any change inside the style is re-raised as a change of this item's "Style" property.
      // Style is read-only, so this subscription is made once and lasts as long as the item.
      this.Style.PropertyChanged += (e, s) => OnPropertyChanged(new PropertyChangedEventArgs("Style"));
    }

    /// <summary>
    /// Gets a value indicating the item custom style.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Style", "The item custom style.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NavButtonCustomStyle Style { get; }

    #endregion

    #region ** methods

    /// <summary>
    /// Creates the default visual representation of the item.
    /// </summary>
    /// <param name="orientation">Used to set the opposite value for the <see cref="NavControl.Orientation">NavControl</see>.</param>
    /// <returns>Returns the default visual representation of the item.</returns>
    protected internal override NavElement CreateView(Orientation orientation)
    {
      return new NavButtonElement(orientation, this);
    }

    /// <summary>
    /// Lets base-class code reach the style without knowing the concrete item type.
    /// </summary>
    internal override NavBaseCustomStyle GetStyle()
    {
      return this.Style;
    }

    #endregion
  }
}
