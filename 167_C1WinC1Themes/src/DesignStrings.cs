#pragma warning disable 1591
namespace C1.Win.C1Themes
{
  using C1.Win.Localization;
  using SmartAssembly.Attributes;
  using System;
  using System.ComponentModel;
  using System.Reflection;

  [AttributeUsage(AttributeTargets.All)]
  [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
  class C1DescriptionAttribute : Localization.C1DescriptionAttribute
  {
    /// <summary>
    /// key names the entry and description is the default text; both go to the base attribute along
    /// with typeof(DesignStrings).
    /// </summary>
    public C1DescriptionAttribute(string key, string description)
      : base(typeof(DesignStrings), key, description)
    {
    }
  }

  [AttributeUsage(AttributeTargets.All)]
  [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
  class C1CategoryAttribute : Localization.C1CategoryAttribute
  {
    /// <summary>
    /// Takes the category by name only; the overload below adds a separate lookup key.
    /// </summary>
    public C1CategoryAttribute(string categoryName)
      : base(typeof(DesignStrings), categoryName)
    {
    }

    public C1CategoryAttribute(string key, string categoryName)
      : base(typeof(DesignStrings), key, categoryName)
    {
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public static class DesignStrings
  {
    /// <summary>
    /// Stored and returned as set; none of the string properties in this class read it.
    /// </summary>
    private static System.Resources.ResourceManager _rm;
    private static global::System.Globalization.CultureInfo _ci;
        
    public static System.Resources.ResourceManager ResourceManager
    {
      get { return _rm; }
      set { _rm = value; }
    }
        
    /// <summary>
    /// Read from CurrentUICulture on first access and then cached, so later changes to the thread's
    /// UI culture do not show up here.
    /// </summary>
    public static global::System.Globalization.CultureInfo UICulture
    {
      get
      {
        if ((_ci == null))
        {
          _ci = global::System.Globalization.CultureInfo.CurrentUICulture;
        }
        return _ci;
      }
    }

    public static string BuiltinThemes
    {
      // The getter's MethodBase identifies the entry instead of a literal key, so renaming a
      // property changes what is passed for lookup.
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "VelteNor themes"); }
    }

    public static string UserThemes
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "User themes"); }
    }

    public static string Warning
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Warning"); }
    }

    public static string AboutFmt
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1ThemeController"); }
    }

    public static string AddAppConfigQuestion
    {
      // {0} takes the config file and {1} the project name, so callers must supply both arguments
      // to string.Format.
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "ApplicationTheme stored in application config file ({0}), add it to the project \"{1}\"?"); }
    }

    public static string AddApplicationThemeSettingQuestion
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add ApplicationTheme setting to the application config file ({0})?"); }
    }

    public static string AddTheme
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add theme..."); }
    }

    public static string AddThemeTooltip
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adds a theme from a .c1theme file to the current application's resources"); }
    }

    public static string ReloadThemes
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reload themes"); }
    }

    public static string ReloadThemesTooltip
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reloads all themes used by the current application"); }
    }

    public static string Edit
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Set themes..."); }
    }

    public static string EditTooltip
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sets or clears themes on the available themable controls"); }
    }

    public static string AddThemeDialogTitle
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select theme file"); }
    }

    public static string ThemeDialogFilter
    {
      // An OpenFileDialog filter built from description|pattern pairs; {0} and {1} are the two
      // file extensions, each used several times, so a single string.Format call with both fills
      // every pair.
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All C1Theme files (*.{0}, *.{1})|*.{0};*.{1}|C1Theme files (*.{0})|*.{0}|Compressed C1Theme files (*.{1})|*.{1}|All files (*.*)|*.*"); }
    }

    public static string CannotAddThemeStartupProject
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot add theme to the project: startup project could not be determined."); }
    }

    public static string CannotAddThemeCopyFailed
    {
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot add theme to the project: could not copy theme file {0} to {1}."); }
    }

    public static string CannotChangeValueInAppConfig
    {
      // {1} receives the error text on its own line, after the embedded CRLF.
      get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot change C1ApplicationTheme value in application config file ({0}), error:\r\n{1}"); }
    }

    /// <summary>
    /// Strings for the controller editor form; ThemeLabelText and UndoActionCaption each expect one
    /// format argument.
    /// </summary>
    public static class C1ThemeControllerEditorForm
    {
      public static string ThemeColumnCaption
      {
        get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Theme"); }
      }

      public static string UndoActionCaption
      {
        get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change properties of {0}"); }
      }

      public static string ThemeLabelText
      {
        get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} theme:"); }
      }

      public static string SettingsText
      {
        get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Customize theme settings."); }
      }
    }

    /// <summary>
    /// Error and position text for XML reading; XmlPositionMask1 takes the line, position and local
    /// name, and XmlPositionMask2 takes only the local name.
    /// </summary>
    public static class Utils
    {
      public static string TypeNotFound
      {
        get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] not found."); }
      }

      public static string InvalidXmlContent
      {
        get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid XML content, XML stream position:\r\n{0}"); }
      }

      public static string XmlPositionMask1
      {
        get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}]"); }
      }

      public static string XmlPositionMask2
      {
        get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "LocalName: [{0}]"); }
      }
    }
  }
}
