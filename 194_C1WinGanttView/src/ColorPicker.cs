/*
 * Shows one color as a swatch inside a combo box and opens a separate color form in place of the
 * native list. Setting Color repaints the swatch and raises ColorChanged, while
 * ColorChangeCommitted is raised only through its internal method. The constructor fixes owner
 * drawing, a list-only style and a one-pixel drop-down, and the hidden property overrides keep
 * callers from changing those settings through this type.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Util.Win;
using SmartAssembly.Attributes;
namespace C1.Win.GanttView
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ColorPicker : ComboBox
	{
		private Color _color = Color.Empty;

		public ColorPicker()
		{
			base.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;

			// A one-pixel list height keeps the native drop-down nearly invisible, since
			// OnDropDown shows the color form and then closes the list.
			base.DropDownHeight = 1;
			base.DropDownStyle = ComboBoxStyle.DropDownList;
			// A single empty item gives owner drawing something to paint; its text is never drawn,
			// because OnDrawItem paints only the swatch and focus rectangle.
			Items.AddRange(new object[] { "" });
		}

		[
		Category("Behavior"),
		Description("Specifies the color displayed by the ColorPicker.")
		]
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				if (_color != value)
				{
					_color = value;
					// After disposal the new value is still stored, but there is no repaint and no
					// ColorChanged.
					if (!this.IsDisposed)
					{
						Invalidate();
						RaiseColorChanged();
					}
				}
			}
		}

		/// <summary>
		/// The designer pairs this with ResetColor by naming pattern: Color goes into generated
		/// code only when it is not empty, and reset returns it to empty.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeColor()
		{
			return !_color.IsEmpty;
		}

		public void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>Occurs when the value of the Color property changes.</summary>
		[Category("Behavior")]
		public event EventHandler ColorChanged;

		/// <summary>Raises the ColorChanged event. It is called when the value of the Color property changes.</summary>
		/// <param name="e"> 
		/// An EventArgs that contains the event data.</param>
		/// <returns> 
		/// No return value.</returns>
		protected virtual void OnColorChanged(EventArgs e)
		{
			if (ColorChanged != null)
			{
				ColorChanged(this, e);
			}
		}

		internal void RaiseColorChanged()
		{
			OnColorChanged(EventArgs.Empty);
		}

		[Category("Behavior")]
		public event EventHandler ColorChangeCommitted;
		protected virtual void OnColorChangeCommitted(EventArgs e)
		{
			if(ColorChangeCommitted != null)
			{
				ColorChangeCommitted(this, e);
			}
		}
		internal void RaiseColorChangeCommitted()
		{
			OnColorChangeCommitted(EventArgs.Empty);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ObjectCollection Items
		{
			get { return base.Items; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new DrawMode DrawMode
		{
			get { return base.DrawMode; }
			// Assignments through this type are ignored so the constructor's settings stay in
			// force; the same holds for DropDownStyle, DropDownHeight, DropDownWidth and
			// IntegralHeight below.
			set { ; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return base.DropDownStyle; }
			set { ; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int DropDownHeight
		{
			get { return base.DropDownHeight; }
			set { ; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int DropDownWidth
		{
			get { return base.DropDownWidth; }
			set { ; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool IntegralHeight
		{
			get { return base.IntegralHeight; }
			set { ; }
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			Control parent = this.Parent;
			// With no parent no form is shown; either way the CB_SHOWDROPDOWN message posted below
			// with a zero wParam closes the native list after the current drop-down handling ends.
			if (parent != null)
			{
				Point pt = this.Location;
				pt = parent.PointToScreen(pt);

				ColorForm form = new ColorForm();
				// The form first goes just under the control: screen Y 700, control height 21 and
				// form height 200 give a bottom of 921, which passes a working-area bottom of 800,
				// so the form moves above to Y 500.
				Rectangle rc = new Rectangle(pt.X, pt.Y + this.Height, form.Width, form.Height);
				Rectangle rcScreen = Screen.FromControl(this).WorkingArea;
				if (rc.Bottom > rcScreen.Bottom)
					rc.Y = (pt.Y - form.Height);
				// A form sticking out on the right is pulled back to the edge; the left check runs
				// afterwards and wins when the form is wider than the area.
				if (rc.Right > rcScreen.Right)
					rc.X = rcScreen.Right - form.Width;
				if (rc.Left < rcScreen.Left)
					rc.X = rcScreen.X;
				form.Location = rc.Location;

				form.AssignColorPicker(this);
				form.Show();
			}
			// CB_SHOWDROPDOWN
			Win32.PostMessage(Handle, 0x014F, IntPtr.Zero, IntPtr.Zero);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Graphics gr = e.Graphics;
			if (!_color.IsEmpty)
			{
				Rectangle rc = e.Bounds;
				// The swatch is inset two pixels on each side, so a 100 by 20 item is filled as 96
				// by 16.
				rc.Inflate(-2, -2);
				var br = new SolidBrush(_color);
				gr.FillRectangle(br, rc);
				br.Dispose();
			}
			if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
			{
				ControlPaint.DrawFocusRectangle(gr, e.Bounds);
			}
		}
	}
}
