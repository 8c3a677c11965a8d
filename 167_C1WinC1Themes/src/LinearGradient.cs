using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Linear gradient
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LinearGradient : GradientModeBase
    {
        #region Predefined
        /// <summary>
        /// Predefined horizontal linear gradient mode
        /// </summary>
        public static readonly ThemeEnumValue<LinearGradientMode> HorizontalMode = new ThemeEnumValue<LinearGradientMode>(LinearGradientMode.Horizontal);

        /// <summary>
        /// Predefined vertical linear gradient mode
        /// </summary>
        public static readonly ThemeEnumValue<LinearGradientMode> VerticalMode = new ThemeEnumValue<LinearGradientMode>(LinearGradientMode.Vertical);

        /// <summary>
        /// Predefined diagonal down linear gradient mode
        /// </summary>
        public static readonly ThemeEnumValue<LinearGradientMode> DiagonalDownMode = new ThemeEnumValue<LinearGradientMode>(LinearGradientMode.DiagonalDown);

        /// <summary>
        /// Predefined diagonal up linear gradient mode
        /// </summary>
        public static readonly ThemeEnumValue<LinearGradientMode> DiagonalUpMode = new ThemeEnumValue<LinearGradientMode>(LinearGradientMode.DiagonalUp);
        #endregion

        /// <summary>
        /// Gradient mode
        /// </summary>
        public ThemeEnumValue<LinearGradientMode> Mode { get; private set; }

        /// <summary>
        /// Default gradient mode
        /// </summary>
        private static readonly ThemeEnumValue<LinearGradientMode> c_DefMode = HorizontalMode;

        /// <summary>
        /// Name of the saved property that holds Mode; renaming it stops older theme files from
        /// restoring their mode.
        /// </summary>
        private const string c_propMode = "Mode";

        /// <summary>
        /// Predefined linear gradients
        /// </summary>
        public static readonly LinearGradient Horizontal = new LinearGradient(HorizontalMode);
        /// <summary>
        /// Predefined linear gradients
        /// </summary>
        public static readonly LinearGradient Vertical = new LinearGradient(VerticalMode);
        /// <summary>
        /// Predefined linear gradients
        /// </summary>
        public static readonly LinearGradient DiagonalDown = new LinearGradient(DiagonalDownMode);
        /// <summary>
        /// Predefined linear gradients
        /// </summary>
        public static readonly LinearGradient DiagonalUp = new LinearGradient(DiagonalUpMode);

        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        public LinearGradient()
        {
            // A parameterless instance starts out horizontal, the same value SerializeReset
            // restores before a read.
            Mode = c_DefMode;
        }

        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        /// <param name="mode">gradient mode</param>
        public LinearGradient(LinearGradientMode mode)
            : this(new ThemeEnumValue<LinearGradientMode>(mode))
        {
        }

        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        /// <param name="mode">gradient mode</param>
        public LinearGradient(ThemeEnumValue<LinearGradientMode> mode)
        {
            // Mode is dereferenced by Equals, GetHashCode, Valid and the reference methods, so a
            // null here would fail much later instead of at construction.
            if (mode == null)
                throw new System.ArgumentException();
            Mode = mode;
        }

        #region Serialization

        /// <summary>
        /// Reset values
        /// </summary>
        protected override void SerializeReset()
        {
            // Reset runs before the saved properties are read, so a file that omits Mode yields
            // the horizontal default.
            Mode = c_DefMode;
        }

        /// <summary>
        /// Read info
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, System.Type type, string objectName)
        {
            // Unknown property names are ignored here rather than passed on to the base reader.
            switch (propName)
            {
                case c_propMode:
                    // The cast assumes the serializer returns exactly this enum value type for the
                    // requested type.
                    Mode = (ThemeEnumValue<LinearGradientMode>)serializer.ReadObject(typeof(ThemeEnumValue<LinearGradientMode>));
                    break;
            }
        }

        /// <summary>
        /// Write info
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            // Mode is written only when it differs from the default, which keeps saved files
            // short; the reader depends on Reset to bring the omitted default back.
            if (!Mode.Equals(c_DefMode))
                serializer.WriteObjectProp(c_propMode, Mode, false);
        }
        #endregion

        #region implementation

        #region Internal
        /// <summary>
        /// Internal implementation
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool GetBrushAttrs(out float angle)
        {
            // The angle is set first because an out parameter must be assigned even on the false
            // return.
            angle = 0f;
            LinearGradientMode mode;
            // Mode can be a theme value that has no value at the moment, in which case no brush
            // can be built and the caller gets false.
            if (!Mode.TryGetValue(out mode))
                return false;

            // The linear mode is cast to GradientMode before conversion, so the two enums must
            // keep matching numeric values.
            angle = Utils.Utils.GradientModeToAngle((GradientMode)mode);
            return true;
        }
        #endregion

        #region Object members
        /// <summary>
        /// Returns true if both objects are equal
        /// </summary>
        public override bool Equals(object obj)
        {
            LinearGradient f2 = obj as LinearGradient;
            if (f2 == null)
                return false;
            // Equality uses only Mode, which matches GetHashCode below; any new field must be
            // added to both.
            return Mode.Equals(f2.Mode);
        }

        /// <summary>
        /// Hash code
        /// </summary>
        public override int GetHashCode()
        {
            return Mode.GetHashCode();
        }
        #endregion

        #region IThemeGradient and others
        /// <summary>
        /// Convert current gradient to a different type of gradient mode.
        /// </summary>
        /// <exception cref="System.ArgumentException">conversion is not possible</exception>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override GradientModeBase Convert(ThemeBackgroundType newType)
        {
            // If the requested type already contains the linear flag, the same instance is kept.
            if ((newType & GradientType) != 0)
                return this;
            // Switching to radial drops the linear mode and uses the shared default radial
            // gradient.
            if ((newType & ThemeBackgroundType.GradientMode) == ThemeBackgroundType.RadialGradient)
                return RadialGradient.Default;
            if ((newType & ThemeBackgroundType.GradientMode) == ThemeBackgroundType.LinearGradient)
                return this;
            // Any type with neither gradient flag set ends up here and throws.
            throw new EShouldNeverBeHere();
        }

        /// <summary>
        /// If true the value is valid
        /// </summary>
        public override bool Valid
        {
            get
            {
                // Valid depends only on whether Mode currently resolves to a value.
                return Mode.HasValue;
            }
        }

        /// <summary>
        /// Gradient type
        /// </summary>
        public override ThemeBackgroundType GradientType
        {
            get
            {
                return ThemeBackgroundType.LinearGradient;
            }
        }

        /// <summary>
        /// Compare model's states.
        /// </summary>
        public override bool IsStateEqual(object obj)
        {
            LinearGradient g = obj as LinearGradient;
            if (g == null)
                return false;
            // State comparison is delegated to the mode value, which can differ from plain Equals.
            return Mode.IsStateEqual(g.Mode);
        }

        /// <summary>
        /// Returns true if the value contains the reference.
        /// </summary>
        public override bool ContainsReference(ThemeItem r)
        {
            return Mode.ContainsReference(r);
        }
        /// <summary>
        /// Separates a list of references in the value.
        /// </summary>
        public override void GetReferences(List<ThemeItem> references)
        {
            Mode.GetReferences(references);
        }
        /// <summary>
        /// Replaces references with new ones
        /// </summary>
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // Returning this when there is nothing to replace avoids creating a new object, so
            // callers can compare by reference to detect a change.
            if (!ContainsReference(oldRef))
                return this;
            // Instances are never modified in place; a replacement always produces a new gradient.
            return new LinearGradient((ThemeEnumValue<LinearGradientMode>)Mode.ReplaceReference(oldRef, newRef));
        }
        #endregion
        #endregion
    }
}
