/*
 * Builds a start page with localized captions, a version line, links to recent files, and three
 * section panels that collapse to their caption height when the caption is clicked. The control
 * carries out no theme work itself: the host supplies RecentFiles and the CreateTheme, OpenTheme
 * and OpenRecent delegates, and Done is raised when the assigned ThemeHandler fires
 * AfterThemeAction. OnLoad does all the wiring. It subscribes to the static RecentFilesChanged
 * event, builds the recent links, records each panel's expanded height through SetPanels, and
 * attaches the click handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GardeRel.Classes;

namespace GardeRel.Controls
{
    public partial class StartPageControl : UserControl
    {
        private ThemeHandler _themeHandler;
        private List<PanelItem> _panels = new List<PanelItem>();

        public StartPageControl()
        {
            InitializeComponent();
            // The version is read from the assembly that contains MainForm and is then formatted
            // through VersionFmt.
            System.Version _version = System.Reflection.Assembly.GetAssembly(typeof(MainForm)).GetName().Version;

            lblVersion.Text = String.Format(Strings.StartPageControl.VersionFmt, _version);
            lblOpenCreateTheme.Text = Strings.StartPageControl.OpenCreateTheme;
            lblRecentThemes.Text = Strings.StartPageControl.RecentThemes;
            lblInfo.Text = Strings.StartPageControl.Information;
            lnkCreateNewTheme.Text = Strings.StartPageControl.CreateNewTheme;
            lnkOpenTheme.Text = Strings.StartPageControl.OpenExistingTheme;
            lnkAbout.Text = Strings.StartPageControl.About;
            lnkReadHelp.Text = Strings.StartPageControl.ReadOnlineHelp;
            lnkVisit.Text = Strings.StartPageControl.VisitVelteNor;
        }

        public void SetPanels()
        {
            // Clearing first means a repeated call replaces the three entries instead of adding
            // more. Each entry stores the panel's current height as its expanded height, so this
            // should run while all panels are expanded.
            _panels.Clear();
            _panels.Add(new PanelItem() { HostPanel = pnlOpenCreateTheme, MaximizedHeight = pnlOpenCreateTheme.Height });
            _panels.Add(new PanelItem() { HostPanel = pnlRecentThemes, MaximizedHeight = pnlRecentThemes.Height });
            _panels.Add(new PanelItem() { HostPanel = pnlInfo, MaximizedHeight = pnlInfo.Height });
        }

        /// <summary>
        /// Only the entry whose host panel is the clicked caption's parent is toggled. For example,
        /// clicking lblRecentThemes on the expanded 150-pixel pnlRecentThemes shrinks it to the
        /// caption's 32 pixels and shows Collapse16. Clicking again restores 150 and Expand16. If
        /// SetPanels has not run, the list is empty and nothing changes.
        /// </summary>
        private void LabelCaption_Click(object sender, EventArgs e)
        {
            Label label = sender as Label;
            if (label == null) return;

            Panel panel = label.Parent as Panel;
            foreach (PanelItem item in _panels)
            {
                // The designer adds each caption label to its panel first, which makes Controls[0]
                // the caption.
                Label lauch = (item.HostPanel.Controls[0] as Label);
                if (lauch == null ||  item.HostPanel != panel)
                    continue;

                if (item.IsCollapsed)
                {
                    panel.Height = item.MaximizedHeight;
                    item.IsCollapsed = false;
                    lauch.Image = global::GardeRel.Properties.Resources.Expand16;
                }
                else
                {
                    panel.Height = lauch.Height;
                    item.IsCollapsed = true;
                    lauch.Image = global::GardeRel.Properties.Resources.Collapse16;
                }
            }
        }

        /// <summary>
        /// The action is chosen by the control's Name string, so a link renamed in the designer
        /// falls through to the default branch. That branch only rebuilds the recent links. The
        /// bool results of CreateTheme and OpenTheme are ignored.
        /// </summary>
        private void LinkLabel_Click(object sender, EventArgs e)
        {
            LinkLabel link = sender as LinkLabel;
            if (link == null) return;
            switch (link.Name)
            {
                case "lnkCreateNewTheme":
                    CreateTheme();
                    break;
                case "lnkOpenTheme":
                    OpenTheme();
                    break;
                case "lnkAbout":
                    new C1.Util.Licensing.AppAboutForm(Strings.MainForm.NameInAboutBox).ShowDialog();
                    break;
                case "lnkReadHelp":
                    // With UseShellExecute set to true, the shell opens the URL in the default
                    // browser instead of trying to run it as an executable.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo{FileName = Strings.Urls.OnlineHelp, UseShellExecute = true});
                    break;
                case "lnkVisit":
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = "http://www.veltenor.com/", UseShellExecute = true });
                    break;
                default:
                    RefreshRecentLinks();
                    break;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The handler is removed when this control is disposed, so the static event does not
            // keep it reachable.
            DesignerData.RecentFilesChanged -= OnRecentFilesChanged;
            // Removing the handler before adding it keeps a second OnLoad from attaching it twice.
            DesignerData.RecentFilesChanged += OnRecentFilesChanged;
            Disposed -= OnControlDisposed;
            Disposed += OnControlDisposed;
            RefreshRecentLinks();

            // Heights are captured here, after the designer has laid out the panels and before any
            // panel can be collapsed.
            SetPanels();
            lblOpenCreateTheme.Click += LabelCaption_Click;
            lblRecentThemes.Click += LabelCaption_Click;
            lblInfo.Click += LabelCaption_Click;

            lnkCreateNewTheme.Click += LinkLabel_Click;
            lnkOpenTheme.Click += LinkLabel_Click;
            lnkAbout.Click += LinkLabel_Click;
            lnkReadHelp.Click += LinkLabel_Click;
            lnkVisit.Click += LinkLabel_Click;
            tlpRecentThemes.HorizontalScroll.Visible = false;
            // The right padding reserves the scroll bar's width plus 2 pixels, so the links do not
            // sit under the vertical scroll bar.
            tlpRecentThemes.Padding = new Padding(0, 0, SystemInformation.VerticalScrollBarWidth + 2, 0);
            tlpRecentThemes.VerticalScroll.Visible = true;
        }

        private void OnRecentFilesChanged(object sender, EventArgs e)
        {
            RefreshRecentLinks();
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            DesignerData.RecentFilesChanged -= OnRecentFilesChanged;
        }

        /// <summary>
        /// Rebuilds the list from scratch with one link per path: the text is the file name and the
        /// Tag is the full path. A null RecentFiles leaves the table empty.
        /// </summary>
        private void RefreshRecentLinks()
        {
            this.tlpRecentThemes.Controls.Clear();
            if (RecentFiles != null)
            {
                for (int row = 0; row < RecentFiles.Count; row += 1)
                {                    
                    LinkLabel linkLabel = new LinkLabel() { 
                    Text = System.IO.Path.GetFileName(RecentFiles[row]),
                    Tag = RecentFiles[row],
                    AutoSize = false,
                    Width = 290,
                    AutoEllipsis = true,
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    Margin = new Padding(10,10,0,0),
                    LinkBehavior = LinkBehavior.NeverUnderline,
                    LinkColor = SystemColors.WindowText};

                    linkLabel.Click += RecentFileLinkLabel_Click;
                    // Only the last link gets a 10-pixel bottom margin. With three files, rows 0
                    // and 1 keep the top-only margin and row 2 gains space below it.
                    if (row == RecentFiles.Count - 1)
                    {
                        linkLabel.Margin = new Padding(10, 10, 0, 10);
                    }
                    tlpRecentThemes.Controls.Add(linkLabel);                    
                }
            }
        }

        private void RecentFileLinkLabel_Click(object sender, EventArgs e)
        {
            LinkLabel link = sender as LinkLabel;

            if (link == null) return;

            // The full path stored in Tag when the link was built is passed to the host's
            // OpenRecent delegate.
            OpenRecent(link.Tag.ToString());
        }

        void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
        {
            Done(this, EventArgs.Empty);
        }

        public ThemeHandler ThemeHandler
        {
            get { return _themeHandler; }
            // The early return for the same handler avoids subscribing twice. Otherwise the
            // AfterThemeAction subscription moves from the old handler to the new one, and either
            // side may be null.
            set {
                if (_themeHandler == value)
                    return;

                if (_themeHandler != null) {
                    _themeHandler.AfterThemeAction -= OnAfterThemeAction;
                }
                _themeHandler = value;
                if (_themeHandler != null)
                {
                    _themeHandler.AfterThemeAction += OnAfterThemeAction;
                }
            }
        }

        public EventHandler Done;

        public List<string> RecentFiles { get; set; }

        public Func<bool> CreateTheme;

        public Func<bool> OpenTheme;

        public Func<string, bool> OpenRecent;

        /// <summary>
        /// Holds one section panel's collapse state together with the height it returns to when
        /// expanded.
        /// </summary>
        private class PanelItem
        {
            public Panel HostPanel
            {
                get;
                set;
            }

            public bool IsCollapsed
            {
                get;
                set;
            }

            public int MaximizedHeight
            {
                get;
                set;
            }
        }
    }
}
