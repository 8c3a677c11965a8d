using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	/// <summary>Base class for glpyh forms within Report designer.</summary>
	/// <remarks>Do not modify until absolutely necessary (e.g. new design comes).
	/// Wherever possible please put your changes to derived classes
	/// and as less as possible changes in this file.</remarks>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	class DropDownFormBase : ToolFormBase
	{

		#region ** Construction
		/// <summary>Creates a new form.</summary>
		public DropDownFormBase()
			: base()
		{
 			InitializeComponent();
		}

		#endregion ** Construction

		#region ** Updating   locked only

		/// <summary>
		/// Nesting depth of BeginUpdate/EndUpdate calls. While it is above zero, SetValue ignores
		/// writes, so values pushed into controls during a refresh are not written back to the
		/// glyph.
		/// </summary>
		private int _lockCount;

		/// <summary>Begins update.<seealso cref="EndUpdate"/></summary>
		protected virtual void BeginUpdate()
		{ _lockCount++; }

		/// <summary>Ends update.<seealso cref="BeginUpdate"/></summary>
		protected virtual void EndUpdate()
		{ _lockCount--; }

		/// <summary>Performs complete refresh of the controls contained
		/// on the form. Single call of FullRefresh triggers single update
		/// of the form.</summary>
		protected override void FullRefresh()
		{
			// The lock is held while controls are filled, so their change handlers calling
			// SetValue become no-ops instead of re-entering FullRefresh.
			BeginUpdate();
			RefreshControlsValues();
			RefreshControlsState();
			EndUpdate();
		}

		#endregion ** Updating

		#region ** Working with Control.Glyph Designer and EndUser

		/// <summary>Attempts to set the value of property of glyph's to the specified value.</summary>
		/// <param name="propName">The name of the property.</param>
		/// <param name="value">The value to be set.</param>
		protected override void SetValue(string propName, object value)
		{
			if (UpdateLocked)
				return;

			try
			{
				var pd = TypeDescriptor.GetProperties(Control)[propName];
				// Writes and refreshes only when the value actually differs, so a handler
				// reporting an unchanged value does not trigger another refresh. An unknown
				// property name gives a null descriptor and nothing happens.
				if (pd != null && !object.Equals(pd.GetValue(Control), value))
				{
					pd.SetValue(Control, value);
					FullRefresh();
				}
			}
			catch (Exception)
			{}
		}
		#endregion ** Working with Control.Glyph

		#region ** Working with enums
		/// <summary>Fills the ComboBox by the values of the enum type and sets the current enum
		/// value from the specified property of the given component to the ComboBox.SelectedItem.</summary>
		/// <param name="component">The component containing the property.
		/// (In fact this is normally Control.Glyph.)</param>
		/// <param name="combo">The ComboBox to be filled.</param>
		/// <param name="enumType">The type of the enum.</param>
		/// <param name="name">The name of the enum property belonging to the component's class.</param>
		protected static void EnumValue_ComboInit(object component, ComboBox combo, Type enumType, string name)
		{
			combo.BeginUpdate();
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Items.Clear();
			try
			{
				// The property is read before any item is added. If the name is unknown, or
				// enumType is not an enum, the list holds only the error entry.
				object value = TypeDescriptor.GetProperties(component)[name].GetValue(component);
				foreach (object entry in Enum.GetValues(enumType))
				{
					combo.Items.Add(entry);
					// A value matching no single member, such as a combined flags value, leaves
					// nothing selected.
					if (entry.Equals(value))
						combo.SelectedItem = entry;
				}
			}
			catch
			{
				combo.Items.Add(Strings.Global.ErrorEntry);
			}
			finally
			{
				// In finally, so the combo resumes painting even when filling failed.
				combo.EndUpdate();
			}
		}



        /// <summary>Fills the ComboBox by the values of the enum type and sets the current enum
        /// value from the specified property of the given component to the ComboBox.SelectedItem.</summary>
        /// <param name="component">The component containing the property.
        /// (In fact this is normally Control.Glyph.)</param>
        /// <param name="combo">The ComboBox to be filled.</param>
        /// <param name="enumType">The type of the enum.</param>
        /// <param name="name">The name of the enum property belonging to the component's class.</param>
        protected static void EnumValue_ComboInit(object component, ToolStripComboBox combo, Type enumType, string name)
        {
            // Same as the ComboBox overload, except the drop-down style is left as the caller set
            // it.
            combo.BeginUpdate();
            combo.Items.Clear();
            try
            {
                object value = TypeDescriptor.GetProperties(component)[name].GetValue(component);
                foreach (object entry in Enum.GetValues(enumType))
                {
                    combo.Items.Add(entry);
                    if (entry.Equals(value))
                        combo.SelectedItem = entry;
                }
            }
            catch
            {
                combo.Items.Add(Strings.Global.ErrorEntry);
            }
            finally
            {
                combo.EndUpdate();
            }
        }



        #endregion ** Working with enums
        protected bool UpdateLocked
		{ get { return _lockCount > 0; } }

		/// <summary>Gets or sets the image shown in the caption.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Image Image
		{
			get { return m_pbxImage.Image; }
			set { m_pbxImage.Image = value; }
		}

		#region ** handling: caption - dragging, close button

		/// <summary>
		/// Pending means the left button is down on the caption but not moved yet. Moving means a
		/// drag is active, with the form translucent and capturing the mouse.
		/// </summary>
		private enum Moving
		{
			None = 0,
			Pending = 1,
			Moving = 2
		}

		private Moving _moving;
		private Point _moveAnchor = Point.Empty;
		private const double c_moveOpacity = 0.8;

		/// <summary>Draws the closing button of the customizer.</summary>
		/// <param name="graphics">Graphics</param>
		/// <param name="r">Rectangle to be drawn within</param>
		/// <param name="fill">Brush to fill the rectangle.</param>
		/// <param name="cross">Brush to draw the cross.</param>
		/// <param name="border">Pen. null not to draw border.</param>
		private void DrawButton(Graphics graphics, Rectangle r,
			Brush fill, Brush cross, Pen border)
		{
			graphics.FillRectangle(fill, r);
			// Centres an 8x7 cross. For example, an 18x17 button puts it at offset (5, 5).
			GlyphUtil.DrawCross(graphics, r.Left + (r.Width - 8) / 2, r.Top + (r.Height - 7) / 2, cross);
			if (border != null)
				graphics.DrawRectangle(border, r.Left, r.Top, r.Width - 1, r.Height - 1);
		}

		private void m_btnClose_Paint(object sender, PaintEventArgs e)
		{
			// Idle uses caption colours. Hover and pushed-without-hover lighten by 40. Pushed with
			// the mouse over lightens by 20.
			if (!_closePushed && !_closeHasMouse)
				DrawButton(e.Graphics, m_btnClose.ClientRectangle,
					SystemBrushes.ActiveCaption, SystemBrushes.ActiveCaptionText, null);
			else if (!_closePushed && _closeHasMouse)
				using (var b = new SolidBrush(GlyphUtil.HiliteColor(Color.FromKnownColor(KnownColor.ActiveCaption), 40)))
					DrawButton(e.Graphics, m_btnClose.ClientRectangle,
						b, SystemBrushes.ControlText, SystemPens.ButtonFace);
			else if (_closePushed && !_closeHasMouse)
				using (var b = new SolidBrush(GlyphUtil.HiliteColor(Color.FromKnownColor(KnownColor.ActiveCaption), 40)))
					DrawButton(e.Graphics, m_btnClose.ClientRectangle,
						b, SystemBrushes.ControlText, SystemPens.ButtonFace);
			else if (_closePushed && _closeHasMouse)
				using (var b = new SolidBrush(GlyphUtil.HiliteColor(Color.FromKnownColor(KnownColor.ActiveCaption), 20)))
					DrawButton(e.Graphics, m_btnClose.ClientRectangle,
						b, SystemBrushes.ControlText, SystemPens.ButtonFace);
		}

		private bool _closePushed, _closeHasMouse;

		private void m_btnClose_MouseEnter(object sender, EventArgs e)
		{
			_closeHasMouse = true;
			m_btnClose.Invalidate();
		}

		private void m_btnClose_MouseLeave(object sender, EventArgs e)
		{
			_closeHasMouse = false;
			m_btnClose.Invalidate();
		}

		private void m_btnClose_MouseDown(object sender, MouseEventArgs e)
		{
			_closePushed = true;
			m_btnClose.Invalidate();
		}

		private void m_btnClose_MouseUp(object sender, MouseEventArgs e)
		{
			_closePushed = false;
			m_btnClose.Invalidate();
		}

		private void m_btnClose_Click(object sender, EventArgs e)
		{
			if (!_closing)
				this.Close();
		}

		private void m_pbxImage_DoubleClick(object sender, EventArgs e)
		{
			if (!_closing)
				this.Close();
		}

		private void _moveBegin()
		{
			if (_moving == Moving.None)
			{
				_moving = Moving.Pending;
				// Screen coordinates, because the caption, label and image each report mouse
				// positions in their own client coordinates.
				_moveAnchor = Cursor.Position;
			}
		}

		private void _moveMove()
		{
			if (_moving != Moving.None)
			{
				// If the left button is no longer held, the release was missed, so the drag ends
				// rather than following the cursor.
				if (System.Windows.Forms.Control.MouseButtons != MouseButtons.Left)
				{
					_moveEnd();
					return;
				}
				else if (_moving == Moving.Pending)
				{
					// The first move after the press starts the drag. Capture keeps moves arriving
					// at the form when the cursor leaves the caption.
					_moving = Moving.Moving;
					this.Opacity = c_moveOpacity;
					this.Capture = true;
				}

				Point pt = Cursor.Position;
				// The delta is measured from the last event, and the anchor advances each step. A
				// cursor moving from (100, 50) to (103, 48) shifts the form by (3, -2).
				int dx = pt.X - _moveAnchor.X, dy = pt.Y - _moveAnchor.Y;
				_moveAnchor = pt;
				pt = this.Location; pt.Offset(dx, dy);
				this.Location = pt;
			}
		}

		private void _moveEnd()
		{
			if (_moving != Moving.None)
			{
				this.Capture = false;
				if (this.Opacity != 1.0)
					this.Opacity = 1.0;
				_moveAnchor = Point.Empty;
				_moving = Moving.None;
			}
		}

		private void mover_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
				_moveBegin();
		}

		private void mover_MouseMove(object sender, MouseEventArgs e)
		{ _moveMove(); }

		private void mover_MouseUp(object sender, MouseEventArgs e)
		{ _moveEnd(); }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			_moveEnd();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Once the form has captured the mouse, moves and releases arrive here rather than at the
		/// caption controls.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			_moveMove();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_moveEnd();
		}

		#endregion ** handling: caption - dragging, close button

		#region ** Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			this.m_pnlCaption = new System.Windows.Forms.Panel();
			this.m_lblFormCaption = new System.Windows.Forms.Label();
			this.m_pbxImage = new System.Windows.Forms.PictureBox();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_pnlContent = new System.Windows.Forms.Panel();
			this.m_pnlCaption.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.m_pnlCaption.Controls.Add(this.m_lblFormCaption);
			this.m_pnlCaption.Controls.Add(this.m_pbxImage);
			this.m_pnlCaption.Controls.Add(this.m_btnClose);
			this.m_pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnlCaption.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_pnlCaption.Location = new System.Drawing.Point(0, 0);
			this.m_pnlCaption.Name = "m_pnlCaption";
			this.m_pnlCaption.Padding = new System.Windows.Forms.Padding(3);
			this.m_pnlCaption.Size = new System.Drawing.Size(279, 23);
			this.m_pnlCaption.TabIndex = 0;
			this.m_pnlCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(mover_MouseDown);
			this.m_pnlCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(mover_MouseMove);
			this.m_pnlCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(mover_MouseUp);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lblFormCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.m_lblFormCaption.Location = new System.Drawing.Point(19, 3);
			this.m_lblFormCaption.Name = "m_lblFormCaption";
			this.m_lblFormCaption.Size = new System.Drawing.Size(239, 17);
			this.m_lblFormCaption.TabIndex = 2;
			this.m_lblFormCaption.Text = "FormCaption";
			this.m_lblFormCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lblFormCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(mover_MouseDown);
			this.m_lblFormCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(mover_MouseMove);
			this.m_lblFormCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(mover_MouseUp);
			// 
			// m_pbxImage
			// 
			this.m_pbxImage.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_pbxImage.Location = new System.Drawing.Point(3, 3);
			this.m_pbxImage.Name = "m_pbxImage";
			this.m_pbxImage.Size = new System.Drawing.Size(16, 17);
			this.m_pbxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_pbxImage.TabIndex = 1;
			this.m_pbxImage.TabStop = false;
			this.m_pbxImage.DoubleClick += new System.EventHandler(this.m_pbxImage_DoubleClick);
			this.m_pbxImage.MouseDown += new System.Windows.Forms.MouseEventHandler(mover_MouseDown);
			this.m_pbxImage.MouseMove += new System.Windows.Forms.MouseEventHandler(mover_MouseMove);
			this.m_pbxImage.MouseUp += new System.Windows.Forms.MouseEventHandler(mover_MouseUp);
			// 
			// m_btnClose
			// 
			this.m_btnClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_btnClose.FlatAppearance.BorderSize = 0;
			this.m_btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnClose.Location = new System.Drawing.Point(258, 3);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(18, 17);
			this.m_btnClose.TabIndex = 0;
			this.m_btnClose.TabStop = false;
			this.m_btnClose.UseVisualStyleBackColor = false;
			this.m_btnClose.MouseLeave += new System.EventHandler(this.m_btnClose_MouseLeave);
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			this.m_btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnClose_MouseDown);
			this.m_btnClose.MouseEnter += new System.EventHandler(this.m_btnClose_MouseEnter);
			this.m_btnClose.Paint += new System.Windows.Forms.PaintEventHandler(this.m_btnClose_Paint);
			this.m_btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnClose_MouseUp);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlContent.Location = new System.Drawing.Point(0, 23);
			this.m_pnlContent.Name = "m_pnlContent";
			this.m_pnlContent.Size = new System.Drawing.Size(279, 93);
			this.m_pnlContent.TabIndex = 1;
			// 
			// DropDownFormBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(279, 116);
			this.Controls.Add(this.m_pnlContent);
			this.Controls.Add(this.m_pnlCaption);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DropDownFormBase";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "CustomizeFormBase";
			this.m_pnlCaption.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private new IContainer components = null;
		protected System.Windows.Forms.Panel m_pnlCaption;
		protected System.Windows.Forms.Panel m_pnlContent;
		protected System.Windows.Forms.PictureBox m_pbxImage;
		protected System.Windows.Forms.Label m_lblFormCaption;
		protected System.Windows.Forms.Button m_btnClose;

		#endregion
	}
}
