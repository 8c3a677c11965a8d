namespace GardeRel.Controls
{
    partial class StartPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPageControl));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.calviNixHolder1 = new C1.Win.Command.CalviNixHolder();
            this.lblName = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.pnlOpenCreateTheme = new System.Windows.Forms.Panel();
            this.lblOpenCreateTheme = new System.Windows.Forms.Label();
            this.lnkCreateNewTheme = new System.Windows.Forms.LinkLabel();
            this.lnkOpenTheme = new System.Windows.Forms.LinkLabel();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lnkAbout = new System.Windows.Forms.LinkLabel();
            this.lnkReadHelp = new System.Windows.Forms.LinkLabel();
            this.lnkVisit = new System.Windows.Forms.LinkLabel();
            this.pnlRecentThemes = new System.Windows.Forms.Panel();
            this.lblRecentThemes = new System.Windows.Forms.Label();
            this.tlpRecentThemes = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.calviNixHolder1)).BeginInit();
            this.tlpMain.SuspendLayout();
            this.pnlOpenCreateTheme.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.pnlRecentThemes.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "theme-new.png");
            this.imageList1.Images.SetKeyName(1, "theme-open.png");
            this.imageList1.Images.SetKeyName(2, "theme-recent.png");
            this.imageList1.Images.SetKeyName(3, "theme-info.png");
            // 
            // calviNixHolder1
            // 
            this.calviNixHolder1.Owner = this;
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point);
            this.lblName.ForeColor = System.Drawing.Color.Ivory;
            this.lblName.Location = new System.Drawing.Point(325, 385);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(393, 108);
            this.lblName.TabIndex = 3;
            this.lblName.Text = "VelteNor\r\nTheme Designer";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point);
            this.lblVersion.ForeColor = System.Drawing.Color.Ivory;
            this.lblVersion.Location = new System.Drawing.Point(384, 493);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(334, 28);
            this.lblVersion.TabIndex = 5;
            this.lblVersion.Text = "Build XXX, Copyright.";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tlpMain
            // 
            this.tlpMain.BackColor = System.Drawing.Color.Transparent;
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.pnlOpenCreateTheme, 0, 0);
            this.tlpMain.Controls.Add(this.pnlInfo, 0, 2);
            this.tlpMain.Controls.Add(this.pnlRecentThemes, 0, 1);
            this.tlpMain.Location = new System.Drawing.Point(8, 8);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(318, 499);
            this.tlpMain.TabIndex = 6;
            // 
            // pnlOpenCreateTheme
            // 
            this.pnlOpenCreateTheme.BackColor = System.Drawing.Color.White;
            this.pnlOpenCreateTheme.Controls.Add(this.lblOpenCreateTheme);
            this.pnlOpenCreateTheme.Controls.Add(this.lnkCreateNewTheme);
            this.pnlOpenCreateTheme.Controls.Add(this.lnkOpenTheme);
            this.pnlOpenCreateTheme.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOpenCreateTheme.Location = new System.Drawing.Point(3, 3);
            this.pnlOpenCreateTheme.Margin = new System.Windows.Forms.Padding(3, 3, 3, 20);
            this.pnlOpenCreateTheme.Name = "pnlOpenCreateTheme";
            this.pnlOpenCreateTheme.Size = new System.Drawing.Size(312, 107);
            this.pnlOpenCreateTheme.TabIndex = 0;
            // 
            // lblOpenCreateTheme
            // 
            this.lblOpenCreateTheme.AutoEllipsis = true;
            this.lblOpenCreateTheme.BackColor = System.Drawing.Color.LightBlue;
            this.lblOpenCreateTheme.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOpenCreateTheme.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblOpenCreateTheme.Image = GardeRel.Properties.Resources.Expand16;
            this.lblOpenCreateTheme.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblOpenCreateTheme.Location = new System.Drawing.Point(0, 0);
            this.lblOpenCreateTheme.Name = "lblOpenCreateTheme";
            this.lblOpenCreateTheme.Size = new System.Drawing.Size(312, 32);
            this.lblOpenCreateTheme.TabIndex = 0;
            this.lblOpenCreateTheme.Text = "Open/Create Theme";
            this.lblOpenCreateTheme.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkCreateNewTheme
            // 
            this.lnkCreateNewTheme.AutoEllipsis = true;
            this.lnkCreateNewTheme.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkCreateNewTheme.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkCreateNewTheme.LinkColor = System.Drawing.SystemColors.WindowText;
            this.lnkCreateNewTheme.Location = new System.Drawing.Point(10, 38);
            this.lnkCreateNewTheme.Margin = new System.Windows.Forms.Padding(7, 0, 3, 0);
            this.lnkCreateNewTheme.Name = "lnkCreateNewTheme";
            this.lnkCreateNewTheme.Size = new System.Drawing.Size(225, 28);
            this.lnkCreateNewTheme.TabIndex = 1;
            this.lnkCreateNewTheme.TabStop = true;
            this.lnkCreateNewTheme.Text = "Create new theme...";
            this.lnkCreateNewTheme.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkOpenTheme
            // 
            this.lnkOpenTheme.AutoEllipsis = true;
            this.lnkOpenTheme.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkOpenTheme.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkOpenTheme.LinkColor = System.Drawing.SystemColors.WindowText;
            this.lnkOpenTheme.Location = new System.Drawing.Point(10, 70);
            this.lnkOpenTheme.Name = "lnkOpenTheme";
            this.lnkOpenTheme.Size = new System.Drawing.Size(253, 28);
            this.lnkOpenTheme.TabIndex = 2;
            this.lnkOpenTheme.TabStop = true;
            this.lnkOpenTheme.Text = "Open existing theme...";
            this.lnkOpenTheme.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.Color.White;
            this.pnlInfo.Controls.Add(this.lblInfo);
            this.pnlInfo.Controls.Add(this.lnkAbout);
            this.pnlInfo.Controls.Add(this.lnkReadHelp);
            this.pnlInfo.Controls.Add(this.lnkVisit);
            this.pnlInfo.Location = new System.Drawing.Point(3, 306);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(312, 151);
            this.pnlInfo.TabIndex = 2;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoEllipsis = true;
            this.lblInfo.BackColor = System.Drawing.Color.LightBlue;
            this.lblInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblInfo.Image = GardeRel.Properties.Resources.Expand16;
            this.lblInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(312, 32);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Information";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkAbout
            // 
            this.lnkAbout.AutoEllipsis = true;
            this.lnkAbout.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkAbout.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkAbout.LinkColor = System.Drawing.SystemColors.WindowText;
            this.lnkAbout.Location = new System.Drawing.Point(10, 40);
            this.lnkAbout.Name = "lnkAbout";
            this.lnkAbout.Size = new System.Drawing.Size(270, 28);
            this.lnkAbout.TabIndex = 2;
            this.lnkAbout.TabStop = true;
            this.lnkAbout.Text = "About ThemeDesigner...";
            this.lnkAbout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkReadHelp
            // 
            this.lnkReadHelp.AutoEllipsis = true;
            this.lnkReadHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkReadHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkReadHelp.LinkColor = System.Drawing.SystemColors.WindowText;
            this.lnkReadHelp.Location = new System.Drawing.Point(10, 75);
            this.lnkReadHelp.Name = "lnkReadHelp";
            this.lnkReadHelp.Size = new System.Drawing.Size(209, 28);
            this.lnkReadHelp.TabIndex = 3;
            this.lnkReadHelp.TabStop = true;
            this.lnkReadHelp.Text = "Read online help...";
            this.lnkReadHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkVisit
            // 
            this.lnkVisit.AutoEllipsis = true;
            this.lnkVisit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkVisit.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkVisit.LinkColor = System.Drawing.SystemColors.WindowText;
            this.lnkVisit.Location = new System.Drawing.Point(10, 110);
            this.lnkVisit.Name = "lnkVisit";
            this.lnkVisit.Size = new System.Drawing.Size(271, 28);
            this.lnkVisit.TabIndex = 4;
            this.lnkVisit.TabStop = true;
            this.lnkVisit.Text = "Visit www.grapecity.com";
            this.lnkVisit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlRecentThemes
            // 
            this.pnlRecentThemes.BackColor = System.Drawing.Color.White;
            this.pnlRecentThemes.Controls.Add(this.lblRecentThemes);
            this.pnlRecentThemes.Controls.Add(this.tlpRecentThemes);
            this.pnlRecentThemes.Location = new System.Drawing.Point(3, 133);
            this.pnlRecentThemes.Margin = new System.Windows.Forms.Padding(3, 3, 3, 20);
            this.pnlRecentThemes.Name = "pnlRecentThemes";
            this.pnlRecentThemes.Size = new System.Drawing.Size(312, 150);
            this.pnlRecentThemes.TabIndex = 1;
            // 
            // lblRecentThemes
            // 
            this.lblRecentThemes.AutoEllipsis = true;
            this.lblRecentThemes.BackColor = System.Drawing.Color.LightBlue;
            this.lblRecentThemes.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblRecentThemes.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblRecentThemes.Image = GardeRel.Properties.Resources.Expand16;
            this.lblRecentThemes.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblRecentThemes.Location = new System.Drawing.Point(0, 0);
            this.lblRecentThemes.Name = "lblRecentThemes";
            this.lblRecentThemes.Size = new System.Drawing.Size(312, 32);
            this.lblRecentThemes.TabIndex = 0;
            this.lblRecentThemes.Text = "Recent Themes";
            this.lblRecentThemes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpRecentThemes
            // 
            this.tlpRecentThemes.ColumnCount = 1;
            this.tlpRecentThemes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 190F));
            this.tlpRecentThemes.Location = new System.Drawing.Point(0, 32);
            this.tlpRecentThemes.Name = "tlpRecentThemes";
            this.tlpRecentThemes.Size = new System.Drawing.Size(312, 119);
            this.tlpRecentThemes.TabIndex = 1;
            // 
            // StartPageControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.tlpMain);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblName);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(693, 387);
            this.Name = "StartPageControl";
            this.Size = new System.Drawing.Size(721, 521);
            ((System.ComponentModel.ISupportInitialize)(this.calviNixHolder1)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.pnlOpenCreateTheme.ResumeLayout(false);
            this.pnlInfo.ResumeLayout(false);
            this.pnlRecentThemes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.Command.CalviNixHolder calviNixHolder1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label lblName;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Panel pnlOpenCreateTheme;
        public System.Windows.Forms.Label lblOpenCreateTheme;
        private System.Windows.Forms.Panel pnlRecentThemes;
        public System.Windows.Forms.Label lblRecentThemes;
        private System.Windows.Forms.TableLayoutPanel tlpRecentThemes;
        private System.Windows.Forms.Panel pnlInfo;
        public System.Windows.Forms.LinkLabel lnkAbout;
        public System.Windows.Forms.LinkLabel lnkReadHelp;
        public System.Windows.Forms.LinkLabel lnkVisit;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.LinkLabel lnkOpenTheme;
        private System.Windows.Forms.LinkLabel lnkCreateNewTheme;
        private System.Windows.Forms.Label lblInfo;
    }
}
