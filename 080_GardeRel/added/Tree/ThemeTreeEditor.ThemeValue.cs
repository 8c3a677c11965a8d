// The members of the theme tree's ThemeTreeEditor (src/Controls/ThemeTree/Editors/ThemeTreeEditor.cs) that its
// ThemeValue property and the later edition's editors (074's) call and no part holds, written from the callers.
using System;
using C1.Win.C1Themes;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public partial class ThemeTreeEditor
    {
        /// <summary>
        /// Set by the later edition's editors whose drop-down only picks a reference (074's FontEditor): like an
        /// editor whose drop-down form is the reference picker, its drop-down button follows AllowReference.
        /// </summary>
        protected bool _isOnlyReferenceDropdown;

        /// <summary>
        /// The edited setting as a theme value of the editor's type (its reference, else its constant, else
        /// null). Each typed editor builds its own ThemeValueBase, so the base has none to give.
        /// </summary>
        protected virtual ThemeValueBase GetThemeValue()
        {
            throw new Exception("GetThemeValue() should be overridden in derived class.");
        }
    }
}
