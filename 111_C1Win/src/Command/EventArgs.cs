using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// Provides data for the event raised when a floating window is created.
	/// </summary>
	public class FloatingWindowCreatedEventArgs : EventArgs
	{
        /// <summary>
        /// The created form is stored read-only and handed to handlers through Form.
        /// </summary>
        private readonly Form _form;

		internal FloatingWindowCreatedEventArgs(Form form)
		{
			_form = form;
		}

		/// <summary>
		/// Gets instance of the created floating window.
		/// </summary>
		public Form Form
		{
            get { return _form; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="CalviNixDock.Floating"/> event.
	/// </summary>
	public class FloatingEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly C1DockingTab _dockingTab;
		private readonly C1DockingTabPage _dockingTabPage;
		private const FormBorderStyle DefaultFormBorderStyle = FormBorderStyle.SizableToolWindow;
		private const bool DefaultMaximizeButton = false;

	    /// <summary>
	    /// The floating window defaults to a sizable tool-window border with no maximize button.
	    /// Handlers may overwrite both values.
	    /// </summary>
	    internal FloatingEventArgs(C1DockingTab dockingTab, C1DockingTabPage dockingTabPage)
		{
			_dockingTab = dockingTab;
			_dockingTabPage = dockingTabPage;
			this.FormBorderStyle = DefaultFormBorderStyle;
			this.MaximizeBox = DefaultMaximizeButton;
		}

		/// <summary>
		/// Gets the floating <see cref="C1DockingTab">DockingTab</see>.
		/// </summary>
		public C1DockingTab DockingTab
		{
			get
			{
				return _dockingTab;
			}
		}

		/// <summary>
		/// Gets the floating <see cref="C1DockingTabPage">DockingTabPage</see>.
		/// </summary>
		public C1DockingTabPage DockingTabPage
		{
			get
			{
				// An explicitly given page wins. Otherwise a tab with a single page yields that
				// page, and a tab with several pages yields its selected tab, which may be null.
				if (_dockingTabPage != null)
					return _dockingTabPage;
				if (_dockingTab != null)
				{
					if (_dockingTab.TabPages.Count == 1)
						return _dockingTab.TabPages[0];
					else
						return _dockingTab.SelectedTab;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the type of border that the floating window should have, for example a resizable border.
		/// </summary>
		public FormBorderStyle FormBorderStyle { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the maximize button is displayed in the caption bar of the floating window.
		/// </summary>
		public bool MaximizeBox { get; set; }
	}

	/// <summary>
	/// Provides data for the <see cref="CalviNixDock.Dragged"/> event.
	/// </summary>
	public class DraggedEventArgs: EventArgs
	{
		internal DraggedEventArgs(C1DockingTab dockingTab, CalviNixDock sourceDock)
		{
			this.DockingTab = dockingTab;
			this.SourceDock = sourceDock;
			// The destination is read from the tab's parent when the args are built, so it is the
			// dock now holding the tab. It is null if that parent is not a CalviNixDock, and
			// dockingTab must not be null.
			this.DestinationDock = dockingTab.Parent as CalviNixDock;
		}
		
		/// <summary>
		/// Gets the floating <see cref="C1DockingTab">DockingTab</see> control.
		/// </summary>
		public C1DockingTab DockingTab
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a <see cref="CalviNixDock">CommandDock</see> control where drag is started.
		/// </summary>
		public CalviNixDock SourceDock
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a <see cref="CalviNixDock">CommandDock</see> control where drag is finished.
		/// </summary>
		public CalviNixDock DestinationDock
		{
			get;
			private set;
		}
		
	}

	/// <summary>
	/// Provides data for the <see cref="CalviNixDock.Resizing"/> event.
	/// </summary>
	public class ResizingEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// This derives from CancelEventArgs, so a handler can set Cancel. Side gives the container
		/// side involved in the resize.
		/// </summary>
		internal ResizingEventArgs(C1DockingTab dockingTab, AnchorStyles side)
		{
			this.Control = dockingTab;
			this.Side = side;
		}
		
		/// <summary>
		/// Gets the floating <see cref="C1DockingTab">DockingTab</see> control.
		/// </summary>
		public C1DockingTab Control
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a side of container that allows docking. 
		/// </summary>
		public AnchorStyles Side
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Provides data for the <see cref="CalviNixDock.Resizing"/> event. 
	/// </summary>
	public class ResizeEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// NewSize is only a suggested size. The control, side and neighbor are fixed at
		/// construction and exposed read-only.
		/// </summary>
		internal ResizeEventArgs(Control control, AnchorStyles side, Size newSize, Control neightbor)
		{
			this.Control = control;
			this.Side = side;
			this.NewSize = newSize;
			this.Neighbor = neightbor;
		}
		
		/// <summary>
		/// Gets a control being resized.
		/// </summary>
		public Control Control
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a side of control being resized.
		/// </summary>
		public AnchorStyles Side
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a new suggested size of control.
		/// </summary>
		public Size NewSize
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a neighbor control.
		/// </summary>
		public Control Neighbor
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Provides data for the <see cref="CalviNixDock.AllowDrop"/> event. 
	/// </summary>
	public class AllowDropEventArgs : System.ComponentModel.CancelEventArgs
	{
        private readonly CalviNixDock _targetDock;
        private readonly C1DockingTab _targetDockingTab;
        private readonly Rectangle _targetBounds;
        private readonly C1DockingTab _sourceDockingTab;
        private readonly C1DockingTabPage _sourceDockingTabPage;
        private DockStyle _targetDockStyle;

		/// <summary>
		/// All target and source values are captured here and exposed only through getters.
		/// </summary>
		internal AllowDropEventArgs(CalviNixDock targetDock, C1DockingTab targetDockingTab, Rectangle targetBounds,
            DockStyle targetDockStyle, C1DockingTab sourceDockingTab, C1DockingTabPage sourceDockingTabPage)
		{
			_targetDock = targetDock;
			_targetDockingTab = targetDockingTab;
			_targetBounds = targetBounds;
            _targetDockStyle = targetDockStyle;
			_sourceDockingTab = sourceDockingTab;
			_sourceDockingTabPage = sourceDockingTabPage;
		}
		
		/// <summary>
		/// Gets the floating <see cref="C1DockingTab">DockingTab</see> control.
		/// </summary>
		public C1DockingTab SourceDockingTab
		{
			get
			{
				return _sourceDockingTab;
			}
		}
		
		/// <summary>
		/// Gets the floating <see cref="C1DockingTabPage">DockingTabPage</see>.
		/// </summary>
		public C1DockingTabPage SourceDockingTabPage
		{
			get
			{
				return _sourceDockingTabPage;
			}
		}

		/// <summary>
		/// Gets a current <see cref="CalviNixDock">CommandDock</see> control.
		/// </summary>
		public CalviNixDock TagretCommandDock
		{
			get
			{
				return _targetDock;
			}
		}

		/// <summary>
		/// Gets a current <see cref="C1DockingTab">DockingTab</see> control.
		/// </summary>
		public C1DockingTab TagretDockingTab
		{
			get
			{
				return _targetDockingTab;
			}
		}

		/// <summary>
		/// Gets a current bounds of <see cref="CalviNixDock">CommandDock</see> control.
		/// </summary>
		public Rectangle TagretBounds
		{
			get
			{
				return _targetBounds;
			}
		}
		
		/// <summary>
		/// Gets a current docking side of <see cref="CalviNixDock">CommandDock</see> control.
		/// </summary>
		public DockStyle TargetDockStyle
		{
			get
			{
                return _targetDockStyle;
			}
		}

	}
	

	/// <summary>
	/// Provides data for the <see cref="C1DockingAnchors.DockingAnchorsShowing"/> event.
	/// </summary>
	public class DockingAnchorsEventArgs : EventArgs
	{
        private readonly C1DockingTab _sourceTab;
        private readonly C1DockingTabPage _sourceTabPage;
        /// <summary>
        /// This is a screen coordinate, so it must be converted with PointToClient before it is
        /// compared with a control's client bounds.
        /// </summary>
        private readonly Point _screenPoint;
        private readonly CalviNixDock _commandDockUnderCursor;
        private readonly C1DockingTab _dockingTabUnderCursor;

        internal DockingAnchorsEventArgs(C1DockingTab sourceTab, C1DockingTabPage sourceTabPage, Point screenPoint,
            CalviNixDock commandDockUnderCursor, C1DockingTab dockingTabUnderCursor, Anchors anchors)
		{
			// Anchors is the only settable member, so handlers can change which anchors are shown.
			// Every other value is fixed at construction.
			this.Anchors = anchors;
            _sourceTab = sourceTab;
            _sourceTabPage = sourceTabPage;
            _screenPoint = screenPoint;
            _commandDockUnderCursor = commandDockUnderCursor;
            _dockingTabUnderCursor = dockingTabUnderCursor;
        }

		/// <summary>
		/// Gets or sets the flags, specifying the specific <see cref="C1.Win.Command.Anchors">Anchors</see> that will be shown.
		/// </summary>
		public Anchors Anchors
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the <see cref="C1DockingTab">DockingTab</see> source.
		/// </summary>
		public C1DockingTab SourceDockingTab
		{
			get
			{
                return _sourceTab;
			}
		}
	
		/// <summary>
		/// Gets the <see cref="C1DockingTabPage">DockingTabPage</see> source.
		/// </summary>
		public C1DockingTabPage SourceDockingTabPage
		{
			get
			{
                return _sourceTabPage;
			}
		}

		/// <summary>
		/// Gets the current mouse screen coordinate.
		/// </summary>
		public Point ScreenPoint
		{
			get
			{
                return _screenPoint;
			}
		}

		/// <summary>
		/// Gets the docking <see cref="CalviNixDock">CalviNixDock</see> under the mouse cursor.
		/// </summary>
		public CalviNixDock CommandDockUnderCursor
		{
			get
			{
                return _commandDockUnderCursor;
			}
		}

		/// <summary>
		/// Gets the docking <see cref="C1DockingTab">DockingTab</see> under the mouse cursor.
		/// </summary>
		public C1DockingTab DockingTabUnderCursor
		{
			get
			{
                return _dockingTabUnderCursor;
			}
		}
	}
	
}
