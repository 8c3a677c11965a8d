/*
 * Lays out the legend and title regions inside the chart's rectangle. MeasureLegend and DrawTitle
 * each take a rectangle, carve their region off one side, store it for the LegendRect, HeaderRect
 * or FooterRect getters, and return the remaining space, so calls can be chained. DrawTitle also
 * draws the title, while MeasureLegend only positions the legend. RenderChart is an empty virtual
 * that subclasses may override.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.Chart
{
	internal class ChartRendererBase
	{
		protected IChartBase _chartBase;
		protected _Rect _legendRect;
		protected _Rect _headerRect;
		protected _Rect _footerRect;
		protected Position _legendPosition;

		/// <summary>
		/// This is the largest share of the width (left/right) or height (top/bottom) that the
		/// legend may take.
		/// </summary>
		private const double MAX_LEGEND_SIZE = 0.67;

		public _Rect LegendRect
		{
			get { return _legendRect; }
		}

		public _Rect HeaderRect
		{
			get { return _headerRect; }
		}

		public _Rect FooterRect
		{
			get { return _footerRect; }
		}

		/// <summary>
		/// Example: a 600 × 400 rect with a right legend wanting 500 wide caps it at 402, leaves
		/// 198, and places the legend at Left + 198, centred vertically. Right and Bottom only
		/// shrink the size, while Left and Top also move the origin past the legend. Top and Bottom
		/// cap only the height. An unmatched position leaves the legend at (0, 0).
		/// </summary>
		protected _Rect MeasureLegend(IRenderEngine engine, ILegend legend, _Rect rect)
		{
			double w = rect.Width;
			double h = rect.Height;

			_legendPosition = legend.GetPosition(w, h);
			_Size legendSize = legend.GetDesiredSize(engine, w, h);
			_Point legendPoint = new _Point();

			switch (_legendPosition) {
				case Position.Right:
					legendSize.Width = Math.Min(legendSize.Width, MAX_LEGEND_SIZE * w);  // Don't allow legend to be covered larger than a set percent (MAX_LEGEND_SIZE )
					w -= legendSize.Width;
					legendSize.Height = Math.Min(legendSize.Height, rect.Height);  // makes sure the height will not be outside the chart control rect
					legendPoint = new _Point(rect.Left + w, rect.Top + 0.5 * (h - legendSize.Height));

					break;
				case Position.Left:
					legendSize.Width = Math.Min(legendSize.Width, MAX_LEGEND_SIZE * w);  // Don't allow legend to be covered larger than a set percent (MAX_LEGEND_SIZE) 
					w -= legendSize.Width;
					legendSize.Height = Math.Min(legendSize.Height, rect.Height);  // makes sure the height will not be outside the chart control rect
					legendPoint = new _Point(rect.Left, rect.Top + 0.5 * (h - legendSize.Height));

					rect.Left += legendSize.Width;  // Shift rect to the right to avoid being drawn over the legend
					break;
				case Position.Top:
					legendSize.Height = Math.Min(legendSize.Height, MAX_LEGEND_SIZE * h);  // Don't allow legend to be covered larger than a set percent (MAX_LEGEND_SIZE) 
					h -= legendSize.Height;
					// Top and Bottom centre the legend horizontally from rect.Left.
					legendPoint = new _Point(rect.Left + 0.5 * (w - legendSize.Width), rect.Top);

					rect.Top += legendSize.Height;  // Shift rect to the bottom to avoid being drawn over the legend
					break;
				case Position.Bottom:
					legendSize.Height = Math.Min(legendSize.Height, MAX_LEGEND_SIZE * h);  // Don't allow legend to be covered larger than a set percent (MAX_LEGEND_SIZE) 
					h -= legendSize.Height;
					legendPoint = new _Point(rect.Left + 0.5 * (w - legendSize.Width), rect.Top + h);
					break;
			}

			_legendRect = new _Rect(legendPoint.X, legendPoint.Y, legendSize.Width, legendSize.Height);
			rect.Width = w;
			rect.Height = h;
			return rect;
		}

		/// <summary>
		/// An empty title clears the stored region and returns the rect unchanged.
		/// </summary>
		protected _Rect DrawTitle(IRenderEngine engine, _Rect rect, string title, bool isFooter)
		{
			_Size titleSize = new _Size();
			if (isFooter)
				_footerRect = _Rect.Empty;
			else
				_headerRect = _Rect.Empty;
			if (!string.IsNullOrEmpty(title))
			{
				_Style bs = _chartBase.GetStyle(null);
				_Style ts = _chartBase.GetStyle((isFooter) ? "Footer" : "Header");
				// Layers the Header or Footer style over the base style. When that style has no
				// Stroke, its Fill is copied into Stroke, because the text is painted with Stroke
				// as its fill.
				if (ts == null)
					ts = bs;
				else
				{
					if (ts.Stroke == null)
						ts.Stroke = ts.Fill;
					ts = ts.Combine(bs);
				}
				_Style tbs = _chartBase.GetStyle((isFooter) ? "FooterBorder" : "HeaderBorder");
				engine.SetFont(ts.Font);
				titleSize = engine.MeasureString(title);
				int align = ts.HAlign;
				double sw = 0d;
				double gap = 2d;
				if (tbs != null)
				{
					sw = tbs.StrokeThickness;
				}
				// tw is the box height and th its width: text size plus border plus a 2-unit gap
				// on each side. For 80 × 14 text with a 1-unit border, tw = 20 and th = 86.
				double tw = titleSize.Height + 2 * sw + 2 * gap;
				double th = titleSize.Width + 2 * sw + 2 * gap;

				// Header and footer both take tw from the height; only the header then moves Top
				// down, after it is drawn.
				rect.Height -= tw;

				if (isFooter)
				{
					// HAlign 0 aligns left, 2 aligns right, and any other value centres;
					// RenderText gets the same code. The footer starts at rect.Bottom, which is
					// read after the shrink.
					if (align == 0)
						_footerRect = new _Rect(rect.Left, rect.Bottom, th, tw);
					else if (align == 2)
						_footerRect = new _Rect(rect.Left + (rect.Width - th), rect.Bottom, th, tw);
					else
						_footerRect = new _Rect(rect.Left + 0.5 * (rect.Width - th), rect.Bottom, th, tw);
					if (tbs != null)
					{
						engine.SetFill(tbs.Fill);
						engine.SetStroke(tbs.Stroke);
						engine.SetStrokePattern(tbs.StrokePattern);
						engine.SetStrokeThickness(tbs.StrokeThickness);
						// Insets the border by half the stroke so the line stays inside the box.
						engine.DrawRect(_footerRect.Left + 0.5 * sw, _footerRect.Top + 0.5 * sw, _footerRect.Width - sw, _footerRect.Height - sw);
					}
					engine.SetFill(ts.Stroke);
					_Rect textRect = new _Rect(_footerRect.Left + sw + gap, _footerRect.Top + sw + gap, titleSize.Width, titleSize.Height);
					if (align == 0)
						RenderUtils.RenderText(engine, title, new _Point(textRect.Left, textRect.Top), 0, 0, null, null);
					else if (align == 2)
						RenderUtils.RenderText(engine, title, new _Point(textRect.Right, textRect.Top), 2, 0, null, null);
					else
						RenderUtils.RenderText(engine, title, new _Point(textRect.Left + 0.5 * textRect.Width, textRect.Top), 1, 0, null, null);
				}
				else
				{
					if (align == 0)
						_headerRect = new _Rect(rect.Left, rect.Top, th, tw);
					else if (align == 2)
						_headerRect = new _Rect(rect.Left + (rect.Width - th), rect.Top, th, tw);
					else
						_headerRect = new _Rect(rect.Left + 0.5 * (rect.Width - th), rect.Top, th, tw);
					if (tbs != null)
					{
						engine.SetFill(tbs.Fill);
						engine.SetStroke(tbs.Stroke);
						engine.SetStrokePattern(tbs.StrokePattern);
						engine.SetStrokeThickness(tbs.StrokeThickness);
						engine.DrawRect(_headerRect.Left + 0.5 * sw, _headerRect.Top + 0.5 * sw, _headerRect.Width - sw, _headerRect.Height - sw);
					}
					engine.SetFill(ts.Stroke);
					_Rect textRect = new _Rect(_headerRect.Left + sw + gap, _headerRect.Top + sw + gap, titleSize.Width, titleSize.Height);
					if (align == 0)
						RenderUtils.RenderText(engine, title, new _Point(textRect.Left, textRect.Top), 0, 0, null, null);
					else if (align == 2)
						RenderUtils.RenderText(engine, title, new _Point(textRect.Right, textRect.Top), 2, 0, null, null);
					else
						RenderUtils.RenderText(engine, title, new _Point(textRect.Left + 0.5 * textRect.Width, textRect.Top), 1, 0, null, null);

					rect.Top += tw;
				}
			}
			return rect;
		}

		public virtual void RenderChart(IChartBase chart, IRenderEngine engine, double x, double y, double w, double h)
		{
		}

	}
}
