/*
 * Helpers for loading themes: they resolve pack URIs to embedded resource streams, read '{x:Type
 * …}' and clr-namespace strings, flatten or copy WPF ResourceDictionary trees, and find loaded
 * assemblies by short name. FindLoadedAssembly caches its answers, including misses, in a static
 * dictionary that GetApplicationResourceStream and MergeSession go through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace BELVIVAN.Themes.Primitives
{
  public static class MiscUtils
  {
    private const string ClrNsDefPrefix = "clr-namespace:";
    private const string ClrNsDefAssemblyPrefix = "assembly=";
    private static readonly System.Text.RegularExpressions.Regex xTypeResExtRegex = new System.Text.RegularExpressions.Regex("^\\s*\\{\\s*x:Type\\s+(?<typeName>.+?)\\s*\\}\\s*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    private static Dictionary<string, Assembly> _assemblyCache = new Dictionary<string, Assembly>();

    public static Stream GetApplicationResourceStream(Uri resUri)
    {
      if (resUri == (Uri) null)
        return (Stream) null;
      PackUri packUri = new PackUri(resUri.OriginalString);
      if (!packUri.IsValid)
        return (Stream) null;
      string assemblyName1 = packUri.AssemblyName;
      Assembly assemblyName2 = MiscUtils.FindLoadedAssembly(assemblyName1);
      // Embedded resource names use dots for folders, so assembly A with a Path of
      // '/themes/x.xaml' gives 'A.themes.x.xaml', matched case-insensitively against A's manifest
      // names.
      string resPath = assemblyName1 + packUri.Path.Replace('/', '.');
      string resName = (object) assemblyName2 != null ? assemblyName2.GetManifestResourceNames().FirstOrDefault<string>((Func<string, bool>) (n => string.Compare(n, resPath, true) == 0)) : (string) null;
      if (string.IsNullOrEmpty(resName))
      {
        // Fallback to this library's embedded copy, with ".themes." collapsed. The example above
        // becomes "BELVIVAN.Themes.Generic.A.x.xaml".
        resPath = "BELVIVAN.Themes.Generic." + resPath.Replace(".themes.", ".");
        return Assembly.GetExecutingAssembly().GetManifestResourceStream(resPath);
      }
      // A failure while opening the stream yields null rather than an exception.
      try
      {
        return assemblyName2.GetManifestResourceStream(resName);
      }
      catch (Exception)
      {
      }
      return (Stream) null;
    }

    /// <summary>
    /// Returns the inner type name of an '{x:Type …}' string, matching x:Type case-insensitively
    /// and allowing spaces, so '{ x:Type local:Foo }' gives 'local:Foo'. Any other input, including
    /// null or empty, comes back unchanged.
    /// </summary>
    public static string UnwrapXType(string typeRef)
    {
      if (string.IsNullOrEmpty(typeRef))
        return typeRef;
      System.Text.RegularExpressions.Match match = MiscUtils.xTypeResExtRegex.Match(typeRef);
      if (!match.Success)
        return typeRef;
      return match.Groups["typeName"].Value;
    }

    /// <summary>
    /// Merged dictionaries are copied first, depth-first, and sourceRD's own entries last. Because
    /// the indexer overwrites, a key defined directly in sourceRD wins over the same key in its
    /// merged dictionaries, and later merged dictionaries win over earlier ones.
    /// </summary>
    public static void MergeAndFlatResourceDictionaries(ResourceDictionary targetRD, ResourceDictionary sourceRD)
    {
      if ((object) sourceRD == null)
        return;
      foreach (ResourceDictionary mergedDictionary in sourceRD.MergedDictionaries)
        MiscUtils.MergeAndFlatResourceDictionaries(targetRD, mergedDictionary);
      foreach (System.Collections.DictionaryEntry dictionaryEntry in sourceRD)
        targetRD[dictionaryEntry.Key] = dictionaryEntry.Value;
    }

    /// <summary>
    /// Unlike the flattening version, this keeps the structure: own entries are added to targetRD,
    /// and each merged dictionary gets a new copy appended to targetRD.MergedDictionaries.
    /// </summary>
    public static void CopyResourceDictionary(ResourceDictionary targetRD, ResourceDictionary sourceRD)
    {
      if ((object) sourceRD == null)
        return;
      foreach (System.Collections.DictionaryEntry dictionaryEntry in sourceRD)
        targetRD.Add(dictionaryEntry.Key, dictionaryEntry.Value);
      foreach (ResourceDictionary mergedDictionary1 in sourceRD.MergedDictionaries)
      {
        ResourceDictionary mergedDictionary2 = new ResourceDictionary();
        targetRD.MergedDictionaries.Add(mergedDictionary2);
        MiscUtils.CopyResourceDictionary(mergedDictionary2, mergedDictionary1);
      }
    }

    /// <summary>
    /// The short name is compared case-insensitively with each assembly's simple name. The answer,
    /// found or not, is cached, so a name that misses once keeps returning null even if its
    /// assembly is loaded later.
    /// </summary>
    public static Assembly FindLoadedAssembly(string shortName)
    {
      if (string.IsNullOrEmpty(shortName))
        return (Assembly) null;
      if (MiscUtils._assemblyCache.ContainsKey(shortName))
        return MiscUtils._assemblyCache[shortName];
      try
      {
        // Asking WPF for the assembly's component Generic.xaml can make it load that assembly, so
        // the scan below may find it; any failure is ignored.
        Application.GetResourceStream(new Uri("/" + shortName + ";component/themes/Generic.xaml", UriKind.Relative));
      }
      catch
      {
      }
      Assembly[] assemblies = Thread.GetDomain().GetAssemblies();
      try
      {
        foreach (Assembly assembly in assemblies)
        {
          if (string.Compare(assembly.GetName().Name, shortName, true) == 0)
          {
            MiscUtils._assemblyCache.Add(shortName, assembly);
            return assembly;
          }
        }
      }
      catch (System.Security.SecurityException)
      {
        // If reading names through GetName raised SecurityException, the scan starts over and
        // parses FullName instead.
        foreach (Assembly assembly in assemblies)
        {
          AssemblyName assemblyName = new AssemblyName(assembly.FullName);
          if (string.Compare(assemblyName.Name, shortName, true) == 0)
          {
            MiscUtils._assemblyCache.Add(shortName, assembly);
            return assembly;
          }
        }
      }
      MiscUtils._assemblyCache.Add(shortName, (Assembly) null);
      return (Assembly) null;
    }

    /// <summary>
    /// For 'clr-namespace:Foo.Bar;assembly=Baz' this sets clrNs to 'Foo.Bar' and assembly to 'Baz'.
    /// Without a ';' the rest of the string is the namespace and assembly stays null. It returns
    /// false only for null, empty, or text lacking 'clr-namespace:'.
    /// </summary>
    public static bool ParseClrNsDef(string nsUri, out string clrNs, out string assembly)
    {
      clrNs = (string) null;
      assembly = (string) null;
      if (string.IsNullOrEmpty(nsUri))
        return false;
      int startIndex = nsUri.IndexOf("clr-namespace:");
      if (startIndex < 0)
        return false;
      int num1 = nsUri.IndexOf(';');
      int num2 = startIndex + "clr-namespace:".Length;
      int length1 = num1 < 0 || num1 < startIndex ? nsUri.Length - num2 : num1 - num2;
      clrNs = nsUri.Substring(num2, length1);
      if (num1 < 0)
        return true;
      int num3 = nsUri.IndexOf("assembly=");
      if (num3 < 0)
        return true;
      int num4 = num3 + "assembly=".Length;
      int length2 = num1 < num4 ? nsUri.Length - num4 : num1 - num4;
      assembly = nsUri.Substring(num4, length2);
      return true;
    }
  }
}
