/*
 * Copies BaseForm's behaviour onto a C1RibbonForm: the update counter, per-form settings access,
 * and saving the position when Site is null. Because the update counter and settings wrappers are
 * separate copies of BaseForm's code, a change to one class does not reach the other. Instances
 * register in BaseForm.ActiveForms, so that one list spans ribbon and plain forms alike. Unlike
 * BaseForm, the designer setup leaves ShowInTaskbar at its default.
 */
using C1.Win.Command;
using C1.Win.Ribbon;
using C1.Win.Themes;
using GardeRel.Classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Forms
{
    public class BaseRibbonForm : C1RibbonForm, IDesignerForm
    {
        private System.ComponentModel.IContainer components = null;

        public BaseRibbonForm()
        {
            InitializeComponent();
			// Uses the list owned by BaseForm rather than a list of its own.
			BaseForm.ActiveForms.Add(this);
        }

        #region protected common methods
        /// <summary>
        /// Same nesting rule as in BaseForm: every BeginUpdate needs a matching EndUpdate before
        /// UpdateLocked clears.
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
            return DesignerData.AppSettings.HasValue(DesignerData.AppSettings.GetFormSettingsPath(this, settingsLevel) + key);
        }

        protected T GetValue<T>(string key, FormSettingsLevel settingsLevel, T defaultValue)
        {
            return DesignerData.AppSettings.GetValue(DesignerData.AppSettings.GetFormSettingsPath(this, settingsLevel) + key, defaultValue);
        }

        /// <summary>
        /// The value passed as defaultValue is the one stored.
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
            // Skipped when the form is sited, so only a form without a Site reads or writes a
            // saved position.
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
            // Applies the theme to this form and every child control; subclasses may override this
            // or Themeable.
            C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
        }

        public virtual bool Themeable
        {
            get { return false; }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Takes the form out of the shared list before disposal, matching the Add in the
            // constructor.
            BaseForm.ActiveForms.Remove(this);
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
            this.ClientSize = new Size(300, 300);
            this.Name = "BaseRibbonForm";
            this.Text = "BaseRibbonForm";
            this.ResumeLayout(false);
        }
    }
}
