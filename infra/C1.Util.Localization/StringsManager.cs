namespace C1.Win.Localization
{
  using System;
  using System.Globalization;
  using System.Reflection;
  using System.Resources;
  using System.Windows.Forms;

  /// <summary>
  /// Looks up the strings of a library's strings class (Strings, DesignStrings...). Each such class
  /// has a static ResourceManager (null until the application assigns one) and a static UICulture.
  /// A string's key is its path below the strings class ("Misc.Export"); with no manager, or no
  /// entry for the key, the default text is returned.
  /// </summary>
  internal static class StringsManager
  {
    /// <summary>While set (on this thread), lookups skip the application's resources and return the default texts (the ribbon (202) compares a value with its built-in text).</summary>
    [ThreadStatic] internal static bool SkipUserResources;

    /// <summary>
    /// For a property getter of a strings class or of one of its nested classes.
    /// </summary>
    internal static string GetString(MethodBase method, string defaultValue)
    {
      string name = method.Name.StartsWith("get_", StringComparison.Ordinal) ? method.Name.Substring(4) : method.Name;
      Type type = method.DeclaringType;
      while (type.DeclaringType != null)
      {
        name = type.Name + "." + name;
        type = type.DeclaringType;
      }
      return GetString(type, name, defaultValue, null);
    }

    internal static string GetString(Type stringsType, string key, string defaultValue, CultureInfo culture)
    {
      ResourceManager rm = GetStaticValue(stringsType, "ResourceManager") as ResourceManager;
      if (rm == null || SkipUserResources)
        return defaultValue;
      string s = rm.GetString(key, culture ?? GetCulture(stringsType));
      return s ?? defaultValue;
    }

    internal static string GetCustomString(Type stringsType, string key, string defaultValue)
    {
      return GetString(stringsType, key, defaultValue, null);
    }

    internal static string GetCustomString(Type stringsType, string key, string defaultValue, CultureInfo culture)
    {
      return GetString(stringsType, key, defaultValue, culture);
    }

    /// <summary>As below, with the key prefix given ("Forms.{name}").</summary>
    internal static void LocalizeControl(Type stringsType, Control control, string prefix)
    {
      CultureInfo culture = null;
      control.Text = GetString(stringsType, prefix + ".Text", control.Text, culture);
      LocalizeChildren(stringsType, control, prefix + ".", culture);
    }

    internal static void LocalizeControl(Type stringsType, Control control, Type type)
    {
      LocalizeControl(stringsType, control, type, null);
    }

    /// <summary>
    /// Sets the Text of the control, of its child controls and of its tool strip items from the keys
    /// "Forms.{type name}.Text" and "Forms.{type name}.{name}.Text"; texts without an entry stay.
    /// </summary>
    internal static void LocalizeControl(Type stringsType, Control control, Type type, CultureInfo culture)
    {
      string prefix = "Forms." + type.Name + ".";
      control.Text = GetString(stringsType, prefix + "Text", control.Text, culture);
      LocalizeChildren(stringsType, control, prefix, culture);
    }

    private static void LocalizeChildren(Type stringsType, Control parent, string prefix, CultureInfo culture)
    {
      foreach (Control c in parent.Controls)
      {
        if (!string.IsNullOrEmpty(c.Name))
          c.Text = GetString(stringsType, prefix + c.Name + ".Text", c.Text, culture);
        ToolStrip ts = c as ToolStrip;
        if (ts != null)
        {
          foreach (ToolStripItem item in ts.Items)
          {
            if (!string.IsNullOrEmpty(item.Name))
              item.Text = GetString(stringsType, prefix + item.Name + ".Text", item.Text, culture);
          }
        }
        LocalizeChildren(stringsType, c, prefix, culture);
      }
    }

    private static CultureInfo GetCulture(Type stringsType)
    {
      return GetStaticValue(stringsType, "UICulture") as CultureInfo ?? CultureInfo.CurrentUICulture;
    }

    private static object GetStaticValue(Type type, string property)
    {
      PropertyInfo pi = type.GetProperty(property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
      return pi?.GetValue(null, null);
    }
  }
}
