/*
 * Usage-info system tag with the fixed name LastFileName. The TagSys constructor takes the name
 * from GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagLastFileName : TagUsageInfo
  {
    internal TagLastFileName()
    {
    }

    protected override string GetName()
    {
      return @"LastFileName";
    }
  }
}
