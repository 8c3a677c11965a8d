/*
 * Page system tag with the fixed name PageCount. Its name is taken from GetName and cannot be
 * changed.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagPageCount : TagPage
  {
    internal TagPageCount()
    {
    }

    protected override string GetName()
    {
      return @"PageCount";
    }
  }
}
