#if !YUNIT && ASSEMBLED

using System.Diagnostics;
using System.Security.Principal;

namespace C1.TalreNex.Debug
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
  [SmartAssembly.Attributes.DoNotObfuscate]
  internal class DebugUtils
  {
#pragma warning disable IDE0060

    public static void WriteLine(string s)
    {
    }

    public static void WriteLine(string formatMask, params object[] args)
    {
    }
#pragma warning restore IDE0060

  }

}

#endif
