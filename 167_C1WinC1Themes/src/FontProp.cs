using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Stores a font.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FontProp : ThemeContainerProp
    {
        #region Serialization
        /// <inheritdoc />
        protected override bool SerializeChildren()
        {
            // A constant font is written as one value entry, so the Name, Size and style children
            // would only duplicate it. The children are saved only when the value is not a
            // constant.
            if (IsValueConst) return false; // do not serialize regular children
            return base.SerializeChildren(); // serialize sub-items instead
        }

        /// <inheritdoc />
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propValue)
                Value = serializer.ReadFont();
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <inheritdoc />
        protected override void SerializeWrite(Serializer serializer)
        {
            if (IsValueConst)
                serializer.WriteFontProp(c_propValue, Value);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region Support for specific Children properties
        /// <inheritdoc />
        protected override void InitChildren()
        {
            // The getters below look these children up by these exact names, so a renamed child
            // would make its getter fail.
            Children.AddInt(new FontNameProp { Name = "Name" });
            Children.AddInt(new FontSizeProp { Name = "Size" });
            Children.AddInt(new BoolProp { Name = "Bold" });
            Children.AddInt(new BoolProp { Name = "Italic" });
            Children.AddInt(new BoolProp { Name = "Strikeout" });
            Children.AddInt(new BoolProp { Name = "Underline" });
        }
        #endregion

        #region Value get/set
        /// <inheritdoc />
        protected override object GetValue()
        {
            // Every child must be set. The first one without a value throws
            // ThemePropValueNotSpecifiedException, so a partly specified font has no value at all.
            string family;
            if (!FontName.TryGetValue(out family))
                throw new ThemePropValueNotSpecifiedException(this);
            double size;
            if (!Size.TryGetValue(out size))
                throw new ThemePropValueNotSpecifiedException(this);
            bool bold;
            if (!Bold.TryGetValue(out bold))
                throw new ThemePropValueNotSpecifiedException(this);
            bool italic;
            if (!Italic.TryGetValue(out italic))
                throw new ThemePropValueNotSpecifiedException(this);
            bool underline;
            if (!Underline.TryGetValue(out underline))
                throw new ThemePropValueNotSpecifiedException(this);
            bool strikeout;
            if (!Strikeout.TryGetValue(out strikeout))
                throw new ThemePropValueNotSpecifiedException(this);

            // The size is kept as a double and cast to float here; for example 9.75 becomes 9.75f.
            return new ThemeFont(family, (float)size, bold, italic, underline, strikeout);
        }

        /// <inheritdoc />
        protected override void SetValue(object value)
        {
            // Null is rejected because it cannot be split into the child values. Any value that is
            // not a ThemeFont fails at the cast.
            if (value == null) throw new ArgumentException();
            ThemeFont f = (ThemeFont)value;
            FontName.Value = f.Name;
            Size.Value = f.Size;
            // Each style flag is tested with a bitmask. For example, Bold | Italic sets Bold and
            // Italic to true, and Strikeout and Underline to false.
            Bold.Value = (f.Style & FontStyle.Bold) != 0;
            Italic.Value = (f.Style & FontStyle.Italic) != 0;
            Strikeout.Value = (f.Style & FontStyle.Strikeout) != 0;
            Underline.Value = (f.Style & FontStyle.Underline) != 0;
        }
        #endregion

        #region ThemePropBase overrides

        /// <inheritdoc />
        public override ValueConverter Converter
        {
            get { return ValueConverter.Font; }
        }
        #endregion

        #region Object view model
        /// <summary>
        /// Returns the value of this property cast as <see cref="ThemeFont"/> type.
        /// </summary>
        public ThemeFont Value
        {
            get { return (ThemeFont)base.Value; }
            set { base.Value = value; }
        }

        /// <summary>
        /// Gets a <see cref="StringProp"/> that describes name of the font.
        /// </summary>
        public StringProp FontName
        {
            get { return (StringProp)Children["Name"]; }
        }

        /// <summary>
        /// Gets a <see cref="FontSizeProp"/> that describes the size of the font.
        /// </summary>
        public FontSizeProp Size
        {
            get { return (FontSizeProp)Children["Size"]; }
        }

        /// <summary>
        /// Gets a <see cref="BoolProp"/> that describes whether the font is bold.
        /// </summary>
        public BoolProp Bold
        {
            get { return (BoolProp)Children["Bold"]; }
        }

        /// <summary>
        /// Gets a <see cref="BoolProp"/> that describes whether the font is italic.
        /// </summary>
        public BoolProp Italic
        {
            get { return (BoolProp)Children["Italic"]; }
        }

        /// <summary>
        /// Gets a <see cref="BoolProp"/> that describes whether the font has strikeout effect.
        /// </summary>
        public BoolProp Strikeout
        {
            get { return (BoolProp)Children["Strikeout"]; }
        }

        /// <summary>
        /// Gets a <see cref="BoolProp"/> that describes whether the font is underline.
        /// </summary>
        public BoolProp Underline
        {
            get { return (BoolProp)Children["Underline"]; }
        }
        #endregion
    }
}
