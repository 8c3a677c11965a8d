/*
 * A user control that wraps a theme tree in reference-selection mode, together with a "Remove
 * reference" button. Whenever tree focus moves, the focused item is checked. Its first theme item
 * becomes Reference, with ReferenceValid true, only if the tree's ReferenceFilter accepts it.
 * Enter, or a mouse-up on a tree item, repeats the check and raises ReferenceSelected only for an
 * accepted item. The remove button clears Reference and raises the event without any check. Init
 * must be given an editor to supply the handler, filter, root and initial focus; passing null
 * clears them and disables the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.GaldaZo;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree.Editors
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    public class ReferenceDropDownControl : BaseUserControl
    {
        #region Fields

        private bool _referenceValid;
        private ThemeItem _reference;
        private EventHandler _referenceSelected;

        private IContainer components = null;
        private C1Button btnRemoveReference;
        private ThemeTreeControl ttcMain;

        #endregion

        public ReferenceDropDownControl() 
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ReferenceDropDownControl));
            ttcMain.ExpandProductNodes = true;
        }

        private bool CheckFocusedItem()
        {
            // Both fields are reset first, so any early return leaves Reference null and
            // ReferenceValid false.
            _referenceValid = false;
            _reference = null;
            ThemeItemEditor item = ttcMain.FocusedItemEditor;
            if (item == null) return false;
            // Only the first entry of the item's ThemeItems is tested and stored.
            if (!ttcMain.ReferenceFilter.CanBeReferenced(item.ThemeItems[0])) return false;
            _reference = item.ThemeItems[0];
            _referenceValid = true;
            return true;
        }

        private void FireReferenceSelected()
        {
            // When the focused item is missing or rejected, nothing is raised and the drop-down
            // stays open.
            if (CheckFocusedItem()) OnReferenceSelected();
        }
        
        protected virtual void OnReferenceSelected()
        {
            if (_referenceSelected != null)
                _referenceSelected(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return is marked handled and never reaches the base handler; every other key is
            // passed on.
            if (e.KeyData == Keys.Return)
            {
                e.Handled = true;
                FireReferenceSelected();
            } else
                base.OnKeyDown(e);
        }

        #region Public Methods

        public void LoadState(AppSettings appSettings, string path)
        {
            // The tree's state is kept under a subpath made by plain concatenation. For example,
            // "Editor\\" becomes "Editor\\ThemeTree\\", so any separator must already end the
            // given path.
            ttcMain.LoadState(appSettings, path + "ThemeTree\\");
        }

        public void SaveState(AppSettings appSettings, string path)
        {
            ttcMain.SaveState(appSettings, path + "ThemeTree\\");
        }

        public void Init(ThemeTreeEditor editor)
        {
            if (editor == null)
            {
                // With no editor, the tree is emptied and the remove button is disabled.
                ttcMain.RootItem = null;
                ttcMain.ThemeHandler = null;
                ttcMain.ReferenceFilter = null;
                btnRemoveReference.Enabled = false;
            }
            else
            {
                // This branch reads editor.ThemeValueInfo.Ref, so it requires ThemeValueInfo to be
                // non-null.
                ttcMain.ThemeHandler = editor.ThemeHandler;
                ttcMain.ReferenceFilter = editor;
                ttcMain.RootItem = editor.Theme;
                ttcMain.SetFocusedItem(editor.ThemeValueInfo.Ref);
                // The button is enabled only when the edited value already holds a reference to
                // remove.
                btnRemoveReference.Enabled = (editor.ThemeValueInfo.Ref != null);
            }
        }
        #endregion

        #region Properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReferenceValid
        {
            get
            {
                return _referenceValid;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeItem Reference
        {
            get
            {
                return _reference;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeTreeControl ThemeTree
        {
            get { return ttcMain; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Handlers are stored in _referenceSelected, which OnReferenceSelected invokes with
        /// EventArgs.Empty.
        /// </summary>
        public event EventHandler ReferenceSelected
        {
            add { _referenceSelected += value; }
            remove { _referenceSelected -= value; }
        }
        #endregion

        #region Event handlers
        private void ttcMain_TreeMouseUp(object sender, MouseEventArgs e)
        {
            FireReferenceSelected();
        }

        private void btnRemoveReference_Click(object sender, EventArgs e)
        {
           // Raises the event with Reference null, and ReferenceValid is left unchanged.
           // ListDropDownForm passes that null to SetRef when its reference tab is showing.
           _reference = null;
           OnReferenceSelected();
        }

        private void ttcMain_FocusedItemChanged(object sender, EventArgs e)
        {
            // Keeps Reference in step with focus without raising the event, so moving through the
            // tree by keyboard only commits on Enter.
            CheckFocusedItem();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnRemoveReference = new C1Button();
            this.ttcMain = new ThemeTreeControl();
            this.SuspendLayout();
            // 
            // btnRemoveReference
            // 
            this.btnRemoveReference.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnRemoveReference.Location = new Point(226, 350);
            this.btnRemoveReference.Name = "btnRemoveReference";
            this.btnRemoveReference.Size = new Size(114, 23);
            this.btnRemoveReference.TabIndex = 3;
            this.btnRemoveReference.Text = "Remove reference";
            this.btnRemoveReference.UseVisualStyleBackColor = true;
            this.btnRemoveReference.Click += new EventHandler(this.btnRemoveReference_Click);
            // 
            // ttcMain
            // 
            this.ttcMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ttcMain.Location = new Point(0, 0);
            this.ttcMain.Name = "ttcMain";
            this.ttcMain.Size = new Size(343, 341);
            this.ttcMain.TabIndex = 2;
            this.ttcMain.WorkMode = ThemeTreeMode.SelectReference;
            this.ttcMain.FocusedItemChanged += new EventHandler(this.ttcMain_FocusedItemChanged);
            this.ttcMain.TreeItemMouseUp += new MouseEventHandler(this.ttcMain_TreeMouseUp);
            // 
            // ReferenceDropDownControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.btnRemoveReference);
            this.Controls.Add(this.ttcMain);
            this.Name = "ReferenceDropDownControl";
            this.Size = new Size(343, 376);
            this.ResumeLayout(false);
        }
    }
}
