/*
 * Draws a small toolbar of buttons straight onto an owner control's surface and sends clicks and
 * status text to them, without using child controls. ChToolBar keeps the button list, lays the
 * buttons out in a row or a column, and paints them. Each ChToolBarButton measures itself,
 * remembers the rectangle it was last painted in, and uses that rectangle for hit tests.
 * AutoPosition must run before Render, because Render sizes each button from the size Measure
 * cached. Click and GetStatus only find buttons after a Render has stored their rectangles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase.Designer
{
	/// <summary>
	/// One toolbar button with optional text, an image picked from an image array, a drop-down
	/// strip and a context menu. Its layout comes from two fields: the size from the last Measure
	/// and the rectangle from the last Render.
	/// </summary>
	internal class ChToolBarButton
	{
		private string _text = "";
		private bool _dropDown = false;
		private Image[] _imgs = null;
		/// <summary>
		/// Rectangle from the last Render, used for hit tests, for the pressed redraw and for
		/// placing the context menu.
		/// </summary>
		private Rectangle _rect = Rectangle.Empty;
		private const int Img_Gap = 2;
		private const int DropDown_Width = 12;
		/// <summary>
		/// -1 means no image; any index outside the image array also yields no image.
		/// </summary>
		private int _imgIndex = -1;
		/// <summary>
		/// Cached by Measure and read by the toolbar while it lays out buttons in Render.
		/// </summary>
		private Size _sz = Size.Empty;
		/// <summary>
		/// Empty means the image is drawn at its own size.
		/// </summary>
		private Size _img_sz = Size.Empty;
		private ContextMenuStrip _menuStrip = null;
		private bool _visible = true;
		private string _statusText = "";
		private Point _menuPoint = Point.Empty;

		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}

		public event EventHandler Click;

		/// <summary>
		/// Repaints the button as pressed at once on the sender control, then raises Click, then
		/// opens the context menu. The menu's top-left corner sits at the button's bottom-left, in
		/// the sender's client coordinates.
		/// </summary>
		internal void OnClick(object sender, EventArgs e)
		{
			Control c = sender as Control;
			if (c != null)
			{
				Graphics g = c.CreateGraphics();
				this.Render(g, Control.DefaultFont, _rect, ButtonState.Flat | ButtonState.Pushed);
				g.Dispose();
			}
			if (this.Click != null)
				this.Click(this, e);
			if (_menuStrip != null)
			{
				_menuStrip.Show(c, new Point(_rect.Left, _rect.Bottom));
			}
		}

		public ChToolBarButton(string text)
		{
			_text = text;
		}

		public ChToolBarButton(string text, bool dropDown)
		{
			_text = text;
			_dropDown = dropDown;
		}

		public ChToolBarButton(Image[] imgs, bool dropDown)
		{
			_imgs = imgs;
			_dropDown = dropDown;
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		public string StatusText
		{
			get
			{
				return _statusText;
			}
			set
			{
				_statusText = value;
			}
		}

		public bool DropDown
		{
			get
			{
				return _dropDown;
			}
			set
			{
				_dropDown = value;
			}
		}

		private Image Image
		{
			get
			{
				if (_imgs != null && _imgIndex >= 0 && _imgIndex < _imgs.Length)
				{
					return _imgs[_imgIndex];
				}
				return null;
			}
		}

		public int ImageIndex
		{
			get
			{
				return _imgIndex;
			}
			set
			{
				_imgIndex = value;
			}
		}

		public Image[] Images
		{
			get
			{
				return _imgs;
			}
			set
			{
				if (_imgs != value)
				{
					_imgs = value;
				}
			}
		}

		public Size ImageSize
		{
			get
			{
				return _img_sz;
			}
			set
			{
				_img_sz = value;
			}
		}

		public ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return _menuStrip;
			}
			set
			{
				_menuStrip = value;
			}
		}

		internal Size Size
		{
			get
			{
				return _sz;
			}
		}

		/// <summary>
		/// Hidden buttons report an empty rectangle, so Click and GetStatus never match them, even
		/// though their last painted rectangle is kept.
		/// </summary>
		internal Rectangle Rectangle
		{
			get
			{
				if (_visible)
				{
					return _rect;
				}
				return Rectangle.Empty;
			}
		}

		/// <summary>
		/// Adds 4 pixels of padding to the text and to the image, places them side by side and
		/// takes the taller height, then adds the drop-down strip. For example, text measuring
		/// 20x13 gives 24x17. A 16x16 image adds 20 to the width and raises the height to 20,
		/// giving 44x20. A drop-down makes it 56x20.
		/// </summary>
		internal Size Measure(Graphics g, Font f)
		{
			Size sz = Size.Empty;
			if (_text.Length > 0)
			{
				// A "<" or ">" label that has an image is shown as the image alone, so its text
				// takes no space; Render makes the same test.
				if ((!(_text == ">") && !(_text == "<")) || this.Image == null)
				{
					sz = g.MeasureString(_text, f).ToSize();
					sz.Width += 4;
					sz.Height += 4;
				}
			}
			if (this.Image != null)
			{
				Size image_sz = _img_sz.IsEmpty ? this.Image.Size : _img_sz;
				sz.Width += image_sz.Width + 4;
				if (image_sz.Height + 4 > sz.Height)
				{
					sz.Height = image_sz.Height + 4;
				}
			}
			if (_dropDown)
			{
				_sz = new Size(sz.Width + DropDown_Width, sz.Height);
			}
			else
			{
				_sz = new Size(sz.Width, sz.Height);
			}
			return _sz;
		}

		/// <summary>
		/// Remaps Black to ControlText color in Image, considering background color
		/// </summary>
		private Image RemapImageColor(Image img)
		{
			// Color.FromArgb of ToArgb drops the known-color name, so the comparisons here are by
			// ARGB value only.
			System.Drawing.Imaging.ColorMap baseMap = new System.Drawing.Imaging.ColorMap();
			baseMap.OldColor = Color.FromArgb(Color.Black.ToArgb());
			baseMap.NewColor = Color.FromArgb(SystemColors.ControlText.ToArgb());
			if (baseMap.OldColor != baseMap.NewColor)
			{
				using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
				{
					// Saving and reloading through a BMP stream gives a Bitmap copy whose pixels
					// can be read, whatever the source image type.
					img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
					img = new Bitmap(ms);
					Rectangle r = new Rectangle(new Point(0), img.Size);
					Bitmap bmp = new Bitmap(r.Width, r.Height);
					Graphics g = System.Drawing.Graphics.FromImage(bmp);
					//it's image transparent color - we set NewColor to it, it is enough
					Color transColor = ((Bitmap)img).GetPixel(3, 1);

					//not the best check, Control color is dyadic color, but it is not the same as NewColor
					if (baseMap.NewColor == Color.FromArgb(transColor.ToArgb()))
					{
						// Alters the replacement color slightly so remapped pixels cannot be taken
						// for the transparent key color.
						baseMap.NewColor = Color.FromArgb(transColor.ToArgb() ^ 0x010101);
					}
					System.Drawing.Imaging.ImageAttributes attr = 
						new System.Drawing.Imaging.ImageAttributes();
					attr.SetRemapTable(new System.Drawing.Imaging.ColorMap[] { baseMap });
					// Pixels of the key color are left undrawn, so the new bitmap keeps the
					// image's transparent areas.
					attr.SetColorKey(transColor, transColor);
					g.DrawImage(img, r, r.X, r.Y, r.Width, r.Height, GraphicsUnit.Pixel, attr);
					g.Dispose();
					ms.Close();
					img = bmp;
				}
			}
			return img;
		}

		/// <summary>
		/// Stores r even when it is empty, so a zero-size layout leaves the button with no hit
		/// area. The image sits at the left and the drop-down strip at the right. The text is
		/// centered in the space that remains.
		/// </summary>
		internal void Render(Graphics g, Font f, Rectangle r, ButtonState bs)
		{
			_rect = r;
			if (r.Width <= 0 || r.Height <= 0)
			{
				return;
			}
			ControlPaint.DrawButton(g, r, bs);
			Rectangle r1 = r;
			Image img = this.Image;
			if (img != null)
			{
				Size image_sz = _img_sz.IsEmpty ? img.Size : _img_sz;
				int gap = 0;
				if (r.Height > image_sz.Height + 4)
				{
					// Centers the image vertically. With a 24-pixel-high button and a 16-pixel
					// image, gap is 8/2-2 = 2, so the image starts 4 pixels down and leaves 4
					// pixels below.
					gap = (r.Height - image_sz.Height) / 2 - 2;
				}

				if (_text == ">" || _text == "<")
				{
					// Arrow images are recolored only when the system text color is not black, so
					// they follow the control text color in other color schemes.
					if (SystemColors.ControlText.ToArgb() != Color.Black.ToArgb())
					{
						img = RemapImageColor(Image);
					}
				}

				g.DrawImage(img, r.X + 2, r.Y + 2 + gap, image_sz.Width, image_sz.Height);
				r1.X += image_sz.Width + 4;
				r1.Width -= image_sz.Width + 4;
			}
			if (_dropDown)
			{
				r1.Width -= DropDown_Width;
				ControlPaint.DrawComboButton(g, r.Right - DropDown_Width, r.Y, DropDown_Width, r.Height, bs);
			}
			if (_text.Length > 0)
			{
				if ((!(_text == ">") && !(_text == "<")) || this.Image == null)
				{
					StringFormat fmt = new StringFormat();
					fmt.Alignment = StringAlignment.Center;
					fmt.LineAlignment = StringAlignment.Center;
					g.DrawString(_text, f, SystemBrushes.ControlText, r1, fmt);
					fmt.Dispose();
				}
			}
		}

		internal Point MenuPoint
		{
			get
			{
				return _menuPoint;
			}
			set
			{
				_menuPoint = value;
			}
		}
	}

	/// <summary>
	/// Lays out and paints a list of ChToolBarButton at Location inside an owner control, and
	/// passes clicks to the button under the point.
	/// </summary>
	internal class ChToolBar
	{
		private const int HorzGap = 2;
		private const int VertGap = 2;

		/// <summary>
		/// Given to the buttons as the sender of their clicks, so pressed redraws and context menus
		/// appear on this control.
		/// </summary>
		private Control _owner = null;
		private bool _isVertical = false;
		private Point _loc = Point.Empty;
		private Size _sz = Size.Empty;
		private ToolBarButtonCollection _buttons = new ToolBarButtonCollection();

		public event EventHandler BeforePaint;

		public ChToolBar(Control owner)
		{
			_owner = owner;
		}

		public bool IsVertical
		{
			get
			{
				return _isVertical;
			}
			set
			{
				_isVertical = value;
			}
		}

		public Point Location
		{
			get
			{
				return _loc;
			}
			set
			{
				_loc = value;
			}
		}

		private Font Font
		{
			get
			{
				return Control.DefaultFont;
			}
		}

		public ToolBarButtonCollection Buttons
		{
			get
			{
				return _buttons;
			}
		}

		/// <summary>
		/// Measures each visible button and adds up the sizes along the toolbar's direction, with a
		/// 2-pixel gap after each, keeping the largest extent across it. Horizontally, buttons of
		/// 56x20 and 30x18 give w = 58 + 32 = 90 and h = 20, so the toolbar is 92x24. Sizes are
		/// cached, so this must run again after buttons, text, images or visibility change.
		/// </summary>
		public void AutoPosition(Graphics g)
		{
			int w = 0;
			int h = 0;
			for (int i = 0; i < _buttons.Count; i++)
			{
				ChToolBarButton btn = _buttons[i];
				if (!btn.Visible)
				{
					continue;
				}
				Size sz = btn.Measure(g, Font);
				if (_isVertical)
				{
					h += sz.Height + VertGap;
					if (sz.Width > w)
					{
						w = sz.Width;
					}
				}
				else
				{
					w += sz.Width + HorzGap;
					if (sz.Height > h)
					{
						h = sz.Height;
					}
				}
			}
			_sz = new Size(w + HorzGap, h + 2 * VertGap);
		}

		/// <summary>
		/// Draws nothing while the mouse pointer is outside the control's client area. Otherwise it
		/// paints with the pointer position so the button under the pointer is highlighted.
		/// </summary>
		public void Render(Graphics g, Control ctrl)
		{
			Point mp = Control.MousePosition;
			mp = ctrl.PointToClient(mp);
			if (!ctrl.ClientRectangle.Contains(mp))
			{
				return;
			}
			Render(g, mp);
		}

		/// <summary>
		/// BeforePaint fires first so handlers can change buttons before they are drawn. Each
		/// button spans the inner height (or the inner width when vertical) and its own measured
		/// length. In the 92x24 example the first button is 56x20 at (X+2, Y+2) and the next one
		/// starts at X+60.
		/// </summary>
		public void Render(Graphics g, Point mp)
		{
			if (this.BeforePaint != null)
				this.BeforePaint(this, EventArgs.Empty);

			baseChartUtils.DrawRoundRectangle(g, SystemBrushes.Control, SystemPens.ControlText, Rectangle, 2);

			int w = _sz.Width - 2 * HorzGap;
			int h = _sz.Height - 2 * VertGap;
			int left = _loc.X + HorzGap;
			int top = _loc.Y + VertGap;
			for (int i = 0; i < _buttons.Count; i++)
			{
				ChToolBarButton btn = _buttons[i];
				if (!btn.Visible)
				{
					continue;
				}
				Rectangle r = _isVertical ? new Rectangle(left, top, w, btn.Size.Height) : new Rectangle(left, top, btn.Size.Width, h);
				ButtonState bs = ButtonState.Flat;
				// The button under the pointer is drawn in the checked state as a hover highlight.
				if (r.Contains(mp))
				{
					bs |= ButtonState.Checked;
				}
				btn.Render(g, this.Font, r, bs);
				if (_isVertical)
				{
					top = r.Bottom + VertGap;
				}
				else
				{
					left = r.Right + HorzGap;
				}
			}
		}

		/// <summary>
		/// Hit-tests against the rectangles from the last Render and clicks only the first button
		/// that matches.
		/// </summary>
		public void Click(Point pt)
		{
			for (int i = 0; i < _buttons.Count; i++)
			{
				ChToolBarButton btn = _buttons[i];
				if (btn.Rectangle.Contains(pt))
				{
					btn.OnClick(_owner, EventArgs.Empty);
					return;
				}
			}
		}

		public Rectangle Rectangle
		{
			get
			{
				return new Rectangle(_loc, _sz);
			}
		}

		/// <summary>
		/// Returns the status text of the first button whose last painted rectangle holds the
		/// point, or an empty string.
		/// </summary>
		public string GetStatus(int x, int y)
		{
			string s = "";
			for (int i = 0; i < _buttons.Count; i++)
			{
				ChToolBarButton btn = _buttons[i];
				if (btn.Rectangle.Contains(x, y))
				{
					return btn.StatusText;
				}
			}
			return s;
		}

		#region Nested type: ToolBarButtonCollection
		/// <summary>
		/// Typed list over CollectionBase that holds the toolbar's buttons in display order.
		/// </summary>
		public class ToolBarButtonCollection : System.Collections.CollectionBase
		{
			/// <summary>
			/// Adds a <see cref="ChToolBarButton"/> to the end of the collection.
			/// </summary>
			/// <param name="btn">The <see cref="ChToolBarButton"/> to be added to the end of the collection.</param>
			/// <returns>The position into which the new element was inserted.</returns>
			public virtual int Add(ChToolBarButton btn)
			{
				return (List.Add(btn));
			}

			/// <summary>
			/// Gets the index in the collection of a specific <see cref="ChToolBarButton"/>.
			/// </summary>
			/// <param name="btn">The <see cref="ChToolBarButton"/> to find.</param>
			/// <returns>The zero-based index of the <see cref="ChToolBarButton"/>, if found. Otherwise, -1</returns>
			public virtual int IndexOf(ChToolBarButton btn)
			{
				return (List.IndexOf(btn));
			}

			/// <summary>
			/// Gets or sets the <see cref="ChToolBarButton"/> at the specified index.
			/// </summary>
			/// <value>A <see cref="ChToolBarButton"/>.</value>
			public virtual ChToolBarButton this[int i]
			{
				get
				{
					return (ChToolBarButton)List[i];
				}
				set
				{
					List[i] = value;
				}
			}
		}

		#endregion
	}
}
