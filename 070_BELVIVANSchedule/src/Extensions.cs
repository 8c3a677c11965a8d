using System.Windows;

namespace BELVIVAN.Schedule
{
  /// <summary>
  /// Provides helper for packaging some extensions methods.
  /// </summary>
  public static class Extensions
  {
    /// <summary>
    /// Adds the dictionary to the framework element if it is not null.
    /// </summary>
    /// <param name="element">The <see cref="FrameworkElement"/>.</param>
    /// <param name="initialDictionary">The dictionary to merge.</param>
    internal static void PropagateStyles(this FrameworkElement element, ResourceDictionary initialDictionary)
    {
      // A null dictionary is ignored, so callers can pass optional styles without checking.
      if (initialDictionary == null)
      {
        return;
      }

      element.Resources.MergedDictionaries.Add(initialDictionary);
    }
  }
}
