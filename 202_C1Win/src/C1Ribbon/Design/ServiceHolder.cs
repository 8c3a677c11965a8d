/*
 * Caches the design-time services taken from a view's site and holds the designer state that the
 * ribbon design code shares: the hovered item, two index-aligned selection lists, the glyph
 * references, the drop-down switching state and a polling timer. CreateInstance returns a holder
 * only when all ten services resolve. Standard Paste, Delete, Copy and Cut commands can be swapped
 * for hidden, disabled dummies and restored later; each dummy keeps the original command in its
 * property bag. A 100 ms timer refreshes glyphs and opens or closes drop-downs once the cursor has
 * rested for 300 ms. Cursor hit tests convert between screen, view client and adorner window
 * coordinates, and property edits are announced through the component change service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using C1.Framework;
using C1.Util.Design.Floaties;


namespace C1.Win.C1Ribbon.Design
{
	internal class ServiceHolder
	{
    /// <summary>
    /// Key in a dummy command's Properties that marks it as made by a holder; the value stored
    /// under it is the holder itself.
    /// </summary>
    private const string OwnerRef = "c1owner";
    /// <summary>
    /// Key in a dummy command's Properties that holds the standard command the dummy replaced, so
    /// EnableStandardMenuCommands can register it again.
    /// </summary>
    private const string StdRef = "vsstd";
    private IDesignerHost _designerHost;
    private ISelectionService _selectionService;
    private IComponentChangeService _changeService;
    private IDesignerSerializationService _serializationService;
    private IEventBindingService _eventBindingService;
    private IMenuCommandService _menuService;
    private BehaviorService _behaviorService;
    private DesignerActionUIService _actionUIService;
    private IDesignerEventService _eventService;
    private DesignerActionService _actionService;

    /// <summary>
    /// Item currently under the cursor; ResetGlyphs sets it back to null.
    /// </summary>
    private IRibbonItem _hovering;
    /// <summary>
    /// Kept index-aligned with _adornedSelection: DeselectQatItem reads _selection[i] for a match
    /// found at index i in _adornedSelection.
    /// </summary>
    private List<IRibbonItem> _selection;
    private List<IRibbonItem> _adornedSelection;
    private IRibbonItem _itemToAdorn;
    private IRibbonItem _itemToSelect;

    private SelectionGlyph _selectionGlyph;
    private ToolBarGlyph _toolBarGlyph;
    private ToggleGroupGlyph _toggleGroupGlyph;
    private QatGlyph _qatGlyph;
    private ConfigToolBarGlyph _configToolBarGlyph;
    private TopToolBarGlyph _topToolBarGlyph;
    private BottomToolBarGlyph _bottomToolBarGlyph;
    private StatusBarPaneGlyph _statusBarPaneGlyph;
    private StatusGlyph _statusGlyph;

    private IRibbonControl _ribbonControl;
    private IRibbonDesigner _ribbonDesigner;
    private XView _xView;

    private MenuCommand _dummyPasteCommand;
    private MenuCommand _dummyDeleteCommand;
    private MenuCommand _dummyCopyCommand;
    private MenuCommand _dummyCutCommand;

    private SelectionHoverInfo _selectionHoverInfo;

    /// <summary>
    /// Static, so one value is shared by every holder; read and written through
    /// EnableSmartDesigner.
    /// </summary>
    private static bool _enableUI = true;
    private bool _checkForDragDrop;
    /// <summary>
    /// While true, OnTimerTick does nothing.
    /// </summary>
    private bool _dragMode;

    private System.Windows.Forms.Timer _timer;
    /// <summary>
    /// UTC ticks of the last rest or drop-down request; timer work waits until 3,000,000 ticks (300
    /// ms) have passed since this moment.
    /// </summary>
    private long _stayMoment;
    /// <summary>
    /// Set by ResetGlyphs and UpdateStayMoment and cleared by the timer tick after it calls
    /// UpdateCurrent on each glyph.
    /// </summary>
    private bool _groupChanged;
    /// <summary>
    /// Makes KillTimer run only once and stops a tick that is already queued from doing work.
    /// </summary>
    private bool _timerKilled;

    /// <summary>
    /// Drop-down that should be open; the change takes effect only on a later tick, through
    /// UpdateDropDown.
    /// </summary>
    private XRibbonDropDownBase _dropDownOwner;
    /// <summary>
    /// Drop-down that was open when the owner changed; UpdateDropDown closes it before the new
    /// owner opens.
    /// </summary>
    private XRibbonDropDownBase _prevDropDown;
    /// <summary>
    /// Marks a pending owner switch that UpdateDropDown or CloseDropDown has not yet applied.
    /// </summary>
    private bool _dropDownChanged;

    private bool _floatieHelpVisible;
    private bool _menuVisible;

    //===========================================

    private ServiceHolder(ISite site)
    {
      // Each service may come back null here; CreateInstance checks all ten before handing out the
      // holder.
      _designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
      _selectionService = (ISelectionService)site.GetService(typeof(ISelectionService));
      _changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
      _serializationService = (IDesignerSerializationService)site.GetService(typeof(IDesignerSerializationService));
      _eventBindingService = (IEventBindingService)site.GetService(typeof(IEventBindingService));
      _menuService = (IMenuCommandService)site.GetService(typeof(IMenuCommandService));
      _behaviorService = (BehaviorService)site.GetService(typeof(BehaviorService));
      _actionUIService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
      _eventService = (IDesignerEventService)site.GetService(typeof(IDesignerEventService));
      _actionService = (DesignerActionService)site.GetService(typeof(DesignerActionService));

      // Both lists start empty and are shared by reference through the AdornedSelection and
      // Selection properties.
      _adornedSelection = new List<IRibbonItem>();
      _selection = new List<IRibbonItem>();
    }


    /// <summary>
    /// Returns null when the view has no site or any of the ten services is missing, so every
    /// caller must handle null. Only a complete holder gets the view, the designer and the control;
    /// _ribbonControl is null when the view does not implement IRibbonControl.
    /// </summary>
    internal static ServiceHolder CreateInstance(XView xView, IRibbonDesigner designer)
    {
      ServiceHolder serviceHolder=null;
      ISite site=xView.Site;
     
      if (site!=null)
      {
        serviceHolder=new ServiceHolder(site);
       
        if( serviceHolder.SelectionService != null &&
            serviceHolder.ChangeService != null &&
            serviceHolder.DesignerHost != null &&
            serviceHolder.MenuService != null &&
            serviceHolder.BehaviorService != null &&
            serviceHolder.ActionUIService != null &&
            serviceHolder.EventService != null &&
            serviceHolder.ActionService != null &&
            serviceHolder.EventBindingService != null &&
            serviceHolder.SerializationService != null
        )
        {
          serviceHolder._xView = xView;
          serviceHolder._ribbonDesigner = designer;
          serviceHolder._ribbonControl = xView as IRibbonControl;
          return serviceHolder;
        }
      }
      return null;
    }
    

    internal IDesignerHost DesignerHost
    {
      get{return _designerHost;}
    }

    internal ISelectionService SelectionService
    {
      get{return _selectionService;}
    }

    internal IComponentChangeService ChangeService
    {
      get{return _changeService;}
    }
		
    internal IDesignerSerializationService SerializationService
    {
      get{return _serializationService;}
    }
		
    internal IEventBindingService EventBindingService
    {
      get{return _eventBindingService;}
    }

    internal IMenuCommandService MenuService
    {
      get{return _menuService;}
    }

    internal BehaviorService BehaviorService
    {
      get{return _behaviorService;}
    }
		
    internal DesignerActionUIService ActionUIService
    {
      get{return _actionUIService;}
    }
		
    internal IDesignerEventService EventService
    {
      get{return _eventService;}
    }
		
    internal DesignerActionService ActionService
    {
      get{return _actionService;}
    }

		/// <summary>
		/// Does nothing; the dummies that use it are also disabled and hidden.
		/// </summary>
		private void DummyMenuCommand(object sender, EventArgs e)
		{
		}

    /// <summary>
    /// Builds a hidden, disabled command for the given id and tags it with OwnerRef, so a later
    /// DisableStandardMenuCommands call, from this holder or another, can tell it apart from a real
    /// command.
    /// </summary>
    private MenuCommand CreateDummyCommand(CommandID id)
    {
      MenuCommand cmd = new MenuCommand(new EventHandler(DummyMenuCommand), id);
      cmd.Properties[OwnerRef] = this;
      cmd.Enabled = false;
      cmd.Visible = false;
      return cmd;
    }

		internal void DisableStandardMenuCommands()
		{
      // All four dummies are created together on the first call, so checking one of them is enough
      // to see whether they exist.
      if (_dummyDeleteCommand==null)
      {
        _dummyPasteCommand=CreateDummyCommand(StandardCommands.Paste);
        _dummyDeleteCommand = CreateDummyCommand(StandardCommands.Delete);
        _dummyCopyCommand = CreateDummyCommand(StandardCommands.Copy);
        _dummyCutCommand=CreateDummyCommand(StandardCommands.Cut);
      }

      IMenuCommandService menuService=_menuService;
      // For each command: when the registered command is not this holder's dummy, it is removed
      // and replaced by the dummy. If the removed command is another holder's dummy (it carries
      // OwnerRef), its stored original is copied rather than the dummy itself. Example: holder A
      // swapped in its dummy, then holder B disables; B's dummy gets the real Paste command, so
      // restoring through B never brings back A's dummy.
      MenuCommand command=menuService.FindCommand(StandardCommands.Paste);
      
      // When no Paste command is registered, nothing is added. A second call finds this holder's
      // own dummy and leaves it in place.
      if (!ReferenceEquals(command,_dummyPasteCommand) && command != null)
      {
        menuService.RemoveCommand(command);
        
        _dummyPasteCommand.Properties[StdRef] = (command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command);
        menuService.AddCommand(_dummyPasteCommand);
      }
      
      command = menuService.FindCommand(StandardCommands.Delete);
      if (!ReferenceEquals(command, _dummyDeleteCommand) && command != null)
      {
        menuService.RemoveCommand(command);
        
        _dummyDeleteCommand.Properties[StdRef] = (command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command);
        menuService.AddCommand(_dummyDeleteCommand);
      }

      command = menuService.FindCommand(StandardCommands.Copy);
      if (!ReferenceEquals(command, _dummyCopyCommand) && command != null)
      {
        menuService.RemoveCommand(command);
        
        _dummyCopyCommand.Properties[StdRef] = (command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command);
        menuService.AddCommand(_dummyCopyCommand);
      }

      command = menuService.FindCommand(StandardCommands.Cut);
      if (!ReferenceEquals(command, _dummyCutCommand) && command != null)
      {
        menuService.RemoveCommand(command);
        
        _dummyCutCommand.Properties[StdRef] = (command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command);
        menuService.AddCommand(_dummyCutCommand);
      }
    }

    /// <summary>
    /// Reverses DisableStandardMenuCommands only where this holder's own dummy is the registered
    /// command; a command registered by anyone else is left in place. The command to restore comes
    /// from the dummy's StdRef entry.
    /// </summary>
    internal void EnableStandardMenuCommands()
    {
      IMenuCommandService menuService = _menuService;
      MenuCommand cmd = menuService.FindCommand(StandardCommands.Paste);
      
      if (ReferenceEquals(cmd, _dummyPasteCommand))
      {
        menuService.RemoveCommand(cmd);
        menuService.AddCommand((MenuCommand)cmd.Properties[StdRef]);
      }

      cmd = menuService.FindCommand(StandardCommands.Delete);
      if (ReferenceEquals(cmd, _dummyDeleteCommand))
      {
        menuService.RemoveCommand(cmd);
        menuService.AddCommand((MenuCommand)cmd.Properties[StdRef]);
      }

      cmd = menuService.FindCommand(StandardCommands.Copy);
      if (ReferenceEquals(cmd, _dummyCopyCommand))
      {
        menuService.RemoveCommand(cmd);
        menuService.AddCommand((MenuCommand)cmd.Properties[StdRef]);
      }

      cmd = menuService.FindCommand(StandardCommands.Cut);
      if (ReferenceEquals(cmd, _dummyCutCommand))
      {
        menuService.RemoveCommand(cmd);
        menuService.AddCommand((MenuCommand)cmd.Properties[StdRef]);
      }
    }

    //==========================================
    // Editor UI elements
    // Adorner
    internal SelectionGlyph SelectionGlyph
    {
      // Adorner glyph drawn for the selection; the holder only stores it.
      get{return _selectionGlyph;}
      set{_selectionGlyph = value;}
    }

    // Behavior
    internal IRibbonItem Hovering
    {
      get {return _hovering;}
      set{_hovering = value;}
    }
		
    /// <summary>
    /// Returns the live list, so callers add and remove entries in place; IsSelected and
    /// DeselectQatItem read it.
    /// </summary>
    internal List<IRibbonItem> AdornedSelection
    {
      get{return _adornedSelection;}
    }
		
    internal List<IRibbonItem> Selection
    {
      get{return _selection;}
    }
		
    /// <summary>
    /// Stored only; the holder never reads ItemToAdorn or ItemToSelect itself.
    /// </summary>
    internal IRibbonItem ItemToAdorn
    {
      get{return _itemToAdorn;}
      set{_itemToAdorn = value;}
    }
		
    internal IRibbonItem ItemToSelect
    {
      get{return _itemToSelect;}
      set{_itemToSelect = value;}
    }

    /// <summary>
    /// Hides the main floatie and converts r from view client to screen coordinates. It then opens
    /// the in-place text editor for propertyName on the item that GetItemToSelect maps from the
    /// hovered item. DoEvents lets pending window messages run before the adorner layer is
    /// repainted.
    /// </summary>
    internal void ShowInplaceForm(string propertyName, Rectangle r, Font font)
    {
      _ribbonDesigner.HideMainFloatie();
      InplaceTextForm form = _ribbonDesigner.InplaceForm;
      Rectangle screenRect = _xView.RectangleToScreen(r);
      form.ShowForm((Component)GetItemToSelect(_hovering), propertyName, screenRect, font);
      Application.DoEvents();
      _behaviorService.Invalidate();
    }

    /// <summary>
    /// Maps a displayed item to the item to select. Null stays null, and a QAT group button maps to
    /// its inner group. An item with a RibbonQat anywhere in its owner chain maps to the first
    /// synchronized copy whose owner chain has no RibbonQat. Example: a button placed both in a
    /// group and in the QAT; hovering the QAT copy selects the group copy. If every copy sits under
    /// a QAT, the item itself is returned.
    /// </summary>
    internal IRibbonItem GetItemToSelect(IRibbonItem adorned)
    {
      if (adorned == null)
      {
        return null;
      }
      if (adorned is RibbonQatGroupButton)
      {
        return ((RibbonQatGroupButton)adorned).InnerGroup;
      }
      bool qatItem = false;
      IRibbonItem item = adorned.Owner;
      while (item != null)
      {
        if (item is RibbonQat)
        {
          qatItem = true;
          break;
        }
        item = item.Owner;
      }
      if (qatItem && adorned is RibbonItem)
      {
        foreach (XRibbonElement x in ((RibbonItem)adorned).SharedItem.SyncElements)
        {
          // Reset for each copy so that only that copy's own owner chain decides.
          qatItem = false;
          item = x.RibbonItem.Owner;
          // A copy with no owner is skipped, since it cannot be placed outside a QAT.
          if (item != null)
          {
            do
            {
              if (item is RibbonQat)
              {
                qatItem = true;
                break;
              }
              item = item.Owner;
            }
            while (item != null);

            if (!qatItem)
            {
              adorned = x.RibbonItem;
              break;
            }
          }
        }
      }
      return adorned;
    }

    /// <summary>
    /// Compares references against _adornedSelection, not _selection, so a QAT copy and its group
    /// copy count as different items.
    /// </summary>
    internal bool IsSelected(IRibbonItem rbc)
    {
      bool selected = false;
      for (int i = 0; i < _adornedSelection.Count; i++)
      {
        if (_adornedSelection[i] == rbc)
        {
          selected = true;
          break;
        }
      }
      return selected;
    }

    internal StatusGlyph StatusGlyph
    {
      get{return _statusGlyph;}
      set{_statusGlyph = value;}
    }

    internal SelectionHoverInfo SelectionHoverInfo
    {
      get{return _selectionHoverInfo;}
      set{_selectionHoverInfo = value;}
    }
	
    internal ToolBarGlyph ToolBarGlyph
    {
      get{return _toolBarGlyph;}
      set{_toolBarGlyph = value;}
    }
		
    internal ToggleGroupGlyph ToggleGroupGlyph
    {
      get{return _toggleGroupGlyph;}
      set{_toggleGroupGlyph = value;}
    }

    internal QatGlyph QatGlyph
    {
      get{return _qatGlyph;}
      set{_qatGlyph = value;}
    }

    internal ConfigToolBarGlyph ConfigToolBarGlyph
    {
      get{return _configToolBarGlyph;}
      set{_configToolBarGlyph = value;}
    }

    internal TopToolBarGlyph TopToolBarGlyph
    {
      get{return _topToolBarGlyph;}
      set{_topToolBarGlyph = value;}
    }

    internal BottomToolBarGlyph BottomToolBarGlyph
    {
      get{return _bottomToolBarGlyph;}
      set{_bottomToolBarGlyph = value;}
    }

    internal StatusBarPaneGlyph StatusBarPaneGlyph
    {
      get{return _statusBarPaneGlyph;}
      set{_statusBarPaneGlyph = value;}
    }

    /// <summary>
    /// Set to true to make the next qualifying timer tick call UpdateCurrent on every glyph.
    /// </summary>
    internal bool GroupChanged
    {
      get { return _groupChanged; }
      set { _groupChanged = value; }
    }

    /// <summary>
    /// Keeps the glyph state while the hovered item is one of the container kinds listed, each of
    /// which has its own glyph; for any other hovered item, or none, everything is reset.
    /// </summary>
    internal void ResetGlyphsIfNotHovered()
    {
      if (_hovering is RibbonToggleGroup ||
        _hovering is RibbonToolBar ||
        _hovering is RibbonQat ||
        _hovering is RibbonConfigToolBar ||
        _hovering is RibbonTopToolBar ||
        _hovering is RibbonBottomToolBar ||
        _hovering is C1StatusBar)
      {
        return;
      }
      ResetGlyphs();
    }

    /// <summary>
    /// Clears the hover, tells each glyph that exists that the selection changed, and sets
    /// _groupChanged so the next qualifying tick refreshes them with UpdateCurrent.
    /// </summary>
    internal void ResetGlyphs()
    {
      _hovering = null;
      _selectionHoverInfo=SelectionHoverInfo.None;

      if (_toggleGroupGlyph != null)
      {
        _toggleGroupGlyph.SelectionUpdated();
      }

      if (_toolBarGlyph != null)
      {
        _toolBarGlyph.SelectionUpdated();
      }

      if (_qatGlyph != null)
      {
        _qatGlyph.SelectionUpdated();
      }

      if (_configToolBarGlyph != null)
      {
        _configToolBarGlyph.SelectionUpdated();
      }
      if (_topToolBarGlyph != null)
      {
        _topToolBarGlyph.SelectionUpdated();
      }
      if (_bottomToolBarGlyph != null)
      {
        _bottomToolBarGlyph.SelectionUpdated();
      }

      if (_statusBarPaneGlyph != null)
      {
        _statusBarPaneGlyph.SelectionUpdated();
      }

      _groupChanged = true;
    }

    /// <summary>
    /// A Windows Forms timer, so OnTimerTick runs on the UI thread every 100 ms.
    /// </summary>
    internal void InitTimer()
    {
      _timer = new System.Windows.Forms.Timer();
      _timer.Tick += new EventHandler(OnTimerTick);
      _timer.Interval = 100;
      _timer.Enabled = true;
    }

    /// <summary>
    /// Only the first call has an effect; later calls find _timerKilled set and return.
    /// </summary>
    internal void KillTimer()
    {
      if (!_timerKilled)
      {
        _timerKilled = true;
        _timer.Dispose();
        _timer = null;
      }
    }

    /// <summary>
    /// Skips every tick while killed, dragging, or while the in-place editor is shown. An open menu
    /// is closed as soon as the application loses activation. Otherwise work waits until 300 ms
    /// after _stayMoment. Example: UpdateStayMoment at time T; the ticks near T+100 and T+200 ms
    /// pass by, and the first tick after T+300 ms refreshes glyphs and applies the drop-down
    /// change.
    /// </summary>
    private void OnTimerTick(object sender, EventArgs e)
    {
      if (!_timerKilled && !_dragMode && !_ribbonDesigner.InplaceFormVisible)
      {
        if (_menuVisible && !C1.Util.Design.Floaties.Util.InActiveApplication)
        {
          CloseDropDown();
          return;
        }
        // 3,000,000 ticks of 100 ns each make 300 ms; the application must also be active.
        if ((DateTime.UtcNow.Ticks > _stayMoment +3000000) && C1.Util.Design.Floaties.Util.InActiveApplication)
        {
          // Glyphs are refreshed only when something asked for it; UpdateDropDown runs on every
          // qualifying tick.
          if (_groupChanged)
          {
            _groupChanged = false;

            if (_toggleGroupGlyph != null)
            {
              _toggleGroupGlyph.UpdateCurrent();
            }

            if (_toolBarGlyph != null)
            {
              _toolBarGlyph.UpdateCurrent();
            }

            if (_qatGlyph != null)
            {
              _qatGlyph.UpdateCurrent();
            }

            if (_configToolBarGlyph != null)
            {
              _configToolBarGlyph.UpdateCurrent();
            }

            if (_topToolBarGlyph != null)
            {
              _topToolBarGlyph.UpdateCurrent();
            }

            if (_bottomToolBarGlyph != null)
            {
              _bottomToolBarGlyph.UpdateCurrent();
            }

            if (_statusBarPaneGlyph != null)
            {
              _statusBarPaneGlyph.UpdateCurrent();
            }
          }
          UpdateDropDown();
        }
      }
    }

    /// <summary>
    /// Restarts the 300 ms delay and asks for a glyph refresh after it.
    /// </summary>
    internal void UpdateStayMoment()
    {
      _stayMoment = DateTime.UtcNow.Ticks;
      _groupChanged = true;
    }

    internal bool CheckForDragDrop
    {
      get{return _checkForDragDrop;}
      set{_checkForDragDrop = value;}
    }

    internal bool DragMode
    {
      get{return _dragMode;}
      set
      {
        _dragMode=value;
      }
    }

    internal bool MenuVisible
    {
      get{return _menuVisible;}
    }

    /// <summary>
    /// Asking again for the same drop-down is ignored, so the delay does not restart. The current
    /// owner is kept for closing only if it is open at this moment. The switch waits for
    /// UpdateDropDown on a later tick, and null requests that the open drop-down close.
    /// </summary>
    internal void SetDropDownOwner(XRibbonDropDownBase dropDown)
    {
      if (!ReferenceEquals(dropDown,_dropDownOwner))
      {
        _stayMoment = DateTime.UtcNow.Ticks;
        if (_dropDownOwner != null && _dropDownOwner.IsDroppedDown)
        {
          _prevDropDown = _dropDownOwner;
        }
        _dropDownOwner = dropDown;
        _dropDownChanged=true;
      }
    }

    /// <summary>
    /// Closes the previous drop-down first, then opens the new owner. _menuVisible ends true when
    /// an owner opens and false when the only step was closing the previous one.
    /// </summary>
    internal void UpdateDropDown()
    {
      if (_dropDownChanged)
      {
        _dropDownChanged=false;
        if (_prevDropDown != null)
        {
          _prevDropDown.IsDroppedDown=false;
          _prevDropDown = null;
          _menuVisible = false;
        }

        if (_dropDownOwner != null)
        {
          _dropDownOwner.IsDroppedDown = true;
          _menuVisible = true;
        }
      }
    }

    /// <summary>
    /// A pending switch is dropped: the owner reverts to the drop-down that was open, so that one
    /// is closed. Example: A is open and SetDropDownOwner(B) sets prev=A, owner=B; the application
    /// then loses activation before a tick, so owner becomes A, A closes and B never opens.
    /// </summary>
    private void CloseDropDown()
    {
      if (_dropDownChanged)
      {
        _dropDownOwner = _prevDropDown;
        _dropDownChanged=false;
        _prevDropDown = null;
      }

      if (_dropDownOwner != null)
      {
        _dropDownOwner.IsDroppedDown = false;
        _dropDownOwner = null;
      }
      _menuVisible = false;
    }

    internal IRibbonControl RibbonControl
    {
      get{return _ribbonControl;}
    }

    internal IRibbonDesigner RibbonDesigner
    {
      get{return _ribbonDesigner;}
    }

    internal XView XView
    {
      get{return _xView;}
    }


    /// <summary>
    /// Static, so the setting is shared by every holder.
    /// </summary>
    internal static bool EnableSmartDesigner
    {
      get
      {
        return _enableUI;
      }
      set
      {
        _enableUI=value;
      }
    }

    /// <summary>
    /// Offset that turns view client coordinates into adorner window coordinates; the glyph
    /// rectangle methods use it when inAdorner is true.
    /// </summary>
    internal Point ControlToAdornerOffset
    {
      get
      {
        return _behaviorService.ControlToAdornerWindow(_xView);
      }
    }

    internal bool IsCursorInControl()
    {
      Point p=_xView.PointToClient(Cursor.Position);
      // Tests against DisplayRectangle in client coordinates, not against ClientRectangle.
      return _xView.DisplayRectangle.Contains(p.X, p.Y);
    }

    /// <summary>
    /// rect is in view client coordinates: the screen cursor is shifted by the adorner's screen
    /// origin and then by the view's adorner offset. Example: cursor (500,300), adorner origin
    /// (100,50) and offset (10,20) test the point (390,230).
    /// </summary>
    internal bool IsCursorInRect(Rectangle rect)
    {
      Point cursorPos=Cursor.Position;
      Point adornerToScreen = _behaviorService.AdornerWindowToScreen();
      Point controlOffset = _behaviorService.ControlToAdornerWindow(_xView);
      return rect.Contains((cursorPos.X - adornerToScreen.X - controlOffset.X), cursorPos.Y - adornerToScreen.Y - controlOffset.Y);
    }

    /// <summary>
    /// Invisible elements are never hit; visible ones are tested against their bounds in client
    /// coordinates.
    /// </summary>
    internal bool IsCursorInElement(Element element)
    {
      if (!element.IsVisible)
      {
        return false;
      }
      Point p=_xView.PointToClient(Cursor.Position);
      return _xView.GetBounds(element).Contains(p);
    }

    internal bool IsCursorInLabelRect(XRibbonElement xElement)
    {
      if (!xElement.IsVisible)
      {
        return false;
      }
      Point p=_xView.PointToClient(Cursor.Position);
      return xElement.GetLabelRect(_xView).Contains(p);
    }

    internal bool IsCursorInTextRect(XRibbonElement xElement)
    {
      if (!xElement.IsVisible)
      {
        return false;
      }
      Point p=_xView.PointToClient(Cursor.Position);
      return xElement.GetTextRect(_xView).Contains(p);
    }

    /// <summary>
    /// Only checkbox elements qualify, and only the child at CheckBoxIndex (the box itself) counts,
    /// not the rest of the button.
    /// </summary>
    internal bool IsCursorInCheckBox(XRibbonElement xElement)
    {
      if (xElement is XRibbonCheckBox && xElement.IsVisible)
      {
        Point p=_xView.PointToClient(Cursor.Position);
        CheckButtonElement button = ((XRibbonCheckBox)xElement).CheckButton;
        Element chkElement=button.Children[button.CheckBoxIndex];
        if (_xView.GetBounds(chkElement).Contains(p))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// False for a null or empty drop-down, or when it has no visible drop-down spot.
    /// </summary>
    internal bool IsCursorInDropDownSpot(XRibbonDropDownBase dropDown)
    {
      if (dropDown != null && !dropDown.DropDownIsEmpty)
      {
        Element dropDownSpot = dropDown.GetDropDownSpot();
        if (dropDownSpot != null && dropDownSpot.Visible)
        {
          Point p = _xView.PointToClient(Cursor.Position);
          if (_xView.GetBounds(dropDownSpot).Contains(p))
          {
            return true;
          }
        }
      }
      return false;
    }

    internal bool IsCursorInTabGroupLabel(XRibbonContextualTabGroup xTabGroup)
    {
      if (xTabGroup.IsVisible && xTabGroup.TextElement.Visible)
      {
        Point p=_xView.PointToClient(Cursor.Position);
        return _xView.GetBounds(xTabGroup.TextElement).Contains(p);
      }
      return false;
    }

    internal bool IsCursorInTabLabel(XRibbonTab xTab)
    {
      if (xTab.IsVisible && xTab.TextElement.Visible)
      {
        Point p=_xView.PointToClient(Cursor.Position);
        return _xView.GetBounds(xTab.TextElement).Contains(p);
      }
      return false;
    }

    internal bool IsCursorInGroupLabel(XRibbonGroup xGroup)
    {
      if (xGroup.IsVisible)
      {
        Point p=_xView.PointToClient(Cursor.Position);
        // Only the group's visibility is checked here; the label element's own Visible flag is not
        // tested.
        return _xView.GetBounds(xGroup.LabelElement).Contains(p);
      }
      return false;
    }

    /// <summary>
    /// Glyph bounds are in adorner coordinates, so the client cursor point is shifted by the
    /// adorner offset. A glyph with zero width or height is never hit.
    /// </summary>
    internal bool IsCursorInGlyph(Glyph glyph)
    {
      if (glyph != null)
      {
        Rectangle r = glyph.Bounds;
        if (r.Width > 0 && r.Height > 0)
        {
          Point p = _xView.PointToClient(Cursor.Position);
          p.Offset(_behaviorService.ControlToAdornerWindow(_xView));
          return r.Contains(p);
        }
      }
      return false;
    }

    /// <summary>
    /// A missing glyph counts as an empty rectangle, which contains no point. The cursor is read
    /// only when at least one glyph has area.
    /// </summary>
    internal bool IsCursorInSomeGlyph()
    {
      Rectangle tbRect = _toolBarGlyph != null ? _toolBarGlyph.Bounds : Rectangle.Empty;
      Rectangle tgRect = _toggleGroupGlyph != null ? _toggleGroupGlyph.Bounds : Rectangle.Empty;
      Rectangle qatRect = _qatGlyph != null ? _qatGlyph.Bounds : Rectangle.Empty;
      Rectangle ctbRect = _configToolBarGlyph != null ? _configToolBarGlyph.Bounds : Rectangle.Empty;
      Rectangle ttbRect = _topToolBarGlyph != null ? _topToolBarGlyph.Bounds : Rectangle.Empty;
      Rectangle btbRect = _bottomToolBarGlyph != null ? _bottomToolBarGlyph.Bounds : Rectangle.Empty;
      Rectangle spRect = _statusBarPaneGlyph != null ? _statusBarPaneGlyph.Bounds : Rectangle.Empty;
      if ((tbRect.Width > 0 && tbRect.Height > 0) ||
        (tgRect.Width > 0 && tgRect.Height > 0) ||
        (qatRect.Width > 0 && qatRect.Height > 0) ||
        (ctbRect.Width > 0 && ctbRect.Height > 0) ||
        (ttbRect.Width > 0 && ttbRect.Height > 0) ||
        (btbRect.Width > 0 && btbRect.Height > 0) ||
        (spRect.Width > 0 && spRect.Height > 0))
      {
        Point p = _xView.PointToClient(Cursor.Position);
        p.Offset(_behaviorService.ControlToAdornerWindow(_xView));
        return tbRect.Contains(p) || tgRect.Contains(p) || qatRect.Contains(p) ||
          ctbRect.Contains(p) || ttbRect.Contains(p) || btbRect.Contains(p) || spRect.Contains(p);
      }
      return false;
    }

    /// <summary>
    /// A 15x15 square 2 px left of and 5 px above the toolbar's bounds, in client coordinates
    /// unless inAdorner. Example: bounds at (40,10) give (38,5,15,15).
    /// </summary>
    internal Rectangle GetToolBarGlyphRect(RibbonToolBar toolBar, bool inAdorner)
    {
      Rectangle r = _xView.GetBounds(toolBar.XRibbonElement);
      r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);
      if (inAdorner)
      {
        r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
      }
      return r;
    }

    /// <summary>
    /// A 15x15 square 2 px left and 7 px above the group's bounds. When the group is the first item
    /// of a toolbar-like container, it moves 17 px right, more than the 15 px glyph width. Example:
    /// bounds at (40,10) give (38,3), and (55,3) as a first item.
    /// </summary>
    internal Rectangle GetToggleGroupGlyphRect(RibbonToggleGroup toggleGroup, bool inAdorner)
    {
      Rectangle r = _xView.GetBounds(toggleGroup.XRibbonElement);
      r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);
      IRibbonItem owner = ((IRibbonItem)toggleGroup).Owner;
      if (owner is RibbonToolBar || owner is RibbonQat || owner is RibbonConfigToolBar || owner is RibbonTopToolBar || owner is RibbonBottomToolBar)
      {
        if (((RibbonItemContainer)owner).Items.IndexOfRef(toggleGroup) == 0)
        {
          r.X+=17;
        }
      }
      if (inAdorner)
      {
        r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
      }
      return r;
    }


    internal Rectangle GetQatGlyphRect(RibbonQat qat, bool inAdorner)
    {
      Rectangle r = _xView.GetBounds(qat.XRibbonElement);
      r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);
      if (inAdorner)
      {
        r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
      }
      return r;
    }

    internal Rectangle GetConfigToolBarGlyphRect(RibbonConfigToolBar configToolBar, bool inAdorner)
    {
      Rectangle r = _xView.GetBounds(configToolBar.XRibbonElement);
      r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);
      if (inAdorner)
      {
        r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
      }
      return r;
    }

    internal Rectangle GetTopToolBarGlyphRect(RibbonTopToolBar topToolBar, bool inAdorner)
    {
      Rectangle r = _xView.GetBounds(topToolBar.XRibbonElement);
      r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);
      if (inAdorner)
      {
        r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
      }
      return r;
    }

    internal Rectangle GetBottomToolBarGlyphRect(RibbonBottomToolBar bottomToolBar, bool inAdorner)
    {
      Rectangle r = _xView.GetBounds(bottomToolBar.XRibbonElement);
      r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);
      if (inAdorner)
      {
        r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
      }
      return r;
    }

    /// <summary>
    /// Casts the view to C1StatusBar, so it may be called only when this holder serves a status
    /// bar; the glyph is placed at the chosen pane area.
    /// </summary>
    internal Rectangle GetStatusBarPaneGlyphRect(bool isRightPane, bool inAdorner)
    {
      XStatusBar xStatusBar = ((C1StatusBar)_xView).XStatusBar;
      Rectangle r = _xView.GetBounds(isRightPane ? xStatusBar.RightPaneArea : xStatusBar.LeftPaneArea);
      r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);
      if (inAdorner)
      {
        r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
      }
      return r;
    }

    /// <summary>
    /// Case-sensitive lookup (ignoreCase is false); returns null when there is no such property.
    /// </summary>
    internal PropertyDescriptor GetDescriptor(Component component, string propertyName)
    {
      return TypeDescriptor.GetProperties(component).Find(propertyName, false);
    }

    /// <summary>
    /// An InvalidOperationException from OnComponentChanging is shown to the user and turned into
    /// false, so the caller can abandon the edit; other exceptions pass through.
    /// </summary>
    internal bool Changing(Component component, PropertyDescriptor pd)
    {
      try
      {
        _changeService.OnComponentChanging(component, pd);
      }
      catch(InvalidOperationException ex)
      {
        _ribbonDesigner.ShowError(ex);
        return false;
      }
      return true;
    }

    /// <summary>
    /// A null name sends no notification and returns true. An unknown name yields a null
    /// descriptor, which reports a change to the component as a whole.
    /// </summary>
    internal bool ControlChanging(string propertyName)
    {
      if (propertyName != null)
      {
        PropertyDescriptor pd = TypeDescriptor.GetProperties(_xView).Find(propertyName, false);
        return Changing(_xView, pd);
      }
      return true;
    }

    /// <summary>
    /// Old and new values are passed as null, so listeners learn only which member changed.
    /// </summary>
    internal void Changed(Component component, PropertyDescriptor pd)
    {
      _changeService.OnComponentChanged(component, pd, null, null);
    }

    internal void ControlChanged(string propertyName)
    {
      if (propertyName != null)
      {
        PropertyDescriptor pd = TypeDescriptor.GetProperties(_xView).Find(propertyName, false);
        _changeService.OnComponentChanged(_xView, pd, null, null);
      }
    }

    internal bool FloatieHelpVisible
    {
      get{return _floatieHelpVisible;}
      set{_floatieHelpVisible=value;}
    }

    /// <summary>
    /// Repaints only when the text actually changes; the area invalidated is the glyph's bounds
    /// after UpdateBounds recomputes them. StatusGlyph must be set before this is called.
    /// </summary>
    internal void UpdateStatus(string text)
    {
      if (_statusGlyph.Text!=text)
      {
        _statusGlyph.Text = text;
        Invalidate(_statusGlyph.UpdateBounds());
      }
    }

    /// <summary>
    /// A group shown in a group button's drop-down maps to that button, so the visible element is
    /// repainted. Bounds go to adorner coordinates and grow by 3 px on each side. Example:
    /// (15,15,50,20) gives (12,12,56,26).
    /// </summary>
    internal void InvalidateRibbonItem(IRibbonItem item)
    {
      Element element = TestForGroupButton(item.ThisElement);
      if(element.IsVisible)
      {
        Rectangle r=_xView.GetBounds(element);
        r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
        r.Inflate(3,3);

        _behaviorService.Invalidate(r);
      }
    }

    /// <summary>
    /// Finds the first reference match in _adornedSelection and replaces it with the _selection
    /// entry at the same index, then repaints the old and new items; this depends on the two lists
    /// staying index-aligned.
    /// </summary>
    internal void DeselectQatItem(IRibbonItem qatItem)
    {
      if (qatItem != null)
      {
        for (int i = 0; i < _adornedSelection.Count; i++)
        {
          if (_adornedSelection[i] == qatItem)
          {
            IRibbonItem item = _selection[i];
            _adornedSelection[i] = item;
            InvalidateRibbonItem(qatItem);
            InvalidateRibbonItem(item);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Rectangle excludes its right and bottom edges, so growing both sides by 1 takes in the last
    /// row and column of pixels.
    /// </summary>
    internal void Invalidate(Rectangle rect)
    {
      rect.Width++;
      rect.Height++;
      _behaviorService.Invalidate(rect);
    }

    /// <summary>
    /// A group hosted in the drop-down pane of a group button maps to that button; any other
    /// element is returned unchanged.
    /// </summary>
    internal Element TestForGroupButton(Element element)
    {
      if (element is XRibbonGroup)
      {
        Element parent = element.Parent;
        if (parent is XRibbonDropDownPane)
        {
          XRibbonGroupButton button = ((XRibbonDropDownPane)parent).OwnerDropDown as XRibbonGroupButton;
          if (button != null)
          {
            return button;
          }
        }
      }
      return element;
    }

    /// <summary>
    /// Clears the nested collections of each item on the design surface first, then clears and
    /// disposes the group's items between Changing and Changed so the designer records the Items
    /// change. If Changing refuses, the items are kept.
    /// </summary>
    internal void SmartClear(RibbonGroup group)
    {
      foreach (RibbonItem item in group.Items)
      {
        item.ClearCollectionsOnDesignSurface((IRibbonClientDesigner)_ribbonDesigner);
      }
      
      PropertyDescriptor pd = TypeDescriptor.GetProperties(group).Find("Items", false);
      if (!Changing(group, pd))
      {
        return;
      }
      group.Items.ClearAndDisposeItemsDirect();
      Changed(group, pd);
    }

    /// <summary>
    /// Same pattern one level up: every group is cleared through SmartClear before the tab's Groups
    /// collection is emptied.
    /// </summary>
    internal void SmartClear(RibbonTab tab)
    {
      foreach (RibbonGroup group in tab.Groups)
      {
        SmartClear(group);
      }
      
      PropertyDescriptor pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);
      Changing(tab, pd);
      tab.Groups.ClearAndDisposeGroups();
      Changed(tab, pd);
    }

    /// <summary>
    /// Top level of the chain: each tab is cleared, which clears its groups and their items, before
    /// the Tabs collection is emptied.
    /// </summary>
    internal void SmartClear(RibbonContextualTabGroup tabGroup)
    {
      foreach (RibbonTab tab in tabGroup.Tabs)
      {
        SmartClear(tab);
      }
      
      PropertyDescriptor pd = TypeDescriptor.GetProperties(tabGroup).Find("Tabs", false);
      Changing(tabGroup, pd);
      tabGroup.Tabs.ClearAndDisposeTabs();
      Changed(tabGroup, pd);
    }
  }
}
