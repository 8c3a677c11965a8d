using System;
using System.Resources;
using System.Drawing;
using System.Globalization;

namespace C1.Framework
{
	/// <summary>
	/// Provides strongly-typed access to resources used to maintain consistency
	///  across languages.
	/// </summary>
	/// <typeparam name="T">The class does the real resource access.
	/// It determines the name of the embedded resource file.
	/// </typeparam>
	public class SR<T>
	{
        /// <summary>
        /// No resource is read: the name itself is returned unchanged, so callers get the key text
        /// as the value.
        /// </summary>
        public static string GetString(string name)
        {
            return name;
        }

		/// <summary>
		/// Retrieves the value of the specified string resource.
		///  The resource is looked up by the culture in the current thread.
		/// </summary>
		/// <param name="name">The name of the resource to get.</param>
		/// <param name="args">An <see cref="Object"/> array containing
		/// zero or more objects to format.</param>
		/// <returns>The value of the string resource localized for
		/// the specified culture.</returns>
		public static string GetString(string name, params object[] args)
        {
            // The name is used as the composite format string, so braces in it must be valid
            // placeholders or string.Format throws FormatException.
            return string.Format(name, args);
        }
		
		/// <summary>
		/// Retrieves the value of the string resource localized for
		/// the specified culture.
		/// </summary>
		/// <param name="culture">An object that represents the
		/// culture for which the resource is localized.</param>
		/// <param name="name">The name of the resource to get.</param>
		/// <returns>The value of the string resource localized for
		/// the specified culture.</returns>
		public static string GetString(CultureInfo culture, string name)
        {
            // The culture is ignored here; the name is returned as given.
            return name;
        }

		/// <summary>
        /// Retrieves the value of the string resource localized for
        /// the specified culture.
		/// </summary>
		/// <param name="culture">An object that represents the
		/// culture for which the resource is localized.</param>
		/// <param name="name">The name of the resource to get.</param>
		/// <param name="args">An <see cref="Object"/> array containing
		/// zero or more objects to format.</param>
		/// <returns>The value of the string resource localized for
		/// the specified culture.</returns>
		public static string GetString(CultureInfo culture, string name,
			params object[] args)
		{
            // The culture is not passed to string.Format, so arguments are formatted with the
            // current thread culture.
            return string.Format(name, args);
		}

		/// <summary>
		/// Retrieves the Image of the specified string resource.
		///  The resource is looked up by the culture in the current thread.
		/// </summary>
		/// <remarks>
		/// The image's size should support high DPI resolution. 
		/// For example, if an image's size is 16x16 at 96dpi, 
		/// so its size should be 20x20 if the dpi is changed to 120, 
		/// 35x35 if the dpi is changed to 216.
		/// </remarks>
		/// <param name="resourceName">
		/// The low-dpi normal image's name.
		/// </param>
		/// <returns>
		/// The low-dpi normal image.
		/// </returns>
		public static Image GetImageByHighDpi(string resourceName)
		{
			// Always returns null; callers must handle a missing image.
			return null;;
		}

		/// <summary>
		/// Retrieves the Image of the specified string resource.
		///  The resource is looked up by the culture in the current thread.
		/// </summary>
		/// <param name="resourceName">
		/// The name of the resource to get.
		/// </param>
		/// <returns>The image resource you want returned.</returns>
		public static Image GetImage(string resourceName)
		{
			// Always returns null, whatever name is given.
			return null;
		}
    }
}
