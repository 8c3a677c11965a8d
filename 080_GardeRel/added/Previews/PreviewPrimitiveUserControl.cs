// The base of the designer's preview primitives (the user controls that each show one library's controls in a
// preview), which no part holds; written from its callers: each primitive's ApplyTheme calls this first and then
// gives the theme to its own controls, and a primitive that pushes its controls' values into its setting items does
// so between BeginUpdate and EndUpdate, while its items' change handlers see UpdateLocked and do nothing.
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Controls.PreviewPrimitives
{
    public class PreviewPrimitiveUserControl : UserControl
    {
        private int _updateCount;

        /// <summary>
        /// Gives the primitive itself the theme, as the theme controller themes a user control (its container
        /// colours and font); the derived primitives then theme their controls.
        /// </summary>
        public virtual void ApplyTheme(C1Theme theme)
        {
            C1ThemeController.ApplyThemeToObject(this, theme);
        }

        /// <summary>Whether an update is in progress (between BeginUpdate and EndUpdate; calls nest).</summary>
        protected bool UpdateLocked
        {
            get { return _updateCount > 0; }
        }

        /// <summary>Starts an update: the primitive's change handlers leave the values they are given alone.</summary>
        protected void BeginUpdate()
        {
            _updateCount++;
        }

        /// <summary>Ends an update begun by BeginUpdate.</summary>
        protected void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
        }
    }
}
