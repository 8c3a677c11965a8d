/*
 * Theme property holding a Point for a gradient center. It reads the Value entry as a point and
 * writes it only when the value is constant. Other entries, and the rest of the writing, are left
 * to the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describes a gradient center.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GradientCenterProp : ThemeProp<Point>
    {
        #region Serialization
        /// <inheritdoc />
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propValue)
                Value = serializer.ReadPoint();
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <inheritdoc />
        protected override void SerializeWrite(Serializer serializer)
        {
            // m_Value is written directly only in the constant case; otherwise nothing is written
            // here and the base call decides the rest.
            if (IsValueConst)
                serializer.WritePointProp(c_propValue, m_Value);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region ThemePropBase overrides

        /// <inheritdoc />
        public override ValueConverter Converter
        {
            // This converter selects the gradient-center conversion instead of a plain point.
            get { return ValueConverter.GradientCenter; }
        }
        #endregion
    }
}
