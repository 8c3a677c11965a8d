namespace GardeRel.Controls.ThemeTree.Editors
{
    partial class ThicknessSettingsControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            C1.Win.InputPanel.ColumnDefinition columnDefinition1 = new C1.Win.InputPanel.ColumnDefinition();
            C1.Win.InputPanel.ColumnDefinition columnDefinition2 = new C1.Win.InputPanel.ColumnDefinition();
            C1.Win.InputPanel.ColumnDefinition columnDefinition3 = new C1.Win.InputPanel.ColumnDefinition();
            C1.Win.InputPanel.ColumnDefinition columnDefinition4 = new C1.Win.InputPanel.ColumnDefinition();
            C1.Win.InputPanel.ColumnDefinition columnDefinition5 = new C1.Win.InputPanel.ColumnDefinition();
            C1.Win.InputPanel.ColumnDefinition columnDefinition6 = new C1.Win.InputPanel.ColumnDefinition();
            C1.Win.InputPanel.RowDefinition rowDefinition1 = new C1.Win.InputPanel.RowDefinition();
            C1.Win.InputPanel.RowDefinition rowDefinition2 = new C1.Win.InputPanel.RowDefinition();
            C1.Win.InputPanel.RowDefinition rowDefinition3 = new C1.Win.InputPanel.RowDefinition();
            C1.Win.InputPanel.RowDefinition rowDefinition4 = new C1.Win.InputPanel.RowDefinition();
            C1.Win.InputPanel.RowDefinition rowDefinition5 = new C1.Win.InputPanel.RowDefinition();
            C1.Win.InputPanel.RowDefinition rowDefinition6 = new C1.Win.InputPanel.RowDefinition();
            this.galdaZoPanel1 = new C1.Win.InputPanel.GaldaZoPanel();
            this.inputGridPanel1 = new C1.Win.InputPanel.InputGridPanel();
            this.cbAll = new C1.Win.InputPanel.InputCheckBox();
            this.c1Label1 = new C1.Win.InputPanel.InputLabel();
            this.c1Label2 = new C1.Win.InputPanel.InputLabel();
            this.c1Label3 = new C1.Win.InputPanel.InputLabel();
            this.c1Label4 = new C1.Win.InputPanel.InputLabel();
            this.neLeft = new C1.Win.InputPanel.InputNumericBox();
            this.neRight = new C1.Win.InputPanel.InputNumericBox();
            this.neTop = new C1.Win.InputPanel.InputNumericBox();
            this.neBottom = new C1.Win.InputPanel.InputNumericBox();
            this.btnOk = new C1.Win.InputPanel.InputButton();
            ((System.ComponentModel.ISupportInitialize)(this.galdaZoPanel1)).BeginInit();
            this.SuspendLayout();
            // 
            // galdaZoPanel1
            // 
            this.galdaZoPanel1.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.galdaZoPanel1.Items.Add(this.inputGridPanel1);
            this.galdaZoPanel1.Location = new System.Drawing.Point(0, 0);
            this.galdaZoPanel1.Name = "galdaZoPanel1";
            this.galdaZoPanel1.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.galdaZoPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galdaZoPanel1.TabIndex = 0;
            // 
            // inputGridPanel1
            // 
            columnDefinition1.Width = 50;
            columnDefinition2.SizeType = System.Windows.Forms.SizeType.AutoSize;
            columnDefinition3.Width = 10;
            columnDefinition4.Width = 60;
            columnDefinition5.SizeType = System.Windows.Forms.SizeType.AutoSize;
            columnDefinition6.Width = 10;
            this.inputGridPanel1.ColumnDefinitions.Add(columnDefinition1);
            this.inputGridPanel1.ColumnDefinitions.Add(columnDefinition2);
            this.inputGridPanel1.ColumnDefinitions.Add(columnDefinition3);
            this.inputGridPanel1.ColumnDefinitions.Add(columnDefinition4);
            this.inputGridPanel1.ColumnDefinitions.Add(columnDefinition5);
            this.inputGridPanel1.ColumnDefinitions.Add(columnDefinition6);
            this.inputGridPanel1.Height = 150;
            this.inputGridPanel1.Items.Add(this.cbAll);
            this.inputGridPanel1.Items.Add(this.c1Label1);
            this.inputGridPanel1.Items.Add(this.c1Label2);
            this.inputGridPanel1.Items.Add(this.c1Label3);
            this.inputGridPanel1.Items.Add(this.c1Label4);
            this.inputGridPanel1.Items.Add(this.neLeft);
            this.inputGridPanel1.Items.Add(this.neRight);
            this.inputGridPanel1.Items.Add(this.neTop);
            this.inputGridPanel1.Items.Add(this.neBottom);
            this.inputGridPanel1.Items.Add(this.btnOk);
            this.inputGridPanel1.Name = "inputGridPanel1";
            rowDefinition1.SizeType = System.Windows.Forms.SizeType.Percent;
            rowDefinition2.SizeType = System.Windows.Forms.SizeType.Percent;
            rowDefinition3.SizeType = System.Windows.Forms.SizeType.Percent;
            rowDefinition4.SizeType = System.Windows.Forms.SizeType.Percent;
            rowDefinition5.SizeType = System.Windows.Forms.SizeType.Percent;
            rowDefinition6.SizeType = System.Windows.Forms.SizeType.Percent;
            this.inputGridPanel1.RowDefinitions.Add(rowDefinition1);
            this.inputGridPanel1.RowDefinitions.Add(rowDefinition2);
            this.inputGridPanel1.RowDefinitions.Add(rowDefinition3);
            this.inputGridPanel1.RowDefinitions.Add(rowDefinition4);
            this.inputGridPanel1.RowDefinitions.Add(rowDefinition5);
            this.inputGridPanel1.RowDefinitions.Add(rowDefinition6);
            this.inputGridPanel1.Width = 290;
            // 
            // cbAll
            // 
            this.cbAll.ColumnSpan = 5;
            this.cbAll.Name = "cbAll";
            this.cbAll.Text = "All";
            this.cbAll.Checked = true;
            this.cbAll.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            this.cbAll.CheckedChanged += new System.EventHandler(this.cbAll_CheckedChanged);
            // 
            // c1Label1
            // 
            this.c1Label1.HorizontalAlign = C1.Win.InputPanel.InputContentAlignment.Near;
            this.c1Label1.Name = "c1Label1";
            this.c1Label1.RowIndex = 1;
            this.c1Label1.Text = "Left:";
            this.c1Label1.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            // 
            // c1Label2
            // 
            this.c1Label2.HorizontalAlign = C1.Win.InputPanel.InputContentAlignment.Near;
            this.c1Label2.Name = "c1Label2";
            this.c1Label2.RowIndex = 2;
            this.c1Label2.Text = "Right:";
            this.c1Label2.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            // 
            // c1Label3
            // 
            this.c1Label3.ColumnIndex = 3;
            this.c1Label3.HorizontalAlign = C1.Win.InputPanel.InputContentAlignment.Near;
            this.c1Label3.Name = "c1Label3";
            this.c1Label3.RowIndex = 1;
            this.c1Label3.Text = "Top:";
            this.c1Label3.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            // 
            // c1Label4
            // 
            this.c1Label4.ColumnIndex = 3;
            this.c1Label4.HorizontalAlign = C1.Win.InputPanel.InputContentAlignment.Near;
            this.c1Label4.Name = "c1Label4";
            this.c1Label4.RowIndex = 2;
            this.c1Label4.Text = "Bottom:";
            this.c1Label4.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            // 
            // neLeft
            // 
            this.neLeft.ColumnIndex = 1;
            this.neLeft.DecimalPlaces = 0;
            this.neLeft.Format = "n";
            this.neLeft.Name = "neLeft";
            this.neLeft.RowIndex = 1;
            this.neLeft.Value = decimal.Zero;
            this.neLeft.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            this.neLeft.GotFocus += new System.EventHandler(this.ne_Enter);
            this.neLeft.ValueChanged += new System.EventHandler(this.ne_ValueChanged);
            // 
            // neRight
            // 
            this.neRight.ColumnIndex = 1;
            this.neRight.DecimalPlaces = 0;
            this.neRight.Format = "n";
            this.neRight.Name = "neRight";
            this.neRight.RowIndex = 2;
            this.neRight.Value = decimal.Zero;
            this.neRight.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            this.neRight.GotFocus += new System.EventHandler(this.ne_Enter);
            this.neRight.ValueChanged += new System.EventHandler(this.ne_ValueChanged);
            // 
            // neTop
            // 
            this.neTop.ColumnIndex = 4;
            this.neTop.DecimalPlaces = 0;
            this.neTop.Format = "n";
            this.neTop.Name = "neTop";
            this.neTop.RowIndex = 1;
            this.neTop.Value = decimal.Zero;
            this.neTop.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            this.neTop.GotFocus += new System.EventHandler(this.ne_Enter);
            this.neTop.ValueChanged += new System.EventHandler(this.ne_ValueChanged);
            // 
            // neBottom
            // 
            this.neBottom.ColumnIndex = 4;
            this.neBottom.DecimalPlaces = 0;
            this.neBottom.Format = "n";
            this.neBottom.Name = "neBottom";
            this.neBottom.RowIndex = 2;
            this.neBottom.Value = decimal.Zero;
            this.neBottom.VerticalAlign = C1.Win.InputPanel.InputContentAlignment.Center;
            this.neBottom.GotFocus += new System.EventHandler(this.ne_Enter);
            this.neBottom.ValueChanged += new System.EventHandler(this.ne_ValueChanged);
            // 
            // btnOk
            // 
            this.btnOk.ColumnIndex = 4;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.RowIndex = 4;
            this.btnOk.Text = "OK";
            // 
            // ThicknessSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.galdaZoPanel1);
            this.Name = "Form1";
            this.Text = "Form1";
            ((System.ComponentModel.ISupportInitialize)(this.galdaZoPanel1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private C1.Win.InputPanel.GaldaZoPanel galdaZoPanel1;
        private C1.Win.InputPanel.InputGridPanel inputGridPanel1;
        private C1.Win.InputPanel.InputCheckBox cbAll;
        private C1.Win.InputPanel.InputLabel c1Label1;
        private C1.Win.InputPanel.InputLabel c1Label2;
        private C1.Win.InputPanel.InputLabel c1Label3;
        private C1.Win.InputPanel.InputLabel c1Label4;
        private C1.Win.InputPanel.InputNumericBox neLeft;
        private C1.Win.InputPanel.InputNumericBox neRight;
        private C1.Win.InputPanel.InputNumericBox neTop;
        private C1.Win.InputPanel.InputNumericBox neBottom;
        private C1.Win.InputPanel.InputButton btnOk;
    }
}
