using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.Layout.Localization;
using C1.Framework;

namespace C1.Win.Layout.Styles
{
  /// <summary>
  /// Represents the style of the item container.
  /// </summary>
  public class ItemContainerStyle : BaseItemContainerStyle
  {
    internal ItemContainerStyle()
    {
      // Defaults here must equal the values the matching Reset methods restore for each property.
      Padding = Thickness.Empty;
      Margins = Thickness.Empty;
      // The default icon is loaded from an embedded resource; ResetToolIcon restores the same image.
      ToolIcon = ImageWorkerService.GetImageFromResource("ToolIcon.png");
      // Empty acts as the default ToolIconColor; ResetToolIconColor restores the same value.
      ToolIconColor = Color.Empty;
      // Empty acts as the default PlaceHolderColor; ResetPlaceHolderColor restores the same value.
      PlaceHolderColor = Color.Empty;
      // The hover style is created once here; its setter is private so it cannot be replaced
      // later.
      Hot = new BaseItemContainerStyle();
    }

    /// <summary>
    /// Gets or sets ToolIcon image.
    /// </summary>
    [C1Description("ItemContainerStyle.ToolIcon", "Gets or sets ToolIcon image.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Image ToolIcon
    {
      get
      {
        return (Image)GetProperty("ToolIcon");
      }
      set
      {
        SetProperty(value, "ToolIcon");
      }
    }

    /// <summary>
    /// Determines whether the ToolIcon property should be persisted.
    /// </summary>
    /// <returns>
    /// True if property value has changed and therefore should be persisted; otherwise, false.
    /// </returns>
    protected bool ShouldSerializeToolIcon()
    {
      // Compared against the stored default, so changing the loaded resource image marks it for
      // persistence.
      return !IsDefaultProperty("ToolIcon");
    }

    /// <summary>
    /// Resets the ToolIcon property to its default value.
    /// </summary>
    protected void ResetToolIcon()
    {
      // Must match the constructor default, the resource image.
      ResetProperty("ToolIcon", ImageWorkerService.GetImageFromResource("ToolIcon.png"));
    }

    /// <summary>
    /// Gets or sets ToolIcon image color.
    /// </summary>
    [C1Description("ItemContainerStyle.ToolIconColor", "Gets or sets ToolIcon image color.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color ToolIconColor
    {
      get
      {
        return (Color)GetProperty("ToolIconColor");
      }
      set
      {
        SetProperty(value, "ToolIconColor");
      }
    }

    /// <summary>
    /// Determines whether the ToolIconColor property should be persisted.
    /// </summary>
    /// <returns>
    /// True if property value has changed and therefore should be persisted; otherwise, false.
    /// </returns>
    protected bool ShouldSerializeToolIconColor()
    {
      return !IsDefaultProperty("ToolIconColor");
    }

    /// <summary>
    /// Resets the ToolIconColor property to its default value.
    /// </summary>
    protected void ResetToolIconColor()
    {
      // Must match the constructor default, Color.Empty.
      ResetProperty("ToolIconColor", Color.Empty);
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
      // Must match the constructor default, Thickness.Empty.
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
      // Must match the constructor default, Thickness.Empty.
      ResetProperty("Margins", Thickness.Empty);
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the background of the place holder.
    /// </summary>
    [C1Description("ItemContainerStyle.PlaceHolderColor", "Gets or sets the System.Drawing.Color used to paint the background of the place holder.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color PlaceHolderColor
    {
      get
      {
        return (Color)GetProperty("PlaceHolderColor");
      }
      set
      {
        SetProperty(value, "PlaceHolderColor");
      }
    }

    /// <summary>
    /// Determines whether the PlaceHolderColor property should be persisted.
    /// </summary>
    /// <returns>
    /// True if property value has changed and therefore should be persisted; otherwise, false.
    /// </returns>
    protected bool ShouldSerializePlaceHolderColor()
    {
      return !IsDefaultProperty("PlaceHolderColor");
    }

    /// <summary>
    /// Resets the PlaceHolderColor property to its default value.
    /// </summary>
    protected void ResetPlaceHolderColor()
    {
      // Must match the constructor default, Color.Empty.
      ResetProperty("PlaceHolderColor", Color.Empty);
    }

    /// <summary>
    /// Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.
    /// </summary>
    [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public BaseItemContainerStyle Hot
    {
      get
      {
        return (BaseItemContainerStyle)GetProperty("Hot");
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
      // Resets the nested values in place; the Hot instance itself is kept.
      Hot.Reset();
    }
  }

  /// <summary>
  /// An abstract base class to all hover-able styles of the <see cref="ItemContainerStyle"/>.
  /// </summary>
  public class BaseItemContainerStyle : BaseC1FrameworkStyle
  {
    internal BaseItemContainerStyle()
    {
      // Must match the value ResetBackColor restores.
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
  }
}
