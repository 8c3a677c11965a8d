/*
 * Hosts a preview window that puts grid, schedule and chart primitives in the main docking tab and
 * ties them to a settings panel, a ribbon, a nav bar and a status bar. OnLoad gives the settings
 * panel and the ribbon references to the same primitive instances and links the nav bar calendar
 * to the schedule, so these panels act on the controls shown in cdtMain. The two selection
 * handlers mirror a choice made on one side to the other side and to the ribbon. They wrap that
 * work in BeginUpdate/EndUpdate and return at once while UpdateLocked is set. The theme comes from
 * the ThemeHandler assigned through IPreviewForm.
 */
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel.Classes;
using GardeRel.Forms;
using C1.Util.Win;

namespace GardeRel.PreviewForm
{
    public partial class C1RibbonBasedPreviewForm : BaseRibbonForm, IPreviewForm
    {
        /// <summary>
        /// Set only through IPreviewForm.ThemeHandler. If it is null, or its Theme is null, OnLoad
        /// and the ribbon refresh skip theming.
        /// </summary>
        private ThemeHandler _themeHandler;
        
        public C1RibbonBasedPreviewForm()
        {
            InitializeComponent();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // A close by the user is cancelled and the form is only hidden, so the same instance
            // and its state stay alive to be shown again; base runs first so FormClosing
            // subscribers still see the close request.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // Every primitive reference is handed over here, not in the designer code, so the
            // settings panel and ribbon have no targets until the form loads.
            c1NavBarPrimitive1.Calendar.Schedule = c1SchedulePrimitive1.Schedule;
            c1SettingPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1SettingPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1SettingPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1SettingPrimitive1.C1Chart = c1ChartPrimitive1;
            c1RibbonPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1RibbonPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1RibbonPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1RibbonPrimitive1.C1Chart = c1ChartPrimitive1;
            // This is the same nav bar index the selection handlers set when the schedule page or
            // tab is chosen.
            c1NavBarPrimitive1.SelectedIndex = 1;
            // The theme is applied only if a handler with a theme was assigned before load.
            // Otherwise the form keeps its designer appearance.
            if (this._themeHandler != null && this._themeHandler.Theme != null)
            {
                this.ApplyTheme(this._themeHandler.Theme);
            }
        }
        /// <summary>
        /// Themes every part, then recreates the window handle if one exists. The public
        /// ApplyTheme, called on load and on refresh, does not recreate the handle.
        /// </summary>
        void IPreviewForm.ApplyTheme(C1Theme theme)
        {
            this.ApplyTheme(theme);
            if (this.IsHandleCreated)
            {
                this.RecreateHandle();
            }
        }

        public void ApplyTheme(C1Theme theme) {
            // Redraw of this window is locked while each part is themed and released by passing
            // IntPtr.Zero. Each docking tab is themed before the primitives on its pages.
            Win32.LockWindowUpdate(this.Handle);
            this.ThemeChanged(theme);
            this.c1NavBarPrimitive1.ApplyTheme(theme);
            this.cdtRight.ThemeChanged(theme);
            this.c1SettingPrimitive1.ApplyTheme(theme);
            this.c1OutBarPrimitive1.ApplyTheme(theme);
            this.cdtBottom.ThemeChanged(theme);
            this.galdaZoPrimitive1.ApplyTheme(theme);
            this.cdtMain.ThemeChanged(theme);
            this.c1FlexGridPrimitive1.ApplyTheme(theme);
            this.c1TrueDBGridPrimitive1.ApplyTheme(theme);
            this.c1SchedulePrimitive1.ApplyTheme(theme);
            this.c1ChartPrimitive1.ApplyTheme(theme);
            this.c1RibbonPrimitive1.ApplyTheme(theme);
            this.c1StatusBarPrimitive1.ApplyTheme(theme);

            Win32.LockWindowUpdate(System.IntPtr.Zero);
        }

        ThemeHandler IPreviewForm.ThemeHandler
        {
            get
            {
                return this._themeHandler;
            }
            set
            {
                this._themeHandler = value;
            }
        }
        #region Synhronizing Settings selection

        /// <summary>
        /// Maps the chosen settings page to the matching main tab and ribbon settings type. A page
        /// that matches none of the four leaves everything unchanged. Only the schedule page also
        /// resets the nav bar index.
        /// </summary>
        private void c1SettingPrimitive1_SelectedPageChanged(object sender, System.EventArgs e)
        {
            if (this.UpdateLocked) return;
            this.BeginUpdate();
            if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1FlexGridPage){
                cdtMain.SelectedTab = cdtpC1FlexGrid;
                c1RibbonPrimitive1.SelectedSettings = GardeRel.Controls.PreviewPrimitives.SettingsType.C1FlexGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1TrueDBGridPage){
                cdtMain.SelectedTab = cdtpC1TrueDBGrid;
                c1RibbonPrimitive1.SelectedSettings = GardeRel.Controls.PreviewPrimitives.SettingsType.C1TrueDBGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1SchedulePage){
                cdtMain.SelectedTab = cdtpSchedule;
                c1RibbonPrimitive1.SelectedSettings = GardeRel.Controls.PreviewPrimitives.SettingsType.C1Schedule;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
                c1NavBarPrimitive1.SelectedIndex = 1;
            }else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1ChartPage){
                cdtMain.SelectedTab = cdtpC1Chart;
                c1RibbonPrimitive1.SelectedSettings = GardeRel.Controls.PreviewPrimitives.SettingsType.C1Chart;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            this.EndUpdate();
        }

        /// <summary>
        /// This is the reverse mapping of the settings-page handler: the selected main tab picks
        /// the settings page and ribbon type. A tab that matches none of the four changes nothing.
        /// </summary>
        private void cdtMain_SelectedTabChanged(object sender, System.EventArgs e)
        {
            if (this.UpdateLocked) return;
            this.BeginUpdate();
            if (cdtMain.SelectedTab == cdtpC1FlexGrid){
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1FlexGridPage;
                c1RibbonPrimitive1.SelectedSettings = GardeRel.Controls.PreviewPrimitives.SettingsType.C1FlexGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }else if (cdtMain.SelectedTab == cdtpC1TrueDBGrid){
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1TrueDBGridPage;
                c1RibbonPrimitive1.SelectedSettings = GardeRel.Controls.PreviewPrimitives.SettingsType.C1TrueDBGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }else if (cdtMain.SelectedTab == cdtpSchedule){
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1SchedulePage;
                c1RibbonPrimitive1.SelectedSettings = GardeRel.Controls.PreviewPrimitives.SettingsType.C1Schedule;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
                c1NavBarPrimitive1.SelectedIndex = 1;
            }else if (cdtMain.SelectedTab == cdtpC1Chart){
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1ChartPage;
                c1RibbonPrimitive1.SelectedSettings = GardeRel.Controls.PreviewPrimitives.SettingsType.C1Chart;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            this.EndUpdate();
        }

        #endregion

        #region Synchronizong settings properties

        /// <summary>
        /// Edits in the settings panel make the ribbon reread its properties.
        /// c1RibbonPrimitive1_PropertiesChanged does the same in the other direction, and both skip
        /// while UpdateLocked is set.
        /// </summary>
        private void c1SettingPrimitive1_PropertiesChanged(object sender, System.EventArgs e)
        {
            if (this.UpdateLocked) return;
            c1RibbonPrimitive1.UpdateProperties();
        }

        #endregion
        
        /// <summary>
        /// Re-applies the current theme through the public ApplyTheme, so the window handle is not
        /// recreated here.
        /// </summary>
        private void c1RibbonPrimitive1_RefreshClick(object sender, System.EventArgs e)
        {
            if (this._themeHandler != null && this._themeHandler.Theme != null)
            {
                this.ApplyTheme(this._themeHandler.Theme);
            }
        }
        private void c1RibbonPrimitive1_PropertiesChanged(object sender, System.EventArgs e)
        {
            if (this.UpdateLocked) return;
            c1SettingPrimitive1.UpdateProperties();
        }
    }
}
