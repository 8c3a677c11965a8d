/*
 * Supplies the design-time popup toolbar for a ribbon toolbar whose element is made
 * non-hit-testable, so hovering is judged against the toolbar glyph. Its actions menu lists one
 * entry per item kind after the base clipboard commands. Each entry's handler hands a new item to
 * AddItem, which runs the shared sequence of transaction, change notification and append. The
 * control-host entry first asks for a type through a dialog and adds nothing unless it closes with
 * OK. InitFloatie caches the Items descriptor that AddItem needs, so it must run before any add
 * handler fires.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Windows.Design;
using C1.Util.Localization;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
	internal class ToolBarFloatieOwner : ItemFloatieOwner
	{
		/// <summary>
		/// The toolbar this owner edits; fixed by the constructor.
		/// </summary>
		RibbonToolBar _toolBar;
		/// <summary>
		/// Descriptor of the toolbar's Items property, filled by InitFloatie and used by every
		/// AddItem call.
		/// </summary>
		PropertyDescriptor _pd;

		//---------------------------------------------------------------------
		internal ToolBarFloatieOwner(RibbonToolBar toolBar)
			: base(toolBar)
		{
			// Hit testing is switched off on the toolbar's element; IsCursorInsideElement checks
			// the toolbar glyph instead.
			_toolBar = toolBar;
			((Element)_toolBar.XRibbonElement).HitTestable = false;
		}

		//---------------------------------------------------------------------
		internal override bool IsCursorInsideElement()
		{
			ToolBarGlyph glyph = _sh.ToolBarGlyph;
			// Each condition must hold: a glyph exists and currently tracks this toolbar, the
			// toolbar is selected and not disposed, and the cursor is inside that glyph.
			return (glyph != null) && (!_toolBar._disposed)
				&& ((object)glyph.Current == (object)_toolBar)
				&& _sh.IsSelected(_toolBar)
				&& _sh.IsCursorInGlyph(glyph);
		}

		internal override Point GetFloatiePosition()
		{
			// The popup sits under the glyph's rectangle, converted from view to screen
			// coordinates; a rectangle (4, 8, 60, 22) gives the view point (4, 30).
			Rectangle rc = _sh.GetToolBarGlyphRect(_toolBar, false);
			return ((Control)_sh.XView).PointToScreen(new Point(rc.X, rc.Y + rc.Height));
		}

		internal override void CreateFloatie()
		{
			// The popup is created and its help-visibility event wired before the base adds
			// clipboard commands to the actions button.
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			AddClipboardCommands(false);

			// The separator divides the clipboard commands added by the base from the add-item
			// entries that follow.
			_actionsButton.DropDown.Items.Add(new ToolStripSeparator());

			// Entries are appended in the order written here, which is the order they appear in
			// the drop-down.
			ToolStripMenuItem addButtonMenuItem = new ToolStripMenuItem();
			addButtonMenuItem.Image = ImageUtil.RibbonButton;
			addButtonMenuItem.Click += new EventHandler(addButtonMenuItem_Click);
			addButtonMenuItem.Text = DesignStrings.MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(addButtonMenuItem);

			ToolStripMenuItem addCheckBoxMenuItem = new ToolStripMenuItem();
			addCheckBoxMenuItem.Image = ImageUtil.RibbonCheckBox;
			addCheckBoxMenuItem.Click += new EventHandler(addCheckBoxMenuItem_Click);
			addCheckBoxMenuItem.Text = DesignStrings.MiscStrings.AddCheckBox;
			_actionsButton.DropDown.Items.Add(addCheckBoxMenuItem);

			ToolStripMenuItem addColorPickerMenuItem = new ToolStripMenuItem();
			addColorPickerMenuItem.Image = ImageUtil.RibbonColorPicker;
			addColorPickerMenuItem.Click += new EventHandler(addColorPickerMenuItem_Click);
			addColorPickerMenuItem.Text = DesignStrings.MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(addColorPickerMenuItem);

			ToolStripMenuItem addComboBoxMenuItem = new ToolStripMenuItem();
			addComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
			addComboBoxMenuItem.Click += new EventHandler(addComboBoxMenuItem_Click);
			addComboBoxMenuItem.Text = DesignStrings.MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(addComboBoxMenuItem);

			ToolStripMenuItem addDatePickerMenuItem = new ToolStripMenuItem();
			addDatePickerMenuItem.Image = ImageUtil.RibbonDatePicker;
			addDatePickerMenuItem.Click += new EventHandler(addDatePickerMenuItem_Click);
			addDatePickerMenuItem.Text = DesignStrings.MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(addDatePickerMenuItem);

			// The font combo box entry reuses the combo box image.
			ToolStripMenuItem addFontComboBoxMenuItem = new ToolStripMenuItem();
			addFontComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
			addFontComboBoxMenuItem.Click += new EventHandler(addFontComboBoxMenuItem_Click);
			addFontComboBoxMenuItem.Text = DesignStrings.MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(addFontComboBoxMenuItem);

			ToolStripMenuItem addGalleryMenuItem = new ToolStripMenuItem();
			addGalleryMenuItem.Image = ImageUtil.RibbonGallery;
			addGalleryMenuItem.Click += new EventHandler(addGalleryMenuItem_Click);
			addGalleryMenuItem.Text = DesignStrings.MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(addGalleryMenuItem);

			ToolStripMenuItem addLabelMenuItem = new ToolStripMenuItem();
			addLabelMenuItem.Image = ImageUtil.RibbonLabel;
			addLabelMenuItem.Click += new EventHandler(addLabelMenuItem_Click);
			addLabelMenuItem.Text = DesignStrings.MiscStrings.AddLabel;
			_actionsButton.DropDown.Items.Add(addLabelMenuItem);

			ToolStripMenuItem addMenuMenuItem = new ToolStripMenuItem();
			addMenuMenuItem.Image = ImageUtil.RibbonMenu;
			addMenuMenuItem.Click += new EventHandler(addMenuMenuItem_Click);
			addMenuMenuItem.Text = DesignStrings.MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(addMenuMenuItem);

			ToolStripMenuItem addNumericBoxMenuItem = new ToolStripMenuItem();
			addNumericBoxMenuItem.Image = ImageUtil.RibbonNumericBox;
			addNumericBoxMenuItem.Click += new EventHandler(addNumericBoxMenuItem_Click);
			addNumericBoxMenuItem.Text = DesignStrings.MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(addNumericBoxMenuItem);

			ToolStripMenuItem addProgressBarMenuItem = new ToolStripMenuItem();
			addProgressBarMenuItem.Image = ImageUtil.RibbonProgressBar;
			addProgressBarMenuItem.Click += new EventHandler(addProgressBarMenuItem_Click);
			addProgressBarMenuItem.Text = DesignStrings.MiscStrings.AddProgressBar;
			_actionsButton.DropDown.Items.Add(addProgressBarMenuItem);

			ToolStripMenuItem addSeparatorMenuItem = new ToolStripMenuItem();
			addSeparatorMenuItem.Image = ImageUtil.RibbonSeparator;
			addSeparatorMenuItem.Click += new EventHandler(addSeparatorMenuItem_Click);
			addSeparatorMenuItem.Text = DesignStrings.MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(addSeparatorMenuItem);

			ToolStripMenuItem addSplitButtonMenuItem = new ToolStripMenuItem();
			addSplitButtonMenuItem.Image = ImageUtil.RibbonSplitButton;
			addSplitButtonMenuItem.Click += new EventHandler(addSplitButtonMenuItem_Click);
			addSplitButtonMenuItem.Text = DesignStrings.MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(addSplitButtonMenuItem);

			ToolStripMenuItem addTextBoxMenuItem = new ToolStripMenuItem();
			addTextBoxMenuItem.Image = ImageUtil.RibbonTextBox;
			addTextBoxMenuItem.Click += new EventHandler(addTextBoxMenuItem_Click);
			addTextBoxMenuItem.Text = DesignStrings.MiscStrings.AddTextBox;
			_actionsButton.DropDown.Items.Add(addTextBoxMenuItem);

			ToolStripMenuItem addTimePickerMenuItem = new ToolStripMenuItem();
			addTimePickerMenuItem.Image = ImageUtil.RibbonTimePicker;
			addTimePickerMenuItem.Click += new EventHandler(addTimePickerMenuItem_Click);
			addTimePickerMenuItem.Text = DesignStrings.MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(addTimePickerMenuItem);

			ToolStripMenuItem addToggleButtonMenuItem = new ToolStripMenuItem();
			addToggleButtonMenuItem.Image = ImageUtil.RibbonToggleButton;
			addToggleButtonMenuItem.Click += new EventHandler(addToggleButtonMenuItem_Click);
			addToggleButtonMenuItem.Text = DesignStrings.MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(addToggleButtonMenuItem);

			ToolStripMenuItem addTrackBarMenuItem = new ToolStripMenuItem();
			addTrackBarMenuItem.Image = ImageUtil.RibbonTrackBar;
			addTrackBarMenuItem.Click += new EventHandler(addTrackBarMenuItem_Click);
			addTrackBarMenuItem.Text = DesignStrings.MiscStrings.AddTrackBar;
			_actionsButton.DropDown.Items.Add(addTrackBarMenuItem);
			
			// Unlike the other entries, the control host entry opens a type-picking dialog before
			// anything is added.
			ToolStripMenuItem addControlHostMenuItem = new ToolStripMenuItem();
			addControlHostMenuItem.Image = ImageUtil.RibbonControlHost;
			addControlHostMenuItem.Click += new EventHandler(addControlHostMenuItem_Click);
			addControlHostMenuItem.Text = DesignStrings.MiscStrings.AddControlHost;
			_actionsButton.DropDown.Items.Add(addControlHostMenuItem);

			// A single misc-settings button goes on the floatie itself rather than into the
			// actions menu.
			ToolStripButton miscButton = new ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += new EventHandler(OnMiscButtonClick);
			miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(miscButton);
		}

		internal override void InitFloatie(ServiceHolder sh)
		{
			// Base initialization runs first so that _sh is available before the descriptor is
			// looked up through it.
			base.InitFloatie(sh);

			_pd = _sh.GetDescriptor(_toolBar, "Items");
		}

		//---------------------------------------------------------------------
		private void AddItem(RibbonItem item, string description)
		{
			// The transaction is opened before the item is initialized; its description, the same
			// string as the menu text, names the undo step.
			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(description);

			// The item is initialized against the Items collection before it is added, so a
			// refused change below must dispose it.
			item.InitializeNew(_toolBar.Items);

			// If the change is refused, the new item is disposed and the transaction cancelled, so
			// nothing reaches the toolbar or the undo history.
			if (!_sh.Changing(_toolBar, _pd))
			{
				item.Dispose();
				t.Cancel();
				return;
			}

			// Items go to the end of the toolbar; Changed fires only once the collection holds the
			// new item, and glyphs are reset last so the adorners include it.
			_toolBar.Items.Add(item);

			_sh.Changed(_toolBar, _pd);
			t.Commit();
			_sh.ResetGlyphs();
		}
		
		private void addButtonMenuItem_Click(object sender, EventArgs e)
		{
			// Each of these handlers builds a fresh item of one kind and passes it to AddItem with
			// the matching undo description.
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

		private void addDatePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
		}

		private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
		}

		private void addGalleryMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
		}

		private void addLabelMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonLabel(), DesignStrings.MiscStrings.AddLabel);
		}

		private void addMenuMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
		}

		private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
		}

		private void addProgressBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonProgressBar(), DesignStrings.MiscStrings.AddProgressBar);
		}

		private void addSeparatorMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
		}

		private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
		}

		private void addTextBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTextBox(), DesignStrings.MiscStrings.AddTextBox);
		}

		private void addTimePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
		}

		private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
		{
			// This builds the same kind of item as the toggle-group floatie does, but through the
			// shared AddItem path.
			AddItem(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
		}

		private void addTrackBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
		}

		private void addControlHostMenuItem_Click(object sender, EventArgs e)
		{
			// The dialog is created with the designer host; on OK its chosen constructor is
			// invoked with no arguments and the result is cast to RibbonItem.
			ControlHostForm ctrlHostForm = new ControlHostForm(_sh.DesignerHost, true);
			RibbonItem item = null;
			if (ctrlHostForm.ShowDialog() == DialogResult.OK)
			{
				item = (RibbonItem)ctrlHostForm.ConstructorInfo.Invoke(
					new object[] { });
			}
			// The form is disposed whether or not a type was chosen; any result other than OK
			// leaves item null, and nothing is added.
			ctrlHostForm.Dispose();

			if (item != null)
			{
				AddItem(item, DesignStrings.MiscStrings.AddControlHost);
			}
		}

		private void OnMiscButtonClick(object sender, System.EventArgs e)
		{
			// Opens the misc settings form for this toolbar, anchored to the clicked floatie
			// button.
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new MiscsFloatieForm(_toolBar));
		}
	}
}
