/*
 * Shared design-time collection editor for ribbon collections: it keeps the quick access toolbar
 * in step when items leave a list, reports edits to the component change service up the parent
 * chain, and customizes the editor form. SetItems first takes removed items out of the QAT, then
 * sets HoldQatItems around SetItemsInner. SetItemsInner climbs from the edited item through its
 * ancestors, collecting each one whose list holds the child, and wraps the base set in Changing
 * and Changed calls on all of them. CreateCollectionForm sizes the form from a size shared by all
 * editors, sets the dialog font, and gives the property grid a context menu in place of its
 * toolbar; the menu handlers act on the grid stored in _pg.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// Base collection editor for the ribbon collections.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class RibbonBaseCollectionEditor : CollectionEditor
	{
		public RibbonBaseCollectionEditor(Type type) : base(type)
		{
		}

	    /// <summary>
	    /// Updates the QAT before the collection changes: every current item whose reference is
	    /// absent from the new array is taken out of the QAT. For example, old [A, B, C] and value
	    /// [A, C] removes only B. Non-ribbon collections, and calls made while HoldQatItems is
	    /// already set, go straight to the base.
	    /// </summary>
	    protected override object SetItems(object editValue, object[] value)
	    {
	        RibbonItemCollectionBase items = editValue as RibbonItemCollectionBase;
	        if (items == null || items.HoldQatItems)
	        {
	            return base.SetItems(editValue, value);
	        }
	        // Matching is by reference, so an array that only reorders the same items removes
	        // nothing from the QAT.
	        foreach (RibbonItem i in items.GetInnerList())
	        {
	            bool found = false;
	            for (int j = 0; j < value.Length; j++)
	            {
	                if (value[j] == i)
	                {
	                    found = true;
	                    break;
	                }
	            }
	            if (!found)
	            {
	                items.RemoveItemFromQat(i);
	            }
	        }

	        // HoldQatItems stays true for the whole inner set, so a nested SetItems on this
	        // collection during that time skips the QAT pass above.
	        items.HoldQatItems = true;
	        object result = SetItemsInner(editValue, value);
	        items.HoldQatItems = false;
	        return result;
	    }

	    /// <summary>
	    /// Raises component-change notifications on every ancestor item whose Items (or
	    /// LeftPaneItems) list holds the edited item, so the designer records the edit against the
	    /// whole chain. Falls back to a plain base SetItems when no chain is found; a cancelled
	    /// notification leaves the items as they are.
	    /// </summary>
	    private object SetItemsInner(object editValue, object[] value)
        {
            object result = null;
            if (this.Context != null)
            {
                // The edited collection belongs to the object whose property is open in the
                // editor; only a RibbonItem owner gets change notifications up its chain.
                RibbonItem curRibbonItem = this.Context.Instance as RibbonItem;
                if (curRibbonItem != null)
                {
                    IComponentChangeService service = null;
                    ISite site = curRibbonItem.Site;
                    // The change service is looked up only on a sited item in design mode;
                    // otherwise no chain is built and the base set runs alone.
                    if (site != null && site.DesignMode)
                    {
                        service = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                    }
                    if (service != null)
                    {
                        List<ObjPd> ojbsAndPds = new List<ObjPd>();

                        // Climbs one parent per pass. A level is kept only when the parent's Items
                        // list holds the child and the parent exposes an Items or LeftPaneItems
                        // property, and the first level that fails ends the climb, so the list is
                        // a contiguous run from the nearest parent upward. For example, an item
                        // held by parent P, which is held by grandparent G, yields [P, G], and the
                        // climb stops when the next parent is not a RibbonItem.
                        while (curRibbonItem.Parent is RibbonItem)
                        {
                            RibbonItem curTab = (curRibbonItem.Parent as RibbonItem);
                            var items = curTab.GetItems(ItemListType.Items);
                            PropertyDescriptor pd = null;
                            if (items != null && items.Contains(curRibbonItem))
                            {
                                // The descriptor is found by name; LeftPaneItems is tried only
                                // when the parent has no Items property.
                                pd = TypeDescriptor.GetProperties(curTab)["Items"];
                                if (pd == null)
                                {
                                    pd = TypeDescriptor.GetProperties(curTab)["LeftPaneItems"];
                                }
                                if (pd != null)
                                {
                                    ojbsAndPds.Add(new ObjPd(curTab, pd));
                                }
                            }
                            if (pd == null)
                            {
                                break;
                            }
                            curRibbonItem = curTab;
                        }

                        bool canceled = false;
                        if (ojbsAndPds.Count > 0)
                        {
                            // OnComponentChanging may throw to refuse the edit; the catch turns
                            // that into a cancel that returns editValue unchanged.
                            try
                            {
                                for (int i = 0; i < ojbsAndPds.Count; i++)
                                {
                                    ObjPd item = ojbsAndPds[i];
                                    service.OnComponentChanging(item.Obj, item.Pd);
                                }
                            }
                            catch
                            {
                                canceled = true;
                                result = editValue;
                            }
                        }

                        // The set runs between the Changing and Changed calls, so every ancestor
                        // is notified around the actual change; Changed passes null for the old
                        // and new values.
                        if (!canceled && ojbsAndPds.Count > 0)
                        {
                            result = base.SetItems(editValue, value);
                            for (int i = 0; i < ojbsAndPds.Count; i++)
                            {
                                ObjPd item = ojbsAndPds[i];
                                service.OnComponentChanged(item.Obj, item.Pd, null, null);
                            }
                        }
                    }
                }
            }
            // Reached when no ancestor chain is found, so the items are set directly. A cancelled
            // notification set result to the unchanged value, so it is not reached then.
            if (result == null)
            {
                result = base.SetItems(editValue, value);
            }
            return result;
        }

        /// <summary>
        /// Before the base destroys the removed item, its sub-collections are cleared from the
        /// design surface through the owning control's client designer. An item with no ribbon
        /// control, or whose control has no designer, skips this step.
        /// </summary>
        protected override void DestroyInstance(object instance)
        {
            RibbonItem curRibbonItem = instance as RibbonItem;
            if (curRibbonItem != null && curRibbonItem._ribbonControl != null)
            {
                IRibbonClientDesigner designer = curRibbonItem._ribbonControl.ClientDesigner;
                if (designer != null)
                {
                    curRibbonItem.ClearCollectionsOnDesignSurface(designer);
                }
            }
            base.DestroyInstance(instance);
        }

        /// <summary>
        /// Pairs an ancestor with the property descriptor of the list that holds the edited item;
        /// SetItemsInner gathers these pairs during its climb.
        /// </summary>
        private struct ObjPd
        {
            internal object Obj;
            internal PropertyDescriptor Pd;

            public ObjPd(object obj, PropertyDescriptor pd)
            {
                this.Obj = obj;
                this.Pd = pd;
            }
        }

        /// <summary>
        /// Opens at the last size any of these editors had. It takes the dialog font's face but
        /// keeps the form's font size and style, and it tracks later resizes. UpdateControls then
        /// finds the property grid inside the form's layout panels.
        /// </summary>
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm cf = base.CreateCollectionForm();
            cf.Size = _lastFormSize;
            cf.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DialogFont.Name, cf.Font.Size, cf.Font.Style);
            cf.SizeChanged += new EventHandler(Cf_SizeChanged);
            UpdateControls(cf.Controls);
            return cf;
        }

        /// <summary>
        /// The menu captions are read from localized strings once, when the type initializes.
        /// </summary>
        private static readonly string CategorizedMenuItemText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AmpCategorized;
        private static readonly string AlphabeticMenuItemText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AmpAlphabetic;
        private static readonly string ResetValueMenuItemText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AmpReset;
        private static readonly string DescriptionMenuItemText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AmpDescription;
        internal ToolStripMenuItem _resetMenuItem;
        internal ToolStripMenuItem _categorizedMenuItem;
        internal ToolStripMenuItem _alphabeticMenuItem;
        internal ToolStripMenuItem _descriptionMenuItem;
        /// <summary>
        /// Property grid of the current form, set by UpdateControls; every menu handler reads it.
        /// </summary>
        internal PropertyGrid _pg;
        /// <summary>
        /// Static, so the size is shared by all editor instances and carries over between openings;
        /// it starts at 534 by 382.
        /// </summary>
        private static Size _lastFormSize = new Size(534, 382);

        /// <summary>
        /// Ignores sizes with zero or negative width or height, so a later form never opens
        /// collapsed.
        /// </summary>
        private void Cf_SizeChanged(object sender, EventArgs e)
        {
            var size = ((Form)sender).Size;
            if (size.Width > 0 && size.Height > 0)
            {
                _lastFormSize = size;
            }
        }

        /// <summary>
        /// Searches only the given controls and nested TableLayoutPanels; controls inside other
        /// containers are not visited. If several grids are found, _pg ends up as the last one.
        /// </summary>
        private void UpdateControls(Control.ControlCollection controlCollection)
        {
            foreach (Control c in controlCollection)
            {
                if (c is TableLayoutPanel)
                {
                    UpdateControls(((TableLayoutPanel) c).Controls);
                }
                else if (c is PropertyGrid)
                {
                    _pg = (PropertyGrid) c;
                    // The grid's toolbar is hidden, so its sort and help switches are offered
                    // through the context menu instead.
                    _pg.PropertySort = PropertySort.CategorizedAlphabetical;
                    _pg.HelpVisible = true;
                    _pg.ToolbarVisible = false;
                    _pg.ContextMenuStrip = CreateMenuStrip();
                }
            }
        }

        /// <summary>
        /// Builds the menu in this order: reset, separator, the two sort choices, separator,
        /// description toggle. The items are kept in fields so the Opening handler can update them.
        /// </summary>
        private ContextMenuStrip CreateMenuStrip()
        {
            ContextMenuStrip result = new ContextMenuStrip();
            ToolStripSeparator resetSep = new ToolStripSeparator();
            ToolStripSeparator sortSep = new ToolStripSeparator();
            _resetMenuItem = new ToolStripMenuItem();
            _descriptionMenuItem = new ToolStripMenuItem();
            _categorizedMenuItem = new ToolStripMenuItem();
            _alphabeticMenuItem = new ToolStripMenuItem();
            result.Items.AddRange(new ToolStripItem[]
            {
                _resetMenuItem,
                resetSep,
                _categorizedMenuItem,
                _alphabeticMenuItem,
                sortSep,
                _descriptionMenuItem,
            });
            _resetMenuItem.Text = ResetValueMenuItemText;
            _categorizedMenuItem.Text = CategorizedMenuItemText;
            _alphabeticMenuItem.Text = AlphabeticMenuItemText;
            _descriptionMenuItem.Text = DescriptionMenuItemText;
            result.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
            _resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
            _categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
            _alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
            _descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);
            return result;
        }

        /// <summary>
        /// Refreshes the menu each time it opens. Reset is enabled only for a resettable property,
        /// and the check marks mirror the grid's current sort and help state.
        /// </summary>
        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool canReset = false;
            GridItem selectedItem = _pg.SelectedGridItem;
            if (selectedItem != null && selectedItem.GridItemType == GridItemType.Property)
            {
                GridItem parentItem = selectedItem.Parent;
                PropertyDescriptor resetProp = selectedItem.PropertyDescriptor;
                // A top-level or categorized property is checked against the selected object, and
                // a nested property against its parent property's value. Any other parent type
                // leaves Reset disabled.
                if (parentItem.GridItemType == GridItemType.Root || parentItem.GridItemType == GridItemType.Category)
                {
                    canReset = resetProp.CanResetValue(_pg.SelectedObject);
                }
                else if (parentItem.GridItemType == GridItemType.Property)
                {
                    canReset = resetProp.CanResetValue(parentItem.Value);
                }
            }
            _resetMenuItem.Enabled = canReset;
            _descriptionMenuItem.Checked = _pg.HelpVisible;
            _categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
            _alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
        }
        
        /// <summary>
        /// Resets the same target that the Opening handler checked. The reset is wrapped in
        /// Changing and Changed calls carrying the old and new values, so the designer sees the
        /// change. Without a change service nothing is reset, but the grid is refreshed either way.
        /// </summary>
        private void resetMenuItem_Click(object sender, EventArgs e)
        {
            GridItem selectedItem = _pg.SelectedGridItem;
            if (selectedItem != null && selectedItem.GridItemType == GridItemType.Property)
            {
                GridItem parentItem = selectedItem.Parent;
                PropertyDescriptor resetProp = selectedItem.PropertyDescriptor;
                object resetObject = null;
                if (parentItem.GridItemType == GridItemType.Root || parentItem.GridItemType == GridItemType.Category)
                {
                    resetObject = _pg.SelectedObject;
                }
                else if (parentItem.GridItemType == GridItemType.Property)
                {
                    resetObject = parentItem.Value;
                }
                if (resetObject != null)
                {
                    IComponentChangeService cs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                    if (cs != null)
                    {
                        cs.OnComponentChanging(resetObject, resetProp);
                        object oldValue = resetProp.GetValue(resetObject);
                        resetProp.ResetValue(resetObject);
                        cs.OnComponentChanged(resetObject, resetProp, oldValue, resetProp.GetValue(resetObject));
                    }
                }
                _pg.Refresh();
            }
        }

        private void descriptionMenuItem_Click(object sender, EventArgs e)
        {
            _pg.HelpVisible = !_pg.HelpVisible;
        }
        
        private void categorizedMenuItem_Click (object sender, EventArgs e)
        {
            _pg.PropertySort = PropertySort.CategorizedAlphabetical;
        }
        
        private void alphabeticMenuItem_Click (object sender, EventArgs e)
        {
            _pg.PropertySort = PropertySort.Alphabetical;
        }

	    /// <summary>
	    /// Limits selection in the editor's item list to one item at a time.
	    /// </summary>
	    protected override bool CanSelectMultipleInstances()
        {
            return false;
        }
	}
}
