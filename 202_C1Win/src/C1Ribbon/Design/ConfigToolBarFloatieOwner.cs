/*
 * Supplies the design-time popup floatie for a ribbon config toolbar. The designer can add ribbon
 * items of a fixed set of types to the toolbar's Items collection or open a misc settings form.
 * CreateFloatie assembles the popup with an actions drop-down whose entries each create one item
 * and route it to AddItem. InitFloatie stores the Items property descriptor that AddItem later
 * passes to the Changing and Changed notifications, so it has to run before any add. Each add is
 * wrapped in a designer transaction that is committed on success and cancelled when the change is
 * refused.
 */
using System;
using C1.Framework;
using C1.Util.Design.Floaties;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// Answers the floatie framework's queries about the edited element, cursor position and popup
	/// placement for one config toolbar, fixed at construction.
	/// </summary>
	internal class ConfigToolBarFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// Toolbar that receives added items and that the misc form edits; set only in the
		/// constructor.
		/// </summary>
		RibbonConfigToolBar _configToolBar;
		/// <summary>
		/// Items property descriptor cached by InitFloatie; AddItem hands it to the change
		/// notifications to name the modified property.
		/// </summary>
		PropertyDescriptor _pd;

		internal ConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar)
		{
			_configToolBar = configToolBar;
			// Hit testing on the toolbar element is disabled once an owner exists; cursor
			// containment is judged through the config toolbar glyph in IsCursorInsideElement.
			_configToolBar.XRibbonElement.HitTestable = false;
		}

		/// <summary>
		/// Exposes the XRibbonElement the constructor made non-hit-testable.
		/// </summary>
		internal override Element Element
		{
			get
			{
				return _configToolBar.XRibbonElement;
			}
		}

		/// <summary>
		/// The toolbar itself cannot be copied, pasted or deleted through this owner; all three
		/// checks return false.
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

		/// <summary>
		/// Requires, in this order, a non-null config toolbar glyph, a toolbar not yet disposed,
		/// the glyph targeting this toolbar, the toolbar being selected and the cursor inside the
		/// glyph. Short-circuit evaluation prevents touching a null glyph.
		/// </summary>
		internal override bool IsCursorInsideElement()
		{
			var configToolBarGlyph = _sh.ConfigToolBarGlyph;
			return configToolBarGlyph != null && !_configToolBar._disposed &&
				   configToolBarGlyph.Current == _configToolBar && _sh.IsSelected(_configToolBar) && _sh.IsCursorInGlyph(configToolBarGlyph);
		}

		/// <summary>
		/// Places the popup just below the glyph's left edge: for a view rect at X 5, Y 40, height
		/// 20, the point (5, 60) is passed to PointToScreen.
		/// </summary>
		internal override System.Drawing.Point GetFloatiePosition()
		{
			System.Drawing.Rectangle rect = _sh.GetConfigToolBarGlyphRect(_configToolBar, false);
			return _sh.XView.PointToScreen(new System.Drawing.Point(rect.X, rect.Y + rect.Height));
		}

		internal override void CreateFloatie()
		{
			this._floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
			// The base handler reacts to the floatie's help visibility changes.
			this._floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			// Creates _actionsButton, which the following entries are appended to, so it must come
			// first.
			this.CreateActionsButton();

			// Every block repeats image, click handler, localized text and append; reordering the
			// blocks reorders the drop-down.
			ToolStripMenuItem addButtonMenuItem = new ToolStripMenuItem();
			addButtonMenuItem.Image = ImageUtil.RibbonButton;
			addButtonMenuItem.Click += new EventHandler(this.addButtonMenuItem_Click);
			addButtonMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(addButtonMenuItem);

			ToolStripMenuItem addCheckBoxMenuItem = new ToolStripMenuItem();
			addCheckBoxMenuItem.Image = ImageUtil.RibbonCheckBox;
			addCheckBoxMenuItem.Click += new EventHandler(this.addCheckBoxMenuItem_Click);
			addCheckBoxMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddCheckBox;
			_actionsButton.DropDown.Items.Add(addCheckBoxMenuItem);

			ToolStripMenuItem addColorPickerMenuItem = new ToolStripMenuItem();
			addColorPickerMenuItem.Image = ImageUtil.RibbonColorPicker;
			addColorPickerMenuItem.Click += new EventHandler(this.addColorPickerMenuItem_Click);
			addColorPickerMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(addColorPickerMenuItem);

			ToolStripMenuItem addComboBoxMenuItem = new ToolStripMenuItem();
			addComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
			addComboBoxMenuItem.Click += new EventHandler(this.addComboBoxMenuItem_Click);
			addComboBoxMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(addComboBoxMenuItem);

			ToolStripMenuItem addDatePickerMenuItem = new ToolStripMenuItem();
			addDatePickerMenuItem.Image = ImageUtil.RibbonDatePicker;
			addDatePickerMenuItem.Click += new EventHandler(this.addDatePickerMenuItem_Click);
			addDatePickerMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(addDatePickerMenuItem);

			ToolStripMenuItem addFontComboBoxMenuItem = new ToolStripMenuItem();
			// Shares the combo box image, while its handler adds a RibbonFontComboBox.
			addFontComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
			addFontComboBoxMenuItem.Click += new EventHandler(this.addFontComboBoxMenuItem_Click);
			addFontComboBoxMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(addFontComboBoxMenuItem);

			ToolStripMenuItem addGalleryMenuItem = new ToolStripMenuItem();
			addGalleryMenuItem.Image = ImageUtil.RibbonGallery;
			addGalleryMenuItem.Click += new EventHandler(this.addGalleryMenuItem_Click);
			addGalleryMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(addGalleryMenuItem);

			ToolStripMenuItem addLabelMenuItem = new ToolStripMenuItem();
			addLabelMenuItem.Image = ImageUtil.RibbonLabel;
			addLabelMenuItem.Click += new EventHandler(this.addLabelMenuItem_Click);
			addLabelMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddLabel;
			_actionsButton.DropDown.Items.Add(addLabelMenuItem);

			ToolStripMenuItem addMenuMenuItem = new ToolStripMenuItem();
			addMenuMenuItem.Image = ImageUtil.RibbonMenu;
			addMenuMenuItem.Click += new EventHandler(this.addMenuMenuItem_Click);
			addMenuMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(addMenuMenuItem);

			ToolStripMenuItem addNumericBoxMenuItem = new ToolStripMenuItem();
			addNumericBoxMenuItem.Image = ImageUtil.RibbonNumericBox;
			addNumericBoxMenuItem.Click += new EventHandler(this.addNumericBoxMenuItem_Click);
			addNumericBoxMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(addNumericBoxMenuItem);

			ToolStripMenuItem addProgressBarMenuItem = new ToolStripMenuItem();
			addProgressBarMenuItem.Image = ImageUtil.RibbonProgressBar;
			addProgressBarMenuItem.Click += new EventHandler(this.addProgressBarMenuItem_Click);
			addProgressBarMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddProgressBar;
			_actionsButton.DropDown.Items.Add(addProgressBarMenuItem);

			ToolStripMenuItem addSeparatorMenuItem = new ToolStripMenuItem();
			addSeparatorMenuItem.Image = ImageUtil.RibbonSeparator;
			addSeparatorMenuItem.Click += new EventHandler(this.addSeparatorMenuItem_Click);
			addSeparatorMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(addSeparatorMenuItem);

			ToolStripMenuItem addSplitButtonMenuItem = new ToolStripMenuItem();
			addSplitButtonMenuItem.Image = ImageUtil.RibbonSplitButton;
			addSplitButtonMenuItem.Click += new EventHandler(this.addSplitButtonMenuItem_Click);
			addSplitButtonMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(addSplitButtonMenuItem);

			ToolStripMenuItem addTextBoxMenuItem = new ToolStripMenuItem();
			addTextBoxMenuItem.Image = ImageUtil.RibbonTextBox;
			addTextBoxMenuItem.Click += new EventHandler(this.addTextBoxMenuItem_Click);
			addTextBoxMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddTextBox;
			_actionsButton.DropDown.Items.Add(addTextBoxMenuItem);

			ToolStripMenuItem addTimePickerMenuItem = new ToolStripMenuItem();
			addTimePickerMenuItem.Image = ImageUtil.RibbonTimePicker;
			addTimePickerMenuItem.Click += new EventHandler(this.addTimePickerMenuItem_Click);
			addTimePickerMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(addTimePickerMenuItem);

			ToolStripMenuItem addToggleButtonMenuItem = new ToolStripMenuItem();
			addToggleButtonMenuItem.Image = ImageUtil.RibbonToggleButton;
			addToggleButtonMenuItem.Click += new EventHandler(this.addToggleButtonMenuItem_Click);
			addToggleButtonMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(addToggleButtonMenuItem);

			ToolStripMenuItem addTrackBarMenuItem = new ToolStripMenuItem();
			addTrackBarMenuItem.Image = ImageUtil.RibbonTrackBar;
			addTrackBarMenuItem.Click += new EventHandler(this.addTrackBarMenuItem_Click);
			addTrackBarMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddTrackBar;
			_actionsButton.DropDown.Items.Add(addTrackBarMenuItem);

			ToolStripMenuItem addControlHostMenuItem = new ToolStripMenuItem();
			addControlHostMenuItem.Image = ImageUtil.RibbonControlHost;
			addControlHostMenuItem.Click += new EventHandler(this.addControlHostMenuItem_Click);
			addControlHostMenuItem.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddControlHost;
			_actionsButton.DropDown.Items.Add(addControlHostMenuItem);

			// Added to the floatie strip itself, beside the actions button rather than inside its
			// drop-down.
			ToolStripButton miscButton = new ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += new EventHandler(this.OnMiscButtonClick);
			miscButton.ToolTipText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(miscButton);
		}

		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
			// Fetched through _sh, so it follows base.InitFloatie.
			_pd = _sh.GetDescriptor(_configToolBar, "Items");
		}

		/// <summary>
		/// Performs one add as a designer transaction: initialize the item, request the change,
		/// append, confirm and commit. On refusal, everything is rolled back.
		/// </summary>
		void AddItem(RibbonItem item, string description)
		{
			// start the transaction
			DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(description);
			// Initialization against the Items collection happens before the change request; a
			// refused item is therefore disposed, since it never entered the collection.
			item.InitializeNew(_configToolBar.Items);
			// A false result from Changing disposes the unused item, cancels the transaction and
			// returns before the collection or the glyphs are touched.
			if (!_sh.Changing(_configToolBar, _pd))
			{
				item.Dispose();
				transaction.Cancel();
				return;
			}
			_configToolBar.Items.Add(item);
			// Notifying Changed between the Add and the Commit keeps the notification inside the
			// transaction.
			_sh.Changed(_configToolBar, _pd);
			transaction.Commit();
			// Glyph reset follows a successful commit so the designer shows the new item.
			_sh.ResetGlyphs();
		}
		/// <summary>
		/// These handlers each create a new item of one type and label the transaction with that
		/// entry's menu text.
		/// </summary>
		private void addButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonButton(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddButton);
		}

		private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonCheckBox(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddCheckBox);
		}

		private void addColorPickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonColorPicker(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddColorPicker);
		}

		private void addComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonComboBox(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddComboBox);
		}

		private void addDatePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonDatePicker(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddDatePicker);
		}

		private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddFontComboBox);
		}

		private void addGalleryMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonGallery(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddGallery);
		}

		private void addLabelMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonLabel(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddLabel);
		}

		private void addMenuMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonMenu(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddMenu);
		}

		private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonNumericBox(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddNumericBox);
		}

		private void addProgressBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonProgressBar(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddProgressBar);
		}

		private void addSeparatorMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSeparator(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddSeparator);
		}

		private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSplitButton(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddSplitButton);
		}

		private void addTextBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTextBox(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddTextBox);
		}

		private void addTimePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTimePicker(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddTimePicker);
		}

		private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonToggleButton(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddToggleButton);
		}

		private void addTrackBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTrackBar(), C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddTrackBar);
		}

		/// <summary>
		/// The dialog chooses a hosted control type; on OK its parameterless constructor is invoked
		/// through reflection and cast to RibbonItem. The dialog is disposed whether or not OK was
		/// pressed, and when item stays null no transaction is started.
		/// </summary>
		private void addControlHostMenuItem_Click(object sender, EventArgs e)
		{
			ControlHostForm cf = new ControlHostForm(_sh.DesignerHost, true);

			RibbonItem item = null;
			if (cf.ShowDialog() == DialogResult.OK)
			{
				item = (RibbonItem)cf.ConstructorInfo.Invoke(new object[] { });
			}
			cf.Dispose();
			if (item != null)
			{
				AddItem(item, C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.AddControlHost);
			}
		}
		#region MiscButton
		/// <summary>
		/// Shows a MiscsFloatieForm for this toolbar anchored to the clicked item; the as cast
		/// yields null for a sender that is not a ToolStripItem.
		/// </summary>
		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_configToolBar));
		}
		#endregion
	}
}
