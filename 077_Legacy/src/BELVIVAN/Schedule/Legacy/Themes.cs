/*
 * Exposes four built-in control themes as static properties, each loading its XAML resource
 * dictionary from the executing assembly on first access and caching it in a private static field.
 * Every getter follows the same path: check the field, call LoadTheme with the theme name if it is
 * null, then return the cached instance, so repeated reads share one dictionary.
 */
using System;
using System.Reflection;
using System.Windows;

namespace BELVIVAN.Schedule.Legacy
{
    /// <summary>
    /// This class contains built-in themes for controls.
    /// </summary>
    public static class Themes
    {
        /// <summary>
        /// Each field stays null until its property is first read.
        /// </summary>
        private static ResourceDictionary _duskBlue;
        private static ResourceDictionary _duskGreen;
        private static ResourceDictionary _vista;
        private static ResourceDictionary _mediaPlayer;

        /// <summary>
        /// Theme named "DuskBlue".
        /// </summary>
        public static ResourceDictionary DuskBlue
        {
            get
            {
                // If LoadTheme throws, the field stays null and the next read tries again.
                if(_duskBlue == null)
                {
                    _duskBlue = LoadTheme("DuskBlue");
                }
                return _duskBlue;
            }
        }

        /// <summary>
        /// Theme named "DuskGreen".
        /// </summary>
        public static ResourceDictionary DuskGreen
        {
            get
            {
                if (_duskGreen == null)
                {
                    _duskGreen = LoadTheme("DuskGreen");
                }
                return _duskGreen;
            }
        }

        /// <summary>
        /// Theme named "Vista".
        /// </summary>
        public static ResourceDictionary Vista
        {
            get
            {
                if (_vista == null)
                {
                    _vista = LoadTheme("Vista");
                }
                return _vista;
            }
        }

        /// <summary>
        /// Theme named "MediaPlayer".
        /// </summary>
        public static ResourceDictionary MediaPlayer
        {
            get
            {
                if (_mediaPlayer == null)
                {
                    _mediaPlayer = LoadTheme("MediaPlayer");
                }
                return _mediaPlayer;
            }
        }

        private static ResourceDictionary LoadTheme(string themeName)
        {
            // For "Vista" this builds "<assembly full name>;component/themes/Vista.xaml", and
            // setting Source loads that XAML at once.
            return new ResourceDictionary { Source = new Uri(Assembly.GetExecutingAssembly().FullName + ";component/themes/" + themeName + ".xaml", UriKind.RelativeOrAbsolute) };
        }
    }
}
