/*
 * Decides once per process whether code runs in a designer or at run time, and caches the answer
 * in usageMode. IsRunTime and IsDesignTime both call setUsageMode first, which keeps any nonzero
 * value from an earlier call. LicenseManager's design-time mode is accepted directly. Otherwise
 * the entry assembly, the process name and the AppDomain manager are tried in turn. A match
 * switches the mode to design time and installs a DesigntimeLicenseContext.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace GrapeCity.Common
{
  internal static class C1LicenseUsageMode
  {
    // int usageMode = 0 nothing else yet
    // int usageMode = -1 designmode
    // int usageMode = 1 runmode
    private static int usageMode = 0;
    private static void setUsageMode()
    {
      if (usageMode == 0)
      {
        if (System.ComponentModel.LicenseManager.UsageMode == LicenseUsageMode.Designtime)
        {
          usageMode = -1;
          return;
        }
        // Run time is the default. The probes below can only change it to design time, and each
        // failing probe counts as no match.
        usageMode = 1;
        bool AsmIsDesignerEntry = false;
        // 1. check XDesProc (.NET Native AOT) or testhost (unit test)
        //    or DesignTools (DesignTime Server when user invoke component in designmode)
        AsmIsDesignerEntry = IsDesignerEntryAssembly();
        if (!AsmIsDesignerEntry)
        {
          try
          {
            AsmIsDesignerEntry = DevEnvDesignTime();
          }
          catch { }
        }
        if (!AsmIsDesignerEntry)
        {
          try
          {
            AsmIsDesignerEntry = AppDomainDesignTime();
          }
          catch { }
        }
        if (AsmIsDesignerEntry)
        {
          usageMode = -1; // design time
          try
          {
            // Replacing the current context makes later LicenseManager lookups use design-time
            // licensing.
            LicenseManager.CurrentContext = new DesigntimeLicenseContext();
          }
          catch { }
        }
      }
    }

    static internal bool IsDesignerEntryAssembly()
    {
      // Compares case-insensitively. An assembly full name ends with "PublicKeyToken=<token>", so
      // the suffix test checks the signing token and the prefix test checks the name.
      bool isAssembly(string asmFullName, string name, string pktoken)
      {
        bool ret = false;
        try
        {
          ret = (asmFullName.StartsWith(name, System.StringComparison.OrdinalIgnoreCase) && asmFullName.EndsWith(pktoken, System.StringComparison.OrdinalIgnoreCase));
        }
        catch { }
        return ret;
      }

      bool bIsDesigner = false;
      // Without an entry assembly the full name is null, and the check returns false.
      var entryAsmFullName = Assembly.GetEntryAssembly()?.FullName;
      if (!string.IsNullOrEmpty(entryAsmFullName))
      {
        bIsDesigner =
          isAssembly(entryAsmFullName, "XDesProc", "b03f5f7f11d50a3a")           // WinForms VS Designer, (.NET Native AOT cases)
          || isAssembly(entryAsmFullName, "WpfSurface", "b03f5f7f11d50a3a")      // VS2010 WPF Designer
          || isAssembly(entryAsmFullName, "DesignToolsServer", "31bf3856ad364e35") // User control designtime server
          || isAssembly(entryAsmFullName, "testhost", "b03f5f7f11d50a3a")         // unit test
          || isAssembly(entryAsmFullName, "UserControlTestContainer", "b03f5f7f11d50a3a"); // UserControlTestContainer;
      }
      return bIsDesigner;
    }

    static bool AppDomainDesignTime()
    {
      bool result = false;
      try
      {
        result = (string.CompareOrdinal(System.AppDomain.CurrentDomain.DomainManager?.GetType().Name, "VsAppDomainManager") == 0);
      }
      catch { }
      return result;
    }

    static bool DevEnvDesignTime()
    {
      bool result = false;
      try
      {
        // This is a substring match, so any process name containing "devenv" counts.
        result = (System.Diagnostics.Process.GetCurrentProcess().ProcessName.IndexOf("devenv", System.StringComparison.OrdinalIgnoreCase) > -1);
      }
      catch { };

      return result;
    }

    static internal bool IsRunTime
    {
      get
      {
        setUsageMode();
        return usageMode == 1;
      }
    }

    static internal bool IsDesignTime
    {
      get
      {
        setUsageMode();
        return usageMode == -1;
      }
    }
  }
}
