using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;
using System;
using System.Windows;

namespace BELVIVAN.Schedule
{
  /// <summary>
  /// The class to get stream from an embedded resource.
  /// </summary>
  public class ResourceLoader
  {
    /// <summary>
    /// Returns a stream to the resource specified with the resource name.
    /// </summary>
    /// <param name="name">- Partial name of the resource</param>
    public static Stream GetStream(string name)
    {
      // The entry assembly is searched first, so an application resource with a matching name wins
      // over the one embedded here.
      Stream s = GetStream(Assembly.GetEntryAssembly(), name);
      if (s == null)
      {
        s = GetStream(Assembly.GetExecutingAssembly(), name);
      }

      return s;
    }

    /// <summary>
    /// Returns a stream to the resource specified with the resource name.
    /// </summary>
    /// <param name="a">- Assembly that contains the resource</param>
    /// <param name="name">- Name of the resource</param>
    public static Stream GetStream(Assembly a, string name)
    {
      Stream s = null;
      // GetEntryAssembly can return null, for example when called from unmanaged code, so a null
      // assembly just yields no stream.
      if (a != null)
      {
        name = name.ToLower();
        foreach (string resName in a.GetManifestResourceNames())
        {
          // The match is a case-insensitive suffix, so "icon.png" finds "App.Images.Icon.png";
          // when several names match, the first in manifest order wins.
          if (resName.ToLower().EndsWith(name))
          {
            s = a.GetManifestResourceStream(resName);
            break;
          }
        }
      }
      return s;
    }
  }

  internal static class WPFUtils
  {
    /// <summary>
    /// Read once at type initialization and cached for the process lifetime.
    /// </summary>
    static bool _hostedInBrowser = System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted;

    public static bool HostedInBrowser
    {
      get
      {
        return _hostedInBrowser;
      }
    }
  }
}
