/*
 * Serves as the base form for the designer's dialogs. Each instance is registered in the static
 * ActiveForms list from construction until Dispose. The class provides a nesting update counter
 * that handlers check to avoid re-entry, and it reads and writes per-form settings under a path
 * built by GetFormSettingsPath. The window position is restored on load and saved on close only
 * when the form is not sited. IDesignerForm is implemented by applying a C1Theme to the whole
 * control tree, and Themeable is false unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Themes;
using GardeRel.Classes;

namespace GardeRel.Forms
{
    public class BaseForm : Form, IDesignerForm
    {
        private System.ComponentModel.IContainer components = null;

        public BaseForm()
        {
            InitializeComponent();
            ActiveForms.Add(this);
        }

        #region protected common methods
        /// <summary>
        /// Calls nest and must be paired: after two BeginUpdate calls, two EndUpdate calls are
        /// needed before UpdateLocked turns false.
        /// </summary>
        protected void BeginUpdate()
        {
            _updateCount++;
        }

        protected void EndUpdate()
        {
            _updateCount--;
        }

        protected bool HasValue(string key, FormSettingsLevel settingsLevel)
        {
            // The key is appended to this form's settings path for the given level.
            return DesignerData.AppSettings.HasValue(DesignerData.AppSettings.GetFormSettingsPath(this, settingsLevel) + key);
        }

        protected T GetValue<T>(string key, FormSettingsLevel settingsLevel, T defaultValue)
        {
            return DesignerData.AppSettings.GetValue(DesignerData.AppSettings.GetFormSettingsPath(this, settingsLevel) + key, defaultValue);
        }

        /// <summary>
        /// Stores the value passed in the parameter named defaultValue.
        /// </summary>
        protected void SetValue<T>(string key, FormSettingsLevel settingsLevel, T defaultValue)
        {
            DesignerData.AppSettings.SetValue(DesignerData.AppSettings.GetFormSettingsPath(this, settingsLevel) + key, defaultValue);
        }

        protected virtual void LoadSettings()
        {
            DesignerData.AppSettings.LoadFormPosition(this);
        }

        protected virtual void SaveSettings()
        {
            DesignerData.AppSettings.SaveFormPosition(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The position is loaded only when Site is null, and before base.OnLoad, so Load
            // handlers see the restored position.
            if (Site == null)
            {
                LoadSettings();
            }
            base.OnLoad(e);
        }
        protected override void OnClosed(EventArgs e)
        {
            if (Site == null)
            {
                SaveSettings();
            }
            base.OnClosed(e);
        }

        #endregion

        private int _updateCount;

        protected bool UpdateLocked
        {
            get { return _updateCount != 0; }
        }

        protected AppSettings AppSettings
        {
            get { return DesignerData.AppSettings; }
        }

        #region IDesignerForm implemetation
        public virtual void SetDesignerTheme(C1Theme theme)
        {
            C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
        }
        
        public virtual bool Themeable
        {
            get { return false; }
        }

        /// <summary>
        /// Shared with BaseRibbonForm, so it lists every live form of both kinds.
        /// </summary>
        private static List<Form> s_ActiveForms=new List<Form>();
        public static List<Form> ActiveForms
        {
            get { return s_ActiveForms; }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Removal happens before disposing; List.Remove does nothing if the form is absent, so
            // a repeated Dispose is harmless.
            s_ActiveForms.Remove(this);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(284, 262);
            this.Name = "BaseForm";
            this.ShowInTaskbar = false;
            this.Text = "BaseForm";
            this.ResumeLayout(false);
        }
    }
}
