/*
 * Builds a themed preview from a ribbon docked at the top, a status bar at the bottom and a
 * navigation bar on the left. A docking tab fills the remaining space and holds a GaldaZo
 * primitive on its single page. The constructor creates the child controls and then localizes
 * them. ApplyTheme runs the base step, then passes the resulting Theme to each child in turn.
 * Caption and Tooltip return localized text without needing an instance.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using GardeRel.Controls.PreviewPrimitives;
using C1.Win.CalviNix;
using C1.Win.C1SuperTooltip;
using System.Drawing;
using C1.Win.GaldaZo;
using C1.Win.C1Ribbon;
using C1.Win.C1Themes;

namespace GardeRel.Controls.PreviewControls
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class GaldaZoC1RibbonPreview : ThemePreviewBase
    {
        public GaldaZoC1RibbonPreview()
            : base()
        {
            // This runs before LocalizeControl so that the child controls already exist when
            // localization is applied to this control.
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(GaldaZoC1RibbonPreview));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public override void ApplyTheme()
        {
            base.ApplyTheme();
            // The theme is read once, after the base call, and the same object is passed to every
            // child below.
            C1Theme t = this.Theme;

            this.c1StatusBarPrimitive1.ApplyTheme(t);

            this.c1RibbonPrimitive1.ApplyTheme(t);

            this.c1NavBarPrimitive1.ApplyTheme(t);
            // The docking tab receives the theme through ThemeChanged rather than ApplyTheme. The
            // GaldaZo primitive on its page still gets its own call right after.
            this.cdtMain.ThemeChanged(t);
            this.galdaZoPrimitive1.ApplyTheme(t);
        }

        public static string Caption
        {
            get
            {
                return Strings.GaldaZoC1RibbonPreview.Caption;
            }
        }

        public static string Tooltip
        {
            get
            {
                return Strings.GaldaZoC1RibbonPreview.Tooltip;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns both image lists, so they are freed only on an explicit dispose and
            // not during finalization.
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaldaZoC1RibbonPreview));
            this.ilLarge = new System.Windows.Forms.ImageList(this.components);
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            this.c1NavBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1NavBarPrimitive();
            this.cdtMain = new C1.Win.CalviNix.C1DockingTab();
            this.cdtpGaldaZo = new C1.Win.CalviNix.C1DockingTabPage();
            this.galdaZoPrimitive1 = new GardeRel.Controls.PreviewPrimitives.GaldaZoPrimitive();
            this.c1StatusBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1StatusBarPrimitive();
            this.c1RibbonPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1RibbonPrimitive();
            ((System.ComponentModel.ISupportInitialize)(this.cdtMain)).BeginInit();
            this.cdtMain.SuspendLayout();
            this.cdtpGaldaZo.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilLarge
            // 
            this.ilLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLarge.ImageStream")));
            this.ilLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.ilLarge.Images.SetKeyName(0, "TableInsertGallery.png");
            this.ilLarge.Images.SetKeyName(1, "tree.png");
            this.ilLarge.Images.SetKeyName(2, "OutlineSubtotals.png");
            this.ilLarge.Images.SetKeyName(3, "NormalLarge.png");
            this.ilLarge.Images.SetKeyName(4, "InvertedLarge.png");
            this.ilLarge.Images.SetKeyName(5, "FormViewLarge.png");
            this.ilLarge.Images.SetKeyName(6, "GroupByLarge.png");
            this.ilLarge.Images.SetKeyName(7, "MultilineLarge.png");
            this.ilLarge.Images.SetKeyName(8, "HierarchicalLarge.png");
            this.ilLarge.Images.SetKeyName(9, "DailyView.png");
            this.ilLarge.Images.SetKeyName(10, "WeeklyView.png");
            this.ilLarge.Images.SetKeyName(11, "WorkWeek.png");
            this.ilLarge.Images.SetKeyName(12, "MonthlyView.png");
            this.ilLarge.Images.SetKeyName(13, "TimeScaleMenu.png");
            // 
            // ilSmall
            // 
            this.ilSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmall.ImageStream")));
            this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSmall.Images.SetKeyName(0, "FileNew.png");
            this.ilSmall.Images.SetKeyName(1, "DatabaseQueryNew.png");
            this.ilSmall.Images.SetKeyName(2, "FileOpen.png");
            this.ilSmall.Images.SetKeyName(3, "FileClose.png");
            this.ilSmall.Images.SetKeyName(4, "FileSave.png");
            this.ilSmall.Images.SetKeyName(5, "FileSaveAs.png");
            this.ilSmall.Images.SetKeyName(6, "FilePrint.png");
            this.ilSmall.Images.SetKeyName(7, "Undo.png");
            this.ilSmall.Images.SetKeyName(8, "Redo.png");
            this.ilSmall.Images.SetKeyName(9, "Cut.png");
            this.ilSmall.Images.SetKeyName(10, "Copy.png");
            this.ilSmall.Images.SetKeyName(11, "Paste.png");
            this.ilSmall.Images.SetKeyName(12, "SlicerDelete.png");
            this.ilSmall.Images.SetKeyName(13, "FindDialogExcel.png");
            this.ilSmall.Images.SetKeyName(14, "FontBold.PNG");
            this.ilSmall.Images.SetKeyName(15, "FontItalic_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(16, "FontUnderline_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(17, "FontStrikeout_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(18, "AlignLeft.png");
            this.ilSmall.Images.SetKeyName(19, "AlignCenter.png");
            this.ilSmall.Images.SetKeyName(20, "AlignRight.png");
            this.ilSmall.Images.SetKeyName(21, "AlignJustify.png");
            this.ilSmall.Images.SetKeyName(22, "FontDialog.png");
            this.ilSmall.Images.SetKeyName(23, "FontColorCycle.png");
            this.ilSmall.Images.SetKeyName(24, "MacroRecord.png");
            this.ilSmall.Images.SetKeyName(25, "ViewNormalViewExcel.png");
            this.ilSmall.Images.SetKeyName(26, "ViewDraftView.png");
            this.ilSmall.Images.SetKeyName(27, "ViewOutlineView.png");
            this.ilSmall.Images.SetKeyName(28, "Normal.png");
            this.ilSmall.Images.SetKeyName(29, "Inverted.png");
            this.ilSmall.Images.SetKeyName(30, "FormView.png");
            this.ilSmall.Images.SetKeyName(31, "GroupBy.png");
            this.ilSmall.Images.SetKeyName(32, "Multiline.png");
            this.ilSmall.Images.SetKeyName(33, "Hierarchical.png");
            this.ilSmall.Images.SetKeyName(34, "TableInsertGallery.png");
            this.ilSmall.Images.SetKeyName(35, "tree.png");
            this.ilSmall.Images.SetKeyName(36, "OutlineSubtotals.png");
            this.ilSmall.Images.SetKeyName(37, "DailyView.png");
            this.ilSmall.Images.SetKeyName(38, "WeeklyView.png");
            this.ilSmall.Images.SetKeyName(39, "WorkWeek.png");
            this.ilSmall.Images.SetKeyName(40, "MonthlyView.png");
            this.ilSmall.Images.SetKeyName(41, "BorderBottom.png");
            this.ilSmall.Images.SetKeyName(42, "BorderTop.png");
            this.ilSmall.Images.SetKeyName(43, "BorderLeft.png");
            this.ilSmall.Images.SetKeyName(44, "BorderRight.png");
            this.ilSmall.Images.SetKeyName(45, "C1TopicBarSmall.png");
            this.ilSmall.Images.SetKeyName(46, "SlicerSettings.png");
            this.ilSmall.Images.SetKeyName(47, "TimeScaleMenu.png");
            this.ilSmall.Images.SetKeyName(48, "MinimizeRibbon.png");
            this.ilSmall.Images.SetKeyName(49, "MaximizeRibbon.png");
            // 
            // c1NavBarPrimitive1
            // 
            this.c1NavBarPrimitive1.AutoSize = true;
            this.c1NavBarPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1NavBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Left;
            this.c1NavBarPrimitive1.Location = new System.Drawing.Point(0, 156);
            this.c1NavBarPrimitive1.Name = "c1NavBarPrimitive1";
            this.c1NavBarPrimitive1.Size = new System.Drawing.Size(266, 554);
            this.c1NavBarPrimitive1.TabIndex = 4;
            // 
            // cdtMain
            // 
            this.cdtMain.Controls.Add(this.cdtpGaldaZo);
            this.cdtMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cdtMain.Location = new System.Drawing.Point(266, 156);
            this.cdtMain.Name = "cdtMain";
            this.cdtMain.Size = new System.Drawing.Size(904, 554);
            this.cdtMain.TabIndex = 5;
            this.cdtMain.TabsSpacing = 0;
            // 
            // cdtpGaldaZo
            // 
            this.cdtpGaldaZo.Controls.Add(this.galdaZoPrimitive1);
            this.cdtpGaldaZo.Location = new System.Drawing.Point(1, 24);
            this.cdtpGaldaZo.Name = "cdtpGaldaZo";
            this.cdtpGaldaZo.Size = new System.Drawing.Size(902, 529);
            this.cdtpGaldaZo.TabIndex = 0;
            this.cdtpGaldaZo.Text = "GaldaZo";
            // 
            // galdaZoPrimitive1
            // 
            this.galdaZoPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galdaZoPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.galdaZoPrimitive1.Name = "galdaZoPrimitive1";
            this.galdaZoPrimitive1.Size = new System.Drawing.Size(902, 529);
            this.galdaZoPrimitive1.TabIndex = 0;
            // 
            // c1StatusBarPrimitive1
            // 
            this.c1StatusBarPrimitive1.AutoSize = true;
            this.c1StatusBarPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1StatusBarPrimitive1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c1StatusBarPrimitive1.Location = new System.Drawing.Point(0, 710);
            this.c1StatusBarPrimitive1.Name = "c1StatusBarPrimitive1";
            this.c1StatusBarPrimitive1.Size = new System.Drawing.Size(1170, 23);
            this.c1StatusBarPrimitive1.TabIndex = 8;
            // 
            // c1RibbonPrimitive1
            // 
            this.c1RibbonPrimitive1.AutoSize = true;
            this.c1RibbonPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.c1RibbonPrimitive1.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1RibbonPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.c1RibbonPrimitive1.Name = "c1RibbonPrimitive1";
            this.c1RibbonPrimitive1.ShowRefreshButton = false;
            this.c1RibbonPrimitive1.ShowSettingsTabs = false;
            this.c1RibbonPrimitive1.Size = new System.Drawing.Size(1170, 156);
            this.c1RibbonPrimitive1.TabIndex = 9;
            // 
            // GaldaZoC1RibbonPreview
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cdtMain);
            this.Controls.Add(this.c1NavBarPrimitive1);
            this.Controls.Add(this.c1StatusBarPrimitive1);
            this.Controls.Add(this.c1RibbonPrimitive1);
            this.Name = "GaldaZoC1RibbonPreview";
            this.Size = new System.Drawing.Size(1170, 733);
            ((System.ComponentModel.ISupportInitialize)(this.cdtMain)).EndInit();
            this.cdtMain.ResumeLayout(false);
            this.cdtpGaldaZo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ImageList ilLarge;
        private System.Windows.Forms.ImageList ilSmall;
        private GardeRel.Controls.PreviewPrimitives.C1NavBarPrimitive c1NavBarPrimitive1;
        private C1.Win.CalviNix.C1DockingTab cdtMain;
        private C1.Win.CalviNix.C1DockingTabPage cdtpGaldaZo;
        private GardeRel.Controls.PreviewPrimitives.GaldaZoPrimitive galdaZoPrimitive1;
        private GardeRel.Controls.PreviewPrimitives.C1StatusBarPrimitive c1StatusBarPrimitive1;
        private GardeRel.Controls.PreviewPrimitives.C1RibbonPrimitive c1RibbonPrimitive1;
    }
}
