using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Text;

using C1.Win.Localization;

namespace C1.Pdf
{
  /// <summary>
  /// The strings manager
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static class DesignStrings
  {
    /// <summary>
    /// The ResourceManager object
    /// </summary>
    private static System.Resources.ResourceManager _rm = null;

    /// <summary>
    /// The Resources cultural Info
    /// </summary>
    private static System.Globalization.CultureInfo _ci = null;

    /// <summary>
    /// Gets the ResourceManager object for the strings in this project.
    /// </summary>
    public static System.Resources.ResourceManager ResourceManager
    {
      get { return DesignStrings._rm; }
      set { DesignStrings._rm = value; }
    }

    /// <summary>
    /// Gets the culture to use.
    /// </summary>
    public static System.Globalization.CultureInfo UICulture
    {
      get
      {
        // Takes the current UI culture the first time it is read and keeps it from then on.
        if (DesignStrings._ci == null)
        {
          DesignStrings._ci = System.Globalization.CultureInfo.CurrentUICulture;
        }

        return DesignStrings._ci;
      }
    }

    /// <summary>
    /// Gets the localized text of the About designer verb.
    /// <para>Plain value: "About C1PdfDocument"</para>
    /// </summary>
    public static string AboutPdfDocument
    {
      // The name of the calling property is the resource key; the literal text is returned when no
      // resource is found.
      get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About C1PdfDocument"); }
    } 
  }
}
