/*
 * Draws a tooltip directly on the adorner window of a GlyphManager's BehaviorService, driven by
 * one timer. Setting Text to a new value erases any tip being shown and restarts a 500 ms delay.
 * The first tick then draws the tip just below the cursor and switches the interval to 5000 ms,
 * and the next tick erases it and stops. After Dispose the timer is null, so Text must not be set
 * again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	// Simple tooltip drawn on the designer's adorner window.
	// INTERNAL
	internal class DesignerToolTip : IDisposable
	{
		Timer _timer;
		Rectangle _rectangle = Rectangle.Empty;
		string _text = string.Empty;
		GlyphManager _manager;
		const int
			InitialDelay = 500,
			AutoPopupDelay = 5000;

		public DesignerToolTip(GlyphManager manager)
		{
			_manager = manager;
			_timer = new Timer();
			_timer.Interval = InitialDelay;
			_timer.Tick += new System.EventHandler(_timer_Tick);
		}

		public void Dispose()
		{
			if (_timer != null)
			{
				_timer.Stop();
				_timer.Dispose();
				_timer = null;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					// An unchanged value leaves a showing tip and the running timer alone; a new
					// one erases the old tip and starts the initial delay again.
					_timer.Stop();
					_text = value;
					if (_rectangle.IsEmpty == false)
					{
						_manager.BehaviorService.Invalidate(_rectangle);
						_rectangle = Rectangle.Empty;
					}
					_timer.Interval = InitialDelay;
					_timer.Start();
				}
			}
		}

		void _timer_Tick(object sender, System.EventArgs e)
		{
			// A non-empty rectangle means a tip is on screen, so this tick is the auto-popup
			// timeout: erase it and stop.
			if (!_rectangle.IsEmpty)
			{
				_manager.BehaviorService.Invalidate(_rectangle);
				_rectangle = Rectangle.Empty;
				_timer.Stop();
				return;
			}
			if (!string.IsNullOrEmpty(_text))
			{
				try
				{
					System.Drawing.Graphics g = _manager.BehaviorService.AdornerWindowGraphics;
					// setup information message
					Font font = Control.DefaultFont;

					Point pt = _manager.BehaviorService.ScreenToAdornerWindow(Cursor.Position);
					Size sz = Size.Round(g.MeasureString(_text, font));
					// The tip sits three quarters of the cursor height below the cursor; for
					// example, a 32-pixel cursor puts it 24 pixels down.
					_rectangle = new Rectangle(
					   pt.X,
					   pt.Y + 3 * Cursor.Current.Size.Height / 4,
					   sz.Width, sz.Height);
					// Inflating by 2 adds 2 pixels of padding on each side, so a 100×14 text gives
					// a 104×18 box.
					_rectangle.Inflate(2, 2);
					// adjust rectangle so it is not clipped
					if (_rectangle.Right > _manager.Control.Width)
					{
						// For example, a right edge of 520 on a 500-pixel-wide control moves the
						// box 20 pixels left.
						_rectangle.Offset(_manager.Control.Width - _rectangle.Right, 0);
					}
					GlyphUtil.DrawRoundRectangle(
						g,
						SystemBrushes.Info,
						SystemPens.InfoText,
						_rectangle,
						3);
					StringFormat fmt = new System.Drawing.StringFormat();
					fmt.Alignment = StringAlignment.Center;
					fmt.LineAlignment = StringAlignment.Center;
					// draw info message
					g.DrawString(
						_text,
						font,
						SystemBrushes.InfoText,
						_rectangle,
						fmt);
					// Grown by one pixel so that the later Invalidate also covers the outline's
					// right and bottom edges.
					_rectangle.Width += 1;
					_rectangle.Height += 1;
					fmt.Dispose();
				}
				catch
				{
				}
				// The timer restarts even if drawing failed, so the next tick still clears any
				// rectangle that was set.
				_timer.Interval = AutoPopupDelay;
				_timer.Start();
			}
		}
	}
}
