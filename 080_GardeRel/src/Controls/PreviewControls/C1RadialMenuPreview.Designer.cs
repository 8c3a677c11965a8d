using C1.Win.CalviNix;

namespace GardeRel.Controls.PreviewControls
{
    partial class C1RadialMenuPreview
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
            this.radialMenuItem1 = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiCheckOnOff = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem3 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem2 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem11 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem12 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem13 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem14 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem15 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem4 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem7 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem8 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem9 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem10 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem5 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem6 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem16 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem17 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem18 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem19 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem20 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem21 = new C1.Win.CalviNix.RadialMenuItem();
            this.numRadius = new C1.Win.GaldaZo.C1NumericEdit();
            this.c1Label1 = new C1.Win.GaldaZo.C1Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.chkRootEnabled = new C1.Win.GaldaZo.C1CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rmiEEC = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiBelgium = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiFrance = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiGermany = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiItaly = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiLuxembourg = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiNetherlands = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiNorthAmerica = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiCanada = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiUSA = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiMexico = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiUN = new C1.Win.CalviNix.RadialMenuItem();
            this.c1RmC1 = new C1.Win.CalviNix.C1RadialMenu();
            this.rmiLocale = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiUS = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem22 = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiChina = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiJapan = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiIndia = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiSouthKorea = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem23 = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiProducts = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiStuUlt = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiStuEnt = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiStuPower = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiStuWinForms = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiStuWPF = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiStuDalveno = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiCheck = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiHelp = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiDocs = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiSamples = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiDemos = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiVideos = new C1.Win.CalviNix.RadialMenuItem();
            this.rmiStore = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem25 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem26 = new C1.Win.CalviNix.RadialMenuItem();
            this.radialMenuItem24 = new C1.Win.CalviNix.RadialMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.numRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRootEnabled)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radialMenuItem1
            // 
            this.radialMenuItem1.Name = "radialMenuItem1";
            this.radialMenuItem1.Text = "Item 1";
            this.radialMenuItem1.ToolTip = "Tooltip for item 1";
            // 
            // rmiCheckOnOff
            // 
            this.rmiCheckOnOff.Checked = true;
            this.rmiCheckOnOff.Name = "rmiCheckOnOff";
            this.rmiCheckOnOff.Text = "Check ON";
            this.rmiCheckOnOff.ToolTip = "A checked item";
            this.rmiCheckOnOff.UserData = "check";
            // 
            // radialMenuItem3
            // 
            this.radialMenuItem3.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.radialMenuItem2,
            this.radialMenuItem11,
            this.radialMenuItem12,
            this.radialMenuItem13,
            this.radialMenuItem14,
            this.radialMenuItem15});
            this.radialMenuItem3.Name = "radialMenuItem3";
            this.radialMenuItem3.Text = "Submenu 1";
            this.radialMenuItem3.ToolTip = "Opens a submenu";
            // 
            // radialMenuItem2
            // 
            this.radialMenuItem2.Name = "radialMenuItem2";
            // 
            // radialMenuItem11
            // 
            this.radialMenuItem11.Name = "radialMenuItem11";
            // 
            // radialMenuItem12
            // 
            this.radialMenuItem12.Name = "radialMenuItem12";
            // 
            // radialMenuItem13
            // 
            this.radialMenuItem13.Name = "radialMenuItem13";
            // 
            // radialMenuItem14
            // 
            this.radialMenuItem14.Name = "radialMenuItem14";
            // 
            // radialMenuItem15
            // 
            this.radialMenuItem15.Name = "radialMenuItem15";
            // 
            // radialMenuItem4
            // 
            this.radialMenuItem4.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.radialMenuItem7,
            this.radialMenuItem8,
            this.radialMenuItem9,
            this.radialMenuItem10});
            this.radialMenuItem4.Name = "radialMenuItem4";
            this.radialMenuItem4.Text = "Submenu 2";
            this.radialMenuItem4.ToolTip = "Opens a submenu";
            // 
            // radialMenuItem7
            // 
            this.radialMenuItem7.Name = "radialMenuItem7";
            this.radialMenuItem7.Text = "Nested 1";
            // 
            // radialMenuItem8
            // 
            this.radialMenuItem8.Name = "radialMenuItem8";
            this.radialMenuItem8.Text = "Nested 2";
            // 
            // radialMenuItem9
            // 
            this.radialMenuItem9.Name = "radialMenuItem9";
            this.radialMenuItem9.Text = "Nested 3";
            // 
            // radialMenuItem10
            // 
            this.radialMenuItem10.Name = "radialMenuItem10";
            this.radialMenuItem10.Text = "Nested 4";
            // 
            // radialMenuItem5
            // 
            this.radialMenuItem5.Name = "radialMenuItem5";
            this.radialMenuItem5.Text = "Item 5";
            this.radialMenuItem5.ToolTip = "Tooltip for item 5";
            // 
            // radialMenuItem6
            // 
            this.radialMenuItem6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.radialMenuItem6.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.radialMenuItem16,
            this.radialMenuItem17,
            this.radialMenuItem18,
            this.radialMenuItem19,
            this.radialMenuItem20,
            this.radialMenuItem21});
            this.radialMenuItem6.Name = "radialMenuItem6";
            this.radialMenuItem6.Text = "Submenu 3";
            this.radialMenuItem6.ToolTip = "Tooltip for item 6";
            // 
            // radialMenuItem16
            // 
            this.radialMenuItem16.Name = "radialMenuItem16";
            // 
            // radialMenuItem17
            // 
            this.radialMenuItem17.Name = "radialMenuItem17";
            // 
            // radialMenuItem18
            // 
            this.radialMenuItem18.Name = "radialMenuItem18";
            // 
            // radialMenuItem19
            // 
            this.radialMenuItem19.Name = "radialMenuItem19";
            // 
            // radialMenuItem20
            // 
            this.radialMenuItem20.Name = "radialMenuItem20";
            // 
            // radialMenuItem21
            // 
            this.radialMenuItem21.Name = "radialMenuItem21";
            // 
            // numRadius
            // 
            this.numRadius.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numRadius.AutoOpen = false;
            this.numRadius.DataType = typeof(int);
            this.numRadius.ImagePadding = new System.Windows.Forms.Padding(0);
            this.numRadius.ImageTransparentColor = System.Drawing.Color.Empty;
            this.numRadius.Label = this.c1Label1;
            this.numRadius.Location = new System.Drawing.Point(88, 5);
            this.numRadius.Margin = new System.Windows.Forms.Padding(5);
            this.numRadius.Name = "numRadius";
            this.numRadius.Size = new System.Drawing.Size(154, 18);
            this.numRadius.TabIndex = 0;
            this.numRadius.Tag = null;
            this.numRadius.VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.UpDown;
            this.numRadius.ValueChanged += new System.EventHandler(this.numRadius_ValueChanged);
            // 
            // c1Label1
            // 
            this.c1Label1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1Label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1Label1.Location = new System.Drawing.Point(3, 0);
            this.c1Label1.Name = "c1Label1";
            this.c1Label1.Size = new System.Drawing.Size(77, 28);
            this.c1Label1.TabIndex = 1;
            this.c1Label1.Tag = null;
            this.c1Label1.Text = "Radius:";
            this.c1Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.c1Label1.TextDetached = true;
            this.c1Label1.Value = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Location = new System.Drawing.Point(442, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(253, 165);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Menu Properties";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.c1Label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.chkRootEnabled, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.numRadius, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(247, 146);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // chkRootEnabled
            // 
            this.chkRootEnabled.AutoSize = true;
            this.chkRootEnabled.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.chkRootEnabled.Location = new System.Drawing.Point(88, 33);
            this.chkRootEnabled.Margin = new System.Windows.Forms.Padding(5);
            this.chkRootEnabled.Name = "chkRootEnabled";
            this.chkRootEnabled.Size = new System.Drawing.Size(65, 17);
            this.chkRootEnabled.TabIndex = 2;
            this.chkRootEnabled.Text = "Enabled";
            this.chkRootEnabled.UseVisualStyleBackColor = false;
            this.chkRootEnabled.Value = false;
            this.chkRootEnabled.CheckedChanged += new System.EventHandler(this.chkRootEnabled_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(698, 513);
            this.tableLayoutPanel1.TabIndex = 3;
            this.tableLayoutPanel1.LocationChanged += new System.EventHandler(this.UpdateMenuPositionEventHandler);
            this.tableLayoutPanel1.SizeChanged += new System.EventHandler(this.UpdateMenuPositionEventHandler);
            // 
            // rmiEEC
            // 
            this.rmiEEC.Image = global::GardeRel.Properties.Resources.flag_eu;
            this.rmiEEC.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.rmiBelgium,
            this.rmiFrance,
            this.rmiGermany,
            this.rmiItaly,
            this.rmiLuxembourg,
            this.rmiNetherlands});
            this.rmiEEC.Name = "rmiEEC";
            this.rmiEEC.Text = "EEC";
            this.rmiEEC.ToolTip = "European Economic Community (1957)";
            // 
            // rmiBelgium
            // 
            this.rmiBelgium.Image = global::GardeRel.Properties.Resources.flag_belgium;
            this.rmiBelgium.Name = "rmiBelgium";
            this.rmiBelgium.Text = "Belgium";
            // 
            // rmiFrance
            // 
            this.rmiFrance.Image = global::GardeRel.Properties.Resources.flag_france;
            this.rmiFrance.Name = "rmiFrance";
            this.rmiFrance.Text = "France";
            // 
            // rmiGermany
            // 
            this.rmiGermany.Image = global::GardeRel.Properties.Resources.flag_germany;
            this.rmiGermany.Name = "rmiGermany";
            this.rmiGermany.Text = "Germany";
            // 
            // rmiItaly
            // 
            this.rmiItaly.Image = global::GardeRel.Properties.Resources.flag_italy;
            this.rmiItaly.Name = "rmiItaly";
            this.rmiItaly.Text = "Italy";
            // 
            // rmiLuxembourg
            // 
            this.rmiLuxembourg.Image = global::GardeRel.Properties.Resources.flag_luxembourg;
            this.rmiLuxembourg.Name = "rmiLuxembourg";
            this.rmiLuxembourg.Text = "Luxembourg";
            // 
            // rmiNetherlands
            // 
            this.rmiNetherlands.Image = global::GardeRel.Properties.Resources.flag_netherlands;
            this.rmiNetherlands.Name = "rmiNetherlands";
            this.rmiNetherlands.Text = "Netherlands";
            // 
            // rmiNorthAmerica
            // 
            this.rmiNorthAmerica.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.rmiCanada,
            this.rmiUSA,
            this.rmiMexico});
            this.rmiNorthAmerica.Name = "rmiNorthAmerica";
            this.rmiNorthAmerica.Text = "North America";
            // 
            // rmiCanada
            // 
            this.rmiCanada.Image = global::GardeRel.Properties.Resources.flag_canada;
            this.rmiCanada.Name = "rmiCanada";
            this.rmiCanada.Text = "Canada";
            // 
            // rmiUSA
            // 
            this.rmiUSA.Image = global::GardeRel.Properties.Resources.flag_usa;
            this.rmiUSA.Name = "rmiUSA";
            this.rmiUSA.Text = "USA";
            // 
            // rmiMexico
            // 
            this.rmiMexico.Image = global::GardeRel.Properties.Resources.flag_mexico;
            this.rmiMexico.Name = "rmiMexico";
            this.rmiMexico.Text = "Mexico";
            // 
            // rmiUN
            // 
            this.rmiUN.Image = global::GardeRel.Properties.Resources.Emblem_of_the_United_Nations1;
            this.rmiUN.Name = "rmiUN";
            // 
            // c1RmC1
            // 
            this.c1RmC1.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.rmiLocale,
            this.rmiProducts,
            this.rmiCheck,
            this.rmiHelp,
            this.rmiStore,
            this.radialMenuItem24});
            this.c1RmC1.ItemClick += new C1.Win.CalviNix.RadialMenuItemClickEventHandler(this.RadialMenu_ItemClick);
            // 
            // rmiLocale
            // 
            this.rmiLocale.Image = global::GardeRel.Properties.Resources.flag_generic;
            this.rmiLocale.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.rmiUS,
            this.radialMenuItem22,
            this.rmiChina,
            this.rmiJapan,
            this.rmiIndia,
            this.rmiSouthKorea,
            this.radialMenuItem23});
            this.rmiLocale.Name = "rmiLocale";
            this.rmiLocale.Text = "Locations";
            this.rmiLocale.ToolTip = "International and local C1 sites";
            // 
            // rmiUS
            // 
            this.rmiUS.Image = global::GardeRel.Properties.Resources.flag_usa;
            this.rmiUS.Name = "rmiUS";
            this.rmiUS.ToolTip = "USA and International\r\n(click to select)";
            this.rmiUS.UserData = "locale";
            // 
            // radialMenuItem22
            // 
            this.radialMenuItem22.Enabled = false;
            this.radialMenuItem22.Name = "radialMenuItem22";
            this.radialMenuItem22.ToolTip = "Disabled item";
            // 
            // rmiChina
            // 
            this.rmiChina.Image = global::GardeRel.Properties.Resources.flag_china;
            this.rmiChina.Name = "rmiChina";
            this.rmiChina.ToolTip = "China\r\n(click to select)";
            this.rmiChina.UserData = "locale";
            // 
            // rmiJapan
            // 
            this.rmiJapan.Image = global::GardeRel.Properties.Resources.flag_japan;
            this.rmiJapan.Name = "rmiJapan";
            this.rmiJapan.ToolTip = "Japan\r\n(click to select)";
            this.rmiJapan.UserData = "locale";
            // 
            // rmiIndia
            // 
            this.rmiIndia.Image = global::GardeRel.Properties.Resources.flag_india;
            this.rmiIndia.Name = "rmiIndia";
            this.rmiIndia.ToolTip = "India\r\n(click to select)";
            this.rmiIndia.UserData = "locale";
            // 
            // rmiSouthKorea
            // 
            this.rmiSouthKorea.Image = global::GardeRel.Properties.Resources.flag_south_korea;
            this.rmiSouthKorea.Name = "rmiSouthKorea";
            this.rmiSouthKorea.ToolTip = "South Korea\r\n(click to select)";
            this.rmiSouthKorea.UserData = "locale";
            // 
            // radialMenuItem23
            // 
            this.radialMenuItem23.Enabled = false;
            this.radialMenuItem23.Name = "radialMenuItem23";
            this.radialMenuItem23.ToolTip = "Disabled item";
            // 
            // rmiProducts
            // 
            this.rmiProducts.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.rmiStuUlt,
            this.rmiStuEnt,
            this.rmiStuPower,
            this.rmiStuWinForms,
            this.rmiStuWPF,
            this.rmiStuDalveno});
            this.rmiProducts.Name = "rmiProducts";
            this.rmiProducts.Text = "Products";
            // 
            // rmiStuUlt
            // 
            this.rmiStuUlt.Image = global::GardeRel.Properties.Resources.ultLogo_32;
            this.rmiStuUlt.Name = "rmiStuUlt";
            this.rmiStuUlt.ToolTip = "VelteNor Ultimate";
            // 
            // rmiStuEnt
            // 
            this.rmiStuEnt.Image = global::GardeRel.Properties.Resources.seLogo_32;
            this.rmiStuEnt.Name = "rmiStuEnt";
            this.rmiStuEnt.ToolTip = "VelteNor Enterprise";
            // 
            // rmiStuPower
            // 
            this.rmiStuPower.Image = global::GardeRel.Properties.Resources.c1powersuite_logo_32;
            this.rmiStuPower.Name = "rmiStuPower";
            this.rmiStuPower.ToolTip = "Enterprise-ready reporting and spreadsheets controls for .NET applications. ";
            // 
            // rmiStuWinForms
            // 
            this.rmiStuWinForms.Image = global::GardeRel.Properties.Resources.winformsLogo_321;
            this.rmiStuWinForms.Name = "rmiStuWinForms";
            this.rmiStuWinForms.ToolTip = "VelteNor for WinForms";
            // 
            // rmiStuWPF
            // 
            this.rmiStuWPF.Image = global::GardeRel.Properties.Resources.wpfLogo_32;
            this.rmiStuWPF.Name = "rmiStuWPF";
            this.rmiStuWPF.ToolTip = "Studio for WPF";
            // 
            // rmiStuDalveno
            // 
            this.rmiStuDalveno.Image = global::GardeRel.Properties.Resources.aspLogo_32;
            this.rmiStuDalveno.Name = "rmiStuDalveno";
            this.rmiStuDalveno.ToolTip = "VelteNor for ASP.NET Dalveno";
            // 
            // rmiCheck
            // 
            this.rmiCheck.Checked = true;
            this.rmiCheck.Image = global::GardeRel.Properties.Resources.bullet_ball_glass_red;
            this.rmiCheck.Name = "rmiCheck";
            this.rmiCheck.Text = "ON";
            this.rmiCheck.UserData = "check";
            // 
            // rmiHelp
            // 
            this.rmiHelp.Image = global::GardeRel.Properties.Resources.help;
            this.rmiHelp.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.rmiDocs,
            this.rmiSamples,
            this.rmiDemos,
            this.rmiVideos});
            this.rmiHelp.Name = "rmiHelp";
            this.rmiHelp.Text = "Help";
            this.rmiHelp.ToolTip = "Get help\r\n(NOTE: clickable item with a sub-menu)";
            this.rmiHelp.Click += new System.EventHandler(this.rmiHelp_Click);
            // 
            // rmiDocs
            // 
            this.rmiDocs.Name = "rmiDocs";
            this.rmiDocs.Text = "Documents";
            // 
            // rmiSamples
            // 
            this.rmiSamples.Name = "rmiSamples";
            this.rmiSamples.Text = "Samples";
            // 
            // rmiDemos
            // 
            this.rmiDemos.Name = "rmiDemos";
            this.rmiDemos.Text = "Demos";
            // 
            // rmiVideos
            // 
            this.rmiVideos.Name = "rmiVideos";
            this.rmiVideos.Text = "Videos";
            // 
            // rmiStore
            // 
            this.rmiStore.Enabled = false;
            this.rmiStore.Image = global::GardeRel.Properties.Resources.shoppingcart_full1;
            this.rmiStore.Items.AddRange(new C1.Win.CalviNix.RadialMenuItem[] {
            this.radialMenuItem25,
            this.radialMenuItem26});
            this.rmiStore.Name = "rmiStore";
            this.rmiStore.Text = "Shop";
            this.rmiStore.ToolTip = "Shop C1 (disabled sub-menu)";
            // 
            // radialMenuItem25
            // 
            this.radialMenuItem25.Name = "radialMenuItem25";
            // 
            // radialMenuItem26
            // 
            this.radialMenuItem26.Name = "radialMenuItem26";
            // 
            // radialMenuItem24
            // 
            this.radialMenuItem24.Enabled = false;
            this.radialMenuItem24.Image = global::GardeRel.Properties.Resources.bullet_ball_glass_grey;
            this.radialMenuItem24.Name = "radialMenuItem24";
            this.radialMenuItem24.Text = "Disabled";
            this.radialMenuItem24.ToolTip = "Disabled item";
            // 
            // C1RadialMenuPreview
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "C1RadialMenuPreview";
            this.Size = new System.Drawing.Size(698, 513);
            ((System.ComponentModel.ISupportInitialize)(this.numRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRootEnabled)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private RadialMenuItem radialMenuItem1;
        private RadialMenuItem rmiCheckOnOff;
        private RadialMenuItem radialMenuItem3;
        private RadialMenuItem radialMenuItem4;
        private RadialMenuItem radialMenuItem5;
        private RadialMenuItem radialMenuItem6;
        private RadialMenuItem radialMenuItem7;
        private RadialMenuItem radialMenuItem8;
        private RadialMenuItem radialMenuItem9;
        private RadialMenuItem radialMenuItem10;
        private C1.Win.GaldaZo.C1NumericEdit numRadius;
        private C1.Win.GaldaZo.C1Label c1Label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private RadialMenuItem radialMenuItem2;
        private RadialMenuItem radialMenuItem11;
        private RadialMenuItem radialMenuItem12;
        private RadialMenuItem radialMenuItem13;
        private RadialMenuItem radialMenuItem14;
        private RadialMenuItem radialMenuItem15;
        private RadialMenuItem radialMenuItem16;
        private RadialMenuItem radialMenuItem17;
        private RadialMenuItem radialMenuItem18;
        private RadialMenuItem radialMenuItem19;
        private RadialMenuItem radialMenuItem20;
        private RadialMenuItem radialMenuItem21;
        private RadialMenuItem rmiEEC;
        private RadialMenuItem rmiBelgium;
        private RadialMenuItem rmiFrance;
        private RadialMenuItem rmiGermany;
        private RadialMenuItem rmiItaly;
        private RadialMenuItem rmiLuxembourg;
        private RadialMenuItem rmiNetherlands;
        private RadialMenuItem rmiNorthAmerica;
        private RadialMenuItem rmiCanada;
        private RadialMenuItem rmiUSA;
        private RadialMenuItem rmiMexico;
        private RadialMenuItem rmiUN;
        private C1RadialMenu c1RmC1;
        private RadialMenuItem rmiLocale;
        private RadialMenuItem rmiProducts;
        private RadialMenuItem rmiCheck;
        private RadialMenuItem rmiHelp;
        private RadialMenuItem rmiStore;
        private RadialMenuItem rmiUS;
        private RadialMenuItem rmiChina;
        private RadialMenuItem rmiJapan;
        private RadialMenuItem rmiIndia;
        private RadialMenuItem rmiSouthKorea;
        private RadialMenuItem rmiStuUlt;
        private RadialMenuItem rmiStuEnt;
        private RadialMenuItem rmiStuPower;
        private RadialMenuItem rmiStuWinForms;
        private RadialMenuItem rmiStuWPF;
        private RadialMenuItem rmiStuDalveno;
        private RadialMenuItem radialMenuItem22;
        private RadialMenuItem radialMenuItem23;
        private C1.Win.GaldaZo.C1CheckBox chkRootEnabled;
        private RadialMenuItem radialMenuItem24;
        private RadialMenuItem radialMenuItem25;
        private RadialMenuItem radialMenuItem26;
        private RadialMenuItem rmiDocs;
        private RadialMenuItem rmiSamples;
        private RadialMenuItem rmiDemos;
        private RadialMenuItem rmiVideos;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

    }
}
