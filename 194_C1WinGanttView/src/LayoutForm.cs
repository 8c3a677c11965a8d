/*
 * Lets the user change the Gantt view's display settings: highlighting of start and finish dates,
 * today and non-working time, link lines, and bar height. The constructor copies the view's
 * current values into the controls, OK writes them back, and Cancel closes the form without
 * changing the view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
    public partial class LayoutForm : Form
    {
        public LayoutForm(RenvaLin view)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _view = view;

            this.Font = _view.GetDialogFont();
            Localize();

            // initialize dialog controls
            numBarHeight.Minimum = 6;
            numBarHeight.Maximum = 50;
            // The minimum is raised to 6 before Value is set, so the view's BarHeight must lie
            // between 6 and 50 or NumericUpDown throws.
            numBarHeight.Value = _view.BarHeight;
            // While the adaptive option is on, the fixed height cannot be edited, matching
            // cbBarHeightAdaptive_CheckedChanged.
            numBarHeight.Enabled = !_view.AdaptiveBarHeight;
            cbBarHeightAdaptive.Checked = _view.AdaptiveBarHeight;

            cbShowStartFinish.Checked = _view.ShowStartFinish;
            cbShowToday.Checked = _view.ShowToday;
            cbShowNonworkingTime.Checked = _view.ShowNonworkingTime;
            cbShowLinks.Checked = _view.ShowLinks;
        }

        private void Localize()
        {
            this.Text = Localization.Strings.GanttView.LayoutFormCaption;
            lblBarHeight.Text = Localization.Strings.FormatBar.BarHeight;
            cbBarHeightAdaptive.Text = Localization.Strings.FormatBar.BarHeightAdaptive;
            cbShowStartFinish.Text = Localization.Strings.GanttView.LayoutFormShowStartFinish;
            cbShowToday.Text = Localization.Strings.GanttView.LayoutFormShowToday;
            cbShowNonworkingTime.Text = Localization.Strings.GanttView.LayoutFormShowNonworkingTime;
            cbShowLinks.Text = Localization.Strings.GanttView.LayoutFormShowLinks;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // save dialog results
            _view.ShowStartFinish = cbShowStartFinish.Checked;
            _view.ShowToday = cbShowToday.Checked;
            _view.ShowNonworkingTime = cbShowNonworkingTime.Checked;

            // The fixed height is saved even when adaptive height is checked, so it is kept for
            // when the option is turned off.
            _view.BarHeight = (int)numBarHeight.Value;
            _view.AdaptiveBarHeight = cbBarHeightAdaptive.Checked;
            _view.ShowLinks = cbShowLinks.Checked;
        }

        private void cbBarHeightAdaptive_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the spin box enabled only while a fixed bar height is in use.
            numBarHeight.Enabled = !cbBarHeightAdaptive.Checked;
        }
    }
}
