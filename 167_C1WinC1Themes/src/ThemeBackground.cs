using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    #region ThemeBackground

    /// <summary>Defines a background.</summary>
    public abstract class ThemeBackground : ISerializable, IThemeItemRefOwner
    {
        /// <summary>Defines a transparent background.</summary>
        public static readonly ThemeSolidBackground Transparent = new ThemeSolidBackground(Color.Transparent);

        /// <summary>Defines a white background.</summary>
        public static readonly ThemeSolidBackground White = new ThemeSolidBackground(Color.White);

        #region Solid

        /// <returns>If this background is solid (only color used), then returns Color used, Nothing otherwise.
        /// Do not deserialize this object, use Valid() function instead.</returns>
        public abstract Nullable<Color> GetSolidColor();

        /// <summary>Converts background description to other background representation.</summary>
        /// <param name="newType">Target type.</param>
        /// <returns>
        /// Converted background (on successfull conversion new background, old one otherwise).
        /// Return value may be of different type than original, only one condition guaranteed:
        /// Convert(x).BackgroundType == x.
        /// Use this function to convert background to different representation e.g. call is equivalent to:
        ///   if(b.BackgroundType == ThemeBackgroundType.TwoColorGradient)
        ///     b = b.Convert(ThemeBackgroundType.MultiColorGradient);
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public abstract ThemeBackground Convert(ThemeBackgroundType newType);

        /// <summary>
        /// Returns a ThemeBrushBase object that can be used to draw with this backgorund.
        /// </summary>
        /// <returns>Brush information.</returns>
        public abstract ThemeBrushBase GetBrush();

        /// <returns>True if description is valid false otherwise. Invalid objects, even when serialized using XmlSerializer will be serialized back as invalid.</returns>
        public abstract bool Valid { get; }

        /// <include file='Doc/ThemeBackground.xml' path='Background/BackgroundType/*'/>
        /// <summary>See type of this background (solid, gradient).</summary>
        public abstract ThemeBackgroundType BackgroundType { get; }

        /// <summary>Compares the state of this object with another object.</summary>
        /// <returns>True if both objects have the same state.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsStateEqual(object obj);

        /// <summary>Public for internal usage only.</summary>
        /// <param name="references">List that receives the referenced items.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void GetReferences(List<ThemeItem> references);

        /// <summary>Public for internal usage only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);

        /// <summary>Public for internal usage only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool ContainsReference(ThemeItem r);

        #region ISerializable Members

        /// <summary>For internal use.</summary>
        protected virtual void SerializeReset()
        {
        }

        /// <summary>For internal use.</summary>
        protected virtual void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            // The base skips the unknown element so the reader stays positioned on the next
            // property. Overrides must either consume their element or fall through to this.
            serializer.SkipCurrentElement();
        }

        /// <summary>For internal use.</summary>
        protected virtual void SerializeWrite(Serializer serializer)
        {
        }

        /// <summary>For internal use.</summary>
        protected virtual void SerializeAfterDeserialization(Serializer serializer)
        {
        }

        /// <summary>Public for internal usage only. Check background type. Convert to allowed or Solid type if not allowed. Select best type from allowed.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ThemeBackground CheckBackgroundType(ThemeBackgroundType allowedTypes)
        {
            // The current type passes when all its bits lie within allowedTypes. For example,
            // TwoColorLinear against a mask of TwoColorLinear|Solid returns this unchanged.
            if ((this.BackgroundType & allowedTypes) == this.BackgroundType)
                return this;
            // A mask of only Solid goes straight to a solid conversion. Otherwise the checks below
            // run in a fixed priority: two-color linear, two-color radial, multi-color linear,
            // multi-color radial.
            if (allowedTypes == ThemeBackgroundType.Solid)
                return this.Convert(ThemeBackgroundType.Solid);
            if ((allowedTypes & ThemeBackgroundType.TwoColorLinear) != 0)
                return this.Convert(ThemeBackgroundType.TwoColorLinear);
            if ((allowedTypes & ThemeBackgroundType.TwoColorRadial) != 0)
                return this.Convert(ThemeBackgroundType.TwoColorRadial);
            if ((allowedTypes & ThemeBackgroundType.MultiColorLinear) != 0)
                return this.Convert(ThemeBackgroundType.MultiColorLinear);
            if ((allowedTypes & ThemeBackgroundType.MultiColorRadial) != 0)
                return this.Convert(ThemeBackgroundType.MultiColorRadial);
            // Reached when allowedTypes has none of the four gradient bits, including a mask of 0.
            // Solid is the fallback.
            return Convert(ThemeBackgroundType.Solid);
        }

        #region Internal ISerializable Members

        /// <summary>
        /// Explicit interface members forward to the protected virtuals, so subclasses customise
        /// serialization without exposing it publicly.
        /// </summary>
        void ISerializable.Reset()
        {
            this.SerializeReset();
        }

        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            this.SerializeReadProp(serializer, propName, type, objectName);
        }

        void ISerializable.Write(Serializer serializer)
        {
            this.SerializeWrite(serializer);
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
            this.SerializeAfterDeserialization(serializer);
        }
        #endregion

        #endregion
        #endregion
    }

    #endregion

    #region ThemeSolidBackground

    /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"]']'/>
    /// <summary>Defines a solid colored background.</summary>
    public class ThemeSolidBackground : ThemeBackground
    {
        // Serialization constants
        // ReSharper disable InconsistentNaming
        private const string c_propColor = "Color";
        // ReSharper restore InconsistentNaming

        // Serialization default values
        // ReSharper disable once InconsistentNaming
        private static readonly ThemeColorValue c_DefColor = ThemeColorValue.White;

        /// <summary>
        /// Starts at the serialization default. A Color property missing from serialized data
        /// leaves white.
        /// </summary>
        private ThemeColorValue _color = c_DefColor;

        #region Constructors

        /// <summary>For internal use.</summary>
        internal ThemeSolidBackground()
        {
        }

        /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"][@name="ctor"]/Color/*'/>>
        public ThemeSolidBackground(ThemeColorValue color)
        {
            // A null color is rejected here, so _color is never null after public construction.
            if (color == null)
                throw new ArgumentException();
            _color = color;
        }
        
        /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"][@name="ctor"]/Color/*'/>>
        public ThemeSolidBackground(Color color)
            : this(new ThemeColorValue(color))
        {
        }
        #endregion

        #region ISerializable Members

        /// <summary>For internal use. Restores object state (by setting all properties to default values).</summary>
        protected override void SerializeReset()
        {
            // Must match c_DefColor, because SerializeWrite omits the value when it equals that
            // default.
            _color = c_DefColor;
        }

        /// <summary>For internal use. Restores object state by reading specified property.</summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propColor)
                _color = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <summary>For internal use. Saves object state using WriteProp calls.</summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            // The default color is not written. Reading relies on SerializeReset restoring the
            // same default.
            if (!_color.Equals(c_DefColor))
                serializer.WriteObjectProp(c_propColor, _color, false);
            base.SerializeWrite(serializer);
        }

        #endregion

        #region FillDescription

        /// <summary>Two solid backgrounds are equal if they have the same values (references do not count).</summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>True if <b>this</b> object is equal to <b>value</b> object.</returns>
        public override bool Equals(object obj)
        {
            ThemeSolidBackground surf = obj as ThemeSolidBackground;
            if (surf == null)
                return false;
            // Uses value equality of the color, not IsStateEqual. The summary says references do
            // not count.
            return _color.Equals(surf._color);
        }

        /// <summary>For internal use.</summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            return _color.GetHashCode();
        }

        /// <summary>For internal use.</summary>
        /// <returns>Returns Color.</returns>
        public override Nullable<Color> GetSolidColor()
        {
            // An unresolved color yields null rather than a default.
            if (_color.HasValue)
                return _color.Value;
            return null;
        }

        /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"]/Convert/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        
        public override ThemeBackground Convert(ThemeBackgroundType newType)
        {
            // Every gradient form repeats the same color, so the result paints identically to the
            // solid fill.
            switch (newType)
            {
                case ThemeBackgroundType.Solid:
                    return this;

                case ThemeBackgroundType.MultiColorLinear:
                    // The blend has two stops, 0 and 1, both the solid color. This is the minimal
                    // multi-color equivalent.
                    return new ThemeGradientBackground(
                        _color,
                        new MultiColorGradient(new ThemeColorBlendValue(new ThemeColorBlendItem[] {
                           new ThemeColorBlendItem(ThemeFloatValue.Zero, _color),
                           new ThemeColorBlendItem(ThemeFloatValue.One, _color),
                        })),
                        LinearGradient.Horizontal);

                case ThemeBackgroundType.MultiColorRadial:
                    return new ThemeGradientBackground(
                        _color,
                        new MultiColorGradient(new ThemeColorBlendValue(new ThemeColorBlendItem[] {
                           new ThemeColorBlendItem(ThemeFloatValue.Zero, _color),
                           new ThemeColorBlendItem(ThemeFloatValue.One, _color),
                        })),
                        RadialGradient.Default);

                case ThemeBackgroundType.TwoColorLinear:
                    return new ThemeGradientBackground(
                        _color,
                        new TwoColorGradient(_color, _color),
                        LinearGradient.Horizontal);

                case ThemeBackgroundType.TwoColorRadial:
                    return new ThemeGradientBackground(
                        _color,
                        new TwoColorGradient(_color, _color),
                        RadialGradient.Default);

                default:
                    // Reached for any value that is not exactly one of the five single kinds, for
                    // example a combined mask.
                    throw new EShouldNeverBeHere();
            }
        }
        #endregion

        /// <returns>A ThemeBrushBase object that can be used to draw with this background.</returns>
        public override ThemeBrushBase GetBrush()
        {
            Color c;
            // Returns null when the color cannot be resolved. Callers must check before drawing.
            if (_color.TryGetValue(out c))
                return new ThemeSolidBrush(c);
            return null;
        }

        /// <returns>True if description is valid false otherwise.</returns>
        public override bool Valid => _color.HasValue;

        /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"]/BackgroundType/*'/>
        public override ThemeBackgroundType BackgroundType => ThemeBackgroundType.Solid;

        /// <returns>Solid color.</returns>
        /// <remarks>This object must necessarily be of Solid type (see BackgroundType property) before calling GetSolidColor.
        /// Use Convert function to convert this background to solid type.</remarks>
        public ThemeColorValue Color => _color;

        /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"]/IsStateEqual/*'/>
        public override bool IsStateEqual(object obj)
        {
            ThemeSolidBackground solid = obj as ThemeSolidBackground;
            if (solid == null)
                return false;

            return _color.IsStateEqual(solid._color);
        }

        /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"]/ContainsReference/*'/>
        public override bool ContainsReference(ThemeItem r)
        {
            return _color.ContainsReference(r);
        }

        /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"]/GetReferences/*'/>
        public override void GetReferences(List<ThemeItem> references)
        {
            _color.GetReferences(references);
        }

        /// <include file='Doc/ThemeBackground.xml' path='Background[@type="Solid"]/ReplaceReference/*'/>
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // Returns a new instance instead of mutating, so shared instances such as White and
            // Transparent are never altered.
            if (this.ContainsReference(oldRef))
                return new ThemeSolidBackground((ThemeColorValue)_color.ReplaceReference(oldRef, newRef));
            return this;
        }
    }
    #endregion
}
