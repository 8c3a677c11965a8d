/*
 * Collects the name, display name, description, type and position of one new theme item placed
 * next to or under an existing base item, then adds it through a ThemeHandler. DoInsertItem
 * creates the dialog, and InsertItem sets up the position options from the base item's
 * FixedChildren flags before showing the dialog modally. btnOK_Click builds a
 * CreateThemeItemParams, validates it, adds the item and closes with OK. If either step throws,
 * the message is shown and the dialog stays open. tbName_TextChanged keeps the display name
 * derived from the name until the user types a different display name.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Input;
using C1.Win.Localization;
using C1.Win.Themes;
using GardeRel.Classes;
using GardeRel.Controls;
using GardeRel.Utils;
using SmartAssembly.Attributes;

namespace GardeRel.Dialogs
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class AddThemeItemDialog : Forms.BaseForm
    {
        /// <summary>
        /// Set by InsertItem; btnOK_Click uses it both to validate and to add the item.
        /// </summary>
        private ThemeHandler _themeHandler;
        /// <summary>
        /// Holds the item that AddItems created; InsertItem returns it only when the dialog closes
        /// with OK.
        /// </summary>
        private ThemeItem _themeItem;
        private ThemeItem _baseItem;
        /// <summary>
        /// Name text as of the last TextChanged; tbName_TextChanged compares against it to tell
        /// whether the display name is still the auto-derived one.
        /// </summary>
        private string _previousName;

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private Label label1;
        private ComboBox cbPropType;
        private TextBox tbName;
        private Label label2;
        [EndUserLocalizeOptions(true)]
        private RadioButton rbPositionChild;
        [EndUserLocalizeOptions(true)]
        private RadioButton rbPositionAfter;
        [EndUserLocalizeOptions(true)]
        private RadioButton rbPositionBefore;
        private Button btnCancel;
        private Button btnOK;
        private Label label3;
        private Label label4;
        private TextBox tbDescription;
        private TextBox tbDisplayName;
        [EndUserLocalizeOptions(true)]
        private Label lblErrorMessage;

        public AddThemeItemDialog()
        {
            InitializeComponent();
            // Runs after InitializeComponent so every control it localizes already exists.
            StringsManager.LocalizeControl(typeof(Strings), this, GetType());
        }

        /// <summary>
        /// Resets per-call state, then returns the new item, or null if the user cancels.
        /// </summary>
        public ThemeItem InsertItem(ThemeHandler themeHandler, ThemeItem baseItem,Controls.ThemeTree.InsertActions prefferedActions)
        {
            _themeHandler = themeHandler;
            _baseItem = baseItem;
            _previousName = string.Empty;

            Text = Strings.AddThemeItemsDialog.SingleItemCaption;
            rbPositionAfter.Text = string.Format(Strings.AddThemeItemsDialog.PositionAfterFmt, _baseItem.FullName);
            rbPositionBefore.Text = string.Format(Strings.AddThemeItemsDialog.PositionBeforeFmt, _baseItem.FullName);
            rbPositionChild.Text = string.Format(Strings.AddThemeItemsDialog.PositionChildFmt, _baseItem.FullName);

            // A root item (Parent null), or one whose parent has fixed children, cannot take
            // siblings, so Below and Above are disabled.
            bool allowChildren = !_baseItem.FixedChildren;
            bool allowSiblings = _baseItem.Parent != null && !_baseItem.Parent.FixedChildren;

            rbPositionAfter.Enabled = allowSiblings;
            rbPositionBefore.Enabled = allowSiblings;
            rbPositionChild.Enabled = allowChildren;

            // Uses the first allowed flag, tried in the order Child, After, Before, then falls
            // back to After, then Child; e.g. Before with a root base item skips Before and checks
            // Child.
            if ((prefferedActions & GardeRel.Controls.ThemeTree.InsertActions.Child) != 0 && allowChildren)
			{
				rbPositionChild.Checked = true;
			}
			else if ((prefferedActions & GardeRel.Controls.ThemeTree.InsertActions.After) != 0 && allowSiblings)
			{
				rbPositionAfter.Checked = true;
			}
			else if ((prefferedActions & GardeRel.Controls.ThemeTree.InsertActions.Before) != 0 && allowSiblings)
			{
				rbPositionBefore.Checked = true;
			}
			else if (allowSiblings)
			{
				rbPositionAfter.Checked = true;
			}
			else
			{
				rbPositionChild.Checked = true;
			}
            // Only item types marked UserCanCreate are listed, and the first listed one is
            // preselected.
            foreach (ThemeItemTypeInfo info in DesignerData.ThemeItemTypes)
            {
                if (info.UserCanCreate)
                {
                    cbPropType.Items.Add(info);
                }
            }
            cbPropType.SelectedIndex = 0;
            ActiveControl = tbName;
            // btnOK has no DialogResult of its own, so OK is returned only after btnOK_Click
            // succeeds; btnCancel returns Cancel.
            if (ShowDialog() == DialogResult.OK)
            {
                return _themeItem;
            }
            return null;
        }

        public static ThemeItem DoInsertItem(ThemeHandler themeHandler, ThemeItem baseItem, Controls.ThemeTree.InsertActions prefferedActions)
        {
            // The using block disposes the dialog once InsertItem has returned.
            using (AddThemeItemDialog dlg = new AddThemeItemDialog())
            {
                return dlg.InsertItem(themeHandler, baseItem, prefferedActions);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {

            CreateThemeItemParams addItemParams = new CreateThemeItemParams();
            // A child goes to the end of the base item's children: with 3 children the index is 3,
            // and with none it is 0.
            if (rbPositionChild.Checked)
            {
                addItemParams.Parent = _baseItem;
                addItemParams.Index = _baseItem.HasChildren ? _baseItem.Children.Count : 0;
            }
            else
            {
                // A sibling shares the base item's parent; for a base item at index 2, After gives
                // index 3, while Before gives 2 and pushes the base item down.
                addItemParams.Parent = _baseItem.Parent;
                if (rbPositionAfter.Checked)
                {
                    addItemParams.Index = _baseItem.Index + 1;
                }
                else
                {
                    addItemParams.Index = _baseItem.Index;
                }
            }
            addItemParams.Type = (ThemeItemTypeInfo)cbPropType.SelectedItem;
            addItemParams.Name = tbName.Text;
            addItemParams.DisplayName = tbDisplayName.Text;
            addItemParams.Description = tbDescription.Text;
            
            // Validation and adding share one catch, so a failure in either leaves DialogResult
            // unset and the dialog stays open with focus on the name.
            try
            {
                _themeHandler.ValidateAddingItem(this, addItemParams);
                // AddItems takes an array; the one result for the single request is stored.
                _themeItem = _themeHandler.AddItems(new CreateThemeItemParams[] { addItemParams })[0];
            }
            catch (Exception ex)
            {
                lblErrorMessage.Text = ex.Message;
                lblErrorMessage.Visible = true;
                ActiveControl = tbName;
                return;
            }
            // Setting DialogResult ends the modal ShowDialog in InsertItem.
            DialogResult = DialogResult.OK;
        }

        private void tbDisplayName_TextChanged(object sender, EventArgs e)
        {
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Any edit to the name hides a stale error.
            lblErrorMessage.Visible = false;
            // The update lock guards against re-entry while the display name is being rewritten
            // below.
            if (!UpdateLocked)
            {
                BeginUpdate();
                // && binds tighter than ||, so the display name is replaced when both it and the
                // previous name are empty, or when it still equals the value derived from the
                // previous name; text the user typed in it is kept.
                if (String.IsNullOrEmpty(tbDisplayName.Text) && String.IsNullOrEmpty(_previousName) || tbDisplayName.Text == Utils.Utils.CheckName(_baseItem, Utils.Utils.DisplayNameFromName(_previousName)))
                {
                    if (String.IsNullOrEmpty(tbName.Text))
                    {
                        tbDisplayName.Text = string.Empty;
                    }
                    else
                    {
                        tbDisplayName.Text = Utils.Utils.CheckName(_baseItem, Utils.Utils.DisplayNameFromName(tbName.Text));
                    }
                }
                // Stored only after the comparison above, which needs the old name.
                _previousName = tbName.Text;
                EndUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers btnOK_Click through AcceptButton, and Escape cancels through btnCancel;
        /// InsertItem replaces the radio button placeholder texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.rbPositionChild = new RadioButton();
            this.rbPositionAfter = new RadioButton();
            this.rbPositionBefore = new RadioButton();
            this.label1 = new Label();
            this.cbPropType = new ComboBox();
            this.tbName = new TextBox();
            this.label2 = new Label();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.label3 = new Label();
            this.label4 = new Label();
            this.tbDescription = new TextBox();
            this.tbDisplayName = new TextBox();
            this.lblErrorMessage = new Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbPositionChild);
            this.groupBox1.Controls.Add(this.rbPositionAfter);
            this.groupBox1.Controls.Add(this.rbPositionBefore);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(467, 91);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Add new property: ";
            // 
            // rbPositionChild
            // 
            this.rbPositionChild.Location = new Point(6, 65);
            this.rbPositionChild.Name = "rbPositionChild";
            this.rbPositionChild.Size = new Size(441, 17);
            this.rbPositionChild.TabIndex = 2;
            this.rbPositionChild.TabStop = true;
            this.rbPositionChild.Text = "As Child of XXX";
            this.rbPositionChild.UseVisualStyleBackColor = true;
            // 
            // rbPositionAfter
            // 
            this.rbPositionAfter.Location = new Point(6, 19);
            this.rbPositionAfter.Name = "rbPositionAfter";
            this.rbPositionAfter.Size = new Size(441, 17);
            this.rbPositionAfter.TabIndex = 0;
            this.rbPositionAfter.TabStop = true;
            this.rbPositionAfter.Text = "Below XXX";
            this.rbPositionAfter.UseVisualStyleBackColor = true;
            // 
            // rbPositionBefore
            // 
            this.rbPositionBefore.Location = new Point(6, 42);
            this.rbPositionBefore.Name = "rbPositionBefore";
            this.rbPositionBefore.Size = new Size(441, 17);
            this.rbPositionBefore.TabIndex = 1;
            this.rbPositionBefore.TabStop = true;
            this.rbPositionBefore.Text = "Above XXX";
            this.rbPositionBefore.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(271, 113);
            this.label1.Name = "label1";
            this.label1.Size = new Size(34, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Type:";
            // 
            // cbPropType
            // 
            this.cbPropType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPropType.FormattingEnabled = true;
            this.cbPropType.Location = new Point(305, 109);
            this.cbPropType.Name = "cbPropType";
            this.cbPropType.Size = new Size(174, 21);
            this.cbPropType.TabIndex = 3;
            // 
            // tbName
            // 
            this.tbName.Location = new Point(96, 110);
            this.tbName.Name = "tbName";
            this.tbName.Size = new Size(164, 20);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new EventHandler(this.tbName_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 112);
            this.label2.Name = "label2";
            this.label2.Size = new Size(38, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Name:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(404, 269);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(323, 269);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 165);
            this.label3.Name = "label3";
            this.label3.Size = new Size(63, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Description:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 139);
            this.label4.Name = "label4";
            this.label4.Size = new Size(75, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Display Name:";
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new Point(95, 162);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new Size(384, 66);
            this.tbDescription.TabIndex = 7;
            // 
            // tbDisplayName
            // 
            this.tbDisplayName.Location = new Point(95, 136);
            this.tbDisplayName.Name = "tbDisplayName";
            this.tbDisplayName.Size = new Size(384, 20);
            this.tbDisplayName.TabIndex = 5;
            this.tbDisplayName.TextChanged += new EventHandler(this.tbDisplayName_TextChanged);
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.BackColor = Color.FromArgb(255, 192, 192);
            this.lblErrorMessage.Location = new Point(15, 239);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new Size(288, 53);
            this.lblErrorMessage.TabIndex = 8;
            this.lblErrorMessage.Text = "error error error error error error error ";
            this.lblErrorMessage.Visible = false;
            // 
            // AddThemeItemDialog
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(491, 304);
            this.Controls.Add(this.lblErrorMessage);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.tbDisplayName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.cbPropType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddThemeItemDialog";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Add Property";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
