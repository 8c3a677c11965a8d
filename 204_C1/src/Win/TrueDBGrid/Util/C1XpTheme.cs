/*
 * Paints themed push buttons, combo buttons, tree glyphs, radio buttons, check boxes and headers
 * through one shared VisualStyleRenderer. Each Draw method re-targets that renderer with
 * SetParameters and then paints into the rectangle clipped to the caller's clip bounds. The
 * constructor builds the renderer only when Available is true; otherwise the Renderer property
 * creates it on first use.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace C1.Win.TrueDBGrid.Util
{
	/// <summary>
	/// Theme helper class. Supports XP themes if available.
	/// </summary>
	internal class C1XpTheme : IDisposable
	{
		private VisualStyleRenderer _renderer;

		/// <summary>
		/// Control that owns this theme
		/// </summary>
		protected Control _control;

		internal C1XpTheme(Control control) 
		{
			if(Available)
			{
				_renderer = new VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal);

			}
			_control = control;
		}

		/// <summary>
		/// When visual styles are unavailable this returns false and leaves the caller's theme
		/// reference as it was, so an existing instance or null is kept.
		/// </summary>
		internal static bool Create(Control control, ref C1XpTheme theme)
		{
			if (!Available)
				return false;
			theme = new C1XpTheme(control);
			return true;
		}

		/// <summary>
		/// Release all resources.
		/// </summary>
		void IDisposable.Dispose()
		{
			// Dispose only forwards to the virtual Close, so subclasses add cleanup by overriding
			// Close.
			Close();
		}

		internal virtual void Close()
		{
		}

		internal static bool Available 
		{
			get 
			{
				try 
				{
					// Any exception raised while querying support is swallowed and reported as
					// unavailable.
					return VisualStyleRenderer.IsSupported;
				} 
				catch 
				{
				}
				return false;
			}
		}

		internal static bool IsActive()
		{
			try
			{
				// Unlike Available, this reflects whether the application renders with visual
				// styles; any failure reads as inactive.
				return Application.RenderWithVisualStyles;
			}
			catch
			{
				return false;
			}
		}

		internal VisualStyleRenderer Renderer 
		{
			get 
			{
				if (_renderer == null)
					_renderer = new VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal);
				return _renderer;
			}
		}

		internal void DrawPushButton(Graphics g, Rectangle rc, ThemeStateEnum state) 
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			Renderer.SetParameters("BUTTON", 1, (int)state);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawComboButton(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			Renderer.SetParameters("COMBOBOX", 1, (int)state);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawGlyphTreeOpenClose(Graphics g, Rectangle rc, bool closed)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			Renderer.SetParameters("TREEVIEW", 2, closed ? 1 : 2);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawRadioButton(Graphics g, Rectangle rc, ThemeStateEnum state, CheckState check)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			int value = (int)state;
			// Checked adds 4 to the state, so state 2 becomes 6; Indeterminate adds nothing here.
			if (check == CheckState.Checked)
				value +=4;
			Renderer.SetParameters("BUTTON", 2, value);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawCheckBox(Graphics g, Rectangle rc, ThemeStateEnum state, CheckState check)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			int value = (int)state;
			// Checked adds 4 and Indeterminate adds 8, so state 1 yields 1, 5 or 9.
			if (check == CheckState.Checked)
				value +=4;
			else if (check == CheckState.Indeterminate)
				value +=8;
			Renderer.SetParameters("BUTTON", 3, value);
			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawHeader(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			using (Region saveClip = g.Clip)
			{
				Rectangle rc1 = rc;

				// On OS major version 6 or later the background is drawn one pixel taller, but the
				// clip is limited to rc within the caller's clip, so the extra row never shows.
				if (Available && Environment.OSVersion.Version.Major >= 6)
				{
					rc1.Height ++;
					using (Region newClip = new Region(rc))
					{
						newClip.Intersect(saveClip);
						newClip.Exclude(new Rectangle(rc.Left, rc.Bottom, rc.Width, 1));
						g.Clip = newClip;
					}
				}
				Renderer.SetParameters("HEADER", 1, (int)state);
				Renderer.DrawBackground(g, rc1);
				// Restores the clip copied at the start.
				g.Clip = saveClip;
			}
		}
	}
}
