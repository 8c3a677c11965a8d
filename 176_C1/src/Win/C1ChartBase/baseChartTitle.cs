using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1ChartBase
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class baseChartTitle : baseChartRect, IDisposable
	{
		/// <summary>
		/// Created on first use through the RtfRenderer property and released only by Dispose, so
		/// titles that never hold RTF never allocate one.
		/// </summary>
		RtfRenderer _rr = null;
		string _rtf = ""; // can't be null !!! Used in IsRtf property

		public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl) : base(c1Style, ctrl)
		{
			m_compass = CompassEnum.East;
			m_visible = true;
		}

		public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl,CompassEnum compass)
			: base(c1Style, ctrl)
		{
			m_compass = compass;
			m_visible = true;
		}

		/// <summary>
		/// Copies the RTF text but not the renderer; the copy creates its own renderer when it
		/// first needs one.
		/// </summary>
		internal void fromOther(baseChartTitle other)
		{
			base.fromOther(other);
			this._rtf = other._rtf;
		}

		private RtfRenderer RtfRenderer
		{
			get
			{
                if (_rr == null)
                {
                    _rr = new RtfRenderer();
                }
				return _rr;
			}
		}

		internal string Rtf
		{
			get { return _rtf; }
			set
			{
				// Assigning the same text again does not call NotifyChanges.
				if (_rtf != value)
				{
					_rtf = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Edits go through a throwaway RichTextBox: load the current RTF, put the caret at the end
		/// so the color and font apply only to the appended text, then read the whole document
		/// back.
		/// </summary>
		internal void AppendRtfText(string rtfstr, Color clr, Font fnt)
		{
			RichTextBox tb = new RichTextBox();
			tb.Rtf = _rtf;
			tb.SelectionStart = tb.TextLength;
			// Transparent has no RTF equivalent here, so it is written as black.
			if (clr == Color.Transparent)
			{
				clr = Color.Black;
			}
			else
			{
				// Make sure the color is not semi-transparent
				// semi-transparent colors cannot be appended because
				// resulting color cannot be converted to the valid RTF color.
				if (clr.A != 255)
					clr = Color.FromArgb(255, clr);
			}
			tb.SelectionColor = clr;
			tb.SelectionFont = fnt;
			tb.AppendText(rtfstr);
			Rtf = tb.Rtf;
		}
		

		/// <summary>
		/// Same as the overload above, but also sets the paragraph alignment of the appended text.
		/// </summary>
		internal void AppendRtfText(string rtfstr, Color clr, Font fnt, HorizontalAlignment align)
		{
			RichTextBox tb = new RichTextBox();
			tb.Rtf = _rtf;
			tb.SelectionStart = tb.TextLength;
			if (clr == Color.Transparent)
			{
				clr = Color.Black;
			}
			else
			{
				// Make sure the color is not semi-transparent
				// semi-transparent colors cannot be appended because
				// resulting color cannot be converted to the valid RTF color.
				if (clr.A != 255)
					clr = Color.FromArgb(255, clr);
			}
			tb.SelectionColor = clr;
			tb.SelectionFont = fnt;
			tb.SelectionAlignment = align;
			tb.AppendText(rtfstr);
			Rtf = tb.Rtf;
		}

		bool IsRtf
		{
			get
			{
				return _rtf != null && _rtf.Length > 0;
			}
		}

		/// <summary>
		/// A positive SizeDefault width or height is used as is; only non-positive parts are
		/// measured from the RTF.
		/// </summary>
		protected override Size GetContentSize(Graphics g, Size rsz, string txt)
		{
			if (IsRtf)
			{
				Size baseSize = SizeDefault;
				if (baseSize.Width <= 0)
				{
					// assume, it's a horizontal title
					if (Compass == CompassEnum.North || Compass == CompassEnum.South)
					{
						baseSize.Width = rsz.Width;
					}
					else
					{
						// assume, it's a vertical title, by taking the width 
						// to compute height, we can optimize results, especially for
						// vertical titles.
						// use half of the height for that
						baseSize.Width = rsz.Width / 2;
					}
				}
				if (baseSize.Height <= 0)
				{
					RtfRenderer.Rtf = _rtf;
					SizeF bsz = (SizeF)base.GetContentSize(g, rsz, null);
					// Height is the RTF height at the chosen width plus what the base measures
					// with no text. It is capped at a third of the available height for north or
					// south titles. Example: rsz 300x180 docked north gives width 300 and a cap of
					// 60.
					baseSize.Height = RtfRenderer.GetHeight(g, baseSize.Width) + (int)(bsz.Height);
					int maxh = rsz.Height;
					if (Compass == CompassEnum.North || Compass == CompassEnum.South)
					{
						maxh = maxh / 3;
					}
					if (baseSize.Height > maxh)
					{
						baseSize.Height = maxh;
					}
				}
				return baseSize;
			}
			else
			{
				return base.GetContentSize(g, rsz, txt);
			}
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			if (IsRtf)
			{
				if (m_visible && m_ChartStyle != null)
				{
					Rectangle rect = new Rectangle(m_location, m_size);
					if (rect.IntersectsWith(r))
					{
						m_ChartStyle.Draw(g, rect, null, null);
						// The renderer is reloaded with text and back color on every draw and
						// cleaned up right after.
						RtfRenderer.Rtf = _rtf;
						RtfRenderer.BackColor = m_ChartStyle.BackColor;
						Rectangle valueRect = _innerRect;
						RtfRenderer.Draw(g, valueRect.X, valueRect.Y, valueRect.Width, valueRect.Height);
						this.RtfRenderer.CleanUp();
					}
				}
			}
			else
			{
				base.Draw(g, r);
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			// _rr is set to null afterwards, so repeated calls do nothing, and a later draw would
			// create a new renderer.
			if (_rr != null)
			{
				_rr.Dispose();
				_rr = null;
			}
		}

		#endregion
	}
}
