/*
 * Design-time floatie owner for the quick access toolbar. Its element is not hit-testable; whether
 * the cursor is inside is judged from the QAT glyph, and the floatie is placed below that glyph.
 * Copy, paste and delete are disabled. The floatie offers an actions drop-down that appends a new
 * item of a chosen kind to the toolbar's Items in one undoable transaction, and a misc button that
 * opens the toolbar's settings form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;
using C1.Win.C1Ribbon.Localization;
using C1.Framework;

namespace C1.Win.C1Ribbon.Design
{
	internal class QatFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// The toolbar this floatie edits; its Items receive every added item.
		/// </summary>
		private RibbonQat _qat;
		internal QatFloatieOwner(RibbonQat qat)
		{
			_qat = qat;
			// With hit testing off for the element, IsCursorInsideElement relies on the QAT glyph
			// instead.
			_qat.XRibbonElement.HitTestable = false;
		}

		internal override C1.Framework.Element Element
		{
			get
			{
				return _qat.XRibbonElement;
			}
		}

		/// <summary>
		/// Returning false from all three clipboard checks keeps the toolbar from being copied,
		/// pasted over or deleted.
		/// </summary>
		protected override bool CanCopyElement()
		{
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
			QatGlyph glyph = _sh.QatGlyph;
			// True only when a QAT glyph exists, the toolbar is not disposed, the glyph currently
			// targets this toolbar, the toolbar is selected and the cursor is over the glyph.
			return glyph != null && !_qat._disposed && glyph.Current == _qat && _sh.IsSelected(_qat) && _sh.IsCursorInGlyph(glyph);
		}

		internal override Point GetFloatiePosition()
		{
			// Bottom-left of the glyph rectangle, converted to screen coordinates, so the floatie
			// opens just below the glyph.
			Rectangle r = _sh.GetQatGlyphRect(_qat, false);
			return _sh.XView.PointToScreen(new Point(r.X, r.Y + r.Height));
		}

		internal override void CreateFloatie()
		{
			_floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
			_floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;

			// Called before the menu entries are built because they are all added to
			// _actionsButton's drop-down.
			CreateActionsButton();

			// Thirteen add commands follow, one per item type, each with its own image, caption
			// and click handler; the font combo box reuses the combo box image.
			ToolStripMenuItem buttonItem = new ToolStripMenuItem();
			buttonItem.Image = ImageUtil.RibbonButton;
			buttonItem.Click += new EventHandler(addButtonMenuItem_Click);
			buttonItem.Text = DesignStrings.MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(buttonItem);

			ToolStripMenuItem checkBoxItem = new ToolStripMenuItem();
			checkBoxItem.Image = ImageUtil.RibbonCheckBox;
			checkBoxItem.Click += new EventHandler(addCheckBoxMenuItem_Click);
			checkBoxItem.Text = DesignStrings.MiscStrings.AddCheckBox;
			_actionsButton.DropDown.Items.Add(checkBoxItem);

			ToolStripMenuItem colorPickerItem = new ToolStripMenuItem();
			colorPickerItem.Image = ImageUtil.RibbonColorPicker;
			colorPickerItem.Click += new EventHandler(addColorPickerMenuItem_Click);
			colorPickerItem.Text = DesignStrings.MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(colorPickerItem);

			ToolStripMenuItem comboBoxItem = new ToolStripMenuItem();
			comboBoxItem.Image = ImageUtil.RibbonComboBox;
			comboBoxItem.Click += new EventHandler(addComboBoxMenuItem_Click);
			comboBoxItem.Text = DesignStrings.MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(comboBoxItem);

			ToolStripMenuItem datePickerItem = new ToolStripMenuItem();
			datePickerItem.Image = ImageUtil.RibbonDatePicker;
			datePickerItem.Click += new EventHandler(addDatePickerMenuItem_Click);
			datePickerItem.Text = DesignStrings.MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(datePickerItem);

			ToolStripMenuItem fontComboBoxItem = new ToolStripMenuItem();
			fontComboBoxItem.Image = ImageUtil.RibbonComboBox;
			fontComboBoxItem.Click += new EventHandler(addFontComboBoxMenuItem_Click);
			fontComboBoxItem.Text = DesignStrings.MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(fontComboBoxItem);

			ToolStripMenuItem galleryItem = new ToolStripMenuItem();
			galleryItem.Image = ImageUtil.RibbonGallery;
			galleryItem.Click += new EventHandler(addGalleryMenuItem_Click);
			galleryItem.Text = DesignStrings.MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(galleryItem);

			ToolStripMenuItem menuItem = new ToolStripMenuItem();
			menuItem.Image = ImageUtil.RibbonMenu;
			menuItem.Click += new EventHandler(addMenuMenuItem_Click);
			menuItem.Text = DesignStrings.MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(menuItem);

			ToolStripMenuItem numericBoxItem = new ToolStripMenuItem();
			numericBoxItem.Image = ImageUtil.RibbonNumericBox;
			numericBoxItem.Click += new EventHandler(addNumericBoxMenuItem_Click);
			numericBoxItem.Text = DesignStrings.MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(numericBoxItem);

			ToolStripMenuItem separatorItem = new ToolStripMenuItem();
			separatorItem.Image = ImageUtil.RibbonSeparator;
			separatorItem.Click += new EventHandler(addSeparatorMenuItem_Click);
			separatorItem.Text = DesignStrings.MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(separatorItem);

			ToolStripMenuItem splitButtonItem = new ToolStripMenuItem();
			splitButtonItem.Image = ImageUtil.RibbonSplitButton;
			splitButtonItem.Click += new EventHandler(addSplitButtonMenuItem_Click);
			splitButtonItem.Text = DesignStrings.MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(splitButtonItem);

			ToolStripMenuItem timePickerItem = new ToolStripMenuItem();
			timePickerItem.Image = ImageUtil.RibbonTimePicker;
			timePickerItem.Click += new EventHandler(addTimePickerMenuItem_Click);
			timePickerItem.Text = DesignStrings.MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(timePickerItem);

			ToolStripMenuItem toggleButtonItem = new ToolStripMenuItem();
			toggleButtonItem.Image = ImageUtil.RibbonToggleButton;
			toggleButtonItem.Click += new EventHandler(addToggleButtonMenuItem_Click);
			toggleButtonItem.Text = DesignStrings.MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(toggleButtonItem);

			// The misc button sits directly on the floatie, outside the actions drop-down.
			ToolStripButton miscButton = new ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += new EventHandler(OnMiscButtonClick);
			miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(miscButton);
		}

		/// <summary>
		/// Adds nothing beyond the base initialization.
		/// </summary>
		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
		}

		#region Event handlers

		/// <summary>
		/// Opens an undo unit named by description, lets the item initialize itself against the
		/// toolbar's collection before it is added, commits, then resets glyphs to reflect the
		/// changed toolbar.
		/// </summary>
		private void AddItem(RibbonItem item, string description)
		{
			DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(description);
			item.InitializeNew(_qat.Items);
			_qat.Items.Add(item);
			transaction.Commit();
			_sh.ResetGlyphs();
		}

		/// <summary>
		/// Each handler creates a fresh item of its type and uses the matching menu caption as the
		/// undo description.
		/// </summary>
		private void addButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
		}

		private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonCheckBox(), DesignStrings.MiscStrings.AddCheckBox);
		}

		private void addColorPickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonColorPicker(), DesignStrings.MiscStrings.AddColorPicker);
		}

		private void addComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonComboBox(), DesignStrings.MiscStrings.AddComboBox);
		}

		private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
		}

		private void addDatePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
		}

		private void addGalleryMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
		}

		private void addMenuMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
		}

		private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
		}

		private void addSeparatorMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
		}

		private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
		}

		private void addTimePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
		}

		private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
		}		

		/// <summary>
		/// Opens the toolbar's own settings form, anchored to the clicked button.
		/// </summary>
		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new QatFloatieForm(_qat));
		}
		#endregion
	}
}
