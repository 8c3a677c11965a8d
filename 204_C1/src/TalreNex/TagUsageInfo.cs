using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  /// <summary>
  /// The base class for generated, print, file and printer tags.
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal abstract class TagUsageInfo : TagSys
  {
    /// <summary>
    /// Shared base for built-in tags describing document use.
    /// </summary>
    internal TagUsageInfo()
    {
    }
  }
}
