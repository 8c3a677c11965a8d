/*
 * Edits the data label of one chart data series. SetSeries stores the series and requests a UI
 * refresh. InternalUpdateUI copies the label's visibility, text template, compass position and
 * style into the controls, and InternalApplyChanges writes back only the property tied to the
 * control passed as sender. The text combo holds template tokens such as {#YVAL} but draws their
 * descriptions, so the user picks by meaning while the combo's text keeps the token. The compass
 * combo is filled from the ChartLabelCompass names, and its selected index is cast to and from
 * that enum.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using SmartAssembly.Attributes;
using System.ComponentModel;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    /// <summary>
    /// Represents the editor control for ChartDataSeries.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal partial class ChartSeriesDataLabelEditorControl : ChartEditorControl
    {
        private object _group;
        /// <summary>
        /// Series being edited; when null the control is disabled and cleared, and applying changes
        /// does nothing.
        /// </summary>
        private ChartDataSeries _series;

        #region ctor
        public ChartSeriesDataLabelEditorControl()
        {
            InitializeComponent();
            Localization.StringsManager.LocalizeControl(typeof(C1.Win.FlexReport.FlexDesigner.Strings), this, typeof(ChartSeriesDataLabelEditorControl));
            // Runs after InitializeComponent, which creates the combos it fills.
            InitCombos();

            // btnFill
            btnFill.DefColor = Color.Transparent;

            // Register event handlers
            chkShowDataLabel.CheckedChanged += OnEditorValueChanged;
            // The text combo reports on Validating rather than on each keystroke, so a typed
            // template is applied once, when focus leaves it.
            cmbText.Validating += OnEditorValueChanged;
            cmbCompass.SelectedIndexChanged += OnEditorValueChanged;
            btnColor.Click += OnEditorValueChanged;
            btnFill.Click += OnEditorValueChanged;
            btnFont.Click += OnEditorValueChanged;
            btnBorder.Click += OnEditorValueChanged;
        }
        #endregion

        private void InitCombos()
        {
            // No DisplayMember is set, so each item shows through ToString, which returns the
            // token; choosing an item puts the token, not the description, into cmbText.Text, and
            // that text is what gets applied.
            cmbText.Items.Add(new DataLabelTextItem("{#TEXT}", "Series Label"));
            cmbText.Items.Add(new DataLabelTextItem("{#XVAL}", "Value of X"));
            cmbText.Items.Add(new DataLabelTextItem("{#YVAL}", "Value of Y"));
            cmbText.Items.Add(new DataLabelTextItem("{%YVAL:0%}", "Percentage of Y"));
            cmbText.Items.Add(new DataLabelTextItem("{#Y1VAL}", "Value of Y1"));
            cmbText.Items.Add(new DataLabelTextItem("{#Y2VAL}", "Value of Y2"));
            cmbText.Items.Add(new DataLabelTextItem("{#Y3VAL}", "Value of Y3"));

            // Owner drawing lets the drop-down list show descriptions while the edit box keeps the
            // token text.
            cmbText.DrawMode = DrawMode.OwnerDrawFixed;
            cmbText.DrawItem += cmbText_DrawItem;

            // Enum.GetNames yields names ordered by underlying value; the casts between
            // SelectedIndex and ChartLabelCompass elsewhere rely on those values being 0, 1, 2 and
            // so on.
            foreach (var value in Enum.GetNames(typeof(ChartLabelCompass)))
            {
                cmbCompass.Items.Add(value);
            }
        }

        private void cmbText_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when there is no item to paint; the background is still drawn first.
            if (e.Index < 0)
                return;
            var item = cmbText.Items[e.Index] as DataLabelTextItem;
            if (item == null)
                return;

            e.Graphics.DrawString(item.Description, e.Font, new SolidBrush(e.ForeColor), e.Bounds);
        }

        #region Public members
        /// <summary>
        /// Stores the group and series, then asks for a refresh without reloading data; pass a null
        /// series to clear and disable the editor.
        /// </summary>
        public void SetSeries(object group, ChartDataSeries series)
        {
            _group = group;
            _series = series;
            UpdateUI(false);
        }
        #endregion

        #region Overrides
        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);

            if (_series == null)
            {
                Enabled = false;

                chkShowDataLabel.Checked = false;
                cmbText.Text = "";
                cmbCompass.SelectedIndex = -1;
                return;
            }

            Enabled = true;

            var dl = _series.DataLabel;

            chkShowDataLabel.Checked = dl.Visible;
            // The group's controls are only editable while the label is visible, matching the
            // check box.
            grpDataLabel.Enabled = dl.Visible;

            // Clearing the selection first drops any previously chosen item, so setting Text shows
            // the stored template even when it matches no listed token.
            cmbText.SelectedIndex = -1;
            cmbText.Text = dl.Text;

            cmbCompass.SelectedIndex = (int)dl.Compass;

            var style = dl.Style;
            btnColor.Color = style.ForeColor;
            btnFill.Style = style;
            btnBorder.Style = style;
            btnFont.Value = style.Font;
        }

        protected override void InternalApplyChanges(object sender)
        {
            base.InternalApplyChanges(sender);

            if (_series == null)
                return;

            var dl = _series.DataLabel;
            var style = dl.Style;

            // Each branch writes only the property that belongs to the control that raised the
            // change.
            if (sender == chkShowDataLabel)
            {
                dl.Visible = chkShowDataLabel.Checked;
                grpDataLabel.Enabled = chkShowDataLabel.Checked;
            }
            else if (sender == cmbText)
            {
                dl.Text = cmbText.Text;
            }
            else if (sender == cmbCompass)
            {
                dl.Compass = (ChartLabelCompass)cmbCompass.SelectedIndex;
            }
            else if (sender == btnColor)
            {
                // Compared first so an unchanged color is not reassigned.
                if (style.ForeColor != btnColor.Color)
                    style.ForeColor = btnColor.Color;
            }
            else if (sender == btnFill)
            {
                btnFill.UpdateStyle(style);
            }
            else if (sender == btnBorder)
            {
                btnBorder.UpdateStyle(style);
            }
            else if (sender == btnFont)
            {
                // Compares the style's wrapped Font with the button's value by reference;
                // style.Font is reassigned only when the button holds a different object.
                if (!ReferenceEquals(style.Font.Font,btnFont.Value))
                    style.Font = btnFont.Value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Describes the type of text of data label.
        /// </summary>
        private class DataLabelTextItem
        {
            /// <summary>
            /// Pairs a template token, which is private and exposed only through ToString, with the
            /// description drawn in the drop-down.
            /// </summary>
            public DataLabelTextItem(string text, string description)
            {
                Text = text;
                Description = description;
            }

            private string Text { get; set; }

            public string Description { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }


    partial class ChartSeriesDataLabelEditorControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.chkShowDataLabel = new System.Windows.Forms.CheckBox();
            this.lblText = new System.Windows.Forms.Label();
            this.cmbCompass = new System.Windows.Forms.ComboBox();
            this.lblCompass = new System.Windows.Forms.Label();
            this.cmbText = new System.Windows.Forms.ComboBox();
            this.lblStyle = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnColor = new C1.Win.FlexReport.FlexObjectDesigners.Common.ColorPickerButton();
            this.btnFill = new C1.Win.FlexReport.FlexObjectDesigners.Chart.FillPickerButton();
            this.btnBorder = new C1.Win.FlexReport.FlexObjectDesigners.Chart.BorderPickerButton();
            this.btnFont = new C1.Win.FlexReport.FlexObjectDesigners.Common.FontButton();
            this.grpDataLabel = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.grpDataLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkShowDataLabel
            // 
            this.chkShowDataLabel.AutoSize = true;
            this.chkShowDataLabel.Location = new System.Drawing.Point(10, 10);
            this.chkShowDataLabel.Name = "chkShowDataLabel";
            this.chkShowDataLabel.Size = new System.Drawing.Size(126, 16);
            this.chkShowDataLabel.TabIndex = 0;
            this.chkShowDataLabel.Text = "Show point labels";
            this.chkShowDataLabel.UseVisualStyleBackColor = true;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(8, 17);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(35, 12);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Text:";
            // 
            // cmbCompass
            // 
            this.cmbCompass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCompass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCompass.FormattingEnabled = true;
            this.cmbCompass.Location = new System.Drawing.Point(10, 79);
            this.cmbCompass.Name = "cmbCompass";
            this.cmbCompass.Size = new System.Drawing.Size(525, 20);
            this.cmbCompass.TabIndex = 3;
            // 
            // lblCompass
            // 
            this.lblCompass.AutoSize = true;
            this.lblCompass.Location = new System.Drawing.Point(8, 64);
            this.lblCompass.Name = "lblCompass";
            this.lblCompass.Size = new System.Drawing.Size(53, 12);
            this.lblCompass.TabIndex = 2;
            this.lblCompass.Text = "Compass:";
            // 
            // cmbText
            // 
            this.cmbText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbText.FormattingEnabled = true;
            this.cmbText.Location = new System.Drawing.Point(10, 32);
            this.cmbText.Name = "cmbText";
            this.cmbText.Size = new System.Drawing.Size(525, 20);
            this.cmbText.TabIndex = 1;
            // 
            // lblStyle
            // 
            this.lblStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStyle.BackColor = System.Drawing.SystemColors.Highlight;
            this.lblStyle.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblStyle.Location = new System.Drawing.Point(10, 111);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Size = new System.Drawing.Size(525, 25);
            this.lblStyle.TabIndex = 4;
            this.lblStyle.Text = "Style:";
            this.lblStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.btnColor, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnFill, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnBorder, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnFont, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 139);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(525, 95);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // btnColor
            // 
            this.btnColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnColor.Location = new System.Drawing.Point(0, 0);
            this.btnColor.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(259, 44);
            this.btnColor.TabIndex = 0;
            this.btnColor.Text = "Fore Color";
            this.btnColor.UseVisualStyleBackColor = true;
            // 
            // btnFill
            // 
            this.btnFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnFill.FillStyle = null;
            this.btnFill.Location = new System.Drawing.Point(265, 0);
            this.btnFill.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.btnFill.Name = "btnFill";
            this.btnFill.Size = new System.Drawing.Size(260, 44);
            this.btnFill.TabIndex = 1;
            this.btnFill.Text = "Fill";
            this.btnFill.UseVisualStyleBackColor = true;
            // 
            // btnBorder
            // 
            this.btnBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBorder.Location = new System.Drawing.Point(265, 50);
            this.btnBorder.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.btnBorder.Name = "btnBorder";
            this.btnBorder.Size = new System.Drawing.Size(260, 45);
            this.btnBorder.TabIndex = 3;
            this.btnBorder.Text = "Border";
            this.btnBorder.UseVisualStyleBackColor = true;
            // 
            // btnFont
            // 
            this.btnFont.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnFont.Location = new System.Drawing.Point(0, 50);
            this.btnFont.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(259, 45);
            this.btnFont.TabIndex = 2;
            this.btnFont.Text = "Font";
            this.btnFont.UseVisualStyleBackColor = true;
            this.btnFont.Value = null;
            // 
            // grpDataLabel
            // 
            this.grpDataLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDataLabel.Controls.Add(this.lblText);
            this.grpDataLabel.Controls.Add(this.tableLayoutPanel1);
            this.grpDataLabel.Controls.Add(this.cmbCompass);
            this.grpDataLabel.Controls.Add(this.lblStyle);
            this.grpDataLabel.Controls.Add(this.cmbText);
            this.grpDataLabel.Controls.Add(this.lblCompass);
            this.grpDataLabel.Location = new System.Drawing.Point(10, 32);
            this.grpDataLabel.Name = "grpDataLabel";
            this.grpDataLabel.Size = new System.Drawing.Size(546, 242);
            this.grpDataLabel.TabIndex = 1;
            this.grpDataLabel.TabStop = false;
            // 
            // ChartSeriesDataLabelEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpDataLabel);
            this.Controls.Add(this.chkShowDataLabel);
            this.Name = "ChartSeriesDataLabelEditorControl";
            this.Size = new System.Drawing.Size(566, 287);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.grpDataLabel.ResumeLayout(false);
            this.grpDataLabel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private CheckBox chkShowDataLabel;
        private FillPickerButton btnFill;
        private BorderPickerButton btnBorder;
        private ColorPickerButton btnColor;
        private Label lblText;
        private ComboBox cmbCompass;
        private Label lblCompass;
        private ComboBox cmbText;
        private Label lblStyle;
        private TableLayoutPanel tableLayoutPanel1;
        private FontButton    btnFont;
        private GroupBox      grpDataLabel;
    }
}
