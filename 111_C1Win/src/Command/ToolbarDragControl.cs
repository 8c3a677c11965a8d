using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.Command.Localization;

namespace C1.Win.Command 
{
	/*
	 * Class used for support dragging menu-/toolbar-buttons as CommandLinks.
	 * Constructed with a ref to a CommandLink. The dragmode is started by call a method
	 * and finished when mouse button up.
	 */
	internal class ToolbarDragControl : Control
	{
		#region Private members
		//members for description of dragging
		private IBarInternal _sourcebar;	//bar where drag is started
		private IBarInternal _overbar;	    //bar where mouse are over
		private CalviNixLink _sourceLink;	//CommandLink to be dragged
		private CalviNixLink _overlink;	//CommandLink where mouse are over
		private bool  _started;			    //mousebutton is pressed and drag in progress
		private Point _dragOffset = Point.Empty;

		//Cursors may be used to control the drag status
		private Cursor _canDropBtn;
		private Cursor _removeBtn;

		//Support for C1Customizer
		private Control _owner;			// The owner form of the bar being dragged
		private IDesignerHost _host;	// When in design mode - the controls host
		private C1MainMenu _mainmenu;	// The form where the bar being dragged existed
		private ArrayList _bars;		// All other bars from which the dragged bar can be dropped

		// support for design time drag-drop
		private IComponentChangeService _ccs;
		private DesignerTransaction _t;
		private bool _design;

		//C1Timer used to 'open' mainform menus when hovering over one while dragging a command  
		private C1Timer _timer;	
		private CalviNixLink _timerlink;

		//One ToolbarDragControl for all (and one ref-var) to handel possible problems with
		//getting MouseUp events to control - which decides start and end of drag Mode
		static ToolbarDragControl s_dragControl = null;
		#endregion

		#region Constructor and Initialize stuff
		//Constructs an object for drag-drop a CommandLink
		public ToolbarDragControl(CalviNixLink cl)
		{
			_sourceLink = cl;
			_sourcebar = cl.Bar;
			// When the dragged link's command carries a CalviNix in UserData, a fresh link for
			// that command is dragged instead, so the drop inserts a new link rather than moving
			// the original.
			if((_sourceLink.Command.UserData is CalviNix))
			{
				CalviNixLink cLink = new CalviNixLink((CalviNix)_sourceLink.Command.UserData);
				_sourceLink = cLink;
			}

			_timer =  new C1Timer();
			// Hover delay in milliseconds before a command menu under the cursor is opened during
			// a drag.
			_timer.Interval = 300;
			_timer.Tick+=new EventHandler(DragTimerTick);
			 
			Initialize();//Get the cursors and allways exclude this ctrl. from being removed by MainForm.Remove()
			
			// Capturing the mouse here lets the MouseUp that ends the drag reach this control even
			// when the button is released over another window.
			Capture = true; //capture al keyboard and mouse events			
						
		}

		// get the cursors and allways exclude this ctrl from being removed by MainForm.Remove()	
		private void Initialize()
		{
			Assembly execAssembly = Assembly.GetAssembly(typeof(CalviNix)); 
			_canDropBtn = new Cursor(execAssembly.GetManifestResourceStream("C1.Win.Command.Resources.DragBtn1.cur"));
			_removeBtn = new Cursor(execAssembly.GetManifestResourceStream("C1.Win.Command.Resources.DragBtn2.cur"));
			_bars = new ArrayList();
		}

		#region Class static methods
		//allows start a new drag of another CommandLink, 
		//so only one can be started - makes sure to release (dispose) and recreate one object
		public static void CreateDrag(CalviNixLink cl) //static methods can only use static members (vars.), so s_dragControl is static
		{
			// Only one drag exists at a time; any earlier drag control is disposed before the new
			// one replaces it.
			if(s_dragControl != null)
			{ 
				//release if exists one
				DisposeDrag();
			}
		
			//create a new and start "mouse tracking"
			s_dragControl = new ToolbarDragControl(cl);
		}

		//makes sure that s_dragControl is disposed only once
		public static void DisposeDrag ()
		{
			// Clearing the static reference after Dispose makes a second call a no-op.
			if(s_dragControl != null)
			{
				s_dragControl.Dispose();
				s_dragControl = null;
			}
		}

		//check if the control is still exist and "mouse tracking" mode is running
		public static bool DragStarted 
		{
			get 
			{ 
					return (s_dragControl != null && s_dragControl.Started); 
			}
		}
		
		//allow the InnerControl to check if it must "do something" to save himself from invalidation
		public static bool IsOverLink(CalviNixLink cl) 
		{ 
			// The source link is excluded so a link hovering over itself is not drawn as a drop
			// target.
			return DragStarted && s_dragControl.OverLink == cl && s_dragControl.SourceLink != cl;
		}


		//allow the InnerControl to paint itself semidark
		public static bool IsSourceLink(CalviNixLink cl) 
		{ 
			return DragStarted && s_dragControl.SourceLink == cl;
		}
		#endregion
		#endregion

		#region InternalInterface methods and properties

		public void InvalidateLink()
		{
			// The bounds are read before the link is cleared, because the invalidate needs the old
			// rectangle.
			if(_started && _sourcebar != null && _overbar != null && _overlink != null)
			{
				Rectangle r = _overlink.Bounds;
				_overlink = null;
				if(r != Rectangle.Empty)
				{
					_overbar.Invalidate(r);
				}
			}
		}

		//do not start the mouse tracking of this class before MouseDown in 
		//CommandLink - and the MouseMove in the CommandLink.cs fires  (QC8022 & QC4353)
		public void StartDrag()
		{
			_started=true;
			Capture=true;
			_overbar=_sourcebar;
			// A site with an IDesignerHost means design mode; every later Changing/Changed call
			// and the transaction depend on _design set here.
			if(_overbar.Site != null)
			{
				_host = _overbar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if(_host != null)
				{ 
					_ccs = _overbar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					_design = true;
				}
			}

			// Open dropdowns are closed first so they do not cover the possible drop targets.
			_overbar.BarAddIn.PopDownAllChildren(); // BarDragStart

			_owner = _overbar.MasterForm;		// Find the form where the toolbar exists 
			if( _owner is C1CustomizerForm)		// If the 'owner form' is actually the C1CustomizeForm
				_owner = ((C1CustomizerForm)_owner).OwnerForm;		// then pick the master form.
		
			// Find the commandholder that 'has' the owner form.
			CalviNixHolder holder = null;
			// In design mode the holder comes from the bar itself; at run time it is looked up by
			// the owner form resolved above.
			if( _design )
				holder = CalviNixHolder.GetHolder(_overbar);
			else
				holder = CalviNixHolder.CommandHolderByForm(_owner);

			// Create an array of all the ToolBars and MainForm for the dests of the drag command.
			_mainmenu = CalviNixHolder.FindAllBars(holder, _bars);

			// When in C1Customizer, only allow dragging onto other C1Customizer floating toolbars.
			if( BarAddIn.IsCustomizerOpen )
				for( int i = _bars.Count-1; i >= 0; i-- )
				{
					C1ToolBar t = _bars[i] as C1ToolBar;
					if(t != null && !(t.Parent is CalviNixDock || t.Parent is FloatingForm))
						_bars.Remove( t );
				}
			
			// Also allow dragdrop into possible open any CalviNixMenu
			if(holder != null)
			{
            for(int i=0; i < holder.Commands.Count; i++)
            {
					if(holder.Commands[i] is CalviNixMenu)
					{
						// Command menus are added so that open dropdown menus also accept drops.
						_bars.Add(holder.Commands[i]);
					}
				}
			}

			// MainForm is also a dest for dragdrop.
			if( _mainmenu != null )
				_bars.Add( _mainmenu );

			// Starting with the source link as the hovered link lets the first mouse move
			// invalidate and repaint it.
			_overlink = _sourceLink;

			Cursor = _canDropBtn;	
		}

		public CalviNixLink SourceLink
		{
			get 
			{ 
				return _sourceLink;
			}
		}

		public CalviNixLink OverLink
		{
			get
			{	
				return _overlink;
			}
		}

		public bool Started
		{
			get
			{
				return _started;
			}
		}
		#endregion

		#region Event handlers
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(_started) 
			{
				// The transaction is opened before any Changing call so the whole drop is one undo
				// step in the designer.
				if( _design )
					_t = _host.CreateTransaction(Strings.DsgnDragLinkTrans);

				// Cleared first so DragStarted is false while the drop runs and while the bars
				// repaint.
				_started = false; //Mouse button released, stop the drag after this (rest of the) let go code.

				//Check if the mouse are over some place where CommandLink can be dropped
				Point p = PointToScreen(new Point(e.X, e.Y));
				_overbar = BarFromScreenPoint(p);

				if(_overbar != null && CanDropLink(_overbar))
				{
					// let VS.Net know (if running) that a change "are about" to happen. //DSGN:
					Changing((Component)_overbar);
					if(_sourcebar != _overbar)
						Changing((Component)_sourcebar);
					Changing(_sourceLink);
					if(_sourceLink.HasControl() && _sourceLink.Command is CalviNixControl) 
					{
						Changing((CalviNixControl)_sourceLink.Command);
						Changing(((CalviNixControl)_sourceLink.Command).Control);
					}
				    				
					//do what should be done for this CommandLink
					Point translatedP = _overbar.BarAddIn.ScreenPointToClient(p.X,p.Y);
					DragLinkDrop(translatedP.X, translatedP.Y);

					// let VS.Net know (if running) that the deed is done //DSGN:
					if(_sourceLink.HasControl() && _sourceLink.Command is CalviNixControl) 
					{
						Changed(((CalviNixControl)_sourceLink.Command).Control);
						Changed((CalviNixControl)_sourceLink.Command);
					}
					Changed(_sourceLink);
					if(_sourcebar != _overbar)
						Changed((Component)_sourcebar);
					Changed((Component)_overbar);
				}
				else if		// remove dragged link when dropped anywhere else
					(_sourcebar is C1ToolBar)
				{
					Changing((Component)_sourcebar);
					Changing(_sourceLink);

					InvalidateLink();

					if(BarAddIn.IsCustomizerOpen && _sourcebar.CustomizeMode)
						_sourcebar.CommandHolder.OnCustomizeLinkRemoved(new CustomizeLinkEventArgs((C1ToolBar)_sourcebar, _sourceLink));
					
					// The link is removed from its bar before it is disposed.
					_sourcebar.CommandLinks.Remove(_sourceLink);
					_sourceLink.Dispose();
					
					Changed(_sourceLink);
					Changed(((IC1StyledControl)_sourcebar).Control);

				}

				// Committed only after both the drop and the removal branches, so either outcome
				// is recorded as one undoable action.
				if (_design )
					_t.Commit();
			}

			// Capture is released even when no drag started, for example on a click without
			// movement.
			Capture = false;
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			//Check if mousebutton (any mouse !? 'cause only left or right can start drag) is pressed 
			//(can mouseMove fire without a mouseDown, I think not, but then I do test for events triggered by other mouse buttons also)
			Point p = PointToScreen(new Point(e.X, e.Y));	
			if(!_started)
			{
				// The first move only records the start point; the drag starts once the pointer
				// moves 4 pixels or more on either axis (with start 100,100, a move to 103,102 is
				// ignored but 104,100 starts it).
				if(_dragOffset.IsEmpty)
				{
					_dragOffset = p;
					return;
				} 
				if(Math.Abs(p.X - _dragOffset.X) < 4 && Math.Abs(p.Y - _dragOffset.Y) < 4 )
					return;

				StartDrag();
			}


			// Find the bar and its command link under the mouse cursor.
			IBarInternal m = BarFromScreenPoint(p);
			CalviNixLink cl = null;
			
			if(m != null)
			{
				Point translatedP = m.BarAddIn.ScreenPointToClient(p.X, p.Y);
				cl = m.BarAddIn.CommandLinkAtPoint(translatedP);
				// Hovering over a command menu arms the timer once; the return skips the cursor
				// update until a later move.
				if(cl != null && cl.Command is CalviNixMenu)
					if(!_timer.Enabled ) {
						_timerlink = cl;
						_timer.Start();
						return;
					}
			}

			// Moving to another link, or off all links, cancels a pending menu open.
			if(_timerlink!=cl || cl==null)
			{
				if(_timer.Enabled)
					_timer.Stop();
				_timerlink = null;
			}


			// Set the status cursor.
			if(CanDropLink(m))
			{
				Cursor = _canDropBtn;
				
				Rectangle r = Rectangle.Empty;
				if(_overlink != null)
					r = _overlink.Bounds;
				
				// The old and new hovered links are both invalidated so the drop marker moves
				// without leaving traces.
				if(_overlink != cl)
				{
					_overlink = cl;
					if(r != Rectangle.Empty)
						_overbar.Invalidate(r);

					_overbar = m;
					if(_overlink != null)
					{
						_overbar.Invalidate(_overlink.Bounds);
					}
				}
			}
			else
			{
				Cursor = _removeBtn;

				Rectangle r = Rectangle.Empty;
				if(_overlink != null)
					r = _overlink.Bounds;
                _overlink = null;
				if(r != Rectangle.Empty)
					_overbar.Invalidate(r);

                _overbar = null;
			}
		}
		#endregion
		
		#region Dropdown support used when hover is over CommandMenu
		private void DragTimerTick(object sender, EventArgs e)
		{
			_timer.Stop();
			CalviNixLink cmd = _timerlink;
			_timerlink = null;
			// The menu opens only if the pointer is still over the link that armed the timer.
			if(cmd == _overlink)
				InvokeCommandLink(cmd);
		}

		// parks on the bar of the link and invokes the link as by a mouse down
		private void InvokeCommandLink(CalviNixLink cl)
		{
			cl.Bar.BarAddIn.ParkOnBar();
			cl.Bar.BarAddIn.InvokeCommandLink(cl, BarAddIn.InvokedBy.MouseDown);
		}

		#endregion
		#region Internal private (helper) methods
		
		//Find a IBarInternal for a point (used to know where move is over for showing where a move can be done)
		private IBarInternal BarFromScreenPoint(Point p)
		{
			// The first bar in _bars that contains the point wins, so the list order decides which
			// of two overlapping bars gets the drop.
			foreach(IBarInternal bar in _bars)
			{
				if(bar.ContainsScreenPoint(p))
				{
					// A bar without its own control is checked through its menu form, and it is
					// skipped unless that control or form is visible.
					if( (((IC1StyledControl)bar).Control==null ? bar.MenuForm : ((IC1StyledControl)bar).Control ).Visible ) // sometimes dropdown are still visible after being detached
						return bar;
				}
			}
			return null;
		}

		//Do the drag of the CommandLink - nach MouseUp
		private void DragLinkDrop(int x, int y)
		{
			CalviNixLink cl = _overbar.BarAddIn.CommandLinkAtPoint(x, y);
			InvalidateLink();

			// Dropping a link onto itself changes nothing.
			if(cl==_sourceLink)
				return;
		
			//Do not allow command-menus to be dropped it self (or submenu of it selv)
			if(!CalviNixLink.CheckCommandMenuRecursion(_sourceLink, _sourceLink.Command, _overbar))
				return;

			if( BarAddIn.IsCustomizerOpen && _sourcebar.CustomizeMode )
			{
				_sourcebar.CommandHolder.OnCustomizeLinkRemoved(new CustomizeLinkEventArgs((C1ToolBar)_sourcebar, _sourceLink));
			}

			// IndexOf gives -1 when no link is under the point, so the link is appended at the end
			// of the target bar.
			int i = _overbar.CommandLinks.IndexOf(cl);

			if (_sourcebar==_overbar)
				_sourcebar.CommandLinks.BeforeTo(_sourceLink, i);
			else if (i>=0)
				_overbar.CommandLinks.Insert(i, _sourceLink);
			else
				_overbar.CommandLinks.Add(_sourceLink);

			_sourceLink.Bar.BarAddIn.CurrentCL = _sourceLink; // activates the command.

			if( BarAddIn.IsCustomizerOpen && _overbar.CustomizeMode )
			{
				_overbar.CommandHolder.OnCustomizeLinkAdded(new CustomizeLinkEventArgs((C1ToolBar)_overbar, _sourceLink));
			}
		}
		
		// let design time know/prepare that a component are about to be changed //DSGN:
		private void Changing(System.ComponentModel.Component c)
		{
			if( _design ) {
				if(c!=null) {
					// Errors from the change service are shown to the user rather than thrown, so
					// one failed notification does not abort the drop.
					try {
						_ccs.OnComponentChanging(c, null);
					} catch (Exception ex ) {
						MessageBox.Show(ex.Message);
					}
				}
			}
		}

		// let design time know that something may happened to a component //DSGN: because change cannot be undone w/o it
		private void Changed(System.ComponentModel.Component c)
		{
			if( _design ) {
				if(c!=null) {
					_ccs.OnComponentChanged(c, null, null, null);
				}
			}
		}

		// If command link drop is allowed
		// Only checks visible bars, not the bar-control, because designtime vs. runtime differs wheter control are visible or not.
		private bool CanDropLink(IBarInternal bar)
		{
			if(bar==null || !bar.AllowDragDrop)
				return false; // No Bar => No Dock ...(Bar or Dock `s AllowDragDrop == false)

			// At design time every bar accepts drops, and at run time every non-toolbar bar does;
			// run-time toolbars must also be movable or floating.
			if(_design || !(bar is C1ToolBar)) // Any designtime bar, or runtime menu is fixed.
				return true;
				
			return ((C1ToolBar)bar).Movable || ((C1ToolBar)bar).Floating; // Runtime bar had to be visible in some way!
		}
		#endregion
	}
}
