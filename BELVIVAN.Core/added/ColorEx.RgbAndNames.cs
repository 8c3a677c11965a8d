// Members of the WPF edition's ColorEx that 127's RPL reader calls (ColorRec) and 180's WinUI file does not hold.
using System.Reflection;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    internal static partial class ColorEx
    {
        public static Color FromRgb(byte r, byte g, byte b)
        {
            return Color.FromRgb(r, g, b);
        }

        /// <summary>
        /// Looks the name up among the named colours of <see cref="Colors"/>, ignoring case; leaves color as it is
        /// when no colour has that name.
        /// </summary>
        public static bool TryGetColorByName(string name, ref Color color)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            var property = typeof(Colors).GetProperty(name.Trim(), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (property == null || property.PropertyType != typeof(Color))
                return false;
            color = (Color)property.GetValue(null, null);
            return true;
        }
    }
}
