using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;



namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Provides the ability to save and restore a Bitmap to and from a string.
    /// </summary>
    public class BitmapTypeConverter : BaseTypeConverter
    {
        /// <summary>
        /// Converts a string to an object.
        /// </summary>
        /// <param name="str">String to convert.</param>
        /// <returns>The string, or null if it is empty.</returns>
        protected override object ObjFromString(string str)
        {
            // An empty string is read back as null, the counterpart of StringFromObj writing null
            // as "".
            if (str.Length < 1)
                return null;

            // The string is returned as it is, with no Bitmap built from it.
            return str;
        }

        /// <summary>
        /// Converts an object to a string.
        /// </summary>
        /// <param name="o">Object to convert.</param>
        /// <returns>The string.</returns>
        protected override string StringFromObj(object o)
        {
            // Null is written as an empty string so that it round-trips to null through
            // ObjFromString.
            return (o != null) ? o.ToString() : "";
        }
    }
}
