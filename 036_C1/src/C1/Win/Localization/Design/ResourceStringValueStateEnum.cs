/*
 * Flag values marking a resource string value as new, changed, or both.
 */
using System;
namespace C1.Win.Localization.Design
{
  /// <summary>
  /// New and Changed can combine to give 3.
  /// </summary>
  [Flags]
  internal enum ResourceStringValueStateEnum
  {
    None = 0,
    New = 1,
    Changed = 2,
  }
}
