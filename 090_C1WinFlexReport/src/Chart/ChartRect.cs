/*
 * Holds the placement of a chart element and the content of a chart title, and moves both to and
 * from the report's property-table serialization. ChartRect keeps visibility, location and size,
 * where the (-1, -1) defaults request automatic placement. ChartTitle adds a compass position, a
 * style, plain or RTF text and an image, and reaches its owning ChartField for the default style
 * and for the report base path used with images. Setters notify only on a real change, while
 * AssignFrom copies and the table readers assign backing fields directly instead. A static
 * PropsTable per class lists the named entries, the title's table inheriting the rectangle's
 * entries through its base constructor, and IsDefault folds the same per-property checks so a
 * whole object can be recognized as untouched.
 */
using System.Reflection;
namespace C1.Win.FlexReport.Chart
{
    using C1.Win.Document.Serialization;
    using C1.Win.Interop;
    using System.ComponentModel;

    /// <summary>
    /// Specifies size of the <see cref="Chart"/>.
    /// </summary>
    public partial class ChartRect : ChartObject
    {
        #region public

        #region Visible

        /// <summary>
        /// Makes the given visibility both the current value and the default that
        /// ShouldSerializeVisible and ResetVisible compare against, so right afterwards the
        /// property counts as unchanged; for example SetDefaultVisible(false) leaves Visible false
        /// and not serialized.
        /// </summary>
        internal void SetDefaultVisible(bool visible)
        {
            _visible = _defVisible = visible;
        }

        /// <summary>The visibility of the element.</summary>
        [C1Description("ChartRect.Visible", "The visibility of the element.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // Assigning the current value returns early so listeners are not told about a
                // non-change.
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged(c_Visible);
            }
        }

        /// <summary>
        /// True only when visibility differs from the per-instance default, not from a fixed true;
        /// the designer convention finds this pair by name, and IsDefault and the Visible table
        /// writer reuse it.
        /// </summary>
        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeVisible()
        {
            return _visible != _defVisible;
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetVisible()
        {
            // Goes through the setter, so a reset that actually changes the value raises the
            // Visible notification.
            Visible = _defVisible;
        }

        #endregion

        #region Location

        /// <summary>The location of the element. Non-negative values indicate explicit position in chart client coordinates. Negative values allow autopositioning.</summary>
        [C1Description("ChartRect.Location", "The location of the element. Non-negative values indicate explicit position in chart client coordinates. Negative values allow autopositioning.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(C1.Win.FlexReport.Design.PointConverter))]
        public virtual Point Location
        {
            get
            {
                return _location;
            }
            set
            {
                if (_location == value)
                    return;

                _location = value;
                OnPropertyChanged(c_Location);
            }
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeLocation()
        {
            // Compares against (-1, -1), so any explicit coordinate, even (0, 0), makes Location
            // serializable.
            return _location != c_DefLocation;
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetLocation()
        {
            Location = c_DefLocation;
        }

        #endregion

        #region Size

        /// <summary>The size of the element. Non-negative values indicate explicit width and height in chart client coordinates. Negative values allow autopositioning.</summary>
        [C1Description("ChartRect.Size", "The size of the element. Non-negative values indicate explicit width and height in chart client coordinates. Negative values allow autopositioning.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(C1.Win.FlexReport.Design.SizeConverter))]
        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size == value)
                    return;

                _size = value;
                OnPropertyChanged(c_Size);
            }
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeSize()
        {
            // Same rule as Location: only the shared (-1, -1) value counts as unset.
            return _size != c_DefSize;
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetSize()
        {
            Size = c_DefSize;
        }

        #endregion

        #endregion

        #region internal

        internal override bool IsDefault
        {
            get
            {
                // The element is default only if the base object is and none of the three
                // placement properties differ from their defaults; ChartTitle adds its own checks
                // on top of this.
                return base.IsDefault && !ShouldSerializeVisible() && !ShouldSerializeLocation() && !ShouldSerializeSize();
            }
        }

        /// <summary>
        /// Copies the properties of the specified <see cref="ChartObject"/> to this object.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            // The base copy runs first and happens even when source is not a ChartRect; in that
            // case the early return below leaves this object's rectangle fields as they were.
            base.AssignFrom(source);

            ChartRect target = source as ChartRect;
            if (target == null)
                return;

            // Backing fields are copied instead of going through the setters, so no change
            // notifications fire during the copy.
            _visible = target._visible;
            _location = target._location;
            _size = target._size;

            // The default is copied too, so ShouldSerializeVisible here judges against the same
            // baseline as the source; a source with default false and value false stays
            // unserialized after the copy.
            _defVisible = target._defVisible;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            // Returns the shared static table; ChartTitle overrides this to return its own table,
            // which also holds these entries.
            return s_PropsTable;
        }

        #endregion

        #region private

        private const string c_Visible = "Visible";
        private const string c_Location = "Location";
        private const string c_Size = "Size";
        private const string c_Left = "Left";
        private const string c_Top = "Top";
        private const string c_Width = "Width";
        private const string c_Height = "Height";

        /// <summary>
        /// Per-instance default visibility, changed only by SetDefaultVisible and AssignFrom.
        /// </summary>
        private bool _defVisible = true;
        private bool _visible = true;

        private Point _location = c_DefLocation;
        private Size _size = c_DefSize;

        /// <summary>
        /// Negative components mean autopositioning, so (-1, -1) is the unset value for both
        /// location and size.
        /// </summary>
        private static readonly Point c_DefLocation = new Point(-1, -1);
        private static readonly Size c_DefSize = new Size(-1, -1);

        /// <summary>
        /// One table per class, built once and shared by every instance.
        /// </summary>
        private static readonly PropsTable<ChartRect> s_PropsTable = new PropsTable<ChartRect>();

        internal partial class PropsTable<T> : C1PropsTable<T> where T : ChartRect
        {
            /// <summary>
            /// Each RegisterProp pairs a named writer with a reader; the readers assign backing
            /// fields directly, so loading neither raises notifications nor runs the setters'
            /// equality checks.
            /// </summary>
            public PropsTable()
            {
                #region Visible
                RegisterProp(c_Visible, (w, o) =>
                {
                    // Visible is written only when it differs from this instance's default.
                    if (o.ShouldSerializeVisible())
                        w.WriteBool(c_Visible, o._visible);
                },
     (r, o) =>
     {
         o._visible = r.ReadBool();
     });
                #endregion

                #region Location
                // Location is stored as two separate entries, Left and Top, each written as a
                // double with -1 passed as the default value.
                RegisterProp(c_Left, (w, o) =>
                {
                    w.WriteDouble(c_Left, o._location.X, c_DefLocation.X);
                },
     (r, o) =>
     {
         // Only X is replaced, so a stored Left without a Top keeps the Y held before loading.
         o._location.X = r.ReadDouble();
     });

                RegisterProp(c_Top, (w, o) =>
                {
                    w.WriteDouble(c_Top, o._location.Y, c_DefLocation.Y);
                },
     (r, o) =>
     {
         o._location.Y = r.ReadDouble();
     });
                #endregion

                #region Size
                // Size is split into Width and Height entries the same way Location is split into
                // Left and Top.
                RegisterProp(c_Width, (w, o) =>
                {
                    w.WriteDouble(c_Width, o._size.Width, c_DefSize.Width);
                },
     (r, o) =>
     {
         o._size.Width = r.ReadDouble();
     });

                RegisterProp(c_Height, (w, o) =>
                {
                    w.WriteDouble(c_Height, o._size.Height, c_DefSize.Height);
                },
     (r, o) =>
     {
         o._size.Height = r.ReadDouble();
     });
                #endregion
            }
        }
        #endregion
    }

    /// <summary>
    /// The <see cref="ChartTitle"/> class 
    /// defines a title displayed in a chart.
    /// </summary>
    public class ChartTitle : ChartRect
    {
        #region public

        #region Compass

        /// <summary>
        /// The default compass is set per instance by SetDefaultCompass and AssignFrom, and
        /// serialization compares against it.
        /// </summary>
        private ChartCompass _defCompass;
        private ChartCompass _compass;

        /// <summary>The general positioning of the title.</summary>
        [C1Description("ChartTitle.Compass", "The general positioning of the title.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartCompass Compass
        {
            get
            {
                return _compass;
            }
            set
            {
                if (_compass == value)
                    return;

                _compass = value;
                OnPropertyChanged(c_Compass);
            }
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCompass()
        {
            // Compared with the per-instance default, like Visible.
            return _compass != _defCompass;
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetCompass()
        {
            Compass = _defCompass;
        }

        #endregion

        #region Style

        /// <summary>
        /// The style object lives as long as the title and is never replaced; resetting, copying
        /// and loading all change it in place.
        /// </summary>
        private readonly ChartStyle _style = new ChartStyle();

        /// <summary>The style of the title.</summary>
        [C1Description("ChartTitle.Style", "The style of the title.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            // Serializable whenever the style reports itself as non-default.
            return !_style.IsDefault;
        }

        [Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetStyle()
        {
            _style.ResetProperties();
        }

        #endregion

        #region Text

        private string _text = c_DefText;
        private const string c_DefText = "";

        /// <summary>The title text (used unless the Rtf property is not empty).</summary>
        [C1Description("ChartTitle.Text", "The title text (used unless the Rtf property is not empty).")]
        [DefaultValue(c_DefText), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text == value)
                    return;

                _text = value;
                OnPropertyChanged(c_Text);
            }
        }

        #endregion

        #region Rtf

        private string _rtf = c_DefRtf;
        private const string c_DefRtf = "";

        /// <summary>The RTF title string (if specified, overrides the Text property).</summary>
        [C1Description("ChartTitle.Rtf", "The RTF title string (if specified, overrides the Text property).")]
        [DefaultValue(c_DefRtf), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public string Rtf
        {
            get
            {
                return _rtf;
            }
            set
            {
                if (_rtf == value)
                    return;

                _rtf = value;
                OnPropertyChanged(c_Rtf);
            }
        }

        #endregion

        #region Image

        private PictureHolder _image;

        /// <summary>The title image.</summary>
        [C1Description("ChartTitle.Image", "The title image.")]
        [DefaultValue((string)null), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public object Image
        {
            get
            {
                return _image;
            }
            set
            {
                // Compares through PictureHolder, so assigning an equivalent image neither
                // rebuilds the holder nor notifies.
                if (PictureHolder.IsSameAs(_image, value))
                    return;

                // The incoming value is wrapped in a PictureHolder given the owning report's base
                // path, which needs _chart to be set; the getter then returns this holder, not the
                // value that was assigned.
                _image = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_chart.ParentReport));
                OnPropertyChanged(c_Image);
            }
        }

        #endregion

        #endregion

        #region internal

        /// <summary>
        /// The chart is stored before Init because Init reads its DefaultStyle.
        /// </summary>
        internal ChartTitle(ChartField chart)
        {
            _chart = chart;
            Init();
        }

        private void Init()
        {
            // The title style takes the chart's default style as its base.
            _style.SetBaseStyle(_chart.DefaultStyle);
            // Any change inside the style is forwarded as a Style change on the title, so edits to
            // nested style properties reach the title's listeners.
            _style.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
        }

        internal void SetDefaultCompass(ChartCompass compass)
        {
            // As with SetDefaultVisible, value and baseline move together, leaving Compass
            // unserialized.
            _compass = _defCompass = compass;
        }

        #region properties

        internal ChartField Chart
        {
            get
            {
                return _chart;
            }
        }

        #endregion

        #region IsDefault

        internal override bool IsDefault
        {
            get
            {
                // Adds the title's own checks: compass at its default, untouched style, empty text
                // and RTF, and no image.
                return base.IsDefault && !ShouldSerializeCompass() && _style.IsDefault && _text == c_DefText && _rtf == c_DefRtf && _image == null;
            }
        }

        #endregion

        /// <summary>
        /// Copies the properties of the specified <see cref="ChartObject"/> to this object.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            ChartTitle target = source as ChartTitle;
            if (target == null)
                return;

            // Fields are copied without setters; the style is copied into the existing instance,
            // and the image goes through PictureHolder.Assign, which works on the field by
            // reference.
            _compass = target._compass;
            _text = target._text;
            _rtf = target._rtf;
            _style.AssignFrom(target._style);
            PictureHolder.Assign(ref _image, target._image);

            // Copying the default keeps ShouldSerializeCompass consistent with the source.
            _defCompass = target._defCompass;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region private

        private const string c_Compass = "Compass";
        private const string c_Style = "Style";
        private const string c_Text = "Text";
        private const string c_Rtf = "Rtf";
        private const string c_Image = "Image";

        private readonly ChartField _chart;

        private static readonly PropsTable<ChartTitle> s_PropsTable = new PropsTable<ChartTitle>();

        /// <summary>
        /// Deriving from the rectangle's table makes its constructor run first, so a title table
        /// carries Visible, Left, Top, Width and Height besides the entries registered here.
        /// </summary>
        internal class PropsTable<T> : ChartRect.PropsTable<T> where T : ChartTitle
        {
            public PropsTable()
            {
                #region Compass
                RegisterProp(c_Compass, (w, o) =>
                {
                    // The instance default is passed as the baseline for writing, not a fixed enum
                    // value.
                    w.WriteEnum<ChartCompass>(c_Compass, o._compass, o._defCompass);
                },
     (r, o) =>
     {
         o._compass = r.ReadEnum<ChartCompass>();
     });
                #endregion

                #region Text
                RegisterProp(c_Text, (w, o) =>
                {
                    // Null or empty text writes no entry.
                    w.WriteIfNotNullOrEmpty(c_Text, o._text);
                },
     (r, o) =>
     {
         o._text = r.ReadString();
     });
                #endregion

                #region Rtf
                RegisterProp(c_Rtf, (w, o) =>
                {
                    w.WriteIfNotNullOrEmpty(c_Rtf, o._rtf);
                },
     (r, o) =>
     {
         o._rtf = r.ReadString();
     });
                #endregion

                #region Style
                RegisterProp(c_Style, (w, o) =>
                {
                    // The style is written only when non-default; the reader fills the existing
                    // style rather than creating one, since _style is readonly.
                    if (o.ShouldSerializeStyle())
                        w.WriteObject(c_Style, o._style, false, false);
                },
     (r, o) =>
     {
         r.ReadObject(o._style, null);
     });
                #endregion

                #region Image
                RegisterProp(c_Image, (w, o) =>
                {
                    // No entry is written when there is no image.
                    if (o._image != null)
                        w.WriteObject(c_Image, o._image, false, false);
                },
     (r, o) =>
     {
         // A fresh empty holder is created, filled from the stream and only then assigned,
         // replacing any previous image.
         PictureHolder image = PictureHolder.FromObject(null, null);
         r.ReadObject(image, null);
         o._image = image;
     });
                #endregion
            }
        }
        #endregion
    }
}
