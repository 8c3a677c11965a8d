namespace GardeRel.Controls.BackgroundEditor
{
    partial class ThemeGradientBackgroundEditor
    {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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
			this.dtColors = new C1.Win.CalviNix.C1DockingTab();
			this.dtpTwoColor = new C1.Win.CalviNix.C1DockingTabPage();
			this.tceTwoColor = new GardeRel.Controls.BackgroundEditor.TwoColorsEditor();
			this.dtpMultiColor = new C1.Win.CalviNix.C1DockingTabPage();
			this.mceMultiColor = new GardeRel.Controls.BackgroundEditor.MultiColorEditor();
			this.dtMode = new C1.Win.CalviNix.C1DockingTab();
			this.dtpLinear = new C1.Win.CalviNix.C1DockingTabPage();
			this.lgeLinear = new GardeRel.Controls.BackgroundEditor.LinearGradientEditor();
			this.dtpRadial = new C1.Win.CalviNix.C1DockingTabPage();
			this.rgeRadial = new GardeRel.Controls.BackgroundEditor.RadialGradientEditor();
			this.cbTwoColor = new C1.Win.GaldaZo.C1CheckBox();
			this.cbMultiColor = new C1.Win.GaldaZo.C1CheckBox();
			this.cbRadial = new C1.Win.GaldaZo.C1CheckBox();
			this.cbLinear = new C1.Win.GaldaZo.C1CheckBox();
			this.dtSolidColor = new C1.Win.CalviNix.C1DockingTab();
			this.dtpSolidColor = new C1.Win.CalviNix.C1DockingTabPage();
			this.cstTooltip = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
			this.cbAutoUpdateSolidColor = new C1.Win.GaldaZo.C1CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblSolidColor = new C1.Win.GaldaZo.C1Label();
			this.ceSolidColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
			((System.ComponentModel.ISupportInitialize)(this.dtColors)).BeginInit();
			this.dtColors.SuspendLayout();
			this.dtpTwoColor.SuspendLayout();
			this.dtpMultiColor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtMode)).BeginInit();
			this.dtMode.SuspendLayout();
			this.dtpLinear.SuspendLayout();
			this.dtpRadial.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtSolidColor)).BeginInit();
			this.dtSolidColor.SuspendLayout();
			this.dtpSolidColor.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lblSolidColor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceSolidColor)).BeginInit();
			this.SuspendLayout();
			// 
			// ilMain
			// 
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
			this.dtColors.Size = new System.Drawing.Size(262, 142);
			this.dtColors.TabIndex = 1;
			this.dtColors.TabsSpacing = 5;
			this.dtColors.TabStyle = C1.Win.CalviNix.TabStyleEnum.Office2007;
			this.dtColors.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2010Blue;
			this.dtColors.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2010Blue;
			// 
			// dtpTwoColor
			// 
			this.dtpTwoColor.Controls.Add(this.tceTwoColor);
			this.dtpTwoColor.ImageIndex = 0;
			this.dtpTwoColor.Location = new System.Drawing.Point(1, 1);
			this.dtpTwoColor.Name = "dtpTwoColor";
			this.dtpTwoColor.Size = new System.Drawing.Size(260, 140);
			this.dtpTwoColor.TabIndex = 0;
			this.dtpTwoColor.ToolTipText = "Two color gradient";
			// 
			// tceTwoColor
			// 
			this.tceTwoColor.BackColor = System.Drawing.Color.AliceBlue;
			this.tceTwoColor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tceTwoColor.Location = new System.Drawing.Point(0, 0);
			this.tceTwoColor.Name = "tceTwoColor";
			this.tceTwoColor.Size = new System.Drawing.Size(260, 140);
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
			this.dtpMultiColor.Size = new System.Drawing.Size(260, 140);
			this.dtpMultiColor.TabIndex = 1;
			this.dtpMultiColor.ToolTipText = "Multi color gradient";
			// 
			// mceMultiColor
			// 
			this.mceMultiColor.BackColor = System.Drawing.Color.AliceBlue;
			this.mceMultiColor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mceMultiColor.Location = new System.Drawing.Point(0, 0);
			this.mceMultiColor.Name = "mceMultiColor";
			this.mceMultiColor.Size = new System.Drawing.Size(260, 140);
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
			this.dtMode.Location = new System.Drawing.Point(35, 151);
			this.dtMode.Name = "dtMode";
			this.dtMode.ShowTabs = false;
			this.dtMode.Size = new System.Drawing.Size(262, 87);
			this.dtMode.TabIndex = 5;
			this.dtMode.TabsSpacing = 5;
			this.dtMode.TabStyle = C1.Win.CalviNix.TabStyleEnum.Office2007;
			this.dtMode.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2010Blue;
			this.dtMode.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2010Blue;
			// 
			// dtpLinear
			// 
			this.dtpLinear.Controls.Add(this.lgeLinear);
			this.dtpLinear.ImageIndex = 0;
			this.dtpLinear.Location = new System.Drawing.Point(1, 1);
			this.dtpLinear.Name = "dtpLinear";
			this.dtpLinear.Size = new System.Drawing.Size(260, 85);
			this.dtpLinear.TabIndex = 0;
			this.dtpLinear.ToolTipText = "Linear gradient";
			// 
			// lgeLinear
			// 
			this.lgeLinear.BackColor = System.Drawing.Color.AliceBlue;
			this.lgeLinear.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lgeLinear.Location = new System.Drawing.Point(0, 0);
			this.lgeLinear.Name = "lgeLinear";
			this.lgeLinear.Size = new System.Drawing.Size(260, 85);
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
			this.dtpRadial.Size = new System.Drawing.Size(260, 85);
			this.dtpRadial.TabIndex = 1;
			this.dtpRadial.ToolTipText = "Radial gradient";
			// 
			// rgeRadial
			// 
			this.rgeRadial.BackColor = System.Drawing.Color.AliceBlue;
			this.rgeRadial.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rgeRadial.Location = new System.Drawing.Point(0, 0);
			this.rgeRadial.Name = "rgeRadial";
			this.rgeRadial.Size = new System.Drawing.Size(260, 85);
			this.rgeRadial.TabIndex = 0;
			this.rgeRadial.VisualStyle = GardeRel.VisualStyle.Office2007Blue;
			this.rgeRadial.Changed += new System.EventHandler(this.lgeLinear_Changed);
			// 
			// cbTwoColor
			// 
			this.cbTwoColor.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbTwoColor.AutoCheck = false;
			this.cbTwoColor.BackColor = System.Drawing.Color.Transparent;
			this.cbTwoColor.BorderColor = System.Drawing.Color.Transparent;
			this.cbTwoColor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbTwoColor.Checked = true;
			this.cbTwoColor.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbTwoColor.ForeColor = System.Drawing.Color.Black;
			this.cbTwoColor.ImageKey = "TwoColorLinear.png";
			this.cbTwoColor.ImageList = this.ilMain;
			this.cbTwoColor.Location = new System.Drawing.Point(3, 3);
			this.cbTwoColor.Name = "cbTwoColor";
			this.cbTwoColor.Padding = new System.Windows.Forms.Padding(1);
			this.cbTwoColor.Size = new System.Drawing.Size(26, 23);
			this.cbTwoColor.TabIndex = 10;
			this.cstTooltip.SetToolTip(this.cbTwoColor, resources.GetString("cbTwoColor.ToolTip"));
			this.cbTwoColor.UseVisualStyleBackColor = true;
			this.cbTwoColor.Value = true;
			this.cbTwoColor.Click += new System.EventHandler(this.cbTwoColor_Click);
			// 
			// cbMultiColor
			// 
			this.cbMultiColor.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbMultiColor.AutoCheck = false;
			this.cbMultiColor.BackColor = System.Drawing.Color.Transparent;
			this.cbMultiColor.BorderColor = System.Drawing.Color.Transparent;
			this.cbMultiColor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbMultiColor.ForeColor = System.Drawing.Color.Black;
			this.cbMultiColor.ImageKey = "MultiColorLinear.png";
			this.cbMultiColor.ImageList = this.ilMain;
			this.cbMultiColor.Location = new System.Drawing.Point(3, 32);
			this.cbMultiColor.Name = "cbMultiColor";
			this.cbMultiColor.Padding = new System.Windows.Forms.Padding(1);
			this.cbMultiColor.Size = new System.Drawing.Size(26, 23);
			this.cbMultiColor.TabIndex = 11;
			this.cstTooltip.SetToolTip(this.cbMultiColor, resources.GetString("cbMultiColor.ToolTip"));
			this.cbMultiColor.UseVisualStyleBackColor = true;
			this.cbMultiColor.Value = false;
			this.cbMultiColor.Click += new System.EventHandler(this.cbMultiColor_Click);
			// 
			// cbRadial
			// 
			this.cbRadial.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbRadial.AutoCheck = false;
			this.cbRadial.BackColor = System.Drawing.Color.Transparent;
			this.cbRadial.BorderColor = System.Drawing.Color.Transparent;
			this.cbRadial.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbRadial.ForeColor = System.Drawing.Color.Black;
			this.cbRadial.ImageKey = "TwoColorRadial.png";
			this.cbRadial.ImageList = this.ilMain;
			this.cbRadial.Location = new System.Drawing.Point(3, 180);
			this.cbRadial.Name = "cbRadial";
			this.cbRadial.Padding = new System.Windows.Forms.Padding(1);
			this.cbRadial.Size = new System.Drawing.Size(26, 23);
			this.cbRadial.TabIndex = 13;
			this.cstTooltip.SetToolTip(this.cbRadial, resources.GetString("cbRadial.ToolTip"));
			this.cbRadial.UseVisualStyleBackColor = true;
			this.cbRadial.Value = false;
			this.cbRadial.Click += new System.EventHandler(this.cbRadial_Click);
			// 
			// cbLinear
			// 
			this.cbLinear.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbLinear.AutoCheck = false;
			this.cbLinear.BackColor = System.Drawing.Color.Transparent;
			this.cbLinear.BorderColor = System.Drawing.Color.Transparent;
			this.cbLinear.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbLinear.Checked = true;
			this.cbLinear.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbLinear.ForeColor = System.Drawing.Color.Black;
			this.cbLinear.ImageKey = "TwoColorLinear.png";
			this.cbLinear.ImageList = this.ilMain;
			this.cbLinear.Location = new System.Drawing.Point(3, 151);
			this.cbLinear.Name = "cbLinear";
			this.cbLinear.Padding = new System.Windows.Forms.Padding(1);
			this.cbLinear.Size = new System.Drawing.Size(26, 23);
			this.cbLinear.TabIndex = 12;
			this.cstTooltip.SetToolTip(this.cbLinear, resources.GetString("cbLinear.ToolTip"));
			this.cbLinear.UseVisualStyleBackColor = true;
			this.cbLinear.Value = true;
			this.cbLinear.Click += new System.EventHandler(this.cbLinear_Click);
			// 
			// dtSolidColor
			// 
			this.dtSolidColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dtSolidColor.Controls.Add(this.dtpSolidColor);
			this.dtSolidColor.Location = new System.Drawing.Point(35, 244);
			this.dtSolidColor.Name = "dtSolidColor";
			this.dtSolidColor.ShowTabs = false;
			this.dtSolidColor.Size = new System.Drawing.Size(262, 26);
			this.dtSolidColor.TabIndex = 14;
			this.dtSolidColor.TabsSpacing = 5;
			this.dtSolidColor.TabStyle = C1.Win.CalviNix.TabStyleEnum.Office2007;
			this.dtSolidColor.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2010Blue;
			this.dtSolidColor.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2010Blue;
			// 
			// dtpSolidColor
			// 
			this.dtpSolidColor.BackColor = System.Drawing.Color.AliceBlue;
			this.dtpSolidColor.Controls.Add(this.panel1);
			this.dtpSolidColor.Location = new System.Drawing.Point(1, 1);
			this.dtpSolidColor.Name = "dtpSolidColor";
			this.dtpSolidColor.Size = new System.Drawing.Size(260, 24);
			this.dtpSolidColor.TabIndex = 0;
			this.dtpSolidColor.Text = "Page1";
			// 
			// cstTooltip
			// 
			this.cstTooltip.Font = new System.Drawing.Font("Tahoma", 8F);
			// 
			// cbAutoUpdateSolidColor
			// 
			this.cbAutoUpdateSolidColor.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbAutoUpdateSolidColor.BackColor = System.Drawing.Color.Transparent;
			this.cbAutoUpdateSolidColor.BorderColor = System.Drawing.Color.Transparent;
			this.cbAutoUpdateSolidColor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.cbAutoUpdateSolidColor.Checked = true;
			this.cbAutoUpdateSolidColor.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbAutoUpdateSolidColor.ForeColor = System.Drawing.Color.Black;
			this.cbAutoUpdateSolidColor.ImageKey = "ShapeStylesGallery.png";
			this.cbAutoUpdateSolidColor.ImageList = this.ilMain;
			this.cbAutoUpdateSolidColor.Location = new System.Drawing.Point(3, 245);
			this.cbAutoUpdateSolidColor.Name = "cbAutoUpdateSolidColor";
			this.cbAutoUpdateSolidColor.Padding = new System.Windows.Forms.Padding(1);
			this.cbAutoUpdateSolidColor.Size = new System.Drawing.Size(26, 23);
			this.cbAutoUpdateSolidColor.TabIndex = 15;
			this.cstTooltip.SetToolTip(this.cbAutoUpdateSolidColor, resources.GetString("cbAutoUpdateSolidColor.ToolTip"));
			this.cbAutoUpdateSolidColor.UseVisualStyleBackColor = true;
			this.cbAutoUpdateSolidColor.Value = true;
			this.cbAutoUpdateSolidColor.CheckedChanged += new System.EventHandler(this.cbAutoUpdateSolidColor_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lblSolidColor);
			this.panel1.Controls.Add(this.ceSolidColor);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(260, 24);
			this.panel1.TabIndex = 0;
			// 
			// lblSolidColor
			// 
			this.lblSolidColor.BackColor = System.Drawing.Color.Transparent;
			this.lblSolidColor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lblSolidColor.ForeColor = System.Drawing.Color.Black;
			this.lblSolidColor.Location = new System.Drawing.Point(3, 5);
			this.lblSolidColor.Name = "lblSolidColor";
			this.lblSolidColor.Size = new System.Drawing.Size(89, 13);
			this.lblSolidColor.TabIndex = 10;
			this.lblSolidColor.Tag = null;
			this.lblSolidColor.Text = "Solid color:";
			this.lblSolidColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblSolidColor.TextDetached = true;
			// 
			// ceSolidColor
			// 
			this.ceSolidColor.AcceptsTab = true;
			this.ceSolidColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ceSolidColor.AutoOpen = false;
			this.ceSolidColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ceSolidColor.ImagePadding = new System.Windows.Forms.Padding(0);
			this.ceSolidColor.Location = new System.Drawing.Point(98, 3);
			this.ceSolidColor.Name = "ceSolidColor";
			this.ceSolidColor.Size = new System.Drawing.Size(159, 18);
			this.ceSolidColor.TabIndex = 11;
			this.ceSolidColor.Tag = null;
			this.ceSolidColor.ValueChanged += new System.EventHandler(this.ceAlternateColor_ThemeValueChanged);
			// 
			// ThemeGradientBackgroundEditor
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.cbAutoUpdateSolidColor);
			this.Controls.Add(this.dtSolidColor);
			this.Controls.Add(this.cbRadial);
			this.Controls.Add(this.cbLinear);
			this.Controls.Add(this.cbMultiColor);
			this.Controls.Add(this.cbTwoColor);
			this.Controls.Add(this.dtMode);
			this.Controls.Add(this.dtColors);
			this.Name = "ThemeGradientBackgroundEditor";
			((System.ComponentModel.ISupportInitialize)(this.dtColors)).EndInit();
			this.dtColors.ResumeLayout(false);
			this.dtpTwoColor.ResumeLayout(false);
			this.dtpMultiColor.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dtMode)).EndInit();
			this.dtMode.ResumeLayout(false);
			this.dtpLinear.ResumeLayout(false);
			this.dtpRadial.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dtSolidColor)).EndInit();
			this.dtSolidColor.ResumeLayout(false);
			this.dtpSolidColor.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lblSolidColor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceSolidColor)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.ImageList ilMain;
        private C1.Win.CalviNix.C1DockingTab dtColors;
[C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.CalviNix.C1DockingTabPage dtpTwoColor;
[C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.CalviNix.C1DockingTabPage dtpMultiColor;
        private TwoColorsEditor tceTwoColor;
        private MultiColorEditor mceMultiColor;
        private C1.Win.CalviNix.C1DockingTab dtMode;
[C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.CalviNix.C1DockingTabPage dtpLinear;
[C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.CalviNix.C1DockingTabPage dtpRadial;
        private LinearGradientEditor lgeLinear;
        private RadialGradientEditor rgeRadial;
        private C1.Win.GaldaZo.C1CheckBox cbTwoColor;
        private C1.Win.GaldaZo.C1CheckBox cbMultiColor;
        private C1.Win.GaldaZo.C1CheckBox cbRadial;
        private C1.Win.GaldaZo.C1CheckBox cbLinear;
        private C1.Win.CalviNix.C1DockingTab dtSolidColor;
[C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.CalviNix.C1DockingTabPage dtpSolidColor;
        private C1.Win.C1SuperTooltip.C1SuperTooltip cstTooltip;
        private C1.Win.GaldaZo.C1CheckBox cbAutoUpdateSolidColor;
        private System.Windows.Forms.Panel panel1;
        protected C1.Win.GaldaZo.C1Label lblSolidColor;
        protected ThemeTree.Editors.ColorEditor ceSolidColor;
    }
}
