/*
 * Holds string constants for the assembly title and description, hidden from designers and editor
 * member lists by the Browsable and EditorBrowsable attributes.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Licensing {
  /// <summary>
  /// Constants providing assembly names
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  static class AssemblyNames {
    public const String Title = "C1.Win.Input.Pickers";
    public const String Desc = "Pickers for .NET";

  }

}
