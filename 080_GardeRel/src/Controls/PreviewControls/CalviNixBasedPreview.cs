/*
 * Hosts a themed preview built from a top toolbar dock, a left navigation bar, a right settings
 * and outbar panel, and a main tab control with four preview primitives. OnLoad hands the same
 * four primitives to both the settings panel and the main menu, so both edit the same controls.
 * The main tab and the settings page are kept in step in both directions. Each programmatic change
 * is wrapped in BeginUpdate/EndUpdate, and each handler returns early while UpdateLocked is true,
 * so one change does not set off the other side again.
 */
using System;
using System.Windows.Forms;

namespace GardeRel.Controls.PreviewControls
{
    /// <summary>
    /// Summary description for CalviNixBasedPreview.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class CalviNixBasedPreview : ThemePreviewBase
    {
        public CalviNixBasedPreview()
        {
            // This call is required by the Windows.Forms Designer.

            InitializeComponent();
            // Runs after InitializeComponent because the child controls must exist before their
            // text can be localized from the Strings type.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this,
                typeof(CalviNixBasedPreview));
        }

        /// <summary>
        /// A selected tab that matches none of the four pages leaves the settings page as it was.
        /// </summary>
        void ActivateControlsForCurrentMainTab()
        {
            // Without this bracket, setting SelectedPage would raise SelectedPageChanged and try
            // to reselect the main tab.
            BeginUpdate();
            if (cdtMain.SelectedTab == cdtpC1FlexGrid)
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1FlexGridPage;
            else if (cdtMain.SelectedTab == cdtpC1TrueDBGrid)
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1TrueDBGridPage;
            else if (cdtMain.SelectedTab == cdtpSchedule)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1SchedulePage;
                // Only the schedule tab also moves the nav bar, to index 1.
                c1NavBarPrimitiveNew1.SelectedIndex = 1;
            }
            else if (cdtMain.SelectedTab == cdtpC1Chart)
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1ChartPage;
            EndUpdate();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The nav bar calendar is given the schedule primitive's own Schedule, so both show
            // the same data.
            c1NavBarPrimitiveNew1.Calendar.Schedule = c1SchedulePrimitive1.Schedule;
            c1SettingPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1SettingPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1SettingPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1SettingPrimitive1.C1Chart = c1ChartPrimitive1;
            c1MainMenuPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1MainMenuPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1MainMenuPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1MainMenuPrimitive1.C1Chart = c1ChartPrimitive1;
        }

        public override void ApplyTheme()
        {
            base.ApplyTheme();

            // The theme goes to the whole control tree first, then to each listed primitive
            // through its own ApplyTheme.
            var theme = Theme;
            C1.Win.C1Themes.C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
            c1MainMenuPrimitive1.ApplyTheme(theme);
            c1NavBarPrimitiveNew1.ApplyTheme(theme);
            c1OutBarPrimitive1.ApplyTheme(theme);
            c1FlexGridPrimitive1.ApplyTheme(theme);
            c1TrueDBGridPrimitive1.ApplyTheme(theme);
            c1SchedulePrimitive1.ApplyTheme(theme);
            c1SettingPrimitive1.ApplyTheme(theme);
            c1ChartPrimitive1.ApplyTheme(theme);
        }

        /// <summary>
        /// The raw string last assigned to Params; it is kept even when it does not parse.
        /// </summary>
        string _params;

        public override string Params
        {
            get
            {
                return _params;
            }
            set
            {
                // Assigning the same string again is ignored, so the tab the user picked is not
                // reset.
                if (_params == value)
                    return;

                _params = value;

                int index;
                // A null or non-numeric value such as "abc" is stored but selects nothing; "2"
                // sets cdtMain.SelectedIndex to 2.
                if (_params != null && int.TryParse(_params, out index))
                {
                    BeginUpdate();
                    cdtMain.SelectedIndex = index;
                    // Called directly because cdtMain_SelectedTabChanged returns early while
                    // UpdateLocked is true.
                    ActivateControlsForCurrentMainTab();
                    EndUpdate();
                }
            }
        }

        #region Create captions and tooltips

        /// <summary>
        /// Gets the CalviNixBasedPreview caption.
        /// </summary>
        /// <value>CalviNixBasedPreview caption.</value>
        public static string Caption //static protects propertiesgrid from catching property
        {
            get
            {
                return Strings.CalviNixBasedPreview.Caption;
            }
        }

        /// <summary>
        /// Gets the CalviNixBasedPreview tooltip.
        /// </summary>
        /// <value>CalviNixBasedPreview tooltip.</value>
        public static string Tooltip //static protects propertiesgrid from catching property
        {
            get { return Strings.CalviNixBasedPreview.Tooltip; }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Mirrors ActivateControlsForCurrentMainTab in reverse: it maps the settings page to its
        /// main tab, and the schedule page also moves the nav bar to index 1.
        /// </summary>
        private void c1SettingPrimitive1_SelectedPageChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            BeginUpdate();
            if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1FlexGridPage)
                cdtMain.SelectedTab = cdtpC1FlexGrid;
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1TrueDBGridPage)
                cdtMain.SelectedTab = cdtpC1TrueDBGrid;
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1SchedulePage)
            {
                cdtMain.SelectedTab = cdtpSchedule;
                c1NavBarPrimitiveNew1.SelectedIndex = 1; 
            }
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1ChartPage)
                cdtMain.SelectedTab = cdtpC1Chart;
            EndUpdate();
        }

        private void cdtMain_SelectedTabChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            ActivateControlsForCurrentMainTab();
        }

        private void c1SettingPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            // Property edits in the settings panel are pushed to the main menu.
            // c1MainMenuPrimitive1_PropertiesChanged does the reverse.
            c1MainMenuPrimitive1.UpdateProperties();
        }

        private void c1MainMenuPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            c1SettingPrimitive1.UpdateProperties();
        }

        #endregion
    }
}
