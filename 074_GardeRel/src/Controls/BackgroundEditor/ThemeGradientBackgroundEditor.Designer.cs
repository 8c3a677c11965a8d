namespace GardeRel.Controls.BackgroundEditor
{
    partial class ThemeGradientBackgroundEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeGradientBackgroundEditor));
            this.ilMain = new System.Windows.Forms.ImageList(this.components);
            this.dtColors = new C1.Win.Command.C1DockingTab();
            this.dtpTwoColor = new C1.Win.Command.C1DockingTabPage();
            this.tceTwoColor = new GardeRel.Controls.BackgroundEditor.TwoColorsEditor();
            this.dtpMultiColor = new C1.Win.Command.C1DockingTabPage();
            this.mceMultiColor = new GardeRel.Controls.BackgroundEditor.MultiColorEditor();
            this.dtMode = new C1.Win.Command.C1DockingTab();
            this.dtpLinear = new C1.Win.Command.C1DockingTabPage();
            this.lgeLinear = new GardeRel.Controls.BackgroundEditor.LinearGradientEditor();
            this.dtpRadial = new C1.Win.Command.C1DockingTabPage();
            this.rgeRadial = new GardeRel.Controls.BackgroundEditor.RadialGradientEditor();
            this.cbTwoColor = new C1.Win.Input.C1CheckBox();
            this.cbMultiColor = new C1.Win.Input.C1CheckBox();
            this.cbRadial = new C1.Win.Input.C1CheckBox();
            this.cbLinear = new C1.Win.Input.C1CheckBox();
            this.dtSolidColor = new C1.Win.Command.C1DockingTab();
            this.dtpSolidColor = new C1.Win.Command.C1DockingTabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblSolidColor = new C1.Win.Input.C1Label();
            this.ceSolidColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
            this.cstTooltip = new C1.Win.SuperTooltip.C1SuperTooltip(this.components);
            this.cbAutoUpdateSolidColor = new C1.Win.Input.C1CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dtColors)).BeginInit();
            this.dtColors.SuspendLayout();
            this.dtpTwoColor.SuspendLayout();
            this.dtpMultiColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtMode)).BeginInit();
            this.dtMode.SuspendLayout();
            this.dtpLinear.SuspendLayout();
            this.dtpRadial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbTwoColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMultiColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRadial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLinear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtSolidColor)).BeginInit();
            this.dtSolidColor.SuspendLayout();
            this.dtpSolidColor.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblSolidColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSolidColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAutoUpdateSolidColor)).BeginInit();
            this.SuspendLayout();
            // 
            // ilMain
            // 
            this.ilMain.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
            this.ilMain.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMain.Images.SetKeyName(0, "TwoColorLinear.png");
            this.ilMain.Images.SetKeyName(1, "MultiColorLinear.png");
            this.ilMain.Images.SetKeyName(2, "TwoColorRadial.png");
            this.ilMain.Images.SetKeyName(3, "MultiColorRadial.png");
            this.ilMain.Images.SetKeyName(4, "ShapeStylesGallery.png");
            // 
            // dtColors
            // 
            this.dtColors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtColors.Controls.Add(this.dtpTwoColor);
            this.dtColors.Controls.Add(this.dtpMultiColor);
            this.dtColors.Location = new System.Drawing.Point(35, 3);
            this.dtColors.Name = "dtColors";
            this.dtColors.ShowTabs = false;
            this.dtColors.Size = new System.Drawing.Size(302, 182);
            this.dtColors.TabIndex = 1;
            this.dtColors.TabsSpacing = 5;
            // 
            // dtpTwoColor
            // 
            this.dtpTwoColor.Controls.Add(this.tceTwoColor);
            this.dtpTwoColor.ImageIndex = 0;
            this.dtpTwoColor.Location = new System.Drawing.Point(1, 1);
            this.dtpTwoColor.Name = "dtpTwoColor";
            this.dtpTwoColor.Size = new System.Drawing.Size(300, 180);
            this.dtpTwoColor.TabIndex = 0;
            this.dtpTwoColor.ToolTipText = "Two color gradient";
            // 
            // tceTwoColor
            // 
            this.tceTwoColor.BackColor = System.Drawing.Color.AliceBlue;
            this.tceTwoColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tceTwoColor.Location = new System.Drawing.Point(0, 0);
            this.tceTwoColor.Name = "tceTwoColor";
            this.tceTwoColor.Size = new System.Drawing.Size(300, 180);
            this.tceTwoColor.TabIndex = 0;
            this.tceTwoColor.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
            this.tceTwoColor.Changed += new System.EventHandler(this.tceTwoColor_Changed);
            // 
            // dtpMultiColor
            // 
            this.dtpMultiColor.Controls.Add(this.mceMultiColor);
            this.dtpMultiColor.ImageIndex = 1;
            this.dtpMultiColor.Location = new System.Drawing.Point(1, 1);
            this.dtpMultiColor.Name = "dtpMultiColor";
            this.dtpMultiColor.Size = new System.Drawing.Size(300, 180);
            this.dtpMultiColor.TabIndex = 1;
            this.dtpMultiColor.ToolTipText = "Multi color gradient";
            this.dtpMultiColor.Visible = false;
            // 
            // mceMultiColor
            // 
            this.mceMultiColor.BackColor = System.Drawing.Color.AliceBlue;
            this.mceMultiColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mceMultiColor.Location = new System.Drawing.Point(0, 0);
            this.mceMultiColor.Name = "mceMultiColor";
            this.mceMultiColor.Size = new System.Drawing.Size(300, 180);
            this.mceMultiColor.TabIndex = 0;
            this.mceMultiColor.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
            this.mceMultiColor.Changed += new System.EventHandler(this.tceTwoColor_Changed);
            // 
            // dtMode
            // 
            this.dtMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtMode.Controls.Add(this.dtpLinear);
            this.dtMode.Controls.Add(this.dtpRadial);
            this.dtMode.Location = new System.Drawing.Point(35, 187);
            this.dtMode.Name = "dtMode";
            this.dtMode.ShowTabs = false;
            this.dtMode.Size = new System.Drawing.Size(302, 117);
            this.dtMode.TabIndex = 5;
            this.dtMode.TabsSpacing = 5;
            // 
            // dtpLinear
            // 
            this.dtpLinear.Controls.Add(this.lgeLinear);
            this.dtpLinear.ImageIndex = 0;
            this.dtpLinear.Location = new System.Drawing.Point(1, 1);
            this.dtpLinear.Name = "dtpLinear";
            this.dtpLinear.Size = new System.Drawing.Size(300, 115);
            this.dtpLinear.TabIndex = 0;
            this.dtpLinear.ToolTipText = "Linear gradient";
            // 
            // lgeLinear
            // 
            this.lgeLinear.BackColor = System.Drawing.Color.AliceBlue;
            this.lgeLinear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lgeLinear.Location = new System.Drawing.Point(0, 0);
            this.lgeLinear.Name = "lgeLinear";
            this.lgeLinear.Size = new System.Drawing.Size(300, 115);
            this.lgeLinear.TabIndex = 0;
            this.lgeLinear.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
            this.lgeLinear.Changed += new System.EventHandler(this.lgeLinear_Changed);
            // 
            // dtpRadial
            // 
            this.dtpRadial.Controls.Add(this.rgeRadial);
            this.dtpRadial.ImageIndex = 2;
            this.dtpRadial.Location = new System.Drawing.Point(1, 1);
            this.dtpRadial.Name = "dtpRadial";
            this.dtpRadial.Size = new System.Drawing.Size(300, 115);
            this.dtpRadial.TabIndex = 1;
            this.dtpRadial.ToolTipText = "Radial gradient";
            this.dtpRadial.Visible = false;
            // 
            // rgeRadial
            // 
            this.rgeRadial.BackColor = System.Drawing.Color.AliceBlue;
            this.rgeRadial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rgeRadial.Location = new System.Drawing.Point(0, 0);
            this.rgeRadial.Name = "rgeRadial";
            this.rgeRadial.Size = new System.Drawing.Size(300, 115);
            this.rgeRadial.TabIndex = 0;
            this.rgeRadial.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
            this.rgeRadial.Changed += new System.EventHandler(this.lgeLinear_Changed);
            // 
            // cbTwoColor
            // 
            this.cbTwoColor.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbTwoColor.AutoCheck = false;
            this.cbTwoColor.Checked = true;
            this.cbTwoColor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTwoColor.ImageKey = "TwoColorLinear.png";
            this.cbTwoColor.ImageList = this.ilMain;
            this.cbTwoColor.Location = new System.Drawing.Point(3, 3);
            this.cbTwoColor.Name = "cbTwoColor";
            this.cbTwoColor.Size = new System.Drawing.Size(26, 23);
            // 
            // 
            // 
            this.cbTwoColor.Styles.Button.Default.ForeColor = System.Drawing.Color.Black;
            this.cbTwoColor.Styles.Normal.Text.Default.ForeColor = System.Drawing.Color.Black;
            this.cbTwoColor.TabIndex = 10;
            this.cstTooltip.SetToolTip(this.cbTwoColor, resources.GetString("cbTwoColor.ToolTip"));
            this.cbTwoColor.Value = true;
            this.cbTwoColor.Click += new System.EventHandler(this.cbTwoColor_Click);
            // 
            // cbMultiColor
            // 
            this.cbMultiColor.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbMultiColor.AutoCheck = false;
            this.cbMultiColor.ImageKey = "MultiColorLinear.png";
            this.cbMultiColor.ImageList = this.ilMain;
            this.cbMultiColor.Location = new System.Drawing.Point(3, 32);
            this.cbMultiColor.Name = "cbMultiColor";
            this.cbMultiColor.Size = new System.Drawing.Size(26, 23);
            // 
            // 
            // 
            this.cbMultiColor.Styles.Button.Default.ForeColor = System.Drawing.Color.Black;
            this.cbMultiColor.Styles.Normal.Text.Default.ForeColor = System.Drawing.Color.Black;
            this.cbMultiColor.TabIndex = 11;
            this.cstTooltip.SetToolTip(this.cbMultiColor, resources.GetString("cbMultiColor.ToolTip"));
            this.cbMultiColor.Click += new System.EventHandler(this.cbMultiColor_Click);
            // 
            // cbRadial
            // 
            this.cbRadial.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbRadial.AutoCheck = false;
            this.cbRadial.ImageKey = "TwoColorRadial.png";
            this.cbRadial.ImageList = this.ilMain;
            this.cbRadial.Location = new System.Drawing.Point(3, 217);
            this.cbRadial.Name = "cbRadial";
            this.cbRadial.Size = new System.Drawing.Size(26, 23);
            // 
            // 
            // 
            this.cbRadial.Styles.Button.Default.ForeColor = System.Drawing.Color.Black;
            this.cbRadial.Styles.Normal.Text.Default.ForeColor = System.Drawing.Color.Black;
            this.cbRadial.TabIndex = 13;
            this.cstTooltip.SetToolTip(this.cbRadial, resources.GetString("cbRadial.ToolTip"));
            this.cbRadial.Click += new System.EventHandler(this.cbRadial_Click);
            // 
            // cbLinear
            // 
            this.cbLinear.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbLinear.AutoCheck = false;
            this.cbLinear.Checked = true;
            this.cbLinear.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbLinear.ImageKey = "TwoColorLinear.png";
            this.cbLinear.ImageList = this.ilMain;
            this.cbLinear.Location = new System.Drawing.Point(3, 187);
            this.cbLinear.Name = "cbLinear";
            this.cbLinear.Size = new System.Drawing.Size(26, 23);
            // 
            // 
            // 
            this.cbLinear.Styles.Button.Default.ForeColor = System.Drawing.Color.Black;
            this.cbLinear.Styles.Normal.Text.Default.ForeColor = System.Drawing.Color.Black;
            this.cbLinear.TabIndex = 12;
            this.cstTooltip.SetToolTip(this.cbLinear, resources.GetString("cbLinear.ToolTip"));
            this.cbLinear.Value = true;
            this.cbLinear.Click += new System.EventHandler(this.cbLinear_Click);
            // 
            // dtSolidColor
            // 
            this.dtSolidColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtSolidColor.Controls.Add(this.dtpSolidColor);
            this.dtSolidColor.Location = new System.Drawing.Point(35, 305);
            this.dtSolidColor.Name = "dtSolidColor";
            this.dtSolidColor.ShowTabs = false;
            this.dtSolidColor.Size = new System.Drawing.Size(302, 33);
            this.dtSolidColor.TabIndex = 14;
            this.dtSolidColor.TabsSpacing = 5;
            // 
            // dtpSolidColor
            // 
            this.dtpSolidColor.BackColor = System.Drawing.Color.AliceBlue;
            this.dtpSolidColor.Controls.Add(this.panel1);
            this.dtpSolidColor.Location = new System.Drawing.Point(1, 1);
            this.dtpSolidColor.Name = "dtpSolidColor";
            this.dtpSolidColor.Size = new System.Drawing.Size(300, 30);
            this.dtpSolidColor.TabIndex = 0;
            this.dtpSolidColor.Text = "Page1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblSolidColor);
            this.panel1.Controls.Add(this.ceSolidColor);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 30);
            this.panel1.TabIndex = 0;
            // 
            // lblSolidColor
            // 
            this.lblSolidColor.Location = new System.Drawing.Point(3, 5);
            this.lblSolidColor.Name = "lblSolidColor";
            this.lblSolidColor.Size = new System.Drawing.Size(89, 25);
            // 
            // 
            // 
            this.lblSolidColor.Styles.Default.ForeColor = System.Drawing.Color.Black;
            this.lblSolidColor.TabIndex = 10;
            this.lblSolidColor.Text = "Solid color:";
            this.lblSolidColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ceSolidColor
            // 
            this.ceSolidColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ceSolidColor.Location = new System.Drawing.Point(98, 3);
            this.ceSolidColor.Name = "ceSolidColor";
            this.ceSolidColor.Size = new System.Drawing.Size(199, 25);
            this.ceSolidColor.TabIndex = 11;
            this.ceSolidColor.ValueChanged += new System.EventHandler(this.ceAlternateColor_ThemeValueChanged);
            // 
            // cstTooltip
            // 
            this.cstTooltip.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cstTooltip.RightToLeft = System.Windows.Forms.RightToLeft.Inherit;
            // 
            // cbAutoUpdateSolidColor
            // 
            this.cbAutoUpdateSolidColor.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbAutoUpdateSolidColor.Checked = true;
            this.cbAutoUpdateSolidColor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutoUpdateSolidColor.ImageKey = "ShapeStylesGallery.png";
            this.cbAutoUpdateSolidColor.ImageList = this.ilMain;
            this.cbAutoUpdateSolidColor.Location = new System.Drawing.Point(3, 307);
            this.cbAutoUpdateSolidColor.Name = "cbAutoUpdateSolidColor";
            this.cbAutoUpdateSolidColor.Size = new System.Drawing.Size(26, 23);
            // 
            // 
            // 
            this.cbAutoUpdateSolidColor.Styles.Button.Default.ForeColor = System.Drawing.Color.Black;
            this.cbAutoUpdateSolidColor.Styles.Normal.Text.Default.ForeColor = System.Drawing.Color.Black;
            this.cbAutoUpdateSolidColor.TabIndex = 15;
            this.cstTooltip.SetToolTip(this.cbAutoUpdateSolidColor, resources.GetString("cbAutoUpdateSolidColor.ToolTip"));
            this.cbAutoUpdateSolidColor.Value = true;
            this.cbAutoUpdateSolidColor.CheckedChanged += new System.EventHandler(this.cbAutoUpdateSolidColor_CheckedChanged);
            // 
            // ThemeGradientBackgroundEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.cbAutoUpdateSolidColor);
            this.Controls.Add(this.dtSolidColor);
            this.Controls.Add(this.cbRadial);
            this.Controls.Add(this.cbLinear);
            this.Controls.Add(this.cbMultiColor);
            this.Controls.Add(this.cbTwoColor);
            this.Controls.Add(this.dtMode);
            this.Controls.Add(this.dtColors);
            this.Name = "ThemeGradientBackgroundEditor";
            this.Size = new System.Drawing.Size(340, 345);
            ((System.ComponentModel.ISupportInitialize)(this.dtColors)).EndInit();
            this.dtColors.ResumeLayout(false);
            this.dtpTwoColor.ResumeLayout(false);
            this.dtpMultiColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtMode)).EndInit();
            this.dtMode.ResumeLayout(false);
            this.dtpLinear.ResumeLayout(false);
            this.dtpRadial.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbTwoColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMultiColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRadial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLinear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtSolidColor)).EndInit();
            this.dtSolidColor.ResumeLayout(false);
            this.dtpSolidColor.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblSolidColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSolidColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAutoUpdateSolidColor)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList ilMain;
        private C1.Win.Command.C1DockingTab dtColors;
        [C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
        private C1.Win.Command.C1DockingTabPage dtpTwoColor;
        private TwoColorsEditor tceTwoColor;
        [C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
        private C1.Win.Command.C1DockingTabPage dtpMultiColor;
        private MultiColorEditor mceMultiColor;
        private C1.Win.Command.C1DockingTab dtMode;
        [C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
        private C1.Win.Command.C1DockingTabPage dtpLinear;
        private LinearGradientEditor lgeLinear;
        [C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
        private C1.Win.Command.C1DockingTabPage dtpRadial;
        private RadialGradientEditor rgeRadial;
        private C1.Win.Input.C1CheckBox cbTwoColor;
        private C1.Win.Input.C1CheckBox cbMultiColor;
        private C1.Win.Input.C1CheckBox cbRadial;
        private C1.Win.Input.C1CheckBox cbLinear;
        private C1.Win.Command.C1DockingTab dtSolidColor;
        [C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
        private C1.Win.Command.C1DockingTabPage dtpSolidColor;
        protected C1.Win.Input.C1Label lblSolidColor;
        protected ThemeTree.Editors.ColorEditor ceSolidColor;
        private C1.Win.SuperTooltip.C1SuperTooltip cstTooltip;
        private C1.Win.Input.C1CheckBox cbAutoUpdateSolidColor;
        private System.Windows.Forms.Panel panel1;
    }
}
