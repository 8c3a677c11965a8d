namespace GardeRel.Controls.ThemeTree
{
    partial class ThemeTreeControl
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeTreeControl));
            this.ilMain = new System.Windows.Forms.ImageList(this.components);
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.pnlDescription = new System.Windows.Forms.Panel();
            this.cslDescription = new C1.Win.SuperTooltip.C1SuperLabel();
            this.chMain = new C1.Win.Command.CalviNixHolder();
            this.cmMain = new C1.Win.Command.C1ContextMenu();
            this.calviNixLink1 = new C1.Win.Command.CalviNixLink();
            this.cResetValue = new C1.Win.Command.CalviNix();
            this.calviNixLink8 = new C1.Win.Command.CalviNixLink();
            this.cClearValue = new C1.Win.Command.CalviNix();
            this.calviNixLink9 = new C1.Win.Command.CalviNixLink();
            this.cEditReference = new C1.Win.Command.CalviNix();
            this.calviNixLink10 = new C1.Win.Command.CalviNixLink();
            this.cRemoveReference = new C1.Win.Command.CalviNix();
            this.calviNixLink4 = new C1.Win.Command.CalviNixLink();
            this.cEditItem = new C1.Win.Command.CalviNix();
            this.calviNixLink11 = new C1.Win.Command.CalviNixLink();
            this.cGotoReference = new C1.Win.Command.CalviNix();
            this.calviNixLink14 = new C1.Win.Command.CalviNixLink();
            this.cCut = new C1.Win.Command.CalviNix();
            this.calviNixLink15 = new C1.Win.Command.CalviNixLink();
            this.cCopy = new C1.Win.Command.CalviNix();
            this.calviNixLink22 = new C1.Win.Command.CalviNixLink();
            this.cmCopyName = new C1.Win.Command.CalviNixMenu();
            this.calviNixLink20 = new C1.Win.Command.CalviNixLink();
            this.cCopyName = new C1.Win.Command.CalviNix();
            this.calviNixLink21 = new C1.Win.Command.CalviNixLink();
            this.cCopyCaption = new C1.Win.Command.CalviNix();
            this.calviNixLink16 = new C1.Win.Command.CalviNixLink();
            this.cmPaste = new C1.Win.Command.CalviNixMenu();
            this.calviNixLink19 = new C1.Win.Command.CalviNixLink();
            this.cPasteValue = new C1.Win.Command.CalviNix();
            this.calviNixLink13 = new C1.Win.Command.CalviNixLink();
            this.cPasteBefore = new C1.Win.Command.CalviNix();
            this.calviNixLink17 = new C1.Win.Command.CalviNixLink();
            this.cPasteAfter = new C1.Win.Command.CalviNix();
            this.calviNixLink18 = new C1.Win.Command.CalviNixLink();
            this.cPasteAsChild = new C1.Win.Command.CalviNix();
            this.calviNixLink7 = new C1.Win.Command.CalviNixLink();
            this.cmDescription = new C1.Win.Command.CalviNixMenu();
            this.calviNixLink5 = new C1.Win.Command.CalviNixLink();
            this.cShowDescription = new C1.Win.Command.CalviNix();
            this.calviNixLink6 = new C1.Win.Command.CalviNixLink();
            this.cDescriptionFullName = new C1.Win.Command.CalviNix();
            this.calviNixLink12 = new C1.Win.Command.CalviNixLink();
            this.cDescriptionFullDisplayName = new C1.Win.Command.CalviNix();
            this.cAddItem = new C1.Win.Command.CalviNix();
            this.cRemoveItems = new C1.Win.Command.CalviNix();
            this.tfxThemeTree = new ThemeFlexGrid();
            this.pcDescription = new PathTextBox();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.pnlDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tfxThemeTree)).BeginInit();
            this.SuspendLayout();
            // 
            // ilMain
            // 
            this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
            this.ilMain.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMain.Images.SetKeyName(0, "AddNodeSmall.png");
            this.ilMain.Images.SetKeyName(1, "DeleteNodeSmall.png");
            this.ilMain.Images.SetKeyName(2, "EditNodeSmall.png");
            this.ilMain.Images.SetKeyName(3, "ResetValueSmall.png");
            this.ilMain.Images.SetKeyName(4, "EditReferenceSmall.png");
            this.ilMain.Images.SetKeyName(5, "CopyFromBaseTheme.png");
            this.ilMain.Images.SetKeyName(6, "ReviewEditComment.png");
            this.ilMain.Images.SetKeyName(7, "Cut.png");
            this.ilMain.Images.SetKeyName(8, "Copy.png");
            this.ilMain.Images.SetKeyName(9, "Paste.png");
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.tfxThemeTree);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.pnlDescription);
            this.scMain.Size = new System.Drawing.Size(318, 544);
            this.scMain.SplitterDistance = 400;
            this.scMain.TabIndex = 6;
            // 
            // pnlDescription
            // 
            this.pnlDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDescription.Controls.Add(this.pcDescription);
            this.pnlDescription.Controls.Add(this.cslDescription);
            this.pnlDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDescription.Location = new System.Drawing.Point(0, 0);
            this.pnlDescription.Name = "pnlDescription";
            this.pnlDescription.Size = new System.Drawing.Size(318, 140);
            this.pnlDescription.TabIndex = 0;
            // 
            // cslDescription
            // 
            this.cslDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cslDescription.BackColor = System.Drawing.Color.Transparent;
            this.cslDescription.Location = new System.Drawing.Point(2, 23);
            this.cslDescription.Name = "cslDescription";
            this.cslDescription.Size = new System.Drawing.Size(311, 112);
            this.cslDescription.TabIndex = 1;
            this.cslDescription.UseMnemonic = true;
            this.cslDescription.LinkClicked += new C1.Win.SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.cslDescription_LinkClicked);
            // 
            // chMain
            // 
            this.chMain.Commands.Add(this.cClearValue);
            this.chMain.Commands.Add(this.cEditReference);
            this.chMain.Commands.Add(this.cRemoveReference);
            this.chMain.Commands.Add(this.cGotoReference);
            this.chMain.Commands.Add(this.cAddItem);
            this.chMain.Commands.Add(this.cRemoveItems);
            this.chMain.Commands.Add(this.cEditItem);
            this.chMain.Commands.Add(this.cmMain);
            this.chMain.Commands.Add(this.cResetValue);
            this.chMain.Commands.Add(this.cCut);
            this.chMain.Commands.Add(this.cCopy);
            this.chMain.Commands.Add(this.cCopyName);
            this.chMain.Commands.Add(this.cCopyCaption);
            this.chMain.Commands.Add(this.cmPaste);
            this.chMain.Commands.Add(this.cPasteBefore);
            this.chMain.Commands.Add(this.cPasteAfter);
            this.chMain.Commands.Add(this.cPasteAsChild);
            this.chMain.Commands.Add(this.cPasteValue);
            this.chMain.Commands.Add(this.cmDescription);
            this.chMain.Commands.Add(this.cShowDescription);
            this.chMain.Commands.Add(this.cDescriptionFullName);
            this.chMain.Commands.Add(this.cDescriptionFullDisplayName);
            this.chMain.Commands.Add(this.cmCopyName);
            this.chMain.ImageList = this.ilMain;
            this.chMain.Owner = this;
            // 
            // cmMain
            // 
            this.cmMain.CommandLinks.AddRange(new C1.Win.Command.CalviNixLink[] {
            this.calviNixLink1,
            this.calviNixLink8,
            this.calviNixLink9,
            this.calviNixLink10,
            this.calviNixLink4,
            this.calviNixLink11,
            this.calviNixLink14,
            this.calviNixLink15,
            this.calviNixLink22,
            this.calviNixLink16,
            this.calviNixLink7});
            this.cmMain.Name = "cmMain";
            this.cmMain.ShortcutText = "";
            // 
            // calviNixLink1
            // 
            this.calviNixLink1.Command = this.cResetValue;
            // 
            // cResetValue
            // 
            this.cResetValue.ImageIndex = 5;
            this.cResetValue.Name = "cResetValue";
            this.cResetValue.ShortcutText = "";
            this.cResetValue.Text = "Reset";
            this.cResetValue.ToolTipText = "Reset value and reference of selected items.";
            // 
            // calviNixLink8
            // 
            this.calviNixLink8.Command = this.cClearValue;
            this.calviNixLink8.SortOrder = 1;
            // 
            // cClearValue
            // 
            this.cClearValue.ImageIndex = 3;
            this.cClearValue.Name = "cClearValue";
            this.cClearValue.ShortcutText = "";
            this.cClearValue.Text = "Clear";
            this.cClearValue.ToolTipText = "Clear value and reference of selected items.";
            // 
            // calviNixLink9
            // 
            this.calviNixLink9.Command = this.cEditReference;
            this.calviNixLink9.SortOrder = 2;
            // 
            // cEditReference
            // 
            this.cEditReference.ImageIndex = 4;
            this.cEditReference.Name = "cEditReference";
            this.cEditReference.ShortcutText = "";
            this.cEditReference.Text = "Edit Reference...";
            this.cEditReference.ToolTipText = "Link selected property with another property";
            // 
            // calviNixLink10
            // 
            this.calviNixLink10.Command = this.cRemoveReference;
            this.calviNixLink10.SortOrder = 3;
            // 
            // cRemoveReference
            // 
            this.cRemoveReference.Name = "cRemoveReference";
            this.cRemoveReference.ShortcutText = "";
            this.cRemoveReference.Text = "Remove Reference";
            this.cRemoveReference.ToolTipText = "Remove reference";
            // 
            // calviNixLink4
            // 
            this.calviNixLink4.Command = this.cEditItem;
            this.calviNixLink4.SortOrder = 4;
            // 
            // cEditItem
            // 
            this.cEditItem.ImageIndex = 6;
            this.cEditItem.Name = "cEditItem";
            this.cEditItem.ShortcutText = "";
            this.cEditItem.Text = "Edit Property...";
            this.cEditItem.ToolTipText = "Edit attributes of selected property";
            // 
            // calviNixLink11
            // 
            this.calviNixLink11.Command = this.cGotoReference;
            this.calviNixLink11.Delimiter = true;
            this.calviNixLink11.SortOrder = 5;
            // 
            // cGotoReference
            // 
            this.cGotoReference.Name = "cGotoReference";
            this.cGotoReference.ShortcutText = "";
            this.cGotoReference.Text = "Go To Reference";
            this.cGotoReference.ToolTipText = "Go to referenced property";
            // 
            // calviNixLink14
            // 
            this.calviNixLink14.Command = this.cCut;
            this.calviNixLink14.Delimiter = true;
            this.calviNixLink14.SortOrder = 6;
            // 
            // cCut
            // 
            this.cCut.ImageIndex = 7;
            this.cCut.Name = "cCut";
            this.cCut.ShortcutText = "";
            this.cCut.Text = "Cut";
            // 
            // calviNixLink15
            // 
            this.calviNixLink15.Command = this.cCopy;
            this.calviNixLink15.SortOrder = 7;
            // 
            // cCopy
            // 
            this.cCopy.ImageIndex = 8;
            this.cCopy.Name = "cCopy";
            this.cCopy.ShortcutText = "";
            this.cCopy.Text = "Copy";
            // 
            // calviNixLink22
            // 
            this.calviNixLink22.Command = this.cmCopyName;
            this.calviNixLink22.SortOrder = 8;
            // 
            // cmCopyName
            // 
            this.cmCopyName.CommandLinks.AddRange(new C1.Win.Command.CalviNixLink[] {
            this.calviNixLink20,
            this.calviNixLink21});
            this.cmCopyName.Name = "cmCopyName";
            this.cmCopyName.ShortcutText = "";
            this.cmCopyName.Text = "Copy Name";
            this.cmCopyName.ToolTipText = "Copy name";
            // 
            // calviNixLink20
            // 
            this.calviNixLink20.Command = this.cCopyName;
            // 
            // cCopyName
            // 
            this.cCopyName.Name = "cCopyName";
            this.cCopyName.ShortcutText = "";
            this.cCopyName.Text = "Name";
            this.cCopyName.ToolTipText = "Copy full name to clipboard";
            // 
            // calviNixLink21
            // 
            this.calviNixLink21.Command = this.cCopyCaption;
            this.calviNixLink21.SortOrder = 1;
            // 
            // cCopyCaption
            // 
            this.cCopyCaption.Name = "cCopyCaption";
            this.cCopyCaption.ShortcutText = "";
            this.cCopyCaption.Text = "Display Name";
            this.cCopyCaption.ToolTipText = "Copy full display name to clipboard";
            // 
            // calviNixLink16
            // 
            this.calviNixLink16.Command = this.cmPaste;
            this.calviNixLink16.SortOrder = 9;
            // 
            // cmPaste
            // 
            this.cmPaste.CommandLinks.AddRange(new C1.Win.Command.CalviNixLink[] {
            this.calviNixLink19,
            this.calviNixLink13,
            this.calviNixLink17,
            this.calviNixLink18});
            this.cmPaste.ImageIndex = 9;
            this.cmPaste.Name = "cmPaste";
            this.cmPaste.ShortcutText = "";
            this.cmPaste.Text = "Paste";
            // 
            // calviNixLink19
            // 
            this.calviNixLink19.Command = this.cPasteValue;
            // 
            // cPasteValue
            // 
            this.cPasteValue.Name = "cPasteValue";
            this.cPasteValue.ShortcutText = "";
            this.cPasteValue.Text = "Paste Value";
            // 
            // calviNixLink13
            // 
            this.calviNixLink13.Command = this.cPasteBefore;
            this.calviNixLink13.Delimiter = true;
            this.calviNixLink13.SortOrder = 1;
            // 
            // cPasteBefore
            // 
            this.cPasteBefore.Name = "cPasteBefore";
            this.cPasteBefore.ShortcutText = "";
            this.cPasteBefore.Text = "Paste Before";
            // 
            // calviNixLink17
            // 
            this.calviNixLink17.Command = this.cPasteAfter;
            this.calviNixLink17.SortOrder = 2;
            // 
            // cPasteAfter
            // 
            this.cPasteAfter.Name = "cPasteAfter";
            this.cPasteAfter.ShortcutText = "";
            this.cPasteAfter.Text = "Paste After";
            // 
            // calviNixLink18
            // 
            this.calviNixLink18.Command = this.cPasteAsChild;
            this.calviNixLink18.SortOrder = 3;
            // 
            // cPasteAsChild
            // 
            this.cPasteAsChild.Name = "cPasteAsChild";
            this.cPasteAsChild.ShortcutText = "";
            this.cPasteAsChild.Text = "Paste as Child";
            // 
            // calviNixLink7
            // 
            this.calviNixLink7.Command = this.cmDescription;
            this.calviNixLink7.Delimiter = true;
            this.calviNixLink7.SortOrder = 10;
            // 
            // cmDescription
            // 
            this.cmDescription.CommandLinks.AddRange(new C1.Win.Command.CalviNixLink[] {
            this.calviNixLink5,
            this.calviNixLink6,
            this.calviNixLink12});
            this.cmDescription.Name = "cmDescription";
            this.cmDescription.ShortcutText = "";
            this.cmDescription.Text = "Description";
            // 
            // calviNixLink5
            // 
            this.calviNixLink5.Command = this.cShowDescription;
            // 
            // cShowDescription
            // 
            this.cShowDescription.Name = "cShowDescription";
            this.cShowDescription.ShortcutText = "";
            this.cShowDescription.Text = "Visible";
            this.cShowDescription.ToolTipText = "Show Description";
            // 
            // calviNixLink6
            // 
            this.calviNixLink6.Command = this.cDescriptionFullName;
            this.calviNixLink6.Delimiter = true;
            this.calviNixLink6.SortOrder = 1;
            // 
            // cDescriptionFullName
            // 
            this.cDescriptionFullName.Name = "cDescriptionFullName";
            this.cDescriptionFullName.ShortcutText = "";
            this.cDescriptionFullName.Text = "Show Full Name";
            this.cDescriptionFullName.ToolTipText = "Show full name in description.";
            // 
            // calviNixLink12
            // 
            this.calviNixLink12.Command = this.cDescriptionFullDisplayName;
            this.calviNixLink12.SortOrder = 2;
            // 
            // cDescriptionFullDisplayName
            // 
            this.cDescriptionFullDisplayName.Name = "cDescriptionFullDisplayName";
            this.cDescriptionFullDisplayName.ShortcutText = "";
            this.cDescriptionFullDisplayName.Text = "Show Full Display Name";
            this.cDescriptionFullDisplayName.ToolTipText = "Show full display name in description.";
            // 
            // cAddItem
            // 
            this.cAddItem.ImageIndex = 0;
            this.cAddItem.Name = "cAddItem";
            this.cAddItem.ShortcutText = "";
            this.cAddItem.Text = "Add Property...";
            this.cAddItem.ToolTipText = "Add new property";
            // 
            // cRemoveItems
            // 
            this.cRemoveItems.ImageIndex = 1;
            this.cRemoveItems.Name = "cRemoveItems";
            this.cRemoveItems.ShortcutText = "";
            this.cRemoveItems.Text = "Remove Properties";
            this.cRemoveItems.ToolTipText = "Remove selected properties";
            // 
            // tfxThemeTree
            // 
            this.tfxThemeTree.AllowDragging = C1.Win.FlexGrid.AllowDraggingEnum.None;
            this.tfxThemeTree.AllowMerging = C1.Win.FlexGrid.AllowMergingEnum.Nodes;
            this.tfxThemeTree.AllowSorting = C1.Win.FlexGrid.AllowSortingEnum.None;
            this.tfxThemeTree.BorderStyle = C1.Win.FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.chMain.SetC1ContextMenu(this.tfxThemeTree, this.cmMain);
            this.tfxThemeTree.ColumnInfo = "2,0,0,0,0,95,Columns:0{Width:150;Name:\"Name\";}\t1{Name:\"Value\";AllowResizing:False;}\t";
            this.tfxThemeTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tfxThemeTree.DrawMode = C1.Win.FlexGrid.DrawModeEnum.OwnerDraw;
            this.tfxThemeTree.EditOptions = C1.Win.FlexGrid.EditFlags.All;
            this.tfxThemeTree.ExtendLastCol = true;
            this.tfxThemeTree.FocusRect = C1.Win.FlexGrid.FocusRectEnum.None;
            this.tfxThemeTree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tfxThemeTree.KeyActionEnter = C1.Win.FlexGrid.KeyActionEnum.None;
            this.tfxThemeTree.Location = new System.Drawing.Point(0, 0);
            this.tfxThemeTree.Name = "tfxThemeTree";
            this.tfxThemeTree.Rows.Count = 0;
            this.tfxThemeTree.Rows.DefaultSize = 19;
            this.tfxThemeTree.Rows.Fixed = 0;
            this.tfxThemeTree.SelectionMode = C1.Win.FlexGrid.SelectionModeEnum.ListBox;
            this.tfxThemeTree.ShowButtons = C1.Win.FlexGrid.ShowButtonsEnum.WithFocus;
            this.tfxThemeTree.Size = new System.Drawing.Size(318, 400);
            this.tfxThemeTree.StyleInfo = resources.GetString("tfxThemeTree.StyleInfo");
            this.tfxThemeTree.TabIndex = 0;
            this.tfxThemeTree.Tree.Column = 0;
            this.tfxThemeTree.UseCompatibleTextRendering = false;
            this.tfxThemeTree.SelectionChanged += new System.EventHandler(this.tfxThemeTree_SelectionChanged);
            this.tfxThemeTree.FocusedItemChanged += new System.EventHandler(this.tfxThemeTree_FocusedItemChanged);
            // 
            // pcDescription
            // 
            this.pcDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pcDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pcDescription.Location = new System.Drawing.Point(3, 4);
            this.pcDescription.Name = "pcDescription";
            this.pcDescription.Size = new System.Drawing.Size(310, 13);
            this.pcDescription.TabIndex = 2;
            // 
            // ThemeTreeControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.scMain);
            this.Name = "ThemeTreeControl";
            this.Size = new System.Drawing.Size(318, 544);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.pnlDescription.ResumeLayout(false);
            this.pnlDescription.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tfxThemeTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.Command.CalviNixHolder chMain;
        private ThemeFlexGrid tfxThemeTree;
        private C1.Win.Command.CalviNix cClearValue;
        private C1.Win.Command.CalviNix cAddItem;
        private C1.Win.Command.CalviNix cRemoveItems;
        private C1.Win.Command.CalviNix cEditItem;
        private C1.Win.Command.C1ContextMenu cmMain;
        private System.Windows.Forms.ImageList ilMain;
        private C1.Win.Command.CalviNixLink calviNixLink8;
        private C1.Win.Command.CalviNixLink calviNixLink9;
        private C1.Win.Command.CalviNix cEditReference;
        private C1.Win.Command.CalviNix cRemoveReference;
        private C1.Win.Command.CalviNixLink calviNixLink10;
        private C1.Win.Command.CalviNix cGotoReference;
        private C1.Win.Command.CalviNixLink calviNixLink11;
        private System.Windows.Forms.SplitContainer scMain;
        private C1.Win.Command.CalviNixLink calviNixLink7;
        private C1.Win.Command.CalviNix cShowDescription;
        private C1.Win.Command.CalviNix cResetValue;
        private C1.Win.Command.CalviNixLink calviNixLink1;
        private C1.Win.Command.CalviNix cCopyName;
        private C1.Win.Command.CalviNix cCopyCaption;
        private System.Windows.Forms.Panel pnlDescription;
        private C1.Win.SuperTooltip.C1SuperLabel cslDescription;
        private C1.Win.Command.CalviNixMenu cmDescription;
        private C1.Win.Command.CalviNixLink calviNixLink5;
        private C1.Win.Command.CalviNixLink calviNixLink6;
        private C1.Win.Command.CalviNix cDescriptionFullName;
        private C1.Win.Command.CalviNixLink calviNixLink12;
        private C1.Win.Command.CalviNix cDescriptionFullDisplayName;
        private C1.Win.Command.CalviNixLink calviNixLink4;
        private C1.Win.Command.CalviNix cCopy;
        private C1.Win.Command.CalviNixMenu cmPaste;
        private C1.Win.Command.CalviNixLink calviNixLink13;
        private C1.Win.Command.CalviNix cPasteBefore;
        private C1.Win.Command.CalviNix cPasteAfter;
        private C1.Win.Command.CalviNix cPasteAsChild;
        private C1.Win.Command.CalviNix cPasteValue;
        private C1.Win.Command.CalviNix cCut;
        private C1.Win.Command.CalviNixLink calviNixLink14;
        private C1.Win.Command.CalviNixLink calviNixLink15;
        private C1.Win.Command.CalviNixLink calviNixLink16;
        private C1.Win.Command.CalviNixLink calviNixLink17;
        private C1.Win.Command.CalviNixLink calviNixLink18;
        private C1.Win.Command.CalviNixLink calviNixLink19;
        private PathTextBox pcDescription;
        private C1.Win.Command.CalviNixLink calviNixLink22;
        private C1.Win.Command.CalviNixMenu cmCopyName;
        private C1.Win.Command.CalviNixLink calviNixLink20;
        private C1.Win.Command.CalviNixLink calviNixLink21;
    }
}
