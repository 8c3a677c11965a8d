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
  /// Represents a handler of ChangingPropertyBox methods.
  /// </summary>
  /// <param name="sender">Object, the sender.</param>
  /// <param name="e">ChangingPropertyBoxEventArgs</param>
  public delegate void ChangingPropertyBoxEventHandler(object sender, ChangingPropertyBoxEventArgs e);
}
