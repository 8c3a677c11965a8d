/*
 * Keeps the calendar's design-time strings as static properties. Each getter asks StringsManager
 * for its text, passing the MethodBase of the running getter and the English wording as the
 * default text. A ResourceManager can be assigned from outside, and the UI culture is read once
 * and then kept.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Globalization;
using SmartAssembly.Attributes;
using C1.Win.Localization;

namespace C1.Win.Calendar.Localization
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// Null until a caller assigns one through ResourceManager; nothing in this class sets it.
        /// </summary>
        private static ResourceManager _rm;
        private static CultureInfo _ci;
        public static ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }

        public static CultureInfo UICulture
        {
            get
            {
                // Cached on the first read and never refreshed, so a later change to the thread's
                // CurrentUICulture is not seen here.
                if (_ci == null) { _ci = CultureInfo.CurrentUICulture; }
                return _ci;
            }
        }
/// <summary>
/// The default text contains a {0} placeholder, so callers must format the result with one
/// argument.
/// </summary>
public static string StrAboutVerbCaption
{
  // GetCurrentMethod returns this get accessor itself, so each property passes its own identity to
  // the lookup without spelling a key as a string.
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"About {0}"); }
}
public static string Behavior
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Behavior"); }
}
public static string Appearance
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Appearance"); }
}
public static string Information
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Information"); }
}
public static string MaxSelectionCount
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Maximum selection count"); }
}
public static string MaxSelectionCountDescription
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Maximum number of days that can be selected in the control."); }
}
public static string CalendarDimensions
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Calendar dimensions"); }
}
public static string CalendarDimensionsDescription
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Indicates how many months will be shown."); }
}
public static string MaxColumns
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Maximum column count"); }
}
public static string MaxColumnsDescription
{
  get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), /*TranslatableString*/"Maximum columns for the CalendarDimensions property."); }
}
    }
}
