 /*
  * Supplies the design-time floatie for a ribbon's top toolbar: a popup whose actions drop-down
  * adds new ribbon items of many kinds, plus a button that opens a settings form. The constructor
  * stores the toolbar and turns off hit testing on its element. InitFloatie must run before any
  * item is added, because it caches the "Items" property descriptor that AddItem passes to the
  * change notifications. CreateFloatie wires each menu entry to a handler that builds one item
  * type and passes it to AddItem, which wraps the insertion in a designer transaction. Copy, paste
  * and delete are refused for this element.
  */
 using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Design;
using C1.Util.Design.Floaties;
using static C1.Win.C1Ribbon.Localization.DesignStrings;

namespace C1.Win.C1Ribbon.Design
{
    /// <summary>
    /// Floatie owner bound to a single RibbonTopToolBar, with the designer services reached through
    /// the inherited _sh holder.
    /// </summary>
    internal class TopToolBarFloatieOwner : BaseFloatieOwner
    {
        /// <summary>
        /// Toolbar this floatie edits; it is set once in the constructor and every handler adds to
        /// its Items collection.
        /// </summary>
        private RibbonTopToolBar _topToolBar;
        /// <summary>
        /// Descriptor of the toolbar's "Items" property. It is assigned in InitFloatie and stays
        /// null until then, so AddItem relies on InitFloatie having run first.
        /// </summary>
        private PropertyDescriptor _pd;

        internal TopToolBarFloatieOwner(RibbonTopToolBar topToolBar)
        {
            _topToolBar = topToolBar;
            // The element is marked not hit-testable as soon as the owner is created, and nothing
            // in this class sets it back.
            _topToolBar.XRibbonElement.HitTestable = false;
        }

        /// <summary>
        /// Returns the same element whose hit testing was switched off in the constructor.
        /// </summary>
        internal override C1.Framework.Element Element { get { return _topToolBar.XRibbonElement; } }

        /// <summary>
        /// Copy, paste and delete all return false, so the floatie offers none of these for the top
        /// toolbar.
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
        /// Each condition must hold. The glyph is checked for null first, so Current is never read
        /// from a missing glyph. A disposed toolbar, a glyph showing another toolbar, or an
        /// unselected toolbar all give false before the cursor test runs.
        /// </summary>
        internal override bool IsCursorInsideElement()
        {
            TopToolBarGlyph glyph = _sh.TopToolBarGlyph;
            return glyph != null &&
                !_topToolBar._disposed &&
                glyph.Current == _topToolBar &&
                _sh.IsSelected(_topToolBar) &&
                _sh.IsCursorInGlyph(glyph);
        }

        /// <summary>
        /// Anchors the floatie at the bottom-left corner of the toolbar glyph. For example, a glyph
        /// rect at X=10, Y=20 with Height=30 gives view point (10, 50), which is then converted to
        /// screen coordinates.
        /// </summary>
        internal override Point GetFloatiePosition()
        {
            Rectangle rect = _sh.GetTopToolBarGlyphRect(_topToolBar, false);
            return _sh.XView.PointToScreen(new Point(rect.X, rect.Y + rect.Height));
        }

        /// <summary>
        /// CreateActionsButton has to run before the menu entries are built, because each entry is
        /// added to _actionsButton's drop-down. Every entry pairs an image and a localized caption
        /// with a click handler that creates one item type.
        /// </summary>
        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);
            CreateActionsButton();
            ToolStripMenuItem item;
            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonButton;
            item.Click += new EventHandler(this.addButtonMenuItem_Click);
            item.Text = MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonCheckBox;
            item.Click += new EventHandler(this.addCheckBoxMenuItem_Click);
            item.Text = MiscStrings.AddCheckBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonColorPicker;
            item.Click += new EventHandler(this.addColorPickerMenuItem_Click);
            item.Text = MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonComboBox;
            item.Click += new EventHandler(this.addComboBoxMenuItem_Click);
            item.Text = MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonDatePicker;
            item.Click += new EventHandler(this.addDatePickerMenuItem_Click);
            item.Text = MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonComboBox;
            item.Click += new EventHandler(this.addFontComboBoxMenuItem_Click);
            item.Text = MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonGallery;
            item.Click += new EventHandler(this.addGalleryMenuItem_Click);
            item.Text = MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonLabel;
            item.Click += new EventHandler(this.addLabelMenuItem_Click);
            item.Text = MiscStrings.AddLabel;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonMenu;
            item.Click += new EventHandler(this.addMenuMenuItem_Click);
            item.Text = MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonNumericBox;
            item.Click += new EventHandler(this.addNumericBoxMenuItem_Click);
            item.Text = MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonProgressBar;
            item.Click += new EventHandler(this.addProgressBarMenuItem_Click);
            item.Text = MiscStrings.AddProgressBar;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonSeparator;
            item.Click += new EventHandler(this.addSeparatorMenuItem_Click);
            item.Text = MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonSplitButton;
            item.Click += new EventHandler(this.addSplitButtonMenuItem_Click);
            item.Text = MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonTextBox;
            item.Click += new EventHandler(this.addTextBoxMenuItem_Click);
            item.Text = MiscStrings.AddTextBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonTimePicker;
            item.Click += new EventHandler(this.addTimePickerMenuItem_Click);
            item.Text = MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonToggleButton;
            item.Click += new EventHandler(this.addToggleButtonMenuItem_Click);
            item.Text = MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonTrackBar;
            item.Click += new EventHandler(this.addTrackBarMenuItem_Click);
            item.Text = MiscStrings.AddTrackBar;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonControlHost;
            item.Click += new EventHandler(this.addControlHostMenuItem_Click);
            item.Text = MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(item);

            // Unlike the entries above, this button goes straight onto the floatie's own items
            // rather than into the actions drop-down.
            var btn = new ToolStripButton();
            btn.Image = ImageUtil.FloatieMisc;
            btn.Click += new EventHandler(OnMiscButtonClick);
            btn.ToolTipText = MiscStrings.MiscSettings;
            _floatie.Items.Add(btn);
        }

        /// <summary>
        /// The base call comes first so that _sh is set before it is used to look up the Items
        /// descriptor.
        /// </summary>
        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            _pd = _sh.GetDescriptor(_topToolBar, "Items");
        }

        /// <summary>
        /// The transaction groups the change so it can be undone as one step, using the description
        /// as its name. The item is initialized against the target collection before the change is
        /// announced. If Changing returns false, the new item is disposed and the transaction
        /// cancelled, so the toolbar is left as it was. Otherwise the item is appended, Changed is
        /// raised with the same descriptor, and the transaction is committed. Finally, ResetGlyphs
        /// lets the glyphs reflect the new layout.
        /// </summary>
        private void AddItem(RibbonItem item, string description)
        {
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(description);
            item.InitializeNew(_topToolBar.Items);
            if (!_sh.Changing(_topToolBar, _pd))
            {
                item.Dispose();
                t.Cancel();
                return;
            }
            _topToolBar.Items.Add(item);
            _sh.Changed(_topToolBar, _pd);
            t.Commit();
            _sh.ResetGlyphs();
        }

        /// <summary>
        /// Each add handler creates a fresh instance and uses the same localized string both as its
        /// menu caption and as the transaction description.
        /// </summary>
        private void addButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonButton(), MiscStrings.AddButton);
        }

        private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonCheckBox(), MiscStrings.AddCheckBox);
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
            // The dialog lets the user pick the hosted type and returns the constructor to use.
            ControlHostForm form = new ControlHostForm(_sh.DesignerHost, true);
            RibbonItem item = null;
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The constructor is invoked with an empty argument array, so it must be
                // parameterless, and its result is cast to RibbonItem.
                item = (RibbonItem)form.ConstructorInfo.Invoke(new object[0]);
            }
            // The form is disposed whether the dialog was accepted or cancelled. On cancel, item
            // stays null and nothing is added.
            form.Dispose();
            if (item != null)
            {
                AddItem(item, MiscStrings.AddControlHost);
            }
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            // Opens a new settings form for this toolbar on every click, anchored to the clicked
            // button, which is passed on as a ToolStripItem.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_topToolBar));
        }
    }
}
