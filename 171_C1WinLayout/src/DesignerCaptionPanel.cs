/*
 * A top-docked flow panel whose child controls are copied into the owner's Options.HeaderElements.
 * Adding or removing a child only sets a dirty flag, and the copy happens on the next layout pass.
 * That pass then sets the panel height to fit its measured text or its tallest child, reapplies
 * the options to the current layout when the height changes, and asks each item container's
 * caption panel to adjust its height.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Layout
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DesignerCaptionPanel : FlowLayoutPanel
	{
		private C1DashboardLayout _owner;
		private bool _suppressMoving;
		private bool _dirty;
		private SizeF _textSize = SizeF.Empty;

		internal DesignerCaptionPanel(C1DashboardLayout owner)
		{
			_owner = owner;
			this.Dock = DockStyle.Top;
			this.Height = 50;
			this.FlowDirection = FlowDirection.RightToLeft;
			this.Padding = new Padding(3, 3, 3, 8);
			this.Text = "Drag control here to add it to Options.HeaderElements";
		}

		private void ArrangeHeaderElements()
		{
			// Returns while the owner is already updating, or when no child was added or removed
			// since the last copy.
			if (_owner.Updating || !_dirty)
			{
				return;
			}

			_owner.Updating = true;
			_owner.Options.HeaderElements.Clear();

			foreach (Control item in this.Controls)
			{
				// Inserting at index 0 stores the children in reverse order, so Controls A, B
				// become HeaderElements B, A.
				_owner.Options.HeaderElements.Insert(0, item);
			}

			_owner.Updating = false;
			_dirty = false;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			_dirty = true;
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			_dirty = true;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			if (this.Parent == null)
			{
				return;
			}

			this.ArrangeHeaderElements();

			using (Graphics g = this.CreateGraphics())
			{
				_textSize = g.MeasureString(this.Text, this.Parent.Font);
			}

			// Starts from the text height plus vertical padding (3 + 8 = 11), then takes any
			// taller child's height plus the same 11.
			int h = (int)_textSize.Height + this.Padding.Top + this.Padding.Bottom;

			foreach (Control c in this.Controls)
			{
				int ch = c.Height + this.Padding.Top + this.Padding.Bottom;
				if (h < ch)
					h = ch;
			}

			if (!_suppressMoving)
			{
				if (this.Height != h)
				{
					// Setting Height can raise another layout pass, and the flag keeps that pass
					// from re-entering this block.
					_suppressMoving = true;
					this.Height = h;
					_suppressMoving = false;
					_owner.CurrentLayout.UseOptions(_owner.Options);
				}

				foreach (Control ic in _owner.CurrentLayout.LayoutItemContainers)
				{
					CaptionPanel cp = CaptionPanel.GetCaptionPanel(ic);
					if (cp != null)
					{
						cp.AdjustHeight();
					}
				}
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);

			if (this.Parent == null)
				return;

			// Centers the text vertically once it has been measured, and otherwise uses the top
			// padding; in right-to-left mode the text ends at the right padding.
			int y = _textSize.IsEmpty ? this.Padding.Top : (this.Height - (int)_textSize.Height) / 2;
			int x = this.RightToLeft == RightToLeft.Yes ? this.Width - this.Padding.Right - (int)_textSize.Width : this.Padding.Left;

			using (SolidBrush br = new SolidBrush(_owner.Styles.ContainerHeader.BackColor))
			{
				e.Graphics.FillRectangle(br, new Rectangle(0, 0, this.Width, this.Height));
			}
			using (SolidBrush br = new System.Drawing.SolidBrush(_owner.Styles.ContainerHeader.ForeColor))
			{
				e.Graphics.DrawString(this.Text, this.Font, br, new Point(x, y));
			}
		}
	}
}
