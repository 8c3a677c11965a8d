/*
 * Page system tag with the fixed name PageXCount. Its name is set once from GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagPageXCount : TagPage
  {
    internal TagPageXCount()
    {
    }

    protected override string GetName()
    {
      return @"PageXCount";
    }
  }
}
