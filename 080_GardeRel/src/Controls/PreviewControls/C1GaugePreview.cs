/*
 * A user control that previews a theme on four bullet graphs next to a settings panel. The user's
 * choices on that panel are copied to all four graphs at once. InitializeComponent builds the
 * layout and connects each checkbox and the position combo box to a handler. Each handler writes
 * one setting to the same property on every graph. The Load handler then fills the position list,
 * sets the starting checkbox states and swaps the built-in English labels for localized strings.
 */
using C1.Win.C1Gauge;
using C1.Win.GaldaZo;
using C1.Win.C1Themes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Controls.PreviewControls
{
    [System.Reflection.Obfuscation(Exclude =true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1GaugePreview : ThemePreviewBase
    {
        private IContainer components;
        private Panel panel1;
        private GroupBox groupBox1;
        private TableLayoutPanel tlPanelSettings;
        private Splitter splitter1;
        private C1CheckBox chbShowValueText;
        private C1CheckBox chbShowScaleText;
        private C1CheckBox chbIsReversed;
        private TableLayoutPanel tlPanelGauges;
        /// <summary>
        /// The four graphs are addressed one by one in every handler, so a fifth graph would have
        /// to be added to each of them.
        /// </summary>
        private C1BulletGraph c1BulletGraph1;
        private C1BulletGraph c1BulletGraph2;
        private C1BulletGraph c1BulletGraph3;
        private C1BulletGraph c1BulletGraph4;
        private C1ComboBox cbPosition;
        private Label label1;
        private C1CheckBox chbShowScaleMarks;
        private C1CheckBox chbShowCaption;

        public C1GaugePreview()
        {
            InitializeComponent();
        }
        private void C1GaugePreview_Load(object sender, EventArgs e)
        {
            // The list holds every BulletGraphCaptionPosition value. Bottom is then selected, and
            // cbPosition_SelectedItemChanged applies that choice to the graphs.
            this.cbPosition.ItemsDataSource = Enum.GetValues(typeof(BulletGraphCaptionPosition));
            this.cbPosition.SelectedItem = BulletGraphCaptionPosition.Bottom;
            chbShowValueText.Checked = false;
            chbShowScaleText.Checked = true;
            chbShowScaleMarks.Checked = true;
            chbIsReversed.Checked = false;
            chbShowCaption.Checked = true;

            // Localized strings replace the English texts set in InitializeComponent, so this must
            // run after it.
            label1.Text = Strings.C1GaugePreview.CaptionPosition;
            chbShowScaleMarks.Text = Strings.C1GaugePreview.ShowScaleMarks;
            chbShowScaleText.Text = Strings.C1GaugePreview.ShowScaleText;
            chbShowValueText.Text = Strings.C1GaugePreview.ShowValueText;
            chbShowCaption.Text = Strings.C1GaugePreview.ShowCaption;
            chbIsReversed.Text = Strings.C1GaugePreview.IsReversed;
        }
        /// <summary>
        /// Each CheckedChanged handler reads the checkbox state at the time the event fires and
        /// assigns it to all four graphs.
        /// </summary>
        private void chbShowValueText_CheckedChanged(object sender, EventArgs e)
        {
            c1BulletGraph1.ShowValue = chbShowValueText.Checked;
            c1BulletGraph2.ShowValue = chbShowValueText.Checked;
            c1BulletGraph3.ShowValue = chbShowValueText.Checked;
            c1BulletGraph4.ShowValue = chbShowValueText.Checked;
        }
        private void chbShowScaleText_CheckedChanged(object sender, EventArgs e)
        {
            c1BulletGraph1.GraphScale.ShowLabels = chbShowScaleText.Checked;
            c1BulletGraph2.GraphScale.ShowLabels = chbShowScaleText.Checked;
            c1BulletGraph3.GraphScale.ShowLabels = chbShowScaleText.Checked;
            c1BulletGraph4.GraphScale.ShowLabels = chbShowScaleText.Checked;
        }
        private void chbShowScaleMarks_CheckedChanged(object sender, EventArgs e)
        {
            c1BulletGraph1.GraphScale.ShowMarks = chbShowScaleMarks.Checked;
            c1BulletGraph2.GraphScale.ShowMarks = chbShowScaleMarks.Checked;
            c1BulletGraph3.GraphScale.ShowMarks = chbShowScaleMarks.Checked;
            c1BulletGraph4.GraphScale.ShowMarks = chbShowScaleMarks.Checked;
        }
        private void chbIsReversed_CheckedChanged(object sender, EventArgs e)
        {
            c1BulletGraph1.IsReversed = chbIsReversed.Checked;
            c1BulletGraph2.IsReversed = chbIsReversed.Checked;
            c1BulletGraph3.IsReversed = chbIsReversed.Checked;
            c1BulletGraph4.IsReversed = chbIsReversed.Checked;
        }
        /// <summary>
        /// Hiding the caption works by setting its text to an empty string. Showing it again
        /// restores the fixed English names, so any other caption text is overwritten.
        /// </summary>
        private void chbShowCaption_CheckedChanged(object sender, EventArgs e)
        {
            if (chbShowCaption.Checked)
            {
                c1BulletGraph1.Caption.Text = "Horizontal graph";
                c1BulletGraph2.Caption.Text = "Vertical graph";
                c1BulletGraph3.Caption.Text = "Bidirectional graph";
                c1BulletGraph4.Caption.Text = "Negativity graph";
            }
            else
            {
                c1BulletGraph1.Caption.Text = "";
                c1BulletGraph2.Caption.Text = "";
                c1BulletGraph3.Caption.Text = "";
                c1BulletGraph4.Caption.Text = "";
            }

        }
        private void cbPosition_SelectedItemChanged(object sender, EventArgs e)
        {
            var selectedItem = cbPosition.SelectedItem;
            // The type test skips a null or non-enum selection, and the graphs then keep their
            // last position.
            if (selectedItem is BulletGraphCaptionPosition)
            {
                var pos = (BulletGraphCaptionPosition)selectedItem;
                c1BulletGraph1.Caption.Position = pos;
                c1BulletGraph2.Caption.Position = pos;
                c1BulletGraph3.Caption.Position = pos;
                c1BulletGraph4.Caption.Position = pos;
            }
        }
        /// <summary>
        /// The theme is applied to this control and every child control, so the settings panel and
        /// the graphs are restyled together.
        /// </summary>
        public override void ApplyTheme()
        {
            C1ThemeController.ApplyThemeToControlTree(this, Theme, null, false);
        }

        /// <summary>
        /// These properties are static, so they can be read without creating the control.
        /// </summary>
        public static string Caption { get { return Strings.C1GaugePreview.Caption; } }
        public static string Tooltip { get { return Strings.C1GaugePreview.Tooltip; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each graph is placed in a 6-column, 4-row grid with even shares. Graph 1 sits in row 0
        /// and spans 3 columns, which is half the width. Graphs 2 to 4 are vertical, sit in columns
        /// 0 to 2 and span rows 1 to 3. Graph 3 runs from -40 to 40, with Bad up to -7, Good from
        /// -7 to 20, target 7 and value 28. Graph 4 runs from -100 to 0, with bands from 0
        /// downward, target -75 and value -35. Panels are docked in reverse order of being added,
        /// so panel1 takes the right edge first.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.groupBox1 = new GroupBox();
            this.tlPanelSettings = new TableLayoutPanel();
            this.chbShowScaleMarks = new C1CheckBox();
            this.label1 = new Label();
            this.cbPosition = new C1ComboBox();
            this.chbIsReversed = new C1CheckBox();
            this.chbShowScaleText = new C1CheckBox();
            this.chbShowValueText = new C1CheckBox();
            this.chbShowCaption = new C1CheckBox();
            this.splitter1 = new Splitter();
            this.tlPanelGauges = new TableLayoutPanel();
            this.c1BulletGraph1 = new C1BulletGraph();
            this.c1BulletGraph2 = new C1BulletGraph();
            this.c1BulletGraph3 = new C1BulletGraph();
            this.c1BulletGraph4 = new C1BulletGraph();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tlPanelSettings.SuspendLayout();
            ((ISupportInitialize)(this.chbShowScaleMarks)).BeginInit();
            ((ISupportInitialize)(this.cbPosition)).BeginInit();
            ((ISupportInitialize)(this.chbIsReversed)).BeginInit();
            ((ISupportInitialize)(this.chbShowScaleText)).BeginInit();
            ((ISupportInitialize)(this.chbShowValueText)).BeginInit();
            ((ISupportInitialize)(this.chbShowCaption)).BeginInit();
            this.tlPanelGauges.SuspendLayout();
            ((ISupportInitialize)(this.c1BulletGraph1)).BeginInit();
            ((ISupportInitialize)(this.c1BulletGraph2)).BeginInit();
            ((ISupportInitialize)(this.c1BulletGraph3)).BeginInit();
            ((ISupportInitialize)(this.c1BulletGraph4)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Location = new Point(557, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(243, 450);
            this.panel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tlPanelSettings);
            this.groupBox1.Dock = DockStyle.Top;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(243, 227);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "C1BulletGraph";
            // 
            // tlPanelSettings
            // 
            this.tlPanelSettings.ColumnCount = 2;
            this.tlPanelSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tlPanelSettings.ColumnStyles.Add(new ColumnStyle());
            this.tlPanelSettings.Controls.Add(this.chbShowScaleMarks, 1, 1);
            this.tlPanelSettings.Controls.Add(this.label1, 0, 0);
            this.tlPanelSettings.Controls.Add(this.cbPosition, 1, 0);
            this.tlPanelSettings.Controls.Add(this.chbIsReversed, 1, 4);
            this.tlPanelSettings.Controls.Add(this.chbShowScaleText, 1, 2);
            this.tlPanelSettings.Controls.Add(this.chbShowValueText, 1, 3);
            this.tlPanelSettings.Controls.Add(this.chbShowCaption, 1, 5);
            this.tlPanelSettings.Dock = DockStyle.Fill;
            this.tlPanelSettings.Location = new Point(3, 16);
            this.tlPanelSettings.Name = "tlPanelSettings";
            this.tlPanelSettings.Padding = new Padding(0, 10, 0, 0);
            this.tlPanelSettings.RowCount = 6;
            this.tlPanelSettings.RowStyles.Add(new RowStyle());
            this.tlPanelSettings.RowStyles.Add(new RowStyle());
            this.tlPanelSettings.RowStyles.Add(new RowStyle());
            this.tlPanelSettings.RowStyles.Add(new RowStyle());
            this.tlPanelSettings.RowStyles.Add(new RowStyle());
            this.tlPanelSettings.RowStyles.Add(new RowStyle());
            this.tlPanelSettings.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlPanelSettings.Size = new Size(237, 208);
            this.tlPanelSettings.TabIndex = 0;
            // 
            // chbShowScaleMarks
            // 
            this.chbShowScaleMarks.BorderStyle = BorderStyle.None;
            this.chbShowScaleMarks.Dock = DockStyle.Fill;
            this.chbShowScaleMarks.Location = new Point(103, 37);
            this.chbShowScaleMarks.Name = "chbShowScaleMarks";
            this.chbShowScaleMarks.Size = new Size(131, 24);
            this.chbShowScaleMarks.TabIndex = 6;
            this.chbShowScaleMarks.Text = "Show scale marks";
            this.chbShowScaleMarks.UseVisualStyleBackColor = true;
            this.chbShowScaleMarks.Value = null;
            this.chbShowScaleMarks.CheckedChanged += new EventHandler(this.chbShowScaleMarks_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new Size(85, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Caption position:";
            // 
            // cbPosition
            // 
            this.cbPosition.AllowSpinLoop = false;
            this.cbPosition.Dock = DockStyle.Fill;
            this.cbPosition.GapHeight = 0;
            this.cbPosition.ImagePadding = new Padding(0);
            this.cbPosition.ItemsDisplayMember = "";
            this.cbPosition.ItemsValueMember = "";
            this.cbPosition.Location = new Point(103, 13);
            this.cbPosition.Name = "cbPosition";
            this.cbPosition.Size = new Size(131, 18);
            this.cbPosition.TabIndex = 4;
            this.cbPosition.Tag = null;
            this.cbPosition.SelectedItemChanged += new EventHandler(this.cbPosition_SelectedItemChanged);
            // 
            // chbIsReversed
            // 
            this.chbIsReversed.BorderStyle = BorderStyle.None;
            this.chbIsReversed.Dock = DockStyle.Fill;
            this.chbIsReversed.Location = new Point(103, 127);
            this.chbIsReversed.Name = "chbIsReversed";
            this.chbIsReversed.Size = new Size(131, 24);
            this.chbIsReversed.TabIndex = 3;
            this.chbIsReversed.Text = "Is reversed";
            this.chbIsReversed.UseVisualStyleBackColor = true;
            this.chbIsReversed.Value = null;
            this.chbIsReversed.CheckedChanged += new EventHandler(this.chbIsReversed_CheckedChanged);
            // 
            // chbShowScaleText
            // 
            this.chbShowScaleText.BorderStyle = BorderStyle.None;
            this.chbShowScaleText.Dock = DockStyle.Fill;
            this.chbShowScaleText.Location = new Point(103, 67);
            this.chbShowScaleText.Name = "chbShowScaleText";
            this.chbShowScaleText.Size = new Size(131, 24);
            this.chbShowScaleText.TabIndex = 2;
            this.chbShowScaleText.Text = "Show scale text";
            this.chbShowScaleText.UseVisualStyleBackColor = true;
            this.chbShowScaleText.Value = null;
            this.chbShowScaleText.CheckedChanged += new EventHandler(this.chbShowScaleText_CheckedChanged);
            // 
            // chbShowValueText
            // 
            this.chbShowValueText.BorderStyle = BorderStyle.None;
            this.chbShowValueText.Dock = DockStyle.Fill;
            this.chbShowValueText.Location = new Point(103, 97);
            this.chbShowValueText.Name = "chbShowValueText";
            this.chbShowValueText.Size = new Size(131, 24);
            this.chbShowValueText.TabIndex = 1;
            this.chbShowValueText.Text = "Show value text";
            this.chbShowValueText.UseVisualStyleBackColor = true;
            this.chbShowValueText.Value = null;
            this.chbShowValueText.CheckedChanged += new EventHandler(this.chbShowValueText_CheckedChanged);
            // 
            // chbShowCaption
            // 
            this.chbShowCaption.BorderStyle = BorderStyle.None;
            this.chbShowCaption.Dock = DockStyle.Top;
            this.chbShowCaption.Location = new Point(103, 157);
            this.chbShowCaption.Name = "chbShowCaption";
            this.chbShowCaption.Size = new Size(131, 24);
            this.chbShowCaption.TabIndex = 0;
            this.chbShowCaption.Text = "Show caption";
            this.chbShowCaption.UseVisualStyleBackColor = true;
            this.chbShowCaption.Value = null;
            this.chbShowCaption.CheckedChanged += new EventHandler(this.chbShowCaption_CheckedChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = DockStyle.Right;
            this.splitter1.Location = new Point(554, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(3, 450);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // tlPanelGauges
            // 
            this.tlPanelGauges.ColumnCount = 6;
            this.tlPanelGauges.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.66667F));
            this.tlPanelGauges.Controls.Add(this.c1BulletGraph1, 0, 0);
            this.tlPanelGauges.Controls.Add(this.c1BulletGraph2, 0, 1);
            this.tlPanelGauges.Controls.Add(this.c1BulletGraph3, 1, 1);
            this.tlPanelGauges.Controls.Add(this.c1BulletGraph4, 2, 1);
            this.tlPanelGauges.Dock = DockStyle.Fill;
            this.tlPanelGauges.Location = new Point(0, 0);
            this.tlPanelGauges.Margin = new Padding(10);
            this.tlPanelGauges.Name = "tlPanelGauges";
            this.tlPanelGauges.RowCount = 4;
            this.tlPanelGauges.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tlPanelGauges.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tlPanelGauges.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tlPanelGauges.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tlPanelGauges.Size = new Size(554, 450);
            this.tlPanelGauges.TabIndex = 2;
            // 
            // c1BulletGraph1
            // 
            this.tlPanelGauges.SetColumnSpan(this.c1BulletGraph1, 3);
            this.c1BulletGraph1.Dock = DockStyle.Fill;
            this.c1BulletGraph1.Location = new Point(3, 3);
            this.c1BulletGraph1.Name = "c1BulletGraph1";
            this.c1BulletGraph1.Origin = double.NaN;
            this.c1BulletGraph1.Size = new Size(270, 106);
            this.c1BulletGraph1.TabIndex = 0;
            this.c1BulletGraph1.Text = "c1BulletGraph1";
            this.c1BulletGraph1.Value = 50D;
            // 
            // c1BulletGraph2
            // 
            this.c1BulletGraph2.Dock = DockStyle.Fill;
            this.c1BulletGraph2.Location = new Point(3, 115);
            this.c1BulletGraph2.Name = "c1BulletGraph2";
            this.c1BulletGraph2.Orientation = C1GaugeOrientation.Vertical;
            this.c1BulletGraph2.Origin = double.NaN;
            this.tlPanelGauges.SetRowSpan(this.c1BulletGraph2, 3);
            this.c1BulletGraph2.Size = new Size(86, 332);
            this.c1BulletGraph2.TabIndex = 1;
            this.c1BulletGraph2.Text = "c1BulletGraph2";
            this.c1BulletGraph2.Value = 75D;
            // 
            // c1BulletGraph3
            // 
            this.c1BulletGraph3.Bad.To = -7D;
            this.c1BulletGraph3.Dock = DockStyle.Fill;
            this.c1BulletGraph3.Good.From = -7D;
            this.c1BulletGraph3.Good.To = 20D;
            this.c1BulletGraph3.Location = new Point(95, 115);
            this.c1BulletGraph3.Maximum = 40D;
            this.c1BulletGraph3.Minimum = -40D;
            this.c1BulletGraph3.Name = "c1BulletGraph3";
            this.c1BulletGraph3.Orientation = C1GaugeOrientation.Vertical;
            this.tlPanelGauges.SetRowSpan(this.c1BulletGraph3, 3);
            this.c1BulletGraph3.Size = new Size(86, 332);
            this.c1BulletGraph3.TabIndex = 2;
            this.c1BulletGraph3.Target = 7D;
            this.c1BulletGraph3.Text = "c1BulletGraph3";
            this.c1BulletGraph3.Value = 28D;
            // 
            // c1BulletGraph4
            // 
            this.c1BulletGraph4.Bad.From = 0D;
            this.c1BulletGraph4.Bad.To = -25D;
            this.c1BulletGraph4.Dock = DockStyle.Fill;
            this.c1BulletGraph4.Good.From = 0D;
            this.c1BulletGraph4.Good.To = -80D;
            this.c1BulletGraph4.Location = new Point(187, 115);
            this.c1BulletGraph4.Maximum = 0D;
            this.c1BulletGraph4.Minimum = -100D;
            this.c1BulletGraph4.Name = "c1BulletGraph4";
            this.c1BulletGraph4.Orientation = C1GaugeOrientation.Vertical;
            this.tlPanelGauges.SetRowSpan(this.c1BulletGraph4, 3);
            this.c1BulletGraph4.Size = new Size(86, 332);
            this.c1BulletGraph4.TabIndex = 3;
            this.c1BulletGraph4.Target = -75D;
            this.c1BulletGraph4.Text = "c1BulletGraph4";
            this.c1BulletGraph4.Value = -35D;
            // 
            // C1GaugePreview
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tlPanelGauges);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Name = "C1GaugePreview";
            this.Size = new Size(800, 450);
            this.Load += new EventHandler(this.C1GaugePreview_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tlPanelSettings.ResumeLayout(false);
            this.tlPanelSettings.PerformLayout();
            ((ISupportInitialize)(this.chbShowScaleMarks)).EndInit();
            ((ISupportInitialize)(this.cbPosition)).EndInit();
            ((ISupportInitialize)(this.chbIsReversed)).EndInit();
            ((ISupportInitialize)(this.chbShowScaleText)).EndInit();
            ((ISupportInitialize)(this.chbShowValueText)).EndInit();
            ((ISupportInitialize)(this.chbShowCaption)).EndInit();
            this.tlPanelGauges.ResumeLayout(false);
            ((ISupportInitialize)(this.c1BulletGraph1)).EndInit();
            ((ISupportInitialize)(this.c1BulletGraph2)).EndInit();
            ((ISupportInitialize)(this.c1BulletGraph3)).EndInit();
            ((ISupportInitialize)(this.c1BulletGraph4)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
