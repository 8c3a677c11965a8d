using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.Input.Localization;

namespace C1.Win.Input
{
    /// <summary>
    /// Represetns the settings of the Custom/Model buttons.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonSettings : ButtonSettingsBase
    {
        private C1.Framework.C1Icon _icon;

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonSettings" />.
        /// </summary>
        public ButtonSettings(bool defaultVisible = false) : base(defaultVisible)
        {
        }

        #region Icon

        /// <summary>
        /// Gets or sets a value indicating the C1Icon that is displayed on the button.
        /// </summary>
        [C1Description("ButtonSettings.Icon", "The C1Icon that is displayed on the button.")]
        [DefaultValue(null)]
        public C1.Framework.C1Icon Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                // PropertyChanged fires only when a different icon reference is assigned.
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Image

        /// <summary>
        /// Gets or sets the image that is displayed on the button.
        /// </summary>
        [C1Description("C1TextBox.Image", "The image that is displayed on the button.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Image Image
        {
            get
            {
                // Only a C1BitmapIcon has a source image, so any other icon kind, or no icon,
                // makes this return null.
                return (_icon as C1.Framework.C1BitmapIcon)?.Source;
            }
            set
            {
                if (value == null)
                {
                    Icon = null;
                }
                else
                {
                    var icon = _icon as C1.Framework.C1BitmapIcon;
                    if (icon != null)
                    {
                        // The existing bitmap icon is changed in place, so Icon keeps the same
                        // reference and this object raises no PropertyChanged for this assignment.
                        icon.Source = value;
                    }
                    else
                    {
                        // A new icon takes its size from the image, so a 16x16 image gives a 16x16
                        // icon. Assigning through Icon raises PropertyChanged.
                        Icon = new C1.Framework.C1BitmapIcon() { Source = value, Size = value.Size };
                    }
                }
            }
        }

        #endregion

        internal override bool ShouldSerialize()
        {
            // Settings are persisted when any base setting differs from its default or an icon of
            // any kind is set.
            return base.ShouldSerialize() || Image != null || Icon != null;
        }

        internal override void Reset()
        {
            base.Reset();
            // Clearing Icon also clears Image, because Image is read from the icon.
            Icon = null;
            Image = null;
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/>  that represents the Button.</returns>
        public override string ToString()
        {
            return "ButtonSettings";
        }
    }
}
