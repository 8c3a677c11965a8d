using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    #region GradientColors

    /// <summary>Defines a list of colors used to draw a gradient fill.</summary>
    public abstract class GradientColors : ISerializable, IThemeItemRefOwner
    {
        #region ISerializable Members

        /// <summary>For internal use. Restores object state (by setting all properties to default values).</summary>
        protected abstract void SerializeReset();

        /// <summary>For internal use. Restores object state by reading specified property.</summary>
        protected abstract void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName);
        /// <summary>For internal use. Saves object state using WriteProp calls.</summary>
        protected abstract void SerializeWrite(Serializer serializer);

        #region Internal ISerializable Members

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
        }
        #endregion
        #endregion

        /// <returns>If this object to defines only one color then returns it's color, Nothing otherwise.
        /// Do not deserialize this object, use Valid property instead.</returns>
        public Nullable<Color> GetSolidColor()
        {
            ThemeColorValue result = GetDefSolidColor();
            if (result.HasValue)
                return result.Value;
            return null;
        }

        /// <summary>Public for internal usage only. Public to be listed by serializer.</summary>
        /// <returns>If this object to defines only one color then returns it's color, Invalid color otherwise.</returns>
        public abstract ThemeColorValue GetDefSolidColor();

        /// <summary>Converts gradient to other gradient type or type to non-gradient type or non-gradient to type.</summary>
        /// <param name="newType">Target type.</param>
        /// <returns>
        /// Converted gradient (on successfull conversion new gradient, old one otherwise).
        /// Return value may be of different type than original, only one condition guaranteed:
        /// Convert({0}).BackgroundType is (newType &amp; ThemeBackgroundType.GradientColor).
        /// Use this function to convert gradient to different representation e.g. call is equivalent to:
        ///   if(g.GradientType == ThemeBackgroundType.TwoColorGradient)
        ///     g = b.Convert(ThemeBackgroundType.MultiColorGradient);
        /// This function may be usefull for description with gradient color type different that GradientColor
        /// to be converted to Solid but it should not be used explicitly because it has no effect on such object.
        /// If object has no solid representation (e.g. empty color blend) then it will remain intact.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract GradientColors Convert(ThemeBackgroundType newType);

        /// <returns>True if description is valid false otherwise. Invalid objects, even when serialized using XmlSerializer will be serialized back as invalid.</returns>
        public abstract bool Valid { get; }

        /// <summary>Gradient type.</summary>
        public abstract ThemeBackgroundType GradientType { get; }

        /// <summary>Compares the state of this object with another object.</summary>
        /// <returns>True if both objects have the same state.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsStateEqual(object obj);

        /// <summary>Public for internal usage only.</summary>
        /// <returns>True if there is a reference to the specified item.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool ContainsReference(ThemeItem r);

        /// <summary>Public for internal usage only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void GetReferences(List<ThemeItem> references);

        /// <summary>Public for internal usage only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);
    }
    #endregion

    #region TwoColorGradient

    /// <summary>Describes two colors gradient.</summary>
    public class TwoColorGradient : GradientColors
    {
        #region Members

        // Serialization constants
        // ReSharper disable InconsistentNaming
        private const string c_propColor1 = "Color1";
        /// <summary>
        /// Property names used as element names in serialized data. Renaming them breaks reading
        /// existing data.
        /// </summary>
        private const string c_propColor2 = "Color2";
        private const string c_propBlend = "Blend";
        // ReSharper restore InconsistentNaming

        /// <summary>Gradient first color.</summary>
        public ThemeColorValue Color1 { get; private set; } = c_DefColor1;

        /// <summary>Gradient second color.</summary>
        public ThemeColorValue Color2 { get; private set; } = c_DefColor2;

        /// <summary>Blend parameters.</summary>
        public ThemeBlendValue Blend { get; private set; } = c_DefBlend;

        // Serialization default values
        // ReSharper disable InconsistentNaming
        private static readonly ThemeColorValue c_DefColor1 = ThemeColorValue.Transparent;
        /// <summary>
        /// Static initializers run in textual order. These defaults must stay above Default, or
        /// Default would be built from nulls and the constructor would throw ArgumentException.
        /// </summary>
        private static readonly ThemeColorValue c_DefColor2 = ThemeColorValue.Transparent;
        private static readonly ThemeBlendValue c_DefBlend = ThemeBlendValue.Default;
        // ReSharper restore InconsistentNaming

        /// <summary>Default two-color gradient.</summary>
        public static readonly TwoColorGradient Default = new TwoColorGradient(c_DefColor1, c_DefColor2, c_DefBlend);
        #endregion

        #region Constructors

        /// <summary>Creates TwoColorGradient object.</summary>
        public TwoColorGradient()
        {
        }

        /// <summary>Creates TwoColorGradient object with specified parameters.</summary>
        /// <param name="color1">Lighter color (top color for leniar gradient, center for radial gradient).</param>
        /// <param name="color2">Darker color (bottom color for leniar gradient, boundary for radial gradient).</param>
        public TwoColorGradient(Color color1, Color color2)
            : this(color1, color2, ThemeBlend.Default)
        {
        }

        /// <summary>Creates TwoColorGradient object with specified parameters.</summary>
        /// <param name="color1">Lighter color (top color for leniar gradient, center for radial gradient).</param>
        /// <param name="color2">Darker color (bottom color for leniar gradient, boundary for radial gradient).</param>
        /// <param name="blend">Gradient description.</param>
        public TwoColorGradient(Color color1, Color color2, ThemeBlend blend)
            : this(new ThemeColorValue(color1), new ThemeColorValue(color2), new ThemeBlendValue(blend))
        {
        }

        /// <summary>Creates TwoColorGradient object with specified parameters.</summary>
        /// <param name="color1">Lighter color (top color for leniar gradient, center for radial gradient).</param>
        /// <param name="color2">Darker color (bottom color for leniar gradient, boundary for radial gradient).</param>
        /// <param name="blend">Gradient description.</param>
        public TwoColorGradient(ThemeColorValue color1, ThemeColorValue color2, ThemeBlendValue blend)
        {
            // All three parts are required. After construction no property is null.
            if (color1 == null || color2 == null || blend == null)
                throw new ArgumentException();
            this.Color1 = color1;
            this.Color2 = color2;
            this.Blend = blend;
        }

        /// <summary>Creates TwoColorGradient object with specified parameters.</summary>
        /// <param name="color1">Lighter color (top color for leniar gradient, center for radial gradient).</param>
        /// <param name="color2">Darker color (bottom color for leniar gradient, boundary for radial gradient).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TwoColorGradient(ThemeColorValue color1, ThemeColorValue color2)
            : this(color1, color2, c_DefBlend)
        {
        }
        #endregion

        #region ISerializable Members

        /// <summary>For internal use. Restores object state (by setting all properties to default values).</summary>
        protected override void SerializeReset()
        {
            // Must stay equal to the defaults SerializeWrite compares against, since default
            // values are never written.
            this.Color1 = c_DefColor1;
            this.Color2 = c_DefColor2;
            this.Blend = c_DefBlend;
        }

        /// <summary>For internal use. Restores object state by reading specified property.</summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            // Property names not listed here are ignored.
            if (propName == c_propColor1)
                this.Color1 = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
            else if (propName == c_propColor2)
                this.Color2 = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
            else if (propName == c_propBlend)
                this.Blend = (ThemeBlendValue)serializer.ReadObject(typeof(ThemeBlendValue));
        }

        /// <summary>For internal use. Saves object state using WriteProp calls.</summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            // Each value equal to its default is omitted from output.
            if (!this.Color1.Equals(c_DefColor1))
                serializer.WriteObjectProp(c_propColor1, this.Color1, false);
            if (!this.Color2.Equals(c_DefColor2))
                serializer.WriteObjectProp(c_propColor2, this.Color2, false);
            if (!this.Blend.Equals(c_DefBlend))
                serializer.WriteObjectProp(c_propBlend, this.Blend, false);
        }
        #endregion

        #region FillDescription

        /// <summary>Public for internal usage only. Public to be listed for serializer.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetBrushAttrs(out Color color1, out Color color2, out Blend blend)
        {
            // The outs are assigned up front so every early return leaves them defined.
            color1 = Color.Empty;
            color2 = Color.Empty;
            blend = null;
            if (!this.Color1.TryGetValue(out color1))
                return false;
            if (!this.Color2.TryGetValue(out color2))
                return false;
            ThemeBlend thBlend;
            // A blend that is unresolved or invalid makes the whole attribute set unusable.
            if (!this.Blend.TryGetValue(out thBlend) || !thBlend.Valid)
                return false;
            // A default blend is returned as null, which callers can treat as plain two-color
            // interpolation.
            blend = thBlend.Equals(ThemeBlend.Default) ? null : thBlend.ToBlend();
            return true;
        }

        /// <summary>Two color gradients are equal if they have the same values (references do not count).</summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>True if <b>this</b> object is equal to <b>value</b> object.</returns>
        public override bool Equals(object obj)
        {
            TwoColorGradient soft = obj as TwoColorGradient;
            if (soft == null)
                return false;
            return this.Color1.Equals(soft.Color1) && this.Color2.Equals(soft.Color2) && this.Blend.Equals(soft.Blend);
        }

        /// <summary>For internal use.</summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // XOR of the parts. Swapping Color1 and Color2 gives the same hash, which is
            // acceptable because Equals still tells them apart.
            return this.Color1.GetHashCode() ^ this.Color2.GetHashCode() ^ this.Blend.GetHashCode();
        }

        /// <summary>Public for internal usage only. Public to be listed by serializer.</summary>
        /// <returns>If this object to defines only one color then returns it's color, Nothing otherwise.</returns>
        public override ThemeColorValue GetDefSolidColor()
        {
            // Color1 stands for the solid color, even when Color2 differs.
            return Color1;
        }

        /// <summary>Converts gradient to other gradient type or type to non-gradient type or non-gradient to type.</summary>
        /// <param name="newType">Target type.</param>
        /// <returns>
        /// Converted gradient (on successfull conversion new gradient, old one otherwise).
        /// Return value may be of different type than original, only one condition guaranteed:
        /// Convert(x).BackgroundType == x.BackgroundType.
        /// Use this function to convert gradient to different representation e.g. call is equivalent to:
        ///   if(g.GradientType == ThemeBackgroundType.TwoColorGradient)
        ///     g = b.Convert(ThemeBackgroundType.MultiColorGradient);
        /// This function may be usefull for description with gradient color type different that GradientColor
        /// to be converted to Solid but it should not be used explicitly because it has no effect on such object.
        /// If object has no solid representation (e.g. empty color blend) then it will remain intact.
        /// </returns>
        public override GradientColors Convert(ThemeBackgroundType newType)
        {
            // Any target mask sharing the two-color bit keeps this instance.
            if ((newType & this.GradientType) != 0)
                return this;
            switch (newType & ThemeBackgroundType.GradientColor)
            {
                case ThemeBackgroundType.TwoColorGradient:
                    return this;
                case ThemeBackgroundType.MultiColorGradient:
                    // The two colors become stops at 0 and 1. Blend is not carried over, so a
                    // non-default blend shape is lost.
                    return new MultiColorGradient(
                        new ThemeColorBlendValue(new ThemeColorBlend(new ThemeColorBlendItem[] {
                           new ThemeColorBlendItem(ThemeFloatValue.Zero, this.Color1),
                           new ThemeColorBlendItem(ThemeFloatValue.One, this.Color2),
                        })));
            }
            // Reached when newType carries no gradient-color bit.
            throw new EShouldNeverBeHere();
        }

        /// <returns>True if description is valid false otherwise.</returns>
        public override bool Valid => this.Color1.HasValue && this.Color2.HasValue && this.Blend.HasValue;

        /// <summary>Gradient type.</summary>
        public override ThemeBackgroundType GradientType => ThemeBackgroundType.TwoColorGradient;

        /// <include file='Doc/GradientColors.xml' path='GradientColors/IsStateEqual/*'/>
        public override bool IsStateEqual(object obj)
        {
            TwoColorGradient twoColor = obj as TwoColorGradient;
            if (twoColor == null)
                return false;

            return Color1.IsStateEqual(twoColor.Color1) && Color2.IsStateEqual(twoColor.Color2) && Blend.IsStateEqual(twoColor.Blend);
        }

        /// <include file='Doc/GradientColors.xml' path='GradientColors/ContainsReference/*'/>
        public override bool ContainsReference(ThemeItem r)
        {
            return Color1.ContainsReference(r) || Color2.ContainsReference(r) || Blend.ContainsReference(r);
        }

        /// <include file='Doc/GradientColors.xml' path='GradientColors/GetReferences/*'/>
        public override void GetReferences(List<ThemeItem> references)
        {
            Color1.GetReferences(references);
            Color2.GetReferences(references);
            Blend.GetReferences(references);
        }

        /// <include file='Doc/GradientColors.xml' path='GradientColors/ReplaceReference/*'/>
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            if (!this.ContainsReference(oldRef))
                return this;
            return new TwoColorGradient(
                (ThemeColorValue)Color1.ReplaceReference(oldRef, newRef),
                (ThemeColorValue)Color2.ReplaceReference(oldRef, newRef),
                (ThemeBlendValue)Blend.ReplaceReference(oldRef, newRef));
        }
        #endregion
    }
    #endregion

    #region MultiColorGradient

    /// <summary>Describes gradient color blend.</summary>
    public class MultiColorGradient : GradientColors
    {
        #region Members

        // Serialization constants
        // ReSharper disable once InconsistentNaming
        private const string c_propColors = "Colors";

        // Serialization default values
        private static readonly ThemeColorBlendValue c_DefColors = ThemeColorBlendValue.Default;

        /// <summary>Gradient color blend.</summary>
        private ThemeColorBlendValue _colors = c_DefColors;
        #endregion

        #region Constructors

        /// <summary>Creates MultiColorGradient object.</summary>
        public MultiColorGradient()
        {
        }

        /// <summary>Creates MultiColorGradient object with specified parameters.</summary>
        /// <param name="colors">Gradient color blend.</param>
        public MultiColorGradient(ThemeColorBlend colors)
            : this(new ThemeColorBlendValue(colors))
        {
        }

        /// <summary>Creates MultiColorGradient object with specified parameters.</summary>
        /// <param name="colors">Gradient color blend.</param>
        public MultiColorGradient(ThemeColorBlendValue colors)
        {
            // No null check here, unlike TwoColorGradient.
            _colors = colors;
        }
        #endregion

        #region ISerializable Members

        /// <summary>For internal use. Restores object state (by setting all properties to default values).</summary>
        protected override void SerializeReset()
        {
            // Must match c_DefColors, because SerializeWrite omits the default.
            _colors = c_DefColors;
        }

        /// <summary>For internal use. Restores object state by reading specified property.</summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propColors)
                _colors = (ThemeColorBlendValue)serializer.ReadObject(typeof(ThemeColorBlendValue));
        }

        /// <summary>For internal use. Saves object state using WriteProp calls.</summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            if (!_colors.Equals(c_DefColors))
                serializer.WriteObjectProp(c_propColors, _colors, false);
        }
        #endregion

        #region FillDescription

        /// <summary>Public for internal usage only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetBrushAttrs(out ColorBlend cb)
        {
            cb = null;
            ThemeColorBlend thColBlend;
            if (!_colors.TryGetValue(out thColBlend) || !thColBlend.Valid)
                return false;
            // Reached only for a resolved and valid blend. Otherwise cb stays null and false is
            // returned.
            cb = thColBlend.ToColorBlend();
            return true;
        }

        /// <summary>Two multy color gradients are equal if they have the same values (references do not count).</summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>True if <b>this</b> object is equal to <b>value</b> object.</returns>
        public override bool Equals(object obj)
        {
            MultiColorGradient soft = obj as MultiColorGradient;
            if (soft == null)
                return false;
            return _colors.Equals(soft._colors);
        }

        /// <summary>For internal use.</summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            return _colors.GetHashCode();
        }

        /// <summary>Public for internal usage only. Public to be listed by serializer.</summary>
        /// <returns>If this object to defines only one color then returns it's color, White otherwise.</returns>
        public override ThemeColorValue GetDefSolidColor()
        {
            // An unresolved or empty blend falls back to White, not to an invalid value.
            ThemeColorBlend blend;
            if (!_colors.TryGetValue(out blend))
                return ThemeColorValue.White;
            if (blend.Count <= 0)
                return ThemeColorValue.White;
            // The first stop's color stands for the whole gradient.
            return blend[0].Color;
        }

        /// <summary>Converts gradient to other gradient type or type to non-gradient type or non-gradient to type.</summary>
        /// <param name="newType">Target type.</param>
        /// <returns>
        /// Converted gradient (on successfull conversion new gradient, old one otherwise).
        /// Return value may be of different type than original, only one condition guaranteed:
        /// Convert({0}).BackgroundType is (newType &amp; ThemeBackgroundType.GradientColor).
        /// Use this function to convert gradient to different representation e.g. call is equivalent to:
        ///   if(g.GradientType == ThemeBackgroundType.TwoColorGradient)
        ///     g = b.Convert(ThemeBackgroundType.MultiColorGradient);
        /// This function may be usefull for description with gradient color type different that GradientColor
        /// to be converted to Solid but it should not be used explicitly because it has no effect on such object.
        /// If object has no solid representation (e.g. empty color blend) then it will remain intact.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override GradientColors Convert(ThemeBackgroundType newType)
        {
            if ((newType & GradientType) != 0)
                return this;
            switch (newType & ThemeBackgroundType.GradientColor)
            {
                case ThemeBackgroundType.TwoColorGradient:
                    ThemeColorBlend blend;
                    // Unresolved or empty blends convert to the transparent Default gradient.
                    if (!_colors.TryGetValue(out blend))
                        return TwoColorGradient.Default;
                    if (blend.Count <= 0)
                        return TwoColorGradient.Default;
                    // Only the first and last stops survive. For example, stops red, green, blue
                    // become red to blue, and green and the stop positions are dropped.
                    return new TwoColorGradient(blend[0].Color, blend[blend.Count - 1].Color);
                case ThemeBackgroundType.MultiColorGradient:
                    return this;
            }
            // Reached when newType carries no gradient-color bit.
            throw new EShouldNeverBeHere();
        }

        /// <returns>True if description is valid false otherwise.</returns>
        public override bool Valid
        { 
            get
            {
                ThemeColorBlend blend;
                if (!_colors.TryGetValue(out blend))
                    return false;
                // Validity depends on the resolved blend itself, not just on having a value.
                return blend.Valid;
            }
        }

        /// <summary>See type of this gradient.</summary>
        public override ThemeBackgroundType GradientType => ThemeBackgroundType.MultiColorGradient;

        /// <summary>Defines gradient color blend.</summary>
        public ThemeColorBlendValue Colors => _colors;

        /// <include file='Doc/GradientColors.xml' path='GradientColors/IsStateEqual/*'/>
        public override bool IsStateEqual(object obj)
        {
            MultiColorGradient multiColor = obj as MultiColorGradient;
            if (multiColor == null)
                return false;

            return Colors.IsStateEqual(multiColor.Colors);
        }

        /// <include file='Doc/GradientColors.xml' path='GradientColors/ContainsReference/*'/>
        public override bool ContainsReference(ThemeItem r)
        {
            return Colors.ContainsReference(r);
        }

        /// <include file='Doc/GradientColors.xml' path='GradientColors/GetReferences/*'/>
        public override void GetReferences(List<ThemeItem> references)
        {
            Colors.GetReferences(references);
        }

        /// <include file='Doc/GradientColors.xml' path='GradientColors/ReplaceReference/*'/>
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            if (!this.ContainsReference(oldRef))
                return this;
            // Returns a new gradient, so the original stays unchanged for other holders.
            return new MultiColorGradient((ThemeColorBlendValue)_colors.ReplaceReference(oldRef, newRef));
        }
        #endregion
    }
    #endregion
}
