/*
 * Page system tag with the fixed name PageY. Its name is set once from GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagPageY : TagPage
  {
    internal TagPageY()
    {
    }

    protected override string GetName()
    {
      return @"PageY";
    }
  }
}
