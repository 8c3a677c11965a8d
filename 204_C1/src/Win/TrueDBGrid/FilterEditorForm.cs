/*
 * A borderless popup form that hosts a column filter's editor control next to a grid cell, with
 * Apply, Clear and Cancel buttons. Show wires up the owner grid, column and filter, asks the
 * filter for its editor, sizes the form around that control and places it on screen near the cell.
 * When the form loses activation it closes as Cancel unless the editor asks to stay open. A close
 * with OK makes the owner reapply its filters, and every close repaints the owner. Show must run
 * before the form loads, since OnLoad and the handlers use the fields it sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.TrueDBGrid.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.TrueDBGrid
{
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(ApplyToMembers=true, Exclude =true)]

	#region FilterEditorForm

	internal class FilterEditorForm
		:
		Form
	{
		private IC1ColumnFilter _filter;
		private IC1ColumnFilterEditor _editor;
		private IGridBase _owner;
		private bool _closed;
		private int _columnIndex;
		private bool _hasTheme;

		private const int MARGIN = 2;

		private IContainer components;
		private ToolStrip _toolStrip;
		private ToolStripButton _btnClearFilter;
		private ToolStripButton _btnApplyFilter;
		private System.Windows.Forms.ToolStripButton _btnCancel;

		public FilterEditorForm()
		{
			InitializeComponent();
			this.KeyPreview = true;
		}

		public DialogResult Show(IGridBase owner, int columnIndex, Rectangle rc, IC1ColumnFilter filter)
		{
			// hook up owner and filter
			this.Font = owner.FilterEditorFont;
			Color col = owner.FilterEditorBackColor;
			// Only a fully opaque color replaces the default background.
			if (col.A == 255)
			{
				this.BackColor = col;
			}

	        this.RightToLeft = owner.RightToLeft;
	        StringsManager.LocalizeControl(typeof(Strings), this, this.GetType());
			_columnIndex = columnIndex;
			_owner = owner;
			_filter = filter;

			// hook up editor
			_editor = filter.GetEditor();
			// With no editor the form is never shown and the result is Cancel.
			if (_editor == null)
				return DialogResult.Cancel;
			_toolStrip.Font = this.Font;
			_editor.Initialize(owner, columnIndex, filter);
			Control ctl = _editor as Control;
			this.Controls.Add(ctl);
			// Width fits the editor plus a margin on each side but never drops below the current
			// width. For example, a 300x200 editor and a 25-pixel tool strip give width max(420,
			// 304) = 420 and height 229.
			this.Width = Math.Max(this.Width, ctl.Width + 2 * MARGIN);
			this.Height = ctl.Height + _toolStrip.Height + 2 * MARGIN;
			ctl.Location = new Point(MARGIN, MARGIN);

			// position us
			Rectangle rcS = Screen.FromControl(owner.Window).Bounds;
			// Right-aligns the form with the cell but keeps it from starting left of the cell. For
			// a cell spanning X 100 to 160 and a 420-wide form, X = max(100, -260) = 100.
			Point pt = new Point(
				Math.Max(rc.X, rc.Right - this.Width),
				rc.Bottom);
			// If the form would run past the screen bottom it flips above the cell; if it would
			// pass the right edge it shifts left.
			if (pt.Y + this.Height > rcS.Bottom)
				pt.Y = rc.Y - this.Height;
			if (pt.X + this.Width > rcS.Right)
				pt.X = rcS.Right - this.Width;
			this.Location = pt;

			ctl.Focus();
			this.Show(owner.Window);
			return DialogResult.OK;
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _hasTheme = _owner.ApplyThemeToControl(this);
            if (_hasTheme)
            {
                this.BackColor = _owner.FilterEditorBackColor;
                this.Font = _owner.FilterEditorFont;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Inflating the rectangle pushes the header's edges outside the client area.
            if (!_hasTheme)
            {
                var rc = ClientRectangle;
                rc.Inflate(10, 10);
                Util.XpTheme.DrawHeader(e.Graphics, rc, SystemBrushes.Control, default(Border3DStyle), 1, false);
            }
            base.OnPaint(e);
        }

		protected override void OnFontChanged(EventArgs e)
		{
			_toolStrip.Font = this.Font;

			base.OnFontChanged(e);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ClassStyle |= 0x20000; // CS_DROPSHADOW
				return cp;
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			// Allows focus to move even when validation fails, and re-arms the one-time filter
			// apply in OnClosing.
			this.AutoValidate = AutoValidate.EnableAllowFocusChange;
			((Control)_editor).Focus();
			_closed = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (!_editor.KeepFormOpen)
			{
				// Validation is disabled so that invalid input cannot block closing.
				this.AutoValidate = AutoValidate.Disable;
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);

			// apply changes
			if (!e.Cancel && this.DialogResult == DialogResult.OK && !_closed)
			{
				_owner.ApplyFilters();
				_closed = true;
			}

			// update UI
			_owner.Invalidate();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			bool handled = e.Handled;
			if (!handled)
			{
				switch (e.KeyCode)
				{
					case Keys.Enter:
						// Enter acts like Apply. Escape closes without setting DialogResult, so it
						// reapplies filters only if OK was already set.
						_btnApplyFilter_Click(this, EventArgs.Empty);
						break;

					case Keys.Escape:
						this.Close();
						break;
				}
			}
		}

		private void _btnApplyFilter_Click(object sender, EventArgs e)
		{
			// copy results back to our object
			if (this.Validate())
			{
				_editor.ApplyChanges();
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void _btnClearFilter_Click(object sender, EventArgs e)
		{
			// Clearing closes the form as OK so that OnClosing reapplies the grid's filters
			// without this one.
			this.AutoValidate = AutoValidate.Disable;
			_filter.Reset();
			_owner.ColByIndex(_columnIndex).ResetFilterText();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _btnCancel_Click(object sender, EventArgs e)
		{
			this.AutoValidate = AutoValidate.Disable;
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditorForm));
			this._toolStrip = new System.Windows.Forms.ToolStrip();
			this._btnCancel = new System.Windows.Forms.ToolStripButton();
			this._btnClearFilter = new System.Windows.Forms.ToolStripButton();
			this._btnApplyFilter = new System.Windows.Forms.ToolStripButton();
			this._toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _toolStrip
			// 
			this._toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnCancel,
            this._btnClearFilter,
            this._btnApplyFilter});
			this._toolStrip.Location = new System.Drawing.Point(0, 53);
			this._toolStrip.Name = "_toolStrip";
			this._toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this._toolStrip.Size = new System.Drawing.Size(420, 25);
			this._toolStrip.TabIndex = 2;
			this._toolStrip.Text = "toolStrip1";
			// 
			// _btnCancel
			// 
			this._btnCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this._btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("_btnCancel.Image")));
			this._btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(70, 22);
			this._btnCancel.Text = "&Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _btnClearFilter
			// 
			this._btnClearFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this._btnClearFilter.AutoToolTip = false;
			this._btnClearFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnClearFilter.Image")));
			this._btnClearFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnClearFilter.Margin = new System.Windows.Forms.Padding(4, 1, 0, 2);
			this._btnClearFilter.Name = "_btnClearFilter";
			this._btnClearFilter.Size = new System.Drawing.Size(60, 22);
			this._btnClearFilter.Text = "C&lear";
			this._btnClearFilter.Click += new System.EventHandler(this._btnClearFilter_Click);
			// 
			// _btnApplyFilter
			// 
			this._btnApplyFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this._btnApplyFilter.AutoToolTip = false;
			this._btnApplyFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnApplyFilter.Image")));
			this._btnApplyFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnApplyFilter.Name = "_btnApplyFilter";
			this._btnApplyFilter.Size = new System.Drawing.Size(63, 22);
			this._btnApplyFilter.Text = "&Apply";
			this._btnApplyFilter.Click += new System.EventHandler(this._btnApplyFilter_Click);
			// 
			// FilterEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(420, 78);
			this.Controls.Add(this._toolStrip);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "FilterEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this._toolStrip.ResumeLayout(false);
			this._toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
	#endregion
}
