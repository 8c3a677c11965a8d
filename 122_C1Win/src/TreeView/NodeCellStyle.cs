using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Permissions;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.TreeView.Localization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Timers;
using System.Drawing.Drawing2D;
using C1.Framework;
using SmartAssembly.Attributes;
namespace C1.Win.TreeView
{
    /// <summary>
    /// Determines the style of a node cell.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class NodeCellStyle : INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults that ShouldSerialize and Reset compare against. The back colour default comes
        /// from the brush provider at construction. The fore colour default starts as Color.Empty.
        /// Only SetDefaultStyle changes either one later.
        /// </summary>
        private Color _defaultBackColor;

        private Color _defaultForeColor;

        private Color _foreColor;

        /// <summary>
        /// The back colour and the gradient settings live in this provider, not in fields of this
        /// class. Only BackColor and ForeColor take part in the serialization checks, Reset and
        /// Equals.
        /// </summary>
        private BackgroundBrushProvider _bbProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeCellStyle"/> class.
        /// </summary>
        public NodeCellStyle()
        {
            _bbProvider = new BackgroundBrushProvider();
            // Copying the provider's initial colour means a new style reports no BackColor to
            // serialize.
            _defaultBackColor = BackColor;
        }

        #region
        /// <summary>
        /// Event raised when the a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName = null)
        {
            // A null property name is passed through unchanged. INotifyPropertyChanged listeners
            // read null as all properties changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the field and raises the PropertyChanged event.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal bool SetField<T>(ref T field, T value, string propertyName = null)
        {
            // This uses the type's default equality. For Color that includes the known-colour
            // identity, so a named colour and an ARGB value with the same components count as
            // different and do raise the event.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion

        #region Object model
        /// <summary>
        /// Gets the background brush provider.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal BackgroundBrushProvider BBProvider
        {
            get { return _bbProvider; }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("NodeCellStyle.BackColor", "Gets or sets the background color.")]
        public Color BackColor
        {
            get { return _bbProvider.BackColor; }
            set
            {
                // Compared here instead of through SetField because the value is held by the
                // provider. An unchanged assignment raises nothing.
                if (_bbProvider.BackColor != value)
                {
                    _bbProvider.BackColor = value;
                    OnPropertyChanged(nameof(BackColor));
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("NodeCellStyle.ForeColor", "Gets or sets the foreground color.")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                SetField(ref _foreColor, value, nameof(ForeColor));
            }
        }


        #endregion Object model

        #region internal
        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeBackColor()
        {
            return !(BackColor.Equals(_defaultBackColor));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetBackColor()
        {
            BackColor = _defaultBackColor;
        }

        internal Color DefaultBackColor
        {
            get { return _defaultBackColor; }
        }

        /// <summary>
        /// Determines whether the property value should be serialized at design time.
        /// </summary>
        /// <returns></returns>
        protected internal bool ShouldSerializeForeColor()
        {
            return !(ForeColor.Equals(_defaultForeColor));
        }

        /// <summary>
        /// Resets the property value so that it will be serialized at design time.
        /// </summary>
        protected internal void ResetForeColor()
        {
            ForeColor = _defaultForeColor;
        }

        internal Color DefaultForeColor
        {
            get { return _defaultForeColor; }
        }

        /// <summary>
        /// Determines whether there are any unresettable properties.
        /// </summary>
        /// <returns></returns>
        protected internal virtual bool ShouldSerialize()
        {
            return (ShouldSerializeBackColor() ||
                ShouldSerializeForeColor());
        }

        /// <summary>
        /// Resets all properties.
        /// </summary>
        protected internal virtual void Reset()
        {
            ResetBackColor();
            ResetForeColor();
        }

        /// <summary>
        /// Merges the properties to another column's style.
        /// </summary>
        /// <param name="style"></param>
        internal virtual void Merge(NodeCellStyle style)
        {
            // Gradient settings are written straight to the provider and raise no PropertyChanged.
            // Only the BackColor and ForeColor setters below notify listeners.
            _bbProvider.Blend = style.BBProvider.Blend;
            _bbProvider.Center = style.BBProvider.Center;
            _bbProvider.GammaCorrection = style.BBProvider.GammaCorrection;
            _bbProvider.GradientColor = style.BBProvider.GradientColor;
            _bbProvider.GradientMode = style.BBProvider.GradientMode;
            _bbProvider.InterpolationColors = style.BBProvider.InterpolationColors;
            BackColor = style.BackColor;
            ForeColor = style.ForeColor;
        }

        /// <summary>
        /// Sets the default style for node cell.
        /// </summary>
        /// <param name="style"></param>
        /// <param name="reset"></param>
        internal virtual void SetDefaultStyle(NodeCellStyle style, bool reset = false)
        {
            // Each flag is true when the colour still equals the old default. They are read before
            // the defaults are replaced below.
            bool shouldSerializeBackColor = !ShouldSerializeBackColor();
            bool shouldSerializeForeColor = !ShouldSerializeForeColor();
            _defaultBackColor = style.BackColor;
            _defaultForeColor = style.ForeColor;
            // Gradient settings are taken from the default style whether or not reset is set. They
            // replace this style's own settings without a change notification.
            _bbProvider.Blend = style.BBProvider.Blend;
            _bbProvider.Center = style.BBProvider.Center;
            _bbProvider.GammaCorrection = style.BBProvider.GammaCorrection;
            _bbProvider.GradientColor = style.BBProvider.GradientColor;
            _bbProvider.GradientMode = style.BBProvider.GradientMode;
            _bbProvider.InterpolationColors = style.BBProvider.InterpolationColors;
            // With reset, only colours still at the old default move to the new one. Example: old
            // default White, new default Black; a style at White becomes Black, a style set to Red
            // stays Red.
            if (reset && shouldSerializeBackColor)
                ResetBackColor();
            if (reset && shouldSerializeForeColor)
                ResetForeColor();
        }


        /// <summary>
        /// Gets a string value to represent the NodeCellStyle class object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Style of node cell";
        }

        /// <summary>
        /// Compares the specified object with the current object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj is NodeCellStyle c)
            {
                // Only the two colours are compared, so gradient settings do not affect equality.
                return
                    BackColor == c.BackColor &&
                    ForeColor == c.ForeColor;
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Gets a hash number for the specified object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion internal
    }
}
