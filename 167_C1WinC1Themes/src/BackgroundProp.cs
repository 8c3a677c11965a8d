/*
 * Holds a theme background value together with two attributes: AllowedTypes, a mask of the
 * background kinds the property accepts, and Flags. Reading maps each named entry to its field.
 * Writing stores only the attributes that differ from their defaults, and stores the background
 * itself only when IsValueConst holds. SerializeReset restores the defaults, so an attribute left
 * out of the stream reads back as its default. Referenced values are checked against AllowedTypes
 * through CheckBackgroundType, and HasValue is true only for a non-null, valid background.
 */
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Background prop value
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BackgroundProp : ThemeProp<ThemeBackground>
    {
        /// <summary>
        /// Default types
        /// </summary>
        public ThemeBackgroundType AllowedTypes { get; set; } = c_DefAllowedTypes;
        /// <summary>
        /// The default mask is All, so no background kind is excluded; SerializeWrite leaves
        /// AllowedTypes out while it still equals All.
        /// </summary>
        private const ThemeBackgroundType c_DefAllowedTypes = ThemeBackgroundType.All;
        private const string c_propAllowedTypes = "AllowedTypes";

        /// <summary>
        /// Flags
        /// </summary>
        public BackgroundFlags Flags { get; set; } = c_DefFlags;
        /// <summary>
        /// Only AllowTransparent is on by default, and it is the one flag this class stores, under
        /// the name in c_propAllowTransparent.
        /// </summary>
        private const BackgroundFlags c_DefFlags = BackgroundFlags.AllowTransparent;
        private const string c_propAllowTransparent = "AllowTransparent";

        #region Serialization
        /// <summary>
        /// Reset values
        /// </summary>
        protected override void SerializeReset()
        {
            // These must match the defaults that SerializeWrite skips; otherwise an attribute left
            // out because it was default would keep an old value after a read.
            AllowedTypes = ThemeBackgroundType.All;
            Flags = BackgroundFlags.AllowTransparent;
            base.SerializeReset();
        }

        /// <summary>
        /// Read info
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName,
          System.Type type, string objectName)
        {
            switch (propName)
            {
                case c_propValue:
                    Value = (ThemeBackground)serializer.ReadObject();
                    break;
                case c_propAllowedTypes:
                    AllowedTypes = (ThemeBackgroundType)serializer.ReadEnum(typeof(ThemeBackgroundType));
                    break;
                // The stored bool sets or clears just the AllowTransparent bit and leaves any
                // other bits in Flags as they are.
                case c_propAllowTransparent:
                    if (serializer.ReadBool())
                        Flags = Flags | BackgroundFlags.AllowTransparent;
                    else
                        Flags = Flags & ~BackgroundFlags.AllowTransparent;
                    break;
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        /// <summary>
        /// Write info
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            if (AllowedTypes != ThemeBackgroundType.All)
                serializer.WriteEnumProp(c_propAllowedTypes, AllowedTypes);
            // The flag is written only when the bit is not set; if the entry is missing on read,
            // the bit set by SerializeReset stays on.
            if ((Flags & BackgroundFlags.AllowTransparent) != BackgroundFlags.AllowTransparent)
                serializer.WriteBoolProp(c_propAllowTransparent, (Flags & BackgroundFlags.AllowTransparent) != 0);

            // A background value that is not constant is not stored by this class; the base data
            // is written after this class's own entries.
            if (IsValueConst)
                serializer.WriteObjectProp(c_propValue, m_Value, true);

            base.SerializeWrite(serializer);
        }
        #endregion

        #region Object members
        /// <summary>
        /// Convert background
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>converted value</returns>
        protected override object ConvertReferenceValue(object value)
        {
            // The base conversion result is cast to ThemeBackground and passed through
            // CheckBackgroundType with AllowedTypes, so a referenced background is fitted to the
            // kinds this property accepts before it is returned.
            var res = ((ThemeBackground)base.ConvertReferenceValue(value)).CheckBackgroundType(AllowedTypes);
            return res;
        }

        /// <summary>
        /// Assigns attributes to the object.
        /// </summary>
        /// <param name="source">Source object</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AssignAttrsFrom(ThemeItem source)
        {
            // The base attributes are copied first. AllowedTypes and Flags are copied only when
            // the source is also a BackgroundProp; otherwise they keep their current values.
            base.AssignAttrsFrom(source);
            BackgroundProp p = source as BackgroundProp;
            if (p != null)
            {
                AllowedTypes = p.AllowedTypes;
                Flags = p.Flags;
            }
        }
        #endregion

        #region ThemeProp

        /// <summary>
        /// Value converter for the type
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ValueConverter Converter
        {
            get
            {
                return ValueConverter.Background;
            }
        }

        /// <summary>
        /// Returns false if the property has no value. If true the value can be get by calling TryGetValue() function.
        /// </summary>
        public override bool HasValue
        {
            get
            {
                ThemeBackground bg;
                // A failed lookup, a null background and an invalid one all count as no value; for
                // a gradient background, invalid means any of its three parts lacks a value.
                if (!TryGetValue(out bg))
                    return false;
                return bg != null && bg.Valid;
            }
        }
        #endregion
    }
}
