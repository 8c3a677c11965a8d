/*
 * Usage-info system tag with the fixed name PrintedDateTime. The TagSys constructor takes the name
 * from GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagPrintedDateTime : TagUsageInfo
  {
    internal TagPrintedDateTime()
    {
    }

    protected override string GetName()
    {
      return @"PrintedDateTime";
    }
  }
}
