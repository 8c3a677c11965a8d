// The property grid's string resources (the strongly typed class of its resource file, which no part holds),
// read from added/Resources.resx under the base name BELVIVAN.PropertyGrid.Resources.Resources.
using System.Globalization;
using System.Resources;

namespace BELVIVAN.PropertyGrid.Resources
{
    /// <summary>
    /// The property grid's localizable strings.
    /// </summary>
    public class Resources
    {
        private static ResourceManager _resourceManager;

        protected Resources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager("BELVIVAN.PropertyGrid.Resources.Resources", typeof(Resources).Assembly);
                }
                return _resourceManager;
            }
        }

        /// <summary>
        /// Gets or sets the culture the strings are read in; null for the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// The label of the button that opens a collection's editor.
        /// </summary>
        public static string AdvancedEditor_Collection
        {
            get { return ResourceManager.GetString("AdvancedEditor_Collection", Culture); }
        }

        /// <summary>
        /// The title of the collection editor's window.
        /// </summary>
        public static string AdvancedEditor_CollectionEditor
        {
            get { return ResourceManager.GetString("AdvancedEditor_CollectionEditor", Culture); }
        }
    }
}

namespace BELVIVAN.PropertyGrid.Localization
{
    // Named by using directives in ColorEditor.cs and PropertyWrapper.cs; no part declares a type in it.
}

namespace BELVIVAN.ListView
{
    // Named by using directives in AdvancedEditor.cs and ColorEditor.cs; no part declares a type in it.
}
