using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Command
{
  #region CalviNixCustomizer class

  /// <summary>
  /// Command for toolbar options' command drop-down.
  /// </summary>
  [DesignTimeVisible(false), ToolboxItem(false)]
  internal class CalviNixCustomizer : CalviNixLink
  {
    #region Fields

    internal Form _form;
    private CalviNixHolder _holder;
    private CalviNixHolder _originalHolder;
    /// <summary>
    /// This private holder owns the menus and copied commands, so they never appear in the user's
    /// own holder.
    /// </summary>
    private CalviNixHolder _custholder = new CalviNixHolder(true);
    private CustomizerAddIn _custAddIn = new CustomizerAddIn();
    private C1ToolBar _curbar; // the toolbar where the customizer command shows.
    private CalviNixMenu _checkMenu;
    private CalviNixMenu _optionMenu;
    private CalviNixLink _checkLink;
    private CalviNixLink _resetLink;
    private CalviNixLink _customizeLink;
    private bool _fullMode = true;

    #endregion

    #region Constructor

    public CalviNixCustomizer(C1ToolBar bar)
    {
      _curbar = bar;

      ButtonLook = ButtonLookFlags.Text;

      Initialize();

      // Copy style descriptor from curbar
      _checkMenu.CopyStyleDescriptor(((IC1StyledControl)bar).StyleDescriptor);
      _optionMenu.CopyStyleDescriptor(((IC1StyledControl)bar).StyleDescriptor);

      // An empty placeholder link keeps the check menu non-empty, so it opens and raises Popup,
      // where the real items are filled in.
      CalviNixLink dummy = new CalviNixLink();
      _checkMenu.CommandLinks.Add(dummy);
    }

    #region Initialization

    private void Initialize()
    {
      // _originalHolder keeps the holder found at construction; Holder falls back to it when the
      // current holder has no commands loaded.
      _holder = _originalHolder = CalviNixHolder.GetHolder(_curbar);

      /* Structure of the _checkMenu:
       *
       * _optionMenu.
       *             CommandLinks[]:
       *             
       *                  _checkLink.
       *                             Command = _checkMenu
       *                             ButtonLook = ButtonLookFlags.Text;
       *
       * _checkMenu.    CommandLinks[]:
       *
       *                  ---_commandname link---
       *                      .
       *                      .
       *                      .
       *                  ---_commandname link---
       *                  Button Link -> _resetCommand
       *                  Button Link -> _customizeCommand
       * 
       * As can be seen, _checkLink is shown in options menu
       * and when the popup event event handler is executed
       * the available commands are shown in the _checkmenu and
       * they can be checked to appear in the given toolbar.
       * 
      */

      _checkMenu = new CalviNixMenu();
      _checkMenu.Popup += new EventHandler(CheckMenuPopup);
      _checkMenu.HideNonRecentLinks = false;
      _checkMenu.SeparateCheckBar = true;
      _custholder.Commands.Add(_checkMenu);

      _checkLink = new CalviNixLink(_checkMenu);
      _checkLink.ButtonLook = ButtonLookFlags.Text;

      _optionMenu = new CalviNixMenu();
      _optionMenu.HideNonRecentLinks = false;
      _optionMenu.CommandLinks.Add(_checkLink);
      _optionMenu.Popup += new EventHandler(OptionMenuPopup);
      _optionMenu.ServiceFlag = ServiceFlagEnum.ServiceCommand;
      _custholder.Commands.Add(_optionMenu);

      if (_holder != null)
      {
        _optionMenu.Text = _holder.UIStrings[UIStringsEnum.CustomizeToolbarOptions];
        _checkMenu.Text = _holder.UIStrings[UIStringsEnum.CustomizeAddRemoveItems];
         
        _holder.UIStrings.CollectionChanged += new EventHandler(_UIStringsChanged);
      }
    }

    private void _UIStringsChanged(object sender, EventArgs e)
    {
      UIStrings value = (UIStrings)sender;

      _optionMenu.Text = value[UIStringsEnum.CustomizeToolbarOptions];
      _checkMenu.Text = value[UIStringsEnum.CustomizeAddRemoveItems];

      if (_resetLink != null)
      {
        _resetLink.Command.Text = value[UIStringsEnum.CustomizeReset];
      }
      if (_customizeLink != null)
      {
        _customizeLink.Command.Text = value[UIStringsEnum.CustomizeCustomize];
      }
    }

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Whether the popup shows the full options menu with content-based checking or 
    /// a reduced menu with all toolbar commands listed for checking.
    /// </summary>
    public bool FullMode
    {
      get { return _fullMode; }
      set
      {
        _fullMode = value;
        if (_fullMode)
          Command = _optionMenu;
        else
          Command = _checkMenu;
      }
    }

    /// <summary>
    /// The toolbar containing this customizer command.
    /// </summary>
    public C1ToolBar CurrentBar
    {
      get { return _curbar; }
    }

    private CalviNixHolder Holder
    {
      // A holder whose commands are not loaded yet has no items to customize, so the one found at
      // construction is used instead.
      get { return _holder.Commands.Count > 0 ? _holder : _originalHolder; }
    }

    #endregion

    #region Utilities

    private static CalviNixLink FindLink(string name, CalviNixLinks clinks)
    {
      foreach (CalviNixLink link in clinks)
      {
        if (link != null)
        {
          // Matching is by command name, not by reference, because the check menu holds copies of
          // the toolbar's commands.
          if (link.Command.Name == name)
            return link;
          else if (link.OldCommand != null && link.OldCommand.Name == name)
            return link;
        }
      }
      return null;
    }

    #endregion

    #region Event procedures

    private void FillCheckMenu()
    {
      _checkMenu.CommandLinks.BeginUpdate();
      // The check menu is rebuilt on every popup, so links from the previous opening are dropped
      // first; BeginUpdate/EndUpdate batch the rebuild into one layout pass.
      _checkMenu.CommandLinks.ClearAll();

      //fill all links in the holder
      _custholder.DefaultLayout = _holder.DefaultLayout;
      // Lists every command the default layout puts on this toolbar, matched by the toolbar's text
      // and name, so commands removed earlier still show up unchecked.
      _custholder.CommandXML.FillBarDefault(_checkMenu, _curbar.Text, _curbar.Name);

      foreach (CalviNixLink link in _checkMenu.CommandLinks)
      {
        if (link.Command != CalviNix.Empty)
        {
          link.Command.CheckAutoToggle = true;
          // A command counts as shown when the toolbar has a link to it by name, or to a command
          // it replaced through OldCommand.
          link.Command.Checked = FindLink(link.Command.Name, _curbar.CommandLinks) != null;
          // A handler is attached to each fresh command, so each popup's rebuild adds handlers
          // only to the commands it creates.
          link.Command.CheckedChanged += new CheckedChangedEventHandler(cmdCheck_CheckedChanged);
          // Without AllowCustomization the items still show their checked state but cannot be
          // toggled.
          link.Command.Enabled = ((_curbar.CustomizeOptions & CustomizeOptionsFlags.AllowCustomization) > 0);
          link.Command.ServiceFlag = ServiceFlagEnum.CheckMenu;
          link.ButtonLook = ButtonLookFlags.TextAndImage;
        }
      }

      CalviNix cmd = _custholder.CreateCommand();
      cmd.Text = _holder.UIStrings[UIStringsEnum.CustomizeReset];
      cmd.Click += new ClickEventHandler(cmdReset_Click);
      _resetLink = new CalviNixLink(cmd);
      // The reset item only gets a separator when at least one command item sits above it.
      _resetLink.Delimiter = _checkMenu.CommandLinks.Count > 0;
      _resetLink.ButtonLook = ButtonLookFlags.Text;
      _checkMenu.CommandLinks.Add(_resetLink);

      // The Customize item is left out when the toolbar sets HideCustomizeOption; _customizeLink
      // then keeps whatever it held before.
      if ((_curbar.CustomizeOptions & CustomizeOptionsFlags.HideCustomizeOption) == 0)
      {
        CalviNix cmd2 = _custholder.CreateCommand();
        cmd2.Text = _holder.UIStrings[UIStringsEnum.CustomizeCustomize];
        cmd2.Click += new ClickEventHandler(cmdCustom_Click);
        _customizeLink = new CalviNixLink(cmd2);
        _customizeLink.Delimiter = true;
        _customizeLink.ButtonLook = ButtonLookFlags.Text;
        _checkMenu.CommandLinks.Add(_customizeLink);
      }

      _checkMenu.CommandLinks.EndUpdate();
    }

    private void cmdCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
      // The sender is a copy made by FillCopyHolder; UserData holds the real command, which is the
      // one put on or taken off the toolbar.
      CalviNix cmd = ((CalviNix)sender).UserData as CalviNix;
      if (e.NewValue)
      {
        // The link is taken from the default layout first, so its saved settings come back;
        // failing that, from the command's own holder, and as a last resort a plain link is made.
        CalviNixLink link = _holder.CommandXML.RestoreLinkDefault(_curbar.Text, _curbar.Name, cmd);
        if (link == null)
        {
          link = cmd.Owner?.CommandXML.RestoreLinkDefault(_curbar.Text, _curbar.Name, cmd) ?? new CalviNixLink(cmd);
        }

        // The new link goes after the checked items above it in the menu. Example: checked items A
        // and C, then ticking D (below C) gives pos 2, so D is inserted at index 2. The sender is
        // already checked at this point, which is why the count starts at -1.
        int pos = -1;
        foreach (CalviNixLink link2 in _checkMenu.CommandLinks)
        {
          if (link2.Command != CalviNix.Empty && link2.Command.Checked)
            pos++;
          if (link2.Command == sender)
            break;
        }

        // A negative pos only happens when no checked item is reached; the link is then appended.
        if (pos >= 0)
          _curbar.CommandLinks.Insert(pos, link);
        else
          _curbar.CommandLinks.Add(link);
        link.CommandControlSetParent();
      }
      else
      {
        CalviNixLink oldlink = FindLink(cmd.Name, _curbar.CommandLinks);
        if (oldlink != null)
          _curbar.CommandLinks.Remove(oldlink);
      }

      // The open menu's tab positions are refreshed so the check column stays aligned after the
      // toolbar changes size.
      IBarInternal bi = this.Command as IBarInternal;
      if (bi != null)
      {
        if (bi.MenuForm != null)
        {
          ((MenuPopup)bi.MenuForm).RefreshTabPosition();
        }
        else if (bi.ParentBar is CalviNixMenu)
        {
          ((MenuPopup)bi.ParentBar.MenuForm).RefreshTabPosition();
        }
      }
    }

    private void cmdReset_Click(object sender, ClickEventArgs e)
    {
      _holder.ResetToolbar(_curbar.Text);
    }

    private void cmdCustom_Click(object sender, ClickEventArgs e)
    {
      // Records which customizer opened the dialog so the add-in can find it while the form is
      // open.
      ToolBarAddIn.s_activeCust = this;
      _custAddIn.ShowCustForm(Holder);
    }

    private void CheckMenuPopup(object sender, EventArgs e)
    {
      // The holder may have changed since construction, so it is re-read and the string handler
      // moved before the menu is filled.
      OptionMenuPopup(sender, e);
      FillCustomizeMenu();
    }

    private void FillCustomizeMenu()
    {
      _custAddIn.Initialize(_holder);
      _custAddIn.FillCopyHolder(_custholder, _originalHolder);

      FillCheckMenu();
    }

    private void OptionMenuPopup(object sender, EventArgs e)
    {
      CalviNixHolder holder = _holder;
      _holder = CalviNixHolder.GetHolder(_curbar);
      // The handler is detached from the old holder only, so strings from a holder no longer in
      // use stop updating this menu.
      if (holder != null && holder != _holder)
      {
        // The new holder gets its handler on every popup; when the holder is unchanged this adds
        // the same handler again.
        holder.UIStrings.CollectionChanged -= new EventHandler(_UIStringsChanged);
      }
      if (_holder != null)
      {
        _custholder.ImageList = _holder.ImageList;
        _holder.UIStrings.CollectionChanged += new EventHandler(_UIStringsChanged);
      }
      if (_curbar != null)
        _checkMenu.ThemeChanged(_curbar.Theme);
    }
    #endregion

  }
  #endregion

  #region CustomizerAddIn class

  /// <summary>
  /// Provides the toolbar customization services used by the customizer form.
  /// </summary>
  internal class CustomizerAddIn
  {
    #region Fields

    private Form _owner;
    private CalviNixHolder _holder;
    private CalviNixDock _curdock;
    private ArrayList _toolbars = new ArrayList();
    private ArrayList _catnames = new ArrayList();

    #endregion

    #region Constructors

    public CustomizerAddIn()
    {
    }
    #endregion

    #region Public properties
    public void Initialize(CalviNixHolder holder)
    {
      _holder = holder;
      _owner = MiscHelper.MasterParent(_holder.Owner) as Form;
    }
    /// <summary>
    /// Owner form the OwnerHolder is on.
    /// </summary>
    public Form OwnerForm
    {
      get { return _owner; }
    }

    /// <summary>
    /// The Command Holder employing this Add-in.
    /// </summary>
    public CalviNixHolder OwnerHolder
    {
      get { return _holder; }
    }

    /// <summary>
    /// The number of toolbars in the toolbar list.
    /// </summary>
    public int ToolbarCount
    {
      get { return _toolbars.Count; }
    }

    /// <summary>
    /// Returns the toolbar with the given index in the toolbarlist.
    /// </summary>
    /// <param name="index">index of the toolbar to retrieve.</param>
    /// <returns>The toolbar in the provided position</returns>
    public C1ToolBar ToolbarItem(int index)
    {
      // Out-of-range indexes give null instead of throwing; ToolbarVisibleChanged, RenameToolbar
      // and DeleteToolbar index the list directly and throw instead.
      return (index >= 0 && index < _toolbars.Count) ? (C1ToolBar)_toolbars[index] : null;
    }

    public int CategoryCount
    {
      get { return _catnames.Count; }
    }

    public string CategoryName(int index)
    {
      return (index >= 0 && index < _catnames.Count) ? _catnames[index].ToString() : string.Empty;
    }

    public bool CanSaveRestore
    {
      get
      {
        // Saving and restoring needs a layout key; an empty key turns both off.
        return _holder.LayoutKeyName.Length > 0;
      }
    }

    public bool CanAddNew
    {
      get
      {
        // can add new only when the holder is on a form containing dock.
        return _curdock != null;
      }
    }

    #endregion

    #region Functions
    /// <summary>
    /// Is called when the user selects or clears the visible item for a toolbar in the toolbarlist.
    /// </summary>
    /// <param name="index">Index of the toolbar.</param>
    /// <param name="visible">New state.</param>
    /// <returns>True if the operation was accepted.</returns>
    public bool ToolbarVisibleChanged(int index, bool visible)
    {
      C1ToolBar bar = (C1ToolBar)_toolbars[index];
      // Bars without AllowHideShow keep their visibility and raise no event; the false return lets
      // the caller undo the user's tick.
      bool allowcustomize = (bar.CustomizeOptions & CustomizeOptionsFlags.AllowHideShow) > 0;
      if (allowcustomize)
      {
        bar.Visible = visible;
        if (visible)
          _holder.OnCustomizeToolBarAdded(new CustomizeToolBarEventArgs(bar));
        else
          _holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(bar));
      }
      return allowcustomize;
    }

    /// <summary>
    /// Called when user clicks add... Adds a new command to the list
    /// and the parent form for the holder.
    /// </summary>
    /// <param name="name">Name of new toolbar.</param>
    /// <param name="back">New toolbar background.</param>
    /// <param name="fore">New toolbar foreColor.</param>
    /// <param name="font">New toolbar font.</param>
    public void AddNewToolbar(string name, Color back, Color fore, Font font)
    {
      C1ToolBar bar = new C1ToolBar(true);
      // The Name is generated so it stays unique; the user's text only goes into Text.
      bar.Name = GetUniqueToolbarName();
      bar.Text = name;
      if (!back.IsEmpty)
        bar.BackColor = back;
      if (!fore.IsEmpty)
        bar.ForeColor = fore;
      if (font != null)
        bar.Font = font;

      ((IBarInternal)bar).SetHolderAndMasterForm(_holder, _owner);

      if (_curdock != null)
      {
        _curdock.Controls.Add(bar);
      }
      else
      {
        _owner.Controls.Add(bar);
      }

      ((IBarInternal)bar).CustomizeMode = true;
      _toolbars.Add(bar);
    }
    /// <summary>
    /// Called when user renames a toolbar.
    /// </summary>
    /// <param name="index">Index of item.</param>
    /// <param name="name">New name.</param>
    public void RenameToolbar(int index, string name)
    {
      C1ToolBar bar = (C1ToolBar)_toolbars[index];
      bar.Text = name;
    }

    /// <summary>
    /// Called when user removes a toolbar. 
    /// </summary>
    /// <param name="index">Index of item in the command list.</param>
    public void DeleteToolbar(int index)
    {
      C1ToolBar bar = (C1ToolBar)_toolbars[index];
      // Listeners are told before the bar is disposed, so they still see a live toolbar.
      _holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(bar));
      // The floating window is looked up before disposal, while the bar is still its child, and
      // closed afterwards so no empty frame is left.
      FloatingForm floating = bar.Parent as FloatingForm;

      _toolbars.RemoveAt(index);
      // remove all FlatCommandLink childs of this toolbar before disposing the toolbar object
      // they will automatically get into Controls collection when Control.Dispose is called
      bar.VisibleLinks.CommandControlsClearParent(false);
      bar.Dispose();
      bar.VisibleLinks.EndChangingParent();
      if (floating != null)
        floating.Close();
    }

    /// <summary>
    /// The UIStrings object of the holder.
    /// </summary>
    public UIStrings UIStrings { get { return _holder.UIStrings; } }

    /// <summary>
    /// Fills command holder with commands reflecting all commands incl. all toolbars.
    /// </summary>
    /// <param name="copyholder">The command holder to be filled.</param>
    /// <param name="originalHolder">The command holder to fill from. Ignored if the commands of the holder are already loaded.
    /// Provided for performance optimization and to avoid injection in CalviNixHolder.</param>
    public void FillCopyHolder(CalviNixHolder copyholder, CalviNixHolder originalHolder = null)
    {
      // The copy is rebuilt from scratch each time, so commands removed from the source do not
      // linger.
      copyholder.Commands.Clear();
      copyholder.ImageList = _holder.ImageList;

      var loadedHolder = _holder;
      if (_holder.Commands.Count == 0 && originalHolder != null)
      {
        // holder inside toolbar was not loaded
        loadedHolder = originalHolder;
      }

      foreach (CalviNix cmd in loadedHolder.Commands)
      {
        if (ShouldCustomizeCommand(cmd))
        {
          var listcmd = copyholder.CreateCommand();
          listcmd.Category = cmd.Category;
          listcmd.Name = cmd.Name;
          listcmd.Text = cmd.Text;
          // Only one image source is copied, in the order Icon, then ImageIndex, then Image.
          if (cmd.Icon != null)
            listcmd.Icon = cmd.Icon;
          else if (cmd.ImageIndex != -1)
            listcmd.ImageIndex = cmd.ImageIndex;
          else if (cmd.Image != null)
            listcmd.Image = cmd.Image;
          listcmd.ToolTipText = cmd.ToolTipText;
          // store reference to the original command
          listcmd.UserData = cmd;

          // A nameless control command would show as a blank item, so the hosted control's name is
          // used.
          if ((listcmd.Text == null) || (listcmd.Text.Length == 0))
          {
            // command could not be displayed in Customize Form
            if (cmd is CalviNixControl && ((CalviNixControl)cmd).Control != null)
              listcmd.Text = ((CalviNixControl)cmd).Control.Name;
          }

          listcmd.Visible = cmd.Visible;
        }
      }
    }

    /// <summary>
    /// Finds a unique name to be used for adding a new toolbar.
    /// </summary>
    private string GetUniqueToolbarName()
    {
      int ix = _toolbars.Count;
      ArrayList list = new ArrayList();
      _holder.FindAllBars(list);
      var currentList = list.ToArray().Cast<C1ToolBar>().ToList();

      // Counting starts at the number of listed bars and goes up until no bar in the holder has
      // the name. Example: with 2 bars and "_cust_2" taken, the result is "_cust_3".
      string s = $"_cust_{ix}";
      while (currentList.Count(x => x.Name == s) > 0)
      {
        ix++;
        s = $"_cust_{ix}";
      }

      return s;
    }

    /// <summary>
    /// Fills the the customizer form with the toolbars and commands.
    /// </summary>
    private void FillCustomizer()
    {
      _toolbars.Clear();
      _holder.FindAllBars(_toolbars);

      // With no toolbars a dock is still searched for on the owner, so new bars have somewhere to
      // go.
      if (_toolbars.Count == 0)
      {
        C1Stack stack = CalviNixDock.FindAllChildren(_holder.Owner, typeof(CalviNixDock), null);
        if (stack.Count > 0)
          _curdock = (CalviNixDock)stack.Pop();
      }
      else
      {
        // The loop runs backwards because bars are removed from the list while it runs. Bars
        // neither docked nor floating are dropped, and the dock kept is that of the lowest index
        // that has one.
        for (int i = _toolbars.Count - 1; i >= 0; i--)
        {
          C1ToolBar tempbar = (C1ToolBar)_toolbars[i];
          if ((tempbar.Parent as CalviNixDock) != null)
          {
            _curdock = tempbar.Parent as CalviNixDock;
          }
          else if ((tempbar.Parent as FloatingForm) != null)
          {
            _curdock = ((FloatingForm)tempbar.Parent).MasterDock;
          }
          else
          {
            _toolbars.Remove(tempbar);
          }
        }
      }

      _catnames.Clear();
      FillCategoryList();
    }

    private bool ShouldCustomizeCommand(CalviNix cmd)
    {
      if (cmd.Category == "MDISysMenu")
      {
        // never allow to customize system menu toolbar
        return false;
      }
      if (cmd is CalviNixMdiList)
      {
        return false;
      }
      return true;
    }

    private void FillCategoryList()
    {
      foreach (CalviNix cmd in _holder.Commands)
      {
        if (ShouldCustomizeCommand(cmd) && cmd.Category.Length > 0)
        {
          string s = cmd.Category;
          if (!_catnames.Contains(s))
            _catnames.Add(s);
        }
      }
    }

    /// <summary>
    /// Places all to on or off customizemode depending on the parameter,
    /// provided the toolbar allows for it.
    /// </summary>
    /// <param name="mode">If to set or reset customize mode.</param>
    public void BarCustMode(bool mode)
    {
      for (int i = 0; i < ToolbarCount; i++)
      {
        C1ToolBar bar = ToolbarItem(i);
        // Only movable or floating bars take customize mode.
        if (bar.Movable || bar.Floating)
          ((IBarInternal)bar).CustomizeMode = mode;
      }
    }

    /// <summary>
    /// Saves the current holder layout.
    /// </summary>
    public void Save()
    {
      _holder.OnLayoutSave(EventArgs.Empty);
    }

    /// <summary>
    /// Restores the holder layout from the last save.
    /// </summary>
    public void Restore()
    {
      _holder.OnLayoutLoad(EventArgs.Empty);
      // Loading a layout can add or remove bars, so the lists are rebuilt.
      FillCustomizer();
    }

    /// <summary>
    /// Resets the toolbar to its default layout.
    /// </summary>
    public void Reset()
    {
      _holder.LayoutReset();
      FillCustomizer();
    }

    /// <summary>
    /// Displays the customizer form for the
    /// provided holder class.
    /// </summary>
    public void ShowCustForm(CalviNixHolder holder)
    {
      Initialize(holder);
      FillCustomizer();
      C1CustomizerForm frm = CalviNixHolder.CreateClassInstance(_holder.CustomizerFormClassName, typeof(C1CustomizerForm), "Customizer form") as C1CustomizerForm;
      // The cast gives null if the configured class is not a C1CustomizerForm, and this line would
      // then throw.
      frm.CompleteInit(this);
      BarCustMode(true);
      frm.Show();
    }

    /// <summary>
    /// Returns an instance of the default NewToolbarForm or the user defined form using the holder`s NewToolbarFormClassName property. 
    /// </summary>
    public C1NewToolbarForm NewToolbarForm()
    {
      return CalviNixHolder.CreateClassInstance(_holder.NewToolbarFormClassName, typeof(C1NewToolbarForm), "New toolbar form") as C1NewToolbarForm;
    }
    #endregion
  }

  #endregion
}
