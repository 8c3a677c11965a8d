/*
 * Drop-down form for the theme tree's blend editor, with a BlendDropDownControl as the value page
 * of the inherited docking tab. Each time the form is shown, it loads the owner's blend into that
 * control and opens the reference page or the value page. It closes after a reference is picked
 * (stored with SetRef), after OK (the edited blend stored with SetValue) or after None (null
 * stored). Unlike the background drop-down, this form writes the value to the owner itself.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using C1.Win.Themes;
using GardeRel.Controls.BackgroundEditor;
using C1.Win.Input.Base;
using GardeRel.Classes;
using C1.Win.Localization;

namespace GardeRel.Controls.ThemeTree.Editors
{
    /// <summary>
    /// Drop down for BlendEditor
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class BlendDropDownForm : ThemeTreeDropDownForm
    {
        private BlendDropDownControl _settingsControl;

        private System.ComponentModel.IContainer components = null;

        public BlendDropDownForm(C1DropDownControlBase dropDownOwner)
            : base(dropDownOwner)
        {
            _settingsControl = new BlendDropDownControl();
            // Page 0, captioned "Value", holds the blend control; the same docking tab also
            // exposes the ReferenceTab chosen when the value is a reference.
            _editorDockingTab.SetCustomControl(_settingsControl, 0, "Value");
            Control = _editorDockingTab;
            
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeTreeDropDownForm));
            ReferenceControl.ReferenceSelected += referenceControl_ReferenceSelected;
            // The clicks are handled here rather than in the control, because saving the value
            // needs OwnerControl.
            _settingsControl.btnNone.Click += btnNone_Click;
            _settingsControl.btnOk.Click += btnOk_Click;
        }

        #region Keyboard & Mouse Handling

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
                return;

            // Updates are held until EndUpdate while the blend is loaded and the page is chosen.
            BeginUpdate();
            ThemeBlend blend;
            try
            {
                blend = OwnerControl.Value;
            }
            catch
            {
                // Any exception while reading Value, such as a stored object that is not a
                // ThemeBlend, makes the editor load null instead.
                blend = null;
            }

            // Refilled on every show, so unsaved edits from an earlier opening are replaced by the
            // owner's current blend.
            _settingsControl.beMain.SetBlend(blend);

            // The reference page opens only when references are allowed and the current value is a
            // non-null reference; otherwise the value page opens.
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
            EndUpdate();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new BlendEditor OwnerControl
        {
            get
            {
                // The cast holds because BlendEditor.CreateDropDownForm passes itself as the
                // owner; any other owner throws InvalidCastException.
                return (BlendEditor)base.OwnerControl;
            }
        }

        #region ReferenceControl events

        private void referenceControl_ReferenceSelected(object sender, EventArgs e)
        {
            OwnerControl.SetRef(ReferenceControl.Reference);
            CloseDropDown(true);
        }

        #endregion

        #region Button events

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The blend is read from the editor only at OK time and is stored on the owner before
            // closing.
            OwnerControl.SetValue(_settingsControl.beMain.GetBlend());
            CloseDropDown(true);
        }

        private void btnNone_Click(object sender, EventArgs e)
        {
            // None clears the value to null, the same effect as the owner's custom button.
            OwnerControl.SetValue(null);
            CloseDropDown(true);
        }

        #endregion

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(300, 380);
            this.Name = "BlendDropDownForm";
            this.Text = "EnumDropDownForm";
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
