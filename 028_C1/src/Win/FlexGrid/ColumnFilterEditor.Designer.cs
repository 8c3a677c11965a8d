using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    partial class ColumnFilterEditor
    {
        private IContainer components;

        public ValueFilterEditor ValueFilterEditor;
        public ConditionFilterEditor ConditionFilterEditor;
        public ToolStrip MenuToolStrip;
        public ToolStripDropDownButton MenuFilters;
        private ColumnFilterMenuItem _mnuTextFilter;
        private ToolStripSplitButton _btnTextFilter;
        private ToolStripSplitButton _btnDateTimeFilter;
        private ToolStripSplitButton _btnNumericFilter;
        private ColumnFilterMenuItem _mnuValueFilter;
        private ToolStripButton _btnValueFilter;
        private ColumnFilterMenuItem _mnuEquals;
        private ColumnFilterMenuItem _mnuDoesNotEqual;
        private ToolStripSeparator _mnuSep1;
        private ColumnFilterMenuItem _mnuLessThanOrEqualTo;
        private ColumnFilterMenuItem _mnuLessThan;
        private ColumnFilterMenuItem _mnuGreaterThanOrEqualTo;
        private ColumnFilterMenuItem _mnuGreaterThan;
        private ToolStripSeparator _mnuSep2;
        private ColumnFilterMenuItem _mnuDoesNotContain;
        private ColumnFilterMenuItem _mnuContains;
        private ColumnFilterMenuItem _mnuBeginsWith;
        private ColumnFilterMenuItem _mnuEndsWith;
        private ColumnFilterMenuItem _mnuBetween;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColumnFilterEditor));
            MenuToolStrip = new ToolStrip();
            _mnuTextFilter = new ColumnFilterMenuItem();
            _btnTextFilter = new ToolStripSplitButton();
            _mnuEquals = new ColumnFilterMenuItem();
            _mnuDoesNotEqual = new ColumnFilterMenuItem();
            _mnuSep1 = new ToolStripSeparator();
            _mnuBeginsWith = new ColumnFilterMenuItem();
            _mnuEndsWith = new ColumnFilterMenuItem();
            _mnuContains = new ColumnFilterMenuItem();
            _mnuDoesNotContain = new ColumnFilterMenuItem();
            _mnuSep2 = new ToolStripSeparator();
            _mnuGreaterThan = new ColumnFilterMenuItem();
            _mnuGreaterThanOrEqualTo = new ColumnFilterMenuItem();
            _mnuLessThan = new ColumnFilterMenuItem();
            _mnuLessThanOrEqualTo = new ColumnFilterMenuItem();
            _mnuBetween = new ColumnFilterMenuItem();
            _btnDateTimeFilter = new ToolStripSplitButton();
            _btnNumericFilter = new ToolStripSplitButton();
            _mnuValueFilter = new ColumnFilterMenuItem();
            _btnValueFilter = new ToolStripButton();
            MenuFilters = new ToolStripDropDownButton();
            ConditionFilterEditor = new ConditionFilterEditor();
            ValueFilterEditor = new ValueFilterEditor();
            MenuToolStrip.SuspendLayout();
            SuspendLayout();
            //
            // MenuToolStrip
            //
            MenuToolStrip.Dock = DockStyle.Bottom;
            MenuToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            MenuToolStrip.Items.AddRange(new ToolStripItem[] { MenuFilters, _btnTextFilter, _btnValueFilter, _btnDateTimeFilter, _btnNumericFilter });
            MenuToolStrip.Location = new Point(0, 165);
            MenuToolStrip.Name = "MenuToolStrip";
            MenuToolStrip.Size = new Size(472, 27);
            MenuToolStrip.TabIndex = 2;
            //
            // _mnuTextFilter
            //
            _mnuTextFilter.AutoToolTip = false;
            _mnuTextFilter.Image = (Image)resources.GetObject("_btnTextFilter.Image");
            _mnuTextFilter.ImageTransparentColor = Color.Magenta;
            _mnuTextFilter.Name = "_btnTextFilter";
            _mnuTextFilter.Size = new Size(113, 24);
            _mnuTextFilter.Text = "Text &Filter";
            _mnuTextFilter.Click += _btnTextFilter_ButtonClick;
            _mnuTextFilter.DropDownItemClicked += _btnTextFilter_DropDownItemClicked;
            //
            // _btnTextFilter
            //
            _btnTextFilter.AutoToolTip = false;
            _btnTextFilter.Image = (Image)resources.GetObject("_btnTextFilter.Image");
            _btnTextFilter.ImageTransparentColor = Color.Magenta;
            _btnTextFilter.Name = "_btnTextFilter";
            _btnTextFilter.Size = new Size(113, 24);
            _btnTextFilter.Text = "Text &Filter";
            _btnTextFilter.ButtonClick += _btnTextFilter_ButtonClick;
            _btnTextFilter.DropDownItemClicked += _btnTextFilter_DropDownItemClicked;
            //
            // _mnuEquals
            //
            _mnuEquals.Name = "_mnuEquals";
            _mnuEquals.Size = new Size(252, 26);
            _mnuEquals.Tag = "1";
            _mnuEquals.Text = "&Equals...";
            //
            // _mnuDoesNotEqual
            //
            _mnuDoesNotEqual.Name = "_mnuDoesNotEqual";
            _mnuDoesNotEqual.Size = new Size(252, 26);
            _mnuDoesNotEqual.Tag = "2";
            _mnuDoesNotEqual.Text = "Does &Not Equal...";
            //
            // _mnuSep1
            //
            _mnuSep1.Name = "_mnuSep1";
            _mnuSep1.Size = new Size(249, 6);
            //
            // _mnuBeginsWith
            //
            _mnuBeginsWith.Name = "_mnuBeginsWith";
            _mnuBeginsWith.Size = new Size(252, 26);
            _mnuBeginsWith.Tag = "9";
            _mnuBeginsWith.Text = "Begins W&ith...";
            //
            // _mnuEndsWith
            //
            _mnuEndsWith.Name = "_mnuEndsWith";
            _mnuEndsWith.Size = new Size(252, 26);
            _mnuEndsWith.Tag = "10";
            _mnuEndsWith.Text = "Ends Wi&th...";
            //
            // _mnuContains
            //
            _mnuContains.Name = "_mnuContains";
            _mnuContains.Size = new Size(252, 26);
            _mnuContains.Tag = "7";
            _mnuContains.Text = "Cont&ains...";
            //
            // _mnuDoesNotContain
            //
            _mnuDoesNotContain.Name = "_mnuDoesNotContain";
            _mnuDoesNotContain.Size = new Size(252, 26);
            _mnuDoesNotContain.Tag = "8";
            _mnuDoesNotContain.Text = "&Does Not Contain...";
            //
            // _mnuSep2
            //
            _mnuSep2.Name = "_mnuSep2";
            _mnuSep2.Size = new Size(249, 6);
            //
            // _mnuGreaterThan
            //
            _mnuGreaterThan.Name = "_mnuGreaterThan";
            _mnuGreaterThan.Size = new Size(252, 26);
            _mnuGreaterThan.Tag = "3";
            _mnuGreaterThan.Text = "&Greater than...";
            //
            // _mnuGreaterThanOrEqualTo
            //
            _mnuGreaterThanOrEqualTo.Name = "_mnuGreaterThanOrEqualTo";
            _mnuGreaterThanOrEqualTo.Size = new Size(252, 26);
            _mnuGreaterThanOrEqualTo.Tag = "5";
            _mnuGreaterThanOrEqualTo.Text = "Greater than &or Equal to...";
            //
            // _mnuLessThan
            //
            _mnuLessThan.Name = "_mnuLessThan";
            _mnuLessThan.Size = new Size(252, 26);
            _mnuLessThan.Tag = "4";
            _mnuLessThan.Text = "&Less than...";
            //
            // _mnuLessThanOrEqualTo
            //
            _mnuLessThanOrEqualTo.Name = "_mnuLessThanOrEqualTo";
            _mnuLessThanOrEqualTo.Size = new Size(252, 26);
            _mnuLessThanOrEqualTo.Tag = "6";
            _mnuLessThanOrEqualTo.Text = "Less than or E&qual to...";
            //
            // _mnuBetween
            //
            _mnuBetween.Name = "_mnuBetween";
            _mnuBetween.Size = new Size(252, 26);
            _mnuBetween.Tag = "-1";
            _mnuBetween.Text = "Bet&ween...";
            //
            // _btnDateTimeFilter
            //
            _btnDateTimeFilter.AutoToolTip = false;
            _btnDateTimeFilter.Image = (Image)resources.GetObject("_btnDateTimeFilter.Image");
            _btnDateTimeFilter.ImageTransparentColor = Color.Magenta;
            _btnDateTimeFilter.Name = "_btnDateTimeFilter";
            _btnDateTimeFilter.Size = new Size(156, 24);
            _btnDateTimeFilter.Text = "Date/Time &Filter";
            _btnDateTimeFilter.Visible = false;
            _btnDateTimeFilter.ButtonClick += _btnTextFilter_ButtonClick;
            //
            // _btnNumericFilter
            //
            _btnNumericFilter.AutoToolTip = false;
            _btnNumericFilter.Image = (Image)resources.GetObject("_btnNumericFilter.Image");
            _btnNumericFilter.ImageTransparentColor = Color.Magenta;
            _btnNumericFilter.Name = "_btnNumericFilter";
            _btnNumericFilter.Size = new Size(141, 24);
            _btnNumericFilter.Text = "Numeric &Filter";
            _btnNumericFilter.Visible = false;
            _btnNumericFilter.ButtonClick += _btnTextFilter_ButtonClick;
            //
            // _btnValueFilter
            //
            _btnValueFilter.AutoToolTip = false;
            _btnValueFilter.Image = (Image)resources.GetObject("_btnValueFilter.Image");
            _btnValueFilter.ImageTransparentColor = Color.Magenta;
            _btnValueFilter.Name = "_btnValueFilter";
            _btnValueFilter.Size = new Size(107, 24);
            _btnValueFilter.Text = "&Value Filter";
            _btnValueFilter.Click += _btnValueFilter_Click;
            //
            // _mnuValueFilter
            //
            _mnuValueFilter.AutoToolTip = false;
            _mnuValueFilter.Image = (Image)resources.GetObject("_btnValueFilter.Image");
            _mnuValueFilter.ImageTransparentColor = Color.Magenta;
            _mnuValueFilter.Name = "_btnValueFilter";
            _mnuValueFilter.Size = new Size(107, 24);
            _mnuValueFilter.Text = "&Value Filter";
            _mnuValueFilter.Click += _btnValueFilter_Click;
            //
            // ConditionFilterEditor
            //
            ConditionFilterEditor.AutoSize = true;
            ConditionFilterEditor.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ConditionFilterEditor.Location = new Point(0, 10);
            ConditionFilterEditor.Margin = new Padding(0);
            ConditionFilterEditor.Name = "_conditionFilterEditor";
            ConditionFilterEditor.Size = new Size(288, 119);
            ConditionFilterEditor.TabIndex = 1;
            //
            // ValueFilterEditor
            //
            ValueFilterEditor.Dock = DockStyle.Fill;
            ValueFilterEditor.Location = new Point(0, 0);
            ValueFilterEditor.Margin = new Padding(2);
            ValueFilterEditor.Name = "ValueFilterEditor";
            ValueFilterEditor.Size = new Size(468, 165);
            ValueFilterEditor.TabIndex = 0;
            //
            // ColumnFilterEditor
            //
            AutoScaleDimensions = new SizeF(120f, 120f);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = true;
            Controls.Add(ConditionFilterEditor);
            Controls.Add(ValueFilterEditor);
            Controls.Add(MenuToolStrip);
            Margin = new Padding(2);
            Name = "ColumnFilterEditor";
            Size = new Size(472, 192);
            MenuToolStrip.ResumeLayout(false);
            MenuToolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
            //
            // MenuFilters
            //
            MenuFilters.DropDownItems.AddRange(new ToolStripItem[] { _mnuTextFilter, _mnuValueFilter });
            MenuFilters.Image = (Image)resources.GetObject("MenuFilters");
            MenuFilters.ImageTransparentColor = Color.Magenta;
            MenuFilters.Name = "MenuFilters";
            MenuFilters.Size = new Size(73, 22);
            MenuFilters.Text = "Filters";
        }
    }
}
