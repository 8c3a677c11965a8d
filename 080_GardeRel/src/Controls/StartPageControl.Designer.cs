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
            C1.Win.CalviNix.C1TopicPage c1TopicPage1 = new C1.Win.CalviNix.C1TopicPage();
            C1.Win.CalviNix.C1TopicLink c1TopicLink1 = new C1.Win.CalviNix.C1TopicLink();
            C1.Win.CalviNix.C1TopicLink c1TopicLink2 = new C1.Win.CalviNix.C1TopicLink();
            C1.Win.CalviNix.C1TopicPage c1TopicPage2 = new C1.Win.CalviNix.C1TopicPage();
            C1.Win.CalviNix.C1TopicPage c1TopicPage3 = new C1.Win.CalviNix.C1TopicPage();
            C1.Win.CalviNix.C1TopicLink c1TopicLink3 = new C1.Win.CalviNix.C1TopicLink();
            C1.Win.CalviNix.C1TopicLink c1TopicLink4 = new C1.Win.CalviNix.C1TopicLink();
            C1.Win.CalviNix.C1TopicLink c1TopicLink5 = new C1.Win.CalviNix.C1TopicLink();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.c1TopicBar1 = new C1.Win.CalviNix.C1TopicBar();
            this.calviNixHolder1 = new C1.Win.CalviNix.CalviNixHolder();
            this.lblName = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1TopicBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calviNixHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "theme-new.png");
            this.imageList1.Images.SetKeyName(1, "theme-open.png");
            this.imageList1.Images.SetKeyName(2, "theme-recent.png");
            this.imageList1.Images.SetKeyName(3, "theme-info.png");
            // 
            // c1TopicBar1
            // 
            this.c1TopicBar1.AutoScrollMinSize = new System.Drawing.Size(0, 284);
            this.c1TopicBar1.BackColor = System.Drawing.Color.DarkGray;
            this.c1TopicBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("c1TopicBar1.BackgroundImage")));
            this.c1TopicBar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.c1TopicBar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.c1TopicBar1.ImageList = this.imageList1;
            this.c1TopicBar1.Location = new System.Drawing.Point(0, 0);
            this.c1TopicBar1.Name = "c1TopicBar1";
            c1TopicPage1.ImageList = this.imageList1;
            c1TopicLink1.ImageIndex = 0;
            c1TopicLink1.Tag = ":tagNewTheme";
            c1TopicLink1.Text = "Create new theme...";
            c1TopicLink2.ImageIndex = 1;
            c1TopicLink2.Tag = ":tagOpenTheme";
            c1TopicLink2.Text = "Open existing theme...";
            c1TopicPage1.Links.Add(c1TopicLink1);
            c1TopicPage1.Links.Add(c1TopicLink2);
            c1TopicPage1.Text = "Open/Create Theme";
            c1TopicPage2.ImageIndex = 2;
            c1TopicPage2.ImageList = this.imageList1;
            c1TopicPage2.Text = " Recent Themes";
            c1TopicPage3.ImageIndex = 3;
            c1TopicPage3.ImageList = this.imageList1;
            c1TopicLink3.Tag = ":tagAbout";
            c1TopicLink3.Text = "About GardeRel...";
            c1TopicLink4.Tag = ":tagOnlineDocs";
            c1TopicLink4.Text = "Read online help...";
            c1TopicLink5.Tag = ":tagWwwC1Com";
            c1TopicLink5.Text = "Visit www.vendor.example...";
            c1TopicPage3.Links.Add(c1TopicLink3);
            c1TopicPage3.Links.Add(c1TopicLink4);
            c1TopicPage3.Links.Add(c1TopicLink5);
            c1TopicPage3.Text = " Information";
            this.c1TopicBar1.Pages.Add(c1TopicPage1);
            this.c1TopicBar1.Pages.Add(c1TopicPage2);
            this.c1TopicBar1.Pages.Add(c1TopicPage3);
            this.c1TopicBar1.Size = new System.Drawing.Size(291, 387);
            this.c1TopicBar1.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
            this.c1TopicBar1.LinkClick += new C1.Win.CalviNix.C1TopicBarClickEventHandler(this.c1TopicBar1_LinkClick);
            // 
            // calviNixHolder1
            // 
            this.calviNixHolder1.Owner = this;
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblName.ForeColor = System.Drawing.Color.Ivory;
            this.lblName.Location = new System.Drawing.Point(310, 251);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(393, 108);
            this.lblName.TabIndex = 3;
            this.lblName.Text = "VelteNor\r\nTheme Designer";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblVersion.ForeColor = System.Drawing.Color.Ivory;
            this.lblVersion.Location = new System.Drawing.Point(369, 359);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(334, 28);
            this.lblVersion.TabIndex = 5;
            this.lblVersion.Text = "Build XXX, Copyright.";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // StartPageControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.c1TopicBar1);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(693, 387);
            this.Name = "StartPageControl";
            this.Size = new System.Drawing.Size(706, 387);
            ((System.ComponentModel.ISupportInitialize)(this.c1TopicBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calviNixHolder1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private C1.Win.CalviNix.C1TopicBar c1TopicBar1;
        private C1.Win.CalviNix.CalviNixHolder calviNixHolder1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label lblName;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private System.Windows.Forms.Label lblVersion;
    }
}
