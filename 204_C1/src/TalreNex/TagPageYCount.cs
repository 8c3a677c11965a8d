/*
 * Page system tag with the fixed name PageYCount. Its name is set once from GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagPageYCount : TagPage
  {
    internal TagPageYCount()
    {
    }

    protected override string GetName()
    {
      return @"PageYCount";
    }
  }
}
