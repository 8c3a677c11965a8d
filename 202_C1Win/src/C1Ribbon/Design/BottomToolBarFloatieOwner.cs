/*
 * Provides the design-time popup floatie for a ribbon bottom toolbar. It lets the designer append
 * any of a fixed list of ribbon item kinds to the toolbar's Items collection, or open a misc
 * settings form. CreateFloatie builds the popup and an actions drop-down, and each entry's click
 * handler creates one new item and hands it to AddItem. InitFloatie caches the Items property
 * descriptor after the base call, and AddItem passes that cached value to the change
 * notifications, so adds are expected only after InitFloatie has run. Every add runs inside a
 * designer transaction, which is cancelled when the change is refused.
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
	/// The floatie framework asks this owner for the edited element, whether the cursor is over it
	/// and where to place the popup; each instance is bound to the single toolbar given to its
	/// constructor.
	/// </summary>
	internal class BottomToolBarFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// Target of every add and of the misc settings form; assigned once in the constructor.
		/// </summary>
		RibbonBottomToolBar _bottomToolBar;
		/// <summary>
		/// Descriptor of the toolbar's Items property, filled by InitFloatie and passed to Changing
		/// and Changed so the designer knows which property an add modifies.
		/// </summary>
		PropertyDescriptor _pd;

		internal BottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar)
		{
			_bottomToolBar = bottomToolBar;
			// The toolbar element stops taking hit tests as soon as an owner exists;
			// IsCursorInsideElement decides cursor containment through the toolbar glyph instead.
			_bottomToolBar.XRibbonElement.HitTestable = false;
		}

		/// <summary>
		/// Returns the same XRibbonElement whose hit testing the constructor switched off.
		/// </summary>
		internal override Element Element
		{
			get
			{
				return _bottomToolBar.XRibbonElement;
			}
		}

		/// <summary>
		/// Copy, paste and delete are all refused for the toolbar itself; the floatie only adds
		/// items into it.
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
		/// True only when all five checks pass: a bottom toolbar glyph exists, this toolbar is not
		/// disposed, the glyph currently targets this toolbar, the toolbar is selected and the
		/// cursor lies inside the glyph. The &amp;&amp; chain stops at the first false, so a null
		/// glyph is never dereferenced.
		/// </summary>
		internal override bool IsCursorInsideElement()
		{
			var bottomToolBarGlyph = _sh.BottomToolBarGlyph;
			return bottomToolBarGlyph != null && !_bottomToolBar._disposed &&
				   bottomToolBarGlyph.Current == _bottomToolBar && _sh.IsSelected(_bottomToolBar) && _sh.IsCursorInGlyph(bottomToolBarGlyph);
		}

		/// <summary>
		/// Anchors the floatie at the bottom-left corner of the toolbar glyph, converted from view
		/// to screen coordinates; a glyph rect at X 10, Y 200 with height 24 gives the view point
		/// (10, 224) before PointToScreen.
		/// </summary>
		internal override System.Drawing.Point GetFloatiePosition()
		{
			System.Drawing.Rectangle rect = _sh.GetBottomToolBarGlyphRect(_bottomToolBar, false);
			return _sh.XView.PointToScreen(new System.Drawing.Point(rect.X, rect.Y + rect.Height));
		}

		internal override void CreateFloatie()
		{
			this._floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
			// Help visibility changes are routed to the base class handler.
			this._floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			// Must run before the entries below, because each one is appended to
			// _actionsButton.DropDown.
			this.CreateActionsButton();

			// Each block sets image, click handler and localized text, then appends, so the
			// drop-down order is the order of these blocks.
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
			// This entry reuses the combo box image, but its handler creates a RibbonFontComboBox.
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

			// The misc button goes directly on the floatie strip, not into the actions drop-down.
			ToolStripButton miscButton = new ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += new EventHandler(this.OnMiscButtonClick);
			miscButton.ToolTipText = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(miscButton);
		}

		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
			// Read after base.InitFloatie because the lookup goes through _sh.
			_pd = _sh.GetDescriptor(_bottomToolBar, "Items");
		}

		/// <summary>
		/// Adds one new item as a single designer transaction: the item is initialized, the change
		/// is announced, the item is appended, the change is confirmed and the transaction is
		/// committed. If the change is refused, nothing is added.
		/// </summary>
		void AddItem(RibbonItem item, string description)
		{
            // start the transaction
            DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(description);
		    // The item is initialized against the Items collection before the change is announced,
		    // so on refusal it is disposed here because it was never added.
		    item.InitializeNew(_bottomToolBar.Items);
            // When Changing returns false, the item is disposed and the transaction cancelled
            // before anything is added, and the glyphs are left untouched.
            if (!_sh.Changing(_bottomToolBar, _pd))
            {
                item.Dispose();
                transaction.Cancel();
                return;
            }
			_bottomToolBar.Items.Add(item);
            // Changed comes after the collection is modified and before Commit, so the
            // notification falls inside the transaction.
            _sh.Changed(_bottomToolBar, _pd);
			transaction.Commit();
			// Glyphs are rebuilt only after a committed add so they reflect the new item.
			_sh.ResetGlyphs();
		}
		/// <summary>
		/// Each simple handler builds a fresh item of one type and reuses that entry's menu text as
		/// the transaction description.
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
		/// Lets the designer pick a hosted control type. On OK the type's parameterless constructor
		/// is invoked by reflection and the result cast to RibbonItem. The dialog is disposed in
		/// both outcomes, and a cancel leaves item null, so nothing is added.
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
		/// Opens a MiscsFloatieForm for this toolbar, anchored to the clicked button; sender is
		/// cast with as, so a non-ToolStripItem sender passes null.
		/// </summary>
		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_bottomToolBar));
		}
		#endregion
	}
}
