/*
 * Common design-time UI for a chart. It finds the chart through the designer's control or a direct
 * chart reference, converts coordinates through it, and repaints it while its changing flag is
 * set. The class draws a status text and a delayed tooltip straight onto the chart surface and
 * places dialogs beside the chart. The tooltip runs on its own timer: setting Text starts a 500 ms
 * delay, the next tick paints it if the pointer is still over the same text, and a 5000 ms tick
 * later repaints the chart to erase it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;

namespace C1.Win.C1ChartBase.Designer
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class BaseDesignerUI : IDisposable
	{
		#region members
		internal ToolTip _toolTip;
		protected ControlDesigner m_basedesigner;
		protected baseChart m_basechart;
		protected string m_statusText = "";
		protected bool m_inUI, m_dragging;
		protected Timer m_timer = new Timer();
		protected const int PopupTime = 1000;
		protected bool m_btn_visible;
		internal ChToolBar _toolBar, _ctxToolBar;

		Point _dlgLocation = Point.Empty;

		protected bool m_runtime, m_editing_text;
		protected baseChartRect m_selection;
		protected baseChartRect m_crect, m_rect;
		protected bool m_drawUI = true;
		protected bool m_isweb;
		protected bool m_updateGallery = true;
		#endregion
		#region properties
		protected baseChartRect Selection
		{
			get { return m_selection; }
		}
		/// <summary>
		/// Prefers the designer's control; when a designer is set but its control is not a
		/// baseChart, this returns null rather than falling back to m_basechart.
		/// </summary>
		private baseChart BaseChart
		{
			get
			{
				if (m_basedesigner != null)
				{
					return m_basedesigner.Control as baseChart;
				};
				return m_basechart;
			}
		}
		protected string StatusText
		{
			get { return m_statusText; }
			set { m_statusText = value; }
		}
		#endregion
		#region methods
		#region IDispose

		public virtual void Dispose()
		{
			m_timer.Dispose();
			if (_toolTip != null)
			{
				_toolTip.Dispose();
				_toolTip = null;
			}
		}
		#endregion
		#region misc

		#region model-independent
		protected virtual Point GetCursorPosition()
		{
			// Converted position of the Cursor to the point relative to BaseChart
			Point pos = Control.MousePosition;
			return BaseChart.PointToClient(pos);
		}
		protected virtual Rectangle RectangleToScreen(Rectangle r)
		{
			return BaseChart.RectangleToScreen(r);
		}
		protected virtual Point PointToScreen(Point pt)
		{
			return BaseChart.PointToScreen(pt);
		}

		protected virtual Size GetSize()
		{
			return BaseChart.Size;
		}
		protected virtual Graphics CreateGraphics()
		{
			return BaseChart.CreateGraphics();
		}
		/// <summary>
		/// Sets the chart's changing flag around Invalidate and swallows any exception from it, so
		/// the flag is always cleared; a null chart does nothing.
		/// </summary>
		protected virtual void InvalidateNotFireChanged()
		{
			baseChart bascChart = this.BaseChart;
			if (bascChart != null)
			{
				bascChart.changing = true;
				try
				{
					bascChart.Invalidate();
				}
				catch
				{
				}
				bascChart.changing = false;
			}

		}
		#endregion

		#region timer
		/// <summary>
		/// Acts once per start; the buttons appear only when the pointer is outside the UI and,
		/// outside web mode, no drag is under way.
		/// </summary>
		protected virtual void timer_Tick(object sender, System.EventArgs e)
		{
			m_timer.Stop();
			if (!m_inUI)
			{
				if (!m_dragging || m_isweb)
				{
					m_btn_visible = true;
					InvalidateNotFireChanged();
				}
			}
		}
		#endregion

		#region drawing
		/// <summary>
		/// Starts at index 1, so the first button stays visible in both states; _toolBar must be
		/// set.
		/// </summary>
		protected void ShowToolbar(bool show)
		{
			for (int i = 1; i < _toolBar.Buttons.Count; i++)
			{
				_toolBar.Buttons[i].Visible = show;
			}
			InvalidateNotFireChanged();
		}

		protected void PaintStatusBar(Graphics g)
		{
			if (m_statusText.Length > 0)
			{
				Font font = Control.DefaultFont;
				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Center;
				fmt.LineAlignment = StringAlignment.Center;
				SizeF sz = g.MeasureString(m_statusText, font, PointF.Empty, fmt);
				sz.Width += 2;
				sz.Height += 2;

				// Sits 2 pixels from the left and 3 pixels above the bottom, sized to the measured
				// text plus 2, on a fill with alpha 192.
				Rectangle rc = new Rectangle(2, GetSize().Height - (int)sz.Height - 3, (int)sz.Width, (int)sz.Height);
				SolidBrush sbrush = new SolidBrush(Color.FromArgb(192, SystemColors.Window));
				baseChartUtils.DrawRoundRectangle(g, sbrush, SystemPens.Highlight, rc, 2);

				sbrush.Dispose();
				g.DrawString(m_statusText, font, SystemBrushes.ControlText, rc, fmt);
				fmt.Dispose();
			}
		}

		/// <summary>
		/// Painted onto the chart's Graphics rather than shown in a window, so it is hidden by
		/// invalidating the chart.
		/// </summary>
		internal class ToolTip : IDisposable
		{
			private baseChart _chart;
			private BaseDesignerUI _ui;
			private Timer _timer;
			private string _text = "";
			private bool _visible;
			const int InitialDelay = 500;
			const int AutoPopupDelay = 5000;
			public ToolTip(BaseDesignerUI ui)
			{
				_ui = ui;
				_timer = new Timer();
				_timer.Interval = InitialDelay;
				_timer.Tick += new EventHandler(_timer_Tick);
			}
			public string Text
			{
				get { return _text; }
				set
				{
					// Only a real change restarts the 500 ms delay, and it first erases a bubble
					// that is showing.
					if (_text != value)
					{
						_timer.Stop();
						_text = value;
						if (_visible)
						{
							_visible = false;
							_ui.InvalidateNotFireChanged();
						}
						_timer.Interval = InitialDelay;
						_timer.Start();
					}
				}
			}
			private void _timer_Tick(object sender, EventArgs e)
			{
				_chart = _ui.BaseChart;
				if (_chart == null)
				{
					_timer.Stop();
					return;
				}
				if (_visible)
				{
					_ui.InvalidateNotFireChanged();
					_visible = false;
					_timer.Stop();
				}
				else
				{
					Point pos = _ui.GetCursorPosition();

					// The bubble is drawn only if the pointer still maps to the same non-empty
					// text; otherwise the timer keeps running and the check repeats on each tick.
					if (_ui.GetToolTipText(pos.X, pos.Y) == _text && _text.Length > 0)
					{
						_visible = true;
						Graphics g = _ui.CreateGraphics();
						Font font = Control.DefaultFont;
						Point pt = pos;
						SizeF sz = g.MeasureString(_text, font);
						// The bubble starts 3/4 of a cursor height below the pointer. It is pulled
						// left to end 3 pixels inside the right edge, and in the lower half it is
						// moved up by 6/4 of a cursor height. With a 32-pixel cursor it moves from
						// 24 below to 24 above the pointer.
						RectangleF rc = new RectangleF(pt.X, pt.Y + (3 * Cursor.Current.Size.Height / 4), sz.Width, sz.Height);
						rc.Inflate(2, 2);
						if (!_ui.m_isweb)
						{
							if (rc.Right + 1 > _chart.Width)
							{
								rc.Offset(_chart.Width - rc.Right - 3, 0);
							}
							if (rc.Top > _chart.Height / 2)
							{
								rc.Offset(0, -6 * Cursor.Current.Size.Height / 4);
							}
						}
						else
						{
							Rectangle rcb = new Rectangle(new Point(0, 0), _ui.GetSize());

							if (rc.Right + 1 > rcb.Width)
							{
								rc.Offset(rcb.Width - rc.Right - 3, 0);
							}
							if (rc.Top > rcb.Height / 2)
							{
								rc.Offset(0, -6 * Cursor.Current.Size.Height / 4);
							}

						}


						baseChartUtils.DrawRoundRectangle(g, SystemBrushes.Info, SystemPens.InfoText, rc, 3);
						StringFormat fmt = new StringFormat();
						fmt.Alignment = StringAlignment.Center;
						fmt.LineAlignment = StringAlignment.Center;
						g.DrawString(_text, font, SystemBrushes.InfoText, rc, fmt);
						fmt.Dispose();
						g.Dispose();
						_timer.Interval = AutoPopupDelay;
						_timer.Start();
					}
				}
			}
			#region IDispose

			public void Dispose()
			{
				if (_timer != null)
				{
					_timer.Dispose();
				}
			}
			#endregion
		}

		/// <summary>
		/// The main toolbar takes precedence over the context toolbar; outside both the result is
		/// empty.
		/// </summary>
		protected virtual string GetToolTipText(int x, int y)
		{
			String txt = "";
			if (_toolBar != null && _toolBar.Rectangle.Contains(x, y))
			{
				txt = _toolBar.GetStatus(x, y);
			}
			else if (_ctxToolBar != null && _ctxToolBar.Rectangle.Contains(x, y))
			{
				txt = _ctxToolBar.GetStatus(x, y);
			}
			return txt;
		}
		#endregion
		/// <summary>
		/// Uses _dlgLocation when it is set, otherwise the chart's top-right corner in screen
		/// coordinates. A resulting point of (0,0) counts as empty and leaves the form's start
		/// position alone.
		/// </summary>
		protected void PlaceDialog(Form frm)
		{
			Point pt = _dlgLocation;
			if (pt.IsEmpty && BaseChart != null)
			{
				pt = new Point(GetSize().Width, 0);
				pt = PointToScreen(pt);
			}
			if(!pt.IsEmpty)
			{
				frm.StartPosition = FormStartPosition.Manual;
				frm.Location = pt;
				baseChartUtils.AdjustFormPosition(BaseChart, frm);
			}
		}
		public virtual bool GetHitTest(Point point)
		{
			return false;
		}
		#endregion
		#endregion
	}
}
