/*
 * A TextBox that passes key presses and text changes through an InputMask and places its text by a
 * ContentAlignment and Margins. OnKeyPress and OnTextChanged run the base handlers only when the
 * mask's handler returns true. UpdateAlignment turns the horizontal part of the alignment into
 * TextAlign and the vertical part into an offset rectangle sent to the native control.
 * OnTextAlignChanged copies later TextAlign changes back into the alignment.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Printing;

namespace C1.Win.FlexGrid.Util.BaseControls
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract class MaskedTextBox : TextBox
	{
		InputMask _mask;
		ContentAlignment _align;
		Margins _margins;
		/// <summary>
		/// Line count measured by the last UpdateAlignment; OnTextChanged compares against it so
		/// text edits realign only when the number of lines changes.
		/// </summary>
		int _lastLineCount;

		public MaskedTextBox()
		{
			_mask = new InputMask(this);
			_lastLineCount = 0;
			_margins = new Margins(0, 0, 0, 0);
			_align = ContentAlignment.TopLeft;
		}
		public Margins Margins
		{
			get { return _margins; }
			set { _margins = value; UpdateAlignment(); }
		}
		public new ContentAlignment ContentAlignment
		{
			get { return _align; }
			set { _align = value; UpdateAlignment(); }
		}
		public string Mask
		{
			get { return _mask.Mask; }
			// Raising OnTextChanged after the mask changes sends the current text through the mask
			// gate and the line-count check again.
			set { _mask.Mask = value; OnTextChanged(null); }
		}
		public string Content
		{
			get { return _mask.GetContent(); }
		}
		public string GetValidContent()
		{
			// A null from the mask means the content is not valid, and the raw Text is returned
			// instead.
			string content = _mask.GetValidContent();
			if (content != null) return content;
			return this.Text;
		}
		public bool IsValid()
		{
			return _mask.GetValidContent() != null;
		}
		public char PlaceHolder
		{
			get { return _mask.PlaceHolder; }
			set { _mask.PlaceHolder = value; OnTextChanged(null); }
		}
		public int EditPosition(int index)
		{
			return _mask.EditPosition(index);
		}
		public int CurrentLine
		{
			get
			{
				return SendMessage(0x00c9, this.SelectionStart); // EM_LINEFROMCHAR
			}
		}
		public int LineCount
		{
			get
			{
				return SendMessage(0x00ba); // EM_GETLINECOUNT
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
				UpdateAlignment();
			base.OnVisibleChanged(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Tab and character 11 are marked handled and never reach the mask or the base
			// TextBox.
			if (e.KeyChar == (char)Keys.Tab || e.KeyChar == 11)
			{ e.Handled = true; return; }
			if (_mask.OnKeyPress(e))
				base.OnKeyPress(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			if (!_mask.OnTextChanged(e))
				return;
			if (_lastLineCount != LineCount)
				UpdateAlignment();
			base.OnTextChanged(e);
		}

		protected override void OnTextAlignChanged(EventArgs e)
		{
			// Keeps the vertical part of _align and replaces only the horizontal part with the new
			// TextAlign; e.g. MiddleLeft with TextAlign Right becomes MiddleRight.
			switch (_align)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					switch (this.TextAlign)
					{
						case HorizontalAlignment.Left:
							_align = ContentAlignment.TopLeft;
							break;
						case HorizontalAlignment.Right:
							_align = ContentAlignment.TopRight;
							break;
						case HorizontalAlignment.Center:
							_align = ContentAlignment.TopCenter;
							break;
						default:
							break;
					}
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					switch (this.TextAlign)
					{
						case HorizontalAlignment.Left:
							_align = ContentAlignment.MiddleLeft;
							break;
						case HorizontalAlignment.Right:
							_align = ContentAlignment.MiddleRight;
							break;
						case HorizontalAlignment.Center:
							_align = ContentAlignment.MiddleCenter;
							break;
						default:
							break;
					}
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					switch (this.TextAlign)
					{
						case HorizontalAlignment.Left:
							_align = ContentAlignment.BottomLeft;
							break;
						case HorizontalAlignment.Right:
							_align = ContentAlignment.BottomRight;
							break;
						case HorizontalAlignment.Center:
							_align = ContentAlignment.BottomCenter;
							break;
						default:
							break;
					}
					break;
				default:
					break;
			}
		}

		protected bool IsUpdating()
		{
			return _mask.IsUpdating();
		}

		void UpdateAlignment()
		{
			switch (_align)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					this.TextAlign = HorizontalAlignment.Left;
					break;
				default:
					this.TextAlign = HorizontalAlignment.Center;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					this.TextAlign = HorizontalAlignment.Right;
					break;
			}
			_lastLineCount = LineCount;
			var r = new C1.Util.Win.Win32.RECT();
			// The rectangle is the client area shrunk by the margins plus one pixel at left and
			// right; if that is shorter than the default control height, it spans from 0 to the
			// default height instead.
			r.left = _margins.Left + 1;
			r.top = _margins.Top;
			r.right = this.ClientRectangle.Right - _margins.Right - 1;
			r.bottom = this.ClientRectangle.Bottom - _margins.Bottom;
			if (r.Height < this.DefaultSize.Height)
			{
				r.top = 0;
				r.bottom = this.DefaultSize.Height;
			}
			// Example: rectangle height 40 and two lines of a 13-pixel font give 2*13+2 = 28, so
			// top is 12; Middle shifts the rectangle down by 6, Bottom by 12. When the text is at
			// least as tall as the rectangle, top is not positive and nothing moves.
			int heightOfLines = _lastLineCount * this.Font.Height + 2;
			int top = r.Height - heightOfLines;
			switch (_align)
			{
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					if (top > 0)
						r.Offset(0, top);
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					if (top > 0)
						r.Offset(0, top / 2);
					break;
			}
			C1.Util.Win.Win32.SendMessage(this.Handle, 0xb3, IntPtr.Zero, ref r);
		}

		/// <summary>
		/// Messages go straight to WndProc as a constructed Message rather than through the OS, and
		/// the reply is read from Result; reading Handle creates the window handle if it does not
		/// exist yet.
		/// </summary>
		internal int SendMessage(int msg)
		{
			var m = Message.Create(this.Handle, msg, (IntPtr)0, (IntPtr)0);
			this.WndProc(ref m);
			return (int)m.Result;
		}
		internal int SendMessage(int msg, int wParam)
		{
			var m = Message.Create(this.Handle, msg, (IntPtr)wParam, (IntPtr)0);
			this.WndProc(ref m);
			return (int)m.Result;
		}
		internal int SendMessage(int msg, Point pt)
		{
			var m = Message.Create(this.Handle, msg, (IntPtr)0, C1.Util.Win.Win32.IntPtrFromPoint(pt));
			this.WndProc(ref m);
			return (int)m.Result;
		}
	}
}
