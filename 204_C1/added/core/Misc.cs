// Small classes the grid's files name and no part of this assembly holds; members are the ones their
// callers use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Win.TrueDBGrid.BaseGrid;

namespace C1.Win.TrueDBGrid
{
	/// <summary>An entry of a column's multi-select filter drop-down: shown text (Key), filter value and check.</summary>
	internal class C1FilterVal
	{
		public C1FilterVal(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public bool Selected { get; set; }
		public string Key { get; set; }
		public string Value { get; set; }
	}

	/// <summary>An entry of a value-items combo's one-column list.</summary>
	internal class C1StringVal
	{
		public C1StringVal(string value) { Value = value; }
		public string Value { get; set; }
		public override string ToString() { return Value; }
	}

	/// <summary>The list a value-items combo's drop-down is bound to.</summary>
	internal class C1StringDS : BindingList<C1StringVal>
	{
	}

	/// <summary>A data column of a C1TrueDBDropdown (its list's fields).</summary>
	internal class C1DropDataColumn : C1DataColumn
	{
		internal C1DropDataColumn(PropertyDescriptor p, C1TrueDBDropdown owner) : base(p, owner) { }
	}

	/// <summary>A display column of a C1TrueDBDropdown's view.</summary>
	internal class C1DropDisplayColumn : C1DisplayColumn
	{
		internal C1DropDisplayColumn(BaseGrid.View v, C1DataColumn dc) : base(v, dc) { }
	}

	public partial class C1TrueDBGrid
	{
		/// <summary>Occurs whenever the first visible row changes.</summary>
		[C1.Win.TrueDBGrid.Localization.C1Description("C1TrueDBGrid.FirstRowChange", "Occurs whenever the first visible row changes.")]
		public event SplitEventHandler FirstRowChange;

		/// <summary>Makes the cell at <paramref name="row"/>, <paramref name="col"/> the current cell.</summary>
		internal void SetActiveCell(int row, int col)
		{
			Row = row;
			Col = col;
		}
	}
}

namespace C1.Win.TrueDBGrid.BaseGrid
{
	public partial class Frame
	{
		/// <summary>Non-client paint: the border CreateParams asks for (WS_BORDER / WS_EX_CLIENTEDGE) is the
		/// system's to draw, so the message is left to the default handling (false).</summary>
		private bool WmNcPaint(ref Message m)
		{
			return false;
		}
	}
}

namespace C1.Win.TrueDBGrid.Native
{
	/// <summary>Window style bits the grid's CreateParams sets for its border.</summary>
	internal static class Functions
	{
		internal enum WindowStyles : uint { WS_BORDER = 0x00800000 }
		internal enum WindowsStylesEx : uint { WS_EX_CLIENTEDGE = 0x00000200 }
	}
}

namespace C1.Win.TrueDBGrid.Util.Win32
{
	/// <summary>Edit-control messages the grid's masked text box sends.</summary>
	internal static class Api
	{
		internal const int EM_GETSEL = 0x00B0;
		internal const int EM_GETLINECOUNT = 0x00BA;
		internal const int EM_LINEFROMCHAR = 0x00C9;
		internal const int EM_CHARFROMPOS = 0x00D7;
	}
}

namespace C1.Win.TrueDBGrid.Util.Extensions
{
	/// <summary>Image helpers of the grid's value items.</summary>
	internal static class ImageExtensions
	{
		/// <summary>A grey, faded copy of the image (how a disabled check box or picture is drawn).</summary>
		internal static Image ToDisabledScale(this Image image)
		{
			Bitmap bmp = new Bitmap(image.Width, image.Height);
			ColorMatrix cm = new ColorMatrix(new float[][]
			{
				new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
				new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
				new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
				new float[] { 0, 0, 0, 0.5f, 0 },
				new float[] { 0, 0, 0, 0, 1 }
			});
			using (ImageAttributes ia = new ImageAttributes())
			using (Graphics g = Graphics.FromImage(bmp))
			{
				ia.SetColorMatrix(cm);
				g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
			}
			return bmp;
		}
	}
}

namespace C1.Util.BaseControls
{
	/// <summary>A borderless top-level window that shows a hint without taking the focus; mouse input passes
	/// through it to the window beneath.</summary>
	internal class PopUpControl : Control
	{
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if (!DesignMode)
				{
					cp.Style = unchecked((int)0x80800000); // WS_POPUP | WS_BORDER
					cp.ExStyle = 0x08000008; // WS_EX_NOACTIVATE | WS_EX_TOPMOST
				}
				return cp;
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x84) // WM_NCHITTEST: HTTRANSPARENT
			{
				m.Result = (IntPtr)(-1);
				return;
			}
			base.WndProc(ref m);
		}
	}
}
