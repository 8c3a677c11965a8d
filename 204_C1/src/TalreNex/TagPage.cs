using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  /// <summary>
  /// The base class for previous page and next page tags.
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal abstract class TagPage : TagSys
  {
    /// <summary>
    /// Shared base for the page-related built-in tags.
    /// </summary>
    internal TagPage()
    {
    }
  }
}
