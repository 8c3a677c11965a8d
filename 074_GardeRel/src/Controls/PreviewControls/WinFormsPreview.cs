/*
 * Builds a fixed sample screen of standard WinForms controls so a theme can be previewed on them.
 * The constructor runs InitializeComponent first, because every later step uses the fields it
 * creates. It then localizes the controls and fills the tree with drive and folder nodes, and the
 * two list views with entries taken from their image lists. ApplyTheme pushes the current Theme
 * onto this control and all of its children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Themes;

namespace GardeRel.Controls.PreviewControls
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class WinFormsPreview : ThemePreviewBase
    {
        /// <summary>
        /// Owns the three image lists, which are built with it as their container, and is released
        /// in Dispose.
        /// </summary>
        private IContainer components;
        private GroupBox gbEditors;
        private MaskedTextBox maskedTextBox1;
        private Label lblComboBox;
        private ComboBox cbComboBox;
        private TextBox tbTextBox;
        private Label lblTextBox;
        private Label lblNumericUpDown;
        private Label lblMaskedTextBox;
        private GroupBox gbStandardButtons;
        private RadioButton rbItem3;
        private RadioButton rbItem2;
        private RadioButton rbItem1;
        private CheckBox cbCheckbox;
        private Button btnButton;
        private GroupBox gbFlatButtons;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private RadioButton radioButton3;
        private CheckBox checkBox1;
        private Button button1;
        private GroupBox gbFlatButtonsAppearance;
        private RadioButton radioButton4;
        private RadioButton radioButton5;
        private RadioButton radioButton6;
        private CheckBox checkBox2;
        private SplitContainer scSplitContainer;
        private Label lblTreeView;
        private Label lblListView;
        private TreeView tvTreeView;
        private ListView lvListViewIcons;
        private Panel pnlContainer;
        private Panel pnlBottom;
        private Splitter splSplitter;
        private Panel pnlTop;
        private Label lblBottomPanel;
        private Label lblTopPanel;
        private ListView lvListViewColumns;
        private LinkLabel lblLinkLabelVisited;
        private LinkLabel lblLinkLabel;
        private ImageList ilTreeView;
        private ListBox lbListBox;
        private ImageList ilListViewLarge;
        private ImageList ilListViewSmall;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private NumericUpDown numericUpDown1;
        private PropertyGrid pgMain;
        private Label lblPropertyGrid;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel tsslPage;
        private ToolStripSplitButton toolStripSplitButton1;
        private ToolStripDropDownButton tsddbNormal;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripDropDownButton tsddbDisabled;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton6;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripComboBox toolStripComboBox2;
        private ToolStripButton toolStripButton7;
        private ToolStripButton toolStripButton8;
        private ToolStripButton toolStripButton9;
        private ToolStripButton toolStripButton10;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton tsbNormal;
        private ToolStripButton tsbDisabled;
        private ToolStripButton tsbChecked;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private GroupBox gbButtons;

        public WinFormsPreview()
        {
            InitializeComponent();

            // This must follow InitializeComponent, since it sets text on controls that only exist
            // afterwards.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(WinFormsPreview));

            // Each drive appears only if its root directory exists, so a machine with no D drive
            // shows just C.
            AddDisc("C");
            AddDisc("D");
            // This runs after the drives are added, so their new folder children are expanded as
            // well.
            tvTreeView.ExpandAll();

            // The groups are taken by position, in the order InitializeComponent adds them: Chart,
            // then File. Reordering them there would put items in the wrong group.
            AddGroup(lvListViewIcons.Groups[0], "Chart");
            AddGroup(lvListViewIcons.Groups[1], "File");

            // Each small-image key becomes one row, and the key serves as both the row text and
            // the image lookup.
            foreach (string imgName in ilListViewSmall.Images.Keys)
            {
                ListViewItem item = new(imgName);
                item.ImageKey = imgName;
                lvListViewColumns.Items.Add(item);
            }

            // A new Form is used only as a sample object, so the grid has properties to display.
            pgMain.SelectedObject = new Form();
        }

        /// <summary>
        /// Adds each large-image key that starts with prefix to lvg. For example,
        /// "Chart3DPieChart.png" matches "Chart" and "FileSaveAsPdfOrXps.png" matches "File". A key
        /// that matches neither prefix is skipped.
        /// </summary>
        private void AddGroup(ListViewGroup lvg, string prefix)
        {
            foreach (string imgName in ilListViewLarge.Images.Keys)
            {
                if (imgName.StartsWith(prefix))
                {
                    ListViewItem item = new(imgName);
                    item.ImageKey = imgName;
                    item.Group = lvg;
                    lvListViewIcons.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Lists only the immediate subdirectories of path, one level deep, with no recursion.
        /// Image index 2 is the key "Folder.png" in ilTreeView.
        /// </summary>
        private void AddDir(TreeNode root, string path)
        {
            string[] dirs = Directory.GetDirectories(path);

            // With no subdirectories, root stays a leaf.
            if (dirs == null || dirs.Length == 0)
                return;

            foreach (string dirPath in dirs)
            {
                TreeNode dir = new(Path.GetFileName(dirPath));
                dir.ImageIndex = 2;
                dir.StateImageIndex = 2;
                dir.SelectedImageIndex = 2;
                root.Nodes.Add(dir);
            }
        }

        /// <summary>
        /// Turns a drive letter into a root path, for example "C" becomes "C:\". path[0] puts the
        /// letter back into the localized label. Folders are attached before the disc node is added
        /// under "My computer", which is Nodes[0] from the designer.
        /// </summary>
        private void AddDisc(string path)
        {
            path += ":\\";
            if (!Directory.Exists(path))
                return;
            TreeNode disc = new(string.Format(Strings.WinFormsPreview.LocalDiskFmt, path[0]));
            disc.ImageIndex = 1;
            disc.StateImageIndex = 1;
            disc.SelectedImageIndex = 1;
            AddDir(disc, path);
            tvTreeView.Nodes[0].Nodes.Add(disc);
        }

        #region Overrides

        /// <summary>
        /// The base implementation runs first. After it, the theme controller walks the whole
        /// control tree, so controls added later would need the theme applied again.
        /// </summary>
        public override void ApplyTheme()
        {
            base.ApplyTheme();
            C1ThemeController.ApplyThemeToControlTree(this, Theme, null, false);
        }

        #endregion Overrides


        /// <summary>
        /// This is static, so the caption can be read without creating the preview.
        /// </summary>
        public static string Caption
        {
            get
            {
                return Strings.WinFormsPreview.Caption;
            }
        }

        public static string Tooltip
        {
            get
            {
                return Strings.WinFormsPreview.Tooltip;
            }
        }

        /// <summary>
        /// Standard dispose pattern: the component container is released only when called from
        /// Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on every container while properties are set, then resumed, so that
        /// each container recalculates its layout once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            TreeNode treeNode1 = new TreeNode("My computer");
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WinFormsPreview));
            ListViewGroup listViewGroup1 = new ListViewGroup("Chart", HorizontalAlignment.Left);
            ListViewGroup listViewGroup2 = new ListViewGroup("File", HorizontalAlignment.Left);
            this.gbEditors = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblTextBox = new Label();
            this.lblLinkLabelVisited = new LinkLabel();
            this.numericUpDown1 = new NumericUpDown();
            this.lblLinkLabel = new LinkLabel();
            this.lblComboBox = new Label();
            this.lblMaskedTextBox = new Label();
            this.lblNumericUpDown = new Label();
            this.maskedTextBox1 = new MaskedTextBox();
            this.tbTextBox = new TextBox();
            this.cbComboBox = new ComboBox();
            this.lbListBox = new ListBox();
            this.gbStandardButtons = new GroupBox();
            this.rbItem3 = new RadioButton();
            this.rbItem2 = new RadioButton();
            this.rbItem1 = new RadioButton();
            this.cbCheckbox = new CheckBox();
            this.btnButton = new Button();
            this.gbFlatButtons = new GroupBox();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.radioButton3 = new RadioButton();
            this.checkBox1 = new CheckBox();
            this.button1 = new Button();
            this.gbFlatButtonsAppearance = new GroupBox();
            this.radioButton4 = new RadioButton();
            this.radioButton5 = new RadioButton();
            this.radioButton6 = new RadioButton();
            this.checkBox2 = new CheckBox();
            this.scSplitContainer = new SplitContainer();
            this.tvTreeView = new TreeView();
            this.ilTreeView = new ImageList(this.components);
            this.lblTreeView = new Label();
            this.lvListViewColumns = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.ilListViewLarge = new ImageList(this.components);
            this.ilListViewSmall = new ImageList(this.components);
            this.lvListViewIcons = new ListView();
            this.lblListView = new Label();
            this.pnlContainer = new Panel();
            this.pnlBottom = new Panel();
            this.lblBottomPanel = new Label();
            this.splSplitter = new Splitter();
            this.pnlTop = new Panel();
            this.lblTopPanel = new Label();
            this.pgMain = new PropertyGrid();
            this.lblPropertyGrid = new Label();
            this.statusStrip = new StatusStrip();
            this.tsslPage = new ToolStripStatusLabel();
            this.toolStripSplitButton1 = new ToolStripSplitButton();
            this.tsddbNormal = new ToolStripDropDownButton();
            this.tsddbDisabled = new ToolStripDropDownButton();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripButton3 = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton5 = new ToolStripButton();
            this.toolStripButton6 = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripComboBox1 = new ToolStripComboBox();
            this.toolStripComboBox2 = new ToolStripComboBox();
            this.toolStripButton7 = new ToolStripButton();
            this.toolStripButton8 = new ToolStripButton();
            this.toolStripButton9 = new ToolStripButton();
            this.toolStripButton10 = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.tsbNormal = new ToolStripButton();
            this.tsbDisabled = new ToolStripButton();
            this.tsbChecked = new ToolStripButton();
            this.panel1 = new Panel();
            this.gbButtons = new GroupBox();
            this.label1 = new Label();
            this.gbEditors.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbStandardButtons.SuspendLayout();
            this.gbFlatButtons.SuspendLayout();
            this.gbFlatButtonsAppearance.SuspendLayout();
            this.scSplitContainer.Panel1.SuspendLayout();
            this.scSplitContainer.Panel2.SuspendLayout();
            this.scSplitContainer.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbEditors
            // 
            this.gbEditors.Controls.Add(this.tableLayoutPanel1);
            this.gbEditors.Location = new Point(0, 0);
            this.gbEditors.Name = "gbEditors";
            this.gbEditors.Size = new Size(313, 225);
            this.gbEditors.TabIndex = 0;
            this.gbEditors.TabStop = false;
            this.gbEditors.Text = " Editors ";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblTextBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblLinkLabelVisited, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDown1, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblLinkLabel, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblComboBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblMaskedTextBox, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblNumericUpDown, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.maskedTextBox1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.tbTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbComboBox, 1, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(307, 206);
            this.tableLayoutPanel1.TabIndex = 12;
            // 
            // lblTextBox
            // 
            this.lblTextBox.AutoSize = true;
            this.lblTextBox.Dock = DockStyle.Fill;
            this.lblTextBox.Location = new Point(3, 0);
            this.lblTextBox.Name = "lblTextBox";
            this.lblTextBox.Size = new Size(91, 26);
            this.lblTextBox.TabIndex = 0;
            this.lblTextBox.Text = "TextBox:";
            this.lblTextBox.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblLinkLabelVisited
            // 
            this.lblLinkLabelVisited.AutoSize = true;
            this.lblLinkLabelVisited.LinkVisited = true;
            this.lblLinkLabelVisited.Location = new Point(100, 125);
            this.lblLinkLabelVisited.Name = "lblLinkLabelVisited";
            this.lblLinkLabelVisited.Size = new Size(100, 13);
            this.lblLinkLabelVisited.TabIndex = 10;
            this.lblLinkLabelVisited.TabStop = true;
            this.lblLinkLabelVisited.Text = "www.sample-vendor.example";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Dock = DockStyle.Fill;
            this.numericUpDown1.Location = new Point(100, 82);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new Size(204, 20);
            this.numericUpDown1.TabIndex = 11;
            // 
            // lblLinkLabel
            // 
            this.lblLinkLabel.AutoSize = true;
            this.lblLinkLabel.Location = new Point(100, 105);
            this.lblLinkLabel.Name = "lblLinkLabel";
            this.lblLinkLabel.Size = new Size(100, 13);
            this.lblLinkLabel.TabIndex = 9;
            this.lblLinkLabel.TabStop = true;
            this.lblLinkLabel.Text = "www.sample-vendor.example";
            // 
            // lblComboBox
            // 
            this.lblComboBox.AutoSize = true;
            this.lblComboBox.Dock = DockStyle.Fill;
            this.lblComboBox.Location = new Point(3, 26);
            this.lblComboBox.Name = "lblComboBox";
            this.lblComboBox.Size = new Size(91, 27);
            this.lblComboBox.TabIndex = 3;
            this.lblComboBox.Text = "ComboBox:";
            this.lblComboBox.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMaskedTextBox
            // 
            this.lblMaskedTextBox.AutoSize = true;
            this.lblMaskedTextBox.Dock = DockStyle.Fill;
            this.lblMaskedTextBox.Location = new Point(3, 53);
            this.lblMaskedTextBox.Name = "lblMaskedTextBox";
            this.lblMaskedTextBox.Size = new Size(91, 26);
            this.lblMaskedTextBox.TabIndex = 6;
            this.lblMaskedTextBox.Text = "MaskedTextBox:";
            this.lblMaskedTextBox.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblNumericUpDown
            // 
            this.lblNumericUpDown.AutoSize = true;
            this.lblNumericUpDown.Dock = DockStyle.Fill;
            this.lblNumericUpDown.Location = new Point(3, 79);
            this.lblNumericUpDown.Name = "lblNumericUpDown";
            this.lblNumericUpDown.Size = new Size(91, 26);
            this.lblNumericUpDown.TabIndex = 7;
            this.lblNumericUpDown.Text = "NumericUpDown:";
            this.lblNumericUpDown.TextAlign = ContentAlignment.MiddleRight;
            // 
            // maskedTextBox1
            // 
            this.maskedTextBox1.Dock = DockStyle.Fill;
            this.maskedTextBox1.Location = new Point(100, 56);
            this.maskedTextBox1.Mask = "(999) 000-0000";
            this.maskedTextBox1.Name = "maskedTextBox1";
            this.maskedTextBox1.Size = new Size(204, 20);
            this.maskedTextBox1.TabIndex = 4;
            this.maskedTextBox1.Text = "5745550123";
            // 
            // tbTextBox
            // 
            this.tbTextBox.Dock = DockStyle.Fill;
            this.tbTextBox.Location = new Point(100, 3);
            this.tbTextBox.Name = "tbTextBox";
            this.tbTextBox.Size = new Size(204, 20);
            this.tbTextBox.TabIndex = 1;
            this.tbTextBox.Text = "TextBox";
            // 
            // cbComboBox
            // 
            this.cbComboBox.Dock = DockStyle.Fill;
            this.cbComboBox.FormattingEnabled = true;
            this.cbComboBox.Items.AddRange(new object[] { "Item1", "Item2", "Item3", "Item4" });
            this.cbComboBox.Location = new Point(100, 29);
            this.cbComboBox.Name = "cbComboBox";
            this.cbComboBox.Size = new Size(204, 21);
            this.cbComboBox.TabIndex = 2;
            this.cbComboBox.Text = "Item1";
            // 
            // lbListBox
            // 
            this.lbListBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbListBox.FormattingEnabled = true;
            this.lbListBox.IntegralHeight = false;
            this.lbListBox.Items.AddRange(new object[] { "Item1", "Item2", "Item3", "Item4", "Item5", "Item6" });
            this.lbListBox.Location = new Point(789, 42);
            this.lbListBox.Name = "lbListBox";
            this.lbListBox.Size = new Size(223, 183);
            this.lbListBox.TabIndex = 0;
            // 
            // gbStandardButtons
            // 
            this.gbStandardButtons.Controls.Add(this.rbItem3);
            this.gbStandardButtons.Controls.Add(this.rbItem2);
            this.gbStandardButtons.Controls.Add(this.rbItem1);
            this.gbStandardButtons.Controls.Add(this.cbCheckbox);
            this.gbStandardButtons.Controls.Add(this.btnButton);
            this.gbStandardButtons.Location = new Point(6, 19);
            this.gbStandardButtons.Name = "gbStandardButtons";
            this.gbStandardButtons.Size = new Size(120, 203);
            this.gbStandardButtons.TabIndex = 1;
            this.gbStandardButtons.TabStop = false;
            this.gbStandardButtons.Text = "Standard";
            // 
            // rbItem3
            // 
            this.rbItem3.AutoSize = true;
            this.rbItem3.Location = new Point(6, 89);
            this.rbItem3.Name = "rbItem3";
            this.rbItem3.Size = new Size(51, 17);
            this.rbItem3.TabIndex = 4;
            this.rbItem3.Text = "Item3";
            this.rbItem3.UseVisualStyleBackColor = true;
            // 
            // rbItem2
            // 
            this.rbItem2.AutoSize = true;
            this.rbItem2.Location = new Point(6, 58);
            this.rbItem2.Name = "rbItem2";
            this.rbItem2.Size = new Size(51, 17);
            this.rbItem2.TabIndex = 3;
            this.rbItem2.Text = "Item2";
            this.rbItem2.UseVisualStyleBackColor = true;
            // 
            // rbItem1
            // 
            this.rbItem1.AutoSize = true;
            this.rbItem1.Checked = true;
            this.rbItem1.Location = new Point(6, 27);
            this.rbItem1.Name = "rbItem1";
            this.rbItem1.Size = new Size(51, 17);
            this.rbItem1.TabIndex = 2;
            this.rbItem1.TabStop = true;
            this.rbItem1.Text = "Item1";
            this.rbItem1.UseVisualStyleBackColor = true;
            // 
            // cbCheckbox
            // 
            this.cbCheckbox.AutoSize = true;
            this.cbCheckbox.Location = new Point(6, 120);
            this.cbCheckbox.Name = "cbCheckbox";
            this.cbCheckbox.Size = new Size(75, 17);
            this.cbCheckbox.TabIndex = 1;
            this.cbCheckbox.Text = "CheckBox";
            this.cbCheckbox.UseVisualStyleBackColor = true;
            // 
            // btnButton
            // 
            this.btnButton.AutoSize = true;
            this.btnButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnButton.Location = new Point(6, 151);
            this.btnButton.Name = "btnButton";
            this.btnButton.Size = new Size(75, 23);
            this.btnButton.TabIndex = 0;
            this.btnButton.Text = "Button";
            this.btnButton.UseVisualStyleBackColor = true;
            // 
            // gbFlatButtons
            // 
            this.gbFlatButtons.Controls.Add(this.radioButton1);
            this.gbFlatButtons.Controls.Add(this.radioButton2);
            this.gbFlatButtons.Controls.Add(this.radioButton3);
            this.gbFlatButtons.Controls.Add(this.checkBox1);
            this.gbFlatButtons.Controls.Add(this.button1);
            this.gbFlatButtons.Location = new Point(132, 19);
            this.gbFlatButtons.Name = "gbFlatButtons";
            this.gbFlatButtons.Size = new Size(120, 203);
            this.gbFlatButtons.TabIndex = 2;
            this.gbFlatButtons.TabStop = false;
            this.gbFlatButtons.Text = "Flat";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.FlatStyle = FlatStyle.Flat;
            this.radioButton1.Location = new Point(6, 89);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(50, 17);
            this.radioButton1.TabIndex = 4;
            this.radioButton1.Text = "Item3";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.FlatStyle = FlatStyle.Flat;
            this.radioButton2.Location = new Point(6, 58);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(50, 17);
            this.radioButton2.TabIndex = 3;
            this.radioButton2.Text = "Item2";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Checked = true;
            this.radioButton3.FlatStyle = FlatStyle.Flat;
            this.radioButton3.Location = new Point(6, 27);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new Size(50, 17);
            this.radioButton3.TabIndex = 2;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "Item1";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.FlatStyle = FlatStyle.Flat;
            this.checkBox1.Location = new Point(6, 119);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(72, 17);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "CheckBox";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.AutoSize = true;
            this.button1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Location = new Point(6, 151);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "Button";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // gbFlatButtonsAppearance
            // 
            this.gbFlatButtonsAppearance.Controls.Add(this.radioButton4);
            this.gbFlatButtonsAppearance.Controls.Add(this.radioButton5);
            this.gbFlatButtonsAppearance.Controls.Add(this.radioButton6);
            this.gbFlatButtonsAppearance.Controls.Add(this.checkBox2);
            this.gbFlatButtonsAppearance.Location = new Point(258, 19);
            this.gbFlatButtonsAppearance.Name = "gbFlatButtonsAppearance";
            this.gbFlatButtonsAppearance.Size = new Size(200, 203);
            this.gbFlatButtonsAppearance.TabIndex = 3;
            this.gbFlatButtonsAppearance.TabStop = false;
            this.gbFlatButtonsAppearance.Text = "Button appearance";
            // 
            // radioButton4
            // 
            this.radioButton4.Appearance = Appearance.Button;
            this.radioButton4.AutoSize = true;
            this.radioButton4.FlatStyle = FlatStyle.Flat;
            this.radioButton4.Location = new Point(6, 85);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new Size(45, 25);
            this.radioButton4.TabIndex = 4;
            this.radioButton4.Text = "Item3";
            this.radioButton4.UseVisualStyleBackColor = true;
            // 
            // radioButton5
            // 
            this.radioButton5.Appearance = Appearance.Button;
            this.radioButton5.AutoSize = true;
            this.radioButton5.FlatStyle = FlatStyle.Flat;
            this.radioButton5.Location = new Point(6, 54);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new Size(45, 25);
            this.radioButton5.TabIndex = 3;
            this.radioButton5.Text = "Item2";
            this.radioButton5.UseVisualStyleBackColor = true;
            // 
            // radioButton6
            // 
            this.radioButton6.Appearance = Appearance.Button;
            this.radioButton6.AutoSize = true;
            this.radioButton6.Checked = true;
            this.radioButton6.FlatStyle = FlatStyle.Flat;
            this.radioButton6.Location = new Point(6, 23);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new Size(45, 25);
            this.radioButton6.TabIndex = 2;
            this.radioButton6.TabStop = true;
            this.radioButton6.Text = "Item1";
            this.radioButton6.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.Appearance = Appearance.Button;
            this.checkBox2.AutoSize = true;
            this.checkBox2.FlatStyle = FlatStyle.Flat;
            this.checkBox2.Location = new Point(6, 116);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new Size(66, 23);
            this.checkBox2.TabIndex = 1;
            this.checkBox2.Text = "CheckBox";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // scSplitContainer
            // 
            this.scSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.scSplitContainer.Location = new Point(6, 231);
            this.scSplitContainer.Name = "scSplitContainer";
            this.scSplitContainer.Panel1.Controls.Add(this.tvTreeView);
            this.scSplitContainer.Panel1.Controls.Add(this.lblTreeView);
            this.scSplitContainer.Panel2.Controls.Add(this.lvListViewColumns);
            this.scSplitContainer.Panel2.Controls.Add(this.lvListViewIcons);
            this.scSplitContainer.Panel2.Controls.Add(this.lblListView);
            this.scSplitContainer.Size = new Size(594, 346);
            this.scSplitContainer.SplitterDistance = 196;
            this.scSplitContainer.TabIndex = 4;
            // 
            // tvTreeView
            // 
            this.tvTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tvTreeView.ImageIndex = 0;
            this.tvTreeView.ImageList = this.ilTreeView;
            this.tvTreeView.Location = new Point(3, 30);
            this.tvTreeView.Name = "tvTreeView";
            treeNode1.Name = "nRoot";
            treeNode1.Text = "My computer";
            this.tvTreeView.Nodes.AddRange(new TreeNode[] { treeNode1 });
            this.tvTreeView.SelectedImageIndex = 0;
            this.tvTreeView.ShowRootLines = false;
            this.tvTreeView.Size = new Size(190, 313);
            this.tvTreeView.TabIndex = 1;
            // 
            // ilTreeView
            // 
            this.ilTreeView.ImageStream = (ImageListStreamer)resources.GetObject("ilTreeView.ImageStream");
            this.ilTreeView.TransparentColor = Color.Transparent;
            this.ilTreeView.Images.SetKeyName(0, "Computer.png");
            this.ilTreeView.Images.SetKeyName(1, "LocalDisc.png");
            this.ilTreeView.Images.SetKeyName(2, "Folder.png");
            this.ilTreeView.Images.SetKeyName(3, "Archive.png");
            // 
            // lblTreeView
            // 
            this.lblTreeView.AutoSize = true;
            this.lblTreeView.Location = new Point(7, 3);
            this.lblTreeView.Name = "lblTreeView";
            this.lblTreeView.Size = new Size(55, 13);
            this.lblTreeView.TabIndex = 0;
            this.lblTreeView.Text = "TreeView:";
            // 
            // lvListViewColumns
            // 
            this.lvListViewColumns.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvListViewColumns.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.lvListViewColumns.LargeImageList = this.ilListViewLarge;
            this.lvListViewColumns.Location = new Point(3, 209);
            this.lvListViewColumns.Name = "lvListViewColumns";
            this.lvListViewColumns.Size = new Size(388, 134);
            this.lvListViewColumns.SmallImageList = this.ilListViewSmall;
            this.lvListViewColumns.TabIndex = 3;
            this.lvListViewColumns.UseCompatibleStateImageBehavior = false;
            this.lvListViewColumns.View = View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Size";
            // 
            // ilListViewLarge
            // 
            this.ilListViewLarge.ImageStream = (ImageListStreamer)resources.GetObject("ilListViewLarge.ImageStream");
            this.ilListViewLarge.TransparentColor = Color.Transparent;
            this.ilListViewLarge.Images.SetKeyName(0, "Chart3DBarChart.png");
            this.ilListViewLarge.Images.SetKeyName(1, "Chart3DColumnChart.png");
            this.ilListViewLarge.Images.SetKeyName(2, "Chart3DPieChart.png");
            this.ilListViewLarge.Images.SetKeyName(3, "ChartAreaChart.png");
            this.ilListViewLarge.Images.SetKeyName(4, "ChartTypeOtherInsertGallery.png");
            this.ilListViewLarge.Images.SetKeyName(5, "FileSaveAsAccess2000.png");
            this.ilListViewLarge.Images.SetKeyName(6, "FileSaveAsAccess2002_2003.png");
            this.ilListViewLarge.Images.SetKeyName(7, "FileSaveAsExcel97_2003.png");
            this.ilListViewLarge.Images.SetKeyName(8, "FileSaveAsExcelXlsb.png");
            this.ilListViewLarge.Images.SetKeyName(9, "FileSaveAsExcelXlsx.png");
            this.ilListViewLarge.Images.SetKeyName(10, "FileSaveAsPdfOrXps.png");
            this.ilListViewLarge.Images.SetKeyName(11, "FileSaveAsPowerPoint97_2003.png");
            this.ilListViewLarge.Images.SetKeyName(12, "FileSaveAsWordDocx.png");
            // 
            // ilListViewSmall
            // 
            this.ilListViewSmall.ImageStream = (ImageListStreamer)resources.GetObject("ilListViewSmall.ImageStream");
            this.ilListViewSmall.TransparentColor = Color.Transparent;
            this.ilListViewSmall.Images.SetKeyName(0, "Chart3DBarChart.png");
            this.ilListViewSmall.Images.SetKeyName(1, "Chart3DColumnChart.png");
            this.ilListViewSmall.Images.SetKeyName(2, "Chart3DPieChart.png");
            this.ilListViewSmall.Images.SetKeyName(3, "ChartAreaChart.png");
            this.ilListViewSmall.Images.SetKeyName(4, "ChartTypeOtherInsertGallery.png");
            this.ilListViewSmall.Images.SetKeyName(5, "FileSaveAs.png");
            this.ilListViewSmall.Images.SetKeyName(6, "FileSaveAsAccess2002_2003.png");
            this.ilListViewSmall.Images.SetKeyName(7, "FileSaveAsExcel97_2003.png");
            this.ilListViewSmall.Images.SetKeyName(8, "FileSaveAsExcelXlsb.png");
            this.ilListViewSmall.Images.SetKeyName(9, "FileSaveAsExcelXlsx.png");
            this.ilListViewSmall.Images.SetKeyName(10, "FileSaveAsPdfOrXps.png");
            this.ilListViewSmall.Images.SetKeyName(11, "FileSaveAsPowerPoint97_2003.png");
            this.ilListViewSmall.Images.SetKeyName(12, "FileSaveAsWordDocx.png");
            // 
            // lvListViewIcons
            // 
            this.lvListViewIcons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listViewGroup1.Header = "Chart";
            listViewGroup1.Name = "lvgChart";
            listViewGroup2.Header = "File";
            listViewGroup2.Name = "lvgFile";
            this.lvListViewIcons.Groups.AddRange(new ListViewGroup[] { listViewGroup1, listViewGroup2 });
            this.lvListViewIcons.LargeImageList = this.ilListViewLarge;
            this.lvListViewIcons.Location = new Point(3, 30);
            this.lvListViewIcons.Name = "lvListViewIcons";
            this.lvListViewIcons.Size = new Size(388, 164);
            this.lvListViewIcons.SmallImageList = this.ilListViewSmall;
            this.lvListViewIcons.TabIndex = 2;
            this.lvListViewIcons.UseCompatibleStateImageBehavior = false;
            // 
            // lblListView
            // 
            this.lblListView.AutoSize = true;
            this.lblListView.Location = new Point(3, 3);
            this.lblListView.Name = "lblListView";
            this.lblListView.Size = new Size(49, 13);
            this.lblListView.TabIndex = 1;
            this.lblListView.Text = "ListView:";
            // 
            // pnlContainer
            // 
            this.pnlContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlContainer.BorderStyle = BorderStyle.FixedSingle;
            this.pnlContainer.Controls.Add(this.pnlBottom);
            this.pnlContainer.Controls.Add(this.splSplitter);
            this.pnlContainer.Controls.Add(this.pnlTop);
            this.pnlContainer.Location = new Point(850, 231);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new Size(163, 346);
            this.pnlContainer.TabIndex = 5;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lblBottomPanel);
            this.pnlBottom.Dock = DockStyle.Fill;
            this.pnlBottom.Location = new Point(0, 146);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(161, 198);
            this.pnlBottom.TabIndex = 2;
            // 
            // lblBottomPanel
            // 
            this.lblBottomPanel.Dock = DockStyle.Fill;
            this.lblBottomPanel.Location = new Point(0, 0);
            this.lblBottomPanel.Name = "lblBottomPanel";
            this.lblBottomPanel.Size = new Size(161, 198);
            this.lblBottomPanel.TabIndex = 1;
            this.lblBottomPanel.Text = "Bottom panel";
            this.lblBottomPanel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // splSplitter
            // 
            this.splSplitter.Dock = DockStyle.Top;
            this.splSplitter.Location = new Point(0, 140);
            this.splSplitter.Name = "splSplitter";
            this.splSplitter.Size = new Size(161, 6);
            this.splSplitter.TabIndex = 1;
            this.splSplitter.TabStop = false;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblTopPanel);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(161, 140);
            this.pnlTop.TabIndex = 0;
            // 
            // lblTopPanel
            // 
            this.lblTopPanel.Dock = DockStyle.Fill;
            this.lblTopPanel.Location = new Point(0, 0);
            this.lblTopPanel.Name = "lblTopPanel";
            this.lblTopPanel.Size = new Size(161, 140);
            this.lblTopPanel.TabIndex = 0;
            this.lblTopPanel.Text = "Top panel";
            this.lblTopPanel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pgMain
            // 
            this.pgMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pgMain.Location = new Point(606, 261);
            this.pgMain.Name = "pgMain";
            this.pgMain.Size = new Size(238, 316);
            this.pgMain.TabIndex = 6;
            // 
            // lblPropertyGrid
            // 
            this.lblPropertyGrid.AutoSize = true;
            this.lblPropertyGrid.Location = new Point(616, 234);
            this.lblPropertyGrid.Name = "lblPropertyGrid";
            this.lblPropertyGrid.Size = new Size(68, 13);
            this.lblPropertyGrid.TabIndex = 7;
            this.lblPropertyGrid.Text = "PropertyGrid:";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
                this.tsslPage,
                this.toolStripSplitButton1,
                this.tsddbNormal,
                this.tsddbDisabled,
                this.toolStripProgressBar1});
            this.statusStrip.Location = new Point(0, 617);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(1024, 23);
            this.statusStrip.TabIndex = 8;
            this.statusStrip.Text = "statusStrip1";
            // 
            // tsslPage
            // 
            this.tsslPage.Name = "tsslPage";
            this.tsslPage.Size = new Size(82, 18);
            this.tsslPage.Text = "Page 1 of 10";
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButton1.Image = (Image)resources.GetObject("toolStripSplitButton1.Image");
            this.toolStripSplitButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new Size(32, 21);
            this.toolStripSplitButton1.Text = "Normal";
            // 
            // tsddbNormal
            // 
            this.tsddbNormal.Image = (Image)resources.GetObject("tsddbNormal.Image");
            this.tsddbNormal.ImageTransparentColor = Color.Magenta;
            this.tsddbNormal.Name = "tsddbNormal";
            this.tsddbNormal.Size = new Size(81, 21);
            this.tsddbNormal.Text = "Normal";
            // 
            // tsddbDisabled
            // 
            this.tsddbDisabled.Enabled = false;
            this.tsddbDisabled.Image = (Image)resources.GetObject("tsddbDisabled.Image");
            this.tsddbDisabled.ImageTransparentColor = Color.Magenta;
            this.tsddbDisabled.Name = "tsddbDisabled";
            this.tsddbDisabled.Size = new Size(88, 21);
            this.tsddbDisabled.Text = "Disabled";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new Size(100, 17);
            this.toolStripProgressBar1.Value = 50;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton1,
                this.toolStripButton2,
                this.toolStripButton3,
                this.toolStripSeparator1,
                this.toolStripButton5,
                this.toolStripButton6,
                this.toolStripSeparator2,
                this.toolStripComboBox1,
                this.toolStripComboBox2,
                this.toolStripButton7,
                this.toolStripButton8,
                this.toolStripButton9,
                this.toolStripButton10,
                this.toolStripSeparator3,
                this.tsbNormal,
                this.tsbDisabled,
                this.tsbChecked});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(1024, 25);
            this.toolStrip1.TabIndex = 9;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = (Image)resources.GetObject("toolStripButton1.Image");
            this.toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = (Image)resources.GetObject("toolStripButton2.Image");
            this.toolStripButton2.ImageTransparentColor = Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = (Image)resources.GetObject("toolStripButton3.Image");
            this.toolStripButton3.ImageTransparentColor = Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new Size(23, 22);
            this.toolStripButton3.Text = "toolStripButton3";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = (Image)resources.GetObject("toolStripButton5.Image");
            this.toolStripButton5.ImageTransparentColor = Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new Size(23, 22);
            this.toolStripButton5.Text = "toolStripButton5";
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Enabled = false;
            this.toolStripButton6.Image = (Image)resources.GetObject("toolStripButton6.Image");
            this.toolStripButton6.ImageTransparentColor = Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new Size(23, 22);
            this.toolStripButton6.Text = "toolStripButton6";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new Size(200, 25);
            // 
            // toolStripComboBox2
            // 
            this.toolStripComboBox2.Name = "toolStripComboBox2";
            this.toolStripComboBox2.Size = new Size(80, 25);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.Checked = true;
            this.toolStripButton7.CheckState = CheckState.Checked;
            this.toolStripButton7.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Image = (Image)resources.GetObject("toolStripButton7.Image");
            this.toolStripButton7.ImageTransparentColor = Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new Size(23, 22);
            this.toolStripButton7.Text = "toolStripButton7";
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton8.Image = (Image)resources.GetObject("toolStripButton8.Image");
            this.toolStripButton8.ImageTransparentColor = Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new Size(23, 22);
            this.toolStripButton8.Text = "toolStripButton8";
            // 
            // toolStripButton9
            // 
            this.toolStripButton9.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton9.Image = (Image)resources.GetObject("toolStripButton9.Image");
            this.toolStripButton9.ImageTransparentColor = Color.Magenta;
            this.toolStripButton9.Name = "toolStripButton9";
            this.toolStripButton9.Size = new Size(23, 22);
            this.toolStripButton9.Text = "toolStripButton9";
            // 
            // toolStripButton10
            // 
            this.toolStripButton10.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton10.Image = (Image)resources.GetObject("toolStripButton10.Image");
            this.toolStripButton10.ImageTransparentColor = Color.Magenta;
            this.toolStripButton10.Name = "toolStripButton10";
            this.toolStripButton10.Size = new Size(23, 22);
            this.toolStripButton10.Text = "toolStripButton10";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // tsbNormal
            // 
            this.tsbNormal.Image = (Image)resources.GetObject("tsbNormal.Image");
            this.tsbNormal.ImageTransparentColor = Color.Magenta;
            this.tsbNormal.Name = "tsbNormal";
            this.tsbNormal.Size = new Size(72, 22);
            this.tsbNormal.Text = "Normal";
            // 
            // tsbDisabled
            // 
            this.tsbDisabled.Enabled = false;
            this.tsbDisabled.Image = (Image)resources.GetObject("tsbDisabled.Image");
            this.tsbDisabled.ImageTransparentColor = Color.Magenta;
            this.tsbDisabled.Name = "tsbDisabled";
            this.tsbDisabled.Size = new Size(79, 22);
            this.tsbDisabled.Text = "Disabled";
            // 
            // tsbChecked
            // 
            this.tsbChecked.Checked = true;
            this.tsbChecked.CheckState = CheckState.Checked;
            this.tsbChecked.Image = (Image)resources.GetObject("tsbChecked.Image");
            this.tsbChecked.ImageTransparentColor = Color.Magenta;
            this.tsbChecked.Name = "tsbChecked";
            this.tsbChecked.Size = new Size(77, 22);
            this.tsbChecked.Text = "Checked";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbButtons);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lbListBox);
            this.panel1.Controls.Add(this.gbEditors);
            this.panel1.Controls.Add(this.pnlContainer);
            this.panel1.Controls.Add(this.lblPropertyGrid);
            this.panel1.Controls.Add(this.pgMain);
            this.panel1.Controls.Add(this.scSplitContainer);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1024, 592);
            this.panel1.TabIndex = 10;
            // 
            // gbButtons
            // 
            this.gbButtons.Controls.Add(this.gbStandardButtons);
            this.gbButtons.Controls.Add(this.gbFlatButtons);
            this.gbButtons.Controls.Add(this.gbFlatButtonsAppearance);
            this.gbButtons.Location = new Point(316, 0);
            this.gbButtons.Name = "gbButtons";
            this.gbButtons.Size = new Size(467, 225);
            this.gbButtons.TabIndex = 9;
            this.gbButtons.TabStop = false;
            this.gbButtons.Text = "Buttons";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(789, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(44, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "ListBox:";
            // 
            // WinFormsPreview
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip);
            this.MinimumSize = new Size(980, 604);
            this.Name = "WinFormsPreview";
            this.Size = new Size(1024, 640);
            this.gbEditors.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gbStandardButtons.ResumeLayout(false);
            this.gbStandardButtons.PerformLayout();
            this.gbFlatButtons.ResumeLayout(false);
            this.gbFlatButtons.PerformLayout();
            this.gbFlatButtonsAppearance.ResumeLayout(false);
            this.gbFlatButtonsAppearance.PerformLayout();
            this.scSplitContainer.Panel1.ResumeLayout(false);
            this.scSplitContainer.Panel1.PerformLayout();
            this.scSplitContainer.Panel2.ResumeLayout(false);
            this.scSplitContainer.Panel2.PerformLayout();
            this.scSplitContainer.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
