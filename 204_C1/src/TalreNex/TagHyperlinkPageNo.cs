/*
 * System tag with the fixed name HyperlinkPageNo. The TagSys constructor takes the name from
 * GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagHyperlinkPageNo : TagSys
  {
    internal TagHyperlinkPageNo()
    {
    }

    protected override string GetName()
    {
      return @"HyperlinkPageNo";
    }
  }
}
