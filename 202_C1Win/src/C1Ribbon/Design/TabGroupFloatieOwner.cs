/*
 * Supplies the design-time popup toolbar for one contextual tab group on the ribbon. It decides
 * when the cursor counts as hovering the group and places the popup under it. It also carries out
 * the clipboard, delete and add-tab actions. Each edit opens a designer transaction and brackets
 * the collection change with changing and changed notifications through the inherited service
 * holder _sh. A refused change cancels the transaction and disposes anything newly created, and
 * finished edits reset glyphs so the adorners follow the new layout.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Util.Localization;
using C1.Util.Design.Floaties;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
	internal class TabGroupFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// The group this owner edits; set once by the constructor and read by every member.
		/// </summary>
		RibbonContextualTabGroup _tabGroup;

		//---------------------------------------------------------------------
		internal TabGroupFloatieOwner(RibbonContextualTabGroup tabGroup)
		{
			_tabGroup = tabGroup;
		}

		//---------------------------------------------------------------------
		#region Properties

		internal override Element Element
		{
			get { return _tabGroup.XTabGroup; }
		}

		#endregion

		//---------------------------------------------------------------------
		internal override bool IsCursorInsideElement()
		{
			// All three conditions must hold, so a cursor resting on any glyph returns false even
			// when it is inside the group's bounds.
			return _sh.IsCursorInElement(_tabGroup.XTabGroup)
				&& _sh.IsSelected(_tabGroup)
				&& !_sh.IsCursorInSomeGlyph();
		}

		internal override Point GetFloatiePosition()
		{
			// The popup is anchored at the bottom-left corner of the group's bounds, converted
			// from view to screen coordinates; bounds (10, 5, 80, 20) give the view point (10,
			// 25).
			Rectangle rc = _sh.XView.GetBounds(_tabGroup.XTabGroup);
			return ((Control)_sh.XView).PointToScreen(new Point(rc.X, rc.Y + rc.Height));
		}

		//---------------------------------------------------------------------
		// clipboard
		protected override void SaveElement(XmlTextWriter w)
		{
			// The marker records that a tab group follows, ahead of the group's own XML.
			XmlUtil.Write(w, "element", "TabGroup", "");
			_tabGroup.Save(w);
		}

		protected override RibbonContextualTabGroup PasteTabGroup(XmlNode nd)
		{
			C1Ribbon ribbon = (C1Ribbon)(object)_sh.XView;
			RibbonTabGroupCollection tabGroups = ribbon.ContextualTabGroups;
			// The transaction is opened before the base builds the group so that creating,
			// inserting and loading it form one Paste undo unit.
			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

			RibbonContextualTabGroup tabGroup = base.PasteTabGroup(nd);

			if (!_sh.ControlChanging("ContextualTabGroups"))
			{
				tabGroup.Dispose();
				t.Cancel();
				return null;
			}

			// Inserting at this group's index puts the pasted group just before it: with this
			// group at index 2, the new one takes 2 and this one moves to 3.
			tabGroups.Insert(tabGroups.IndexOf(_tabGroup), tabGroup);
			_sh.ControlChanged("ContextualTabGroups");
			tabGroup.Load(nd, _sh.RibbonControl);
			t.Commit();

			// An empty pasted group leaves the current tab selection unchanged.
			if (tabGroup.Tabs.Count > 0)
			{
				ribbon.SelectedTab = tabGroup.Tabs[0];
			}

			_sh.ResetGlyphs();

			return tabGroup;
		}

		protected override RibbonTab PasteTab(XmlNode nd)
		{
			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
			RibbonTab tab = base.PasteTab(nd);

			PropertyDescriptor pd = TypeDescriptor.GetProperties(_tabGroup)["Tabs"];
			if (!_sh.Changing(_tabGroup, pd))
			{
				tab.Dispose();
				t.Cancel();
				return null;
			}

			// Pasted tabs are appended to the end of this group, unlike pasted groups, which go
			// before it.
			_tabGroup.Tabs.Add(tab);
			_sh.Changed(_tabGroup, pd);
			tab.Load(nd, _sh.RibbonControl);
			t.Commit();

			C1Ribbon ribbon = (C1Ribbon)(object)_sh.XView;
			ribbon.SelectedTab = tab;

			_sh.ResetGlyphs();

			return tab;
		}

		protected override RibbonItem PasteItem(XmlNode nd)
		{
			// Loose items are not pasted into a tab group; null is the same result the
			// refused-change paths return.
			return null;
		}

		protected override void DeleteElement()
		{
			// Selection is emptied and the selected tab captured before the group is removed,
			// because the ownership check below needs that tab.
			_sh.SelectionService.SetSelectedComponents(new IComponent[] { }, SelectionTypes.Replace);
			C1Ribbon ribbon = (C1Ribbon)(object)_sh.XView;
			RibbonTab tab = ribbon.SelectedTab;

			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);
			if (!_sh.ControlChanging("ContextualTabGroups"))
			{
				t.Cancel();
				return;
			}

			try
			{
				ribbon.ContextualTabGroups.Remove(_tabGroup);

				// Only when the selected tab belonged to the removed group does selection move to
				// the first visible tab; the casts make this a reference comparison.
				if (tab != null && (object)((IRibbonItem)tab).Owner == (object)_tabGroup)
				{
					ribbon.SelectFirstVisibleTab(null);
				}

				_sh.ControlChanged("ContextualTabGroups");
				_sh.SmartClear(_tabGroup);
				_tabGroup.Dispose();
				t.Commit();
			}
			catch
			{
				// Any exception from removal or disposal is swallowed after cancelling, and the
				// glyph reset below still runs.
				t.Cancel();
			}

			_sh.ResetGlyphs();
		}

		//---------------------------------------------------------------------
		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			AddClipboardCommands(false);

			ToolStripMenuItem addTabMenuItem = new ToolStripMenuItem();
			addTabMenuItem.Image = ImageUtil.RibbonTab;
			addTabMenuItem.Click += new EventHandler(addTabMenuItem_Click);
			addTabMenuItem.Text = DesignStrings.MiscStrings.AddTab;
			// Clipboard commands come from the base; the Add Tab entry and its separator are
			// inserted at positions 0 and 1 so they sit above them.
			_actionsButton.DropDown.Items.Insert(0, addTabMenuItem);
			_actionsButton.DropDown.Items.Insert(1, new ToolStripSeparator());

			ToolStripButton textButton = new ToolStripButton();
			textButton.Image = ImageUtil.FloatieText;
			textButton.Click += new EventHandler(OnTextButtonClick);
			textButton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
			_floatie.Items.Add(textButton);

			ToolStripButton colorsButton = new ToolStripButton();
			colorsButton.Image = ImageUtil.FloatieColor;
			colorsButton.Click += new EventHandler(OnColorButtonClick);
			colorsButton.ToolTipText = DesignStrings.MiscStrings.ContextualColor;
			_floatie.Items.Add(colorsButton);
		}//CreateFloatie

		protected override void ActionDropDownOpening()
		{
			_sh.RibbonDesigner.CloseFloatieForm();
			// Paste is enabled only while the clipboard holds data in the ribbon's own format.
			_paste.Enabled = false;
			if (Clipboard.ContainsData(C1RibbonFormat))
			{
				_paste.Enabled = true;
			}
			_sh.RibbonDesigner.DropDownVisible = true;
		}

		//---------------------------------------------------------------------
		private void addTabMenuItem_Click(object sender, EventArgs e)
		{
			// Adds a new tab to this group with one new group inside it, then selects the tab; a
			// refused change to Tabs cancels the step before anything is created.
			C1Ribbon ribbon = (C1Ribbon)(object)_sh.XView;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_tabGroup)["Tabs"];

			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddTab);

			if (!_sh.Changing(_tabGroup, pd))
			{
				t.Cancel();
				return;
			}

			RibbonTab tab = new RibbonTab();
			tab.InitializeNew();
			_tabGroup.Tabs.Add(tab);
			_sh.Changed(_tabGroup, pd);

			RibbonGroup group = new RibbonGroup();
			group.InitializeNew();

			pd = TypeDescriptor.GetProperties(tab)["Groups"];
			_sh.Changing(tab, pd);
			tab.Groups.Add(group);
			_sh.Changed(tab, pd);
			t.Commit();

			ribbon.UpdateState(false, true);
			ribbon.SelectedTab = tab;
			_sh.ResetGlyphs();
		}

		private void OnTextButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new TabGroupTextFloatieForm(_tabGroup));
		}

		private void OnColorButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new ColorsFloatieForm(_tabGroup));
		}
	}
}
