using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// The base class of all GaldaZoPanel elements.
	/// </summary>
	internal abstract class XInputElement : StackPanel, IToolTipElement
	{
		/// <summary>
		/// reference to parent component
		/// </summary>
		private InputComponent _inputComponent = null;
		/// <summary>
		/// form where element is hosted
		/// </summary>
		private BasePopupForm _hostPopupForm = null;
		/// <summary>
		/// element's designtime information
		/// </summary>
		private object _tag = null;

		/// <summary>
		/// Own element style
		/// </summary>
		internal abstract void ApplyStyleSet( XStyleSet xss );

		/////////////////////////////////////////////////////////////////////////////////
		// Private implementation

		private BitVector32 _xeFlags = new BitVector32();

		private const int FLAG_InGotFocus = 0x0001;
		private const int FLAG_AutoEllipsis = 0x0002;
		private const int FLAG_HasFocus = 0x0004;
		private const int FLAG_JustFocused = 0x0008;
		private const int FLAG_MenuItemMode = 0x0010;
		private const int FLAG_ValueChanged = 0x0020;
		private const int FLAG_DisableOnNoData = 0x0040;
		private const int FLAG_DisabledAfterBinding = 0x0080;
		private const int FLAG_WasEnabled = 0x0100;
		private const int FLAG_MouseDownOccured = 0x0200;
		private const int FLAG_DoubleClicked = 0x0400;
		private const int FLAG_OptionsRefreshed = 0x0800;
		private const int FLAG_AutoSearching = 0x1000;
		private const int FLAG_GripHandleVisible = 0x2000;
		private const int FLAG_TextUpdating = 0x4000;
		private const int FLAG_TextUpdated = 0x8000;
		private const int FLAG_TextChanged = 0x10000;
		private const int FLAG_InternalTextChange = 0x20000;
		private const int FLAG_FromKeyboard = 0x40000;
		private const int FLAG_Editable = 0x80000;
		private const int FLAG_FormattingEnabled = 0x100000;
		private const int FLAG_ItemsOutDated = 0x200000;
		private const int FLAG_ValueIsEmpty = 0x400000;
		private const int FLAG_UpdateListPosition = 0x800000;
		private const int FLAG_InRefreshOptions = 0x1000000;
		private const int FLAG_InFocusIfAvailable = 0x2000000;
		private const int FLAG_ElementReadOnly = 0x4000000;
		private const int FLAG_ErrorTextShowing = 0x8000000;

		private BitVector32 _xeFlags2 = new BitVector32();

		private const int FLAG2_ValidationFailed = 0x0001;
		private const int FLAG2_InValidating = 0x0002;
		private const int FLAG2_CustomMode = 0x0004;
		private const int FLAG2_NoHideOnItemClick = 0x0008;
		private const int FLAG2_SuggestActive = 0x0010;
		private const int FLAG2_SuggestEnabled = 0x0020;
		private const int FLAG2_SuggestPaused = 0x0040;

		internal bool InGotFocus
		{
			get { return _xeFlags[FLAG_InGotFocus]; }
			set { _xeFlags[FLAG_InGotFocus] = value; }
		}

		internal bool AutoEllipsis
		{
			get { return _xeFlags[FLAG_AutoEllipsis]; }
			set { _xeFlags[FLAG_AutoEllipsis] = value; }
		}

		internal bool HasFocus
		{
			get { return _xeFlags[FLAG_HasFocus]; }
			set { _xeFlags[FLAG_HasFocus] = value; }
		}

		internal bool JustFocused
		{
			get { return _xeFlags[FLAG_JustFocused]; }
			set { _xeFlags[FLAG_JustFocused] = value; }
		}

		internal bool MenuItemMode
		{
			get { return _xeFlags[FLAG_MenuItemMode]; }
			set { _xeFlags[FLAG_MenuItemMode] = value; }
		}

		internal bool ValueChanged
		{
			get { return _xeFlags[FLAG_ValueChanged]; }
			set { _xeFlags[FLAG_ValueChanged] = value; }
		}

		internal bool DisableOnNoData
		{
			get { return _xeFlags[FLAG_DisableOnNoData]; }
			set { _xeFlags[FLAG_DisableOnNoData] = value; }
		}

		internal bool DisabledAfterBinding
		{
			get { return _xeFlags[FLAG_DisabledAfterBinding]; }
			set { _xeFlags[FLAG_DisabledAfterBinding] = value; }
		}

		internal bool WasEnabled
		{
			get { return _xeFlags[FLAG_WasEnabled]; }
			set { _xeFlags[FLAG_WasEnabled] = value; }
		}

		internal bool MouseDownOccured
		{
			get { return _xeFlags[FLAG_MouseDownOccured]; }
			set { _xeFlags[FLAG_MouseDownOccured] = value; }
		}

		internal bool DoubleClicked
		{
			get { return _xeFlags[FLAG_DoubleClicked]; }
			set { _xeFlags[FLAG_DoubleClicked] = value; }
		}

		internal bool OptionsRefreshed
		{
			get { return _xeFlags[FLAG_OptionsRefreshed]; }
			set { _xeFlags[FLAG_OptionsRefreshed] = value; }
		}

		internal bool AutoSearching
		{
			get { return _xeFlags[FLAG_AutoSearching]; }
			set { _xeFlags[FLAG_AutoSearching] = value; }
		}

		internal bool GripHandleVisible
		{
			get { return _xeFlags[FLAG_GripHandleVisible]; }
			set { _xeFlags[FLAG_GripHandleVisible] = value; }
		}

		internal bool TextUpdating
		{
			get { return _xeFlags[FLAG_TextUpdating]; }
			set { _xeFlags[FLAG_TextUpdating] = value; }
		}

		internal bool TextUpdated
		{
			get { return _xeFlags[FLAG_TextUpdated]; }
			set { _xeFlags[FLAG_TextUpdated] = value; }
		}

		internal bool TextChanged
		{
			get { return _xeFlags[FLAG_TextChanged]; }
			set { _xeFlags[FLAG_TextChanged] = value; }
		}

		internal bool InternalTextChange
		{
			get { return _xeFlags[FLAG_InternalTextChange]; }
			set { _xeFlags[FLAG_InternalTextChange] = value; }
		}

		internal bool FromKeyboard
		{
			get { return _xeFlags[FLAG_FromKeyboard]; }
			set { _xeFlags[FLAG_FromKeyboard] = value; }
		}

		internal bool Editable
		{
			get { return _xeFlags[FLAG_Editable]; }
			set { _xeFlags[FLAG_Editable] = value; }
		}

		internal bool FormattingEnabled
		{
			get { return _xeFlags[FLAG_FormattingEnabled]; }
			set { _xeFlags[FLAG_FormattingEnabled] = value; }
		}

		internal bool ItemsOutDated
		{
			get { return _xeFlags[FLAG_ItemsOutDated]; }
			set { _xeFlags[FLAG_ItemsOutDated] = value; }
		}

		internal bool ValueIsEmpty
		{
			get { return _xeFlags[FLAG_ValueIsEmpty]; }
			set { _xeFlags[FLAG_ValueIsEmpty] = value; }
		}

		internal bool UpdateListPosition
		{
			get { return _xeFlags[FLAG_UpdateListPosition]; }
			set { _xeFlags[FLAG_UpdateListPosition] = value; }
		}

		internal bool InRefreshOptions
		{
			get { return _xeFlags[FLAG_InRefreshOptions]; }
			set { _xeFlags[FLAG_InRefreshOptions] = value; }
		}

		internal bool InFocusIfAvailable
		{
			get { return _xeFlags[FLAG_InFocusIfAvailable]; }
			set { _xeFlags[FLAG_InFocusIfAvailable] = value; }
		}

		internal bool ElementReadOnly
		{
			get { return _xeFlags[FLAG_ElementReadOnly]; }
			set { _xeFlags[FLAG_ElementReadOnly] = value; }
		}

		internal bool ErrorTextShowing
		{
			get { return _xeFlags[FLAG_ErrorTextShowing]; }
			set { _xeFlags[FLAG_ErrorTextShowing] = value; }
		}

		internal bool ValidationFailed
		{
			get { return _xeFlags2[FLAG2_ValidationFailed]; }
			set { _xeFlags2[FLAG2_ValidationFailed] = value; }
		}

		internal bool InValidating
		{
			get { return _xeFlags2[FLAG2_InValidating]; }
			set { _xeFlags2[FLAG2_InValidating] = value; }
		}

		internal bool NoHideOnItemClick
		{
			get { return _xeFlags2[FLAG2_NoHideOnItemClick]; }
			set { _xeFlags2[FLAG2_NoHideOnItemClick] = value; }
		}

		internal bool SuggestActive
		{
			get { return _xeFlags2[FLAG2_SuggestActive]; }
			set { _xeFlags2[FLAG2_SuggestActive] = value; }
		}

		internal bool SuggestEnabled
		{
			get { return _xeFlags2[FLAG2_SuggestEnabled]; }
			set { _xeFlags2[FLAG2_SuggestEnabled] = value; }
		}

		internal bool SuggestPaused
		{
			get { return _xeFlags2[FLAG2_SuggestPaused]; }
			set { _xeFlags2[FLAG2_SuggestPaused] = value; }
		}

		/// <summary>
		/// General timer for submenu dropdown managing.
		/// </summary>
		private static Timer _menuTimer = null;
		/// <summary>
		/// Element which is currently highlighted (hot) because of mouse hover.
		/// </summary>
		private static XInputElement _hoveredElement = null;
		/// <summary>
		/// Count of milliseconds since element was highlighted because of hover state.
		/// </summary>
		private static long _stayMoment = 0;

		/// <summary>
		/// Timer initialization.
		/// </summary>
		static XInputElement()
		{
			// One static WinForms timer serves every element; it runs for the life of the process
			// and polls the hover state every 100 ms instead of being started per hover.
			_menuTimer = new Timer();
			_menuTimer.Tick += new EventHandler( OnMenuTimerTick );
			_menuTimer.Interval = 100; //ms
			_menuTimer.Enabled = true;
		}

		/// <summary>
		/// Updates timer readers about current highlighted element.
		/// </summary>
		internal static void UpdateHoveredElement( XInputElement hoveredElement )
		{
			if( _hoveredElement != hoveredElement )
			{
				// The timestamp is reset on every change of hovered element, even when the new one
				// is null or outside a popup form, so the 320 ms delay always counts from the last
				// change.
				_stayMoment = DateTime.UtcNow.Ticks; //backup
				//if hovered element is in PopupForm, we've to process it in timer stuff
				if( hoveredElement != null && hoveredElement.HostPopupForm != null )
				{
					_hoveredElement = hoveredElement;
				}
				else
				{
					_hoveredElement = null;
				}
			}
		}

		/// <summary>
		/// Occurs every 100ms, checks time of current hovering.
		/// </summary>
		private static void OnMenuTimerTick( Object sender, EventArgs e )
		{
			//do we have element which is hovered?
			if( _hoveredElement != null && _hoveredElement.IsVisible )
			{
				//had already element passed minium stay period in hover state?
				if( DateTime.UtcNow.Ticks > _stayMoment + TimeSpan.TicksPerMillisecond * 320 )
				{
					//we don't want to process it repetitively, do we?
					_stayMoment = long.MaxValue - TimeSpan.TicksPerMillisecond * 320;
					//does our _hoveredElement have host control?
					Control hostControl = _hoveredElement.HostControl;
					// The host can be disposed or hidden while a popup is closing; acting on it
					// then would touch a dead control.
					if( hostControl != null && hostControl.IsDisposed == false && hostControl.Visible )
					{
						//is the element GaldaZoMenu we need to expand?
						if( _hoveredElement is XInputMenu )
						{
							XInputMenu menu = (XInputMenu)_hoveredElement;
							// CloseBranches runs only when the menu is enabled and closed, and the
							// dropdown opens only if it returns true, so a combo box popup on top
							// is never covered by a submenu.
							if( menu.IsEnabled && menu.IsDroppedDown == false
								&& CloseBranches() )
							{
								menu.ClickDropDown(); //simulating dropdown button click
							}
						}
						else
						{
							// Hovering a non-menu item for the delay closes any deeper submenus
							// opened from sibling items.
							CloseBranches();
						}
					}
				}
			}
		}

		/// <summary>
		/// Closes GaldaZoMenu branches to tree's length.
		/// </summary>
		private static bool CloseBranches()
		{
			BasePopupForm hoveredForm = _hoveredElement.HostPopupForm;
			//bring that "level" forward
			while( true )
			{
				BasePopupForm topForm = BasePopupForm.TopForm;
				if( topForm == null || topForm == hoveredForm )
				{
					return true;
				}
				else if( topForm is ComboBoxPopupForm )
				{
					return false;
				}
				else
				{
					// ClosePopup must change BasePopupForm.TopForm, or this loop never ends.
					topForm.ClosePopup();
				}
			}
		}

		private string _toolTip = string.Empty;
		private string _error = string.Empty;
		private string _ellipsisToolTip = string.Empty;
		private BreakType _break = BreakType.Row;

		#region Constructors

		/// <summary>
		/// Constructor of XInputElement class. Saves
		/// reference to its parent component.
		/// </summary>
		internal XInputElement( InputComponent inputComponent )
		{
			_inputComponent = inputComponent;
			Initialize();
		}

		/// <summary>
		/// Common initialization of general XInputElement properties.
		/// </summary>
		protected virtual void Initialize()
		{
			Orientation = Orientation.Horizontal;
			Focusable = true;
			ShowFocusRectangle = false;
			HitTestable = true;
			DisableOnNoData = true;
			ValueIsEmpty = true;
		}

		/// <summary>
		/// Common disposing of XInputElement.
		/// </summary>
		internal virtual void Dispose()
		{
		}

		#endregion

		#region IToolTipElement interface (moved from public members of element)

		string IToolTipElement.ToolTipText
		{
			get
			{
				// Error text wins over the ordinary tooltip, and the ellipsis tooltip is used only
				// when both are empty.
				string result = ( _error.Length > 0 ) ? _error : _toolTip;
				if( result.Length == 0 )
				{
					result = EllipsisToolTip;
				}
				if( result.Length > 0 )
				{
					XView xview = HostControl as XView;
					Element tippedElement = ToolTippedElement;
					// The text is dropped when the mouse is outside the tipped element's bounds,
					// so a tooltip does not show for a neighbouring spot of the same view.
					if( xview != null && tippedElement != null )
					{
						Point hc = xview.PointToClient( Control.MousePosition );
						if( ! xview.GetBounds( tippedElement ).Contains( hc ) )
						{
							result = string.Empty;
						}
					}
				}
				return result;
			}
		}

		#endregion

		#region element to inputpanel integration

		/// <summary>
		/// Reference to parent own control.
		/// </summary>
		internal InputComponent InputComponent
		{
			get { return _inputComponent; }
		}

		/// <summary>
		/// Returns true if the parent GaldaZoPanel uses right-to-left layout.
		/// </summary>
		internal bool Rtl
		{
			get
			{
				// InputPanel may be null when the component is not placed on a panel; this getter
				// and the ones like it then return false or null.
				GaldaZoPanel inputPanel = _inputComponent.InputPanel;
				return ( inputPanel != null && inputPanel.Rtl );
			}
		}

		/// <summary>
		/// Reference to GaldaZoPanel.InputStyle
		/// (completely unrelated to Microsoft XSS feature).
		/// </summary>
		internal InputStyle InputStyle
		{
			get
			{
				GaldaZoPanel inputPanel = _inputComponent.InputPanel;
				if( inputPanel == null )
				{
					return null;
				}
				return inputPanel.InputStyle;
			}
		}

		/// <summary>
		/// Determines whether element is hosted in some/any popup form.
		/// </summary>
		internal virtual BasePopupForm HostPopupForm
		{
			get { return _hostPopupForm; }
			set { _hostPopupForm = value; }
		}

		#endregion

		/// <summary>
		/// Broadcasts the same of the parent GaldaZoPanel.
		/// </summary>
		internal bool InDesignMode
		{
			get
			{
				GaldaZoPanel inputPanel = _inputComponent.InputPanel;
				return ( inputPanel != null && inputPanel.InDesignMode );
			}
		}

		#region Content control properties

		/// <summary>
		/// Gets or sets height of content control.
		/// </summary>
		internal virtual int ElementHeight
		{
			// -1 means the element has no separate content control size; subclasses with one
			// override both accessors.
			get { return -1; }
			set { }
		}

		/// <summary>
		/// Gets or sets width of content control.
		/// </summary>
		internal virtual int ElementWidth
		{
			get { return -1; }
			set { }
		}

		#endregion

		/// <summary>
		/// Element which represent content of all input element - TextBox, ListBox...
		/// </summary>
		internal virtual Element ContentElement
		{
			get { return this; }
		}

		#region Focus and Tab Key navigation

		/// <summary>
		/// Gets or sets whether control should include tab key navigation.
		/// </summary>
		internal virtual bool TabStop
		{
			get { return GetFlags( ElementFlags.TabStop ); }
			set { SetFlags( ElementFlags.TabStop, value ); }
		}

		/// <summary>
		/// Return the element that will show the tooltip.
		/// </summary>
		internal virtual Element ToolTippedElement
		{
			get { return ContentElement; }
		}

		internal string ToolTipText
		{
			get { return _toolTip; }
			set { _toolTip = value; }
		}

		internal string ErrorText
		{
			get { return _error; }
			set
			{
				_error = value;
				GaldaZoPanel inputPanel = HostControl as GaldaZoPanel;
				if( inputPanel != null )
				{
					// The repaint rectangle is inflated by the error frame thickness because the
					// frame is drawn outside the content bounds.
					Rectangle rect = ContentElement.GetBounds( null );
					int thickness = inputPanel._errorFrameThickness;
					rect.Inflate( thickness, thickness );
					inputPanel.Invalidate( rect );
				}
				_inputComponent.UpdateToolTip();
				// Setting any error text, including the same text, resets the showing flag so the
				// error display is evaluated again.
				ErrorTextShowing = false;
			}
		}

		/// <summary>
		/// Check if the element or its inner controls have focus.
		/// </summary>
		internal bool IsFocused
		{
			get
			{
				XView hostControl = HostControl as XView;
				if( hostControl != null && hostControl.ContainsFocus )
				{
					// Walks up from the focused element so focus on any descendant counts as focus
					// on this element.
					for( Element elm = hostControl.FocusedElement; elm != null; elm = elm.Parent )
					{
						if( elm == this )
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		#endregion

		#region CommandPanel And LevelPanels support

		/// <summary>
		/// Gets text to refresh ellipsis tooltip.
		/// </summary>
		internal string EllipsisToolTip
		{
			get { return _ellipsisToolTip; }
			set { _ellipsisToolTip = value; }
		}

		internal BreakType Break
		{
			get { return _break; }
			set
			{
				// The panel layout is marked dirty only on a real change, so setting the same
				// break type does not force a relayout.
				if( _break != value )
				{
					_break = value;
					GaldaZoPanel inputPanel = _inputComponent.InputPanel;
					if( inputPanel != null )
					{
						inputPanel.XInputPanel.SetDirty();
					}
				}
			}
		}

		/// <summary>
		/// Returns true if layout panel is involved.
		/// </summary>
		internal virtual bool IsLayoutPanel
		{
			get { return false; }
		}

		/// <summary>
		/// Determines whether element is hosted in layout panel or not.
		/// </summary>
		internal bool IsHostedInLayoutPanel
		{
			get { return ( _inputComponent?.Parent is InputLayoutPanelBase ); }
		}

		#endregion

		/// <summary>
		/// Stores element's designtime information.
		/// </summary>
		internal object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// Does nothing. Virtual method.
		/// </summary>
		internal virtual void DrawFocusRectangle( Graphics g, GaldaZoPanel panel )
		{
		}

		/// <summary>
		/// Does nothing. Virtual method.
		/// </summary>
		internal virtual void OnHotChanged()
		{
		}

		/// <summary>
		/// Does nothing. Virtual method.
		/// </summary>
		internal virtual void OnPressedChanged()
		{
		}

		/// <summary>
		/// Executed when link is clicked or menu item is activated.
		/// </summary>
		internal virtual void OnClick()
		{
			//look if element is hosted in some popup form (it'll then close)
			if( _hostPopupForm != null && _hostPopupForm.Visible )
			{
				// The popup form decides how to react to the click, which can close the popup.
				_hostPopupForm.ItemClicked( this );
			}
		}

		/// <summary>
		/// Does nothing. Virtual method.
		/// </summary>
		internal virtual bool HandleMouseWheel( MouseEventArgs e )
		{
			return false;
		}

		/// <summary>
		/// Determines whether element is hosted in ComboBox or not.
		/// </summary>
		internal bool IsHostedInComboBox
		{
			get { return ( _hostPopupForm is ComboBoxPopupForm ); }
		}

		/// <summary>
		/// Determines whether element is hosted in GaldaZoMenu or not.
		/// </summary>
		internal bool IsHostedInMenu
		{
			get { return ( _hostPopupForm is MenuPopupForm ); }
		}

		/// <summary>
		/// Calls focus rectangle drawing method if necessary.
		/// </summary>
		public override void Render( Graphics g, Rectangle r )
		{
			base.Render( g, r );
			if( Focused )
			{
				GaldaZoPanel inputPanel = _inputComponent.InputPanel;
				if( inputPanel != null )
				{
					DrawFocusRectangle( g, inputPanel );
				}
			}
		}

		/// <summary>
		/// Manages autoscroll after element gets focus.
		/// </summary>
		public override void OnGotFocus( EventArgs e )
		{
			ScrollablePanel scrollablePanel = (ScrollablePanel)GetParentOfType( typeof( ScrollablePanel ) );
			if( scrollablePanel != null )
			{
				Control ctrl = scrollablePanel.HostControl;
				bool contains = false;
				// Walks the host control's parent chain; if any hosting control element disables
				// scrolling after focus, the panel is not scrolled, so a hosted control does not
				// jump when it gets focus.
				while( ctrl != null )
				{
					XInputControlHost controlHost = null;
					XInputControlHost.InputControlHostElement host = ctrl.Tag as XInputControlHost.InputControlHostElement;
					if( host != null )
					{
						controlHost = host.Parent as XInputControlHost;
					}
					if( controlHost != null && ! controlHost.SupportScrollAfterFocus )
					{
						contains = true;
						break;
					}
					ctrl = ctrl.Parent;
				}
				if( ! contains )
				{
					scrollablePanel.ScrollIntoView( this );
				}
			}
			// Scrolling is done before the base focus handling runs.
			base.OnGotFocus( e );
		}

		/// <summary>
		/// Indicates layout stuff.
		/// </summary>
		public override Element HitTest( Point pt )
		{
			// At design time only the element's own rectangle, inside its margins, is hit-tested,
			// so the designer selects the element instead of its children. Layout panels keep
			// normal hit-testing so their children remain selectable.
			if( InDesignMode == false || IsLayoutPanel )
			{
				return base.HitTest( pt );
			}
			Rectangle rect = RenderStyle.Margins.Deflate( Bounds );
			if( Visible && rect.Contains( pt ) && HitTestable )
			{
				return this;
			}
			return null;
		}

		/// <summary>
		/// Invokes all event handlers after element is left.
		/// </summary>
		public override void OnValidating( CancelEventArgs e )
		{
			_inputComponent.RaiseValidating( e );
			if( e.Cancel )
			{
				GaldaZoPanel panel = HostControl as GaldaZoPanel;
				if( panel != null )
				{
					panel.NotValidatedElement = this;
				}
			}
		}

		/// <summary>
		/// Invokes all event handlers after element was left.
		/// </summary>
		public override void OnValidated( EventArgs e )
		{
			GaldaZoPanel panel = HostControl as GaldaZoPanel;
			if( panel != null )
			{
				// Successful validation clears the stored element before the component's Validated
				// handlers run.
				panel.NotValidatedElement = null;
			}
			_inputComponent.RaiseValidated( e );
		}

		#region Mnemonic processsing (focus and stype change actions)

		/// <summary>
		/// Does nothing. Virtual method.
		/// </summary>
		internal virtual bool WantsMnemonic( char charCode )
		{
			return false;
		}

		/// <summary>
		/// Does nothing. Virtual method.
		/// </summary>
		internal virtual bool ProcessMnemonic( char charCode )
		{
			return false;
		}

		#endregion

		/// <summary>
		/// Synchronizes element with its parent CultureInfo.
		/// </summary>
		internal virtual void UpdateCultureInfo()
		{
		}

		/// <summary>
		/// Refresh size properties in case element
		/// was (is) hosted in layout panel.
		/// </summary>
		internal void UpdateHW()
		{
			InputComponent component = _inputComponent;
			GaldaZoPanel inputPanel = component.InputPanel;
			// A negative size means no size is set. A content size is zoomed and applied unless
			// the element already has its own size and spreads on that axis, in which case the
			// spread fills the space instead.
			if( component.ElementHeight >= 0 )
			{
				//we're gonna zoom it but it's necessary to set it in case component
				//is on input panel so it can be considered in layout panel rendering
				//process as well (it's gonna be reset after each refreshing)
				if( component.Height < 0 || component.EffectiveVerticalAlign != InputContentAlignment.Spread )
				{
					ElementHeight = inputPanel.Zoom( component.ElementHeight );
				}
			}
			if( component.ElementWidth >= 0 )
			{ //see what was done some lines above
				if( component.Width < 0 || component.EffectiveHorizontalAlign != InputContentAlignment.Spread )
				{
					ElementWidth = inputPanel.Zoom( component.ElementWidth );
				}
			}
			//same logic as for ElementHeight and ElementWidth
			if( component.Height >= 0 )
			{
				// Element height and width are zoomed from the component values on each call, so
				// they follow zoom changes. For example, a width of 100 at a zoom of 1.5 should
				// become 150.
				Height = inputPanel.Zoom( component.Height );
			}
			if( component.Width >= 0 )
			{
				Width = inputPanel.Zoom( component.Width );
			}
		}

		/// <summary>
		/// Called from designer.
		/// </summary>
		internal void ReapplyTheme()
		{
			GaldaZoPanel inputPanel = _inputComponent.InputPanel;
			if( inputPanel != null )
			{ //this calls GaldaZoPanel.RefreshInputStyle stuff
				inputPanel.ReapplyTheme();
			}
		}

		/// <summary>
		/// Returns image from list if it's proper,
		/// image otherwise.
		/// </summary>
		internal Image GetInnerImage( Image image,
			int imageIndex, string imageKey )
		{
			Image result = null;
			// imageKey must not be null: its Length is read. The key takes precedence over the
			// index. An index out of range, a missing key or a missing ImageList falls back to the
			// plain image.
			if( imageIndex >= 0 || imageKey.Length > 0 )
			{
				ImageList imageList = null;
				GaldaZoPanel inputPanel = _inputComponent.InputPanel;
				if( inputPanel != null )
				{
					imageList = inputPanel.ImageList;
				}
				if( imageList != null )
				{
					if( imageKey.Length > 0 )
					{
						result = imageList.Images[imageKey];
					}
					else if( imageIndex >= 0 && imageIndex < imageList.Images.Count )
					{
						result = imageList.Images[imageIndex];
					}
				}
			}
			//if we don't have it yet
			if( result == null )
			{
				result = image;
			}
			return result;
		}

		/// <summary>
		/// Renews padding in case display metrics was changed.
		/// </summary>
		internal Style UpdatePadding()
		{
			Padding margins = _inputComponent.Padding;
			// This assumes InputPanel is not null; unlike the other members, there is no check.
			Thickness th = _inputComponent.InputPanel.ZoomThick(
				margins.Left, margins.Top, margins.Right, margins.Bottom );
			Style pst = Style;
			if( pst != null )
			{
				// Every state style gets the same zoomed padding, so the content does not shift
				// when the element becomes hot, pressed or disabled.
				pst.Padding = th;
				if( pst.Hot != null )
				{
					pst.Hot.Padding = th;
				}
				if( pst.Pressed != null )
				{
					pst.Pressed.Padding = th;
				}
				if( pst.HotPressed != null )
				{
					pst.HotPressed.Padding = th;
				}
				if( pst.Disabled != null )
				{
					pst.Disabled.Padding = th;
				}
			}
			return pst;
		}

		/// <summary>
		/// Focuses element on specified condition - HostPopupForm and TabStop properties.
		/// Returns true if element has got focus.
		/// </summary>
		internal bool FocusIfAvailable( bool honorTabStop )
		{
			bool gotFocus = false;
			if( Focused )
			{
				gotFocus = true;
			}
			else
			{
				XInputControlHost controlHost = this as XInputControlHost;
				//only editable & focusable & visible element
				if( Focusable && ( controlHost == null ||
					controlHost.Control.CanFocus ) )
				{
					//look if underlying tabstop
					if( ! honorTabStop || TabStop )
					{
						//look if underlying no popuphost
						if( _hostPopupForm == null )
						{
							// The flag is set only while Focus runs so focus handlers can tell
							// this path from user focus changes.
							InFocusIfAvailable = true;
							gotFocus = Focus();
							InFocusIfAvailable = false;
						}
					}
				}
			}
			return gotFocus;
		}

		/// <summary>
		/// Focuses element or, if it cannot get focus, the element which failed validation.
		/// Returns true if element contains focus or focus was moved to the not validated element.
		/// </summary>
		internal bool FocusNotValidatedElementIfNecessary()
		{
			GaldaZoPanel panel = _inputComponent.InputPanel;
			if( ContainsFocus )
			{
				return true;
			}
			// InGotFocus is set during this Focus attempt and always cleared before the method
			// returns.
			InGotFocus = true;
			if( ! Focus() && panel != null )
			{
				XInputElement element = panel.NotValidatedElement;
				if( element != null )
				{
					InGotFocus = false;
					// HandleElementFocus is turned off while the panel itself is focused, then
					// restored, so the panel does not move focus to an element of its own choice
					// before the element that failed validation is focused.
					bool flag = panel.HandleElementFocus;
					panel.HandleElementFocus = false;
					panel.Focus();
					panel.HandleElementFocus = flag;
					element.Focus();
					return true;
				}
			}
			InGotFocus = false;
			return false;
		}

		protected void SetControlEnabled( Control c, bool enabled )
		{
			// Focus is moved away before a focused control is disabled, so focus does not remain
			// on a disabled control. The panel then focuses its first focusable element.
			if( ! enabled && c.Focused )
			{
				GaldaZoPanel panel = _inputComponent.InputPanel;
				if( panel != null )
				{
					panel.Focus( null );
					bool flag = panel.HandleElementFocus;
					panel.HandleElementFocus = false;
					panel.Focus(); //select first focusable within GaldaZoPanel
					panel.HandleElementFocus = flag;
				}
			}
			c.Enabled = enabled;
		}

		protected void RaisePanelMouseMove( MouseEventArgs e, Control c )
		{
			if( HostControl is GaldaZoPanel panel )
			{
				// Mouse coordinates are converted from the child control's client space to the
				// panel's through screen coordinates, so the panel gets positions in its own
				// frame.
				Point pt = panel.PointToClient( c.PointToScreen( e.Location ) );
				MouseEventArgs me = new MouseEventArgs( e.Button, e.Clicks, pt.X, pt.Y, e.Delta );
				panel.HandleMouseMove( _inputComponent, me );
			}
		}

		protected void RaisePanelMouseDown( MouseEventArgs e, Control c )
		{
			GaldaZoPanel panel = HostControl as GaldaZoPanel;
			if( panel != null )
			{
				Point pt = panel.PointToClient( c.PointToScreen( e.Location ) );
				MouseEventArgs me = new MouseEventArgs( e.Button, e.Clicks, pt.X, pt.Y, e.Delta );
				panel.HandleMouseDown( _inputComponent, me );
			}
		}

		protected void RaisePanelMouseUp( MouseEventArgs e, Control c )
		{
			GaldaZoPanel panel = HostControl as GaldaZoPanel;
			if( panel != null )
			{
				Point pt = panel.PointToClient( c.PointToScreen( e.Location ) );
				MouseEventArgs me = new MouseEventArgs( e.Button, e.Clicks, pt.X, pt.Y, e.Delta );
				panel.HandleMouseUp( _inputComponent, me );
			}
		}
	}

	/// <summary>
	/// Represents GaldaZoFlowPanel in designer. It just wraps a C1.Framework.FlowPanel.
	/// </summary>
	internal class XInputFlowPanel : XInputLayoutPanelBase
	{
		/// <summary>
		/// reference to parent component
		/// </summary>
		private readonly InputFlowPanel _inputFlowPanel;
		/// <summary>
		/// Our important C1.Framework.FlowPanel.
		/// </summary>
		private readonly FlowPanel _flowPanel;

		/// <summary>
		/// Constructor of XInputFlowPanel class. Saves reference
		/// to its parent component and creates a C1.Framework.FlowPanel.
		/// </summary>
		internal XInputFlowPanel( InputFlowPanel inputFlowPanel )
			: base( inputFlowPanel )
		{
			_inputFlowPanel = inputFlowPanel;
			_flowPanel = new FlowPanel();
			_flowPanel.Orientation = Orientation.Horizontal;
			_flowPanel.Style = new Style();
			Children.Add( _flowPanel );
		}

		#region Elements management methods

		/// <summary>
		/// Returns reference to C1.Framework.FlowPanel children.
		/// </summary>
		internal ElementList GetElements()
		{
			return _flowPanel.Children;
		}

		/// <summary>
		/// Has to be called in case of hosted GaldaZoLabel layout stuff.
		/// </summary>
		internal void UpdateElements()
		{
			// Children are rebuilt in the order of the component's Items, so the order of the flow
			// matches the Items order.
			_flowPanel?.Children?.Clear();
			foreach( InputComponent ic in _inputFlowPanel.Items )
			{
				_flowPanel.Children.Add( ic.XInputElement );
			}
		}

		#endregion

		#region Layout

		/// <summary>
		/// Computes size for this element and it's children based
		/// on available space.
		/// </summary>
		public override void Layout( Graphics g )
		{
			if( IsDirty )
			{
				GaldaZoPanel inputPanel = _inputFlowPanel.InputPanel;
				XStyleSet xss = inputPanel.XStyleSet;
				XInputPanel docPanel = inputPanel.XInputPanel;
				// Spacing is zoomed before the children are laid out, so the wrap widths match the
				// current zoom.
				_flowPanel.Style.ChildSpacing = xss.ZoomSize( _inputFlowPanel.ChildSpacing );
				//CLRs need to know max width:
				int maxWidth = 0;
				foreach( Element element in _flowPanel.Children )
				{
					element.Layout( g );
					if( element.Width > maxWidth )
					{
						maxWidth = element.Width;
					}
				}
				//set flow panel
				int width = xss.Zoom( _inputFlowPanel.Width );
				// A width of -1 fills the client width right of this panel, minus a visible
				// vertical scrollbar and 2 more pixels. It never drops below the widest child, so
				// a child is never narrower than its own layout.
				if( _inputFlowPanel.Width == -1 ) //adjust to client area
				{
					width = docPanel.RenderStyle.Deflate( inputPanel.ClientRectangle ).Width - Location.X;
					if( docPanel.ScrollBarVertical.Visible )
					{
						width -= docPanel.ScrollBarVertical.Width + 2;
					}
					if( maxWidth > width )
					{
						width = maxWidth;
					}
				}
				int height = xss.Zoom( _inputFlowPanel.Height );
				//set flow panel & panel
				if( _inputFlowPanel.Height == -1 ) //adjust to client area
				{
					// The flow panel is laid out once at its final width to learn its natural
					// height, then again after resizing.
					_flowPanel.Width = width;
					_flowPanel.Layout( g );
					height = _flowPanel.Height;
					//it doesn't look sensitively in case of only one item
					//and large input panel (item cannot be adjusted at once)
					if( inputPanel.Items.Count == 1 )
					{
						int minHeight = docPanel.RenderStyle.Deflate( inputPanel.ClientRectangle ).Height;
						if( docPanel.ScrollBarHorizontal.Visible )
						{
							minHeight -= docPanel.ScrollBarHorizontal.Height + 2;
						}
						if( minHeight > height )
						{
							height = minHeight;
						}
					}
				}
				_flowPanel.SetSize( width, height );
				SetSize( width, height );
				_flowPanel.Layout( g );
				// The dirty flag is cleared last, so a failure partway through leaves the panel to
				// be laid out again.
				SetDirty( false );
			}
		}

		#endregion

	}
}
