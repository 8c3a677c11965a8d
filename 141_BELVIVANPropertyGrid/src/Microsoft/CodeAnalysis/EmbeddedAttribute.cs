/*
 * Declares an empty internal marker attribute that cannot be subclassed, with no members or usage
 * limits.
 */
using System;

namespace Microsoft.CodeAnalysis
{
  internal sealed class EmbeddedAttribute : Attribute
  {
  }
}
