/*
 * Shows a radial menu on a theme preview page, centered in the stretching left column of the
 * page's layout whenever the page becomes active, and hides it when the page goes inactive. A side
 * group box edits the menu's radius and its root Enabled state. Item clicks flip items tagged
 * "check" and make "locale" items act as a radio group among their siblings. The menu is
 * re-centered when the layout moves or resizes and when the host form moves. Hit testing returns
 * the menu's bounding square when a point falls inside its circle.
 */
using System;
using C1.Win.CalviNix;
using C1.Win.C1Themes;
using GardeRel.Classes;
using GardeRel.Properties;
using GardeRel.Utils;
using C1.Win.Localization;

namespace GardeRel.Controls.PreviewControls
{
    /// <summary>
    /// Preview of C1RadialMenu control.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class C1RadialMenuPreview : ThemePreviewBase
    {
        #region Constuctors
        public C1RadialMenuPreview():base()
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1RadialMenuPreview));
            c1RmC1.AutoHide = false;
            // Clearing first leaves the new interval at index 0, which numRadius_ValueChanged
            // edits later.
            numRadius.PostValidation.Intervals.Clear();
            numRadius.PostValidation.Intervals.Add(
                new C1.Win.GaldaZo.ValueInterval(1, 1024, true, false));
            // The 1 to 1024 interval is added before the editor is seeded from the menu's current
            // radius, so that radius has to lie in this range.
            numRadius.Value = c1RmC1.Radius;
            chkRootEnabled.Checked = c1RmC1.Enabled;
        }
        #endregion Constructors

        #region Public properties

        public static string Caption
        {
            get
            {
                return Strings.C1RadialMenuPreview.Caption;
            }
        }

        public static string Tooltip
        {
            get
            {
                return Strings.C1RadialMenuPreview.Tooltip;
            }
        }

        #endregion

        #region Event handling methods

        protected override PreviewArea GetPreviewArea(System.Windows.Forms.Control childControl, int x, int y)
        {
            // Points over the group box or its children belong to the property editors, not the
            // menu.
            if (Utils.Utils.GetParentOfType<System.Windows.Forms.GroupBox>(childControl) != null)
                return PreviewArea.Empty;
            int dx = x - c1RmC1.CenterOnScreen.X, dy = y - c1RmC1.CenterOnScreen.Y;
            // Circle test on squared distances, so no square root is needed. Example: center
            // (400,300), radius 100, point (460,380) gives 3600+6400=10000 <= 10000, which returns
            // the square (300,200,200,200).
            if (dx * dx + dy * dy <= c1RmC1.Radius * c1RmC1.Radius)
                return new PreviewArea(
                    new System.Drawing.Rectangle(c1RmC1.CenterOnScreen.X - c1RmC1.Radius, c1RmC1.CenterOnScreen.Y - c1RmC1.Radius, c1RmC1.Radius * 2, c1RmC1.Radius * 2),
                    @"CalviNix\C1RadialMenu", this.c1RmC1.GetType().Name);
            return PreviewArea.Empty;
        }

        #endregion

        #region Public methods

        public override void ApplyTheme()
        {
            base.ApplyTheme();
            // The menu takes the theme through its own call, and the group box subtree takes it
            // through the controller.
            c1RmC1.ThemeChanged(Theme);
            C1ThemeController.ApplyThemeToControlTree(groupBox1, Theme);
        }

        #endregion

        #region Override methods

        protected override void OnActivated()
        {
            base.OnActivated();
            // The form is cached so the move handler is attached only once. If FindForm returns
            // null, the lookup is retried on the next activation.
            if (_form == null)
            {
                _form = this.FindForm();

                if (_form != null)
                {
                    _form.LocationChanged += UpdateMenuPositionEventHandler;
                }
            }

            this.ShowMenu();
        }

        protected override void OnActiveChanged()
        {
            base.OnActiveChanged();
            // Hiding on deactivation stops the menu from staying on screen over another page.
            if (!this.Active)
            {
                c1RmC1.HideMenu();
            }
        }
        #endregion

        #region Control handling events

        /// <summary>
        /// Calculates the center of the menu to show.
        /// </summary>
        private System.Drawing.Point CalcCenter()
        {
            // Look at first column width (the one that stretches),
            // find its middle, and convert into screen coords.
            int width = this.tableLayoutPanel1.GetColumnWidths()[0];
            // Example: a column width of 440 and a height of 513 give the local point (220,256),
            // which is then converted to screen coordinates.
            int height = this.tableLayoutPanel1.Height;
            return this.tableLayoutPanel1.PointToScreen(new System.Drawing.Point(width / 2, height / 2));
        }

        private void ShowMenu()
        {
            // The check on Visible keeps a repeated activation from showing the menu a second
            // time.
            if (this.Visible && this.Parent != null && this.Active && !c1RmC1.Visible)
            {
                bool anim = c1RmC1.UseAnimation;
                // Animation is turned off only for this call and restored afterwards, so the menu
                // appears at once.
                c1RmC1.UseAnimation = false;
                c1RmC1.ShowMenu(this.FindForm(), CalcCenter(), true);
                c1RmC1.UseAnimation = anim;
            }
        }
        #endregion

        #region Event handling

        private System.Windows.Forms.Form _form;

        private void RadialMenu_ItemClick(object sender, RadialMenuItemClickEventArgs e)
        {
            // Items whose UserData matches neither case are left unchanged.
            switch (e.RadialMenuItem.UserData as string)
            {
                case "check":
                    {
                        e.RadialMenuItem.Checked = !e.RadialMenuItem.Checked;
                        // Text, tooltip and image all follow the new checked state.
                        e.RadialMenuItem.Text = e.RadialMenuItem.Checked ? "ON" : "OFF";
                        e.RadialMenuItem.ToolTip = e.RadialMenuItem.Checked ? "Checked item" : "Unchecked item";
                        e.RadialMenuItem.Image = e.RadialMenuItem.Checked ? Resources.bullet_ball_glass_red
                            : Resources.bullet_ball_glass_grey;
                        break;
                    }
                case "locale":
                    {
                        // Sibling "locale" items are cleared before the clicked one is checked. If
                        // the parent is not a RadialMenuItem, only the clicked item is checked.
                        RadialMenuItem mi = e.RadialMenuItem.Parent as RadialMenuItem;
                        if (mi != null)
                        {
                            foreach (RadialMenuItem i in mi.Items)
                            {
                                if ((string)i.UserData == "locale")
                                {
                                    i.Checked = false;
                                }
                            }
                        }
                        e.RadialMenuItem.Checked = true;
                        break;
                    }
            }
        }

        private void numRadius_ValueChanged(object sender, EventArgs e)
        {
            // The minimum becomes ButtonRadius + 1 (for example 21 when ButtonRadius is 20). It is
            // set after the current value has been accepted, so it limits later edits.
            numRadius.PostValidation.Intervals[0].MinValue = c1RmC1.ButtonRadius + 1;
            c1RmC1.Radius = (int)numRadius.Value;
        }

        private void UpdateMenuPositionEventHandler(object sender, EventArgs e)
        {
            // Handles layout location and size changes and host form moves. A hidden menu is left
            // alone, and ShowMenu centers it when it is shown.
            if (c1RmC1.Visible)
                c1RmC1.CenterOnScreen = CalcCenter();
        }

        private void chkRootEnabled_CheckedChanged(object sender, EventArgs e)
        {
            c1RmC1.Enabled = chkRootEnabled.Checked;
        }

        private void rmiHelp_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Help clicked");
        }
        #endregion
    }
}
