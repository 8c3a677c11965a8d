/*
 * Hosts a theme property tree (a ThemeFlexGrid) in the top panel of a horizontal split container,
 * with a description pane below showing the focused item's name, its description and a link to any
 * item it references. Most public members pass straight through to the grid. The control adds a
 * context menu whose commands get their enabled or checked state from query handlers wired in the
 * constructor. It rebuilds the description whenever the selection, the description type or the
 * theme changes, and it re-raises the grid's focus and selection events through its own events.
 * The ThemeHandler setter and Dispose keep the subscription to the handler's AfterThemeAction
 * paired. SaveState and LoadState persist the pane layout under a caller-supplied key prefix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1Themes;
using C1.Win.C1FlexGrid.Util;
using C1.Win.CalviNix;

using GardeRel.Utils;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree
{
  public class ThemeTreeControl : UserControl
  {
    private const ThemeTreeMode c_DefWorkMode = ThemeTreeMode.Normal;
    private const DescriptionType c_DefDescriptionType = DescriptionType.FullDisplayName;

    /// <summary>
    /// Starts at the enum's default value. Only the WorkMode setter pushes ReadOnly and
    /// SelectionMode onto the grid, and it returns early on an unchanged value, so the grid keeps
    /// its designer settings until the mode actually changes.
    /// </summary>
    private ThemeTreeMode _workMode;
    /// <summary>
    /// Chooses which name UpdateDescription writes into pcDescription. Change it through the
    /// DescriptionType property so the pane is refreshed.
    /// </summary>
    private DescriptionType _descriptionType = DescriptionType.FullDisplayName;

    /// <summary>
    /// Backing delegates for the FocusedItemChanged and SelectionChanged events; they are invoked
    /// only from OnFocusedItemChanged and OnSelectionChanged.
    /// </summary>
    private EventHandler _focusedItemChanged;
    private EventHandler _selectionChanged;

    private IContainer components;
    /// <summary>
    /// Holds every command below and, in InitializeComponent, attaches cmMain to the grid as its
    /// context menu.
    /// </summary>
    private CalviNixHolder chMain;
    /// <summary>
    /// Does all the tree work; the action and query methods of this control delegate to it.
    /// </summary>
    private ThemeFlexGrid tfxThemeTree;
    private CalviNix cClearValue;
    private CalviNix cAddItem;
    private CalviNix cRemoveItems;
    private CalviNix cEditItem;
    private C1ContextMenu cmMain;
    private ImageList ilMain;
    private CalviNixLink calviNixLink8;
    private CalviNixLink calviNixLink9;
    private CalviNix cEditReference;
    private CalviNix cRemoveReference;
    private CalviNixLink calviNixLink10;
    private CalviNix cGotoReference;
    private CalviNixLink calviNixLink11;
    private SplitContainer scMain;
    private CalviNixLink calviNixLink7;
    private CalviNix cShowDescription;
    private CalviNix cResetValue;
    private CalviNixLink calviNixLink1;
    private CalviNix cCopyName;
    private CalviNix cCopyCaption;
    private Panel pnlDescription;
    private C1.Win.C1SuperTooltip.C1SuperLabel cslDescription;
    private CalviNixMenu cmDescription;
    private CalviNixLink calviNixLink5;
    private CalviNixLink calviNixLink6;
    private CalviNix cDescriptionFullName;
    private CalviNixLink calviNixLink12;
    private CalviNix cDescriptionFullDisplayName;
    private CalviNixLink calviNixLink4;
    private CalviNix cCopy;
    private CalviNixMenu cmPaste;
    private CalviNixLink calviNixLink13;
    private CalviNix cPasteBefore;
    private CalviNix cPasteAfter;
    private CalviNix cPasteAsChild;
    private CalviNix cPasteValue;
    private CalviNix cCut;
    private CalviNixLink calviNixLink14;
    private CalviNixLink calviNixLink15;
    private CalviNixLink calviNixLink16;
    private CalviNixLink calviNixLink17;
    private CalviNixLink calviNixLink18;
    private CalviNixLink calviNixLink19;
    private PathTextBox pcDescription;
    private CalviNixLink calviNixLink22;
    private CalviNixMenu cmCopyName;
    private CalviNixLink calviNixLink20;
    private CalviNixLink calviNixLink21;

    public ThemeTreeControl()
    {
      // Must run first, because the localization call, InitThemeGrid and the command handlers
      // below all use the controls it creates.
      InitializeComponent();

      // Applies the localized strings from the Strings type to this control's children, so it has
      // to follow InitializeComponent.
      C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeTreeControl));
      tfxThemeTree.InitThemeGrid();

      UpdateControl();

      // Handle the commands
      cClearValue.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = ClearValueEnabled(); };
      // The state-query handlers are polled to enable or disable each command; the click handlers
      // discard the bool results of the wrapped actions.
      cClearValue.Click += delegate(object s, ClickEventArgs e) { ClearValue(); };
      cResetValue.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = ResetValueEnabled(); };
      cResetValue.Click += delegate(object s, ClickEventArgs e) { ResetValue(); };
      // Uses its own check instead of EditReferenceEnabled: not read-only, an item focused, and
      // that item's reference editable.
      cEditReference.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = !ReadOnly && FocusedItemEditor != null && FocusedItemEditor.ReferenceEditable; };
      cEditReference.Click += delegate(object s, ClickEventArgs e) { EditReference(); };
      cRemoveReference.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = RemoveReferenceEnabled(); };
      cRemoveReference.Click += delegate(object s, ClickEventArgs e) { RemoveReference(); };
      cGotoReference.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = IsGotoReferenceEnabled(); };
      cGotoReference.Click += delegate(object s, ClickEventArgs e) { DoGotoReference(); };

      // The check mark mirrors the description panel's visibility, which DoShowDescription
      // toggles.
      cShowDescription.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Checked = !scMain.Panel2Collapsed; };
      cShowDescription.Click += delegate(object s, ClickEventArgs e) { DoShowDescription(); };

      // The two description-type commands act as a radio pair, because DescriptionType holds
      // exactly one value.
      cDescriptionFullName.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Checked = (DescriptionType == DescriptionType.FullName); };
      cDescriptionFullName.Click += delegate(object s, ClickEventArgs e) { DescriptionType = DescriptionType.FullName; };
      cDescriptionFullDisplayName.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Checked = (DescriptionType == DescriptionType.FullDisplayName); };
      cDescriptionFullDisplayName.Click += delegate(object s, ClickEventArgs e) { DescriptionType = DescriptionType.FullDisplayName; };

      // Adding and editing require a focused item, a writable mode and exactly one root item. With
      // two root items loaded, both commands are disabled.
      cAddItem.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = !ReadOnly && FocusedItemEditor != null && RootItems.Count == 1; };
      // InsertActions.Any leaves the choice of insert position to the grid.
      cAddItem.Click += delegate(object s, ClickEventArgs e) { InsertItem(InsertActions.Any); };
      // Removal needs at least one selected row, not merely a focused one.
      cRemoveItems.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = !ReadOnly && SelectedItemCount > 0; };
      cRemoveItems.Click += delegate(object s, ClickEventArgs e) { RemoveItems(); };
      cEditItem.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = !ReadOnly && FocusedItemEditor != null && RootItems.Count == 1; };
      cEditItem.Click += delegate(object s, ClickEventArgs e) { EditItem(); };

      cCut.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = CutToClipboardEnabled(); };
      cCut.Click += delegate(object s, ClickEventArgs e) { CutToClipboard(); };
      cCopy.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = CopyToClipboardEnabled(); };
      cCopy.Click += delegate(object s, ClickEventArgs e) { CopyToClipboard(); };

      // Copying names only reads the item, so these stay enabled in read-only SelectReference
      // mode.
      cCopyName.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = FocusedItemEditor != null; };
      cCopyName.Click += delegate(object s, ClickEventArgs e) { DoCopyName(); };
      cCopyCaption.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = FocusedItemEditor != null; };
      cCopyCaption.Click += delegate(object s, ClickEventArgs e) { DoCopyCaption(); };

      // Each paste command tests its own flag in the allowed-actions bitmask. If the grid allows
      // Before|Child, Paste Before and Paste as Child are enabled and Paste After and Paste Value
      // are not.
      cPasteBefore.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = ((GetAllowedPasteActions() & PasteActions.Before) != 0); };
      cPasteBefore.Click += delegate(object s, ClickEventArgs e) { PasteFromClipboard(PasteActions.Before); };
      cPasteAfter.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = ((GetAllowedPasteActions() & PasteActions.After) != 0); };
      cPasteAfter.Click += delegate(object s, ClickEventArgs e) { PasteFromClipboard(PasteActions.After); };
      cPasteAsChild.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = ((GetAllowedPasteActions() & PasteActions.Child) != 0); };
      cPasteAsChild.Click += delegate(object s, ClickEventArgs e) { PasteFromClipboard(PasteActions.Child); };
      cPasteValue.CommandStateQuery += delegate(object s, CommandStateQueryEventArgs e) { e.Enabled = ((GetAllowedPasteActions() & PasteActions.Value) != 0); };
      // Value paste uses a separate grid call that takes no action flags.
      cPasteValue.Click += delegate(object s, ClickEventArgs e) { PasteValueFromClipboard(); };
    }

    /// <summary>
    /// Copies the full name of only the first of the focused editor's ThemeItems; it does nothing
    /// when no item is focused.
    /// </summary>
    private void DoCopyName()
    {
      ThemeItemEditor itemEditor = tfxThemeTree.FocusedItemEditor;
      if (itemEditor == null)
        return;
      Clipboard.SetText(itemEditor.ThemeItems[0].FullName);
    }

    /// <summary>
    /// Same as DoCopyName, but copies the display-name path built by Utils.GetItemFullDisplayName.
    /// </summary>
    private void DoCopyCaption()
    {
      ThemeItemEditor itemEditor = tfxThemeTree.FocusedItemEditor;
      if (itemEditor == null)
        return;
      Clipboard.SetText(Utils.Utils.GetItemFullDisplayName(itemEditor.ThemeItems[0]));
    }


    private void DoShowDescription()
    {
      scMain.Panel2Collapsed = !scMain.Panel2Collapsed;
    }

    /// <summary>
    /// True only when an item is focused, its reference is editable and its current value actually
    /// points at a referenced item.
    /// </summary>
    private bool IsGotoReferenceEnabled()
    {
      ThemeItemEditor itemEditor = tfxThemeTree.FocusedItemEditor;
      if (itemEditor == null || !itemEditor.ReferenceEditable)
        return false;
      return (itemEditor.GetValue().Ref != null);
    }

    /// <summary>
    /// Repeats the IsGotoReferenceEnabled checks so that it is a no-op in any state where the
    /// command would be disabled.
    /// </summary>
    private void DoGotoReference()
    {
      ThemeItemEditor itemEditor = tfxThemeTree.FocusedItemEditor;
      if (itemEditor == null || !itemEditor.ReferenceEditable)
        return;
      ThemeItem rItem = itemEditor.GetValue().Ref;
      if (rItem == null)
        return;
      tfxThemeTree.SetFocusedItem(rItem);
    }

    /// <summary>
    /// Fills two outputs. pcDescription gets the focused item's path and cslDescription gets
    /// C1SuperLabel markup. With nothing focused, it shows the NoItemsSelected text and clears the
    /// label.
    /// </summary>
    private void UpdateDescription()
    {
      ThemeItemEditor itemEditor = FocusedItemEditor;
      if (itemEditor == null)
      {
        pcDescription.Text = Strings.ThemeTreeControl.Description.NoItemsSelected;
        cslDescription.Text = string.Empty;
        return;
      }

      System.Text.StringBuilder stb = new System.Text.StringBuilder();
      ThemeItem item = itemEditor.ThemeItems[0];
      // For a DescriptionType other than these two cases, pcDescription keeps its previous text.
      switch (_descriptionType)
      {
        case DescriptionType.FullName:
          pcDescription.Text = item.FullName;
          break;
        case DescriptionType.FullDisplayName:
          pcDescription.Text = Utils.Utils.GetItemFullDisplayName(item);
          break;
      }

      String strDesc = Utils.Utils.GetItemDescription(item);
      if (!string.IsNullOrEmpty(strDesc))
        stb.Append(strDesc);

      // Goes through the static GetReference, so a property whose value is constant shows no
      // reference section.
      ThemeItem refItem = GetReference(item);
      if (refItem != null)
      {
        // Inserts the line break only when a description precedes the reference. With description
        // "X" and reference R, the text becomes "X<br><b>label</b><br><a href=...>R's display
        // name</a>".
        if (stb.Length > 0)
          stb.Append("<br>");
        stb.Append(string.Format("<b>{0}</b><br>", Strings.ThemeTreeControl.Description.SingleReference));
        // The href carries the referenced item's FullName, which cslDescription_LinkClicked uses
        // to look the item up again.
        stb.Append(string.Format("<a href=\"{0}\">{1}</a>", refItem.FullName, Utils.Utils.GetItemFullDisplayName(refItem)));
      }

      cslDescription.Text = stb.ToString();
    }

    private void UpdateControl()
    {
    }

    /// <summary>
    /// Does not refresh the description; that happens on selection change and after theme actions.
    /// </summary>
    protected virtual void OnFocusedItemChanged()
    {
      if (_focusedItemChanged != null)
        _focusedItemChanged(this, EventArgs.Empty);
    }

    protected virtual void OnSelectionChanged()
    {
      // Refreshes the pane before notifying subscribers, so handlers see the description for the
      // new selection.
      UpdateDescription();
      if (_selectionChanged != null)
        _selectionChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Wired to the grid in InitializeComponent; it turns grid events into this control's events
    /// with this control as sender.
    /// </summary>
    private void tfxThemeTree_FocusedItemChanged(object sender, EventArgs e)
    {
      OnFocusedItemChanged();
    }

    private void tfxThemeTree_SelectionChanged(object sender, EventArgs e)
    {
      OnSelectionChanged();
    }

    /// <summary>
    /// Any action reported by the current theme handler may change values or references, so the
    /// description is rebuilt.
    /// </summary>
    protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
    {
      UpdateDescription();
    }
    
    /// <summary>
    /// Each key is the caller's path prefix plus a fixed suffix; LoadState reads the same five
    /// keys.
    /// </summary>
    public void SaveState(AppSettings settings, string path)
    {
      settings.SetValue<DescriptionType>(path + "DescriptionType", DescriptionType);
      settings.SetValue<bool>(path + "DescriptionCollapsed",scMain.Panel2Collapsed);
      settings.SetValue<bool>(path + "ExpandProductNodes", ExpandProductNodes);
      // With horizontal orientation, SplitterDistance is the tree panel's height, so the designer
      // value of 400 out of 544 leaves about 140 for the description.
      settings.SetValue<int>(path + "DescriptionHeight", scMain.SplitterDistance);
      settings.SetValue<int>(path + "PropertyNameWidth", tfxThemeTree.Cols[0].Width);
    }

    public void LoadState(AppSettings settings, string path)
    {
      // Passes each current value as the default, so a missing key leaves that setting unchanged.
      ExpandProductNodes = settings.GetValue<bool>(path + "ExpandProductNodes", ExpandProductNodes);
      DescriptionType = settings.GetValue<DescriptionType>(path + "DescriptionType", DescriptionType);
      scMain.Panel2Collapsed = settings.GetValue<bool>(path + "DescriptionCollapsed", scMain.Panel2Collapsed);
      scMain.SplitterDistance = settings.GetValue<int>(path + "DescriptionHeight", scMain.SplitterDistance);
      tfxThemeTree.Cols[0].Width = settings.GetValue<int>(path + "PropertyNameWidth", tfxThemeTree.Cols[0].Width);
    }

    /// <summary>
    /// Browsable(false) with Hidden serialization keeps these runtime-only properties out of the
    /// designer and out of generated code.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ExpandProductNodes
    {
      get { return tfxThemeTree.ExpandProductNodes; }
      set { tfxThemeTree.ExpandProductNodes = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DescriptionType DescriptionType
    {
      get { return _descriptionType; }
      set
      {
        // Skips equal values; any real change rebuilds the description right away.
        if (_descriptionType == value)
          return;
        _descriptionType = value;
        UpdateDescription();
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool FilterActive
    {
      get { return tfxThemeTree.FilterActive; }
      set { tfxThemeTree.FilterActive = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int FindCount
    {
      get { return tfxThemeTree.FindCount; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int FindPosition
    {
      get { return tfxThemeTree.FindPosition; }
    }

    /// <summary>
    /// Custom accessors store subscribers in the private delegate field that OnFocusedItemChanged
    /// invokes.
    /// </summary>
    public event EventHandler FocusedItemChanged
    {
      add { _focusedItemChanged += value; }
      remove { _focusedItemChanged -= value; }
    }

    public event EventHandler SelectionChanged
    {
      add { _selectionChanged += value; }
      remove { _selectionChanged -= value; }
    }

    /// <summary>
    /// Handlers are attached directly to the grid's event, so they receive whatever sender the grid
    /// passes.
    /// </summary>
    public event MouseEventHandler TreeItemMouseUp
    {
      add { tfxThemeTree.ItemMouseUp += value; }
      remove { tfxThemeTree.ItemMouseUp -= value; }
    }

    public event MouseEventHandler TreeItemMouseDown
    {
      add { tfxThemeTree.ItemMouseDown += value; }
      remove { tfxThemeTree.ItemMouseDown -= value; }
    }

    public event EventHandler HistoryChanged
    {
      add { tfxThemeTree.HistoryChanged += value; }
      remove { tfxThemeTree.HistoryChanged -= value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeHandler ThemeHandler
    {
      get { return tfxThemeTree.ThemeHandler; }
      set
      {
        // The equality check prevents subscribing twice to the same handler.
        if (tfxThemeTree.ThemeHandler == value)
          return;
        // Moves the AfterThemeAction subscription from the old handler to the new one. Removing
        // with a fresh delegate works because delegates compare equal by target and method.
        if (tfxThemeTree.ThemeHandler != null)
          tfxThemeTree.ThemeHandler.AfterThemeAction -= new ThemeActionEventHandler(OnAfterThemeAction);
        tfxThemeTree.ThemeHandler = value;
        if (tfxThemeTree.ThemeHandler != null)
          tfxThemeTree.ThemeHandler.AfterThemeAction += new ThemeActionEventHandler(OnAfterThemeAction);
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string FocusedItemName
    {
      get { return tfxThemeTree.FocusedItemName; }
      set { tfxThemeTree.FocusedItemName = value; }
    }

    /// <summary>
    /// Callers in this control treat null as "no item focused".
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeItemEditor FocusedItemEditor
    {
      get { return tfxThemeTree.FocusedItemEditor; }
    }

    public List<ThemeFlexGrid.SelectedItem> GetSelectedItems()
    {
      return tfxThemeTree.GetSelectedItems();
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectedItemCount
    {
      get { return tfxThemeTree.SelectedItemCount; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<ThemeItem> RootItems
    {
      get { return tfxThemeTree.RootItems; }
      set { tfxThemeTree.RootItems = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeItem RootItem
    {
      get { return tfxThemeTree.RootItem; }
      set { tfxThemeTree.RootItem = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeItem CanBeReferencedFrom
    {
      get { return tfxThemeTree.CanBeReferencedFrom; }
      set { tfxThemeTree.CanBeReferencedFrom = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IReferenceFilter ReferenceFilter
    {
      get { return tfxThemeTree.ReferenceFilter; }
      set { tfxThemeTree.ReferenceFilter = value; }
    }

    /// <summary>
    /// Normal makes the grid editable with ListBox multi-row selection. SelectReference makes it
    /// read-only with single-row selection, which the ReadOnly property reports to the command
    /// queries.
    /// </summary>
    [DefaultValue(ThemeTreeMode.Normal)]
    public ThemeTreeMode WorkMode
    {
      get { return _workMode; }
      set
      {
        if (_workMode == value)
          return;
        _workMode = value;
        switch (_workMode)
        {
          case ThemeTreeMode.Normal:
            tfxThemeTree.ReadOnly = false;
            tfxThemeTree.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            break;
          case ThemeTreeMode.SelectReference:
            tfxThemeTree.ReadOnly = true;
            tfxThemeTree.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            break;
        }
      }
    }

    [Browsable(false)]
    public bool ReadOnly { get { return (_workMode == ThemeTreeMode.SelectReference); } }

    [Browsable(false)]
    public ThemeTreeHistory History { get { return tfxThemeTree.History; } }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int HistoryPosition { get { return tfxThemeTree.HistoryPosition; } set { tfxThemeTree.HistoryPosition = value; } }

    /// <summary>
    /// The methods from here through CutToClipboard forward unchanged to the grid; each Enabled
    /// method is the grid's own check for the matching action.
    /// </summary>
    public InsertActions GetAllowedInsertActions()
    {
      return tfxThemeTree.GetAllowedInsertActions();
    }

    public ThemeItem InsertItem(InsertActions prefferedActions)
    {
      return tfxThemeTree.InsertItem(prefferedActions);
    }

    public bool SetFindParams(FindParams findParams)
    {
      return tfxThemeTree.SetFindParams(findParams);
    }

    public bool FindNext()
    {
      return tfxThemeTree.FindNext();
    }

    public bool FindPrev()
    {
      return tfxThemeTree.FindPrev();
    }

    public bool FindNextEnabled()
    {
      return tfxThemeTree.FindNextEnabled();
    }

    public bool FindPrevEnabled()
    {
      return tfxThemeTree.FindPrevEnabled();
    }

    public bool SetFilter(FilterParams filterParams)
    {
      return tfxThemeTree.SetFilter(filterParams);
    }

    public void SetFocusedItem(ThemeItem item)
    {
      tfxThemeTree.SetFocusedItem(item);
    }

    public bool GoForwardEnabled()
    {
      return tfxThemeTree.GoForwardEnabled();
    }

    public bool GoForward()
    {
      return tfxThemeTree.GoForward();
    }

    public bool GoBackEnabled()
    {
      return tfxThemeTree.GoBackEnabled();
    }

    public bool GoBack()
    {
      return tfxThemeTree.GoBack();
    }

    public bool EditItemEnabled()
    {
      return tfxThemeTree.EditItemEnabled();
    }

    public bool EditItem()
    {
      return tfxThemeTree.EditItem();
    }

    public bool EditReferenceEnabled()
    {
      return tfxThemeTree.EditReferenceEnabled();
    }

    public bool EditReference()
    {
      return tfxThemeTree.EditReference();
    }

    public bool ClearValueEnabled()
    {
      return tfxThemeTree.ClearValueEnabled();
    }

    public bool ClearValue()
    {
      return tfxThemeTree.ClearValue();
    }

    public bool ResetValueEnabled()
    {
      return tfxThemeTree.ResetValueEnabled();
    }

    public bool ResetValue()
    {
      return tfxThemeTree.ResetValue();
    }

    public bool RemoveReferenceEnabled()
    {
      return tfxThemeTree.RemoveReferenceEnabled();
    }

    public bool RemoveReference()
    {
      return tfxThemeTree.RemoveReference();
    }

    public bool RemoveItemsEnabled()
    {
      return tfxThemeTree.RemoveItemsEnabled();
    }

    public bool RemoveItems()
    {
      return tfxThemeTree.RemoveItems();
    }

    public bool CopyToClipboardEnabled()
    {
      return tfxThemeTree.CopyToClipboardEnabled();
    }

    public bool CopyToClipboard()
    {
      return tfxThemeTree.CopyToClipboard();
    }

    public PasteActions GetAllowedPasteActions()
    {
      return tfxThemeTree.GetAllowedPasteActions();
    }

    /// <summary>
    /// Returns whatever list of items the grid reports for the paste.
    /// </summary>
    public List<ThemeItem> PasteFromClipboard(PasteActions actions)
    {
      return tfxThemeTree.PasteFromClipboard(actions);
    }
    
    public bool PasteValueFromClipboard()
    {
      return tfxThemeTree.PasteValueFromClipboard();
    }

    public bool CutToClipboardEnabled()
    {
      return tfxThemeTree.CutToClipboardEnabled();
    }

    public bool CutToClipboard()
    {
      return tfxThemeTree.CutToClipboard();
    }

    /// <summary>
    /// The inverse of Panel2Collapsed; it shares its state with the cShowDescription command and
    /// the saved DescriptionCollapsed setting.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowDescription
    {
      get { return !scMain.Panel2Collapsed; }
      set { scMain.Panel2Collapsed = !value; }
    }

    /// <summary>
    /// A non-property item returns its Ref directly. A property with a constant value returns null;
    /// any other property returns the Reference of its RefInfo.
    /// </summary>
    public static ThemeItem GetReference(ThemeItem ti)
    {
      ThemePropBase tpb = ti as ThemePropBase;
      if (tpb == null)
        return ti.Ref;
      return tpb.IsValueConst ? null : tpb.GetReference().Reference;
    }

    /// <summary>
    /// Same branching as the single-result overload, but also reports the kind: Normal for
    /// non-property items, Const with a null reference for constant values, and otherwise the type
    /// from RefInfo.
    /// </summary>
    public static void GetReference(ThemeItem ti, out ThemeItem reference, out C1.Win.C1Themes.RefType referenceType)
    {
      ThemePropBase tpb = ti as ThemePropBase;
      if (tpb == null)
      {
        reference = ti.Ref;
        referenceType = RefType.Normal;
      }
      else if (tpb.IsValueConst)
      {
        reference = null;
        referenceType = C1.Win.C1Themes.RefType.Const;
      }
      else
      {
        RefInfo ri = tpb.GetReference();
        reference = ri.Reference;
        referenceType = ri.Type;
      }
    }

    /// <summary>
    /// Looks the href (a full name written by UpdateDescription) up in the Children of the theme
    /// held by ThemeHandler, and focuses that item only when it is found.
    /// </summary>
    private void cslDescription_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
    {
      ThemeItem rootItem = (ThemeItem)ThemeHandler.Theme;
      ThemeItem item = rootItem.Children[e.HRef];
      if (item != null)
        tfxThemeTree.SetFocusedItem(item);
    }

    /// <summary>
    /// The AfterThemeAction handler is detached whether or not disposing is true, so the theme
    /// handler no longer calls back into this control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      if (tfxThemeTree.ThemeHandler != null)
        tfxThemeTree.ThemeHandler.AfterThemeAction -= new ThemeActionEventHandler(OnAfterThemeAction);
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout: the tree sits in the top panel and the description in the fixed bottom
    /// panel, so resizing gives the tree the extra height. It registers every command with chMain,
    /// orders the context menu by SortOrder with Delimiter separators, attaches that menu to the
    /// grid, and wires the grid and link events.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeTreeControl));
      this.ilMain = new System.Windows.Forms.ImageList(this.components);
      this.scMain = new System.Windows.Forms.SplitContainer();
      this.pnlDescription = new System.Windows.Forms.Panel();
      this.cslDescription = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.chMain = new C1.Win.CalviNix.CalviNixHolder();
      this.cmMain = new C1.Win.CalviNix.C1ContextMenu();
      this.calviNixLink1 = new C1.Win.CalviNix.CalviNixLink();
      this.cResetValue = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink8 = new C1.Win.CalviNix.CalviNixLink();
      this.cClearValue = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink9 = new C1.Win.CalviNix.CalviNixLink();
      this.cEditReference = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink10 = new C1.Win.CalviNix.CalviNixLink();
      this.cRemoveReference = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink4 = new C1.Win.CalviNix.CalviNixLink();
      this.cEditItem = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink11 = new C1.Win.CalviNix.CalviNixLink();
      this.cGotoReference = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink14 = new C1.Win.CalviNix.CalviNixLink();
      this.cCut = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink15 = new C1.Win.CalviNix.CalviNixLink();
      this.cCopy = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink22 = new C1.Win.CalviNix.CalviNixLink();
      this.cmCopyName = new C1.Win.CalviNix.CalviNixMenu();
      this.calviNixLink20 = new C1.Win.CalviNix.CalviNixLink();
      this.cCopyName = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink21 = new C1.Win.CalviNix.CalviNixLink();
      this.cCopyCaption = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink16 = new C1.Win.CalviNix.CalviNixLink();
      this.cmPaste = new C1.Win.CalviNix.CalviNixMenu();
      this.calviNixLink19 = new C1.Win.CalviNix.CalviNixLink();
      this.cPasteValue = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink13 = new C1.Win.CalviNix.CalviNixLink();
      this.cPasteBefore = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink17 = new C1.Win.CalviNix.CalviNixLink();
      this.cPasteAfter = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink18 = new C1.Win.CalviNix.CalviNixLink();
      this.cPasteAsChild = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink7 = new C1.Win.CalviNix.CalviNixLink();
      this.cmDescription = new C1.Win.CalviNix.CalviNixMenu();
      this.calviNixLink5 = new C1.Win.CalviNix.CalviNixLink();
      this.cShowDescription = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink6 = new C1.Win.CalviNix.CalviNixLink();
      this.cDescriptionFullName = new C1.Win.CalviNix.CalviNix();
      this.calviNixLink12 = new C1.Win.CalviNix.CalviNixLink();
      this.cDescriptionFullDisplayName = new C1.Win.CalviNix.CalviNix();
      this.cAddItem = new C1.Win.CalviNix.CalviNix();
      this.cRemoveItems = new C1.Win.CalviNix.CalviNix();
      this.tfxThemeTree = new ThemeFlexGrid();
      this.pcDescription = new PathTextBox();
      this.scMain.Panel1.SuspendLayout();
      this.scMain.Panel2.SuspendLayout();
      this.scMain.SuspendLayout();
      this.pnlDescription.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chMain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tfxThemeTree)).BeginInit();
      this.SuspendLayout();
      // 
      // ilMain
      // 
      this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
      this.ilMain.TransparentColor = System.Drawing.Color.Transparent;
      this.ilMain.Images.SetKeyName(0, "AddNodeSmall.png");
      this.ilMain.Images.SetKeyName(1, "DeleteNodeSmall.png");
      this.ilMain.Images.SetKeyName(2, "EditNodeSmall.png");
      this.ilMain.Images.SetKeyName(3, "ResetValueSmall.png");
      this.ilMain.Images.SetKeyName(4, "EditReferenceSmall.png");
      this.ilMain.Images.SetKeyName(5, "CopyFromBaseTheme.png");
      this.ilMain.Images.SetKeyName(6, "ReviewEditComment.png");
      this.ilMain.Images.SetKeyName(7, "Cut.png");
      this.ilMain.Images.SetKeyName(8, "Copy.png");
      this.ilMain.Images.SetKeyName(9, "Paste.png");
      // 
      // scMain
      // 
      this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.scMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.scMain.Location = new System.Drawing.Point(0, 0);
      this.scMain.Name = "scMain";
      this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.scMain.Panel1.Controls.Add(this.tfxThemeTree);
      this.scMain.Panel2.Controls.Add(this.pnlDescription);
      this.scMain.Size = new System.Drawing.Size(318, 544);
      this.scMain.SplitterDistance = 400;
      this.scMain.TabIndex = 6;
      // 
      // pnlDescription
      // 
      this.pnlDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pnlDescription.Controls.Add(this.pcDescription);
      this.pnlDescription.Controls.Add(this.cslDescription);
      this.pnlDescription.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlDescription.Location = new System.Drawing.Point(0, 0);
      this.pnlDescription.Name = "pnlDescription";
      this.pnlDescription.Size = new System.Drawing.Size(318, 140);
      this.pnlDescription.TabIndex = 0;
      // 
      // cslDescription
      // 
      this.cslDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cslDescription.BackColor = System.Drawing.Color.Transparent;
      this.cslDescription.Location = new System.Drawing.Point(2, 23);
      this.cslDescription.Name = "cslDescription";
      this.cslDescription.Size = new System.Drawing.Size(311, 112);
      this.cslDescription.TabIndex = 1;
      this.cslDescription.UseMnemonic = true;
      this.cslDescription.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.cslDescription_LinkClicked);
      // 
      // chMain
      // 
      this.chMain.Commands.Add(this.cClearValue);
      this.chMain.Commands.Add(this.cEditReference);
      this.chMain.Commands.Add(this.cRemoveReference);
      this.chMain.Commands.Add(this.cGotoReference);
      this.chMain.Commands.Add(this.cAddItem);
      this.chMain.Commands.Add(this.cRemoveItems);
      this.chMain.Commands.Add(this.cEditItem);
      this.chMain.Commands.Add(this.cmMain);
      this.chMain.Commands.Add(this.cResetValue);
      this.chMain.Commands.Add(this.cCut);
      this.chMain.Commands.Add(this.cCopy);
      this.chMain.Commands.Add(this.cCopyName);
      this.chMain.Commands.Add(this.cCopyCaption);
      this.chMain.Commands.Add(this.cmPaste);
      this.chMain.Commands.Add(this.cPasteBefore);
      this.chMain.Commands.Add(this.cPasteAfter);
      this.chMain.Commands.Add(this.cPasteAsChild);
      this.chMain.Commands.Add(this.cPasteValue);
      this.chMain.Commands.Add(this.cmDescription);
      this.chMain.Commands.Add(this.cShowDescription);
      this.chMain.Commands.Add(this.cDescriptionFullName);
      this.chMain.Commands.Add(this.cDescriptionFullDisplayName);
      this.chMain.Commands.Add(this.cmCopyName);
      this.chMain.ImageList = this.ilMain;
      this.chMain.Owner = this;
      this.chMain.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2007Blue;
      // 
      // cmMain
      // 
      this.cmMain.CommandLinks.AddRange(new C1.Win.CalviNix.CalviNixLink[] {
            this.calviNixLink1,
            this.calviNixLink8,
            this.calviNixLink9,
            this.calviNixLink10,
            this.calviNixLink4,
            this.calviNixLink11,
            this.calviNixLink14,
            this.calviNixLink15,
            this.calviNixLink22,
            this.calviNixLink16,
            this.calviNixLink7});
      this.cmMain.Name = "cmMain";
      this.cmMain.ShortcutText = "";
      this.cmMain.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2007Blue;
      // 
      // calviNixLink1
      // 
      this.calviNixLink1.Command = this.cResetValue;
      // 
      // cResetValue
      // 
      this.cResetValue.ImageIndex = 5;
      this.cResetValue.Name = "cResetValue";
      this.cResetValue.ShortcutText = "";
      this.cResetValue.Text = "Reset";
      this.cResetValue.ToolTipText = "Reset value and reference of selected items.";
      // 
      // calviNixLink8
      // 
      this.calviNixLink8.Command = this.cClearValue;
      this.calviNixLink8.SortOrder = 1;
      // 
      // cClearValue
      // 
      this.cClearValue.ImageIndex = 3;
      this.cClearValue.Name = "cClearValue";
      this.cClearValue.ShortcutText = "";
      this.cClearValue.Text = "Clear";
      this.cClearValue.ToolTipText = "Clear value and reference of selected items.";
      // 
      // calviNixLink9
      // 
      this.calviNixLink9.Command = this.cEditReference;
      this.calviNixLink9.SortOrder = 2;
      // 
      // cEditReference
      // 
      this.cEditReference.ImageIndex = 4;
      this.cEditReference.Name = "cEditReference";
      this.cEditReference.ShortcutText = "";
      this.cEditReference.Text = "Edit Reference...";
      this.cEditReference.ToolTipText = "Link selected property with another property";
      // 
      // calviNixLink10
      // 
      this.calviNixLink10.Command = this.cRemoveReference;
      this.calviNixLink10.SortOrder = 3;
      // 
      // cRemoveReference
      // 
      this.cRemoveReference.Name = "cRemoveReference";
      this.cRemoveReference.ShortcutText = "";
      this.cRemoveReference.Text = "Remove Reference";
      this.cRemoveReference.ToolTipText = "Remove reference";
      // 
      // calviNixLink4
      // 
      this.calviNixLink4.Command = this.cEditItem;
      this.calviNixLink4.SortOrder = 4;
      // 
      // cEditItem
      // 
      this.cEditItem.ImageIndex = 6;
      this.cEditItem.Name = "cEditItem";
      this.cEditItem.ShortcutText = "";
      this.cEditItem.Text = "Edit Property...";
      this.cEditItem.ToolTipText = "Edit attributes of selected property";
      // 
      // calviNixLink11
      // 
      this.calviNixLink11.Command = this.cGotoReference;
      this.calviNixLink11.Delimiter = true;
      this.calviNixLink11.SortOrder = 5;
      // 
      // cGotoReference
      // 
      this.cGotoReference.Name = "cGotoReference";
      this.cGotoReference.ShortcutText = "";
      this.cGotoReference.Text = "Go To Reference";
      this.cGotoReference.ToolTipText = "Go to referenced property";
      // 
      // calviNixLink14
      // 
      this.calviNixLink14.Command = this.cCut;
      this.calviNixLink14.Delimiter = true;
      this.calviNixLink14.SortOrder = 6;
      // 
      // cCut
      // 
      this.cCut.ImageIndex = 7;
      this.cCut.Name = "cCut";
      this.cCut.ShortcutText = "";
      this.cCut.Text = "Cut";
      // 
      // calviNixLink15
      // 
      this.calviNixLink15.Command = this.cCopy;
      this.calviNixLink15.SortOrder = 7;
      // 
      // cCopy
      // 
      this.cCopy.ImageIndex = 8;
      this.cCopy.Name = "cCopy";
      this.cCopy.ShortcutText = "";
      this.cCopy.Text = "Copy";
      // 
      // calviNixLink22
      // 
      this.calviNixLink22.Command = this.cmCopyName;
      this.calviNixLink22.SortOrder = 8;
      // 
      // cmCopyName
      // 
      this.cmCopyName.CommandLinks.AddRange(new C1.Win.CalviNix.CalviNixLink[] {
            this.calviNixLink20,
            this.calviNixLink21});
      this.cmCopyName.Name = "cmCopyName";
      this.cmCopyName.ShortcutText = "";
      this.cmCopyName.Text = "Copy Name";
      this.cmCopyName.ToolTipText = "Copy name";
      // 
      // calviNixLink20
      // 
      this.calviNixLink20.Command = this.cCopyName;
      // 
      // cCopyName
      // 
      this.cCopyName.Name = "cCopyName";
      this.cCopyName.ShortcutText = "";
      this.cCopyName.Text = "Name";
      this.cCopyName.ToolTipText = "Copy full name to clipboard";
      // 
      // calviNixLink21
      // 
      this.calviNixLink21.Command = this.cCopyCaption;
      this.calviNixLink21.SortOrder = 1;
      // 
      // cCopyCaption
      // 
      this.cCopyCaption.Name = "cCopyCaption";
      this.cCopyCaption.ShortcutText = "";
      this.cCopyCaption.Text = "Display Name";
      this.cCopyCaption.ToolTipText = "Copy full display name to clipboard";
      // 
      // calviNixLink16
      // 
      this.calviNixLink16.Command = this.cmPaste;
      this.calviNixLink16.SortOrder = 9;
      // 
      // cmPaste
      // 
      this.cmPaste.CommandLinks.AddRange(new C1.Win.CalviNix.CalviNixLink[] {
            this.calviNixLink19,
            this.calviNixLink13,
            this.calviNixLink17,
            this.calviNixLink18});
      this.cmPaste.ImageIndex = 9;
      this.cmPaste.Name = "cmPaste";
      this.cmPaste.ShortcutText = "";
      this.cmPaste.Text = "Paste";
      this.cmPaste.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2007Blue;
      // 
      // calviNixLink19
      // 
      this.calviNixLink19.Command = this.cPasteValue;
      // 
      // cPasteValue
      // 
      this.cPasteValue.Name = "cPasteValue";
      this.cPasteValue.ShortcutText = "";
      this.cPasteValue.Text = "Paste Value";
      // 
      // calviNixLink13
      // 
      this.calviNixLink13.Command = this.cPasteBefore;
      this.calviNixLink13.Delimiter = true;
      this.calviNixLink13.SortOrder = 1;
      // 
      // cPasteBefore
      // 
      this.cPasteBefore.Name = "cPasteBefore";
      this.cPasteBefore.ShortcutText = "";
      this.cPasteBefore.Text = "Paste Before";
      // 
      // calviNixLink17
      // 
      this.calviNixLink17.Command = this.cPasteAfter;
      this.calviNixLink17.SortOrder = 2;
      // 
      // cPasteAfter
      // 
      this.cPasteAfter.Name = "cPasteAfter";
      this.cPasteAfter.ShortcutText = "";
      this.cPasteAfter.Text = "Paste After";
      // 
      // calviNixLink18
      // 
      this.calviNixLink18.Command = this.cPasteAsChild;
      this.calviNixLink18.SortOrder = 3;
      // 
      // cPasteAsChild
      // 
      this.cPasteAsChild.Name = "cPasteAsChild";
      this.cPasteAsChild.ShortcutText = "";
      this.cPasteAsChild.Text = "Paste as Child";
      // 
      // calviNixLink7
      // 
      this.calviNixLink7.Command = this.cmDescription;
      this.calviNixLink7.Delimiter = true;
      this.calviNixLink7.SortOrder = 10;
      // 
      // cmDescription
      // 
      this.cmDescription.CommandLinks.AddRange(new C1.Win.CalviNix.CalviNixLink[] {
            this.calviNixLink5,
            this.calviNixLink6,
            this.calviNixLink12});
      this.cmDescription.Name = "cmDescription";
      this.cmDescription.ShortcutText = "";
      this.cmDescription.Text = "Description";
      this.cmDescription.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2007Blue;
      // 
      // calviNixLink5
      // 
      this.calviNixLink5.Command = this.cShowDescription;
      // 
      // cShowDescription
      // 
      this.cShowDescription.Name = "cShowDescription";
      this.cShowDescription.ShortcutText = "";
      this.cShowDescription.Text = "Visible";
      this.cShowDescription.ToolTipText = "Show Description";
      // 
      // calviNixLink6
      // 
      this.calviNixLink6.Command = this.cDescriptionFullName;
      this.calviNixLink6.Delimiter = true;
      this.calviNixLink6.SortOrder = 1;
      // 
      // cDescriptionFullName
      // 
      this.cDescriptionFullName.Name = "cDescriptionFullName";
      this.cDescriptionFullName.ShortcutText = "";
      this.cDescriptionFullName.Text = "Show Full Name";
      this.cDescriptionFullName.ToolTipText = "Show full name in description.";
      // 
      // calviNixLink12
      // 
      this.calviNixLink12.Command = this.cDescriptionFullDisplayName;
      this.calviNixLink12.SortOrder = 2;
      // 
      // cDescriptionFullDisplayName
      // 
      this.cDescriptionFullDisplayName.Name = "cDescriptionFullDisplayName";
      this.cDescriptionFullDisplayName.ShortcutText = "";
      this.cDescriptionFullDisplayName.Text = "Show Full Display Name";
      this.cDescriptionFullDisplayName.ToolTipText = "Show full display name in description.";
      // 
      // cAddItem
      // 
      this.cAddItem.ImageIndex = 0;
      this.cAddItem.Name = "cAddItem";
      this.cAddItem.ShortcutText = "";
      this.cAddItem.Text = "Add Property...";
      this.cAddItem.ToolTipText = "Add new property";
      // 
      // cRemoveItems
      // 
      this.cRemoveItems.ImageIndex = 1;
      this.cRemoveItems.Name = "cRemoveItems";
      this.cRemoveItems.ShortcutText = "";
      this.cRemoveItems.Text = "Remove Properties";
      this.cRemoveItems.ToolTipText = "Remove selected properties";
      // 
      // tfxThemeTree
      // 
      this.tfxThemeTree.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.tfxThemeTree.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
      this.tfxThemeTree.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this.tfxThemeTree.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
      this.chMain.SetC1ContextMenu(this.tfxThemeTree, this.cmMain);
      this.tfxThemeTree.ColumnInfo = "2,0,0,0,0,95,Columns:0{Width:150;Name:\"Name\";}\t1{Name:\"Value\";AllowResizing:False;}\t";
      this.tfxThemeTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tfxThemeTree.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.tfxThemeTree.EditOptions = C1.Win.C1FlexGrid.EditFlags.All;
      this.tfxThemeTree.ExtendLastCol = true;
      this.tfxThemeTree.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
      this.tfxThemeTree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.tfxThemeTree.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
      this.tfxThemeTree.Location = new System.Drawing.Point(0, 0);
      this.tfxThemeTree.Name = "tfxThemeTree";
      this.tfxThemeTree.Rows.Count = 0;
      this.tfxThemeTree.Rows.DefaultSize = 19;
      this.tfxThemeTree.Rows.Fixed = 0;
      this.tfxThemeTree.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      this.tfxThemeTree.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.WithFocus;
      this.tfxThemeTree.Size = new System.Drawing.Size(318, 400);
      this.tfxThemeTree.StyleInfo = resources.GetString("tfxThemeTree.StyleInfo");
      this.tfxThemeTree.TabIndex = 0;
      this.tfxThemeTree.Tree.Column = 0;
      this.tfxThemeTree.UseCompatibleTextRendering = false;
      this.tfxThemeTree.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
      this.tfxThemeTree.SelectionChanged += new System.EventHandler(this.tfxThemeTree_SelectionChanged);
      this.tfxThemeTree.FocusedItemChanged += new System.EventHandler(this.tfxThemeTree_FocusedItemChanged);
      // 
      // pcDescription
      // 
      this.pcDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pcDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.pcDescription.Location = new System.Drawing.Point(3, 4);
      this.pcDescription.Name = "pcDescription";
      this.pcDescription.Size = new System.Drawing.Size(310, 13);
      this.pcDescription.TabIndex = 2;
      // 
      // ThemeTreeControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.scMain);
      this.Name = "ThemeTreeControl";
      this.Size = new System.Drawing.Size(318, 544);
      this.scMain.Panel1.ResumeLayout(false);
      this.scMain.Panel2.ResumeLayout(false);
      this.scMain.ResumeLayout(false);
      this.pnlDescription.ResumeLayout(false);
      this.pnlDescription.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chMain)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tfxThemeTree)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
