/*
 * Drop-down for a thickness editor, holding a Padding value. A ThicknessSettingsControl is the
 * value page and a reference page sits beside it. Each time the form becomes visible it loads the
 * owner's padding and opens the reference page if the owner currently holds a reference, or the
 * value page otherwise. Choosing a reference writes it straight to the owning ThicknessEditor and
 * closes the drop-down.
 */
using C1.Win.Input;
using C1.Win.SuperTooltip;
using C1.Win.Themes;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree.ThemeBlocks;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree.Editors
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ThicknessDropDownForm : ThemeTreeDropDownForm
    {
        ThicknessSettingsControl _settingsControl;

        public ThicknessDropDownForm(C1.Win.Input.Base.C1DropDownControlBase dropDownOwner)
                : base(dropDownOwner)
        {
            // The settings control becomes the value page of the inherited docking tab, which is
            // used as the drop-down's content.
            _settingsControl = new ThicknessSettingsControl();
            Control = _editorDockingTab;
            _editorDockingTab.SetCustomControl(_settingsControl, 0, "Value");
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeTreeDropDownForm));
            ReferenceControl.ReferenceSelected += new EventHandler(referenceControl_ReferenceSelected);
        }

        public void UpdateEditors(ThicknessProp tp)
        {
            _settingsControl.UpdateEditors(tp);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                BeginUpdate();
                Padding padding;
                try
                {
                    // A null owner value, or any exception while reading it, falls back to
                    // Padding.Empty.
                    padding = (OwnerControl.Value == null) ? Padding.Empty : OwnerControl.Value.Value;
                }
                catch (Exception)
                {
                    padding = Padding.Empty;
                }
                Value = padding;
                // The reference page is preselected, and focused, only when references are allowed
                // and the owner holds a non-null reference.
                if (AllowReference && OwnerControl.ThemeValueInfo.ValueType == ThemeValueType.Ref && OwnerControl.ThemeValueInfo.Ref != null)
                {
                    _editorDockingTab.SelectedTab = _editorDockingTab.ReferenceTab;
                    ReferenceControl.Focus();
                }
                else
                {
                    _editorDockingTab.SelectedTab = _editorDockingTab.ValueTab;
                    _settingsControl.Focus();
                }

                EndUpdate();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Padding Value
        {
            get { return _settingsControl.Value; }
            set
            {
                // The settings control is assigned only when the padding differs from what it
                // already shows.
                if (Value != value)
                {
                    _settingsControl.Value = value;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ThicknessEditor OwnerControl
        {
            get { return (ThicknessEditor)base.OwnerControl; }
        }

        /// <summary>
        /// A picked reference is committed to the owner at once through SetRef, then the drop-down
        /// closes.
        /// </summary>
        void referenceControl_ReferenceSelected(object sender, EventArgs e)
        {
            OwnerControl.SetRef(ReferenceControl.Reference);
            CloseDropDown(true);
        }
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container if one exists, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.dtMain = new C1.Win.Command.C1DockingTab();
            this.dtpValue = new C1.Win.Command.C1DockingTabPage();
            this.neBottom = new C1.Win.Input.C1NumericEdit();
            this.neTop = new C1.Win.Input.C1NumericEdit();
            this.neRight = new C1.Win.Input.C1NumericEdit();
            this.neLeft = new C1.Win.Input.C1NumericEdit();
            this.btnOk = new C1.Win.Input.C1Button();
            this.c1Label4 = new C1.Win.Input.C1Label();
            this.c1Label3 = new C1.Win.Input.C1Label();
            this.c1Label2 = new C1.Win.Input.C1Label();
            this.c1Label1 = new C1.Win.Input.C1Label();
            this.cbAll = new C1.Win.Input.C1CheckBox();
            this.dtpReference = new C1.Win.Command.C1DockingTabPage();
            this.rddcMain = new GardeRel.Controls.ThemeTree.Editors.ReferenceDropDownControl();
            ((System.ComponentModel.ISupportInitialize)(this.dtMain)).BeginInit();
            this.dtMain.SuspendLayout();
            this.dtpValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.neBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.neTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.neRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.neLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
            this.dtpReference.SuspendLayout();
            this.SuspendLayout();
            // 
            // c1Label4
            // 
            this.c1Label4.AutoSize = true;
            this.c1Label4.Location = new System.Drawing.Point(156, 79);
            this.c1Label4.Name = "c1Label4";
            this.c1Label4.Size = new System.Drawing.Size(43, 13);
            this.c1Label4.TabIndex = 7;
            this.c1Label4.Tag = null;
            this.c1Label4.Text = "Bottom:";
            // 
            // c1Label3
            // 
            this.c1Label3.AutoSize = true;
            this.c1Label3.Location = new System.Drawing.Point(156, 53);
            this.c1Label3.Name = "c1Label3";
            this.c1Label3.Size = new System.Drawing.Size(29, 13);
            this.c1Label3.TabIndex = 5;
            this.c1Label3.Tag = null;
            this.c1Label3.Text = "Top:";
            // 
            // c1Label2
            // 
            this.c1Label2.AutoSize = true;
            this.c1Label2.Location = new System.Drawing.Point(9, 79);
            this.c1Label2.Name = "c1Label2";
            this.c1Label2.Size = new System.Drawing.Size(35, 13);
            this.c1Label2.TabIndex = 3;
            this.c1Label2.Tag = null;
            this.c1Label2.Text = "Right:";
            // 
            // c1Label1
            // 
            this.c1Label1.AutoSize = true;
            this.c1Label1.Location = new System.Drawing.Point(9, 53);
            this.c1Label1.Name = "c1Label1";
            this.c1Label1.Size = new System.Drawing.Size(28, 13);
            this.c1Label1.TabIndex = 1;
            this.c1Label1.Tag = null;
            this.c1Label1.Text = "Left:";
            // 
            // ThicknessDropDownForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(300, 380);
            this.Controls.Add(this.dtMain);
            this.Name = "ThicknessDropDownForm";
            this.Text = "EnumDropDownForm";
            ((System.ComponentModel.ISupportInitialize)(this.dtMain)).EndInit();
            this.dtMain.ResumeLayout(false);
            this.dtpValue.ResumeLayout(false);
            this.dtpValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.neBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.neTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.neRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.neLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
            this.dtpReference.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.Command.C1DockingTab dtMain;
        private C1.Win.Command.C1DockingTabPage dtpValue;
        private C1.Win.Input.C1Label c1Label4;
        private C1.Win.Input.C1Label c1Label3;
        private C1.Win.Input.C1Label c1Label2;
        private C1.Win.Input.C1Label c1Label1;
        private C1.Win.Input.C1CheckBox cbAll;
        private C1.Win.Input.C1Button btnOk;
        private C1.Win.Command.C1DockingTabPage dtpReference;
        private ReferenceDropDownControl rddcMain;
        public C1NumericEdit neBottom;
        public C1NumericEdit neTop;
        public C1NumericEdit neRight;
        public C1NumericEdit neLeft;
    }
}
