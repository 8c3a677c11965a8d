/*
 * Theme property holding a ThemeBlend gradient pattern. It reads the Value entry as a ThemeBlend
 * object and writes it only when the value is constant. HasValue reports a value only when the
 * blend resolves and passes ThemeBlend.Valid.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describes a <see cref="Blend"/> multi-color blending
    /// pattern for gradient brushes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BlendProp : ThemeProp<ThemeBlend>
    {
        #region Serialize
        /// <inheritdoc />
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            // Only the Value entry is read here; any other name goes to the base class.
            if (propName == c_propValue)
                Value = (ThemeBlend)serializer.ReadObject(typeof(ThemeBlend));
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <inheritdoc />
        protected override void SerializeWrite(Serializer serializer)
        {
            // A value that is not constant is not written here; the base call below runs in every
            // case.
            if (IsValueConst)
                serializer.WriteObjectProp(c_propValue, m_Value, false);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region ThemePropBase overrides

        /// <inheritdoc />
        public override ValueConverter Converter
        {
            get { return ValueConverter.ThemeBlend; }
        }
        #endregion

        // override HasValue and do additional checks on the Blend contents

        #region IThemeStateComparable

        /// <inheritdoc />
        public override bool HasValue
        {
            get
            {
                ThemeBlend blend;
                // If the value cannot be resolved at all, there is no value.
                if (!TryGetValue(out blend)) return false;
                // A blend with fewer than two items, or with a position or factor outside 0..1,
                // counts as no value. For example, the items (0,0) and (1.5,1) give false.
                return blend != null && blend.Valid;
            }
        }
        #endregion
    }
}
