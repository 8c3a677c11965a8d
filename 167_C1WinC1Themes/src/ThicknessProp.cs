using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describes a thickness.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThicknessProp : ThemeContainerProp
    {
        #region Serialization
        /// <inheritdoc />
        protected override bool SerializeChildren()
        {
            // A constant padding is written as one value entry, so the four side children are
            // saved only when the value is not a constant.
            if (IsValueConst) return false; // do not serialize regular children
            return base.SerializeChildren(); // serialize sub-items instead
        }

        /// <inheritdoc />
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propValue)
                Value = serializer.ReadPadding();
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <inheritdoc />
        protected override void SerializeWrite(Serializer serializer)
        {
            if (IsValueConst)
                serializer.WritePaddingProp(c_propValue, Value);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region Support for specific Children properties
        /// <inheritdoc />
        protected override void InitChildren()
        {
            // The getters below look these children up by these exact names.
            Children.AddInt(new IntProp { Name = "Left" });
            Children.AddInt(new IntProp { Name = "Top" });
            Children.AddInt(new IntProp { Name = "Right" });
            Children.AddInt(new IntProp { Name = "Bottom" });
        }
        #endregion

        #region Value get/set
        /// <inheritdoc />
        protected override object GetValue()
        {
            // All four sides must have a value, or ThemePropValueNotSpecifiedException is thrown.
            int left;
            if (!Left.TryGetValue(out left))
                throw new ThemePropValueNotSpecifiedException(this);
            int top;
            if (!Top.TryGetValue(out top))
                throw new ThemePropValueNotSpecifiedException(this);
            int right;
            if (!Right.TryGetValue(out right))
                throw new ThemePropValueNotSpecifiedException(this);
            int bottom;
            if (!Bottom.TryGetValue(out bottom))
                throw new ThemePropValueNotSpecifiedException(this);

            return new Padding(left, top, right, bottom);
        }

        /// <inheritdoc />
        protected override void SetValue(object value)
        {
            // Null is rejected here; without this check, unboxing null to Padding would throw
            // NullReferenceException.
            if (value == null) throw new ArgumentException();
            Padding th = (Padding)value;
            Left.Value = th.Left;
            Top.Value = th.Top;
            Right.Value = th.Right;
            Bottom.Value = th.Bottom;
        }
        #endregion

        #region ThemePropBase overrides

        /// <inheritdoc />
        public override ValueConverter Converter
        {
            get { return ValueConverter.Thickness; }
        }
        #endregion

        #region Object view model

        /// <summary>
        /// Returns the value of this property cast as standard <see cref="Padding"/> type.
        /// </summary>
        public Padding Value
        {
            get { return (Padding)base.Value; }
            set { base.Value = value; }
        }

        /// <summary>
        /// Gets an <see cref="IntProp"/> value that describes the "Left" parameter of the <see cref="Padding"/>.
        /// </summary>
        public IntProp Left
        {
            get { return (IntProp)Children["Left"]; }
        }

        /// <summary>
        /// Gets an <see cref="IntProp"/> value that describes the "Top" parameter of the <see cref="Padding"/>.
        /// </summary>
        public IntProp Top
        {
            get { return (IntProp)Children["Top"]; }
        }

        /// <summary>
        /// Gets an <see cref="IntProp"/> value that describes the "Right" parameter of the <see cref="Padding"/>.
        /// </summary>
        public IntProp Right
        {
            get { return (IntProp)Children["Right"]; }
        }

        /// <summary>
        /// Gets an <see cref="IntProp"/> value that describes the "Bottom" parameter of the <see cref="Padding"/>.
        /// </summary>
        public IntProp Bottom
        {
            get { return (IntProp)Children["Bottom"]; }
        }

        #endregion
    }
}
