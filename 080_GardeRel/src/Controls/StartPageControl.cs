using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using GardeRel.Classes;
using C1.Win.C1Themes;
using C1.Util.Licensing;
using System.IO;

namespace GardeRel.Controls
{
    /// <summary>
    /// Startup wizard page for Theme Designer, a board with links to create/open themes,
    /// "about", "online help", the vendor site and a list of Recent Themes.
    /// </summary>
	public partial class StartPageControl : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public StartPageControl() :
            base()
        {
            InitializeComponent();
            // The version comes from the assembly that defines MainForm, so the label shows that
            // assembly's version.
            Version v = System.Reflection.Assembly.GetAssembly(typeof(MainForm)).GetName().Version;
            this.lblVersion.Text = string.Format(Strings.StartPageControl.VersionFmt, v);
            // These indices follow the page and link order built in InitializeComponent: page 0 is
            // open/create, page 1 is recent themes and page 2 is information. Reordering pages
            // there breaks these lines and RefreshRecentLinks.
            this.c1TopicBar1.Pages[0].Text = Strings.StartPageControl.OpenCreateTheme;
            this.c1TopicBar1.Pages[0].Links[0].Text = Strings.StartPageControl.CreateNewTheme;
            this.c1TopicBar1.Pages[0].Links[1].Text = Strings.StartPageControl.OpenExistingTheme;
            this.c1TopicBar1.Pages[1].Text = Strings.StartPageControl.RecentThemes;
            this.c1TopicBar1.Pages[2].Text = Strings.StartPageControl.Information;
            this.c1TopicBar1.Pages[2].Links[0].Text = Strings.StartPageControl.About;
            this.c1TopicBar1.Pages[2].Links[1].Text = Strings.StartPageControl.ReadOnlineHelp;
            this.c1TopicBar1.Pages[2].Links[2].Text = Strings.StartPageControl.VisitVelteNor;
            C1ThemeController.ApplyThemeToControlTree((Control)this.c1TopicBar1, DesignerData.DesignerTheme, null, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DesignerData.RecentFilesChanged += OnRecentFilesChanged;
            Disposed += OnControlDisposed;
            RefreshRecentLinks();
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            DesignerData.RecentFilesChanged -= OnRecentFilesChanged;
        }

       private void OnRecentFilesChanged(object sender, EventArgs e)
        {
            RefreshRecentLinks();
        }

        /// <summary>
        /// Rebuilds page 1 from RecentFiles on every call, and a null list leaves the page empty.
        /// Each link's tag is the full path, which LinkClick later passes to OpenRecent.
        /// </summary>
        private void RefreshRecentLinks()
        {
            // Layout is suspended so adding many links lays out once, and PerformLayout then
            // forces that single pass.
            this.c1TopicBar1.SuspendLayout();
            this.c1TopicBar1.Pages[1].Links.Clear();
            List<string> lst = RecentFiles;
            if (lst != null)
            {
                foreach (string f in lst)
                {
                    this.c1TopicBar1.Pages[1].Links.Add(
                        new C1.Win.CalviNix.C1TopicLink(Path.GetFileName(f), f, -1, f));
                }
            }
            this.c1TopicBar1.ResumeLayout();
            this.c1TopicBar1.PerformLayout();
        }

        private void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
        {
            // Done must be assigned before the handler raises AfterThemeAction, or this call
            // throws.
            Done(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets ThemeHandler on which this wizard operates.
        /// </summary>
        public ThemeHandler ThemeHandler
        {
            get
            {
                return _themeHandler;
            }
            set
            {
                // Assigning the same handler returns early so the hook is not added twice. A
                // replaced handler loses its hook first, so only the current handler can close the
                // page.
                if (_themeHandler == value)
                    return;
                if (_themeHandler != null)
                    _themeHandler.AfterThemeAction -= OnAfterThemeAction;
                _themeHandler = value;
                if (_themeHandler != null)
                    _themeHandler.AfterThemeAction += OnAfterThemeAction;
            }
        }
        private ThemeHandler _themeHandler;

        /// <summary>
        /// List of recent file paths to display. Could be set to null.
        /// </summary>
        public List<string> RecentFiles { get; set; }

        /// <summary>
        /// Called when the wizard should be closed.
        /// </summary>
        public EventHandler Done;
        /// <summary>
        /// Called when the wizard asks for a create new theme.
        /// </summary>
        public Func<bool> CreateTheme;
        /// <summary>
        /// Called when the wizard asks for a open theme.
        /// </summary>
        public Func<bool> OpenTheme;
        /// <summary>
        /// Called when the wizard asks for opening a recent file.
        /// </summary>
        public Func<string, bool> OpenRecent;

        private void c1TopicBar1_LinkClick(object sender, C1.Win.CalviNix.C1TopicBarClickEventArgs e)
        {
            // The colon-prefixed tags are the fixed links from InitializeComponent. Any other tag,
            // including null, is treated as a recent file path.
            switch (e.Link.Tag as string)
            {
                case ":tagNewTheme":
                    CreateTheme();
                    break;
                case ":tagOpenTheme":
                    OpenTheme();
                    break;
                case ":tagAbout":
                    new AppAboutForm(Strings.MainForm.NameInAboutBox).ShowDialog();
                    break;
                case ":tagOnlineDocs":
                    Process.Start(Strings.Urls.OnlineHelp);
                    break;
                case ":tagWwwC1Com":
                    Process.Start("http://www.vendor.example/");
                    break;
                default:
                    // When OpenRecent reports failure, the links are rebuilt from RecentFiles so
                    // that any change the callback made to that list becomes visible.
                    bool ok = OpenRecent(e.Link.Tag as string);
                    if (!ok)
                        RefreshRecentLinks();
                    break;
            }
        }
    }
}
