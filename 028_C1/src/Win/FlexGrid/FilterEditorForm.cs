/*
 * Shows a borderless popup under a grid cell that hosts the editor control supplied by a column
 * filter, with Apply, Clear and Cancel buttons in a bottom toolstrip. Show styles the form from
 * the grid's FilterEditor style, adds and sizes the editor, places the popup inside the screen's
 * working area and shows it modeless, owned by the grid. Apply and Clear set DialogResult to OK
 * before closing. On closing, the grid's ApplyFilters runs only for an OK result from a form that
 * was activated. Losing activation closes the form asynchronously unless the editor asks to stay
 * open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Localization;
using SmartAssembly.Attributes;
using ToolStripRenderer = System.Windows.Forms.ToolStripRenderer;
using RightToLeft = System.Windows.Forms.RightToLeft;
using C1.Win.FlexGrid.Util;
using System.Drawing.Design;
using XpTheme = C1.Win.FlexGrid.Util.XpTheme;

namespace C1.Win.FlexGrid
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class FilterEditorForm : Form
	{
		#region Fields

		private const int MARGIN = 2;
		private IC1ColumnFilter _filter;
		private IC1ColumnFilterEditor _editor;
		private C1FlexGridBase _owner;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip _toolStrip;
		private System.Windows.Forms.ToolStripButton _btnClearFilter;
		private System.Windows.Forms.ToolStripButton _btnApplyFilter;
		private System.Windows.Forms.ToolStripButton _btnCancel;
		private bool _closeOnDeactivation = true;

		/// <summary>
		/// Starts true, turns false in OnActivated and back to true in OnClosed; GridFilterHandler
		/// reads it so a second popup is not opened while one is showing.
		/// </summary>
		internal bool IsClosed { get; private set; } = true;

		#endregion

		#region Constructor

		public FilterEditorForm()
		{
			InitializeComponent();

			KeyPreview = true;
			_toolStrip.Renderer = new ColumnFilterMenuRenderer();
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Returns Cancel without showing anything when the filter has no editor. Otherwise it
		/// returns OK as soon as the modeless form is shown, so the result says nothing about
		/// whether the user later applied the filter.
		/// </summary>
		public DialogResult Show(C1FlexGridBase grid, int columnIndex, Rectangle rc, IC1ColumnFilter filter)
		{
			var filterStyle = grid.Styles.FilterEditor;

			Font = filterStyle.Font;

			// Only a fully opaque back color is copied; a style color with any transparency leaves
			// the form's own background.
			if (filterStyle.BackColor.A == 255)
				BackColor = filterStyle.BackColor;

			ForeColor = filterStyle.ForeColor;

			RightToLeft = grid.RightToLeft;
			RightToLeftLayout = RightToLeft == RightToLeft.Yes;

			_btnApplyFilter.ForeColor = filterStyle.ForeColor;
			_btnClearFilter.ForeColor = filterStyle.ForeColor;
			_btnCancel.ForeColor = filterStyle.ForeColor;

			StringsManager.LocalizeControl(typeof(RuntimeStrings), this, typeof(FilterEditorForm), RuntimeStrings.GetCultureByLanguage(grid));

			_owner = grid;
			_filter = filter;
			_editor = filter.GetEditor();

			if (_editor == null)
				return DialogResult.Cancel;

			Control editor = _editor as Control;

			Controls.Add(editor);

			_toolStrip.Font = Font;
			_editor.Initialize(grid, columnIndex, filter);

			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;

			// Width only grows, to fit the editor plus a 2-pixel margin on each side, while height
			// is recomputed every time: an editor 200 high with the 27-high toolstrip gives 200 +
			// 27 + 4 = 231.
			Width = Math.Max(Width, editor.Width + MARGIN * 2);
			Height = editor.Height + _toolStrip.Height + MARGIN * 2;

			editor.Location = new Point(MARGIN, MARGIN);

			Rectangle screenBounds = Screen.FromControl(grid).WorkingArea;
			// The popup's right edge lines up with the cell's right edge unless that would start
			// it left of the cell, and its top overlaps the cell's bottom by one pixel: cell X
			// 100, Right 180, form width 322 gives X = max(100, -142) = 100.
			Point p = new Point(Math.Max(rc.X, rc.Right - base.Width), rc.Bottom - 1);

			// If the popup would run past the bottom of the working area it flips above the cell,
			// and if it would run past the right edge it is shifted left; the top and left edges
			// are not checked.
			if (p.Y + Height > screenBounds.Bottom)
				p.Y = rc.Y - Height;
			if (p.X + Width > screenBounds.Right)
				p.X = screenBounds.Right - Width;

			Location = p;

			editor.Focus();

			Show(grid);

			return DialogResult.OK;
		}

		#endregion

		//-----------------------------------------------------------------------------

		#region Event handlers

		protected override void OnPaint(PaintEventArgs e)
		{
			// With a grid theme the default painting is used; otherwise a header background is
			// drawn over the client area inflated by 10 pixels on every side, so the drawn edges
			// lie outside the visible area.
			C1FlexGrid fg = _owner as C1FlexGrid;
			if (fg != null && fg.Theme != null)
			{
				base.OnPaint(e);
				return;
			}

			Rectangle rc = ClientRectangle;
			rc.Inflate(10, 10);

			XpTheme.DrawHeader(e.Graphics, rc, SystemBrushes.Control, default(Border3DStyle), 1, false, false);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			_toolStrip.Font = Font;

			base.OnFontChanged(e);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				var cp = base.CreateParams;
				// add drop shadow (XP or higher)
				cp.ClassStyle |= 0x20000; // CS_DROPSHADOW
				return cp;
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			((Control)_editor).Focus();
			IsClosed = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// couldn't find the Drop Shadow cause of closing the form after context menu is shown (VB-24936)
			// so adding one more condition if the call of the OnDeactivate() method was caused by closing the context menu
			// (due to the context menu is called when performing selection in the MultiSelect editor). And won't close the filter window in this.
			// If we had a drop shadow, this call of the OnDeactivate() method could be avoided.
			if (!_editor.KeepFormOpen && _closeOnDeactivation && MouseButtons != MouseButtons.Middle)
			{
				// Close is posted with BeginInvoke so it runs after the deactivation handling
				// finishes, not inside it; holding the middle mouse button keeps the form open.
				BeginInvoke(new Action(() => Close()));
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			// Escape and deactivation close without setting OK, and Cancel sets Cancel, so those
			// paths skip ApplyFilters; the grid is repainted on every close.
			if (!e.Cancel && DialogResult == DialogResult.OK && !IsClosed)
			{
				_owner.ApplyFilters();
			}

			_owner.Invalidate();
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			IsClosed = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Handled)
			{
				return;
			}

			switch (e.KeyCode)
			{
				case Keys.Enter:
					// Enter goes through the same path as the Apply button, including validation,
					// while Escape closes without an OK result.
					_btnApplyFilter_Click(this, EventArgs.Empty);
					break;
				case Keys.Escape:
					Close();
					break;
			}
		}

		protected override void OnRightToLeftLayoutChanged(EventArgs e)
		{
			// The flag is cleared only for the duration of the base call, so a deactivation raised
			// while the layout changes does not close the form.
			_closeOnDeactivation = false;
			base.OnRightToLeftLayoutChanged(e);
			_closeOnDeactivation = true;
		}

		private void _btnApplyFilter_Click(object sender, EventArgs e)
		{
			// If validation fails the form stays open and the filter is untouched. Otherwise
			// ApplyChanges moves the editor's state into the filter, and the OK close then lets
			// OnClosing reapply the grid's filters.
			if (!Validate())
				return;

			_editor.ApplyChanges();

			DialogResult = DialogResult.OK;
			Close();
		}

		private void _btnClearFilter_Click(object sender, EventArgs e)
		{
			// Clear resets the filter itself, not the editor, and still closes with OK so the grid
			// reapplies filters using the reset filter.
			_filter.Reset();

			DialogResult = DialogResult.OK;
			Close();
		}

		private void _btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#endregion

		//-----------------------------------------------------------------------------

		#region Auto generated code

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
			this._toolStrip.Location = new System.Drawing.Point(0, 56);
			this._toolStrip.Name = "_toolStrip";
			this._toolStrip.Size = new System.Drawing.Size(322, 27);
			this._toolStrip.TabIndex = 2;
			this._toolStrip.Text = "toolStrip1";
			// 
			// _btnCancel
			// 
			this._btnCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this._btnCancel.AutoToolTip = false;
			this._btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("_btnCancel.Image")));
			this._btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(73, 24);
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
			this._btnClearFilter.Size = new System.Drawing.Size(63, 24);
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
			this._btnApplyFilter.Size = new System.Drawing.Size(68, 24);
			this._btnApplyFilter.Text = "&Apply";
			this._btnApplyFilter.Click += new System.EventHandler(this._btnApplyFilter_Click);
			// 
			// FilterEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(322, 83);
			this.Controls.Add(this._toolStrip);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximumSize = new System.Drawing.Size(550, 410);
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
}
