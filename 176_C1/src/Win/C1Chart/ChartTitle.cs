/*
 * Draws a chart header or footer title through the chart's smart-painter presets when they are
 * enabled, and through the base title drawing otherwise. The preset names come from the style
 * name, and the text preset name adds ".Text" to it. With a background preset, only an opaque
 * style gets a fill. With a text preset, the style image and the text are drawn, rotated about the
 * title's centre when the style rotation is not Rotate0.
 */
using System;
using System.Drawing;

using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
  internal class ChartTitle : baseChartTitle
  {
    public ChartTitle(baseChartStyle c1Style, iChartRect ctrl, C1.Win.C1ChartBase.CompassEnum compass)
      : base(c1Style, ctrl, compass)
    {
    }
    public override void Draw(Graphics g, Rectangle r)
    {
      C1Chart chart = m_owner as C1Chart;
      if(chart != null)
      {
        Rectangle bounds = new Rectangle(m_location, m_size);
				// Any style name that does not start with "Header" is treated as a footer.
				String presetKey = Style.getStyleName().StartsWith("Header") ? "Header" : "Footer";
				String textKey = presetKey + ".Text";
				// A zero-width or zero-height title draws nothing at all, not even through the
				// base drawing.
				if(bounds.Width <= 0 || bounds.Height <= 0)
					return;

				Util.VisualEffects.Preset se = chart.SmartPainterEngine.GetPreset(presetKey);
				Util.VisualEffects.Preset te = chart.SmartPainterEngine.GetPreset(textKey);
				bool hasSE = se != null && se.Enabled;
				bool hasTE = te != null && te.Enabled;
				if(hasSE || hasTE)
				{
					if(hasSE)
					{
						if(Style.Opaque)
							chart.SmartPainterEngine.DrawRect(g, Style.BackColor, bounds, presetKey);
					}
					else
						m_ChartStyle.Draw(g, bounds, "", null);

					// Without an enabled text preset, DrawContent draws the content in r rather
					// than in bounds.
					if(hasTE)
					{
						if(m_ChartStyle.Image != null)
							m_ChartStyle.DrawContent(g, bounds, "", m_ChartStyle.Image);
						if(this.Text.Length > 0)
						{
							StringFormat sf = m_ChartStyle.utilStyle().GetStringFormat(this.Text, g, this.Style.Font);
							switch(this.m_ChartStyle.Rotation)
							{
								case Util.Styles.RotationEnum.Rotate0:
									chart.SmartPainterEngine.DrawString(g, Text, Style.Font, Style.ForeColor, bounds, textKey, sf, 0F);
									break;
								default:
									{
										bool verticalText = (sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0;

										RectangleF rInner = bounds;
										PointF ptCenter = new PointF(rInner.X + 0.5F * rInner.Width, rInner.Y + 0.5F * rInner.Height);
										float rot = 0;
										switch(m_ChartStyle.Rotation)
										{
											case Util.Styles.RotationEnum.Rotate90:
												rot = 90F;
												// A quarter turn swaps width and height and keeps
												// the box centred. For example, bounds of 200x20 at
												// (0,0) have centre (100,10), so rInner becomes
												// 20x200 at (90,-90).
												rInner.Width = bounds.Height;
												rInner.X = ptCenter.X - 0.5F * rInner.Width;

												rInner.Height = bounds.Width;
												rInner.Y = ptCenter.Y - 0.5F * rInner.Height;
												if(verticalText)
													rInner.Y += 2;
												break;

											case Util.Styles.RotationEnum.Rotate180:
												rot = 180F;
												if(verticalText)
													rInner.X -= 3;
												break;

											case Util.Styles.RotationEnum.Rotate270:
												rot = 270F;
												rInner.Width = bounds.Height;
												rInner.X = ptCenter.X - 0.5F * rInner.Width;

												rInner.Height = bounds.Width;
												rInner.Y = ptCenter.Y - 0.5F * rInner.Height;
												if(verticalText)
												{
													rInner.X -= 1;
													rInner.Y += 1;
												}
												break;
										}

										chart.SmartPainterEngine.DrawString(g, Text, Style.Font, Style.ForeColor, rInner, textKey, sf, rot);
									}
									break;
							}
						}
					}
					else
						DrawContent(g, r);
				}
				else
          base.Draw(g, r);
      }
      else
        base.Draw (g, r);
    }
  }
}
