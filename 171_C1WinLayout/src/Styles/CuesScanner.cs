using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.Layout.Localization;

namespace C1.Win.Layout.Styles
{
  /// <summary>
  /// Represents the style for a <see cref="Cues"/>.
  /// </summary>
  public class CuesStyle : BaseCuesStyle
  {
    internal CuesStyle()
    {
      // Hover style for a selected cue; the cue window uses its BackColor when the pointer is over
      // it.
      Hot = new BaseCuesHotStyle();
    }

    /// <summary>
    /// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
    /// </summary>
    [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public BaseCuesHotStyle Hot
    {
      get
      {
        return (BaseCuesHotStyle)GetProperty("Hot");
      }
      internal set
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
  /// Represents the Hot property of a <see cref="CuesStyle"/>.
  /// </summary>
  public class BaseCuesHotStyle : BaseCuesStyle
  {
    /// <summary>
    /// Creates a new instance of the BaseCuesHotStyle class.
    /// </summary>
    public BaseCuesHotStyle() : base()
    {
    }
  }

  /// <summary>
  /// An abstract base class to all hover-able styles of the <see cref="Cues"/>.
  /// </summary>
  public abstract class BaseCuesStyle : BaseC1FrameworkStyle
  {
    internal BaseCuesStyle()
    {
      // Default cue background; ResetBackColor restores the same white.
      BackColor = Color.White;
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
        if (BackBrushProvider != null)
        {
          // While a background brush is set its color takes priority over the stored value.
          return BackBrushProvider.BackColor;
        }
        return (Color)GetProperty("BackColor");
      }
      set
      {
        // Transparent is ignored and the previous color kept, so a cue window always has a visible
        // background.
        if (value != Color.Transparent)
        {
          BackBrushProvider = null;
          SetProperty(value, "BackColor");
        }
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
      ResetProperty("BackColor", Color.White);
    }
  }
}
