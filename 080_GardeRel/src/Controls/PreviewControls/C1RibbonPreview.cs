/*
 * Hosts four sample controls on main docking tabs, with a settings panel and an outbar in a
 * right-hand dock, plus a ribbon, navigation bar and status bar, and keeps the selected main tab,
 * settings page and ribbon settings tab in step. OnLoad hands the sample controls to the settings
 * panel and the ribbon. After that, switching a main tab, a settings page or the Params value
 * re-selects the other two. Property edits in the settings panel and in the ribbon refresh each
 * other. Every event handler returns early while UpdateLocked is true, and the code wraps its own
 * selection changes in BeginUpdate and EndUpdate.
 */
using C1.Win.CalviNix;
using C1.Win.Ribbon;
using GardeRel.Controls.PreviewPrimitives;
using System;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.PreviewControls
{
    [Obfuscation(Exclude = true,ApplyToMembers = true)]
    [DoNotObfuscateType]
    public partial class
        C1Ribbon365Preview :
        ThemePreviewBase
    {
        #region Private

        /// <summary>
        /// Last value given to Params, kept so that assigning the same string again does nothing.
        /// </summary>
        private string _params;
        #endregion

        #region Constructor
        public C1Ribbon365Preview()
         {
             InitializeComponent();
             // Localizes the child controls using resources keyed by C1RibbonBasedPreview, the
             // same type the designer code uses for its resources.
             C1.Win.Localization.StringsManager.LocalizeControl(
                 typeof(Strings), this, typeof(C1RibbonBasedPreview));
         }
        #endregion

        #region Private

        /// <summary>
        /// Maps the selected main tab to the matching settings page and ribbon settings tab; the
        /// schedule tab also sets the navigation bar's SelectedIndex to 1. If no tab matches, only
        /// the BeginUpdate/EndUpdate pair runs.
        /// </summary>
        private void ActivateControlsForCurrentMainTab()
        {
            this.BeginUpdate();
            if (cdtMain.SelectedTab == cdtpC1FlexGrid)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1FlexGridPage;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1FlexGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (cdtMain.SelectedTab == cdtpC1TrueDBGrid)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1TrueDBGridPage;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1TrueDBGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (cdtMain.SelectedTab == cdtpSchedule)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1SchedulePage;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Schedule;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
                this.c1NavBarPrimitive1.SelectedIndex = 1;
            }
            else if (cdtMain.SelectedTab == cdtpC1Chart)
            {
                c1SettingPrimitive1.SelectedPage = c1SettingPrimitive1.C1ChartPage;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Chart;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            this.EndUpdate();
        }

        /// <summary>
        /// Replaces the combo's items with one button per enum member: the name becomes the text
        /// and the boxed enum value becomes the Tag. For enum { A = 0, B = 5 } this gives "A"
        /// tagged A and "B" tagged B.
        /// </summary>
        private void FillItems(RibbonComboBox rcb, Type type)
        {
            rcb.Items.Clear();
            Array vals = Enum.GetValues(type);
            string[] titles = Enum.GetNames(type);
            for (int i = 0; i < vals.Length; i++)
            {
                RibbonButton rb = new RibbonButton(titles[i]);
                rb.Tag = vals.GetValue(i);
                rcb.Items.Add(rb);
            }
        }

        /// <summary>
        /// Selects the first gallery item whose Tag, cast to string, equals v.ToString(); for
        /// example, an enum value Bold matches Tag "Bold". Every Tag must be a string or null, and
        /// the selection stays unchanged when nothing matches.
        /// </summary>
        private void SelectItem(RibbonGallery rg, object v)
        {
            for (int i = 0; i < rg.Items.Count; i++)
            {
                if ((string)rg.Items[i].Tag == v.ToString())
                {
                    rg.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Matches by Tag.Equals, so it finds items built by FillItems from the same enum type; a
        /// boxed value of another type never matches, and the selection stays unchanged.
        /// </summary>
        private void SelectItem(RibbonComboBox rcb, object v)
        {
            for (int i = 0; i < rcb.Items.Count; i++)
            {
                if (rcb.Items[i].Tag.Equals(v))
                {
                    rcb.SelectedIndex = i;
                    break;
                }
            }
        }
        #endregion

        #region Override

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The calendar shares the schedule primitive's Schedule object, so both show the same
            // data.
            c1NavBarPrimitive1.Calendar.Schedule = c1SchedulePrimitive1.Schedule;
            // The settings panel and the ribbon edit these same primitive instances, which lets
            // their PropertiesChanged events describe the same state.
            c1SettingPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1SettingPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1SettingPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1SettingPrimitive1.C1Chart = c1ChartPrimitive1;
            c1RibbonPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1RibbonPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1RibbonPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1RibbonPrimitive1.C1Chart = c1ChartPrimitive1;
        }

        #endregion

        #region Overrides of ThemePreviewControl
        /// <summary>
        /// Reads Theme once, then passes it to the ribbon, status bar and navigation bar, to both
        /// docking tab sets, and to every primitive they host.
        /// </summary>
        public override void ApplyTheme()
        {
            base.ApplyTheme();
            var theme = Theme;
            c1RibbonPrimitive1.ApplyTheme(theme);
            c1StatusBarPrimitive1.ApplyTheme(theme);
            c1NavBarPrimitive1.ApplyTheme(theme);

            cdtRight.ThemeChanged(theme);

            c1SettingPrimitive1.ApplyTheme(theme);
            c1OutBarPrimitive1.ApplyTheme(theme);

            cdtMain.ThemeChanged(theme);
            c1FlexGridPrimitive1.ApplyTheme(theme);
            c1TrueDBGridPrimitive1.ApplyTheme(theme);
            c1SchedulePrimitive1.ApplyTheme(theme);
            c1ChartPrimitive1.ApplyTheme(theme);
        }

        #endregion
        #region Properties

        public static string Caption
        {
            get { return Strings.C1RibbonBasedPreview.Caption; }
        }

        public static string Tooltip
        {
            get { return Strings.C1RibbonBasedPreview.Tooltip; }
        }

        public override string Params
        {
            get { return _params; }
            // The string is read as a main tab index: "2" selects index 2, while null or text such
            // as "abc" is stored without changing the tab.
            set
            {
                if (_params == value)
                    return;
                _params = value;

                int index;
                if (_params != null && int.TryParse(_params, out index))
                {
                    // The tab change happens inside an update block, and the settings page and
                    // ribbon tab are then synced by the direct call below.
                    BeginUpdate();
                    cdtMain.SelectedIndex = index;
                    ActivateControlsForCurrentMainTab();
                    EndUpdate();
                }
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Mirror of ActivateControlsForCurrentMainTab: the settings page drives the main tab, and
        /// the ribbon follows.
        /// </summary>
        private void c1SettingPrimitive1_SelectedPageChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) 
                return;
            BeginUpdate();
            if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1FlexGridPage)
            {
                cdtMain.SelectedTab = cdtpC1FlexGrid;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1FlexGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1TrueDBGridPage)
            {
                cdtMain.SelectedTab = cdtpC1TrueDBGrid;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1TrueDBGrid;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1SchedulePage)
            {
                cdtMain.SelectedTab = cdtpSchedule;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Schedule;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
                c1NavBarPrimitive1.SelectedIndex = 1;

            }
            else if (c1SettingPrimitive1.SelectedPage == c1SettingPrimitive1.C1ChartPage)
            {
                cdtMain.SelectedTab = cdtpC1Chart;
                c1RibbonPrimitive1.SelectedSettings = SettingsType.C1Chart;
                c1RibbonPrimitive1.ShowSelectedSettingsTab();
            }
            EndUpdate();

        }

        /// <summary>
        /// Runs when the main tab changes outside an update block.
        /// </summary>
        private void cdtMain_SelectedTabChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) 
                return;
            ActivateControlsForCurrentMainTab();
        }

        /// <summary>
        /// The settings panel changed a property, so the ribbon re-reads its values; the handler
        /// below does the same in the other direction.
        /// </summary>
        private void c1SettingPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) 
                return;
            c1RibbonPrimitive1.UpdateProperties();
        }

        private void c1RibbonPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) 
                return;
            c1SettingPrimitive1.UpdateProperties();
        }

        #endregion

    }
}
