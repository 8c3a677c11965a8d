// The member of the theme tree's ThemeTreeEditor (src/Controls/ThemeTree/Editors/ThemeTreeEditor.cs) that its
// ThemeValue property calls and no part holds, written from its callers: the typed editors override it.
using System;
using C1.Win.C1Themes;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public partial class ThemeTreeEditor
    {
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
