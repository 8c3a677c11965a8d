/*
 * Drop-down color picker with three tabs: a sorted list of named web colors, a list of system
 * colors, and a custom page with A, R, G, B up-downs above a 7 by 7 swatch palette. The
 * constructor that takes an owner fills the lists and palette, places the form under the owner and
 * adds the caption strip from DropDownForm. The caller then sets Color, calls ShowDialog, and
 * reads Color back once the form has closed, as ColorPickerButton does. ShowDialog picks the tab
 * that holds the current color, shows the form modelessly and pumps messages until it is hidden. A
 * list pick, a palette or custom-button click, Escape or loss of activation closes the form, and
 * _color holds the latest pick when it does.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    /// <summary>
    /// Form used to select color from dropdown area.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ColorPickerForm : DropDownForm
    {
        /// <summary>
        /// Filled once per process on first use and shared by every instance; each new form copies
        /// them into its own list boxes.
        /// </summary>
        private static readonly List<Color> WebColors = new List<Color>();
        /// <summary>
        /// Inside this class this name hides System.Drawing.SystemColors, so any use of the library
        /// type here must be fully qualified, as the designer code does.
        /// </summary>
        private static readonly List<Color> SystemColors = new List<Color>();
        /// <summary>
        /// Current pick: updated by list selection, by the up-downs and by any change of
        /// btnCustColor.BackColor, and read by the caller after the form closes.
        /// </summary>
        private Color _color;
        /// <summary>
        /// False while ShowDialog preselects a list item, so the SelectedIndexChanged that this
        /// raises does not close the form before it is shown.
        /// </summary>
        private bool _canClose;
        /// <summary>
        /// True while the Custom tab loads the up-downs from _color, so udR_ValueChanged ignores
        /// those intermediate changes.
        /// </summary>
        private bool _initCust;
        private bool _doEvents = true;
        private TabControl tabControl1;
        private ListBox lbWebColors;
        private System.ComponentModel.Container components = null;
        private TabPage tpWeb;
        private TabPage tpSystem;
        private ListBox lbSysColors;
        private TabPage tpCustom;
        private Label lblSelectedColor;
        private NumericUpDown udR;
        private Label lblR;
        private Label lblB;
        private NumericUpDown udB;
        private Label lblG;
        private NumericUpDown udG;
        private Label lblA;
        private NumericUpDown udA;
        private Button btnCustColor;
        private Panel pnlPal;

        /// <summary>
        /// Form used to select color.
        /// </summary>
        public ColorPickerForm()
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(
                                                    typeof(C1.Win.FlexReport.FlexDesigner.Strings),
                                                    this, typeof(ColorPickerForm));
        }

        /// <summary>
        /// Form used to select color. Open flot under the owner control.
        /// </summary>
        /// <param name="owner"> Owner control.</param>
        public ColorPickerForm(Control owner) : this()
        {
            // Removes one font line from the designer height before placement;
            // AdjustDropDownControls later adds the caption height on top.
            Size = new Size(Size.Width, Size.Height - FontHeight);
            // put me into the owner's top-left corner
            if (owner != null)
                DropDownForm.PlaceForm(owner, this);

            // initialize web colors
            InitWebColors();

            // initialize custom colors
            InitCustomColors();

            // adjust custom controls on the form (size & location)
            AdjustDropDownControls();

            if (owner != null)
                SetCaption(owner.Text);

            // AdjustDropDownControls has already moved the tab control down under the caption
            // strip. Undocking it and sizing it to the rest of the client area leaves a 1-pixel
            // margin at left, right and bottom, so the frame drawn by DropDownForm.OnPaint stays
            // visible. The anchors keep those margins on resize.
            tabControl1.Dock = DockStyle.None;
            tabControl1.Left = 1;
            tabControl1.Height = (ClientSize.Height - tabControl1.Top - 1);
            tabControl1.Width = (ClientSize.Width - 2);
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Whether Form should enter message loop when shown or just be shown.
        /// </summary>
        public bool DoEvents
        {
            // When false, ShowDialog returns right after Show instead of blocking until the form
            // is hidden.
            get { return _doEvents; }
            set { _doEvents = value; }
        }

        /// <summary>
        /// Color.
        /// </summary>
        public Color Color
        {
            get   
            {
                return _color;
            }
            set
            {
                _color = value;
            }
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

        /// <summary>
        /// Add to the listbox the colors another than system ones and then add with system ones. Then sort them.
        /// </summary>
        private void InitWebColors()
        {
            // need to populate list of colors?
            if (WebColors.Count == 0 && SystemColors.Count == 0)
            {
                // Every KnownColor value is split by IsSystemColor. Because of the empty-lists
                // check, this happens only for the first form created.
                foreach (System.Drawing.KnownColor kc in Enum.GetValues(typeof(System.Drawing.KnownColor)))
                {
                    Color c = Color.FromKnownColor(kc);
                    if (c.IsSystemColor)
                        SystemColors.Add(c);
                    else
                        WebColors.Add(c);
                }
                // Only the web list is sorted, by ColorComparer (alpha, hue, saturation,
                // brightness); system colors keep enum order.
                WebColors.Sort(new ColorComparer());
            }

            // fill the listboxes
            foreach (Color c in SystemColors)
                lbSysColors.Items.Add(c);
            foreach (Color c in WebColors)
                lbWebColors.Items.Add(c);
        }


        /// <summary>
        /// Add panel that contains panel spectrum with colors and a color that was selected before.
        /// </summary>
        private void InitCustomColors()
        {
            // generate array of colors
            Color[,] colors = new Color[7, 7];
            // Column 0 is a gray ramp of i*255/6 with integer division, so i = 3 gives 127 and i =
            // 6 gives 255.
            for (int i = 0; i < 7; i++)
            {
                colors[0, i] = Color.FromArgb(i * 255 / 6, i * 255 / 6, i * 255 / 6);
            }
            for (int i = 0; i < 7; i++)
            {
                // Columns 1 to 6 ramp their channels from 96 to 255 as 96 + i*159/6 with
                // truncation, e.g. i = 3 gives 96 + 79 = 175. The columns are red, green, blue,
                // green+blue, red+blue and red+green.
                colors[1, i] = Color.FromArgb(96 + i * 159 / 6, 0, 0);
            }
            for (int i = 0; i < 7; i++)
            {
                colors[2, i] = Color.FromArgb(0, 96 + i * 159 / 6, 0);
            }
            for (int i = 0; i < 7; i++)
            {
                colors[3, i] = Color.FromArgb(0, 0, 96 + i * 159 / 6);
            }
            for (int i = 0; i < 7; i++)
            {
                colors[4, i] = Color.FromArgb(0, 96 + i * 159 / 6, 96 + i * 159 / 6);
            }
            for (int i = 0; i < 7; i++)
            {
                colors[5, i] = Color.FromArgb(96 + i * 159 / 6, 0, 96 + i * 159 / 6);
            }
            for (int i = 0; i < 7; i++)
            {
                colors[6, i] = Color.FromArgb(96 + i * 159 / 6, 96 + i * 159 / 6, 0);
            }

            // generate panel
            GenerateButtons(pnlPal, 7, 7, colors);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpWeb = new System.Windows.Forms.TabPage();
            this.lbWebColors = new System.Windows.Forms.ListBox();
            this.tpSystem = new System.Windows.Forms.TabPage();
            this.lbSysColors = new System.Windows.Forms.ListBox();
            this.tpCustom = new System.Windows.Forms.TabPage();
            this.pnlPal = new System.Windows.Forms.Panel();
            this.btnCustColor = new System.Windows.Forms.Button();
            this.lblA = new System.Windows.Forms.Label();
            this.udA = new System.Windows.Forms.NumericUpDown();
            this.lblG = new System.Windows.Forms.Label();
            this.udG = new System.Windows.Forms.NumericUpDown();
            this.lblB = new System.Windows.Forms.Label();
            this.udB = new System.Windows.Forms.NumericUpDown();
            this.lblR = new System.Windows.Forms.Label();
            this.udR = new System.Windows.Forms.NumericUpDown();
            this.lblSelectedColor = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tpWeb.SuspendLayout();
            this.tpSystem.SuspendLayout();
            this.tpCustom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udR)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpWeb);
            this.tabControl1.Controls.Add(this.tpSystem);
            this.tabControl1.Controls.Add(this.tpCustom);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(234, 252);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColorPickerForm_KeyDown);
            // 
            // tpWeb
            // 
            this.tpWeb.Controls.Add(this.lbWebColors);
            this.tpWeb.Location = new System.Drawing.Point(4, 22);
            this.tpWeb.Name = "tpWeb";
            this.tpWeb.Size = new System.Drawing.Size(226, 226);
            this.tpWeb.TabIndex = 0;
            this.tpWeb.Text = "Web";
            // 
            // lbWebColors
            // 
            this.lbWebColors.BackColor = System.Drawing.SystemColors.Control;
            this.lbWebColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbWebColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbWebColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbWebColors.IntegralHeight = false;
            this.lbWebColors.Location = new System.Drawing.Point(0, 0);
            this.lbWebColors.Name = "lbWebColors";
            this.lbWebColors.Size = new System.Drawing.Size(226, 226);
            this.lbWebColors.TabIndex = 0;
            this.lbWebColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbWebColors_DrawItem);
            this.lbWebColors.SelectedIndexChanged += new System.EventHandler(this.lbWebColors_SelectedIndexChanged);
            this.lbWebColors.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbWebColors_KeyDown);
            // 
            // tpSystem
            // 
            this.tpSystem.Controls.Add(this.lbSysColors);
            this.tpSystem.Location = new System.Drawing.Point(4, 22);
            this.tpSystem.Name = "tpSystem";
            this.tpSystem.Size = new System.Drawing.Size(226, 226);
            this.tpSystem.TabIndex = 1;
            this.tpSystem.Text = "System";
            // 
            // lbSysColors
            // 
            this.lbSysColors.BackColor = System.Drawing.SystemColors.Control;
            this.lbSysColors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbSysColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbSysColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbSysColors.IntegralHeight = false;
            this.lbSysColors.Location = new System.Drawing.Point(0, 0);
            this.lbSysColors.Name = "lbSysColors";
            this.lbSysColors.Size = new System.Drawing.Size(226, 226);
            this.lbSysColors.TabIndex = 1;
            this.lbSysColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbWebColors_DrawItem);
            this.lbSysColors.SelectedIndexChanged += new System.EventHandler(this.lbWebColors_SelectedIndexChanged);
            // 
            // tpCustom
            // 
            this.tpCustom.Controls.Add(this.pnlPal);
            this.tpCustom.Controls.Add(this.btnCustColor);
            this.tpCustom.Controls.Add(this.lblA);
            this.tpCustom.Controls.Add(this.udA);
            this.tpCustom.Controls.Add(this.lblG);
            this.tpCustom.Controls.Add(this.udG);
            this.tpCustom.Controls.Add(this.lblB);
            this.tpCustom.Controls.Add(this.udB);
            this.tpCustom.Controls.Add(this.lblR);
            this.tpCustom.Controls.Add(this.udR);
            this.tpCustom.Controls.Add(this.lblSelectedColor);
            this.tpCustom.Location = new System.Drawing.Point(4, 22);
            this.tpCustom.Name = "tpCustom";
            this.tpCustom.Size = new System.Drawing.Size(226, 226);
            this.tpCustom.TabIndex = 2;
            this.tpCustom.Text = "Custom";
            // 
            // pnlPal
            // 
            this.pnlPal.Location = new System.Drawing.Point(5, 78);
            this.pnlPal.Name = "pnlPal";
            this.pnlPal.Size = new System.Drawing.Size(221, 146);
            this.pnlPal.TabIndex = 10;
            // 
            // btnCustColor
            // 
            this.btnCustColor.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCustColor.Location = new System.Drawing.Point(120, 9);
            this.btnCustColor.Name = "btnCustColor";
            this.btnCustColor.Size = new System.Drawing.Size(101, 25);
            this.btnCustColor.TabIndex = 1;
            this.btnCustColor.BackColorChanged += new System.EventHandler(this.btnCustColor_BackColorChanged);
            this.btnCustColor.Click += new System.EventHandler(this.btnCustColor_Click);
            // 
            // lblA
            // 
            this.lblA.Location = new System.Drawing.Point(178, 34);
            this.lblA.Name = "lblA";
            this.lblA.Size = new System.Drawing.Size(19, 18);
            this.lblA.TabIndex = 8;
            this.lblA.Text = "A:";
            // 
            // udA
            // 
            this.udA.Location = new System.Drawing.Point(178, 52);
            this.udA.Maximum = new System.Decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udA.Name = "udA";
            this.udA.Size = new System.Drawing.Size(48, 21);
            this.udA.TabIndex = 9;
            this.udA.ValueChanged += new System.EventHandler(this.udR_ValueChanged);
            // 
            // lblG
            // 
            this.lblG.ForeColor = System.Drawing.Color.Green;
            this.lblG.Location = new System.Drawing.Point(62, 34);
            this.lblG.Name = "lblG";
            this.lblG.Size = new System.Drawing.Size(20, 18);
            this.lblG.TabIndex = 4;
            this.lblG.Text = "G:";
            // 
            // udG
            // 
            this.udG.Location = new System.Drawing.Point(62, 52);
            this.udG.Maximum = new System.Decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udG.Name = "udG";
            this.udG.Size = new System.Drawing.Size(48, 21);
            this.udG.TabIndex = 5;
            this.udG.ValueChanged += new System.EventHandler(this.udR_ValueChanged);
            // 
            // lblB
            // 
            this.lblB.ForeColor = System.Drawing.Color.Blue;
            this.lblB.Location = new System.Drawing.Point(120, 34);
            this.lblB.Name = "lblB";
            this.lblB.Size = new System.Drawing.Size(19, 18);
            this.lblB.TabIndex = 6;
            this.lblB.Text = "B:";
            // 
            // udB
            // 
            this.udB.Location = new System.Drawing.Point(120, 52);
            this.udB.Maximum = new System.Decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udB.Name = "udB";
            this.udB.Size = new System.Drawing.Size(48, 21);
            this.udB.TabIndex = 7;
            this.udB.ValueChanged += new System.EventHandler(this.udR_ValueChanged);
            // 
            // lblR
            // 
            this.lblR.ForeColor = System.Drawing.Color.Red;
            this.lblR.Location = new System.Drawing.Point(5, 34);
            this.lblR.Name = "lblR";
            this.lblR.Size = new System.Drawing.Size(19, 18);
            this.lblR.TabIndex = 2;
            this.lblR.Text = "R:";
            // 
            // udR
            // 
            this.udR.Location = new System.Drawing.Point(5, 52);
            this.udR.Maximum = new System.Decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udR.Name = "udR";
            this.udR.Size = new System.Drawing.Size(48, 21);
            this.udR.TabIndex = 3;
            this.udR.ValueChanged += new System.EventHandler(this.udR_ValueChanged);
            // 
            // lblSelectedColor
            // 
            this.lblSelectedColor.Location = new System.Drawing.Point(5, 9);
            this.lblSelectedColor.Name = "lblSelectedColor";
            this.lblSelectedColor.Size = new System.Drawing.Size(96, 25);
            this.lblSelectedColor.TabIndex = 0;
            this.lblSelectedColor.Text = "Selected color:";
            this.lblSelectedColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ColorPickerForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(234, 252);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(240, 258);
            this.Name = "ColorPickerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Deactivate += new System.EventHandler(this.ColorPickerForm_Deactivate);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColorPickerForm_KeyDown);
            this.tabControl1.ResumeLayout(false);
            this.tpWeb.ResumeLayout(false);
            this.tpSystem.ResumeLayout(false);
            this.tpCustom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udR)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Escape closes without restoring the color held on entry, so whatever was picked before
        /// it is what the caller reads.
        /// </summary>
        private void ColorPickerForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        #region Web\System colors list boxes
        /// <summary>
        /// Shared by both list boxes: each item is a boxed Color, drawn as a 20-pixel outlined
        /// swatch with its Name to the right at x + 24.
        /// </summary>
        private void lbWebColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            // get the listbox
            ListBox lb = sender as ListBox;
            if (lb == null)
                return;

            // draw background
            e.DrawBackground();

            // draw the color and name
            Color color = (Color)lb.Items[e.Index];
            SolidBrush br = new SolidBrush(color);
            Pen pen = new Pen(e.ForeColor);
            e.Graphics.FillRectangle(br, e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
            e.Graphics.DrawRectangle(pen, e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
            // The same brush is reused for the text, recolored to the item's foreground color.
            br.Color = e.ForeColor;
            e.Graphics.DrawString(color.Name, e.Font, br, e.Bounds.X + 24, e.Bounds.Y);
            br.Dispose();
            pen.Dispose();

            // draw selection (border)
            if (e.State == DrawItemState.Selected)
            {
                e.DrawFocusRectangle();
            }
        }

        private void lbWebColors_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void ColorPickerForm_Deactivate(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles both lists: the pick goes into _color, and the form closes only once ShowDialog
        /// has set _canClose.
        /// </summary>
        private void lbWebColors_SelectedIndexChanged(object sender, EventArgs e)
        {
            // get the colors listbox
            ListBox lb = sender as ListBox;
            if (lb == null)
                return;

            // pass new selection to owner
            _color = (Color)(lb.SelectedItem);

            // close the dropdown after the selection changes
            if (_canClose)
                Close();
        }
        #endregion

        #region ** dropdown control
        /// <summary>
        /// Chooses the starting tab: Web if that list contains _color, else System, else Custom.
        /// IndexOf uses Color equality, which also compares whether a color is named, so
        /// Color.FromArgb(255, 0, 0) is not found as Red and opens the Custom tab.
        /// </summary>
        public DialogResult ShowDialog()
        {
            // synchronize selection in list boxes
            int i = lbWebColors.Items.IndexOf(_color);
            if (i != -1)
            {
                tabControl1.SelectedIndex = 0;
                lbWebColors.SelectedIndex = i;
            }
            else
            {
                i = lbSysColors.Items.IndexOf(_color);
                if (i != -1)
                {
                    tabControl1.SelectedIndex = 1;
                    lbSysColors.SelectedIndex = i;
                }
                else
                {
                    // The tab change raises SelectedIndexChanged, which loads the up-downs from
                    // _color.
                    tabControl1.SelectedIndex = 2;
                }
            }

            // show it
            _canClose = true;
            // Show is modeless; with DoEvents true, this loop keeps messages flowing and blocks
            // the caller until Close hides the form.
            Show();

            // wait until user dismisses the form
            if (DoEvents)
                while (Visible)
                    Application.DoEvents();

            // done
            return DialogResult;
        }

        /// <summary>
        /// Loading the Custom tab sets the four up-downs one by one. Without _initCust, the first
        /// assignment would build a color from the new R and the old G, B and A; with A still 0,
        /// that color would be transparent.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // synchronize values
            if (tabControl1.SelectedTab == tpCustom)
            {
                _initCust = true;
                udR.Value = _color.R;
                udG.Value = _color.G;
                udB.Value = _color.B;
                udA.Value = (decimal)_color.A;
                // This also raises btnCustColor_BackColorChanged, which writes the same value back
                // to _color.
                btnCustColor.BackColor = _color;
                _initCust = false;
            }
        }

        /// <summary>
        /// Shared by all four up-downs: rebuilds the color from A, R, G and B. FromArgb gives an
        /// unnamed color, so the button text shows its Name as ARGB hex digits, such as ff804000.
        /// </summary>
        private void udR_ValueChanged(object sender, EventArgs e)
        {
            if (_initCust)
                return;
            _color = System.Drawing.Color.FromArgb((int)udA.Value, (int)udR.Value, (int)udG.Value, (int)udB.Value);
            btnCustColor.BackColor = _color;
            btnCustColor.Text = _color.Name;
        }

        #endregion

        /// <summary>
        /// Closing is all this button does; _color already matches its BackColor.
        /// </summary>
        private void btnCustColor_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each palette button copies its color to btnCustColor, whose BackColorChanged handler
        /// stores it in _color before the form closes.
        /// </summary>
        private void btnPalette_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;
            btnCustColor.BackColor = btn.BackColor;
            Close();
        }

        /// <summary>
        /// Lays out columnCount by rowCount buttons inside control with 4-pixel gaps, taking
        /// colors[column, row]. With the panel at its designer size of 221 by 146 and a 7 by 7
        /// grid, each button is 221/7 - 4 = 27 wide and 146/7 - 4 = 16 high.
        /// </summary>
        private void GenerateButtons(Control control, int columnCount, int rowCount, Color[,] colors)
        {
            int width = control.Width / columnCount - 4;
            int height = control.Height / rowCount - 4;
            Button[,] buttons = new Button[columnCount, rowCount];

            int x = 2, y;
            for (int i = 0; i < columnCount; i++)
            {
                y = 2;
                for (int j = 0; j < rowCount; j++)
                {
                    Button b = new Button();
                    b.Size    = new Size(width, height);
                    b.Location  = new Point(x, y);
                    b.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
                    // A null array leaves the buttons with the default back color.
                    if (colors != null)
                        b.BackColor = colors[i, j];
                    b.Click += new EventHandler(btnPalette_Click);
                    control.Controls.Add(b);
                    buttons[i, j] = b;

                    y += height + 4;
                }
                x += width + 4;
            }
        }

        /// <summary>
        /// Palette clicks, up-down edits and the tab sync all reach _color through the custom
        /// button's BackColor.
        /// </summary>
        private void btnCustColor_BackColorChanged(object sender, EventArgs e)
        {
            _color = btnCustColor.BackColor;
        }
    }
}
