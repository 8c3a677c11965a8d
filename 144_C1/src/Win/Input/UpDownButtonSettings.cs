using System.ComponentModel;
using System.Runtime.CompilerServices;
using C1.Win.Input.Localization;

namespace C1.Win.Input
{
    /// <summary>
    /// Represetns the settings of the UpDown buttons.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UpDownButtonSettings : ButtonSettingsBase
    {
        /// <summary>
        /// Starts at the zero value of UpDownButtonAlignment.
        /// </summary>
        private UpDownButtonAlignment _alignment;
        private C1.Framework.C1Icon _upIcon;
        private C1.Framework.C1Icon _downIcon;
        /// <summary>
        /// true has to match DefaultValue(true) on InterceptKeys.
        /// </summary>
        private bool _interceptKeys = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpDownButtonSettings" />.
        /// </summary>
        public UpDownButtonSettings(bool defaultVisible = false) : base(defaultVisible)
        {
        }

        #region Alignment

        /// <summary>
        /// Gets or sets a value indicating the alignment of the UpDown buttons.
        /// </summary>
        [C1Description("UpDownButtonSettings.Alignment", "The alignment of the UpDown buttons.")]
        [DefaultValue(UpDownButtonAlignment.Default)]
        public UpDownButtonAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region UpIcon

        /// <summary>
        /// Gets or sets a value indicating the C1Icon that is displayed on the Up button.
        /// </summary>
        [C1Description("ButtonSettings.UpIcon", "The C1Icon that is displayed on the Up button.")]
        [DefaultValue(null)]
        public C1.Framework.C1Icon UpIcon
        {
            get
            {
                return _upIcon;
            }
            set
            {
                if (_upIcon != value)
                {
                    _upIcon = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region UpImage

        /// <summary>
        /// Gets or sets the image that is displayed on the Up button.
        /// </summary>
        [C1Description("C1TextBox.UpImage", "The image that is displayed on the Up button.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Image UpImage
        {
            get
            {
                // Only a C1BitmapIcon has a source image. Any other icon kind, or no icon, returns
                // null.
                return (_upIcon as C1.Framework.C1BitmapIcon)?.Source;
            }
            set
            {
                if (value == null)
                {
                    // Clearing the icon also clears the image, because UpImage is read from
                    // UpIcon.
                    UpIcon = null;
                }
                else
                {
                    var icon = _upIcon as C1.Framework.C1BitmapIcon;
                    if (icon != null)
                    {
                        // The existing icon is changed in place, so UpIcon keeps the same
                        // reference and no PropertyChanged is raised here.
                        icon.Source = value;
                    }
                    else
                    {
                        // The new icon is sized to the image, so a 24x24 image gives a 24x24 icon.
                        // Assigning through UpIcon raises PropertyChanged.
                        UpIcon = new C1.Framework.C1BitmapIcon() { Source = value, Size = value.Size };
                    }
                }
            }
        }

        #endregion

        #region DownIcon

        /// <summary>
        /// Gets or sets a value indicating the C1Icon that is displayed on the Down button.
        /// </summary>
        [C1Description("ButtonSettings.DownIcon", "The C1Icon that is displayed on the Down button.")]
        [DefaultValue(null)]
        public C1.Framework.C1Icon DownIcon
        {
            get
            {
                return _downIcon;
            }
            set
            {
                if (_downIcon != value)
                {
                    _downIcon = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region DownImage

        /// <summary>
        /// Gets or sets the image that is displayed on the Down button.
        /// </summary>
        [C1Description("C1TextBox.DownImage", "The image that is displayed on the Down button.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Image DownImage
        {
            get
            {
                // Same rule as UpImage: the result is null unless DownIcon is a C1BitmapIcon.
                return (_downIcon as C1.Framework.C1BitmapIcon)?.Source;
            }
            set
            {
                if (value == null)
                {
                    DownIcon = null;
                }
                else
                {
                    var icon = _downIcon as C1.Framework.C1BitmapIcon;
                    if (icon != null)
                    {
                        // The change is made in place on the current icon, so DownIcon raises no
                        // PropertyChanged.
                        icon.Source = value;
                    }
                    else
                    {
                        // The new icon takes its size from the image. Assigning through DownIcon
                        // raises PropertyChanged.
                        DownIcon = new C1.Framework.C1BitmapIcon() { Source = value, Size = value.Size };
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating if the up/down buttons intercept and handle Up and Down arrow keys. 
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DropDownControl.InterceptArrowKeys", "Determines if the up/down buttons intercept and handle Up and Down arrow keys.")]
        [DefaultValue(true)]
        public bool InterceptKeys
        {
            get
            {
                return _interceptKeys;
            }
            set
            {
                if (_interceptKeys != value)
                {
                    _interceptKeys = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
