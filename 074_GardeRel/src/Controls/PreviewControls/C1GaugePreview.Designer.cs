namespace GardeRel.Controls.PreviewControls
{
    partial class C1GaugePreview
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tlPanelSettings;
        private C1.Win.Input.C1CheckBox chbShowScaleMarks;
        private System.Windows.Forms.Label label1;
        private C1.Win.Input.C1ComboBox cbPosition;
        private C1.Win.Input.C1CheckBox chbIsReversed;
        private C1.Win.Input.C1CheckBox chbShowScaleText;
        private C1.Win.Input.C1CheckBox chbShowValueText;
        private C1.Win.Input.C1CheckBox chbShowCaption;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TableLayoutPanel tlPanelGauges;
        private C1.Win.Gauge.C1BulletGraph c1BulletGraph1;
        private C1.Win.Gauge.C1BulletGraph c1BulletGraph2;
        private C1.Win.Gauge.C1BulletGraph c1BulletGraph3;
        private C1.Win.Gauge.C1BulletGraph c1BulletGraph4;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tlPanelSettings = new System.Windows.Forms.TableLayoutPanel();
            this.chbShowScaleMarks = new C1.Win.Input.C1CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbPosition = new C1.Win.Input.C1ComboBox();
            this.chbIsReversed = new C1.Win.Input.C1CheckBox();
            this.chbShowScaleText = new C1.Win.Input.C1CheckBox();
            this.chbShowValueText = new C1.Win.Input.C1CheckBox();
            this.chbShowCaption = new C1.Win.Input.C1CheckBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tlPanelGauges = new System.Windows.Forms.TableLayoutPanel();
            this.c1BulletGraph1 = new C1.Win.Gauge.C1BulletGraph();
            this.c1BulletGraph2 = new C1.Win.Gauge.C1BulletGraph();
            this.c1BulletGraph3 = new C1.Win.Gauge.C1BulletGraph();
            this.c1BulletGraph4 = new C1.Win.Gauge.C1BulletGraph();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tlPanelSettings.SuspendLayout();
            this.tlPanelGauges.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(557, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(243, 450);
            this.panel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tlPanelSettings);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(243, 227);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "C1BulletGraph";
            // 
            // tlPanelSettings
            // 
            this.tlPanelSettings.ColumnCount = 2;
            this.tlPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlPanelSettings.Controls.Add(this.chbShowScaleMarks, 1, 1);
            this.tlPanelSettings.Controls.Add(this.label1, 0, 0);
            this.tlPanelSettings.Controls.Add(this.cbPosition, 1, 0);
            this.tlPanelSettings.Controls.Add(this.chbIsReversed, 1, 4);
            this.tlPanelSettings.Controls.Add(this.chbShowScaleText, 1, 2);
            this.tlPanelSettings.Controls.Add(this.chbShowValueText, 1, 3);
            this.tlPanelSettings.Controls.Add(this.chbShowCaption, 1, 5);
            this.tlPanelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlPanelSettings.Location = new System.Drawing.Point(3, 16);
            this.tlPanelSettings.Name = "tlPanelSettings";
            this.tlPanelSettings.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.tlPanelSettings.RowCount = 6;
            this.tlPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlPanelSettings.Size = new System.Drawing.Size(237, 208);
            this.tlPanelSettings.TabIndex = 0;
            // 
            // chbShowScaleMarks
            // 
            this.chbShowScaleMarks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chbShowScaleMarks.Location = new System.Drawing.Point(103, 37);
            this.chbShowScaleMarks.Name = "chbShowScaleMarks";
            this.chbShowScaleMarks.Size = new System.Drawing.Size(131, 24);
            this.chbShowScaleMarks.TabIndex = 6;
            this.chbShowScaleMarks.Text = "Show scale marks";
            this.chbShowScaleMarks.Value = null;
            this.chbShowScaleMarks.CheckedChanged += new System.EventHandler(this.chbShowScaleMarks_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Caption position:";
            // 
            // cbPosition
            // 
            this.cbPosition.AllowSpinLoop = false;
            this.cbPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbPosition.GapHeight = 0;
            this.cbPosition.ItemsDisplayMember = "";
            this.cbPosition.ItemsValueMember = "";
            this.cbPosition.Location = new System.Drawing.Point(103, 13);
            this.cbPosition.Name = "cbPosition";
            this.cbPosition.Size = new System.Drawing.Size(131, 18);
            this.cbPosition.TabIndex = 4;
            this.cbPosition.Tag = null;
            this.cbPosition.SelectedItemChanged += new System.EventHandler(this.cbPosition_SelectedItemChanged);
            // 
            // chbIsReversed
            // 
            this.chbIsReversed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chbIsReversed.Location = new System.Drawing.Point(103, 127);
            this.chbIsReversed.Name = "chbIsReversed";
            this.chbIsReversed.Size = new System.Drawing.Size(131, 24);
            this.chbIsReversed.TabIndex = 3;
            this.chbIsReversed.Text = "Is reversed";
            this.chbIsReversed.Value = null;
            this.chbIsReversed.CheckedChanged += new System.EventHandler(this.chbIsReversed_CheckedChanged);
            // 
            // chbShowScaleText
            // 
            this.chbShowScaleText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chbShowScaleText.Location = new System.Drawing.Point(103, 67);
            this.chbShowScaleText.Name = "chbShowScaleText";
            this.chbShowScaleText.Size = new System.Drawing.Size(131, 24);
            this.chbShowScaleText.TabIndex = 2;
            this.chbShowScaleText.Text = "Show scale text";
            this.chbShowScaleText.Value = null;
            this.chbShowScaleText.CheckedChanged += new System.EventHandler(this.chbShowScaleText_CheckedChanged);
            // 
            // chbShowValueText
            // 
            this.chbShowValueText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chbShowValueText.Location = new System.Drawing.Point(103, 97);
            this.chbShowValueText.Name = "chbShowValueText";
            this.chbShowValueText.Size = new System.Drawing.Size(131, 24);
            this.chbShowValueText.TabIndex = 1;
            this.chbShowValueText.Text = "Show value text";
            this.chbShowValueText.Value = null;
            this.chbShowValueText.CheckedChanged += new System.EventHandler(this.chbShowValueText_CheckedChanged);
            // 
            // chbShowCaption
            // 
            this.chbShowCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.chbShowCaption.Location = new System.Drawing.Point(103, 157);
            this.chbShowCaption.Name = "chbShowCaption";
            this.chbShowCaption.Size = new System.Drawing.Size(131, 24);
            this.chbShowCaption.TabIndex = 0;
            this.chbShowCaption.Text = "Show caption";
            this.chbShowCaption.Value = null;
            this.chbShowCaption.CheckedChanged += new System.EventHandler(this.chbShowCaption_CheckedChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(554, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 450);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // tlPanelGauges
            // 
            this.tlPanelGauges.ColumnCount = 6;
            this.tlPanelGauges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlPanelGauges.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tlPanelGauges.Controls.Add(this.c1BulletGraph1, 0, 0);
            this.tlPanelGauges.Controls.Add(this.c1BulletGraph2, 0, 1);
            this.tlPanelGauges.Controls.Add(this.c1BulletGraph3, 1, 1);
            this.tlPanelGauges.Controls.Add(this.c1BulletGraph4, 2, 1);
            this.tlPanelGauges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlPanelGauges.Location = new System.Drawing.Point(0, 0);
            this.tlPanelGauges.Margin = new System.Windows.Forms.Padding(10);
            this.tlPanelGauges.Name = "tlPanelGauges";
            this.tlPanelGauges.RowCount = 4;
            this.tlPanelGauges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlPanelGauges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlPanelGauges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlPanelGauges.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlPanelGauges.Size = new System.Drawing.Size(554, 450);
            this.tlPanelGauges.TabIndex = 2;
            // 
            // c1BulletGraph1
            // 
            this.tlPanelGauges.SetColumnSpan(this.c1BulletGraph1, 3);
            this.c1BulletGraph1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1BulletGraph1.Location = new System.Drawing.Point(3, 3);
            this.c1BulletGraph1.Name = "c1BulletGraph1";
            this.c1BulletGraph1.Origin = double.NaN;
            this.c1BulletGraph1.Size = new System.Drawing.Size(270, 106);
            this.c1BulletGraph1.TabIndex = 0;
            this.c1BulletGraph1.Text = "c1BulletGraph1";
            this.c1BulletGraph1.Value = 50D;
            // 
            // c1BulletGraph2
            // 
            this.c1BulletGraph2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1BulletGraph2.Location = new System.Drawing.Point(3, 115);
            this.c1BulletGraph2.Name = "c1BulletGraph2";
            this.c1BulletGraph2.Orientation = C1.Win.Gauge.C1GaugeOrientation.Vertical;
            this.c1BulletGraph2.Origin = double.NaN;
            this.tlPanelGauges.SetRowSpan(this.c1BulletGraph2, 3);
            this.c1BulletGraph2.Size = new System.Drawing.Size(86, 332);
            this.c1BulletGraph2.TabIndex = 1;
            this.c1BulletGraph2.Text = "c1BulletGraph2";
            this.c1BulletGraph2.Value = 75D;
            // 
            // c1BulletGraph3
            // 
            this.c1BulletGraph3.Bad.To = -7D;
            this.c1BulletGraph3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1BulletGraph3.Good.From = -7D;
            this.c1BulletGraph3.Good.To = 20D;
            this.c1BulletGraph3.Location = new System.Drawing.Point(95, 115);
            this.c1BulletGraph3.Maximum = 40D;
            this.c1BulletGraph3.Minimum = -40D;
            this.c1BulletGraph3.Name = "c1BulletGraph3";
            this.c1BulletGraph3.Orientation = C1.Win.Gauge.C1GaugeOrientation.Vertical;
            this.tlPanelGauges.SetRowSpan(this.c1BulletGraph3, 3);
            this.c1BulletGraph3.Size = new System.Drawing.Size(86, 332);
            this.c1BulletGraph3.TabIndex = 2;
            this.c1BulletGraph3.Target = 7D;
            this.c1BulletGraph3.Text = "c1BulletGraph3";
            this.c1BulletGraph3.Value = 28D;
            // 
            // c1BulletGraph4
            // 
            this.c1BulletGraph4.Bad.From = 0D;
            this.c1BulletGraph4.Bad.To = -25D;
            this.c1BulletGraph4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1BulletGraph4.Good.From = 0D;
            this.c1BulletGraph4.Good.To = -80D;
            this.c1BulletGraph4.Location = new System.Drawing.Point(187, 115);
            this.c1BulletGraph4.Maximum = 0D;
            this.c1BulletGraph4.Minimum = -100D;
            this.c1BulletGraph4.Name = "c1BulletGraph4";
            this.c1BulletGraph4.Orientation = C1.Win.Gauge.C1GaugeOrientation.Vertical;
            this.tlPanelGauges.SetRowSpan(this.c1BulletGraph4, 3);
            this.c1BulletGraph4.Size = new System.Drawing.Size(86, 332);
            this.c1BulletGraph4.TabIndex = 3;
            this.c1BulletGraph4.Target = -75D;
            this.c1BulletGraph4.Text = "c1BulletGraph4";
            this.c1BulletGraph4.Value = -35D;
            // 
            // C1GaugePreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlPanelGauges);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Name = "C1GaugePreview";
            this.Size = new System.Drawing.Size(800, 450);
            this.Load += new System.EventHandler(this.C1GaugePreview_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tlPanelSettings.ResumeLayout(false);
            this.tlPanelSettings.PerformLayout();
            this.tlPanelGauges.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
