/*
 * Defines a themed Windows text box control. The constructor runs a licensing check, creates a
 * text box view, hands it to the base class and applies the style. Styles exposes the provider's
 * current theme, and its setter copies into that theme rather than replacing it. Initialize sets
 * the border and appearance from an attribute dictionary before the base class handles the value.
 */
namespace C1.Win.Input
{
  /// <summary>
  /// Represents a Windows textbox control.
  /// </summary>
  [C1.Win.Input.Localization.C1Description("C1TextBox", "Represents a Windows textbox control.")]
  [System.ComponentModel.ToolboxItem(true)]
  [System.Drawing.ToolboxBitmapAttribute(typeof(C1.Win.Input.C1TextBox), "C1TextBox.png")]
  [System.ComponentModel.Designer("C1.Win.Input.Design.C1TextBoxDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
  public class C1TextBox : C1.Win.Input.Base.C1TextBoxBase, IInputEditor, IEmbeddedEditor
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="C1.Win.Input.C1TextBox"/> class.
    /// </summary>
    public C1TextBox()
      : base(new C1.Win.Input.Theming.TextBoxThemeProvider())
    {
C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TextBox), this);

      _view = new C1.Win.Input.Views.TextBoxView();
      // The view must be set up before ApplyStyle, so the style has a view to act on.
      InitilizeView(_view);

      ApplyStyle();
    }

    #region Public properties
    /// <summary>
    /// Gets the style for the C1.Win.Input.C1TextBox.
    /// </summary>
    [C1.Win.Input.Localization.C1Category("Appearance")]
    [C1.Win.Input.Localization.C1Description("C1TextBox.Styles", "The C1TextBox styles.")]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public C1.Win.Input.Styles.TextBoxStyles Styles
    {
      get
      {
        // The as cast gives null when the current theme is not a TextBoxStyles.
        return (ThemeProvider.CurrentTheme as C1.Win.Input.Styles.TextBoxStyles);
      }
      set
      {
        // The check compares references, so assigning the current theme back to itself copies
        // nothing.
        if (ThemeProvider.CurrentTheme != value)
        {
          ThemeProvider.CurrentTheme.Copy(value);
        }
      }
    }
    #endregion //Public properties

    #region Internal methods
    /// <summary>
    /// For internal use only.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void Initialize(object value, System.Collections.IDictionary attrs)
    {
      // The border is cleared before any attributes are read, so the embedded editor draws no
      // border of its own.
      this.Styles.Border = C1.Framework.Thickness.Empty;

      // Only keys present in attrs are applied; a value of the wrong type makes its cast throw.
      if (attrs.Contains("BackColor")) this.Styles.Default.BackColor = (System.Drawing.Color)attrs["BackColor"];
      if (attrs.Contains("ForeColor")) this.Styles.Default.ForeColor = (System.Drawing.Color)attrs["ForeColor"];
      if (attrs.Contains("Font")) this.Styles.Font = (System.Drawing.Font)attrs["Font"];

      base.Initialize(value, attrs);
    }
    #endregion //Internal methods

    #region IInputEditor
    /// <summary>
    /// Callers through IInputEditor get the same styles object as Styles.
    /// </summary>
    C1.Win.Themes.BaseStyle IInputEditor.GetStyles()
    {
      return this.Styles;
    }
    #endregion //IInputEditor

    private readonly C1.Win.Input.Views.ITextBoxView _view;
  }
}
