/*
 * Page system tag with the fixed name PageNo. Its name is set once from GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagPageNo : TagPage
  {
    internal TagPageNo()
    {
    }

    protected override string GetName()
    {
      return @"PageNo";
    }
  }
}
