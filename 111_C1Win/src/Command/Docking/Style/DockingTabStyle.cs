using System.Drawing;
using System.Drawing.Design;
using C1.Win.Command.Docking.Drawing;

namespace C1.Win.Command.Docking.Style
{
    /// <summary>
    /// Represents the docking tab control style.
    /// </summary>
    internal sealed class DockingTabStyle : IDockingTabStyle
    {
        /// <summary>
        /// Theme keys are built under this path, and ToString returns it.
        /// </summary>
        private const string RootPath = "CalviNix\\C1DockingTab";
        
        private readonly TabAreaStyle _tabArea;
        private readonly CaptionsStyle _caption;
        private readonly TabsStyle _tab;
        private readonly TabsStyle _unpinned;
        private readonly CornersStyle _corners;
        private readonly BorderColors _borderColors;

        /// <summary>
        /// Initializes a new instance of the DockingTabStyle class.
        /// </summary>
        /// <param name="fontOwner">Control that provide font.</param>
        public DockingTabStyle(IFontOwner fontOwner)
        {
            _caption = new CaptionsStyle(RootPath, "Caption", fontOwner);
            _tab = new TabsStyle(RootPath, "Tabs", fontOwner);
            _unpinned = new TabsStyle(RootPath, "Unpinned", fontOwner);
            _tabArea = new TabAreaStyle(RootPath, "Tabs\\TabArea");
            _corners = new CornersStyle(RootPath, "Corner");
            _borderColors = new BorderColors(RootPath, "BorderColor");

            // These starting values match the fallbacks used in LoadTheme.
            SizeMode = TabSizeModeEnum.Fit;
            BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Gets or sets the appearance mode for docking tabs.
        /// </summary>
        public TabSizeModeEnum SizeMode { get; set; }

        /// <summary>
        /// Gets or sets the fixed size for <see cref="C1DockingTab">C1DockingTab</see> control.
        /// </summary>
        public Size Size { get; set; }

        /// <summary>
        /// Gets the style for docking tabs of <see cref="C1DockingTab">C1DockingTab</see> control.         
        /// </summary>
        public ITabsStyle Tab
        {
            get { return _tab; }
        }

        /// <summary>
        /// Gets a style for the unpinned <see cref="C1DockingTabPage">docking tab pages</see> of <see cref="C1DockingTab">C1DockingTab</see> control.
        /// </summary>
        public ITabsStyle Unpinned
        {
            get { return _unpinned; }
        }

        /// <summary>
        /// Gets the style for the captions of <see cref="C1DockingTab">C1DockingTab</see> control.         
        /// </summary>
        public ICaptionsStyle Caption
        {
            get { return _caption; }
        }

        /// <summary>
        /// Gets or sets a background color of the area around <see cref="C1DockingTab">C1DockingTab</see> control.
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        /// Gets the style for the area around <see cref="C1DockingTab">C1DockingTab</see> control.         
        /// </summary>
        public ITabAreaStyle TabArea
        {
            get { return _tabArea; }
        }

        /// <summary>
        /// Gets the <see cref="CornersStyle">corners style</see> for the DockingTab.
        /// </summary>
        public ICorners Corners
        {
            get { return _corners; }
        }

        /// <summary>
        /// Gets the border colors for the DockingTab.
        /// </summary>
        public IBorderColors BorderColor
        {
            get { return _borderColors; }
        }

        internal void LoadTheme(ICommandThemeProxy themeProxy)
        {
            _caption.LoadTheme(themeProxy);
            _tab.LoadTheme(themeProxy);
            _unpinned.LoadTheme(themeProxy);
            _tabArea.LoadTheme(themeProxy);
            // When the theme lacks a key, each value falls back to its constructor default; a
            // missing Size gives 0 by 0.
            BackColor = themeProxy.GetColor("CalviNix\\C1DockingTab\\BackColor", SystemColors.Control);
            SizeMode = themeProxy.GetEnum(string.Format("{0}\\SizeMode", RootPath), TabSizeModeEnum.Fit);
            // Size is replaced as a whole from the theme, so any earlier value is overwritten.
            Size = new Size(themeProxy.GetInt(string.Format("{0}\\Size\\Width", RootPath), 0),
                            themeProxy.GetInt(string.Format("{0}\\Size\\Height", RootPath), 0));
            _borderColors.LoadTheme(themeProxy);
            _corners.LoadTheme(themeProxy);
        }

        public override string ToString()
        {
            return RootPath;
        }
    }
}
