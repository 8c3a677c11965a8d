/*
 * Drop-down form for the theme tree's background editor. It puts a background settings control on
 * the value page of the inherited docking tab. Each time the form is shown, it reloads that
 * control from the owner's BackgroundProp and opens either the reference page or the value page.
 * It closes on three paths: Enter with a valid reference, picking a reference (stored on the owner
 * with SetRef first), and the settings control's ClickOk event. Only the reference path writes to
 * the owner here.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Themes;
using GardeRel.Controls.BackgroundEditor;
using SmartAssembly.Attributes;
using C1.Win.Input;
using System.Drawing;
using C1.Win.Input.Base;
using GardeRel.Classes;
using GardeRel.Dialogs;
using GardeRel.Utils;

namespace GardeRel.Controls.ThemeTree.Editors
{
    /// <summary>
    /// Drop down for BackgroundEditor
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class BackgroundDropDownForm : ThemeTreeDropDownForm
    {
        /// <summary>
        /// Fully qualified because this namespace has its own BackgroundEditor class, which is the
        /// owning tree editor.
        /// </summary>
        private GardeRel.Controls.BackgroundEditor.BackgroundEditor _settingsControl;

        private System.ComponentModel.IContainer components = null;

        public BackgroundDropDownForm(C1DropDownControlBase dropDownOwner)
            : base(dropDownOwner)
        {
            InitializeComponent();
            _settingsControl = new GardeRel.Controls.BackgroundEditor.BackgroundEditor();
            // Page 0, captioned "Value", holds the settings control; the docking tab is what
            // becomes the drop-down content.
            _editorDockingTab.SetCustomControl(_settingsControl, 0, "Value");
            Control = _editorDockingTab;

            // Localization runs after the child controls are created and attached to the form.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeTreeDropDownForm));

            ReferenceControl.ReferenceSelected += referenceControl_ReferenceSelected;
            _settingsControl.ClickOk += bckEditor_ColorSelected;
        }

        #region Keyboard & Mouse Handling

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Enter is consumed whether or not the reference is valid, so it never reaches the
            // base handler; the drop-down closes only for a valid reference.
            if (e.KeyChar == (char)13) // Enter
            {
                e.Handled = true;
                if (ReferenceControl.ReferenceValid)
                    CloseDropDown(true);
                return;
            }
            base.OnKeyPress(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
                return;

            // Null when the owner has no link or the linked property is not a BackgroundProp; Init
            // receives that null as is.
            var backgroundProp = this.OwnerControl.Link == null ? null : OwnerControl.Link.ThemeProp as C1.Win.Themes.BackgroundProp;
            // Re-initialized on every show, so the settings control follows the owner's current
            // link rather than the one seen at first opening.
            _settingsControl.Init(ThemeHandler, backgroundProp);


            // The reference page opens only when references are allowed and the current value is a
            // non-null reference; every other case, including no value, opens the value page.
            if (this.AllowReference && OwnerControl.ThemeValueInfo.ValueType == ThemeValueType.Ref
                && OwnerControl.ThemeValueInfo.Ref != null)
            {
                _editorDockingTab.SelectedTab = _editorDockingTab.ReferenceTab;
                ReferenceControl.Focus();
            }
            else
            {
                _editorDockingTab.SelectedTab = _editorDockingTab.ValueTab;
                _settingsControl.Focus();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new BackgroundEditor OwnerControl
        {
            get
            {
                // The cast holds because BackgroundEditor.CreateDropDownForm passes itself as the
                // owner; any other owner type throws InvalidCastException.
                return (BackgroundEditor)base.OwnerControl;
            }
        }

        #region ReferenceControl events

        private void referenceControl_ReferenceSelected(object sender, EventArgs e)
        {
            // The reference is written to the owner before the drop-down closes.
            OwnerControl.SetRef(ReferenceControl.Reference);
            CloseDropDown(true);
        }

        #endregion

        #region ColorEditor events

        private void bckEditor_ColorSelected(object sender, EventArgs e)
        {
            // Only closes the drop-down; this handler passes no value to the owner.
            CloseDropDown(true);
        }

        #endregion

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // components stays null unless something creates it, so the check avoids a null
            // dereference.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "BackgroundDropDownForm";
            this.Text = "ReferenceDropDownForm";
        }

        #endregion

        #endregion
    }
}
