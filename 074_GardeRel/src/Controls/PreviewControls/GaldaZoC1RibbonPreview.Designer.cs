using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.Command;
using C1.Win.Localization;
namespace GardeRel.Controls.PreviewControls
{
    //
    //  WARNING! 
    // 
    // Changes to this file may cause incorrect behavior and will be lost if
    // the code is regenerated.
    //

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class GaldaZoC1RibbonPreview : ThemePreviewBase
    {
        //NOTE: The following procedure is required by the Windows Forms Designer
        //		It can be modified using this Windows Forms designer.
        //		Do not modify it using the code editor.
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaldaZoC1RibbonPreview));
			this.ilLarge = new System.Windows.Forms.ImageList(this.components);
			this.ilSmall = new System.Windows.Forms.ImageList(this.components);
			this.cdtMain = new C1.Win.Command.C1DockingTab();
			this.cdtpGaldaZo = new C1.Win.Command.C1DockingTabPage();
			this.galdaZoPrimitive1 = new GardeRel.Controls.PreviewPrimitives.GaldaZoPrimitive();
			this.c1StatusBarPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1StatusBarPrimitive();
			this.c1RibbonPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1RibbonPrimitive();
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
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cdtMain);
			this.Controls.Add(this.c1StatusBarPrimitive1);
			this.Controls.Add(this.c1RibbonPrimitive1);
			this.Name = "GaldaZoC1RibbonPreview";
			this.Size = new System.Drawing.Size(1170, 733);
			this.cdtMain.ResumeLayout(false);
			this.cdtpGaldaZo.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #region Control Declarations

        private IContainer components;
        private System.Windows.Forms.ImageList ilLarge;
		private System.Windows.Forms.ImageList ilSmall;
		private C1.Win.Command.C1DockingTab cdtMain;
		private C1.Win.Command.C1DockingTabPage cdtpGaldaZo;
		private Controls.PreviewPrimitives.GaldaZoPrimitive galdaZoPrimitive1; 
		private Controls.PreviewPrimitives.C1StatusBarPrimitive c1StatusBarPrimitive1;
		private Controls.PreviewPrimitives.C1RibbonPrimitive c1RibbonPrimitive1;
		#endregion

		public static string Caption
		{
			get { return Strings.GaldaZoC1RibbonPreview.Caption; }
		}

		public static string Tooltip
		{
			get { return Strings.GaldaZoC1RibbonPreview.Tooltip; }
		}

		#region Public Constructor
		public GaldaZoC1RibbonPreview()
		{
			InitializeComponent();
			
			StringsManager.LocalizeControl(typeof(Strings),this , typeof(GaldaZoC1RibbonPreview));
		}
		#endregion

		#region Event Handlers
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
        #endregion

        #region Public methods
        public override void ApplyTheme()
        {
            base.ApplyTheme();
			C1.Win.Themes.C1Theme theme = Theme;
						
			this.c1StatusBarPrimitive1.ApplyTheme(theme);
			this.c1RibbonPrimitive1.ApplyTheme(theme);

			cdtMain.ThemeChanged(theme);
			this.galdaZoPrimitive1.ApplyTheme(theme);

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	}
}
