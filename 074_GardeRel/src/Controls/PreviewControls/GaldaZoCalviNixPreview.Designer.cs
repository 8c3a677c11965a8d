using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.Command;
using C1.Win.Input;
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
    public class GaldaZoCalviNixPreview : ThemePreviewBase
    {				
        //NOTE: The following procedure is required by the Windows Forms Designer
        //		It can be modified using this Windows Forms designer.
        //		Do not modify it using the code editor.
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaldaZoCalviNixPreview));
			this.galdaZoPrimitive1 = new GardeRel.Controls.PreviewPrimitives.GaldaZoPrimitive();
			this.ilSmall = new System.Windows.Forms.ImageList(this.components);
			this.ccdTop = new C1.Win.Command.CalviNixDock();
			this.c1StatesToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1StatesToolbar();
			this.c1MainMenuPrimitive1 = new GardeRel.Controls.PreviewPrimitives.C1MainMenuPrimitive();
			this.c1FormatToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1FormatToolbar();
			this.c1EditToolbar1 = new GardeRel.Controls.PreviewPrimitives.C1EditToolbar();
			this.c1FileToolBar1 = new GardeRel.Controls.PreviewPrimitives.C1FileToolBar();
			this.cdtMain = new C1.Win.Command.C1DockingTab();
			this.cdtpGaldaZo = new C1.Win.Command.C1DockingTabPage();
			this.ccdTop.SuspendLayout();
			this.cdtMain.SuspendLayout();
			this.cdtpGaldaZo.SuspendLayout();
			this.SuspendLayout();
			// 
			// galdaZoPrimitive1
			// 
			this.galdaZoPrimitive1.Location = new System.Drawing.Point(0, 0);
			this.galdaZoPrimitive1.Name = "galdaZoPrimitive1";
			this.galdaZoPrimitive1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.galdaZoPrimitive1.Size = new System.Drawing.Size(832, 632);
			this.galdaZoPrimitive1.TabIndex = 0;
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
			// 
			// ccdTop
			// 
			this.ccdTop.Controls.Add(this.c1StatesToolbar1);
			this.ccdTop.Controls.Add(this.c1FormatToolbar1);
			this.ccdTop.Controls.Add(this.c1EditToolbar1);
			this.ccdTop.Controls.Add(this.c1FileToolBar1);
			this.ccdTop.Id = 1;
			this.ccdTop.Location = new System.Drawing.Point(0, 21);
			this.ccdTop.Name = "ccdTop";
			this.ccdTop.Size = new System.Drawing.Size(1100, 72);
			// 
			// c1StatesToolbar1
			// 
			this.c1StatesToolbar1.Location = new System.Drawing.Point(270, 0);
			this.c1StatesToolbar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
			this.c1StatesToolbar1.Name = "c1StatesToolbar1";
			this.c1StatesToolbar1.Size = new System.Drawing.Size(287, 26);
			// 
			// c1MainMenuPrimitive1
			// 
			this.c1MainMenuPrimitive1.AutoSize = true;
			this.c1MainMenuPrimitive1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.c1MainMenuPrimitive1.Dock = System.Windows.Forms.DockStyle.Top;
			this.c1MainMenuPrimitive1.Location = new System.Drawing.Point(0, 0);
			this.c1MainMenuPrimitive1.Name = "c1MainMenuPrimitive1";
			this.c1MainMenuPrimitive1.Size = new System.Drawing.Size(1100, 21);
			this.c1MainMenuPrimitive1.TabIndex = 18;
			// 
			// c1FormatToolbar1
			// 
			this.c1FormatToolbar1.Location = new System.Drawing.Point(1, 27);
			this.c1FormatToolbar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
			this.c1FormatToolbar1.Name = "c1FormatToolbar1";
			this.c1FormatToolbar1.Size = new System.Drawing.Size(531, 26);
			// 
			// c1EditToolbar1
			// 
			this.c1EditToolbar1.Location = new System.Drawing.Point(108, 0);
			this.c1EditToolbar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
			this.c1EditToolbar1.Name = "c1EditToolbar1";
			this.c1EditToolbar1.Size = new System.Drawing.Size(160, 26);
			// 
			// c1FileToolBar1
			// 
			this.c1FileToolBar1.Location = new System.Drawing.Point(1, 0);
			this.c1FileToolBar1.MainMenuPrimitive = this.c1MainMenuPrimitive1;
			this.c1FileToolBar1.Name = "c1FileToolBar1";
			this.c1FileToolBar1.ShowRefreshButton = false;
			this.c1FileToolBar1.Size = new System.Drawing.Size(106, 26);
			// 
			// cdtMain
			// 
			this.cdtMain.Controls.Add(this.cdtpGaldaZo);
			this.cdtMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cdtMain.Location = new System.Drawing.Point(266, 93);
			this.cdtMain.Name = "cdtMain";
			this.cdtMain.Size = new System.Drawing.Size(834, 657);
			this.cdtMain.TabIndex = 16;
			this.cdtMain.TabsSpacing = 0;
			// 
			// cdtpGaldaZo
			// 
			this.cdtpGaldaZo.Controls.Add(this.galdaZoPrimitive1);
			this.cdtpGaldaZo.Location = new System.Drawing.Point(1, 24);
			this.cdtpGaldaZo.Name = "cdtpGaldaZo";
			this.cdtpGaldaZo.Size = new System.Drawing.Size(832, 632);
			this.cdtpGaldaZo.TabIndex = 0;
			this.cdtpGaldaZo.Text = "GaldaZo";
			// 
			// GaldaZoCalviNixPreview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cdtMain);
			this.Controls.Add(this.ccdTop);
			this.Controls.Add(this.c1MainMenuPrimitive1);
			this.Name = "GaldaZoCalviNixPreview";
			this.Size = new System.Drawing.Size(1100, 750);
			this.ccdTop.ResumeLayout(false);
			this.cdtMain.ResumeLayout(false);
			this.cdtpGaldaZo.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #region Control Declarations
        private IContainer components;
		private System.Windows.Forms.ImageList ilSmall;
		private C1.Win.Command.CalviNixDock ccdTop;
		private C1.Win.Command.C1DockingTab cdtMain;
		private C1.Win.Command.C1DockingTabPage cdtpGaldaZo;
		private Controls.PreviewPrimitives.GaldaZoPrimitive galdaZoPrimitive1; 
		private Controls.PreviewPrimitives.C1MainMenuPrimitive c1MainMenuPrimitive1;
		private Controls.PreviewPrimitives.C1StatesToolbar c1StatesToolbar1;
		private Controls.PreviewPrimitives.C1FormatToolbar c1FormatToolbar1;
		private Controls.PreviewPrimitives.C1EditToolbar c1EditToolbar1;
		private Controls.PreviewPrimitives.C1FileToolBar c1FileToolBar1;
		#endregion

		public static string Caption
		{
			get { return Strings.GaldaZoCalviNixPreview.Caption; }
		}

		public static string Tooltip
		{
			get { return Strings.GaldaZoCalviNixPreview.Tooltip; }
		}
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

        #region Public Constructor
		public GaldaZoCalviNixPreview()
		{
			InitializeComponent();

			StringsManager.LocalizeControl(typeof(Strings),this , typeof(GaldaZoCalviNixPreview));
		}

		#endregion

		#region Public Methods
		public override void ApplyTheme() 
		{
			base.ApplyTheme();
			C1.Win.Themes.C1Theme theme = Theme;

			C1.Win.Themes.C1ThemeController.ApplyThemeToControlTree(this, theme);
								
			this.c1MainMenuPrimitive1.ApplyTheme(theme);
			this.galdaZoPrimitive1.ApplyTheme(theme);
		}
		#endregion
	}
}
