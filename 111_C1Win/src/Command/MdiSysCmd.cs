/*
 * Wraps one window system command code as a menu command whose caption is read from the native
 * system menus, with an English fallback, and whose click acts on the active MDI child of the main
 * menu's master form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Globalization;

namespace C1.Win.Command
{
	internal class MdiSysCmd : CalviNix
	{
		public MdiSysCmd(	
			IntPtr menuH1, 
			IntPtr menuH2, 
			CalviNixHolder ch, 
			int sc,
			string enText,
			Shortcut sk, 
			bool image,
			bool enabled)
		{
			_sc = sc;
			_enText = enText;
			Name = "cmd" + _enText;
			Category = "MDISysMenu";
				
			RetrieveText(menuH1, menuH2);
			Enabled = enabled;
			Shortcut = sk; 

			if (image)
			{
				Assembly assm = typeof(CalviNix).Assembly;
				// The bitmap is an embedded resource named after the English text, e.g. "Close"
				// loads Resources.Close.bmp; magenta pixels become transparent.
				Image = new Bitmap(assm.GetManifestResourceStream("C1.Win.Command.Resources." + _enText + ".bmp"));
				((Bitmap)Image).MakeTransparent(Color.Magenta);
			};

			this.Click += new ClickEventHandler(_onClick);
			ch.Commands.Add(this);
		}
	
		public bool RetrieveText(IntPtr menuH1, IntPtr menuH2)
		{
			if (!_complete)
			{
				_getSysCaption(menuH1, menuH2);
				if (!_complete)
					Text = _enText;

				// Without a native caption the English fallback is shown only when the UI language
				// is English.
				Visible = _complete 
					|| CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en";
			};
			return _complete;
		}
	
		public bool Complete
		{
			get
				{ return _complete; }
		}
	
		private void _getSysCaption(IntPtr menuH1, IntPtr menuH2)
		{
			// The master form's menu is tried first, the child's only if that failed.
			_getSysCaption(menuH1);
			if (!_complete)
				_getSysCaption(menuH2);
		}

		private void _getSysCaption(IntPtr menuHandle)
		{
			if (menuHandle == IntPtr.Zero)
				return;

			System.Text.StringBuilder sb = new System.Text.StringBuilder(128);
			if (C1.Util.Win.Win32.GetMenuString(menuHandle, (uint)_sc, sb, 128, 0) == 0)
				return;

			_complete = true;
			string sCap = sb.ToString();
			// Drops the shortcut part after a tab, e.g. "Close\tCtrl+F4" becomes "Close"; a tab at
			// position 0 is kept.
			int pos = sCap.IndexOf('\t');
			if (pos > 0)
				sCap = sCap.Substring(0, pos);
			Text = sCap;
		}

		private void _onClick(object sender, ClickEventArgs e)
		{
			Form parentForm = ((IBarInternal)Owner.MainMenu).MasterForm;
			if (parentForm == null)
				return;
				
			Form childForm = parentForm.ActiveMdiChild;
			if (childForm == null)
				return;

			switch (_sc)
			{
				case C1.Util.Win.Win32.SC_MINIMIZE:
					childForm.WindowState = FormWindowState.Minimized;
					break;

				case C1.Util.Win.Win32.SC_RESTORE:
					childForm.WindowState = FormWindowState.Normal;
					break;

				case C1.Util.Win.Win32.SC_CLOSE:
					// After closing, the sys commands are hidden; HideSysCommands still keeps them
					// if another child is maximized.
					childForm.Close();
					if (Owner.MainMenu != null)
						Owner.MainMenu.SysMDIMenu.HideSysCommands();
					break;

				case C1.Util.Win.Win32.SC_NEXTWINDOW:
					C1.Util.Win.Win32.SendMessage(childForm.Handle, C1.Util.Win.Win32.WM_SYSCOMMAND, C1.Util.Win.Win32.SC_NEXTWINDOW, 0);
					break;
			}
		}

		private int _sc;
		private bool _complete = false;
		private string _enText = string.Empty;
	}
}
