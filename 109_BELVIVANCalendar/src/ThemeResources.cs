using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Abstract class representing values and parts from themed style.
    /// </summary>
    /// <remarks>
    /// Each Theme should contain class derived from it containing
    /// theme specific values.
    /// </remarks>
    public abstract class ThemeResources
    {
        private ResourceDictionary _theme;


        public abstract void RefreshResources();

        public abstract object TryFindThemeResource(object key);

        /// <summary>
        /// Setting the theme always triggers RefreshResources, even when the value is null or the
        /// same dictionary.
        /// </summary>
        public virtual ResourceDictionary Theme
        {
            get { return _theme; }
            set
            {
                _theme = value;
                if (_theme != null)
                {
                    // Reading each value forces deferred XAML resources to be created now instead
                    // of on first lookup.
                    foreach (DictionaryEntry e in _theme)
                    {
                        // this loops forces style preloading.
                        var _ = e.Value;
                    }
                }
                RefreshResources();
            }
        }

        /// <summary>
        /// Tries to find resource associated with current application by key.
        /// </summary>
        /// <param name="key"> Key specifies the resource to find. </param>
        /// <returns> Resource associated with key or Nothing if not found. </returns>
        public static object TryFindResource(object key)
        {
            // A new element not in any tree finds only application and system resources.
            return new FrameworkElement().TryFindResource(key);
        }

        /// <summary>
        /// Return the resource with the given resource identifier.
        /// </summary>
        /// <param name="resourceId"> Resource identifier. </param>
        /// <returns> The resource with the given resource identifier. </returns>
        /// <remarks>
        /// It's akin to <see cref="TryFindResource"/> except it's type aware.
        /// </remarks>
        public object TryFindComponentResourceKey(Type type, string resourceId)
        {
            //Define keys for styles of properties holders
            var styleKey = new ComponentResourceKey(type, resourceId);

            // Looks for the type-scoped key first, then the plain id string.
            return TryFindThemeResource(styleKey) ?? TryFindThemeResource(resourceId);
        }
    }
}
