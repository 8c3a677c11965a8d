using C1.Win.Ribbon;

namespace GardeRel.Controls.PreviewPrimitives
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1StatusBar365Primitive : PreviewPrimitiveUserControl, IC1StatusBarHolder
    {
        #region IC1StatusBarHolder implementation..

        C1StatusBar IC1StatusBarHolder.GetStatusBarControl()
        {
            return this.sbMain;
        }

        #endregion IC1StatusBarHolder implementation..

        // constructor
        public C1StatusBar365Primitive()
        {
            InitializeComponent();

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), (System.Windows.Forms.Control)this, typeof(C1StatusBarPrimitive));
        }


        // apply theme
        public override void ApplyTheme(C1.Win.C1Themes.C1Theme theme)
        {
            base.ApplyTheme(theme);
            this.sbMain.ThemeChanged(theme);
        }



        //----------------------------------------------------------------------------------
        #region ** disposing

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion ** disposing

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1StatusBarPrimitive));
            this.sbMain = new C1.Win.Ribbon.C1StatusBar();
            this.ribbonLabel1 = new C1.Win.Ribbon.RibbonLabel();
            this.ribbonButton1 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonToggleButton7 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonButton11 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator20 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonComboBox2 = new C1.Win.Ribbon.RibbonComboBox();
            this.ribbonLabel2 = new C1.Win.Ribbon.RibbonLabel();
            this.ribbonButton12 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton13 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton14 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonLabel3 = new C1.Win.Ribbon.RibbonLabel();
            this.ribbonButton15 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton16 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonMenu1 = new C1.Win.Ribbon.RibbonMenu();
            this.ribbonButton17 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton18 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton19 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator22 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonToggleButton8 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonSplitButton2 = new C1.Win.Ribbon.RibbonSplitButton();
            this.ribbonButton20 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton22 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonMenu2 = new C1.Win.Ribbon.RibbonMenu();
            this.ribbonToggleButton10 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonToggleButton11 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonToggleButton12 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonSplitButton3 = new C1.Win.Ribbon.RibbonSplitButton();
            this.ribbonLabel4 = new C1.Win.Ribbon.RibbonLabel();
            this.ribbonToggleButton9 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonSeparator23 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonMenu4 = new C1.Win.Ribbon.RibbonMenu();
            this.ribbonGallery1 = new C1.Win.Ribbon.RibbonGallery();
            this.ribbonGalleryItem1 = new C1.Win.Ribbon.RibbonGalleryItem();
            this.ribbonGalleryItem2 = new C1.Win.Ribbon.RibbonGalleryItem();
            this.ribbonGalleryItem3 = new C1.Win.Ribbon.RibbonGalleryItem();
            this.ribbonGalleryItem4 = new C1.Win.Ribbon.RibbonGalleryItem();
            this.ribbonGalleryItem5 = new C1.Win.Ribbon.RibbonGalleryItem();
            this.ribbonGalleryItem6 = new C1.Win.Ribbon.RibbonGalleryItem();
            this.ribbonGalleryItem7 = new C1.Win.Ribbon.RibbonGalleryItem();
            this.ribbonButton27 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonColorPicker2 = new C1.Win.Ribbon.RibbonColorPicker();
            this.ribbonProgressBar2 = new C1.Win.Ribbon.RibbonProgressBar();
            this.ribbonTrackBar4 = new C1.Win.Ribbon.RibbonTrackBar();
            this.ribbonProgressBar3 = new C1.Win.Ribbon.RibbonProgressBar();
            this.ribbonMenu3 = new C1.Win.Ribbon.RibbonMenu();
            this.ribbonToggleButton1 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonToggleButton2 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonToggleButton3 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonSeparator1 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonTrackBar1 = new C1.Win.Ribbon.RibbonTrackBar();
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.sbMain)).BeginInit();
            this.SuspendLayout();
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
            this.ilSmall.Images.SetKeyName(48, "Refresh.png");
            this.ilSmall.Images.SetKeyName(49, "MinimizeRibbon.png");
            this.ilSmall.Images.SetKeyName(50, "MaximizeRibbon.png");
            // 
            // sbMain
            // 
            // 
            // 
            // 
            this.sbMain.LeftPaneItems.Add(this.ribbonLabel1);
            this.sbMain.LeftPaneItems.Add(this.ribbonButton1);
            this.sbMain.LeftPaneItems.Add(this.ribbonToggleButton7);
            this.sbMain.LeftPaneItems.Add(this.ribbonButton11);
            this.sbMain.LeftPaneItems.Add(this.ribbonSeparator20);
            this.sbMain.LeftPaneItems.Add(this.ribbonComboBox2);
            this.sbMain.LeftPaneItems.Add(this.ribbonMenu2);
            this.sbMain.LeftPaneItems.Add(this.ribbonSplitButton3);
            this.sbMain.LeftPaneItems.Add(this.ribbonColorPicker2);
            this.sbMain.LeftPaneItems.Add(this.ribbonProgressBar2);
            this.sbMain.LeftPaneItems.Add(this.ribbonTrackBar4);
            this.sbMain.LeftPaneItems.Add(this.ribbonProgressBar3);
            this.sbMain.LeftPaneItems.Add(this.ribbonMenu3);
            this.sbMain.Location = new System.Drawing.Point(0, 0);
            this.sbMain.Name = "sbMain";
            // 
            // 
            // 
            this.sbMain.RightPaneItems.Add(this.ribbonToggleButton1);
            this.sbMain.RightPaneItems.Add(this.ribbonToggleButton2);
            this.sbMain.RightPaneItems.Add(this.ribbonToggleButton3);
            this.sbMain.RightPaneItems.Add(this.ribbonSeparator1);
            this.sbMain.RightPaneItems.Add(this.ribbonTrackBar1);
            this.sbMain.Size = new System.Drawing.Size(0, 23);
            this.sbMain.SmallImageList = this.ilSmall;
            // 
            // ribbonLabel1
            // 
            this.ribbonLabel1.Name = "ribbonLabel1";
            this.ribbonLabel1.Text = "Page 1 of 10";
            // 
            // ribbonButton1
            // 
            this.ribbonButton1.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, this.ilSmall.Images["MacroRecord.png"]));
            this.ribbonButton1.Name = "ribbonButton1";
            // 
            // ribbonToggleButton7
            // 
            this.ribbonToggleButton7.Name = "ribbonToggleButton7";
            this.ribbonToggleButton7.Pressed = true;
            this.ribbonToggleButton7.Text = "Toggle Button";
            // 
            // ribbonButton11
            // 
            this.ribbonButton11.Enabled = false;
            this.ribbonButton11.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton11.SmallImage")))));
            this.ribbonButton11.Name = "ribbonButton11";
            this.ribbonButton11.Text = "Disabled";
            // 
            // ribbonSeparator20
            // 
            this.ribbonSeparator20.Name = "ribbonSeparator20";
            // 
            // ribbonComboBox2
            // 
            // 
            // 
            // 
            this.ribbonComboBox2.Items.Add(this.ribbonLabel2);
            this.ribbonComboBox2.Items.Add(this.ribbonButton12);
            this.ribbonComboBox2.Items.Add(this.ribbonButton13);
            this.ribbonComboBox2.Items.Add(this.ribbonButton14);
            this.ribbonComboBox2.Items.Add(this.ribbonLabel3);
            this.ribbonComboBox2.Items.Add(this.ribbonButton15);
            this.ribbonComboBox2.Items.Add(this.ribbonButton16);
            // 
            // 
            // 
            this.ribbonComboBox2.MenuItems.Add(this.ribbonMenu1);
            this.ribbonComboBox2.MenuItems.Add(this.ribbonSeparator22);
            this.ribbonComboBox2.MenuItems.Add(this.ribbonToggleButton8);
            this.ribbonComboBox2.MenuItems.Add(this.ribbonSplitButton2);
            this.ribbonComboBox2.Name = "ribbonComboBox2";
            this.ribbonComboBox2.Text = "Item 2";
            // 
            // ribbonLabel2
            // 
            this.ribbonLabel2.Name = "ribbonLabel2";
            this.ribbonLabel2.Text = "Group 1";
            // 
            // ribbonButton12
            // 
            this.ribbonButton12.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton12.SmallImage")))));
            this.ribbonButton12.Name = "ribbonButton12";
            this.ribbonButton12.Text = "Item 1";
            // 
            // ribbonButton13
            // 
            this.ribbonButton13.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton13.SmallImage")))));
            this.ribbonButton13.Name = "ribbonButton13";
            this.ribbonButton13.Text = "Item 2";
            // 
            // ribbonButton14
            // 
            this.ribbonButton14.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton14.SmallImage")))));
            this.ribbonButton14.Name = "ribbonButton14";
            this.ribbonButton14.Text = "Item 3";
            // 
            // ribbonLabel3
            // 
            this.ribbonLabel3.Name = "ribbonLabel3";
            this.ribbonLabel3.Text = "Group 2";
            // 
            // ribbonButton15
            // 
            this.ribbonButton15.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton15.SmallImage")))));
            this.ribbonButton15.Name = "ribbonButton15";
            this.ribbonButton15.Text = "Item 4";
            // 
            // ribbonButton16
            // 
            this.ribbonButton16.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton16.SmallImage")))));
            this.ribbonButton16.Name = "ribbonButton16";
            this.ribbonButton16.Text = "Item 5";
            // 
            // ribbonMenu1
            // 
            // 
            // 
            // 
            this.ribbonMenu1.Items.Add(this.ribbonButton17);
            this.ribbonMenu1.Items.Add(this.ribbonButton18);
            this.ribbonMenu1.Items.Add(this.ribbonButton19);
            this.ribbonMenu1.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonMenu1.SmallImage")))));
            this.ribbonMenu1.Name = "ribbonMenu1";
            this.ribbonMenu1.Text = "Menu";
            // 
            // ribbonButton17
            // 
            this.ribbonButton17.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton17.SmallImage")))));
            this.ribbonButton17.Name = "ribbonButton17";
            this.ribbonButton17.Text = "Button";
            // 
            // ribbonButton18
            // 
            this.ribbonButton18.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton18.SmallImage")))));
            this.ribbonButton18.Name = "ribbonButton18";
            this.ribbonButton18.Text = "Button";
            // 
            // ribbonButton19
            // 
            this.ribbonButton19.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton19.SmallImage")))));
            this.ribbonButton19.Name = "ribbonButton19";
            this.ribbonButton19.Text = "Button";
            // 
            // ribbonSeparator22
            // 
            this.ribbonSeparator22.Name = "ribbonSeparator22";
            // 
            // ribbonToggleButton8
            // 
            this.ribbonToggleButton8.Name = "ribbonToggleButton8";
            this.ribbonToggleButton8.Pressed = true;
            this.ribbonToggleButton8.Text = "Toggle Button";
            // 
            // ribbonSplitButton2
            // 
            // 
            // 
            // 
            this.ribbonSplitButton2.Items.Add(this.ribbonButton20);
            this.ribbonSplitButton2.Items.Add(this.ribbonButton22);
            this.ribbonSplitButton2.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonSplitButton2.SmallImage")))));
            this.ribbonSplitButton2.Name = "ribbonSplitButton2";
            this.ribbonSplitButton2.Text = "Split Button";
            this.ribbonSplitButton2.ToggleOnClick = true;
            // 
            // ribbonButton20
            // 
            this.ribbonButton20.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton20.SmallImage")))));
            this.ribbonButton20.Name = "ribbonButton20";
            this.ribbonButton20.Text = "Button";
            // 
            // ribbonButton22
            // 
            this.ribbonButton22.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton22.SmallImage")))));
            this.ribbonButton22.Name = "ribbonButton22";
            this.ribbonButton22.Text = "Button";
            // 
            // ribbonMenu2
            // 
            // 
            // 
            // 
            this.ribbonMenu2.Items.Add(this.ribbonToggleButton10);
            this.ribbonMenu2.Items.Add(this.ribbonToggleButton11);
            this.ribbonMenu2.Items.Add(this.ribbonToggleButton12);
            this.ribbonMenu2.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonMenu2.SmallImage")))));
            this.ribbonMenu2.Name = "ribbonMenu2";
            this.ribbonMenu2.Text = "Menu";
            // 
            // ribbonToggleButton10
            // 
            this.ribbonToggleButton10.Name = "ribbonToggleButton10";
            this.ribbonToggleButton10.Pressed = true;
            this.ribbonToggleButton10.Text = "Toggle Button 1";
            this.ribbonToggleButton10.ToggleGroupName = "Q";
            // 
            // ribbonToggleButton11
            // 
            this.ribbonToggleButton11.Name = "ribbonToggleButton11";
            this.ribbonToggleButton11.Text = "Toggle Button 2";
            this.ribbonToggleButton11.ToggleGroupName = "Q";
            // 
            // ribbonToggleButton12
            // 
            this.ribbonToggleButton12.Name = "ribbonToggleButton12";
            this.ribbonToggleButton12.Text = "Toggle Button 3";
            this.ribbonToggleButton12.ToggleGroupName = "Q";
            // 
            // ribbonSplitButton3
            // 
            // 
            // 
            // 
            this.ribbonSplitButton3.Items.Add(this.ribbonLabel4);
            this.ribbonSplitButton3.Items.Add(this.ribbonToggleButton9);
            this.ribbonSplitButton3.Items.Add(this.ribbonSeparator23);
            this.ribbonSplitButton3.Items.Add(this.ribbonMenu4);
            this.ribbonSplitButton3.Items.Add(this.ribbonGallery1);
            this.ribbonSplitButton3.Items.Add(this.ribbonButton27);
            this.ribbonSplitButton3.Name = "ribbonSplitButton3";
            this.ribbonSplitButton3.Text = "Split Button";
            this.ribbonSplitButton3.ToggleOnClick = true;
            // 
            // ribbonLabel4
            // 
            this.ribbonLabel4.Name = "ribbonLabel4";
            this.ribbonLabel4.Text = "Label";
            // 
            // ribbonToggleButton9
            // 
            this.ribbonToggleButton9.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonToggleButton9.SmallImage")))));
            this.ribbonToggleButton9.Name = "ribbonToggleButton9";
            this.ribbonToggleButton9.Text = "Toggle Button";
            // 
            // ribbonSeparator23
            // 
            this.ribbonSeparator23.Name = "ribbonSeparator23";
            // 
            // ribbonMenu4
            // 
            this.ribbonMenu4.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonMenu4.SmallImage")))));
            this.ribbonMenu4.Name = "ribbonMenu4";
            this.ribbonMenu4.Text = "Menu (no items)";
            // 
            // ribbonGallery1
            // 
            // 
            // 
            // 
            this.ribbonGallery1.Items.Add(this.ribbonGalleryItem1);
            this.ribbonGallery1.Items.Add(this.ribbonGalleryItem2);
            this.ribbonGallery1.Items.Add(this.ribbonGalleryItem3);
            this.ribbonGallery1.Items.Add(this.ribbonGalleryItem4);
            this.ribbonGallery1.Items.Add(this.ribbonGalleryItem5);
            this.ribbonGallery1.Items.Add(this.ribbonGalleryItem6);
            this.ribbonGallery1.Items.Add(this.ribbonGalleryItem7);
            this.ribbonGallery1.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonGallery1.SmallImage")))));
            this.ribbonGallery1.Name = "ribbonGallery1";
            this.ribbonGallery1.Text = "Gallery";
            // 
            // ribbonGalleryItem1
            // 
            this.ribbonGalleryItem1.Name = "ribbonGalleryItem1";
            this.ribbonGalleryItem1.Text = "Item 1";
            // 
            // ribbonGalleryItem2
            // 
            this.ribbonGalleryItem2.Name = "ribbonGalleryItem2";
            this.ribbonGalleryItem2.Text = "Item 2";
            // 
            // ribbonGalleryItem3
            // 
            this.ribbonGalleryItem3.Name = "ribbonGalleryItem3";
            this.ribbonGalleryItem3.Text = "Item 3";
            // 
            // ribbonGalleryItem4
            // 
            this.ribbonGalleryItem4.Name = "ribbonGalleryItem4";
            this.ribbonGalleryItem4.Text = "Item 4";
            // 
            // ribbonGalleryItem5
            // 
            this.ribbonGalleryItem5.Name = "ribbonGalleryItem5";
            this.ribbonGalleryItem5.Text = "Item 5";
            // 
            // ribbonGalleryItem6
            // 
            this.ribbonGalleryItem6.Name = "ribbonGalleryItem6";
            this.ribbonGalleryItem6.Text = "Item 6";
            // 
            // ribbonGalleryItem7
            // 
            this.ribbonGalleryItem7.Name = "ribbonGalleryItem7";
            this.ribbonGalleryItem7.Text = "Item 7";
            // 
            // ribbonButton27
            // 
            this.ribbonButton27.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonButton27.SmallImage")))));
            this.ribbonButton27.Name = "ribbonButton27";
            this.ribbonButton27.Text = "Button";
            // 
            // ribbonColorPicker2
            // 
            this.ribbonColorPicker2.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, ((System.Drawing.Image)(resources.GetObject("ribbonColorPicker2.SmallImage")))));
            this.ribbonColorPicker2.Name = "ribbonColorPicker2";
            // 
            // ribbonProgressBar2
            // 
            this.ribbonProgressBar2.Name = "ribbonProgressBar2";
            this.ribbonProgressBar2.Value = 75;
            this.ribbonProgressBar2.Width = 80;
            // 
            // ribbonTrackBar4
            // 
            this.ribbonTrackBar4.Enabled = false;
            this.ribbonTrackBar4.Name = "ribbonTrackBar4";
            // 
            // ribbonProgressBar3
            // 
            this.ribbonProgressBar3.Enabled = false;
            this.ribbonProgressBar3.Name = "ribbonProgressBar3";
            this.ribbonProgressBar3.Value = 40;
            this.ribbonProgressBar3.Width = 80;
            // 
            // ribbonMenu3
            // 
            this.ribbonMenu3.Enabled = false;
            this.ribbonMenu3.Name = "ribbonMenu3";
            this.ribbonMenu3.Text = "Menu";
            // 
            // ribbonToggleButton1
            // 
            this.ribbonToggleButton1.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, this.ilSmall.Images["ViewNormalViewExcel.png"]));
            this.ribbonToggleButton1.Name = "ribbonToggleButton1";
            this.ribbonToggleButton1.ToggleGroupName = "1";
            this.ribbonToggleButton1.Pressed = true;
            // 
            // ribbonToggleButton2
            // 
            this.ribbonToggleButton2.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, this.ilSmall.Images["ViewDraftView.png"]));
            this.ribbonToggleButton2.Name = "ribbonToggleButton2";
            this.ribbonToggleButton2.ToggleGroupName = "1";
            // 
            // ribbonToggleButton3
            // 
            this.ribbonToggleButton3.IconSet.Add(new C1.Framework.C1BitmapIcon(null, new System.Drawing.Size(16, 16), System.Drawing.Color.Transparent, this.ilSmall.Images["ViewOutlineView.png"]));
            this.ribbonToggleButton3.Name = "ribbonToggleButton3";
            this.ribbonToggleButton3.ToggleGroupName = "1";
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.Name = "ribbonSeparator1";
            // 
            // ribbonTrackBar1
            // 
            this.ribbonTrackBar1.Name = "ribbonTrackBar1";
            // 
            // C1StatusBarPrimitive
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.sbMain);
            this.Name = "C1StatusBarPrimitive";
            this.Size = new System.Drawing.Size(0, 23);
            ((System.ComponentModel.ISupportInitialize)(this.sbMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private C1.Win.Ribbon.C1StatusBar sbMain;
        private C1.Win.Ribbon.RibbonLabel ribbonLabel1;
        private C1.Win.Ribbon.RibbonButton ribbonButton1;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton7;
        private C1.Win.Ribbon.RibbonButton ribbonButton11;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator20;
        private C1.Win.Ribbon.RibbonComboBox ribbonComboBox2;
        private C1.Win.Ribbon.RibbonLabel ribbonLabel2;
        private C1.Win.Ribbon.RibbonButton ribbonButton12;
        private C1.Win.Ribbon.RibbonButton ribbonButton13;
        private C1.Win.Ribbon.RibbonButton ribbonButton14;
        private C1.Win.Ribbon.RibbonLabel ribbonLabel3;
        private C1.Win.Ribbon.RibbonButton ribbonButton15;
        private C1.Win.Ribbon.RibbonButton ribbonButton16;
        private C1.Win.Ribbon.RibbonMenu ribbonMenu1;
        private C1.Win.Ribbon.RibbonButton ribbonButton17;
        private C1.Win.Ribbon.RibbonButton ribbonButton18;
        private C1.Win.Ribbon.RibbonButton ribbonButton19;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator22;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton8;
        private C1.Win.Ribbon.RibbonSplitButton ribbonSplitButton2;
        private C1.Win.Ribbon.RibbonButton ribbonButton20;
        private C1.Win.Ribbon.RibbonButton ribbonButton22;
        private C1.Win.Ribbon.RibbonMenu ribbonMenu2;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton10;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton11;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton12;
        private C1.Win.Ribbon.RibbonSplitButton ribbonSplitButton3;
        private C1.Win.Ribbon.RibbonLabel ribbonLabel4;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton9;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator23;
        private C1.Win.Ribbon.RibbonMenu ribbonMenu4;
        private C1.Win.Ribbon.RibbonGallery ribbonGallery1;
        private C1.Win.Ribbon.RibbonGalleryItem ribbonGalleryItem1;
        private C1.Win.Ribbon.RibbonGalleryItem ribbonGalleryItem2;
        private C1.Win.Ribbon.RibbonGalleryItem ribbonGalleryItem3;
        private C1.Win.Ribbon.RibbonGalleryItem ribbonGalleryItem4;
        private C1.Win.Ribbon.RibbonGalleryItem ribbonGalleryItem5;
        private C1.Win.Ribbon.RibbonGalleryItem ribbonGalleryItem6;
        private C1.Win.Ribbon.RibbonGalleryItem ribbonGalleryItem7;
        private C1.Win.Ribbon.RibbonButton ribbonButton27;
        private C1.Win.Ribbon.RibbonColorPicker ribbonColorPicker2;
        private C1.Win.Ribbon.RibbonProgressBar ribbonProgressBar2;
        private C1.Win.Ribbon.RibbonTrackBar ribbonTrackBar4;
        private C1.Win.Ribbon.RibbonProgressBar ribbonProgressBar3;
        private C1.Win.Ribbon.RibbonMenu ribbonMenu3;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton1;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton2;
        private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton3;
        private C1.Win.Ribbon.RibbonSeparator ribbonSeparator1;
        private C1.Win.Ribbon.RibbonTrackBar ribbonTrackBar1;
        private System.Windows.Forms.ImageList ilSmall;
        //----------------------------------------------------------------------------------
    }
}
