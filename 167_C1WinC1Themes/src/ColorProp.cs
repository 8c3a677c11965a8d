/*
 * Theme property holding a Color, plus three editing attributes: whether transparent colors are
 * allowed, whether an empty color is allowed, and what caption the empty color shows. The
 * attributes are read and written beside the value, copied between items by AssignAttrsFrom, and
 * exposed through plain getters and setters. Each attribute is written only when it differs from
 * its starting value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    // Color property class that includes support for transparent colors.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ColorProp : ThemeProp<Color>
    {
        #region Fields

        private const bool c_DefAllowTransparent = true;
        private const bool c_DefAllowEmpty = false;

        /// <summary>
        /// Starts as true, so transparency is allowed until it is turned off.
        /// </summary>
        private bool _allowTransparent = true;
        /// <summary>
        /// Starts as false, so an empty color is refused until it is allowed.
        /// </summary>
        private bool _allowEmpty;
        /// <summary>
        /// Null until it is set.
        /// </summary>
        private string _emptyColorCaption;

        #endregion

        #region Serialization

        /// <summary>
        /// Names used for these entries in the serialized form. Changing them stops stored data
        /// that uses the old names from being read into these fields.
        /// </summary>
        private const string c_propAllowTransparent = "AllowTransparent";
        private const string c_propAllowEmpty = "AllowEmpty";
        private const string c_propEmptyColorCaption = "EmptyColorCaption";

        /// <inheritdoc />
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            // Attribute names are matched first. The value name is read as a Color, and any other
            // name goes to the base class.
            switch (propName)
            {
                case c_propAllowTransparent:
                    _allowTransparent = serializer.ReadBool();
                    break;
                case c_propAllowEmpty:
                    _allowEmpty = serializer.ReadBool();
                    break;
                case c_propEmptyColorCaption:
                    _emptyColorCaption = serializer.ReadString();
                    break;
                case c_propValue:
                    Value = serializer.ReadColor();
                    break;
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        /// <inheritdoc />
        protected override void SerializeWrite(Serializer serializer)
        {
            // The color is written only when the value is constant.
            if (IsValueConst)
                serializer.WriteColorProp(c_propValue, m_Value);
            // Only the false case is written. A missing entry leaves the field as it was, which
            // for a new instance is true.
            if (!_allowTransparent)
                serializer.WriteBoolProp(c_propAllowTransparent, _allowTransparent);
            // Only the true case is written; a missing entry leaves a new instance at false.
            if (_allowEmpty)
                serializer.WriteBoolProp(c_propAllowEmpty, _allowEmpty);
            // A null or empty caption is not written, so after reading it stays null on a new
            // instance.
            if (!String.IsNullOrEmpty(_emptyColorCaption))
                serializer.WriteStringProp(c_propEmptyColorCaption, _emptyColorCaption);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region ThemePropBase overrides

        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AssignAttrsFrom(ThemeItem source)
        {
            // Base attributes are copied first. The color attributes are copied only when the
            // source is also a ColorProp; otherwise they keep their current values.
            base.AssignAttrsFrom(source);
            ColorProp s = source as ColorProp;
            if (s != null)
            {
                _allowEmpty = s._allowEmpty;
                _allowTransparent = s._allowTransparent;
                _emptyColorCaption = s._emptyColorCaption;
            }
        }

        /// <inheritdoc />
        public override ValueConverter Converter
        {
            get { return ValueConverter.Color; }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether to support transparent colors.
        /// </summary>
        public bool AllowTransparent
        {
            get { return _allowTransparent; }
            set { _allowTransparent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to support empty color value.
        /// </summary>
        public bool AllowEmpty
        {
            get { return _allowEmpty; }
            set { _allowEmpty = value; }
        }

        /// <summary>
        /// Gets or sets a custom string value for the empty color.
        /// </summary>
        public string EmptyColorCaption
        {
            get { return _emptyColorCaption; }
            set { _emptyColorCaption = value; }
        }
        #endregion
    }
}
