// The base of the designer's preview primitives (the user controls that each show one library's controls in a
// preview), which no part holds; written from its callers: each primitive's ApplyTheme calls this first and then
// gives the theme to its own controls.
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Controls.PreviewPrimitives
{
    public class PreviewPrimitiveUserControl : UserControl
    {
        /// <summary>
        /// Gives the primitive itself the theme, as the theme controller themes a user control (its container
        /// colours and font); the derived primitives then theme their controls.
        /// </summary>
        public virtual void ApplyTheme(C1Theme theme)
        {
            C1ThemeController.ApplyThemeToObject(this, theme);
        }
    }
}
