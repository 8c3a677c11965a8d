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
  /// Represents a handler of PropertyBoxChanged methods.
  /// </summary>
  /// <param name="sender">Object, the sender.</param>
  /// <param name="e">PropertyBoxChangedEventArgs.</param>
  public delegate void PropertyBoxChangedEventHandler(object sender, PropertyBoxChangedEventArgs e);
}
