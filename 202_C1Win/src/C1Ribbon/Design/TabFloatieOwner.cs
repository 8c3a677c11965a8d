/*
 * Provides the design-time popup for a ribbon tab. It has clipboard commands, an actions menu led
 * by Add Group, and buttons that open image, text and miscellaneous settings forms for the tab. A
 * pasted tab is inserted just before this tab in its owner's collection, which is either a
 * contextual tab group or the ribbon itself; a pasted group is appended to this tab; item paste
 * returns null. Adding, pasting and deleting each run inside a designer transaction bracketed by
 * Changing/Changed, are cancelled when Changing refuses, and end with ResetGlyphs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;
using C1.Util.Localization;
using C1.Framework;
using static C1.Win.C1Ribbon.Localization.DesignStrings;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using C1.Util.Design;

namespace C1.Win.C1Ribbon.Design
{
    internal class TabFloatieOwner : BaseFloatieOwner
    {
        private RibbonTab _tab;

		internal TabFloatieOwner(RibbonTab tab)
        {
			_tab = tab;
        }

        internal override Element Element
        {
            get { return _tab.XRibbonTab; }
        }

        internal override bool IsCursorInsideElement()
        {
            // The popup applies only while the cursor is over the tab, the tab is selected, and
            // the cursor is not over any glyph.
            return _sh.IsCursorInElement(_tab.XRibbonTab) && _sh.IsSelected(_tab) && !_sh.IsCursorInSomeGlyph();
        }

        internal override Point GetFloatiePosition()
        {
            Rectangle rect = _sh.XView.GetBounds(_tab.XRibbonTab);
            return ((Control)_sh.XView).PointToScreen(new Point(rect.X, rect.Y + rect.Height));
        }

        protected override void SaveElement(XmlTextWriter w)
		{
			// The "element"/"Tab" entry is written ahead of the tab's own serialized content.
			XmlUtil.Write(w, "element", "Tab", string.Empty);
			_tab.Save(w);
		}

        protected override RibbonTab PasteTab(XmlNode nd)
        {
            // create transaction
			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(MiscStrings.Paste);
            
			// The base method builds the tab from the node; this override decides where it goes.
			RibbonTab tab = base.PasteTab(nd);

            C1Ribbon ribbon = (C1Ribbon)_sh.XView;
			// The owner decides the target collection: a contextual tab group's Tabs or the
			// ribbon's Tabs. The "Tabs" descriptor for notifications is taken from that same
			// owner.
			Component parent = ((IRibbonItem)_tab).Owner as Component;
			PropertyDescriptor pdTabs = TypeDescriptor.GetProperties(parent).Find("Tabs", false);
			RibbonTabCollection tabs;

			if (parent is RibbonContextualTabGroup)
			{
				tabs = ((RibbonContextualTabGroup)parent).Tabs;
			}
			else
			{
				tabs = ribbon.Tabs;
			}

            if (!_sh.Changing(parent, pdTabs))
			{
                tab.Dispose();
				t.Cancel();
				return null;
			}
            // Inserting at this tab's index puts the pasted tab directly before it. For example,
            // if this tab is at index 2, the new tab takes index 2 and this one moves to 3.
            tabs.Insert(tabs.IndexOf(_tab), tab);
            _sh.Changed(parent, pdTabs);

            // The tab's content is loaded only after insertion, still inside the open transaction.
            tab.Load(nd, _sh.RibbonControl);

            // commit transaction
            t.Commit();
            ribbon.SelectedTab = tab;
            _sh.ResetGlyphs();
            return tab;
        }

        protected override RibbonGroup PasteGroup(XmlNode nd)
        {
            // create transaction
			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(MiscStrings.Paste);
			RibbonGroup group = base.PasteGroup(nd);
			PropertyDescriptor pdGroups = TypeDescriptor.GetProperties(_tab).Find("Groups", false);
			if (!_sh.Changing(_tab, pdGroups))
			{
                group.Dispose();
				t.Cancel();
				return null;
			}
			// The pasted group is appended after the tab's existing groups, then loaded from the
			// node.
			_tab.Groups.Add(group);
			_sh.Changed(_tab, pdGroups);

			group.Load(nd, _sh.RibbonControl);

			// commit transaction
			t.Commit();
			_sh.ResetGlyphs();
            return group;
        }

        protected override RibbonItem PasteItem(XmlNode nd)
        {
            // Not implemented
            return null;
        }

        protected override void DeleteElement()
		{
			// The designer selection is cleared and the ribbon's selected tab is moved away before
			// this tab is removed. These steps run even if Changing later refuses the deletion.
			_sh.SelectionService.SetSelectedComponents(new IComponent[] {}, SelectionTypes.Replace);
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;
			ribbon.SelectFirstVisibleTab(_tab);

			Component parent = ((IRibbonItem)_tab).Owner as Component;
			PropertyDescriptor pdTabs = TypeDescriptor.GetProperties(parent).Find("Tabs", false);
			RibbonTabCollection tabs;

			if (parent is RibbonContextualTabGroup)
			{
				tabs = ((RibbonContextualTabGroup)parent).Tabs;
			}
			else
			{
				tabs = ribbon.Tabs;
			}

			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(MiscStrings.Delete);
			if (!_sh.Changing(parent, pdTabs))
			{
				t.Cancel();
				return;
			}
			// Any exception during removal, notification, clearing or disposal cancels the
			// transaction and is swallowed; the glyphs are reset either way.
			try
			{
				tabs.Remove(_tab);
				_sh.Changed(parent, pdTabs);
				_sh.SmartClear(_tab);

				_tab.Dispose();
				t.Commit();
			}
			catch
			{
				t.Cancel();
			}
            _sh.ResetGlyphs();
		}

        internal override void CreateFloatie()
        {
			_floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			AddClipboardCommands(false);

			ToolStripMenuItem item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonGroup;
			item.Click += new EventHandler(addGroupMenuItem_Click);
			item.Text = MiscStrings.AddGroup;
			// Add Group and a separator go to positions 0 and 1, ahead of any entries already in
			// the drop-down.
			_actionsButton.DropDown.Items.Insert(0, item);
			_actionsButton.DropDown.Items.Insert(1, new ToolStripSeparator());

            // Image button
            ToolStripButton button = new ToolStripButton();
            button.Image = ImageUtil.FloatieImage;
            button.Click += new EventHandler(OnImageButtonClick);
            button.ToolTipText = MiscStrings.ChangeImage;
            _floatie.Items.Add(button);

			// Text button
            button = new ToolStripButton();
            button.Image = ImageUtil.FloatieText;
            button.Click += new EventHandler(OnTextButtonClick);
            button.ToolTipText = MiscStrings.TextSettings;
            _floatie.Items.Add(button);

			// Miscs button
            button = new ToolStripButton();
            button.Image = ImageUtil.FloatieMisc;
            button.Click += new EventHandler(OnMiscButtonClick);
            button.ToolTipText = MiscStrings.MiscSettings;
            _floatie.Items.Add(button);
        }

        protected override void ActionDropDownOpening()
        {
            // Close item floatie form
			_sh.RibbonDesigner.CloseFloatieForm();
			// Update paste menu item state
			_paste.Enabled = false;
			// Paste is enabled only when the clipboard holds data in C1RibbonFormat; any open item
			// floatie form is closed first.
			if (System.Windows.Forms.Clipboard.ContainsData(C1RibbonFormat))
			{
				_paste.Enabled = true;
			}
			_sh.RibbonDesigner.DropDownVisible = true;
        }

		private void addGroupMenuItem_Click(object sender, EventArgs e)
		{
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;
			// The tab is selected first; if the ribbon's selected tab comes back null, no group is
			// added.
			ribbon.SelectedTab = _tab;
			RibbonTab tab = ribbon.SelectedTab;
			if (tab == null)
			{
				return;
			}
			PropertyDescriptor pdGroups = TypeDescriptor.GetProperties(tab).Find("Groups", false);
			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(MiscStrings.AddGroup);
			if (!_sh.Changing(tab, pdGroups))
			{
				t.Cancel();
				return;
			}
            RibbonGroup group = new RibbonGroup();
            group.InitializeNew();
			tab.Groups.Add(group);
			_sh.Changed(tab, pdGroups);
			t.Commit();
			// The ribbon state is updated after the commit so the new group is laid out, and the
			// glyphs are rebuilt afterwards.
			ribbon.UpdateState(false, true);
            _sh.ResetGlyphs();
		}

		private void LoadTabTemplate(object sender, EventArgs e)
		{
			// not implemented
		}

		private void SaveTabTemplate(object sender, EventArgs e)
		{
			// not implemented
		}

        #region Commands

        /// <summary>
        /// Each command button opens a settings form for this tab, anchored to the toolstrip item
        /// that was clicked.
        /// </summary>
        private void OnImageButtonClick(object sender, EventArgs e)
        {
            // Display floatie form
            BaseFloatieForm form = new ImageFloatieForm(_tab);
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, form);
        }

        private void OnTextButtonClick(object sender, EventArgs e)
        {
            // Display floatie form
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TabGroupTextFloatieForm(_tab));
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            // Display floatie form
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_tab));
        }

        #endregion
    }
}
