/*
 * System tag with the fixed name GeneratedDateTime. The TagSys constructor takes the name from
 * GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagGeneratedDateTime : TagUsageInfo
  {
    internal TagGeneratedDateTime()
    {
    }

    protected override string GetName()
    {
      return @"GeneratedDateTime";
    }
  }
}
