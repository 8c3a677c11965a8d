/*
 * Usage-info system tag with the fixed name LastPrinterName. The TagSys constructor takes the name
 * from GetName.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class TagLastPrinterName : TagUsageInfo
  {
    internal TagLastPrinterName()
    {
    }

    protected override string GetName()
    {
      return @"LastPrinterName";
    }
  }
}
