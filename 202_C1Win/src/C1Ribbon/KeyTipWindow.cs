/*
 * Small top-most popup that shows one key tip label beside a ribbon element without taking focus
 * or mouse input. PrepareTip must run before ShowNoActivate: it stores the owner, text and enabled
 * state, sizes the window to the text and asks the owner for a screen position. Under an Aero
 * theme the window is created layered, and a disabled tip is then dimmed with window alpha instead
 * of disabled colors. OnPaint takes its colors and background either from the ribbon's custom
 * style or from its theme images.
 */
using System;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Framework;
using System.Drawing;
using System.Security.Permissions;

namespace C1.Win.C1Ribbon
{
	internal class KeyTipWindow : Control
	{
		private C1Ribbon _ribbon;
		private IKeyTipOwner _owner;
		private string _keyTip;
		/// <summary>
		/// Set only inside CreateParams, which runs during handle creation, so it stays false until
		/// the handle exists.
		/// </summary>
		private bool _layered;
		private bool _enabled;

		//------------------------------------------------------------------------
		#region Construction

		public KeyTipWindow(C1Ribbon ribbon)
		{
			_ribbon = ribbon;
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.UserPaint, true);
			Font = SystemFonts.MessageBoxFont;
		}

		#endregion

		//------------------------------------------------------------------------
		#region Properties

		internal IKeyTipOwner Owner
		{
			get { return _owner; }
		}

		internal string KeyTip
		{
			get { return _keyTip; }
		}

		internal bool KeyTipEnabled
		{
			get { return _enabled; }
		}

		#endregion

		//------------------------------------------------------------------------
		#region Operations

		internal bool PrepareTip(IKeyTipOwner owner, string keyTip, bool enabled)
		{
			#region PrepareTip
			_owner = owner;
			_keyTip = keyTip;
			_enabled = enabled;

			SizeF sz = Size.Empty;
			// CreateGraphics needs the window handle, so the handle, and with it _layered, already
			// exists when _layered is tested below.
			using (Graphics g = CreateGraphics())
			{
				sz = TextRenderer.MeasureText(g, _keyTip, Font, new Size(int.MaxValue, 0), TextFormatFlags.Default);
				Size size = TextRenderer.MeasureText(g, "O", Font, new Size(int.MaxValue, 0), TextFormatFlags.Default);
				// The size of "O" is a minimum, so a narrow or empty tip still gets a box at least
				// one wide letter in size.
				if (sz.Width < size.Width) { sz.Width = size.Width; }
				if (sz.Height < size.Height) { sz.Height = size.Height; }
			}

			if (_layered)
			{
				// Alpha 255 makes an enabled tip fully opaque and 117 leaves a disabled one partly
				// transparent; the color key makes pixels of that single color see-through.
				C1.Util.Win.Win32.SetLayeredWindowAttributes(Handle, unchecked((int)0xFFFF00FF), enabled ? (byte)255 : (byte)117, Win32.LWA.COLORKEY | Win32.LWA.ALPHA);
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			}

			// Pads the text by 1 pixel of width and 2 of height: measured text of 10x15 gives an
			// 11x17 client area.
			sz = new Size((int)sz.Width + 1, (int)sz.Height + 2);

			// The owner must be an Element with an XView host; with no host the method returns
			// false and the window is left unpositioned.
			Element element = (Element)_owner;
			XView xview = (XView)element.HostControl;
			if (xview == null) return false;
			Rectangle bounds = xview.GetBounds(element);
			bounds = xview.RectangleToScreen(bounds);
			Location = _owner.GetLocation(Size.Truncate(sz), bounds);
			ClientSize = Size.Truncate(sz);
			return true;
			#endregion
		}

		internal void ShowNoActivate()
		{
			// SW_SHOWNOACTIVATE
			Win32.ShowWindow(Handle, Win32.SW.SHOWNOACTIVATE);
			// ...and PosTop
			Win32.SetWindowPos(Handle, new IntPtr(-1), Left, Top, Width, Height, Win32.SWP.NOSIZE | Win32.SWP.NOMOVE | Win32.SWP.NOACTIVATE | Win32.SWP.NOOWNERZORDER);
		}

		protected override CreateParams CreateParams
		{
			[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				var cp = base.CreateParams;
				cp.Style = unchecked((int)Win32.WS.POPUP);
				// Tool window, no-activate and top-most keep the tip off the taskbar, stop it from
				// taking activation and keep it above other windows.
				cp.ExStyle = (int)(Win32.WS.EX.TOOLWINDOW | Win32.WS.EX.NOACTIVATE | Win32.WS.EX.TOPMOST);
				if (FormUtil.IsAeroTheme)
				{
					cp.ExStyle |= (int)Win32.WS.EX.LAYERED;
					_layered = true;
				}
				return cp;
			}
		}

		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == (int)Win32.WM.NCHITTEST)
			{
				// Reporting HTTRANSPARENT lets mouse input pass to the window beneath the tip.
				m.Result = (IntPtr)Win32.HT.TRANSPARENT;
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			#region OnPaint
			Rectangle rect = ClientRectangle;
			Graphics g = e.Graphics;
			Color color;

			if (_ribbon.CustomStyle)
			{
				RibbonStyle style = _ribbon.RibbonStyle;

				// A layered tip always uses the normal colors because its dimming comes from
				// window alpha; only a non-layered disabled tip uses the disabled box colors and
				// border.
				if (_enabled || _layered)
				{
					color = style.ColorSet[StyleColor.KeyTipText];
					g.Clear(Util.MakeOpaque(style.ColorSet[StyleColor.KeyTipBackground]));
				}
				else
				{
					color = style.ColorSet[StyleColor.BoxDisabledText];
					g.Clear(style.ColorSet[StyleColor.BoxDisabledBackground]);
					Pen pen = new Pen(style.ColorSet[StyleColor.BoxDisabledBorder]);
					// Width and height minus one keep the one-pixel border inside the client area,
					// because DrawRectangle covers one pixel beyond the given size.
					g.DrawRectangle(pen, new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1));
					pen.Dispose();
				}
			}
			else
			{

				RibbonTheme theme = _ribbon.XRibbon.Theme;
				color = _enabled || _layered ? Color.FromArgb(0x4c, 0x4c, 0x4c) : Color.FromArgb(0xa2, 0xa2, 0xa2);

				if (_layered)
				{
					Util.TileStretchImage(e.Graphics, theme.KeyTipLayered, rect.X, rect.Y, rect.Width, rect.Height);
				}
				else if (_enabled)
				{
					Util.TileStretchImage(e.Graphics, theme.KeyTipNormal, rect.X, rect.Y, rect.Width, rect.Height);
				}
				else
				{
					Util.TileStretchImage(e.Graphics, theme.KeyTipDisabled, rect.X, rect.Y, rect.Width, rect.Height);
				}
			}

			// Shifts the text one pixel right and down; the remaining width equals the measured
			// text width, since PrepareTip added that one pixel.
			rect = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 1, rect.Height - 1);

			TextRenderer.DrawText(e.Graphics, _keyTip, Font, rect, color, TextFormatFlags.HorizontalCenter);
			#endregion
		}

		#endregion
	}
}
