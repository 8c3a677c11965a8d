/*
 * One stop in a ThemeBlend: a position and a factor, each a ThemeFloatValue built either from a
 * number or from a ThemePropBase reference (Ref). Serialization writes each value only when it
 * differs from zero, and SerializeReset sets both back to zero. The reference methods let a theme
 * test, list and swap the properties a stop points to; ReplaceReference returns a new item instead
 * of changing this one. Equals compares the two values with Equals, while IsStateEqual uses their
 * own IsStateEqual.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describes a single item in the blend value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeBlendItem : ThemeCollectionItem
    {
        #region Fields
        /// <summary>
        /// Both defaults are zero. They are the values SerializeWrite skips and SerializeReset
        /// restores.
        /// </summary>
        private static readonly ThemeFloatValue c_DefPosition = ThemeFloatValue.Zero;
        private static readonly ThemeFloatValue c_DefFactor = ThemeFloatValue.Zero;

        /// <summary>
        /// A new item starts at position zero and factor zero.
        /// </summary>
        private ThemeFloatValue _position = c_DefPosition;
        private ThemeFloatValue _factor = c_DefFactor;
        #endregion

        #region Serialization properties
        private const string c_propPosition = "Position"; // serialization name for ThemeBlendItem.Position
        private const string c_propFactor = "Factor"; // serialization name for ThemeBlendItem.Factor
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an instance of ThemeBlendItem with default property values.
        /// </summary>
        public ThemeBlendItem()
        {
        }

        /// <summary>
        /// Creates an instance of ThemeBlendItem with the specified property values.
        /// </summary>
        /// <param name="position">The "Position" parameter value.</param>
        /// <param name="factor">The "Factor" parameter value.</param>
        public ThemeBlendItem(ThemeFloatValue position, ThemeFloatValue factor)
        {
            // The values are stored as given, with no range check. ThemeBlend.Valid later rejects
            // anything outside 0..1.
            _position = position;
            _factor = factor;
        }

        /// <summary>
        /// Creates an instance of ThemeBlendItem with the specified property values.
        /// </summary>
        /// <param name="position">The "Position" parameter value.</param>
        /// <param name="factor">The "Factor" parameter value.</param>
        public ThemeBlendItem(float position, float factor)
            : this(new ThemeFloatValue(position), new ThemeFloatValue(factor))
        {
        }
        #endregion

        #region Serialization
        /// <inheritdoc />
        protected override void SerializeReset()
        {
            // Resetting before a read means an entry missing from the stored data comes back as
            // zero, which matches SerializeWrite leaving zeros out.
            _position = c_DefPosition;
            _factor = c_DefFactor;
        }

        /// <inheritdoc />
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            // Each entry is read as a ThemeFloatValue object; unknown names go to the base class.
            switch (propName)
            {
                case c_propPosition:
                    _position = (ThemeFloatValue)serializer.ReadObject(typeof(ThemeFloatValue));
                    break;
                case c_propFactor:
                    _factor = (ThemeFloatValue)serializer.ReadObject(typeof(ThemeFloatValue));
                    break;
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        /// <inheritdoc />
        protected override void SerializeWrite(Serializer serializer)
        {
            // A zero value is not written. For example, the stop (0, 0.5) writes only Factor, and
            // reading it back restores Position to zero through SerializeReset.
            if (!_position.Equals(c_DefPosition)) serializer.WriteObjectProp(c_propPosition, _position, false);
            if (!_factor.Equals(c_DefFactor)) serializer.WriteObjectProp(c_propFactor, _factor, false);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region Object model
        // IThemeStateComparable

        /// <inheritdoc />
        public override bool IsStateEqual(object obj)
        {
            ThemeBlendItem f = obj as ThemeBlendItem;
            if (f == null) return false;
            // Both values must match by their own state comparison; any object that is not a
            // ThemeBlendItem gives false.
            return _position.IsStateEqual(f._position) && _factor.IsStateEqual(f._factor);
        }

        /// <inheritdoc />
        public override bool ContainsReference(ThemeItem r)
        {
            // References are compared by identity, and a match on either value is enough.
            return _position.Ref == r || _factor.Ref == r;
        }

        /// <inheritdoc />
        public override void GetReferences(List<ThemeItem> references)
        {
            // Adds one entry for each referencing value, so a stop whose position and factor point
            // to the same property adds it twice.
            if (_position.Ref != null) references.Add(_position.Ref);
            if (_factor.Ref != null) references.Add(_factor.Ref);
        }

        /// <inheritdoc />
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // When neither value refers to oldRef, this same instance is returned unchanged.
            if (_position.Ref != oldRef && _factor.Ref != oldRef) return this;
            // Only the matching value is rebuilt around newRef. The cast throws
            // InvalidCastException if a non-null newRef is not a ThemePropBase.
            ThemeFloatValue position = _position.Ref == oldRef ? new ThemeFloatValue((ThemePropBase)newRef) : _position;
            ThemeFloatValue factor = _factor.Ref == oldRef ? new ThemeFloatValue((ThemePropBase)newRef) : _factor;
            return new ThemeBlendItem(position, factor);
        }

        // overrides

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // XOR of the two hashes, so swapping position and factor gives the same hash. Equals
            // still tells such items apart.
            return _position.GetHashCode() ^ _factor.GetHashCode();
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            ThemeBlendItem other = obj as ThemeBlendItem;
            if (other == null) return false;
            return
                _position.Equals(other._position) &&
                _factor.Equals(other._factor);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the "Position" parameter value.
        /// </summary>
        public ThemeFloatValue Position
        {
            // There are no setters. The values change only through the constructors,
            // SerializeReset and SerializeReadProp.
            get { return _position; }
        }

        /// <summary>
        /// Gets the "Factor" parameter value.
        /// </summary>
        public ThemeFloatValue Factor
        {
            get { return _factor; }
        }
        #endregion
    }
}
