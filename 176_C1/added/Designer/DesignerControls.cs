// Designer controls of the chart's pickers (SymbolEditorForm, LineEditorForm, BorderPickerForm, FillPickerForm,
// the edit buttons and BindingEditor's DataFieldButton), in no part: written from their callers.
// A DropDownButton shows the current value and opens its editor when clicked; IsDialog tells the panel that
// holds it not to close while that editor is open. A ListButton picks one value of a list in a drop-down.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// The chart's designer, as the pickers' type-descriptor context reaches it for services.
	/// </summary>
	internal interface IChartDesigner
	{
		object GetServiceInternal(Type serviceType);
	}

	/// <summary>
	/// Button with a drop-down arrow that opens an editor of its value.
	/// </summary>
	internal class DropDownButton : Button
	{
		/// <summary>
		/// True while the button's own editor is open.
		/// </summary>
		protected bool _isDialog;

		public DropDownButton()
		{
			TextAlign = ContentAlignment.MiddleLeft;
		}

		/// <summary>
		/// Whether the button's editor is open now.
		/// </summary>
		public bool IsDialog
		{
			get { return _isDialog; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// the arrow, 7 px wide, 8 px from the right edge
			Rectangle r = ClientRectangle;
			int x = r.Right - 15, y = r.Top + r.Height / 2 - 2;
			Point[] arrow = new Point[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) };
			using (SolidBrush b = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
				e.Graphics.FillPolygon(b, arrow);
		}
	}

	/// <summary>
	/// Picks a colour: the swatch shows it, a click opens the colour dialog.
	/// </summary>
	internal class ColorPicker : DropDownButton
	{
		private Color _color = Color.Empty;

		public Color Color
		{
			get { return _color; }
			set
			{
				_color = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = new Rectangle(ClientRectangle.Right - 53, ClientRectangle.Top + 5, 30, ClientRectangle.Height - 10);
			if (_color.IsEmpty)
				e.Graphics.DrawRectangle(SystemPens.GrayText, r);
			else
				using (SolidBrush b = new SolidBrush(_color))
					e.Graphics.FillRectangle(b, r);
		}

		protected override void OnClick(EventArgs e)
		{
			_isDialog = true;
			try
			{
				using (ColorDialog dlg = new ColorDialog())
				{
					dlg.Color = _color;
					dlg.FullOpen = true;
					if (dlg.ShowDialog(this) == DialogResult.OK)
						Color = dlg.Color;
				}
			}
			finally
			{
				_isDialog = false;
			}
			base.OnClick(e);
		}
	}

	/// <summary>
	/// Picks one item of a list (LBItems) in a drop-down below the button. Value keeps what was set even
	/// when the list does not hold it.
	/// </summary>
	internal class ListButton : DropDownButton
	{
		/// <summary>
		/// The list shown in the drop-down; its Text is the chosen item's text.
		/// </summary>
		protected ListBox _lb;
		private object _value;

		public ListButton()
		{
			_lb = new ListBox();
			_lb.IntegralHeight = false;
			_lb.BorderStyle = BorderStyle.None;
			_lb.DrawMode = DrawMode.OwnerDrawFixed;
			_lb.ItemHeight = 18;
			_lb.DrawItem += new DrawItemEventHandler(onDrawItem);
		}

		/// <summary>
		/// The items to pick from.
		/// </summary>
		public ListBox.ObjectCollection LBItems
		{
			get { return _lb.Items; }
		}

		/// <summary>
		/// Replaces the items to pick from.
		/// </summary>
		public object[] Items
		{
			get
			{
				object[] items = new object[_lb.Items.Count];
				_lb.Items.CopyTo(items, 0);
				return items;
			}
			set
			{
				_lb.Items.Clear();
				if (value != null)
					_lb.Items.AddRange(value);
				Value = _value;
			}
		}

		/// <summary>
		/// The picked item, or the value last set.
		/// </summary>
		public object Value
		{
			get { return _value; }
			set
			{
				_value = value;
				int i = value == null ? -1 : _lb.Items.IndexOf(value);
				if (i != _lb.SelectedIndex)
					_lb.SelectedIndex = i;
				Invalidate();
			}
		}

		/// <summary>
		/// Draws one item of the list; the list buttons of samples (lines, symbols) draw the sample.
		/// </summary>
		protected virtual void DrawItem(Graphics g, Rectangle r, object item, Color foreColor)
		{
			TextRenderer.DrawText(g, Convert.ToString(item), _lb.Font, r, foreColor,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
		}

		private void onDrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < _lb.Items.Count)
				DrawItem(e.Graphics, e.Bounds, _lb.Items[e.Index], e.ForeColor);
			e.DrawFocusRectangle();
		}

		protected override void OnClick(EventArgs e)
		{
			_isDialog = true;
			try
			{
				using (ListDropDownForm f = new ListDropDownForm(this, _lb))
				{
					f.Run();
					if (f.Picked && _lb.SelectedItem != null)
						_value = _lb.SelectedItem;
				}
			}
			finally
			{
				_isDialog = false;
			}
			Invalidate();
			base.OnClick(e);
		}

		/// <summary>
		/// The drop-down of a list button: the list under the button, closed by a pick, Enter or Escape.
		/// </summary>
		private class ListDropDownForm : PanelForm
		{
			private ListBox _list;
			internal bool Picked;

			internal ListDropDownForm(Control owner, ListBox list) : base(null)
			{
				_list = list;
				FormBorderStyle = FormBorderStyle.FixedSingle;
				int rows = Math.Max(1, Math.Min(list.Items.Count, 10));
				ClientSize = new Size(Math.Max(owner.Width, 120), rows * list.ItemHeight + 2);
				Location = owner.PointToScreen(new Point(0, owner.Height));
				list.Dock = DockStyle.Fill;
				Controls.Add(list);
				list.MouseClick += new MouseEventHandler(onPick);
				list.KeyDown += new KeyEventHandler(onKey);
			}

			internal DialogResult Run()
			{
				return ShowDialogInternal();
			}

			private void onPick(object sender, MouseEventArgs e)
			{
				Picked = true;
				Close();
			}

			private void onKey(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
				{
					Picked = true;
					Close();
				}
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing && _list != null)
				{
					// the list belongs to the button; it is taken back, not disposed
					_list.MouseClick -= new MouseEventHandler(onPick);
					_list.KeyDown -= new KeyEventHandler(onKey);
					Controls.Remove(_list);
					_list = null;
				}
				base.Dispose(disposing);
			}
		}
	}

	/// <summary>
	/// Picks a symbol shape; the list shows the shapes.
	/// </summary>
	internal class SymbolShapeButton : ListButton
	{
		public SymbolShapeButton()
		{
			foreach (SymbolShapeEnum s in Enum.GetValues(typeof(SymbolShapeEnum)))
				LBItems.Add(s);
		}

		protected override void DrawItem(Graphics g, Rectangle r, object item, Color foreColor)
		{
			SymbolShapeEnum shape = (SymbolShapeEnum)item;
			if (shape != SymbolShapeEnum.None)
			{
				C1.Win.C1ChartBase.baseSymbolDraw s = new C1.Win.C1ChartBase.baseSymbolDraw(
					(C1.Win.C1ChartBase.SymbolShapeEnum)shape, foreColor, r.Height - 6);
				s.Draw(g, new PointF(r.Left + r.Height / 2f, r.Top + r.Height / 2f));
				s.Dispose();
			}
			Rectangle text = new Rectangle(r.Left + r.Height + 2, r.Top, r.Width - r.Height - 2, r.Height);
			base.DrawItem(g, text, item, foreColor);
		}
	}

	/// <summary>
	/// Picks a line pattern; the list shows the patterns.
	/// </summary>
	internal class LinePatternButton : ListButton
	{
		public LinePatternButton()
		{
			foreach (LinePatternEnum p in Enum.GetValues(typeof(LinePatternEnum)))
				LBItems.Add(p);
		}

		protected override void DrawItem(Graphics g, Rectangle r, object item, Color foreColor)
		{
			LinePatternEnum pattern = (LinePatternEnum)item;
			if (pattern == LinePatternEnum.None)
			{
				base.DrawItem(g, r, item, foreColor);
				return;
			}
			using (Pen p = new Pen(foreColor, 2))
			{
				p.DashStyle = (DashStyle)pattern;
				int y = r.Top + r.Height / 2;
				g.DrawLine(p, r.Left + 4, y, r.Right - 4, y);
			}
		}
	}

	/// <summary>
	/// Picks a line width in pixels; the list shows lines of each width.
	/// </summary>
	internal class LineWidthButton : ListButton
	{
		public LineWidthButton()
		{
			for (int w = 1; w <= 10; w++)
				LBItems.Add(w);
		}

		protected override void DrawItem(Graphics g, Rectangle r, object item, Color foreColor)
		{
			int width = Math.Min((int)item, r.Height - 4);
			using (Pen p = new Pen(foreColor, width))
			{
				int y = r.Top + r.Height / 2;
				g.DrawLine(p, r.Left + 4, y, r.Right - 32, y);
			}
			base.DrawItem(g, new Rectangle(r.Right - 28, r.Top, 28, r.Height), item, foreColor);
		}
	}

	/// <summary>
	/// What the binding editor asks of a data array when its field changes.
	/// </summary>
	internal static class ChartDataArrayBinding
	{
		/// <summary>
		/// The bound list changed: the array binds again to the chart's data source and reads its field.
		/// </summary>
		internal static void BindingListChanged(this ChartDataArray array, object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			array.UpdateCurrencyManager();
		}
	}
}
