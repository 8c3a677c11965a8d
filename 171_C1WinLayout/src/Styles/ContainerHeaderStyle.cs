using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.Layout.Localization;

namespace C1.Win.Layout.Styles
{
  /// <summary>
  /// Represents the container header style.
  /// </summary>
  public class ContainerHeaderStyle : BaseContainerHeaderStyle
  {
    internal ContainerHeaderStyle()
    {
      // The hover style is created once here; its setter is private so it cannot be replaced
      // later.
      Hot = new BaseContainerHeaderStyle();
    }

    /// <summary>
    /// Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.
    /// </summary>
    [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public BaseContainerHeaderStyle Hot
    {
      get
      {
        return (BaseContainerHeaderStyle)GetProperty("Hot");
      }
      private set
      {
        SetProperty(value, "Hot");
      }
    }

    /// <summary>
    /// Determines whether the Hot property should be persisted.
    /// </summary>
    /// <returns>
    /// True if property value has changed and therefore should be persisted; otherwise, false.
    /// </returns>
    protected bool ShouldSerializeHot()
    {
      // Persisted only when one of the nested hover values differs from its default.
      return !Hot.IsDefault;
    }

    /// <summary>
    /// Resets the Hot property to its default value.
    /// </summary>
    protected void ResetHot()
    {
      Hot.Reset();
    }
  }

  /// <summary>
  /// Represents the base header style.
  /// </summary>
  public class BaseContainerHeaderStyle : BaseC1FrameworkStyle
  {
    internal BaseContainerHeaderStyle()
    {
      // These defaults must match the values restored by ResetForeColor and ResetBackColor.
      ForeColor = Color.Black;
      BackColor = SystemColors.Control;
    }

    internal void SetBackBrush(Framework.BackgroundBrushProvider bbp)
    {
      // Copies into the existing provider rather than sharing the passed instance.
      if (BackBrushProvider == null)
      {
        BackBrushProvider = new Framework.BackgroundBrushProvider();
      }
      BackBrushProvider.Copy(bbp);
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the background.
    /// </summary>
    [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color BackColor
    {
      get
      {
        // While a background brush is set its color takes priority over the stored value.
        if (BackBrushProvider != null)
        {
          return BackBrushProvider.BackColor;
        }
        return (Color)GetProperty("BackColor");
      }
      set
      {
        // Assigning a color clears any brush so the new color is what the getter returns.
        BackBrushProvider = null;
        SetProperty(value, "BackColor");
      }
    }

    /// <summary>
    /// Determines whether the BackColor property should be persisted.
    /// </summary>
    /// <returns>
    /// True if property value has changed and therefore should be persisted; otherwise, false.
    /// </returns>
    protected bool ShouldSerializeBackColor()
    {
      return !IsDefaultProperty("BackColor");
    }

    /// <summary>
    /// Resets the BackColor property to its default value.
    /// </summary>
    protected void ResetBackColor()
    {
      ResetProperty("BackColor", SystemColors.Control);
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the text.
    /// </summary>
    [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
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
    /// Determines whether the ForeColor property should be persisted.
    /// </summary>
    /// <returns>
    /// True if property value has changed and therefore should be persisted; otherwise, false.
    /// </returns>
    protected bool ShouldSerializeForeColor()
    {
      return !IsDefaultProperty("ForeColor");
    }

    /// <summary>
    /// Resets the ForeColor property to its default value.
    /// </summary>
    protected void ResetForeColor()
    {
      // Must match the constructor default, Color.Black.
      ResetProperty("ForeColor", Color.Black);
    }
  }
}
