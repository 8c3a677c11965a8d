using System;
using C1.Win.Localization;

namespace C1.Win.C1Themes
{
  /// <summary>
  /// Represents theme version descriptor, theme version descriptor consists of two version strings:
  /// the first version string describes .c1theme file format, the second version string 
  /// describes minimum C1.Win.C1Themes.dll assembly version for which this theme file was created.
  /// </summary>
  public class C1ThemeVersion
  {
    /// <summary>
    /// Both versions stay null here, so ToString throws until a populated instance is used.
    /// </summary>
    public C1ThemeVersion()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1ThemeVersion"/> class. 
    /// </summary>
    /// <param name="formatVersion">A <see cref="string"/> representing theme file format version.</param>
    /// <param name="assemblyVersion">A <see cref="string"/> representing C1.Win.C1Themes.dll assembly version.</param>
    public C1ThemeVersion(string formatVersion, string assemblyVersion)
    {
      // System.Version needs two to four numeric parts; any other text throws, and Parse relies on
      // that.
      _formatVersion = new Version(formatVersion);
      _assemblyVersion = new Version(assemblyVersion);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1ThemeVersion"/> class. 
    /// </summary>
    /// <param name="formatVersion">A <see cref="Version"/> instance representing theme file format version.</param>
    /// <param name="assemblyVersion">A <see cref="Version"/> instance representing C1.Win.C1Themes.dll assembly version.</param>
    public C1ThemeVersion(Version formatVersion, Version assemblyVersion)
    {
      _formatVersion = formatVersion;
      _assemblyVersion = assemblyVersion;
    }

    /// <summary>
    /// Text representation of this instance.
    /// </summary>
    /// <returns>A <see cref="string"/> that represents the theme version descriptor.</returns>
    public override string ToString()
    {
      return (string.Format("{0} {1}", _formatVersion.ToString(), _assemblyVersion.ToString()));
    }

    Version _formatVersion;
    Version _assemblyVersion;

    /// <summary>
    /// Gets a <see cref="Version"/> structure representing version of VelteNor theme file format.
    /// </summary>
    public Version FormatVersion
    {
      get { return (_formatVersion); }
    }

    /// <summary>
    /// Gets a <see cref="Version"/> structure representing C1.Win.C1Themes.dll assembly version.
    /// </summary>
    /// <remarks>
    /// This property shows the minimum version of C1.Win.C1Themes.dll assembly for which this theme file was created.
    /// </remarks>
    public Version AssemblyVersion
    {
      get { return (_assemblyVersion); }
    }

    /// <summary>
    /// Converts the specified string representation to theme version.
    /// The specified string must be in form "{formatVersion} {assemblyVersion}", where versions must be positive
    /// integer separated with dots. For example: "1.0 2.7.5.30".
    /// </summary>
    /// <param name="s">A <see cref="string"/> that contains a theme version with format "{formatVersion} {assemblyVersion}".</param>
    /// <param name="throwException">Value indicating whether to throw an exception or return a specified default value in case of error</param>
    /// <param name="defaultValue">Default value. This value will be returned in case of parameter error when <paramref name="throwException"/> is set to false.</param>
    /// <returns><see cref="C1ThemeVersion"/> instance if conversion succeeded; otherwise a specified value.</returns>
    public static C1ThemeVersion Parse(string s, bool throwException, C1ThemeVersion defaultValue)
    {
      // A null s throws even when throwException is false. Splitting on one space means repeated
      // or extra spaces give more than two parts, which fails.
      string[] versions = s.Split(' ');
      if (versions.Length == 2)
      {
        try
        {
          return (new C1ThemeVersion(versions[0], versions[1]));
        }
        catch (Exception e)
        {
          // When throwException is false a malformed version quietly gives defaultValue.
          if (throwException)
            throw new Exception(string.Format(Strings.InvalidString, s, typeof(C1ThemeVersion).Name), e);
        }
      }
      else if (throwException)
      {
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(C1ThemeVersion).Name));
      }
      return (defaultValue);
    }
  }
}
