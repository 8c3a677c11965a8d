/*
 * Provides an owner-drawn, drop-down-list combo box for picking an image, built on
 * UITypeEditorControl with a System.Drawing.Design ImageEditor. Each item shows the current Value
 * image in a framed square, 16 or 32 scaled pixels wide, with the image's type name beside it. The
 * public DropDownStyle and ItemHeight are hidden and ignore assignment, so the item height follows
 * only LargeImage.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
	internal class RibbonImagePicker : C1.Util.Design.UITypeEditorControl
	{
		/// <summary>
		/// Shared by all instances. It centres item text vertically in the text area.
		/// </summary>
		private static readonly StringFormat _sf; 
		private bool _largeImage;

		static RibbonImagePicker()
		{
			_sf = new StringFormat();
			_sf.LineAlignment = StringAlignment.Center;
		}
		
		public RibbonImagePicker() : base(new ImageEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
			base.ItemHeight = Util.Scale(22);
		}

		/// <summary>
		/// Always reports DropDownList, and the setter discards the value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ComboBoxStyle DropDownStyle
		{
			get
			{
				return System.Windows.Forms.ComboBoxStyle.DropDownList;
			}
			set
			{
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Value
		{
			get
			{
				return base.Value as Image;
			}
			set
			{
				base.Value = value;
			}
		}

		[DefaultValue(false)]
		public bool LargeImage
		{
			get { return _largeImage; }
			set
			{
				if (value != _largeImage)
				{
					_largeImage = value;
					// The height leaves 3 pixels above and below the image: 16 + 6 = 22 and 32 + 6
					// = 38, before scaling.
					base.ItemHeight = Util.Scale(value ? 38 : 22);
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int ItemHeight
		{
			get
			{
				return base.ItemHeight;
			}
			set
			{
			}
		}

		/// <summary>
		/// Each item draws the current Value, not an entry chosen by e.Index.
		/// </summary>
		protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
		{
			Image img = Value;
			string name = img == null ? string.Empty : img.GetType().Name;
			int iSize = Util.Scale(2);
			int iSizeD2 = Util.Scale(3);
			int iSpace = Util.Scale(5);
			int iSpaceD2 = Util.Scale(8);
			int iLarge = Util.Scale(16);
			int iSmall = Util.Scale(32);

			// The image square is 32 when _largeImage is set and 16 otherwise. It is inset 3 from
			// the item's top-left corner.
			Rectangle r1 = this._largeImage 
				?	new Rectangle(e.Bounds.X + iSizeD2, e.Bounds.Y + iSizeD2,iSmall, iSmall)
				:	new Rectangle(e.Bounds.X + iSizeD2, e.Bounds.Y + iSizeD2,iLarge, iLarge);
			// Text starts 5 pixels to the right of the image and fills the rest of the item
			// height.
			Rectangle r2 = new Rectangle(r1.Right + iSpace, e.Bounds.Y, e.Bounds.Width - r1.Width - iSpaceD2, e.Bounds.Height);
			Graphics g = e.Graphics;
			using (SolidBrush bkbr = new SolidBrush(e.BackColor))
				using (SolidBrush br = new SolidBrush(e.ForeColor))
					using (Pen pen = new Pen(e.ForeColor))
					{
						g.FillRectangle(bkbr, e.Bounds);
						if (img != null)
						{
							g.DrawImage(img, r1);
						}
						// The frame sits 2 pixels outside the image on every side. For a 16-pixel
						// image at X it spans X-2 to X+17, because DrawRectangle covers width + 1
						// pixels.
						g.DrawRectangle(pen, r1.X - iSize, r1.Y - iSize, r1.Width + iSizeD2, r1.Height + iSizeD2);
						g.DrawString(name, this.Font, br, r2, _sf);
					}
		}

	}
}
