/*
 * A left-docked panel that collapses to the width of its toggle button and expands again, widening
 * or narrowing its parent by the same amount. The first size change with a parent attached records
 * the panel's share of the parent width and a parent minimum size for each state. IsHidden uses
 * these values when toggling, and SetParentMinimum applies the one for the current state. The
 * button shows "<" or ">" text, or toolbar images recolored to the system control text color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace C1.Win.C1Chart.Designer
{
	// hideable panel, piggy-backed on its container
	internal class HideablePanel : Panel
	{
		Button _btn;
		/// <summary>
		/// Panel width divided by parent client width, captured once; 0 means not yet measured.
		/// </summary>
		double _szFullFraction;
		bool _isHidden;

		Size parentMinimumShowing = Size.Empty;
		Size parentMinimumHidden = Size.Empty;

		public HideablePanel()
		{
			// build our button: "<"/">"
			_btn = new Button();
			Controls.Add(_btn);
			// The images are added twice so the list has slots after the originals;
			// RemapImageColor stores a recolored copy at index + 2.
			Image[] img = ImageStore.ToolbarButton;
			if (img != null)
			{
				ImageList imglist = new ImageList();
				imglist.Images.AddRange(img);
				imglist.Images.AddRange(img);
				imglist.ImageSize = img[0].Size;
				_btn.ImageList = imglist;
				_btn.ImageAlign = ContentAlignment.MiddleCenter;
			}
			if (img == null)
				_btn.FlatStyle = FlatStyle.System;
			_btn.Location = new Point(1, 0);
			_btn.Size = new Size(15, 24);
			if (_btn.ImageList == null)
				_btn.Text = "<";
			else _btn.ImageIndex = RemapImageColor(_btn.ImageList, 1);

			_btn.Click += new EventHandler(Btn_Click);
			// make some room at the bottom
			DockPadding.Bottom = 4;
			this.Dock = DockStyle.Left;
		}

		public bool ShowButton
		{
			get { return _btn.Visible; }
			set { _btn.Visible = value; }
		}

		// true when parent width is set due to our own actions
		public bool InternalSizeChange { get; set; }
		/// <summary>
		/// Width of the collapsed panel: the button plus one pixel.
		/// </summary>
		public int MinWidth { get { return _btn.Width + 1; } }
		public bool IsHidden
		{
			get { return _isHidden; }
			set
			{
				if (value != _isHidden)
				{
					_isHidden = value;
					// Starts as minus the old width and gains the new width below, giving the net
					// change passed to the parent.
					int sizeChange = -Size.Width;
					if (_isHidden)
					{
						if (_btn.ImageList == null)
							_btn.Text = ">";
						else _btn.ImageIndex = RemapImageColor(_btn.ImageList, 0);
						// hide our children
						foreach (Control child in Controls)
						{
							if (child != _btn) child.Visible = false;
						}
						// shrink our width
						this.Size = new Size(_btn.Size.Width + 1, this.Size.Height);
					}
					else
					{
						if (_btn.ImageList == null)
							_btn.Text = "<";
						else _btn.ImageIndex = RemapImageColor(_btn.ImageList, 1);
						// show our children
						foreach (Control child in Controls)
						{
							if (child != _btn) child.Visible = true;
						}
						// "restore" our width
						double szFull = _szFullFraction * Parent.ClientSize.Width;
						double dif = szFull - this.Size.Width;
						if (!_parentMaximized)
							dif = dif / (1 - _szFullFraction);
						int difs = (int)Math.Round(dif);
						this.Size = new Size(difs + this.Size.Width, this.Size.Height);
					}
					sizeChange += Size.Width;
					UpdateParentSize(sizeChange);
				}
			}
		}

		/// <summary>
		/// Both minimums stay Empty until the first size change with a parent attached.
		/// </summary>
		public void SetParentMinimum()
		{
			if (Parent != null)
				Parent.MinimumSize = _isHidden ? parentMinimumHidden : parentMinimumShowing;
		}

		/// <summary>
		/// True only when the parent is a Form in the maximized state.
		/// </summary>
		bool _parentMaximized { get { return Parent != null && Parent is Form && (Parent as Form).WindowState == FormWindowState.Maximized; } }

		/// <summary>
		/// Returns the image index to use: the original when black already equals the control text
		/// color, otherwise index + 2, where a recolored copy is written.
		/// </summary>
		private int RemapImageColor(ImageList imglist, int index)
		{
			ColorMap cm = new ColorMap();
			cm.OldColor = Color.FromArgb(Color.Black.ToArgb());
			cm.NewColor = Color.FromArgb(SystemColors.ControlText.ToArgb());

			if (cm.OldColor != cm.NewColor)
			{
				Image img = imglist.Images[index];
				Rectangle rcImg = new Rectangle(new Point(0), img.Size);
				Bitmap bmp = new Bitmap(rcImg.Width, rcImg.Height);
				Graphics g = Graphics.FromImage(bmp);
				// If the new color equals the pixel at (3,1), it is changed by flipping the lowest
				// bit of each RGB channel so the remapped pixels stay distinct from that color.
				Color clrGreen = (img as Bitmap).GetPixel(3, 1);
				if (cm.NewColor == Color.FromArgb(clrGreen.ToArgb()))
					cm.NewColor = Color.FromArgb(clrGreen.ToArgb() ^ 0x010101);
				ImageAttributes ia = new ImageAttributes();
				ia.SetRemapTable(new ColorMap[] { cm });

				g.DrawImage(img, rcImg, rcImg.X, rcImg.Y, rcImg.Width, rcImg.Height,
					GraphicsUnit.Pixel, ia); // remap black to the system control text color
				g.Dispose();
				index += 2;
				imglist.Images[index] = bmp;
			}
			return index;
		}

		void UpdateParentSize(int widthChange)
		{
			// A maximized parent keeps its width; only the hidden-state minimum is applied.
			if (_parentMaximized)
			{
				Parent.MinimumSize = parentMinimumHidden;
				return;
			}
			Control parentControl = Parent;
			if (parentControl != null)
			{
				int dw = widthChange;
				// When hiding, the smaller minimum is set before shrinking; when showing, the
				// larger one is set after growing, so the minimum never blocks the width change.
				if (_isHidden)
					parentControl.MinimumSize = parentMinimumHidden;
				if (dw != 0)
				{
					// InternalSizeChange is true only for the duration of this width assignment.
					InternalSizeChange = true;
					parentControl.Width += dw;
					InternalSizeChange = false;
				}
				if (!_isHidden)
					parentControl.MinimumSize = parentMinimumShowing;
				parentControl.ResumeLayout(true);
			}
		}

		#region ** event handlers

		void Btn_Click(object sender, EventArgs e)
		{
			// The button is hidden while the toggle resizes the panel and parent, then shown
			// again.
			_btn.Visible = false;
			IsHidden = !_isHidden;
			_btn.Visible = true;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// read inital fraction
			if (_szFullFraction == 0.0 && Parent != null)
			{
				// Runs once. The showing minimum is the parent's current size; the hidden minimum
				// removes the panel width and adds the collapsed width. A parent 800 wide with a
				// 200-wide panel and 15-wide button gives 800 - 200 + 16 = 616.
				_szFullFraction = (double)this.Size.Width / (double)Parent.ClientSize.Width;
				parentMinimumShowing = Parent.Size;
				parentMinimumHidden = new Size(Parent.Width - Size.Width + _btn.Width + 1, Parent.Height);
			}
		}
		#endregion
	}

}
