/*
 * Page system tag with the fixed name PageX. Its name is set once from GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagPageX : TagPage
  {
    internal TagPageX()
    {
    }

    protected override string GetName()
    {
      return @"PageX";
    }
  }
}
