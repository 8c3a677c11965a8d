/*
 * Defines a report field that renders one image with a chosen alignment and scaling. A static
 * props table reads and writes the picture, alignment and scale. At render time InternalBuildBrick
 * creates an image brick and attaches its render object and fragment to the parent subsection
 * brick. It evaluates the picture against the report's render dictionary and prefers a named image
 * over a raw image. The render style is built lazily from an ImageStyleKey through the inherited
 * style cache. Changing alignment or scale resets that style. Auto-sizing evaluates the same
 * picture and uses the image's size for any dimension the caller leaves open.
 */
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Rendering;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Brick = BELVIVAN.Report.Rendering.ImageBrick;
using Style = BELVIVAN.Document.Style;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents a report field containing an image.
    /// </summary>
    public class ImageField : FieldBase
    {
        private static readonly PropsTable s_PropsTable = new PropsTable();

        #region PropsTable

        /// <summary>
        /// One table is shared by every ImageField through s_PropsTable. Each registration pairs a
        /// writer lambda with a reader lambda that assigns straight into the private fields, so
        /// reading bypasses the property setters and their change notifications.
        /// </summary>
        private class PropsTable : PropsTable<ImageField>
        {
            private const string c_Picture = "Picture";
            private const string c_PictureAlign = "PictureAlign";
            private const string c_PictureScale = "PictureScale";

            public PropsTable()
            {
                // Alignment and scale are written together with the class defaults
                // c_DefPictureAlign and c_DefPictureScale.
                RegisterProp(c_PictureAlign, (w, o) => w.WriteEnum(c_PictureAlign, o._pictureAlign, c_DefPictureAlign),
                    (r, o) => o._pictureAlign = r.ReadEnum<PictureAlignEnum>());

                RegisterProp(c_PictureScale, (w, o) => w.WriteEnum(c_PictureScale, o._pictureScale, c_DefPictureScale),
                    (r, o) => o._pictureScale = r.ReadEnum<PictureScaleEnum>());

                // The picture is written only when ShouldSerializePicture agrees. Reading always
                // creates a fresh PictureHolder and fills it, so a loaded picture replaces any
                // holder the field already had.
                RegisterProp(c_Picture, (w, o) => { if (o.ShouldSerializePicture()) w.WriteObject(c_Picture, o._picture); },
                    (r, o) => { o._picture = new PictureHolder(); r.ReadObject(o._picture); });
            }
        }

        #endregion PropsTable

        #region ImageStyleKey

        /// <summary>
        /// Extends the base style key with alignment and scale, so fields that differ only in these
        /// two values get separate cached styles.
        /// </summary>
        internal class ImageStyleKey : StyleKey
        {
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;

            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);
                // Scale and alignment are combined into a single ImageAlign value on the style.
                ImageAlign ha = Utils.PicturePropsToImageAlign(PictureScale, PictureAlign);
                style.ImageAlign = ha;
            }

            public override bool Equals(object obj)
            {
                ImageStyleKey isk = obj as ImageStyleKey;
                if (isk == null)
                    return false;
                // Equality needs the base key to match as well as both enum values. GetHashCode
                // below mixes the same three parts, which keeps hashing consistent with Equals.
                return base.Equals(obj) && PictureAlign == isk.PictureAlign && PictureScale == isk.PictureScale;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode() ^ PictureAlign.GetHashCode() ^ PictureScale.GetHashCode();
            }
        }

        #endregion ImageStyleKey

        private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.LeftTop;
        private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;

        //serialized
        private PictureHolder _picture;
        private PictureAlignEnum _pictureAlign;
        private PictureScaleEnum _pictureScale;

        /// <summary>
        /// Fills the base key parts first through BuildStyleKey, then adds this field's alignment
        /// and scale, and asks the cache to build or reuse the matching style.
        /// </summary>
        private void InitStyle()
        {
            ImageStyleKey isk = new ImageStyleKey();
            BuildStyleKey(isk);
            isk.PictureAlign = PictureAlign;
            isk.PictureScale = PictureScale;
            m_StyleCache.BuildStyle(isk);
        }

        #region Overrides

        /// <summary>
        /// Runs the base cleanup first, then lets the picture holder clear its own per-render state
        /// when a picture exists.
        /// </summary>
        internal override void AfterRender()
        {
            base.AfterRender();
            if (_picture != null)
                _picture.AfterRender();
        }

        internal override Rendering.FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            // The brick gets a new RenderImage and a fragment that wraps it. Both are added to the
            // subsection's child lists before the picture is filled in.
            Brick brick = new Brick(this);
            brick.RenderObject = new RenderImage();
            brick.RenderFragment = new RenderImageFragment(brick.RenderObject);

            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            // The style is built only on first use, so it is shared until something resets the
            // cache.
            if (m_StyleCache.Style == null)
                InitStyle();
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            // With PictureScale set to Hide, or with no picture, the brick is still created and
            // added but holds no image.
            if (_picture != null && _pictureScale != PictureScaleEnum.Hide)
            {
                _picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
                // A non-empty ImageName wins. The Image object is wrapped in a C1Image only when
                // no name is present.
                if (!string.IsNullOrEmpty(_picture.ImageName))
                    brick.RenderObject.ImageName = _picture.ImageName;
                else if (_picture.Image != null)
                    brick.RenderObject.Image = new C1Image(_picture.Image);
            }

            brick.Bounds = m_RenderBounds;

            return brick;
        }

        /// <summary>
        /// Re-applies the style only when the cache has no style. An existing brick then picks up a
        /// rebuilt style, for example after an alignment change.
        /// </summary>
        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        internal override double GetContentAutoHeight(double width)
        {
            double autoWidth, autoHeight;
            GetContentAutoSize(width, null, out autoWidth, out autoHeight);
            return autoHeight;
        }

        internal override double GetContentAutoWidth(double height)
        {
            double autoWidth, autoHeight;
            GetContentAutoSize(null, height, out autoWidth, out autoHeight);
            return autoWidth;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetContentAutoSize(null, null, out autoWidth, out autoHeight);
        }

        /// <summary>
        /// A null width or height means "derive from the image". The picture is evaluated only when
        /// at least one of them is null. If there is no picture or its Image is null, the size
        /// stays zero. For example, with width 100 and no height, and an image size of 200×50, the
        /// result is autoWidth 100 and autoHeight 50.
        /// </summary>
        private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            Size imgSize = BELVIVAN.Document.Utils.ZeroSize;

            if (!width.HasValue || !height.HasValue)
            {
                if (_picture != null)
                {
                    _picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
                    if (_picture.Image != null)
                        imgSize = Utils.GetImageSize(_picture.Image);
                }
            }

            autoWidth = width.HasValue ? width.Value : imgSize.Width;
            autoHeight = height.HasValue ? height.Value : imgSize.Height;
        }
        #endregion Overrides

        #region Serialization

        /// <summary>
        /// The picture counts as worth writing only if one is set and its holder reports that it
        /// needs writing.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializePicture() { return _picture != null && _picture.ShouldSerialize(); }

        /// <summary>
        /// Clears only the picture; alignment and scale keep their values.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void Reset()
        {
            _picture = null;
        }
        #endregion Serialization

        #region IC1Serializable

        /// <summary>
        /// Returns the shared static table, so serialization state is not per instance.
        /// </summary>
        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        #endregion IC1Serializable

        #region Properties

        /// <summary>
        /// Gets or sets the image that will be rendered by this field.
        /// </summary>
        /// <remarks>
        /// Can be set to a string that represents the path or URL of the image,
        /// or to an instance of the <see cref="PictureHolder"/> class (useful if you
        /// need to chnage the image automatically, that is, don't want to hardcode the URL).
        /// </remarks>
        public object Picture
        {
            get { return _picture; }
            set
            {
                // If the new value matches the current holder, the method returns early and raises
                // no change notification.
                if (PictureHolder.IsSameAs(_picture, value))
                    return;
                // The value, whether a path string or a PictureHolder, is converted through
                // PictureHolder.FromObject using the report's actual base path.
                var path = FlexReport.GetActualBasePath(ParentReport);
                _picture = PictureHolder.FromObject(value, path);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value that specifies how the picture is aligned and scaled.
        /// </summary>
        [DefaultValue(PictureAlignEnum.LeftTop)]
        public PictureAlignEnum PictureAlign
        {
            get { return _pictureAlign; }
            set
            {
                if (_pictureAlign == value)
                    return;
                _pictureAlign = value;
                // Alignment feeds the style key, so the cached style is reset before the change is
                // announced. PictureScale below does the same.
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value that specifies whether the image is clipped, scaled, or stretched.
        /// </summary>
        [DefaultValue(PictureScaleEnum.Clip)]
        public PictureScaleEnum PictureScale
        {
            get { return _pictureScale; }
            set
            {
                if (_pictureScale == value)
                    return;
                _pictureScale = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Misc

        /// <summary>
        /// Assigns properties from another instance.
        /// </summary>
        /// <param name="source">Source instance.</param>
        /// <param name="assignName">True to give it the same name as the source.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // Copies base properties, then the picture through PictureHolder.Assign, which
            // receives this field by reference, and finally the two enum values directly without
            // raising change notifications.
            base.AssignFrom(source, assignName);
            ImageField imageField = source as ImageField;
            PictureHolder.Assign(ref _picture, imageField._picture);
            _pictureAlign = imageField._pictureAlign;
            _pictureScale = imageField._pictureScale;
        }

        #endregion Misc
    }
}
