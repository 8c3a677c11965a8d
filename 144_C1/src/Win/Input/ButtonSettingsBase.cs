using System.ComponentModel;
using System.Runtime.CompilerServices;
using C1.Win.Input.Localization;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents the base class of the settings of the UpDown/DropDown/Modal/Custom buttons.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class ButtonSettingsBase : INotifyPropertyChanged 
    {
        /// <summary>
        /// The default visibility is stored per instance, so Visible has no DefaultValue attribute.
        /// The designer uses ShouldSerializeVisible and ResetVisible instead, which it finds by
        /// name.
        /// </summary>
        private bool _visible;
        private bool _defaultVisible;
        private bool _enabled = true;
        /// <summary>
        /// 16 must stay equal to DefaultValue(16), the check in ShouldSerialize and the value set
        /// in Reset.
        /// </summary>
        private int _width = 16;

        /// <summary>
        /// Initializes a new instance of the ButtonSettingsBase class.
        /// </summary>
        protected ButtonSettingsBase(bool defaultVisible = false)
        {
            _defaultVisible = defaultVisible;
            // This goes through the Visible setter. With defaultVisible false, _visible is already
            // false and nothing fires. With true, the event fires, but nothing can be subscribed
            // yet.
            ResetVisible();
        }

        #region Visible

        /// <summary>
        /// Gets or sets a value indicating whether the button are displayed.
        /// </summary>
        [C1Description("ButtonSettingsBase.Visible", "The value indicating whether the button are displayed.")]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicates whether the visibility of the button should be persisted.
        /// </summary>
        protected bool ShouldSerializeVisible()
        {
            // Visible is persisted only when it differs from the default given to the constructor.
            return (_defaultVisible != Visible);
        }

        /// <summary>
        /// Resets the visibility of the button.
        /// </summary>
        protected void ResetVisible()
        {
            Visible = _defaultVisible;
        }

        #endregion

        #region Enabled

        /// <summary>
        /// Gets or sets a value indicating whether the button can respond to user interaction.
        /// </summary>
        [C1Description("ButtonSettingsBase.Enabled", "The value indicating whether the button can respond to user interaction.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Width

        /// <summary>
        /// Gets or sets a value indicating the width of the button.
        /// </summary>
        [C1Description("ButtonSettingsBase.Width", "The width of the button.")]
        [DefaultValue(16)]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Occurs when one or more property values change.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the name of the calling property, such as "Width".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal virtual bool ShouldSerialize()
        {
            // The literal 16 has to match the field initializer. Any width change, a disabled
            // button or a non-default visibility makes this return true.
            return Width != 16 || !Enabled || ShouldSerializeVisible();
        }

        internal virtual void Reset()
        {
            // Each setter raises PropertyChanged only for values that actually change.
            Width = 16;
            Enabled = true;
            ResetVisible();
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/>  that represents the Button.</returns>
        public override string ToString()
        {
            return "ButtonSettingsBase";
        }
    }
}
