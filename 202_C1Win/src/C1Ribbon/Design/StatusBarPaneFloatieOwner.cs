/*
 * Provides the design-time popup for one pane, left or right, of a C1StatusBar. Its actions
 * drop-down lists the kinds of ribbon items that can be added to that pane, and copy, paste and
 * delete are all switched off. InitFloatie looks up the property descriptor for the pane's item
 * collection. AddItem then uses that descriptor to wrap each insertion in a designer transaction
 * with Changing/Changed notifications, so the addition can be undone or refused. The popup applies
 * only while the pane glyph under the cursor belongs to this side and the status bar is among the
 * selected components.
 */
using System;
using System.ComponentModel;
using System.Collections;
using C1.Util.Design.Floaties;
using C1.Util.Localization;
using C1.Framework;
using static C1.Win.C1Ribbon.Localization.DesignStrings;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1Ribbon.Design
{
    internal class StatusBarPaneFloatieOwner : BaseFloatieOwner
    {
        private C1StatusBar _statusBar;
        /// <summary>
        /// Null until InitFloatie runs; AddItem passes it to Changing and Changed, so InitFloatie
        /// has to come before any item is added.
        /// </summary>
        private PropertyDescriptor _pd;
        /// <summary>
        /// Chooses the side consistently everywhere: the Element area, the descriptor name, the
        /// target collection, the glyph test and the glyph rectangle.
        /// </summary>
        private bool _isRightPane;

        internal StatusBarPaneFloatieOwner(C1StatusBar statusBar, bool isRightPane)
        {
            _statusBar = statusBar;
            _isRightPane = isRightPane;
        }

        internal override Element Element
        {
            get
            {
                XStatusBar xStatusBar = _statusBar.XStatusBar;
                return _isRightPane ? xStatusBar.RightPaneArea : xStatusBar.LeftPaneArea;
            }
        }

        protected override bool CanCopyElement()
        {
            // The pane area is not a copyable, pasteable or deletable element; these three
            // overrides each return false.
            return false;
        }

        protected override bool CanPasteElement()
        {
            return false;
        }

        protected override bool CanDeleteElement()
        {
            return false;
        }

        internal override bool IsCursorInsideElement()
        {
            bool isSelected = false;

            StatusBarPaneGlyph glyph = _sh.StatusBarPaneGlyph;
	        // Every condition must hold. Because of short-circuit evaluation, the disposed check
	        // on the status bar runs before the glyph's current-pane properties are read.
	        if (glyph != null &&
                !((Control)_statusBar).IsDisposed &&
                glyph.CurrentExist &&
                glyph.CurrentIsRightPane == _isRightPane &&
                _sh.IsCursorInGlyph(glyph))
	        {
                ICollection selectedComponents = _sh.SelectionService.GetSelectedComponents();
                foreach (object component in selectedComponents)
		        {
                    // Both sides are cast to object, so this is a plain reference comparison; the
                    // loop stops at the first match.
                    if ((object)(IComponent)component == (object)_statusBar)
                    {
                        isSelected = true;
                        break;
                    }
                }
	        }

            return isSelected;
        }

        internal override Point GetFloatiePosition()
        {
            Rectangle rect = _sh.GetStatusBarPaneGlyphRect(_isRightPane, false);
            // The popup's top-left is the bottom-left corner of the pane glyph's rectangle,
            // converted from view to screen coordinates.
            return ((Control)_sh.XView).PointToScreen(new Point(rect.X, rect.Y + rect.Height));
        }

        internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			// Creates _actionsButton, which every menu item below is added to, so this call has to
			// come first.
			CreateActionsButton();

			ToolStripMenuItem item;
			// Each entry creates one item kind through its own click handler; the entries appear
			// in the drop-down in the order they are added here.
			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonButton;
			item.Click += new EventHandler(addButtonMenuItem_Click);
			item.Text = MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonColorPicker;
			item.Click += new EventHandler(addColorPickerMenuItem_Click);
			item.Text = MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonComboBox;
			item.Click += new EventHandler(addComboBoxMenuItem_Click);
			item.Text = MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonDatePicker;
			item.Click += new EventHandler(addDatePickerMenuItem_Click);
			item.Text = MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			// The font combo box entry reuses the combo box image.
			item.Image = ImageUtil.RibbonComboBox;
			item.Click += new EventHandler(addFontComboBoxMenuItem_Click);
			item.Text = MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonGallery;
			item.Click += new EventHandler(addGalleryMenuItem_Click);
			item.Text = MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonLabel;
			item.Click += new EventHandler(addLabelMenuItem_Click);
			item.Text = MiscStrings.AddLabel;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonMenu;
			item.Click += new EventHandler(addMenuMenuItem_Click);
			item.Text = MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonNumericBox;
			item.Click += new EventHandler(addNumericBoxMenuItem_Click);
			item.Text = MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonProgressBar;
			item.Click += new EventHandler(addProgressBarMenuItem_Click);
			item.Text = MiscStrings.AddProgressBar;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonSeparator;
			item.Click += new EventHandler(addSeparatorMenuItem_Click);
			item.Text = MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonSplitButton;
			item.Click += new EventHandler(addSplitButtonMenuItem_Click);
			item.Text = MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonTextBox;
			item.Click += new EventHandler(addTextBoxMenuItem_Click);
			item.Text = MiscStrings.AddTextBox;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonTimePicker;
			item.Click += new EventHandler(addTimePickerMenuItem_Click);
			item.Text = MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonToggleButton;
			item.Click += new EventHandler(addToggleButtonMenuItem_Click);
			item.Text = MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonTrackBar;
			item.Click += new EventHandler(addTrackBarMenuItem_Click);
			item.Text = MiscStrings.AddTrackBar;
			_actionsButton.DropDown.Items.Add(item);

			item = new ToolStripMenuItem();
			item.Image = ImageUtil.RibbonControlHost;
			item.Click += new EventHandler(addControlHostMenuItem_Click);
			item.Text = MiscStrings.AddControlHost;
			_actionsButton.DropDown.Items.Add(item);
		}

        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            // The descriptor name follows the pane side, so change notifications name the
            // collection that AddItem actually modifies.
            _pd = _sh.GetDescriptor(_statusBar, _isRightPane ? "RightPaneItems" : "LeftPaneItems");
        }

        private void AddItem(RibbonItem item, string description)
        {
			// The description becomes the transaction's name, which is shown for undo; the menu
			// text is reused for it.
			System.ComponentModel.Design.DesignerTransaction t = _sh.DesignerHost.CreateTransaction(description);
			RibbonItemCollection items = _isRightPane ? _statusBar.RightPaneItems : _statusBar.LeftPaneItems;
			// The new item is initialized against the target collection before it is added to it.
			item.InitializeNew(items);
			// If the change is refused, the new item is disposed and the transaction cancelled, so
			// nothing reaches the pane.
			if (!_sh.Changing(_statusBar, _pd))
			{
				item.Dispose();
				t.Cancel();
				return;
			}
			items.Add(item);			
			// Changed is raised after the Add so listeners see the new contents. The transaction
			// is then committed and the glyphs rebuilt to include the new item.
			_sh.Changed(_statusBar, _pd);
			t.Commit();
			_sh.ResetGlyphs();
        }

		private void addButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonButton(), MiscStrings.AddButton);
		}

		private void addColorPickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonColorPicker(), MiscStrings.AddColorPicker);
		}

		private void addComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonComboBox(), MiscStrings.AddComboBox);
		}

		private void addDatePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonDatePicker(), MiscStrings.AddDatePicker);
		}

		private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), MiscStrings.AddFontComboBox);
		}

		private void addGalleryMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonGallery(), MiscStrings.AddGallery);
		}

		private void addLabelMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonLabel(), MiscStrings.AddLabel);
		}

		private void addMenuMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonMenu(), MiscStrings.AddMenu);
		}

		private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonNumericBox(), MiscStrings.AddNumericBox);
		}

		private void addProgressBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonProgressBar(), MiscStrings.AddProgressBar);
		}

		private void addSeparatorMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSeparator(), MiscStrings.AddSeparator);
		}

		private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSplitButton(), MiscStrings.AddSplitButton);
		}

		private void addTextBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTextBox(), MiscStrings.AddTextBox);
		}

		private void addTimePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTimePicker(), MiscStrings.AddTimePicker);
		}

		private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonToggleButton(), MiscStrings.AddToggleButton);
		}

		private void addTrackBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTrackBar(), MiscStrings.AddTrackBar);
		}

		private void addControlHostMenuItem_Click(object sender, EventArgs e)
		{
			ControlHostForm form = new ControlHostForm(_sh.DesignerHost, true);
			RibbonItem item = null;
			if (form.ShowDialog() == DialogResult.OK)
			{
				// The dialog supplies a constructor, which is invoked with no arguments; the
				// result is cast to RibbonItem.
				item = (RibbonItem)form.ConstructorInfo.Invoke(new object[] { });
			}
			// The form is disposed whether or not the user confirmed, and AddItem runs only if an
			// item was actually built.
			form.Dispose();
			if (item != null)
			{
				AddItem(item, MiscStrings.AddControlHost);
			}
		}
    }
}
