/*
 * String property that differs from StringProp only in its converter, ValueConverter.FontName.
 * Reading and writing are inherited unchanged.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describing a Font Name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FontNameProp : StringProp
    {
        #region ThemePropBase overrides

        /// <inheritdoc />
        public override ValueConverter Converter
        {
            get { return ValueConverter.FontName; }
        }
        #endregion
    }
}
