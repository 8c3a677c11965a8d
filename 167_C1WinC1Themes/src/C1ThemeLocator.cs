using System;
using C1.Win.Localization;

namespace C1.Win.C1Themes
{
  /// <summary>
  /// Allows to locate theme, also provides methods for listing available themes.
  /// </summary>
  public class C1ThemeLocator
  {
    #region Constants

    const string c_defThemesFolder = "Themes";
    const string c_defPfxBuiltin = "builtin";
    const string c_defPfxFolder = "folder";

    /// <summary>
    /// Gets or sets custom themes folder (relative to application folder). Default value is "Themes".
    /// </summary>
    public static string ThemesFolder
    {
      get { return s_themesFolder; }
      set { s_themesFolder = value; }
    }
    static string s_themesFolder = c_defThemesFolder;

    static string s_pfxBuiltin = c_defPfxBuiltin;
    static string s_pfxFolder = c_defPfxFolder;
    #endregion

    #region ** static API

    /// <summary>
    /// Gets list of themes available in particular location.
    /// </summary>
    /// <param name="location">Specified theme location.</param>
    /// <returns>Theme names.</returns>
    public static System.Collections.Generic.List<string> GetAvailableThemes(LocationType location)
    {
      System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

      // Errors while listing themes are swallowed, so the list may be partial or empty.
      try
      {
        switch (location)
        {
          case LocationType.Builtin:
            list.AddRange(C1ThemeController.GetThemes());
            break;

          case LocationType.ThemesFolder:
            foreach (string fileName in GetCustomThemeFiles())
              list.Add(C1Theme.GetThemeName(fileName));
            break;

          case LocationType.Empty:
            break;
        }
      }
      catch
      { }

      return list;
    }
    
    private static string[] GetCustomThemeFiles()
    {
      try
      {
        // The path is resolved against the executable's folder, not the working directory;
        // ThemesFolder may hold a subpath.
        string themesFolder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), s_themesFolder);
        if (System.IO.Directory.Exists(themesFolder))
        {
          System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
          // Both plain and compressed theme files are searched in all subfolders.
          list.AddRange(System.IO.Directory.GetFiles(themesFolder, "*.c1theme", System.IO.SearchOption.AllDirectories));
          list.AddRange(System.IO.Directory.GetFiles(themesFolder, "*.c1themez", System.IO.SearchOption.AllDirectories));
          return list.ToArray();
        }
        else
          return new string[0];
      }
      catch
      {
        return new string[0];
      }
    }

    #endregion

    /// <summary>
    /// Values for specifying theme location.
    /// </summary>
    public enum LocationType
    {
      /// <summary>Location is not specified.</summary>
      Empty,
      /// <summary>Builtin themes.</summary>
      Builtin,
      /// <summary>Custom themes stored in application folder.</summary>
      ThemesFolder
    }

    string _locator = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1ThemeLocator"/> class, associated with the specified theme locator string (see remarks).
    /// <para/>Theme locator string must contain information about theme location and theme name.
    /// </summary>
    /// <param name="themeLocator">Theme locator string.</param>
    public C1ThemeLocator(string themeLocator)
    {
      _locator = themeLocator;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1ThemeLocator"/> class, associated with the specified location and theme naem.
    /// </summary>
    /// <param name="locationType">Theme location (builtin or custom).</param>
    /// <param name="themeName">Theme name.</param>
    public C1ThemeLocator(LocationType locationType, string themeName)
    {
      // Location Empty leaves the locator empty, so it resolves to no theme.
      switch (locationType)
      {
        case LocationType.Builtin:
          // Gives "prefix:name"; GetThemeName splits at the first ':' to read it back.
          _locator = string.Format("{0}:{1}", s_pfxBuiltin, themeName);
          break;

        case LocationType.ThemesFolder:
          _locator = string.Format("{0}:{1}", s_pfxFolder, themeName);
          break;
      }
    }

    /// <summary>
    /// Converts instance to string.
    /// </summary>
    /// <returns>A <see cref="string"/> that represents the theme locator string.</returns>
    public override string ToString()
    {
      return (_locator);
    }

    /// <summary>
    /// Converts <see cref="C1ThemeLocator"/> to <see cref="System.String"/>.
    /// </summary>
    /// <param name="tl">The object to convert.</param>
    /// <returns>The converted object.</returns>
    public static implicit operator string(C1ThemeLocator tl)
    {
      // A null locator throws here instead of converting to null.
      return (tl.ToString());
    }

    /// <summary>
    /// Converts <see cref="System.String"/> to <see cref="C1ThemeLocator"/>.
    /// </summary>
    /// <param name="s">The object to convert.</param>
    /// <returns>The converted object.</returns>
    public static implicit operator C1ThemeLocator(string s)
    {
      return (new C1ThemeLocator(s));
    }

    /// <summary>
    /// Gets theme name, associated with this instance.
    /// </summary>
    public string ThemeName
    {
      get
      {
        LocationType ignore;
        return GetThemeName(out ignore);
      }
    }

    /// <summary>
    /// Gets theme location type, associated with this instance.
    /// </summary>
    public LocationType Location
    {
      get
      {
        LocationType locationType;
        GetThemeName(out locationType);
        return locationType;
      }
    }

    /// <summary>
    /// Gets theme name and location type, associated with this instance.
    /// </summary>
    /// <param name="locationType">Theme location type, associated with this instance.</param>
    /// <returns>Theme name, associated with this instance.</returns>
    public string GetThemeName(out LocationType locationType)
    {
      if (string.IsNullOrEmpty(_locator))
      {
        locationType = LocationType.Empty;
        return string.Empty;
      }

      // This result is always replaced by one of the branches below, so it has no effect on the
      // outcome.
      if (_locator.StartsWith(s_pfxBuiltin, true, System.Globalization.CultureInfo.InvariantCulture))
        locationType = LocationType.Builtin;

      // With no ':' the whole string is taken as a built-in theme name.
      int indexOfPrefix = _locator.IndexOf(':');
      if (indexOfPrefix < 0)
      {
        locationType = LocationType.Builtin;
        return _locator;
      }

      if (indexOfPrefix == 0)
      {
        locationType = LocationType.Builtin;
        return _locator.Substring(1); // skip ":"
      }

      // The prefix is compared case-insensitively; any prefix other than the folder prefix counts
      // as built-in.
      if (_locator.Substring(0, indexOfPrefix).ToLowerInvariant() == s_pfxFolder)
      {
        locationType = LocationType.ThemesFolder;
        return (_locator.Substring(indexOfPrefix + 1));
      }

      locationType = LocationType.Builtin;
      return (_locator.Substring(indexOfPrefix + 1));
    }

    /// <summary>
    /// Gets theme, associated with this instance.
    /// </summary>
    /// <returns>C1Theme instance, associated with this locator.</returns>
    public C1Theme GetTheme()
    {
      try
      {
        LocationType locationType;
        string themeName = GetThemeName(out locationType);
        switch (locationType)
        {
          case LocationType.Empty:
            return (null);

          case LocationType.Builtin:
            return C1ThemeController.GetThemeByName(themeName, false);

          case LocationType.ThemesFolder:
            // The first file whose theme name matches exactly, case-sensitively, is loaded.
            foreach (string fileName in GetCustomThemeFiles())
              if (themeName == C1Theme.GetThemeName(fileName))
              {
                C1Theme theme = new C1Theme();
                theme.Load(fileName);
                return theme;
              }
            return null;

          default:
            return (null);
        }
      }
      catch
      {
        return null;
      }

    }
  }
}
