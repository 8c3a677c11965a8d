using System;

#if WPF
namespace BELVIVAN.PropertyGrid
#else
using C1.Silverlight.PropertyGrid;
using BELVIVAN.PropertyGrid;

namespace C1.Silverlight.PropertyGrid
#endif
{
  /// <summary>
  /// Represents a handler of CategoryContainerChanged methods.
  /// </summary>
  /// <param name="sender">Object, the sender.</param>
  /// <param name="e">CategoryContainerChangedEventArgs</param>
  public delegate void CategoryContainerChangedEventHandler(object sender, CategoryContainerChangedEventArgs e);
}
