/*
 * Renders the sample text "123" in a rule's style. UpdateWith copies font, colors and alignment
 * from that style, or turns a gradient into five flat stripes that RenderContent paints under the
 * text. Size never drops below _scaledSize, which UpdateSize recomputes from the text measured in
 * bold italic.
 */
using System;
using C1.Framework;
using System.Drawing;
using C1.Win.RulesManager.Util;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
	internal class PreviewElement : BaseTextElement
	{

		public PreviewElement()
			: base(c_defaultText)
		{
			Size = _scaledSize = Util.HighDpi.Scale(c_defaultSize, c_defaultSize);
			Style.Border = Util.HighDpi.Scale(1);
			Style.Padding = new Thickness(Util.HighDpi.Scale(4), Util.HighDpi.Scale(2));
		}

		public void UpdateWith(IRule rule)
		{
			// A null rule, or a rule without a style, resets the look: no font, a transparent
			// fill, a gray border and centered text.
			IItemStyleEx sample = (rule != null) ? rule.Style : null;

			if (sample != null)
			{
				// The previous font is disposed before a new one replaces it. Empty colors fall
				// back to transparent text and a gray border.
				_font?.Dispose();
				Style.Font = _font = new Font(GetFont(this), sample.FontStyle);
				Style.ForeColor = sample.ForeColor.IsEmpty ? Color.Transparent : sample.ForeColor;
				Style.BorderColor = sample.BorderColor.IsEmpty ? Color.Gray : sample.BorderColor;
				Style.HorizontalAlignment = Util.ContentToHorizontalAlignment(sample.TextAlignment);
				Style.VerticalAlignment = Util.ContentToVerticalAlignment(sample.TextAlignment);

				if (sample.Gradient != null
					&& sample.Gradient.BackgroundPoints != null
					&& sample.Gradient.BackgroundPoints.Length != 0)
				{
					Style.BackColor = Color.Empty;
					// Stripes 0, 2 and 4 come from the first, middle and last points, and stripes
					// 1 and 3 are halfway blends. Example: with 4 points, indices 0, 2 and 3 are
					// used.
					int count = sample.Gradient.BackgroundPoints.Length;
					if (count > 0)
					{
						GradientPoint first = sample.Gradient.BackgroundPoints[0];
						GradientPoint middle = sample.Gradient.BackgroundPoints[count / 2];
						GradientPoint last = sample.Gradient.BackgroundPoints[count - 1];
						var c0 = first.Color.IsEmpty ? Color.Transparent : first.Color;
						var c2 = middle.Color;
						var c4 = last.Color.IsEmpty ? Color.Transparent : last.Color;

						_backColors = new Color[5];
						_backColors[0] = c0;
						_backColors[2] = c2;
						_backColors[4] = c4;

						// A middle color that is empty, transparent or a FixedPoint is replaced by
						// the halfway blend of the two ends.
						if (c2.IsEmpty || c2 == Color.Transparent || middle.Type == GradientColorType.FixedPoint)
						{
							_backColors[2] = c2 = Util.BlendColor(c0, c4, 0.5f);
						}
						_backColors[1] = Util.BlendColor(c0, c2, 0.5f);
						_backColors[3] = Util.BlendColor(c2, c4, 0.5f);
					}
				}
				else
				{
					_backColors = null;
					Style.BackColor = sample.BackColor;
				}

			}
			else
			{
				Style.Font = null;
				Style.ForeColor = Color.Transparent;
				Style.BackBrush = null;
				Style.BackColor = Color.Transparent;
				Style.BorderColor = Color.Gray;
				Style.HorizontalAlignment = Alignment.Center;
				Style.VerticalAlignment = Alignment.Center;
				_backColors = null;
			}

			UpdateSize();
			SetDirty(true);
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			if (_backColors != null)
			{
				// The width is split into five stripes, and the remainder goes one pixel each to
				// the first stripes. Example: 52 pixels gives widths 11, 11, 10, 10 and 10.
				int stripeWidth = r.Width / 5;
				int remainder = r.Width % 5;

				Rectangle r2 = r;
				// Stripes are inset at the top and bottom by the style margins.
				r2.Y = r2.Y + Style.Margins.Top;
				r2.Height = r2.Height - Style.Margins.Height;
				r2.Width = stripeWidth;

				foreach (Color c in _backColors)
				{
					using (SolidBrush br = new SolidBrush(c))
					{
						if (remainder > 0)
						{
							r2.Width++;
							remainder--;
						}
						g.FillRectangle(br, r2);
						r2.X = r2.Right;
						r2.Width = stripeWidth;
					}
				}
			}

			base.RenderContent(g, r);
		}

		public override void Layout(Graphics g)
		{
			// With AutoSize on, the size is at least _scaledSize in each dimension.
			if (AutoSize)
			{
				Size = new Size(Math.Max(_scaledSize.Width, Size.Width),
					Math.Max(_scaledSize.Height, Size.Height));
			}
			base.Layout(g);
		}

		/// <summary>
		/// Width and height are each at least c_defaultSize (32) before scaling. Size is assigned
		/// only when the result changes.
		/// </summary>
		private void UpdateSize()
		{
			using (Font font = new Font(GetFont(this), FontStyle.Bold | FontStyle.Italic))
			{
				var delta = 2;      //need for fixing 'Element Size Change' blick
				var csize = TextRenderer.MeasureText(c_defaultText, font);
				var width = Math.Max(c_defaultSize, csize.Width + Style.Padding.Width + Style.Border.Width + delta);
				var height = Math.Max(c_defaultSize, csize.Height + Style.Padding.Height + Style.Border.Height + delta);
				var newSize = Util.HighDpi.Scale(width, height);

				if (newSize != _scaledSize)
					Size = _scaledSize = newSize;
			}
		}

		private Font _font;
		private Color[] _backColors;
		private Size _scaledSize;
		private const int c_defaultSize = 32;
		private const string c_defaultText = "123";
	}
}
