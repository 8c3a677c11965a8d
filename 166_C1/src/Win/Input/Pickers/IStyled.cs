using C1.Win.Themes;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Pickers {
  /// <summary>
  /// Interface to apply styles to the object and child objects if present.
  /// </summary>
  internal interface IStyled {
    /// <summary>
    /// Apply styles to object if dpi changed or new theme is provided. 
    /// </summary>
    /// <param name="style"><see cref="BaseStyle"/> containing dpi-scaled values.</param>
    void ApplyStyle(BaseStyle style, int dpi);
  }

  /// <summary>
  /// Interface that represent view object which can be styled and keep style information.
  /// </summary>
  internal interface IStyledElement : IStyled {
    /// <summary>
    /// Style last applied to this element.
    /// </summary>
    Framework.Style Style { get; set; }
  }
}
