/*
 * Adds MDI child window controls to a main menu: a leading link in the menu's command list that
 * opens a popup of system commands, and a small toolbar with minimize, restore and close buttons
 * placed at the right edge of the master form's client area. The popup, the seven commands and the
 * toolbar are created on the first ShowSysCommands call and reused afterwards. A completeness flag
 * records whether every command found its caption in the native system menus, so later shows retry
 * that lookup. HideSysCommands undoes the insertion unless a child is still maximized, and
 * RefreshLocation keeps the toolbar aligned while it is shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Command
{
	//
	// Class C1SysMDIMenu
	// Responsible for managing a System MDI menu
	// A system mdi menu holds four buttons:
	// Restore, Minimize, Close, and Sys.
	//
	// NOTE: Sys button uses another popup to hold SYS options.
	//
	// Ex Usage: Msdev menu on upper-right corner.
	//

	//==================================================================
	internal class C1SysMDIMenu
	{
		//==================================================================
		// ctor
		//
		public C1SysMDIMenu(C1MainMenu m)
		{
			// Every later step reaches the master form, command links, child controls and command
			// holder through this owner.
			_owner = m;
		}

		//==================================================================
		// Properties
		//
		public bool Visible
		{
			get
			{
				return _visible;
			}
		}

		public int Width
		{
			get
			{
				// Reports 0 while hidden or before BuildSysCommands has created the toolbar.
				if (!_visible
					|| _barMDISys == null)
					return 0;
				return _barMDISys.Width;
			}
		}

		public CalviNixLink LinkSys
		{
			get
			{
				return _linkSys;
			}
		}

		//==================================================================
		// interface
		//
		public void ShowSysCommands()
		{
			// Insertion runs only on the hidden-to-shown transition, so repeated calls never
			// insert the link or toolbar twice, while the icon and position below are still
			// refreshed on every call.
			if (!_visible)
			{
				// build sys commands only when needed, just before displaying them;
				// if they were built already, retrieve missing texts.
				if (_popSysMenu == null)
					BuildSysCommands();
				else
					if (!_complete)
						RetrieveTexts();

				// Reattached on each show because HideSysCommands clears the link's command.
				_linkSys.Command = _popSysMenu;
			
				/// add MDI Min/Max/Close/Sys buttons

				Form parentForm = ((IBarInternal)_owner).MasterForm;
				if ( parentForm != null )
				{
					// suspend parent Form's layout to speed up.
					((Control)parentForm).SuspendLayout();
					
					Form childForm = parentForm.ActiveMdiChild;
					if (childForm != null)
					{
						// Enabled mirrors the child's own box settings; visibility below also
						// needs a caption read from the system menu (Complete) and a control box
						// on the child.
						_cmdSysMinimize.Enabled = childForm.MinimizeBox;
						_cmdSysRestore.Enabled = childForm.MaximizeBox;

						_cmdSysMinimize.Visible = _cmdSysMinimize.Complete && childForm.ControlBox;
						_cmdSysRestore.Visible = _cmdSysRestore.Complete && childForm.ControlBox;
						_cmdSysClose.Visible = _cmdSysClose.Complete && childForm.ControlBox;
					
						// Index 0 makes the system link the first entry of the menu.
						if (childForm.ControlBox)
							_owner.CommandLinks.Insert(0, _linkSys);

						// The toolbar is added only when at least one of its three buttons would
						// show.
						if (_cmdSysMinimize.Visible 
							|| _cmdSysRestore.Visible 
							|| _cmdSysClose.Visible)
							_owner.Controls.Add(_barMDISys);
					}
					
					// resume parent Form's layout.
					((Control)parentForm).ResumeLayout();
				}

				// show command link and bar
				_visible = true;
			};

			// Refreshed on every call, so a newly activated child's icon replaces the previous
			// one.
			_popSysMenu.Icon = ExtractIcon();
			RefreshLocation();
		}
		
		public void HideSysCommands()
		{
			if (!_visible)
				return;
			// Hiding is refused while any MDI child is maximized; _visible then stays true.
			if (IsMDIMaximized(((IBarInternal)_owner).MasterForm))
				return;

			_visible = false;
			_owner.SuspendLayout();
			_owner.CommandLinks.Remove(_linkSys);
			_linkSys.Command = null;
			_owner.Controls.Remove(_barMDISys);
			_owner.ResumeLayout();
		}
		
		public void RefreshLocation()
		{
			if (!_visible)
				return;
							
			Form parentForm = ((IBarInternal)_owner).MasterForm;
			if (parentForm == null)
				return;

			// _barWidth only grows, so the bar keeps its widest measured width: with a client
			// width of 800 and _barWidth 60, Left is 800 - 60 - 1 = 739.
			if ( _barWidth < _barMDISys.Width ) 
				_barWidth = _barMDISys.Width;
			_barMDISys.Left = parentForm.ClientSize.Width - _barWidth - 1; // left shadow..
			// Top is at most 2 and clamped at 0: owner 22 high and bar 20 gives 2, owner 18 and
			// bar 20 gives -2, then 0.
			_barMDISys.Top	= Math.Min( 2, _owner.Height - _barMDISys.Height );
			if ( _barMDISys.Top < 0 )	_barMDISys.Top = 0;
			_barMDISys.Width = _barWidth;
		}
	
		internal bool HasMDISys
		{
			get {return _barMDISys != null;}
		}

		private bool IsMDIMaximized(Form parentForm)
		{
			// Needs an active child, then returns true if any child, not only the active one, is
			// maximized.
			if ( parentForm == null || !parentForm.IsMdiContainer)
				return false;

			if ( parentForm.ActiveMdiChild == null )
				return false;

			foreach( Form f in parentForm.MdiChildren )
				if ( f.WindowState == FormWindowState.Maximized )
					return true;

			return false;
		}

		private void _getMenuHandles(out IntPtr master, out IntPtr child)
		{
			master = IntPtr.Zero;
			child = IntPtr.Zero;
		
			Form parentForm = ((IBarInternal)_owner).MasterForm;
			if (parentForm != null)
			{
				// Passing false returns the existing system menu; the handles are only read for
				// caption strings, and either stays IntPtr.Zero when its form is missing.
				master = C1.Util.Win.Win32.GetSystemMenu(parentForm.Handle, false);
				if (parentForm.ActiveMdiChild != null)
					child = C1.Util.Win.Win32.GetSystemMenu(parentForm.ActiveMdiChild.Handle, false);
			}
		}
		
		// the system menu handles are owned by the system and are not destroyed.
		private void _destroyMenuHanles(IntPtr h1, IntPtr h2)
		{
		}

		internal void OnBackColorChanged()
		{
			// Needs the toolbar, so it may only run after BuildSysCommands has created it.
			_barMDISys.BackColor = _owner.BackColor;
		}

		internal void OnBackHiColorChanged()
		{
		}

		private void BuildSysCommands()
		{

			IntPtr menuH1, menuH2;
			_getMenuHandles(out menuH1, out menuH2);
			CalviNixHolder ch = ((IBarInternal)_owner).CommandHolder;
		
			// The popup comes from the owner's command holder; turning off HideNonRecentLinks
			// keeps every entry listed.
			_popSysMenu = ch.CreateCommand(typeof(CalviNixMenu)) as CalviNixMenu;
			_popSysMenu.HideNonRecentLinks = false;
			_popSysMenu.Name = "_popSysMenu";
			_popSysMenu.Icon = ExtractIcon();

			_popSysMenu.CommandLinks.BeginUpdate();
			
			// Arguments are the system command code, the English fallback caption, the shortcut,
			// whether to load a bitmap, and the initial Enabled state; Maximize gets an image but
			// starts disabled.
			_cmdSysRestore = new MdiSysCmd(menuH1, menuH2, ch, C1.Util.Win.Win32.SC_RESTORE, "Restore", (Shortcut)0, true, true);
			_popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysRestore));

			_cmdSysMove = new MdiSysCmd(menuH1, menuH2, ch, C1.Util.Win.Win32.SC_MOVE, "Move", (Shortcut)0, false, false);
			int idx = _popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysMove));
			// Move, Size and Next have no bitmap, so their links show text only.
			_popSysMenu.CommandLinks[idx].ButtonLook = ButtonLookFlags.Text;

			_cmdSysSize = new MdiSysCmd(menuH1, menuH2, ch, C1.Util.Win.Win32.SC_SIZE, "Size", (Shortcut)0, false, false);
			idx = _popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysSize));
			_popSysMenu.CommandLinks[idx].ButtonLook = ButtonLookFlags.Text;

			_cmdSysMinimize = new MdiSysCmd(menuH1, menuH2, ch, C1.Util.Win.Win32.SC_MINIMIZE, "Minimize", (Shortcut)0, true, true);
			_popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysMinimize));

			_cmdSysMaximize = new MdiSysCmd(menuH1, menuH2, ch, C1.Util.Win.Win32.SC_MAXIMIZE, "Maximize", (Shortcut)0, true, false);
			_popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysMaximize));

			_cmdSysClose = new MdiSysCmd(menuH1, menuH2, ch, C1.Util.Win.Win32.SC_CLOSE, "Close", Shortcut.CtrlF4, true, true);
			idx = _popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysClose));
			_popSysMenu.CommandLinks[idx].Delimiter = true;

			_cmdSysNext = new MdiSysCmd(menuH1, menuH2, ch, C1.Util.Win.Win32.SC_NEXTWINDOW, "Next", Shortcut.CtrlF6, false, true);
			idx = _popSysMenu.CommandLinks.Add(new CalviNixLink(_cmdSysNext));
			_popSysMenu.CommandLinks[idx].ButtonLook = ButtonLookFlags.Text;

			_popSysMenu.CommandLinks.EndUpdate();
			_destroyMenuHanles(menuH1, menuH2);
			
			/// Command link for Sys image
			_linkSys = new CalviNixLink();
			// Shows only an image, the popup's icon, and has no command until ShowSysCommands
			// attaches the popup.
			_linkSys.ButtonLook = ButtonLookFlags.Image;

			/// System Min/Max/Close bar
			_barMDISys = new C1ToolBar(true);
			((IBarInternal)_barMDISys).SetHolderAndMasterForm(_owner.CommandHolder, _owner.FindForm());

			_barMDISys.Name = "_barMDISys";
			// Called only after the toolbar exists, since it writes the toolbar's colours.
			OnBackColorChanged();
			OnBackHiColorChanged();
			_barMDISys.Border.Width = 0;
			_barMDISys.Text = "MDISysMenu";
			_barMDISys.ButtonLookHorz = ButtonLookFlags.Image;

			_barMDISys.CommandLinks.BeginUpdate();
			// These links wrap the same command objects as the popup, so the Enabled and Visible
			// values set in ShowSysCommands apply to both.
			_barMDISys.CommandLinks.Add(new CalviNixLink(_cmdSysMinimize));
			_barMDISys.CommandLinks.Add(new CalviNixLink(_cmdSysRestore));
			_barMDISys.CommandLinks.Add(new CalviNixLink(_cmdSysClose));
			_barMDISys.CommandLinks.EndUpdate();

			_barMDISys.MinButtonSize = 18;
			
			// True only if all seven commands found a native caption; otherwise each later show
			// calls RetrieveTexts again.
			_complete = _cmdSysRestore.Complete
				&& _cmdSysMinimize.Complete
				&& _cmdSysMaximize.Complete
				&& _cmdSysClose.Complete
				&& _cmdSysMove.Complete
				&& _cmdSysNext.Complete
				&& _cmdSysSize.Complete;
		}

		/// <summary>
		/// Commands that already have a caption return true without a new lookup; &amp;= rather
		/// than &amp;&amp; makes every command retry even after one fails.
		/// </summary>
		private void RetrieveTexts()
		{
			// retrieve localized MDI menu strings
			IntPtr menuH1, menuH2;
			_getMenuHandles(out menuH1, out menuH2);
						
			bool complete;
			complete = _cmdSysRestore.RetrieveText(menuH1, menuH2);
			complete &= _cmdSysMinimize.RetrieveText(menuH1, menuH2);
			complete &= _cmdSysMaximize.RetrieveText(menuH1, menuH2);
			complete &= _cmdSysClose.RetrieveText(menuH1, menuH2);
			complete &= _cmdSysMove.RetrieveText(menuH1, menuH2);
			complete &= _cmdSysNext.RetrieveText(menuH1, menuH2);
			complete &= _cmdSysSize.RetrieveText(menuH1, menuH2);

			_destroyMenuHanles(menuH1, menuH2);
	
			_complete = complete;
		}
		
		//
		// extract icon from main/master or child form's icon.
		// 
		private Icon ExtractIcon()
		{
			// Prefers the active child's icon, then the master form's, else null.
			Form parentForm = ((IBarInternal)_owner).MasterForm;
			if (parentForm != null)
			{
				Form childForm = parentForm.ActiveMdiChild;
				if (childForm != null && childForm.Icon != null)
					return childForm.Icon;
				
				if (parentForm.Icon != null)
					return parentForm.Icon;
			}
			return null;
		}

		//===================================================================
		// impl
		//
		private bool _complete; // complete to build system mdi commands

		// wrapper for system mdi commands: restore, minimize, sys, close, move, next...
		private MdiSysCmd _cmdSysRestore;
		private MdiSysCmd _cmdSysMinimize;
		private MdiSysCmd _cmdSysMaximize;
		private MdiSysCmd _cmdSysClose;
		private MdiSysCmd _cmdSysMove;
		private MdiSysCmd _cmdSysNext;
		private MdiSysCmd _cmdSysSize;

		// popup menu to hold sys mdi commands.
		private CalviNixMenu _popSysMenu; 
		
		// toolbar object to host mdi sys buttons
		private int _barWidth;
		/// <summary>
		/// Null until BuildSysCommands runs; HasMDISys reports exactly that.
		/// </summary>
		private C1ToolBar _barMDISys;
		private CalviNixLink _linkSys;
		private C1MainMenu _owner;
		/// <summary>
		/// True between a show and an accepted hide; guards both against repeating their work.
		/// </summary>
		private bool _visible;
	}

}
