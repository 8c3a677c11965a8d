/*
 * Provides the design-time behavior of a C1Ribbon. Initialize builds a ServiceHolder, an adorner
 * with glyphs, designer verbs and a main floatie toolbar. The rest of the class uses that shared
 * ServiceHolder to handle selection changes, drags, property filtering and disposal. Floatie
 * owners are kept in a list and built lazily for ribbon elements; re-adding an element replaces
 * its owner instead of stacking a new one. One pop-up floatie form at a time is tracked in
 * _floatieForm, and BeforeShowFloatieForm/AfterHideFloatieForm pass each open or close on to every
 * owner. When the ribbon is inherited read-only no ServiceHolder is created, so most members test
 * _sh for null and fall back to base behavior.
 */
using static C1.Win.C1Ribbon.Localization.DesignStrings;
using C1.Win.Localization.Design;

using System;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using C1.Util.Licensing;
using C1.Util.Design.Floaties;
using C1.Framework.Design;

namespace C1.Win.C1Ribbon.Design
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class C1RibbonDesigner : ControlDesigner, IRibbonClientDesigner, IRibbonDesigner, IFloatieOwner
  {
    /// <summary>
    /// Shared design-time services and state; null for an inherited read-only ribbon and after
    /// Dispose, which is why most members test it before acting.
    /// </summary>
    private ServiceHolder _sh;
    /// <summary>
    /// Registered with the behavior service in Initialize and removed in Dispose; holds the glyphs
    /// drawn over the ribbon.
    /// </summary>
    private Adorner _adorner;
    private C1Ribbon _ribbon;
    /// <summary>
    /// Created on the first AddFloatieOwner call and set to null in Dispose; a group contributes
    /// two owners.
    /// </summary>
    private System.Collections.Generic.List<BaseFloatieOwner> _floatieOwners;
    private MainFloatie _mainFloatie;
    /// <summary>
    /// The pop-up form currently open from a floatie; ShowFloatieForm closes any previous one
    /// before replacing it.
    /// </summary>
    private BaseFloatieForm _floatieForm;
    private InplaceTextForm _inplaceForm;
    /// <summary>
    /// _initialized becomes true only after Initialize has wired every service; _floatieDeactivated
    /// marks that a new floatie form is being opened, so closing the old one skips
    /// AfterHideFloatieForm.
    /// </summary>
    private bool _initialized, _floatieDeactivated, _floatieFormShown, _dropDownVisible, _inplaceFormVisible;

    #region IRibbonClientDesigner
    bool IRibbonClientDesigner.Initialized
    {
      get { return _initialized; }
    }
    bool IRibbonClientDesigner.UndoInProgress
    {
      get
      {
        // A host need not provide an undo engine; with none present this reports false.
        UndoEngine ue = _sh.DesignerHost.GetService(typeof(System.ComponentModel.Design.UndoEngine)) as UndoEngine;
        return ue != null && ue.UndoInProgress;
      }
    }
    IComponentChangeService IRibbonClientDesigner.ChangeService
    {
      get { return _sh.ChangeService; }
    }
    IDesignerHost IRibbonClientDesigner.DesignerHost
    {
      get { return _sh.DesignerHost; }
    }
    ISelectionService IRibbonClientDesigner.SelectionService
    {
      get { return _sh.SelectionService; }
    }
    bool IRibbonClientDesigner.Changing(Component component, PropertyDescriptor pd)
    {
      return _sh.Changing(component, pd);
    }
    void IRibbonClientDesigner.Changed(Component component, PropertyDescriptor pd)
    {
      _sh.Changed(component, pd);
    }
    void IRibbonClientDesigner.ResetGlyphsIfNotHovered()
    {
      _sh.ResetGlyphsIfNotHovered();
    }
    void IRibbonClientDesigner.DeselectQatItem(object item)
    {
      _sh.DeselectQatItem((IRibbonItem)item);
    }
    void IRibbonClientDesigner.SmartClear(RibbonGroup group)
    {
      _sh.SmartClear(group);
    }
    void IRibbonClientDesigner.SmartClear(RibbonTab tab)
    {
      _sh.SmartClear(tab);
    }
    void IRibbonClientDesigner.SmartClear(RibbonContextualTabGroup tabGroup)
    {
      _sh.SmartClear(tabGroup);
    }
    void IRibbonClientDesigner.ClearFloatieOwners()
    {
      ClearFloatieOwners();
    }
    /// <summary>
    /// Each Add…FloatieOwner method follows one pattern: drop every owner tied to the element so
    /// re-adding replaces rather than stacks, register the new owner, then let it build its floatie
    /// from the service holder. Nothing happens while _sh is null.
    /// </summary>
    void IRibbonClientDesigner.AddQatFloatieOwner(RibbonQat qat)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(qat.XRibbonElement);
        BaseFloatieOwner owner = new QatFloatieOwner(qat);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }
    void IRibbonClientDesigner.AddConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(configToolBar.XRibbonElement);
        BaseFloatieOwner owner = new ConfigToolBarFloatieOwner(configToolBar);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }
    void IRibbonClientDesigner.AddTopToolBarFloatieOwner(RibbonTopToolBar topToolBar)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(topToolBar.XRibbonElement);
        BaseFloatieOwner owner = new TopToolBarFloatieOwner(topToolBar);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }
    void IRibbonClientDesigner.AddBottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(bottomToolBar.XRibbonElement);
        BaseFloatieOwner owner = new BottomToolBarFloatieOwner(bottomToolBar);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }
    void IRibbonClientDesigner.AddAppMenuFloatieOwner(RibbonApplicationMenu appMenu)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(appMenu.XRibbonElement);
        BaseFloatieOwner owner = new AppMenuFloatieOwner(appMenu);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }
    void IRibbonClientDesigner.AddStatusBarPaneFloatieOwner(bool isRightPane)
    {
    }
    void IRibbonClientDesigner.AddTabGroupFloatieOwner(RibbonContextualTabGroup tabGroup)
    {
      AddTabGroupFloatieOwner(tabGroup);
    }
    void IRibbonClientDesigner.AddTabFloatieOwner(RibbonTab tab)
    {
      AddTabFloatieOwner(tab);
    }
    void IRibbonClientDesigner.AddGroupFloatieOwner(RibbonGroup group)
    {
      AddGroupFloatieOwner(group);
    }
    void IRibbonClientDesigner.AddItemFloatieOwner(RibbonItem item)
    {
      AddItemFloatieOwner(item);
    }
    void IRibbonClientDesigner.RemoveFloatieOwner(object element)
    {
      // Direct cast, so an argument that is not a framework element throws InvalidCastException.
      RemoveFloatieOwner((C1.Framework.Element)element);
    }
    #endregion

    #region IRibbonDesigner
    bool IRibbonDesigner.FloatieFormShown
    {
      get
      {
        return _floatieFormShown;
      }
      set
      {
        _floatieFormShown = value;
      }
    }
    bool IRibbonDesigner.DropDownVisible
    {
      get
      {
        return _dropDownVisible;
      }
      set
      {
        _dropDownVisible = value;
      }
    }
    bool IRibbonDesigner.InplaceFormVisible
    {
      get
      {
        return _inplaceFormVisible;
      }
      set
      {
        _inplaceFormVisible = value;
      }
    }
    InplaceTextForm IRibbonDesigner.InplaceForm
    {
      get
      {
        return _inplaceForm;
      }
    }
    /// <summary>
    /// FloatieFormClosed consumes this flag: it skips AfterHideFloatieForm once and then clears it.
    /// </summary>
    void IRibbonDesigner.UpdateFloatieDeactivated()
    {
      // we're opening a floatie form
      _floatieDeactivated = true;
    }
    void IRibbonDesigner.HideMainFloatie()
    {
      if (_mainFloatie != null)
      {
        _mainFloatie.IsOpen = false;
      }
    }
    void IRibbonDesigner.ShowError(Exception e)
    {
      // The localized prefix is joined directly to the exception message; the caption is the
      // localized designer name.
      MessageBox.Show(MiscStrings.UnableToChange + e.Message, MiscStrings.C1RibbonDesigner);
    }
    void IRibbonDesigner.ShowFloatieForm(FloatieBase floatie, ToolStripItem floatieItem, BaseFloatieForm form)
    {
      if (_floatieForm != null)
      {
        _floatieForm.Close();
      }

      // With no toolstrip item, the form opens at the floatie's bottom-left corner; the floatie is
      // a form, so its Bounds are already screen coordinates. Otherwise it opens under the clicked
      // item, whose point is converted from toolstrip client space to screen space.
      Point pt = floatieItem == null ? new Point(floatie.Bounds.Left, floatie.Bounds.Bottom) : floatie.ToolStrip.PointToScreen(new Point(floatieItem.Bounds.Left, floatieItem.Bounds.Bottom));
      var screenBounds = Screen.FromPoint(pt).WorkingArea;
      // Clamps the form onto the working area of the screen holding the anchor point. Only the
      // right and bottom edges are clamped. Example: anchor X 1800, form width 300, working-area
      // right 1920; 1800 + 300 = 2100 > 1920, so X becomes 1620.
      if (pt.X + form.Width > screenBounds.Right)
      {
        pt.X = screenBounds.Right - form.Width;
      }
      if (pt.Y + form.Height > screenBounds.Bottom)
      {
        pt.Y = screenBounds.Bottom - form.Height;
      }

      // Setting the floatie as Owner lets FloatieFormClosed find the floatie again through Owner
      // and clear InOwnerDropDown.
      form.Owner = (Form)floatie;
      form.TopMost = true;
      floatie.InOwnerDropDown = true;

      _floatieForm = form;
      // FloatieFormClosed removes this handler, so each shown form carries one subscription.
      _floatieForm.FormClosed += new FormClosedEventHandler(FloatieFormClosed);
      _floatieForm.Location = pt;
      // The form and all owners are prepared before Show, so the owners are suspended before the
      // form appears.
      _floatieForm.InitFloatieForm(_sh);
      ((IRibbonDesigner)this).BeforeShowFloatieForm();
      _floatieForm.Show();
    }

    /// <summary>
    /// Runs for every close, including the Close calls in ShowFloatieForm, CloseFloatieForm and
    /// Dispose, because Form.Close raises FormClosed.
    /// </summary>
    private void FloatieFormClosed(object sender, FormClosedEventArgs e)
    {
      if (_floatieForm != null)
      {
        _floatieForm.FormClosed -= new FormClosedEventHandler(FloatieFormClosed);

        FloatieBase floatie = _floatieForm.Owner as FloatieBase;
        if (floatie != null)
        {
          floatie.InOwnerDropDown = false;
        }

        _floatieForm = null;
        // When a replacement form is being opened, the owners stay suspended; otherwise help and
        // owner state are restored.
        if (!_floatieDeactivated)
        {
          ((IRibbonDesigner)this).AfterHideFloatieForm();
        }
        // Cleared after each close, so the flag covers only one transition.
        _floatieDeactivated = false;
      }
    }
    /// <summary>
    /// Also nulls the field after Close, so it ends up null whichever path ran.
    /// </summary>
    void IRibbonDesigner.CloseFloatieForm()
    {
      if (_floatieForm != null)
      {
        _floatieForm.Close();
        _floatieForm = null;
      }
    }
    /// <summary>
    /// Marks the form as shown, hides help on the main floatie, and notifies every owner before
    /// repainting.
    /// </summary>
    void IRibbonDesigner.BeforeShowFloatieForm()
    {
      ((IRibbonDesigner)this).FloatieFormShown = true;
      _mainFloatie.ShowHelp = false;

      if (_floatieOwners != null)
      {
        for (int i = 0; i < _floatieOwners.Count; ++i)
        {
          _floatieOwners[i].BeforeShowFloatieForm();
        }
      }

      // Repaints the adorner layer so the glyphs reflect the new state.
      _sh.BehaviorService.Invalidate();
    }
    /// <summary>
    /// Mirrors BeforeShowFloatieForm, except that help is restored only if the main floatie exists.
    /// </summary>
    void IRibbonDesigner.AfterHideFloatieForm()
    {
      ((IRibbonDesigner)this).FloatieFormShown = false;

      if (_floatieOwners != null)
      {
        for (int i = 0; i < _floatieOwners.Count; ++i)
        {
          _floatieOwners[i].AfterHideFloatieForm();
        }
      }

      if (_mainFloatie != null)
      {
        _mainFloatie.ShowHelp = true;
      }

      _sh.BehaviorService.Invalidate();
    }
    #endregion

    internal System.Collections.Generic.List<BaseFloatieOwner> FloatieOwners
    {
      get { return _floatieOwners; }
    }

    /// <summary>
    /// Has every registered owner build its floatie; Initialize runs it directly, or defers it to
    /// LoadComplete while the host is loading.
    /// </summary>
    internal void CreatePopupFloaties(ServiceHolder sh)
    {
      if (_floatieOwners != null)
      {
        for (int i = 0; i < _floatieOwners.Count; ++i)
        {
          _floatieOwners[i].InitFloatie(sh);
        }
      }
    }

    /// <summary>
    /// Disposes each owner and then empties the list but keeps the list object; Dispose sets the
    /// list to null afterwards.
    /// </summary>
    internal void ClearFloatieOwners()
    {
      if (_floatieOwners != null)
      {
        for (int i = 0; i < _floatieOwners.Count; ++i)
        {
          _floatieOwners[i].Dispose();
        }
        _floatieOwners.Clear();
      }
    }

    /// <summary>
    /// Linear search by reference equality on Element; returns the first match, or null when the
    /// list is empty or not yet created.
    /// </summary>
    internal BaseFloatieOwner GetFloatieOwner(Framework.Element element)
    {
      if (_floatieOwners != null)
      {
        foreach (BaseFloatieOwner owner in _floatieOwners)
        {
          if (owner.Element == element)
          {
            return owner;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Tab groups are keyed by XTabGroup rather than by XRibbonElement.
    /// </summary>
    internal void AddTabGroupFloatieOwner(RibbonContextualTabGroup tabGroup)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(tabGroup.XTabGroup);
        BaseFloatieOwner owner = new TabGroupFloatieOwner(tabGroup);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }

    internal void AddTabFloatieOwner(RibbonTab tab)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(tab.XRibbonTab);
        BaseFloatieOwner owner = new TabFloatieOwner(tab);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }
    /// <summary>
    /// A group gets two owners, caption first and then the body, after all owners for XRibbonGroup
    /// have been removed.
    /// </summary>
    internal void AddGroupFloatieOwner(RibbonGroup group)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(group.XRibbonGroup);
        BaseFloatieOwner owner = null;
        owner = new GroupCaptionFloatieOwner(group);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
        owner = new GroupFloatieOwner(group);
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }
    /// <summary>
    /// Picks the owner class from the item's runtime type. The first matching test wins and
    /// anything unmatched falls back to ItemFloatieOwner, so a type that derives from a listed type
    /// must be tested before it.
    /// </summary>
    internal void AddItemFloatieOwner(RibbonItem item)
    {
      if (_sh != null)
      {
        RemoveFloatieOwner(item.XRibbonElement);
        BaseFloatieOwner owner = null;
        if (item is RibbonQat)
        {
          owner = new QatFloatieOwner((RibbonQat)item);
        }
        else if (item is RibbonConfigToolBar)
        {
          owner = new ConfigToolBarFloatieOwner((RibbonConfigToolBar)item);
        }
        else if (item is RibbonTopToolBar)
        {
          owner = new TopToolBarFloatieOwner((RibbonTopToolBar)item);
        }
        else if (item is RibbonBottomToolBar)
        {
          owner = new BottomToolBarFloatieOwner((RibbonBottomToolBar)item);
        }
        else if (item is RibbonApplicationMenu)
        {
          owner = new AppMenuFloatieOwner((RibbonApplicationMenu)item);
        }
        else if (item is RibbonControlHost)
        {
          owner = new ControlHostFloatieOwner((RibbonControlHost)item);
        }
        else if (item is RibbonToggleGroup)
        {
          owner = new ToggleGroupFloatieOwner((RibbonToggleGroup)item);
        }
        else if (item is RibbonToolBar)
        {
          owner = new ToolBarFloatieOwner((RibbonToolBar)item);
        }
        else if (item is RibbonSeparator)
        {
          owner = new SeparatorFloatieOwner((RibbonSeparator)item);
        }
        else if (item is RibbonQatGroupButton)
        {
          owner = new QatGroupButtonFloatieOwner((RibbonQatGroupButton)item);
        }
        else
        {
          owner = new ItemFloatieOwner(item);
        }
        AddFloatieOwner(owner);
        owner.InitFloatie(_sh);
      }
    }

    /// <summary>
    /// Creates the list on first use; there is no duplicate check here, so callers remove old
    /// owners first.
    /// </summary>
    internal void AddFloatieOwner(BaseFloatieOwner floatieOwner)
    {
      if (_floatieOwners == null)
      {
        _floatieOwners = new System.Collections.Generic.List<BaseFloatieOwner>();
      }
      _floatieOwners.Add(floatieOwner);
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet visited; every owner matching the
    /// element is disposed and removed, not just the first.
    /// </summary>
    internal void RemoveFloatieOwner(Framework.Element element)
    {
      if (_floatieOwners != null)
      {
        for (int i = _floatieOwners.Count - 1; i >= 0; --i)
        {
          if (_floatieOwners[i].Element == element)
          {
            _floatieOwners[i].Dispose();
            _floatieOwners.RemoveAt(i);
          }
        }
      }
    }

    #region Common Designer Overrides
    /// <summary>
    /// For an InheritedReadOnly ribbon only base initialization runs, so _sh, _adorner,
    /// _inplaceForm and _mainFloatie stay null.
    /// </summary>
    public override void Initialize(IComponent component)
    {
      _ribbon = (C1Ribbon)component;
      base.Initialize(component);

      if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
      {
        // CreateInstance may return null, in which case the designer behaves like a plain control
        // designer.
        _sh = ServiceHolder.CreateInstance(_ribbon, this);
        if (_sh != null)
        {
          // The adorner is kept in a field so Dispose can remove it from the behavior service.
          _adorner = new Adorner();
          _sh.BehaviorService.Adorners.Add(_adorner);
          _adorner.Glyphs.Add(new ToggleGroupGlyph(_sh));
          _adorner.Glyphs.Add(new ToolBarGlyph(_sh));
          _adorner.Glyphs.Add(new QatGlyph(_sh));
          _adorner.Glyphs.Add(new TopToolBarGlyph(_sh));
          _adorner.Glyphs.Add(new BottomToolBarGlyph(_sh));
          _adorner.Glyphs.Add(new ConfigToolBarGlyph(_sh));
          _adorner.Glyphs.Add(new SelectionGlyph(_sh));
          _adorner.Glyphs.Add(new StatusGlyph(_sh));

          _sh.SelectionService.SelectionChanged += new EventHandler(SelectionService_SelectionChanged);

          _inplaceForm = new InplaceTextForm(_sh);

          // add verbs
          this.Verbs.Add(new DesignerVerb(MiscStrings.LoadRibbonTemplate, new EventHandler(LoadRibbonTemplate)));
          this.Verbs.Add(new DesignerVerb(MiscStrings.SaveRibbonTemplate, new EventHandler(SaveRibbonTemplate)));
          this.Verbs.Add(new DesignerVerb(MiscStrings.AboutC1Ribbon, new EventHandler(ShowAboutBox)));

          // create main floatie
          CreateMainFloatie();

          // Set only once the services, inplace form and main floatie exist, so
          // IRibbonClientDesigner.Initialized reports a fully wired designer.
          _initialized = true;
          _sh.InitTimer();

          // While the host is still loading, popup floaties wait for LoadComplete; otherwise they
          // are created now.
          if (!_sh.DesignerHost.Loading)
          {
            CreatePopupFloaties(_sh);
          }
          else
          {
            _sh.DesignerHost.LoadComplete += new EventHandler(DesignerHost_LoadComplete);
          }
        }
      }
    }

    /// <summary>
    /// Guarded because Dispose may have nulled _sh before loading finished.
    /// </summary>
    private void DesignerHost_LoadComplete(object sender, EventArgs e)
    {
      if (_sh != null)
      {
        CreatePopupFloaties(_sh);
      }
    }

    /// <summary>
    /// Tears down roughly in reverse order of Initialize. It stops the timer, disposes the owners,
    /// closes both forms and disposes the main floatie. Then it restores the standard menu
    /// commands, removes the adorner and unhooks selection before dropping _sh.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_sh != null)
        {
          _sh.KillTimer();

          if (_floatieOwners != null)
          {
            ClearFloatieOwners();
            _floatieOwners = null;
          }

          if (_inplaceForm != null)
          {
            _inplaceForm.Close();
            _inplaceForm = null;
          }

          if (_floatieForm != null)
          {
            _floatieForm.Close();
            _floatieForm = null;
          }

          if (_mainFloatie != null)
          {
            _mainFloatie.Dispose();
            _mainFloatie = null;
          }

          // The selection handler can disable the host's standard menu commands; this re-enables
          // them once the ribbon designer goes away.
          _sh.EnableStandardMenuCommands();
          _sh.BehaviorService.Adorners.Remove(_adorner);
          _sh.SelectionService.SelectionChanged -= new EventHandler(SelectionService_SelectionChanged);

          _sh = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Makes sure the ribbon's internal elements exist before the initial tab and group are added.
    /// </summary>
    public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
    {
      base.InitializeNewComponent(defaultValues);

      _ribbon.EnsureRibbonElementCreated();
      _ribbon.InitializeInternals();

      CreateInitialLayout();
    }

    private void CreateInitialLayout()
    {
      // Fills only an empty ribbon: one new tab holding one new group, made the selected tab.
      if (_ribbon.Tabs.Count == 0)
      {
        RibbonTab tab = new RibbonTab();
        tab.InitializeNew();
        _ribbon.Tabs.Add(tab);

        RibbonGroup group = new RibbonGroup();
        group.InitializeNew();
        tab.Groups.Add(group);

        _ribbon.SelectedTab = tab;
      }
    }

    /// <summary>
    /// Wraps the load in component changing/changed notifications, so the host records the template
    /// load as one change to the ribbon. If there is no change service, the dialog is never shown,
    /// because the null check comes before ShowDialog.
    /// </summary>
    internal void LoadRibbonTemplate(object sender, EventArgs e)
    {
      using (OpenFileDialog ofd = new OpenFileDialog())
      {
        ofd.DefaultExt = ".xml";
        ofd.Filter = MiscStrings.XmlFileMask;
        ofd.Title = MiscStrings.LoadRibbonTemplate;
        IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
        if (ccs != null && ofd.ShowDialog() == DialogResult.OK)
        {
          // A refused change (see Changing) stops here before the file is read.
          if (!Changing(ccs))
          {
            return;
          }

          // A false result from Load only shows a message; Changed still runs, so the
          // changing/changed pair stays balanced.
          if (!_ribbon.Load(ofd.FileName))
          {
            MessageBox.Show(MiscStrings.BadRibbonXml, ofd.Title);
          }

          Changed(ccs);
        }
      }
    }

    /// <summary>
    /// Only writes a file, with no change notifications. The suggested name is "ribbon" with the
    /// .xml extension.
    /// </summary>
    internal void SaveRibbonTemplate(object sender, EventArgs e)
    {
      using (SaveFileDialog sfd = new SaveFileDialog())
      {
        sfd.DefaultExt = ".xml";
        sfd.FileName = "ribbon";
        sfd.Filter = MiscStrings.XmlFileMask;
        sfd.Title = MiscStrings.SaveRibbonTemplate;
        if (sfd.ShowDialog() == DialogResult.OK)
        {
          _ribbon.Save(sfd.FileName);
        }
      }
    }

    /// <summary>
    /// Hides the action UI for the ribbon, when services exist, before the about box opens.
    /// </summary>
    internal void ShowAboutBox(object sender, EventArgs e)
    {
      if (_sh != null)
      {
        _sh.ActionUIService.HideUI(_ribbon);
      }

      C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
    }

    /// <summary>
    /// OnComponentChanging throws InvalidOperationException when the host refuses the change; that
    /// case is shown to the user and turned into false, so the caller can stop.
    /// </summary>
    private bool Changing(IComponentChangeService ccs)
    {
      try
      {
        ccs.OnComponentChanging(Component, null);
        return true;
      }
      catch (InvalidOperationException ex)
      {
        ((IRibbonDesigner)this).ShowError(ex);
        return false;
      }
    }

    /// <summary>
    /// Passes a null member and null values, which marks the ribbon as changed as a whole.
    /// </summary>
    private void Changed(IComponentChangeService ccs)
    {
      ccs.OnComponentChanged(Component, null, null, null);
    }

    /// <summary>
    /// Rebuilds the ServiceHolder's Selection and AdornedSelection from the selection service on
    /// every change.
    /// </summary>
    private void SelectionService_SelectionChanged(object sender, EventArgs e)
    {
      if (_sh != null)
      {
        _sh.ActionUIService.HideUI(_ribbon);

        _sh.Selection.Clear();
        _sh.AdornedSelection.Clear();

        foreach (object o in _sh.SelectionService.GetSelectedComponents())
        {
          IRibbonItem item = o as IRibbonItem;
          // Keeps only items that belong to this ribbon, and leaves out the ribbon itself. So
          // selecting just the ribbon leaves Selection empty, and the standard commands stay
          // enabled.
          if (item != null && item.RibbonControl == _ribbon && item != _ribbon)
          {
            _sh.Selection.Add(item);

            // When the item equals ItemToSelect, the adorned list receives ItemToAdorn instead, so
            // the item drawn as selected can differ from the selected component; Selection still
            // gets the original.
            if (item == _sh.ItemToSelect)
            {
              item = _sh.ItemToAdorn;
            }
            _sh.AdornedSelection.Add(item);

            // Uses the possibly swapped item. Owners are created lazily for selected elements that
            // lack one, with tabs and groups tested before the general RibbonItem case.
            if (GetFloatieOwner(item.ThisElement) == null)
            {
              if (item is RibbonTab)
              {
                AddTabFloatieOwner((RibbonTab)item);
              }
              else if (item is RibbonGroup)
              {
                AddGroupFloatieOwner((RibbonGroup)item);
              }
              else if (item is RibbonItem)
              {
                AddItemFloatieOwner((RibbonItem)item);
              }
            }
          }
        }

        _adorner.Invalidate();

        // Any selected ribbon item disables the host's standard menu commands; an empty selection
        // restores them.
        if (_sh.Selection.Count == 0)
        {
          _sh.EnableStandardMenuCommands();
        }
        else
        {
          _sh.DisableStandardMenuCommands();
        }

        _sh.ResetGlyphsIfNotHovered();
      }
    }
    #endregion

    #region MainFloatie
    /// <summary>
    /// Builds the main floatie toolbar. It holds an actions drop-down (load/save template, add tab,
    /// add contextual tab group), then buttons for item visibility, visual style and localization.
    /// Being virtual, it can be replaced in a derived designer.
    /// </summary>
    protected virtual void CreateMainFloatie()
    {
      _mainFloatie = new MainFloatie(this);
      _mainFloatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

      // actions
      ToolStripDropDownButton actionsButton = new ToolStripDropDownButton();
      actionsButton.Image = ImageUtil.FloatieActions;
      // Opening the drop-down closes any open floatie form and sets DropDownVisible; closing the
      // drop-down clears it.
      actionsButton.DropDownOpening += actionsButton_DropDownOpening;
      actionsButton.DropDownClosed += actionsButton_DropDownClosed;
      actionsButton.ToolTipText = MiscStrings.Actions;
      _mainFloatie.Items.Add(actionsButton);

      ToolStripMenuItem menuItem = new ToolStripMenuItem();
      menuItem.Image = ImageUtil.LoadTemplate;
      menuItem.Click += LoadRibbonTemplate;
      menuItem.Text = MiscStrings.LoadRibbonTemplate;
      actionsButton.DropDown.Items.Add(menuItem);

      menuItem = new ToolStripMenuItem();
      menuItem.Image = ImageUtil.SaveTemplate;
      menuItem.Click += SaveRibbonTemplate;
      menuItem.Text = MiscStrings.SaveRibbonTemplate;
      actionsButton.DropDown.Items.Add(menuItem);

      actionsButton.DropDownItems.Add(new ToolStripSeparator());

      menuItem = new ToolStripMenuItem();
      menuItem.Image = ImageUtil.RibbonTab;
      menuItem.Click += new EventHandler(addTabMenuItem_Click);
      menuItem.Text = MiscStrings.AddTab;
      actionsButton.DropDownItems.Add(menuItem);

      menuItem = new ToolStripMenuItem();
      menuItem.Image = ImageUtil.RibbonContextualTabGroup;
      menuItem.Click += new EventHandler(addTabGroupMenuItem_Click);
      menuItem.Text = MiscStrings.AddContextualTabGroup;
      actionsButton.DropDownItems.Add(menuItem);

      // visibility
      ToolStripButton visibilityButton = new ToolStripButton();
      visibilityButton.Image = ImageUtil.ItemVisibility;
      visibilityButton.Click += new EventHandler(OnItemVisibilityButtonClick);
      visibilityButton.ToolTipText = MiscStrings.HideShowItems;
      _mainFloatie.Items.Add(visibilityButton);

      // color
      ToolStripButton colorButton = new ToolStripButton();
      colorButton.Image = ImageUtil.FloatieColor;
      colorButton.Click += new EventHandler(OnColorButtonClick);
      colorButton.ToolTipText = MiscStrings.ChangeVisualStyle;
      _mainFloatie.Items.Add(colorButton);

      // localize button
      ToolStripButton localizeButton = new ToolStripButton();
      localizeButton.Image = ImageUtil.FloatieLocalize;
      localizeButton.ToolTipText = C1.Win.Localization.Design.DesignLocalizationStrings.Localizer.DesignActionCaption;
      localizeButton.Click += new EventHandler(OnLocalizeButtonClick);
      _mainFloatie.Items.Add(localizeButton);
    }
    /// <summary>
    /// Copies the floatie's help visibility into the ServiceHolder; when help becomes visible, the
    /// status is filled with the ribbon's ToString text.
    /// </summary>
    internal void FloatieHelpVisibleChanged(object sender, EventArgs e)
    {
      if (_sh != null)
      {
        _sh.FloatieHelpVisible = ((MainFloatie)sender).HelpVisible;
        if (_sh.FloatieHelpVisible)
        {
          _sh.UpdateStatus(_ribbon.ToString());
        }
      }
    }
    private void actionsButton_DropDownOpening(object sender, EventArgs e)
    {
      ((IRibbonDesigner)this).CloseFloatieForm();
      ((IRibbonDesigner)this).DropDownVisible = true;
    }
    private void actionsButton_DropDownClosed(object sender, EventArgs e)
    {
      ((IRibbonDesigner)this).DropDownVisible = false;
    }
    /// <summary>
    /// Adds a tab holding one new group inside one designer transaction, so a single undo step
    /// covers both. If ControlChanging refuses, the unused tab is disposed and the transaction is
    /// cancelled before anything is added.
    /// </summary>
    private void addTabMenuItem_Click(object sender, EventArgs e)
    {
      DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(MiscStrings.AddTab);

      RibbonTab tab = new RibbonTab();
      tab.InitializeNew();
      if (!_sh.ControlChanging("Tabs"))
      {
        tab.Dispose();
        dt.Cancel();
        return;
      }

      _ribbon.Tabs.Add(tab);
      _sh.ControlChanged("Tabs");

      RibbonGroup group = new RibbonGroup();
      group.InitializeNew();
      // The group addition is reported against the tab's own Groups property, not against the
      // ribbon.
      PropertyDescriptor pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);
      _sh.Changing(tab, pd);
      tab.Groups.Add(group);
      _sh.Changed(tab, pd);

      dt.Commit();
      // The new tab is selected after Commit, outside the transaction.
      _ribbon.SelectedTab = tab;
    }
    /// <summary>
    /// Same pattern one level deeper. A contextual tab group is added, then a tab inside it, then a
    /// group inside that tab, each wrapped in Changing/Changed for its parent's collection property
    /// and all in one transaction.
    /// </summary>
    private void addTabGroupMenuItem_Click(object sender, EventArgs e)
    {
      DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(MiscStrings.AddContextualTabGroup);

      RibbonContextualTabGroup group = new RibbonContextualTabGroup();
      group.InitializeNew();
      if (!_sh.ControlChanging("ContextualTabGroups"))
      {
        group.Dispose();
        dt.Cancel();
        return;
      }

      _ribbon.ContextualTabGroups.Add(group);
      _sh.ControlChanged("ContextualTabGroups");

      RibbonTab tab = new RibbonTab();
      tab.InitializeNew();
      PropertyDescriptor pd = TypeDescriptor.GetProperties(group).Find("Tabs", false);
      _sh.Changing(group, pd);
      group.Tabs.Add(tab);
      _sh.Changed(group, pd);

      RibbonGroup ribonGroup = new RibbonGroup();
      ribonGroup.InitializeNew();
      pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);
      _sh.Changing(tab, pd);
      tab.Groups.Add(ribonGroup);
      _sh.Changed(tab, pd);

      dt.Commit();
      _ribbon.SelectedTab = tab;
    }
    /// <summary>
    /// Anchors the form under the clicked button; ShowFloatieForm closes any other open floatie
    /// form first.
    /// </summary>
    private void OnItemVisibilityButtonClick(object sender, EventArgs e)
    {
      ((IRibbonDesigner)this).ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new TreeDesignerFloatieForm(_ribbon));
    }
    private void OnColorButtonClick(object sender, EventArgs e)
    {
      ((IRibbonDesigner)this).ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new ColorsFloatieForm(_ribbon));
    }
    /// <summary>
    /// InOwnerDropDown stays true for the whole localization call, and finally resets it even if
    /// the call throws.
    /// </summary>
    private void OnLocalizeButtonClick(object sender, EventArgs e)
    {
      try
      {
        _mainFloatie.InOwnerDropDown = true;
        LocalizeActionList.Localize(this);
      }
      finally
      {
        _mainFloatie.InOwnerDropDown = false;
      }
    }
    Control IFloatieOwner.Control
    {
      get
      {
        return _ribbon;
      }
    }
    /// <summary>
    /// True only when the smart designer is on, no inplace text edit is showing, and some selected
    /// component belongs to this ribbon. Unlike the selection handler, the ribbon itself counts
    /// here.
    /// </summary>
    bool IFloatieOwner.ControlSelected
    {
      get
      {
        if (_sh != null && ServiceHolder.EnableSmartDesigner && !((IRibbonDesigner)this).InplaceFormVisible)
        {
          foreach (object o in _sh.SelectionService.GetSelectedComponents())
          {
            IRibbonItem item = o as IRibbonItem;
            if (item != null && item.RibbonControl == _ribbon)
            {
              return true;
            }
          }
        }
        return false;
      }
    }
    Form IFloatieOwner.OwnerForm
    {
      get
      {
        return _ribbon.FindForm();
      }
    }
    IDesignerEventService IFloatieOwner.DesignerEventService
    {
      get
      {
        if (_sh != null)
        {
          return _sh.EventService;
        }
        return null;
      }
    }
    /// <summary>
    /// True when the cursor lies inside the ribbon's display rectangle; always false without
    /// services.
    /// </summary>
    bool IFloatieOwner.InsideOwner
    {
      get
      {
        return _sh != null && _sh.IsCursorInRect(_ribbon.DisplayRectangle);
      }
    }
    /// <summary>
    /// The screen point 8 px right of and 7 px above the ribbon's client origin.
    /// </summary>
    Point IFloatieOwner.Position
    {
      get
      {
        return _ribbon.PointToScreen(new Point(8, -7));
      }
    }
    double IFloatieOwner.Opacity
    {
      get
      {
        return 1;
      }
    }
    void IFloatieOwner.OnFloatieShowing()
    {
    }
    void IFloatieOwner.OnFloatieHidden()
    {
    }
    #endregion

    #region Drag & Drop
    /// <summary>
    /// With services present, starting a drag only selects the ribbon itself, and OnMouseDragEnd
    /// also skips the base, so base drag handling is bypassed. Without services, the base drag
    /// behavior applies.
    /// </summary>
    protected override void OnMouseDragBegin(int x, int y)
    {
      if (_sh != null)
      {
        _sh.SelectionService.SetSelectedComponents(new IComponent[] { (IComponent)Component }, SelectionTypes.Auto);
      }
      else
      {
        base.OnMouseDragBegin(x, y);
      }
    }
    protected override void OnMouseDragEnd(bool cancel)
    {
      if (_sh == null)
      {
        base.OnMouseDragEnd(cancel);
      }
    }
    #endregion

    #region Properties & Designer Events
    /// <summary>
    /// Adds a design-only EnableSmartDesigner entry backed by this designer type and hidden from
    /// serialization, so it shows in the property grid but is not written to code. It is added only
    /// when services exist.
    /// </summary>
    protected override void PreFilterProperties(System.Collections.IDictionary props)
    {
      base.PreFilterProperties(props);

      if (_sh != null)
      {
        props["EnableSmartDesigner"] = TypeDescriptor.CreateProperty(this.GetType(), "EnableSmartDesigner",
          typeof(bool), CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(true),
          new Localization.C1DescriptionAttribute("C1Ribbon.EnableSmartDesigner", "Specifies whether the smart designer behavior is enabled."),
          new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
      }
    }

    /// <summary>
    /// Backed by a static ServiceHolder setting, so the value is shared rather than stored per
    /// ribbon.
    /// </summary>
    public bool EnableSmartDesigner
    {
      get { return ServiceHolder.EnableSmartDesigner; }
      set { ServiceHolder.EnableSmartDesigner = value; }
    }

    /// <summary>
    /// The point arrives in screen coordinates and is converted to ribbon client coordinates.
    /// Returning true over a tab sends the mouse input to the ribbon instead of the designer.
    /// </summary>
    protected override bool GetHitTest(Point point)
    {
      if (_ribbon.HitTest(_ribbon.PointToClient(point)) is XRibbonTab)
        return true;

      return base.GetHitTest(point);
    }
    #endregion

    public override System.Windows.Forms.Design.SelectionRules SelectionRules
    {
      get
      {
        // Clears only bottom-edge sizing and keeps every other rule the base reports.
        return base.SelectionRules & ~System.Windows.Forms.Design.SelectionRules.BottomSizeable;
      }
    }

    /// <summary>
    /// Builds a new list on every call. It holds the tooltip and image lists when set and all five
    /// holders unconditionally. Tabs, contextual tab groups, QAT items and context menu items are
    /// added only when they have a Site.
    /// </summary>
    public override ICollection AssociatedComponents
    {
      get
      {
        ArrayList list = new ArrayList();

        // support tooltip component
        if (_ribbon.SuperTooltip != null)
        {
          list.Add(_ribbon.SuperTooltip);
        }

        // support image list components
        if (_ribbon.SmallImageList != null)
        {
          list.Add(_ribbon.SmallImageList);
        }
        if(_ribbon.LargeImageList != null)
        {
          list.Add(_ribbon.LargeImageList);
        }

        // add qat, app menu etc.
        list.Add(_ribbon.QatHolder);
        list.Add(_ribbon.ApplicationMenuHolder);
        list.Add(_ribbon.TopToolBarHolder);
        list.Add(_ribbon.BottomToolBarHolder);
        list.Add(_ribbon.ConfigToolBarHolder);

        // add tabs and groups
        foreach (RibbonTab tab in _ribbon.Tabs)
        {
          if (tab.Site != null)
          {
            list.Add(tab);
          }
        }

        foreach (RibbonContextualTabGroup tabGroup in _ribbon.ContextualTabGroups)
        {
          if (tabGroup.Site != null)
          {
            list.Add(tabGroup);
          }
        }

        // add qat items
        foreach (RibbonItem item in _ribbon.QatItemsHolder)
        {
          if (item.Site != null)
          {
            list.Add(item);
          }
        }

        // add context menu items
        foreach (RibbonItem item in _ribbon.ContextMenuItems)
        {
          if (item.Site != null)
          {
            list.Add(item);
          }
        }

        return list;
      }
    }
    public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
    {
      get
      {
        // Ribbon actions come first, then the base lists, then the localization actions; a new
        // collection is built on every get.
        System.ComponentModel.Design.DesignerActionListCollection actionLists = new DesignerActionListCollection();

        // add standard actions first
        actionLists.Add(new RibbonActionList(this, _sh));

        actionLists.AddRange(base.ActionLists);

        // append localization actions
        actionLists.Add(new LocalizeActionList(Control, this));
        return actionLists;
      }
    }

    /// <summary>
    /// Smart tag panel for the ribbon, which it reaches through the designer; it shares the
    /// designer's ServiceHolder, which may be null.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class RibbonActionList : DesignerActionList
    {
      private C1RibbonDesigner _designer;
      private ServiceHolder _sh;

      internal RibbonActionList(C1RibbonDesigner designer, ServiceHolder sh)
        : base(designer._ribbon)
      {
        _designer = designer;
        _sh = sh;
      }

      private C1Ribbon Ribbon
      {
        get
        {
          return _designer._ribbon;
        }
      }

      /// <summary>
      /// Items are bound by name: method items to the public methods below and property items to
      /// the public properties, so renaming one breaks its entry. The EnableSmartDesigner item
      /// appears only when services exist.
      /// </summary>
      public override DesignerActionItemCollection GetSortedActionItems()
      {
        DesignerActionItemCollection col = new DesignerActionItemCollection();

        col.Add(new DesignerActionMethodItem(this, "LoadRibbonTemplate", MiscStrings.LoadRibbonTemplate, "XmlTemplate", false));
        col.Add(new DesignerActionMethodItem(this, "SaveRibbonTemplate", MiscStrings.SaveRibbonTemplate, "XmlTemplate", false));
        col.Add(new DesignerActionPropertyItem("VisualStyle", MiscStrings.VisualStyleColon, "Appearance"));
        col.Add(new DesignerActionPropertyItem("QatLocationProp", MiscStrings.QatLocation, "Appearance"));
        col.Add(new DesignerActionPropertyItem("HideTabHeaderRow", MiscStrings.HideTabHeaderRow, "Appearance"));

        if (_sh != null)
        {
          col.Add(new DesignerActionPropertyItem("EnableSmartDesigner", MiscStrings.EnableSmartDesigner, "SmartDesigner"));
        }

        col.Add(new DesignerActionMethodItem(this, "ShowAboutBox", MiscStrings.AboutC1Ribbon, "OtherCategory"));

        return col;
      }

      public bool EnableSmartDesigner
      {
        get { return ServiceHolder.EnableSmartDesigner; }
        set { ServiceHolder.EnableSmartDesigner = value; }
      }

      public VisualStyle VisualStyle
      {
        get
        {
          return Ribbon.VisualStyle;
        }
        // Setting through the property descriptor routes the change through the designer's change
        // notifications and undo, unlike assigning the ribbon property directly.
        set
        {
          PropertyDescriptor pd = TypeDescriptor.GetProperties(Ribbon).Find("VisualStyle", false);
          if (pd != null)
          {
            pd.SetValue(Ribbon, value);
          }
        }
      }

      public QatLocation QatLocationProp
      {
        get
        {
          // Maps Qat.BelowRibbon to the enum: true gives BelowRibbon, false gives AboveRibbon.
          return Ribbon.Qat.BelowRibbon ? QatLocation.BelowRibbon : QatLocation.AboveRibbon;
        }
        // When services exist, the change is wrapped in ControlChanging/ControlChanged for "Qat"
        // and dropped if refused; without services the value is set directly.
        set
        {
          PropertyDescriptor pd = TypeDescriptor.GetProperties(Ribbon.Qat).Find("BelowRibbon", false);
          if (_sh != null)
          {
            if (!_sh.ControlChanging("Qat"))
            {
              return;
            }
          }
          pd.SetValue(Ribbon.Qat, value == QatLocation.BelowRibbon);
          if(_sh != null)
          {
            _sh.ControlChanged("Qat");
          }
        }
      }

      public bool HideTabHeaderRow
      {
        get
        {
          return Ribbon.HideTabHeaderRow;
        }
        set
        {
          PropertyDescriptor pd = TypeDescriptor.GetProperties(Ribbon).Find("HideTabHeaderRow", false);
          if (pd != null)
          {
            pd.SetValue(Ribbon, value);
          }
        }
      }

      public void LoadRibbonTemplate()
      {
        // Forwards to the designer's handler with no sender, the same path the verb and floatie
        // menu use.
        _designer.LoadRibbonTemplate(null, EventArgs.Empty);
      }

      public void SaveRibbonTemplate()
      {
        _designer.SaveRibbonTemplate(null, EventArgs.Empty);
      }

      /// <summary>
      /// Matches the designer's ShowAboutBox; Component here is the ribbon passed to the base
      /// constructor.
      /// </summary>
      public void ShowAboutBox()
      {
        if (_sh != null)
        {
          _sh.ActionUIService.HideUI(Ribbon);
        }

        C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
      }

      public enum QatLocation
      {
        AboveRibbon,
        BelowRibbon
      }
    }
  }
}
