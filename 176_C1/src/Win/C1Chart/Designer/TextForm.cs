/*
 * Provides a borderless popup holding a multiline text box that fills it, used to edit a string
 * and its font. Plain Enter closes the form when CanClose allows it, and so does a mouse press
 * outside the form's bounds, which reaches the form because it captures the mouse on load.
 * ShowDialog returns the form's DialogResult after the internal modal loop ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.C1Chart.Designer
{
	internal class TextForm : PanelForm
	{
		private System.Windows.Forms.TextBox textBox1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// No owner is passed, and StartPosition is Manual, so the caller is responsible for
		/// positioning the form.
		/// </summary>
		public TextForm() : base(null)
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.AcceptsTab = true;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(136, 144);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "textBox1";
			this.textBox1.WordWrap = false;
			// 
			// TextForm
			// 
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "TextForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);

		}

		public DialogResult ShowDialog()
		{
			// The result of ShowDialogInternal is ignored, and the form's DialogResult property is
			// returned instead.
			ShowDialogInternal();
			return DialogResult;
		}

		public System.Drawing.Font TextFont
		{
			get
			{
				return textBox1.Font;
			}
			set
			{
				textBox1.Font = value;
			}
		}
		/// <summary>
		/// Reads and writes the text box contents, not the form caption.
		/// </summary>
		public string Text
		{
			get
			{
				return textBox1.Text;
			}
			set
			{
				textBox1.Text = value;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Enter closes the form only without Ctrl held and only when CanClose is true. Any
			// other key, including Ctrl+Enter, goes to base handling.
			if (e.KeyCode == Keys.Return
				&& (e.Modifiers & Keys.Control) <= 0
				&& CanClose)
			{
				Close();
				return;
			}
			base.OnKeyDown (e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// This will capture mouse down event for this control.
			this.Capture = true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Both rectangles are in screen coordinates: Location of a top-level form and
			// Control.MousePosition are screen positions.
			Rectangle bounds = new Rectangle(this.Location, this.Size);
			if(!bounds.Contains(Control.MousePosition))
			{
				this.Close();
			}
			base.OnMouseDown (e);
		}
	}
}
