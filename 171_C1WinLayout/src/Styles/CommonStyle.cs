using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.Layout.Localization;

namespace C1.Win.Layout.Styles
{
  /// <summary>
  /// Control that represents the common style.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class CommonStyle : BaseC1FrameworkStyle
  {
    /// <summary>
    /// Defaults here must equal the values used by the Reset methods and the default checks, or
    /// designers will persist unchanged values.
    /// </summary>
    internal CommonStyle()
    {
      Padding = Thickness.Empty;
      Margins = Thickness.Empty;
      BackColor = SystemColors.Control;
    }

    internal void SetBackBrush(BackgroundBrushProvider bbp)
    {
      // Copies into the existing provider rather than sharing the passed instance.
      if (BackBrushProvider == null)
      {
        BackBrushProvider = new BackgroundBrushProvider();
      }
      BackBrushProvider.Copy(bbp);
    }

    /// <summary>
    /// Gets or sets the thickness of the padding between the element edges and its content.
    /// </summary>
    [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Thickness Padding
    {
      get
      {
        return (Thickness)GetProperty("Padding");
      }
      set
      {
        SetProperty(value, "Padding");
      }
    }

    /// <summary>
    /// Determines whether the Padding property should be persisted.
    /// </summary>
    /// <returns>
    /// True if property value has changed and therefore should be persisted; otherwise, false.
    /// </returns>
    protected bool ShouldSerializePadding()
    {
      return !IsDefaultProperty("Padding");
    }

    /// <summary>
    /// Resets the Padding property to its default value.
    /// </summary>
    protected void ResetPadding()
    {
      ResetProperty("Padding", Thickness.Empty);
    }

    /// <summary>
    /// Gets or sets the thickness of the margins around the element.
    /// </summary>
    [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Thickness Margins
    {
      get
      {
        return (Thickness)GetProperty("Margins");
      }
      set
      {
        SetProperty(value, "Margins");
      }
    }
    /// <summary>
    /// Determines whether the Margins property should be persisted.
    /// </summary>
    /// <returns>
    /// True if property value has changed and therefore should be persisted; otherwise, false.
    /// </returns>
    protected bool ShouldSerializeMargins()
    {
      return !IsDefaultProperty("Margins");
    }

    /// <summary>
    /// Resets the Margins property to its default value.
    /// </summary>
    protected void ResetMargins()
    {
      ResetProperty("Margins", Thickness.Empty);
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
        // Setting a plain color drops any brush, so this value becomes the one read back.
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
      // Must match the constructor default, SystemColors.Control.
      ResetProperty("BackColor", SystemColors.Control);
    }
  }
}
