using C1.Util.Win;
using C1.Win.Themes;
using GardeRel.Classes;
using System;
using System.Windows.Forms;

namespace GardeRel.PreviewForm
{
    public partial class C1RibbonBasedPreviewForm : Forms.BaseRibbonForm, IPreviewForm
    {
        // The theme handler object that is used to update the CurrentTheme object based on what is selected in the preview form.
        private ThemeHandler _themeHandler = null;


        public C1RibbonBasedPreviewForm()
        {
            InitializeComponent();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancel the user's close to get hidden insted of closed.
            base.OnFormClosing(e);
            // This is set after the base call, so it overrides any FormClosing handler's choice.
            // The instance stays alive for the next Show.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // This needs to be done since the primitives needs to be initialized with current set theme.
            base.OnLoad(e);
            // The settings panel and the ribbon get the same primitive instances, so changes from
            // either reach the same controls.
            _settingsUserControl.C1FlexGrid = c1FlexGridPrimitive1;
            _settingsUserControl.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            _settingsUserControl.C1Schedule = c1SchedulePrimitive1;
            _settingsUserControl.C1Chart = c1ChartPrimitive1;
            c1RibbonPrimitive1.C1FlexGrid = c1FlexGridPrimitive1;
            c1RibbonPrimitive1.C1TrueDBGrid = c1TrueDBGridPrimitive1;
            c1RibbonPrimitive1.C1Schedule = c1SchedulePrimitive1;
            c1RibbonPrimitive1.C1Chart = c1ChartPrimitive1;
            // This must come after line 42, since it goes through the ribbon's reference to the
            // same schedule primitive. It binds that primitive's calendar to its own schedule.
            c1RibbonPrimitive1.C1Schedule.Calendar.Schedule = c1SchedulePrimitive1.Schedule;
            // A handler or theme may not be assigned yet. In that case the controls keep their
            // designer look until a theme is applied.
            if (_themeHandler != null && _themeHandler.Theme != null)
            {
                ApplyTheme(_themeHandler.Theme);
            }
        }

        /// <summary>
        /// ApplyTheme will apply the passed C1Theme to this form and all it's components.
        /// </summary>
        public void ApplyTheme(C1Theme theme)
        {
            // Freezing redraw while the theme walks the control tree makes the window repaint
            // once, not once per control. Passing IntPtr.Zero releases the lock.
            Win32.LockWindowUpdate(Handle);
            C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
            Win32.LockWindowUpdate(IntPtr.Zero);
        }

        // IPreviewForm interface implementation
        void IPreviewForm.ApplyTheme(C1.Win.Themes.C1Theme theme)
        {
            ApplyTheme(theme);
        }

        // IPreviewForm interface implementation
        ThemeHandler IPreviewForm.ThemeHandler
        {
            get { return _themeHandler; }
            set { _themeHandler = value; }
        }

        #region Event handlers
        // When the controls setting selected page changes, we need to change the primitve selected page.
        private void _settingsUserControl_SelectedPageChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            // Selecting a tab raises cdtMain_SelectedTabChanged, which clicks a settings label
            // back. The update bracket and guard stop the two handlers from calling each other in
            // a loop.
            BeginUpdate();
            // Determind which page was deselected and which was selected.
            if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblFlexGrid)
            {
                cdtMain.SelectedTab = cdtpC1FlexGrid;
            }
            else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblTrueDBGrid)
            {
                cdtMain.SelectedTab = cdtpC1TrueDBGrid;
            }
            else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblSchedule)
            {
                cdtMain.SelectedTab = cdtpSchedule;
            }
            else if (_settingsUserControl.SelectedLabel == _settingsUserControl.lblChart)
            {
                cdtMain.SelectedTab = cdtpC1Chart;
            }
            EndUpdate();
        }

        // When the selected properties of the controls setting changes, we need to update the primitives accordingly.
        private void _settingsUserControl_PropertiesChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            c1RibbonPrimitive1.UpdateProperties();
        }

        private void cdtMain_SelectedTabChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            // Same bracket as above: clicking the label raises SelectedPageChanged, which must not
            // reselect the tab.
            BeginUpdate();
            if (cdtMain.SelectedTab == cdtpC1FlexGrid)
            {
                _settingsUserControl.LabelCaption_Click(_settingsUserControl.lblFlexGrid, EventArgs.Empty);
            }
            else if (cdtMain.SelectedTab == cdtpC1TrueDBGrid)
            {
                _settingsUserControl.LabelCaption_Click(_settingsUserControl.lblTrueDBGrid, EventArgs.Empty);
            }
            else if (cdtMain.SelectedTab == cdtpSchedule)
            {
                _settingsUserControl.LabelCaption_Click(_settingsUserControl.lblSchedule, EventArgs.Empty);
            }
            else if (cdtMain.SelectedTab == cdtpC1Chart)
            {
                _settingsUserControl.LabelCaption_Click(_settingsUserControl.lblChart, EventArgs.Empty);
            }
            EndUpdate();
        }

        private void c1RibbonPrimitive1_RefreshClick(object sender, EventArgs e)
        {
            // Refresh does nothing when no theme is available.
            if (_themeHandler != null && _themeHandler.Theme != null)
            {
                ApplyTheme(_themeHandler.Theme);
            }
        }

        private void c1RibbonPrimitive1_PropertiesChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            _settingsUserControl.UpdateProperties();
        }
        #endregion
    }
}
