namespace C1.Win.Input.DbNavigator.Styles
{
  using C1.Win.Input.DbNavigator.Localization;
  using System.ComponentModel;
  using System.Drawing;
  using C1.Framework;
  using C1.Win.Themes;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// The style containing display attributes that determine the general appearance of an element.
  /// </summary>
  public class NavStateStyle : BaseC1FrameworkStyle, INavStateStyle
  {

    #region ** fields

    /// <summary>
    /// Parent resolution depends on these names matching the property names under which the owning
    /// styles register their states.
    /// </summary>
    private static string s_parentPropertyName = "Default";
    private static string s_commonPropertyName = "Common";

    #endregion

    #region ** properties

    [Browsable(false), StyledPropertyCollection.ExcludeFromStyledProperty]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    protected override StyledPropertyCollection Parent
    {
      get
      {
        // A state named "Default" falls back to the top owner's "Common" style, and any other
        // state falls back to its owner's "Default". A detached style, a missing entry, or an
        // entry that is not a StyledPropertyCollection yields null, which ends the chain.
        if (Owner != null)
        {
          object parent;
          StyledPropertyCollection parentStyle;

          if (Name == s_parentPropertyName)
          {
            parentStyle = TopOwner;
            if (parentStyle == null) return null;

            if (parentStyle.TryGetProperty(out parent, s_commonPropertyName))
              return parent as StyledPropertyCollection;

            return null;
          }

          parentStyle = Owner;
          if (parentStyle.TryGetProperty(out parent, s_parentPropertyName))
            return parent as StyledPropertyCollection;
        }
        return null;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the text.
    /// </summary>
    [C1Description("Style.ForeColor", "The System.Drawing.Color used to paint the text.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color ForeColor
    {
      get
      {
        return (Color)GetProperty("ForeColor");
      }
      set
      {
        SetProperty(value, "ForeColor");
      }
    }

    /// <summary>
    /// Determines whether the <see cref="ForeColor"/> property should be persisted.
    /// </summary>
    /// <returns><b>true</b> if the property has been changed from its default value; otherwise, <b>false</b>.</returns>
    protected bool ShouldSerializeForeColor()
    {
      return !IsDefaultProperty("ForeColor");
    }

    /// <summary>
    /// Resets the <see cref="ForeColor"/> property to its default value.
    /// </summary>
    protected void ResetForeColor()
    {
      ResetProperty("ForeColor");
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the background.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
    public Color BackColor
    {
      get
      {
        // A brush provider, when present, takes precedence over the stored color.
        if (BackBrushProvider != null)
          return BackBrushProvider.BackColor;

        return (Color)GetProperty("BackColor");
      }
      set
      {
        // The provider is cleared before storing, so the getter returns the assigned color instead
        // of the provider's.
        BackBrushProvider = null;
        SetProperty(value, "BackColor");
      }
    }

    /// <summary>
    /// Determines whether the <see cref="BackColor"/> property should be persisted.
    /// </summary>
    /// <returns><b>true</b> if the property has been changed from its default value; otherwise, <b>false</b>.</returns>
    protected bool ShouldSerializeBackColor()
    {
      // Only the stored value is checked. A color that comes from BackBrushProvider alone does not
      // cause BackColor to be persisted.
      return !IsDefaultProperty("BackColor");
    }

    /// <summary>
    /// Resets the <see cref="BackColor"/> property to its default value.
    /// </summary>
    protected void ResetBackColor()
    {
      ResetProperty("BackColor");
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Drawing.Color"/> used to draw the border around the element.
    /// </summary>
    [C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public virtual Color BorderColor
    {
      get
      {
        return (Color)GetProperty("BorderColor");
      }
      set
      {
        SetProperty(value, "BorderColor");
      }
    }

    /// <summary>
    /// Determines whether the <see cref="BorderColor"/> property should be persisted.
    /// </summary>
    /// <returns><b>true</b> if the property has been changed from its default value; otherwise, <b>false</b>.</returns>
    protected bool ShouldSerializeBorderColor()
    {
      return !IsDefaultProperty("BorderColor");
    }

    /// <summary>
    /// Resets the <see cref="BorderColor"/> property to its default value.
    /// </summary>
    protected void ResetBorderColor()
    {
      ResetProperty("BorderColor");
    }

    #endregion
  }
}
