/*
 * Holds four integer corner values for a docking tab style: tab, button, caption and unpinned.
 * Each starts at zero and can be replaced through its setter or by reading a theme. The theme keys
 * are built from the path given at construction, so one class serves any style root.
 */
namespace C1.Win.Command.Docking.Style
{
    internal sealed class CornersStyle : ICorners
    {
        private const int DefaultTabCorner = 0;
        private const int DefaultCaptionCorner = 0;
        private const int DefaultButtonCorner = 0;
        private const int DefaultUnpinnedCorner = 0;

        private int _tabCorner;
        private int _buttonCorner;
        private int _captionCorner;
        private int _unpinnedCorner;

        public CornersStyle(string rootPath, string name)
        {
            // Name joins the root and the name with a backslash. For example, root "R" and name
            // "Corner" give "R\Corner". It prefixes every theme key and is what ToString returns.
            Name = rootPath + "\\" + name;
            _tabCorner = DefaultTabCorner;
            _buttonCorner = DefaultButtonCorner;
            _captionCorner = DefaultCaptionCorner;
            _unpinnedCorner = DefaultUnpinnedCorner;
        }

        public string Name { get; private set; }

        public int Tab
        {
            get
            {
                return _tabCorner;
            }
            set
            {
                _tabCorner = value;
            }
        }

        public int Button
        {
            get
            {
                return _buttonCorner;
            }
            set
            {
                _buttonCorner = value;
            }
        }

        public int Caption
        {
            get
            {
                return _captionCorner;
            }
            set
            {
                _captionCorner = value;
            }
        }

        public int Unpinned
        {
            get
            {
                return _unpinnedCorner;
            }
            set
            {
                _unpinnedCorner = value;
            }
        }

        /// <summary>
        /// Each value is looked up under Name plus a suffix such as "\Tab", with zero passed as the
        /// fallback. Loading therefore overwrites any value set earlier through the properties.
        /// </summary>
        internal void LoadTheme(ICommandThemeProxy themeProxy)
        {
            _tabCorner = themeProxy.GetInt(Name + "\\Tab", DefaultTabCorner);
            _captionCorner = themeProxy.GetInt(Name + "\\Caption", DefaultCaptionCorner);
            _buttonCorner = themeProxy.GetInt(Name + "\\Button", DefaultButtonCorner);
            _unpinnedCorner = themeProxy.GetInt(Name + "\\Unpinned", DefaultUnpinnedCorner);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
