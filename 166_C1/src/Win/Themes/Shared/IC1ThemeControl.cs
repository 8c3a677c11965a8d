using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
  /// <summary>
  /// Interface to Notify C1 control that the theme has changed.
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  interface IC1ThemeControl
  {
    /// <summary>
    /// Notify C1 control that the theme has changed.
    /// </summary>
    void ThemeChanged(object theme);
  }
}
