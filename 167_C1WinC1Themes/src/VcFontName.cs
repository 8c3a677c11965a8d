using System.Windows.Forms;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcFontName is a ValueConverter that converts between a font name (string) and a string or reference.
    /// </summary>
    public class VcFontName : ValueConverter
    {
        /// <summary>
        /// Overriden to return true if the specified ThemeItem represents a FontNameProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only a FontNameProp qualifies; a general StringProp is rejected even though a font
            // name is a string.
            return ti is FontNameProp;
        }
    }
}
