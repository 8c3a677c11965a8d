/*
 * Supplies the style set for the radio-button control by reusing every style member inherited from
 * CheckBoxBaseStyles; the only thing this class changes is Root.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing.Design;

using C1.Win.Themes;
using C1.Win.Input.Localization;
using C1.Win.Input.Theming;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Provides element styles for the <see cref="Input.C1RadioButton"/> element.
    /// </summary>
    [Editor(
        "C1.Win.Themes.Design.BaseThemesEditor, C1.Win.GaldaZo.5.Design",
        "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [ComVisible(false)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class RadioButtonStyles : CheckBoxBaseStyles
    {
        /// <summary>
        /// Internal, so instances are created only inside this assembly; the theme provider is
        /// passed unchanged to the base constructor.
        /// </summary>
        internal RadioButtonStyles(RadioButtonThemeProvider provider) : base(provider)
        {
            // Runs after the base constructor, so this value replaces any Root the base assigned.
            Root = "GaldaZo\\C1RadioButton";
        }
    }
}
