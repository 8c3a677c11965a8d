namespace C1.Win.TrueDBGrid
{
    partial class ColumnFilterEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer components = null;
        private global::C1.Win.TrueDBGrid.ValueFilterEditor _valueFilterEditor;
        private global::C1.Win.TrueDBGrid.ConditionFilterEditor _conditionFilterEditor;
        private global::System.Windows.Forms.ToolStrip _toolStrip;
        private global::System.Windows.Forms.ToolStripSplitButton _btnTextFilter;
        private global::System.Windows.Forms.ToolStripSplitButton _btnDateTimeFilter;
        private global::System.Windows.Forms.ToolStripSplitButton _btnNumericFilter;
        private global::System.Windows.Forms.ToolStripButton _btnValueFilter;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuEquals;

        private global::System.Windows.Forms.ToolStripMenuItem _mnuBetween;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuDoesNotEqual;
        private global::System.Windows.Forms.ToolStripSeparator _mnuSep1;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuLessThanOrEqualTo;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuLessThan;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuGreaterThanOrEqualTo;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuGreaterThan;
        private global::System.Windows.Forms.ToolStripSeparator _mnuSep2;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuDoesNotContain;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuContains;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuBeginsWith;
        private global::System.Windows.Forms.ToolStripMenuItem _mnuEndsWith;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnFilterEditor));
            this._toolStrip = new global::System.Windows.Forms.ToolStrip();
            this._btnTextFilter = new global::System.Windows.Forms.ToolStripSplitButton();
            this._mnuEquals = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuDoesNotEqual = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuSep1 = new global::System.Windows.Forms.ToolStripSeparator();
            this._mnuBeginsWith = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuEndsWith = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuContains = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuDoesNotContain = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuSep2 = new global::System.Windows.Forms.ToolStripSeparator();
            this._mnuGreaterThan = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuGreaterThanOrEqualTo = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuLessThan = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuLessThanOrEqualTo = new global::System.Windows.Forms.ToolStripMenuItem();
            this._mnuBetween = new global::System.Windows.Forms.ToolStripMenuItem();
            this._btnDateTimeFilter = new global::System.Windows.Forms.ToolStripSplitButton();
            this._btnNumericFilter = new global::System.Windows.Forms.ToolStripSplitButton();
            this._btnValueFilter = new global::System.Windows.Forms.ToolStripButton();
            this._conditionFilterEditor = new global::C1.Win.TrueDBGrid.ConditionFilterEditor();
            this._valueFilterEditor = new global::C1.Win.TrueDBGrid.ValueFilterEditor();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Dock = global::System.Windows.Forms.DockStyle.Bottom;
            this._toolStrip.GripStyle = global::System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this._btnTextFilter,
            this._btnDateTimeFilter,
            this._btnNumericFilter,
            this._btnValueFilter});
            this._toolStrip.Location = new global::System.Drawing.Point(0, 169);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.RenderMode = global::System.Windows.Forms.ToolStripRenderMode.System;
            this._toolStrip.Size = new global::System.Drawing.Size(489, 25);
            this._toolStrip.TabIndex = 2;
            // 
            // _btnTextFilter
            // 
            this._btnTextFilter.AutoToolTip = false;
            this._btnTextFilter.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this._mnuEquals,
            this._mnuDoesNotEqual,
            this._mnuSep1,
            this._mnuBeginsWith,
            this._mnuEndsWith,
            this._mnuContains,
            this._mnuDoesNotContain,
            this._mnuSep2,
            this._mnuGreaterThan,
            this._mnuGreaterThanOrEqualTo,
            this._mnuLessThan,
            this._mnuLessThanOrEqualTo,
            this._mnuBetween});
            this._btnTextFilter.Image = ((global::System.Drawing.Image)(resources.GetObject("_btnTextFilter.Image")));
            this._btnTextFilter.ImageTransparentColor = global::System.Drawing.Color.Magenta;
            this._btnTextFilter.Name = "_btnTextFilter";
            this._btnTextFilter.Size = new global::System.Drawing.Size(106, 22);
            this._btnTextFilter.Text = "Text &Filter";
            this._btnTextFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            this._btnTextFilter.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._btnTextFilter_DropDownItemClicked);
            // 
            // _mnuEquals
            // 
            this._mnuEquals.Name = "_mnuEquals";
            this._mnuEquals.Size = new global::System.Drawing.Size(249, 22);
            this._mnuEquals.Tag = "1";
            this._mnuEquals.Text = "&Equals...";
            // 
            // _mnuDoesNotEqual
            // 
            this._mnuDoesNotEqual.Name = "_mnuDoesNotEqual";
            this._mnuDoesNotEqual.Size = new global::System.Drawing.Size(249, 22);
            this._mnuDoesNotEqual.Tag = "2";
            this._mnuDoesNotEqual.Text = "Does &Not Equal...";
            // 
            // _mnuSep1
            // 
            this._mnuSep1.Name = "_mnuSep1";
            this._mnuSep1.Size = new global::System.Drawing.Size(246, 6);
            // 
            // _mnuBeginsWith
            // 
            this._mnuBeginsWith.Name = "_mnuBeginsWith";
            this._mnuBeginsWith.Size = new global::System.Drawing.Size(249, 22);
            this._mnuBeginsWith.Tag = "9";
            this._mnuBeginsWith.Text = "Begins W&ith...";
            // 
            // _mnuEndsWith
            // 
            this._mnuEndsWith.Name = "_mnuEndsWith";
            this._mnuEndsWith.Size = new global::System.Drawing.Size(249, 22);
            this._mnuEndsWith.Tag = "10";
            this._mnuEndsWith.Text = "Ends Wi&th...";
            // 
            // _mnuContains
            // 
            this._mnuContains.Name = "_mnuContains";
            this._mnuContains.Size = new global::System.Drawing.Size(249, 22);
            this._mnuContains.Tag = "7";
            this._mnuContains.Text = "Cont&ains...";
            // 
            // _mnuDoesNotContain
            // 
            this._mnuDoesNotContain.Name = "_mnuDoesNotContain";
            this._mnuDoesNotContain.Size = new global::System.Drawing.Size(249, 22);
            this._mnuDoesNotContain.Tag = "8";
            this._mnuDoesNotContain.Text = "&Does Not Contain...";
            // 
            // _mnuSep2
            // 
            this._mnuSep2.Name = "_mnuSep2";
            this._mnuSep2.Size = new global::System.Drawing.Size(246, 6);
            // 
            // _mnuGreaterThan
            // 
            this._mnuGreaterThan.Name = "_mnuGreaterThan";
            this._mnuGreaterThan.Size = new global::System.Drawing.Size(249, 22);
            this._mnuGreaterThan.Tag = "3";
            this._mnuGreaterThan.Text = "&Greater than...";
            // 
            // _mnuGreaterThanOrEqualTo
            // 
            this._mnuGreaterThanOrEqualTo.Name = "_mnuGreaterThanOrEqualTo";
            this._mnuGreaterThanOrEqualTo.Size = new global::System.Drawing.Size(249, 22);
            this._mnuGreaterThanOrEqualTo.Tag = "5";
            this._mnuGreaterThanOrEqualTo.Text = "Greater than &or Equal to...";
            // 
            // _mnuLessThan
            // 
            this._mnuLessThan.Name = "_mnuLessThan";
            this._mnuLessThan.Size = new global::System.Drawing.Size(249, 22);
            this._mnuLessThan.Tag = "4";
            this._mnuLessThan.Text = "&Less than...";
            // 
            // _mnuLessThanOrEqualTo
            // 
            this._mnuLessThanOrEqualTo.Name = "_mnuLessThanOrEqualTo";
            this._mnuLessThanOrEqualTo.Size = new global::System.Drawing.Size(249, 22);
            this._mnuLessThanOrEqualTo.Tag = "6";
            this._mnuLessThanOrEqualTo.Text = "Less than or E&qual to...";
            // 
            // _mnuBetween
            // 
            this._mnuBetween.Name = "_mnuBetween";
            this._mnuBetween.Size = new global::System.Drawing.Size(249, 22);
            this._mnuBetween.Tag = "-1";
            this._mnuBetween.Text = "Bet&ween...";
            // 
            // _btnDateTimeFilter
            // 
            this._btnDateTimeFilter.AutoToolTip = false;
            this._btnDateTimeFilter.Image = ((global::System.Drawing.Image)(resources.GetObject("_btnDateTimeFilter.Image")));
            this._btnDateTimeFilter.ImageTransparentColor = global::System.Drawing.Color.Magenta;
            this._btnDateTimeFilter.Name = "_btnDateTimeFilter";
            this._btnDateTimeFilter.Size = new global::System.Drawing.Size(145, 22);
            this._btnDateTimeFilter.Text = "Date/Time &Filter";
            this._btnDateTimeFilter.Visible = false;
            this._btnDateTimeFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            // 
            // _btnNumericFilter
            // 
            this._btnNumericFilter.AutoToolTip = false;
            this._btnNumericFilter.Image = ((global::System.Drawing.Image)(resources.GetObject("_btnNumericFilter.Image")));
            this._btnNumericFilter.ImageTransparentColor = global::System.Drawing.Color.Magenta;
            this._btnNumericFilter.Name = "_btnNumericFilter";
            this._btnNumericFilter.Size = new global::System.Drawing.Size(128, 22);
            this._btnNumericFilter.Text = "Numeric &Filter";
            this._btnNumericFilter.Visible = false;
            this._btnNumericFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            // 
            // _btnValueFilter
            // 
            this._btnValueFilter.AutoToolTip = false;
            this._btnValueFilter.Image = ((global::System.Drawing.Image)(resources.GetObject("_btnValueFilter.Image")));
            this._btnValueFilter.ImageTransparentColor = global::System.Drawing.Color.Magenta;
            this._btnValueFilter.Name = "_btnValueFilter";
            this._btnValueFilter.Size = new global::System.Drawing.Size(98, 22);
            this._btnValueFilter.Text = "&Value Filter";
            this._btnValueFilter.Click += new System.EventHandler(this._btnValueFilter_Click);
            // 
            // _conditionFilterEditor
            // 
            this._conditionFilterEditor.AutoSize = true;
            this._conditionFilterEditor.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._conditionFilterEditor.BackColor = global::System.Drawing.Color.Transparent;
            this._conditionFilterEditor.Location = new global::System.Drawing.Point(0, 10);
            this._conditionFilterEditor.Margin = new global::System.Windows.Forms.Padding(0);
            this._conditionFilterEditor.Name = "_conditionFilterEditor";
            this._conditionFilterEditor.Size = new global::System.Drawing.Size(391, 117);
            this._conditionFilterEditor.TabIndex = 1;
            // 
            // _valueFilterEditor
            // 
            this._valueFilterEditor.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._valueFilterEditor.Location = new global::System.Drawing.Point(0, 0);
            this._valueFilterEditor.Margin = new global::System.Windows.Forms.Padding(2);
            this._valueFilterEditor.Name = "_valueFilterEditor";
            this._valueFilterEditor.Size = new global::System.Drawing.Size(489, 169);
            this._valueFilterEditor.TabIndex = 0;
            // 
            // ColumnFilterEditor
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = global::System.Drawing.Color.Transparent;
            this.Controls.Add(this._conditionFilterEditor);
            this.Controls.Add(this._valueFilterEditor);
            this.Controls.Add(this._toolStrip);
            this.Margin = new global::System.Windows.Forms.Padding(2);
            this.Name = "ColumnFilterEditor";
            this.Size = new global::System.Drawing.Size(489, 194);
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
