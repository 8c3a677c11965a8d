/*
 * Edits the data label of one chart series: whether it is shown, its text template, its compass
 * position, and its fore color, fill, border and font. SetSeries stores the series and calls
 * UpdateUI, which ends in InternalUpdateUI copying the label's values into the controls. Each
 * editor's change event is hooked to the base handler OnEditorValueChanged. InternalApplyChanges
 * then branches on the sender and writes back only the property that control owns. A null series
 * disables the whole control, and InternalApplyChanges then changes nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class ChartSeriesDataLabelEditorControl : ChartEditorControl
    {
        private object _group;
        /// <summary>
        /// The series being edited; InternalUpdateUI and InternalApplyChanges both check it for
        /// null first.
        /// </summary>
        private ChartDataSeries _series;

        public ChartSeriesDataLabelEditorControl()
        {
            InitializeComponent();
            Localization.StringsManager.LocalizeControl(typeof(FlexDesigner.Strings), this, typeof(ChartSeriesDataLabelEditorControl));
            InitCombos();
            btnFill.DefColor = Color.Transparent;
            chkShowDataLabel.CheckedChanged += OnEditorValueChanged;
            // Validating fires when focus leaves the combo, so the label text is written once per
            // edit rather than on every keystroke.
            cmbText.Validating += OnEditorValueChanged;
            cmbCompass.SelectedIndexChanged += OnEditorValueChanged;
            btnColor.Click += OnEditorValueChanged;
            btnFill.Click += OnEditorValueChanged;
            btnFont.Click += OnEditorValueChanged;
            btnBorder.Click += OnEditorValueChanged;
        }

        private void InitCombos()
        {
            // Each item's ToString returns its template, so picking "Value of X" puts "{#XVAL}"
            // into the editable text, which the user may then extend by hand.
            cmbText.Items.Add(new DataLabelTextItem("{#TEXT}", "Series Label"));
            cmbText.Items.Add(new DataLabelTextItem("{#XVAL}", "Value of X"));
            cmbText.Items.Add(new DataLabelTextItem("{#YVAL}", "Value of Y"));
            cmbText.Items.Add(new DataLabelTextItem("{%YVAL:0%}", "Percentage of Y"));
            cmbText.Items.Add(new DataLabelTextItem("{#Y1VAL}", "Value of Y1"));
            cmbText.Items.Add(new DataLabelTextItem("{#Y2VAL}", "Value of Y2"));
            cmbText.Items.Add(new DataLabelTextItem("{#Y3VAL}", "Value of Y3"));
            // Owner drawing lets the list show the readable descriptions, while the text box keeps
            // the template returned by ToString.
            cmbText.DrawMode = DrawMode.OwnerDrawFixed;
            cmbText.DrawItem += cmbText_DrawItem;

            // Enum.GetNames lists names in value order. The casts between SelectedIndex and
            // ChartLabelCompass assume values 0, 1, 2 and so on, so that index 2 maps to value 2.
            foreach (string s in Enum.GetNames(typeof(ChartLabelCompass)))
            {
                cmbCompass.Items.Add(s);
            }
        }

        private void cmbText_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            DataLabelTextItem item = cmbText.Items[e.Index] as DataLabelTextItem;

            if (item == null)
                return;

            // Only the description is drawn; the template appears only in the text box.
            e.Graphics.DrawString(item.Description, e.Font, new SolidBrush(e.ForeColor), e.Bounds);
        }

        public void SetSeries(object group, ChartDataSeries series)
        {
            _group = group;
            _series = series;
            UpdateUI(false);
        }

        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);

            // With no series, the controls are cleared so values from a previous series do not
            // remain.
            if (_series == null)
            {
                Enabled = false;
                chkShowDataLabel.Checked = false;
                cmbText.Text = "";
                cmbCompass.SelectedIndex = -1;
            }
            else
            {
                Enabled = true;
                ChartDataLabel label = _series.DataLabel;
                chkShowDataLabel.Checked = label.Visible;
                // The style group is enabled only while labels are visible, here and again when
                // the checkbox changes.
                grpDataLabel.Enabled = label.Visible;
                // The old selection is cleared before Text is assigned, so a previously chosen
                // item does not stay selected over the label's own string.
                cmbText.SelectedIndex = -1;
                cmbText.Text = label.Text;
                cmbCompass.SelectedIndex = (int)label.Compass;

                ChartStyle style = label.Style;
                btnColor.Color = style.ForeColor;
                btnFill.Style = style;
                btnBorder.Style = style;
                btnFont.Value = (Font)style.Font;
            }
        }

        protected override void InternalApplyChanges(object sender)
        {
            base.InternalApplyChanges(sender);

            if (_series == null)
                return;

            ChartDataLabel label = _series.DataLabel;
            ChartStyle style = label.Style;

            // Exactly one branch runs per change. A sender outside this list writes nothing.
            if (sender == chkShowDataLabel)
            {
                label.Visible = chkShowDataLabel.Checked;
                grpDataLabel.Enabled = chkShowDataLabel.Checked;
            }
            else if (sender == cmbText)
            {
                label.Text = cmbText.Text;
            }
            else if (sender == cmbCompass)
            {
                label.Compass = (ChartLabelCompass)cmbCompass.SelectedIndex;
            }
            else if(sender == btnColor)
            {
                // The comparison skips the assignment when the color is unchanged.
                if(style.ForeColor != btnColor.Color)
                    style.ForeColor = btnColor.Color;
            }
            else if(sender == btnFill)
            {
                // The fill and border buttons apply their own settings to the shared label style.
                btnFill.UpdateStyle(style);
            }
            else if(sender == btnBorder)
            {
                btnBorder.UpdateStyle(style);
            }
            else if(sender == btnFont)
            {
                // Font does not overload !=, so this compares references: a new Font with
                // identical settings is still written.
                if (style.Font.Font != btnFont.Value)
                    style.Font = (FontHolder)btnFont.Value;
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

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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
        #endregion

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
        private FontButton btnFont;
        private GroupBox grpDataLabel;

        /// <summary>
        /// Pairs a text template with its description. The template is reachable only through
        /// ToString, which the combo uses for its text.
        /// </summary>
        class DataLabelTextItem
        {
            public DataLabelTextItem(string text, string description)
            {
                Text = text;
                Description = description;
            }

            string Text { get; set; }

            public string Description
            {
                get;
                private set;
            }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
