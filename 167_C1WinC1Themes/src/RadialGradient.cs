using System.Collections.Generic;
using System.Drawing;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Radial gradient
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RadialGradient : GradientModeBase
    {
        /// <summary>
        /// Gradient center
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ThemeGradientCenterValue Center { get; private set; }
        /// <summary>
        /// Default gradient center
        /// </summary>
        private static readonly ThemeGradientCenterValue c_DefCenter = ThemeGradientCenterValue.Default;

        /// <summary>
        /// Predefined RadialGradient
        /// </summary>
        public static readonly RadialGradient Default = new RadialGradient(c_DefCenter);
        /// <summary>
        /// Name of the saved property that holds Center; renaming it stops older theme files from
        /// restoring their center.
        /// </summary>
        private const string c_propCenter = "Center";

        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        public RadialGradient()
        {
            // A parameterless instance uses the default center, the same value SerializeReset
            // restores.
            Center = c_DefCenter;
        }

        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        public RadialGradient(Point center)
            : this(new ThemeGradientCenterValue(center))
        {
        }

        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        public RadialGradient(ThemeGradientCenterValue center)
        {
            // Center is dereferenced by every other member, so null is rejected at construction.
            if (center == null)
                throw new System.ArgumentException();
            Center = center;
        }

        #region Serialization

        /// <summary>
        /// Reset values
        /// </summary>
        protected override void SerializeReset()
        {
            // Reset runs before reading, so a file without Center gets the default center.
            Center = c_DefCenter;
        }

        /// <summary>
        /// Read info
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, System.Type type, string objectName)
        {
            // Unknown property names are ignored rather than passed to the base reader.
            switch (propName)
            {
                case c_propCenter:
                    Center = (ThemeGradientCenterValue)serializer.ReadObject(typeof(ThemeGradientCenterValue));
                    break;
            }
        }

        /// <summary>
        /// Write info
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            // Only a non-default center is written; on read, Reset supplies the omitted default.
            if (!Center.Equals(c_DefCenter))
                serializer.WriteObjectProp(c_propCenter, Center, false);
        }
        #endregion

        #region implementation

        #region Internal
        /// <summary>
        /// Internal implementation
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool GetBrushAttrs(out Point center)
        {
            // The center is an out parameter filled by TryGetValue, and false means it has no
            // value, so no radial brush can be built.
            if (!Center.TryGetValue(out center))
                return false;
            return true;
        }
        #endregion

        #region Object members
        /// <summary>
        /// Returns true if both objects are equal
        /// </summary>
        public override bool Equals(object obj)
        {
            RadialGradient f2 = obj as RadialGradient;
            if (f2 == null)
                return false;
            // Equality compares only Center, consistent with GetHashCode.
            return Center.Equals(f2.Center);
        }

        /// <summary>
        /// Hash code
        /// </summary>
        public override int GetHashCode()
        {
            return Center.GetHashCode();
        }
        #endregion

        #region IThemeGradient
        /// <summary>
        /// Convert current gradient to a different type of gradient mode.
        /// </summary>
        /// <exception cref="System.ArgumentException">conversion is not possible</exception>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override GradientModeBase Convert(ThemeBackgroundType newType)
        {
            // If the requested type already includes the radial flag, the instance is kept.
            if ((newType & GradientType) != 0)
                return this;
            if ((newType & ThemeBackgroundType.GradientMode) == ThemeBackgroundType.RadialGradient)
                return this;
            // Switching to linear discards the center and uses the shared horizontal gradient.
            if ((newType & ThemeBackgroundType.GradientMode) == ThemeBackgroundType.LinearGradient)
                return LinearGradient.Horizontal;
            // A type with neither gradient flag throws.
            throw new EShouldNeverBeHere();
        }

        /// <summary>
        /// Gradient type
        /// </summary>
        public override ThemeBackgroundType GradientType
        {
            get
            {
                return ThemeBackgroundType.RadialGradient;
            }
        }

        /// <summary>
        /// IThemeValue implementation
        /// </summary>
        public override bool Valid
        {
            get
            {
                return Center.HasValue;
            }
        }

        /// <summary>
        /// Compare model's states.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true if equal</returns>
        public override bool IsStateEqual(object obj)
        {
            RadialGradient m = obj as RadialGradient;
            if (m == null)
                return false;
            return Center.IsStateEqual(m.Center);
        }

        /// <summary>
        /// Returns true if the value contains the reference.
        /// </summary>		
        /// <param name="r">reference</param>
        public override bool ContainsReference(ThemeItem r)
        {
            return Center.ContainsReference(r);
        }
        /// <summary>
        /// Separates a list of references in the value.
        /// </summary>		
        /// <param name="references">list of references</param>
        public override void GetReferences(List<ThemeItem> references)
        {
            Center.GetReferences(references);
        }
        /// <summary>
        /// Replaces references with new ones
        /// </summary>
        /// <param name="oldRef">old reference</param>
        /// <param name="newRef">new reference</param>
        /// <returns>new instance of the value</returns>
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // Returns the same instance when nothing changes, so callers can detect a replacement
            // by reference.
            if (!ContainsReference(oldRef))
                return this;
            return new RadialGradient((ThemeGradientCenterValue)Center.ReplaceReference(oldRef, newRef));
        }
        #endregion
        #endregion
    }
}
