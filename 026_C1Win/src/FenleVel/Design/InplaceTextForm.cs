/*
 * Hosts a borderless multiline TextBox for one-line in-place text editing of a glyph property.
 * Callers set TargetPropName, place it with SetBounds and SetFont, and show it. OnLoad copies the
 * property's current string into the box, and closing writes the text back through SetValue unless
 * Escape was pressed. Enter and any other close that is not cancelled commit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.FenleVel.Design
{
	/// <summary>Simple "design time" form without private look (caption etc.)
	/// which can be used for various one-line text inplace editors. Supports
	/// reading and writing property of the given name to the specified value.</summary>
	class InplaceTextForm : ToolFormBase
	{
		#region ** construction
		/// <summary>Creates the form.</summary>
		public InplaceTextForm()
			: base()
		{
			InitializeComponent();
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// Clears the WS_BORDER bit from the base style so only the TextBox's own
				// FixedSingle border shows.
				cp.Style &= ~0x00800000; // WS_BORDER
				return cp;
			}
		}
		#endregion ** construction

		#region ** fields & properties
		private string _targetPropName = string.Empty;
		private TextBox _textBox;
		#endregion ** fields & properties

		#region ** event handlers

		private void Commit()
		{
			// With no target name set, closing writes nothing.
			if( !string.IsNullOrEmpty(_targetPropName) )
			{
				try
				{
					this.SetValue(_targetPropName, _textBox.Text);
					// After the write, glyph positions are recomputed and this form's glyph is
					// marked as under the mouse.
					GlyphManager gm = this.Glyph.Manager;
					gm.UpdateGlyphsPositions();
					gm.GlyphUnderMouse = this.Glyph;
				}
				catch
				{}
			}
		}
		#endregion ** event handlers

		#region ** overridables

		protected override void OnLoad(EventArgs e)
		{
			// Reset on every load so an Escape from an earlier showing cannot block this one's
			// commit.
			_cancel = false;
			base.OnLoad(e);
			// A null or non-string value leaves the box's text as it is.
			string str = this.GetValue(_targetPropName) as string;
			if (!string.IsNullOrEmpty(str))
				this.Text = str;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			// Skips the commit if a handler cancelled the close or Escape set _cancel.
			if (!e.Cancel && !_cancel)
				Commit();
		}
		#endregion ** overridables

		#region ** Inplace editing
		/// <summary>Sets the bounds of internal TextBox overriding the local
		/// size* and position.</summary>
		public void SetBounds(Rectangle bounds)
		{
			// Form and TextBox get the same size, so the box fills the whole form.
			this.Size = _textBox.Size = bounds.Size;
            this.Location = bounds.Location;
		}

		public void SetFont(Font font)
		{ _textBox.Font = font; }
		#endregion ** Inplace editing

		#region ** functions
		public string TargetPropName
		{
			get { return this._targetPropName; }
			set { this._targetPropName = value; }
		}

		/// <summary>Gets or sets the text in the TextBox.</summary>
		public string Text
		{
			get { return this._textBox.Text; }
			set { this._textBox.Text = value; }
		}
		#endregion functions

		#region ** key handling
		bool _cancel;
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// committing or discarding changes
			if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
			{
				_cancel = true;
				this.Close();
			}
			else if (e.KeyCode == Keys.Return && !e.Alt && !e.Control && !e.Shift)
				this.Close();	// commit
			else
				base.OnKeyDown(e);
		}
		#endregion key handling

		#region ** Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components = null;

		private void InitializeComponent()
		{
			this._textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _textBox
			// 
			this._textBox.AcceptsReturn = true;
			this._textBox.AcceptsTab = true;
			this._textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._textBox.Location = new System.Drawing.Point(0, 0);
			this._textBox.Name = "_textBox";
			this._textBox.Size = new System.Drawing.Size(2, 2);
			this._textBox.TabIndex = 0;
			this._textBox.Text = "";
			this._textBox.WordWrap = false;
			this._textBox.Multiline = true;
			//
			// InplaceTextForm
			//
			this.Controls.Add(this._textBox);
			this.ClientSize = new System.Drawing.Size(2, 3);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.TransparencyKey = System.Drawing.Color.Magenta;
			this.BackColor = System.Drawing.Color.Magenta;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InplaceTextForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
