// The designer's base window, which 080 uses and no 080 file holds (074 holds it for the other
// theme library edition): registers itself in ActiveForms, keeps its position in the settings.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Win.C1Themes;
using GardeRel.Classes;

namespace GardeRel.Forms
{
    public class BaseForm : Form, IDesignerForm
    {
        private static List<Form> s_ActiveForms = new List<Form>();

        public BaseForm()
        {
            ShowInTaskbar = false;
            ActiveForms.Add(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (Site == null)
                DesignerData.AppSettings.LoadFormPosition(this);
            base.OnLoad(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            if (Site == null)
                DesignerData.AppSettings.SaveFormPosition(this);
            base.OnClosed(e);
        }

        public virtual void SetDesignerTheme(C1Theme theme)
        {
            C1ThemeController.ApplyThemeToControlTree(this, theme, null, false);
        }

        public virtual bool Themeable
        {
            get { return false; }
        }

        public static List<Form> ActiveForms
        {
            get { return s_ActiveForms; }
        }

        protected override void Dispose(bool disposing)
        {
            s_ActiveForms.Remove(this);
            base.Dispose(disposing);
        }
    }
}
