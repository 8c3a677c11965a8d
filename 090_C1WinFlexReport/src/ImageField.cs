/*
 * Displays a picture in a report field, taking it from a PictureHolder whose evaluated value is
 * either an image name or an image object. For each build, the field creates a RenderImage and its
 * fragment and attaches both to the parent subsection brick. It then points the image's style at a
 * cached style made from the base key plus alignment and scale, and evaluates the picture to set
 * either the name or a copied image. Alignment and scale changes drop the cached style so the next
 * build or refresh rebuilds it. Serialization uses one static property table, and the picture is
 * written only when its holder has something to save.
 */
using System;
using SmartAssembly.Attributes;
using System.ComponentModel;
using C1.Win.FlexReport.Rendering;
using C1.Win.Document;
using System.Collections.Generic;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// The ImageField class represents a field which can hold actual image object or reference to the image object in the resources.
    /// The reference itself may be simple string or calculated with expression or script.
    /// </summary>
    public class ImageField : FieldBase
    {
        /// <summary>
        /// Defaults passed to WriteEnum when alignment and scale are written; they match the
        /// DefaultValue attributes on the public properties.
        /// </summary>
        const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.LeftTop;
        const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;

        /// <summary>
        /// Null means no picture: building leaves the render image empty and auto-sizing yields
        /// zero for any missing dimension.
        /// </summary>
        PictureHolder _picture;
        PictureAlignEnum _pictureAlign;
        PictureScaleEnum _pictureScale;

        #region Initialization

        /// <summary>
        /// Fills a key with the base field's style settings plus this field's alignment and scale,
        /// then has the cache build the matching style. Callers run it only when the cache holds no
        /// style, which is on first use or after ResetStyle.
        /// </summary>
        void InitStyle()
        {
            ImageStyleKey sk = new ImageStyleKey();
            BuildStyleKey(sk);
            sk.PictureAlign = PictureAlign;
            sk.PictureScale = PictureScale;
            m_StyleCache.BuildStyle(sk);
        }

        #endregion

        #region Implementation

        internal override void AfterRender()
        {
            base.AfterRender();
            if (_picture != null)
            {
                // Runs after the base cleanup so the holder can clear what it evaluated for this
                // render.
                _picture.AfterRender();
            }
        }

        /// <summary>
        /// Creates one render object and fragment pair per build and registers both under the
        /// subsection brick, so the image is laid out as a child of that section.
        /// </summary>
        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            var ib = new ImageBrick(this);

            ib.RenderObject = new RenderImage();
            ib.RenderFragment = new RenderImageFragment(ib.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(ib.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(ib.RenderFragment);

            ib.SplitHorzBehavior = SplitHorzBehavior;
            ib.SplitVertBehavior = SplitVertBehavior;

            // The style is built lazily here. A PictureAlign or PictureScale change drops it
            // through ResetStyle, so the next build picks up the new ImageAlign.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
            }
            ib.RenderObject.Style.Parents = m_StyleCache.Style;
            // Hide skips evaluating the picture, leaving the RenderImage with neither image nor
            // name, while the brick still receives its bounds.
            if (_picture != null && _pictureScale != PictureScaleEnum.Hide)
            {
                // Evaluated on every build against the render document's dictionary, so a
                // calculated picture is recomputed for each brick.
                _picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
                // A named image wins; the image object is used only when evaluation produced no
                // name.
                if (!string.IsNullOrEmpty(_picture.ImageName))
                {
                    ib.RenderObject.ImageName = _picture.ImageName;
                }
                else if (_picture.Image != null)
                {
                    ib.RenderObject.Image = new C1Image(_picture.Image);
                }
            }

            ib.Bounds = m_RenderBounds;

            return ib;
        }

        /// <summary>
        /// Only relinks the style when it had been reset; otherwise the brick already points at the
        /// current style.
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
            // Because a width is given, the helper measures only the missing height, so this
            // returns the image's natural height, not one scaled to the width.
            GetContentAutoSize(width, null, out double w, out double h);
            return h;
        }

        internal override double GetContentAutoWidth(double height)
        {
            GetContentAutoSize(null, height, out double w, out double h);
            return w;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetContentAutoSize(null, null, out autoWidth, out autoHeight);
        }
        /// <summary>
        /// A given dimension passes through unchanged, and a missing one takes the evaluated
        /// image's size. Example: width 200, height null, image 300 by 150 gives 200 by 150. With
        /// no picture or no image, missing dimensions are zero, and with both given nothing is
        /// evaluated.
        /// </summary>
        void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            C1.Win.Interop.Size s = C1.Win.Document.Utils.ZeroSize;
            if (width == null || height == null)
            {
                if (_picture != null)
                {
                    _picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
                    if (_picture.Image != null)
                    {
                        s = Utils.GetImageSize(_picture.Image);
                    }
                }
            }
            autoWidth = width != null ? width.Value : s.Width;
            autoHeight = height != null ? height.Value : s.Height;
        }

        #endregion

        #region Serialization

        [DoNotObfuscate]
        bool ShouldSerializePicture()
        {
            // The picture is omitted when absent or when its holder reports nothing to save.
            return _picture != null && _picture.ShouldSerialize();
        }

        [DoNotObfuscate]
        void Reset()
        {
            _picture = null;
        }

        /// <summary>
        /// One table shared by all instances. Each reader assigns straight to the field, bypassing
        /// the setters, so loading raises no change notification and resets no style.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        class PropsTable : PropsTable<ImageField>
        {
            const string c_Picture = "Picture";
            const string c_PictureAlign = "PictureAlign";
            const string c_PictureScale = "PictureScale";
            public PropsTable()
            {
                RegisterProp(c_PictureAlign,
                    (w, o) => w.WriteEnum(c_PictureAlign, o._pictureAlign, c_DefPictureAlign),
                    (r, o) => o._pictureAlign = r.ReadEnum<PictureAlignEnum>());

                RegisterProp(c_PictureScale,
                    (w, o) => w.WriteEnum(c_PictureScale, o._pictureScale, c_DefPictureScale),
                    (r, o) => o._pictureScale = r.ReadEnum<PictureScaleEnum>());

                RegisterProp(c_Picture,
                    (w, o) =>
                    {
                        if (o.ShouldSerializePicture())
                        {
                            w.WriteObject(c_Picture, o._picture);
                        }
                    },
                    (r, o) =>
                    {
                        // A fresh holder is created before reading, so a previously held picture
                        // is replaced, not merged.
                        o._picture = new PictureHolder();
                        r.ReadObject(o._picture);
                    });
            }
        }
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the picture of the <see cref="T:C1.Win.FlexReport.ImageField"> ImageField</see>.
        /// </summary>
        [C1Category("Image")]
        [C1Description("ImageField.Picture", "The static or databound picture to display in the field.")]
        public Object Picture
        {
            get { return _picture; }
            set
            {
                // Assigning an equivalent picture is a no-op and raises no notification.
                if (PictureHolder.IsSameAs(_picture, value))
                {
                    return;
                }

                // FromObject receives the report's actual base path along with the assigned value.
                _picture = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(ParentReport));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that controls how the picture contained within the ImageField is aligned.
        /// </summary>
        [DefaultValue(c_DefPictureAlign)]
        [C1Category("Image")]
        [C1Description("ImageField.PictureAlign", "Determines how image is aligned within the field.")]
        public PictureAlignEnum PictureAlign
        {
            get { return _pictureAlign; }
            set
            {
                if (_pictureAlign == value)
                {
                    return;
                }

                _pictureAlign = value;
                // Alignment is part of the style key, so the cached style is dropped; otherwise
                // bricks would keep the old ImageAlign.
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that controls how the picture contained within the ImageField is scaled.
        /// </summary>
        [DefaultValue(c_DefPictureScale)]
        [C1Category("Image")]
        [C1Description("ImageField.PictureScale", "Determines how image is scaled within the field.")]
        public PictureScaleEnum PictureScale
        {
            get { return _pictureScale; }
            set
            {
                if (_pictureScale == value)
                {
                    return;
                }

                _pictureScale = value;
                // Scale also feeds ImageAlign, so the style is dropped here too.
                ResetStyle();
                OnPropertyChanged();
            }
        }

        #endregion

        #region Data

        /// <summary>
        /// Extends the base key with the two picture settings, so fields that differ only in
        /// alignment or scale get distinct cached styles.
        /// </summary>
        internal class ImageStyleKey : StyleKey
        {
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;

            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);
                // Scale and alignment are merged into the single ImageAlign value the document
                // style carries.
                ImageAlign imageAlign = Utils.PicturePropsToImageAlign(PictureScale, PictureAlign);
                style.ImageAlign = imageAlign;
            }

            public override bool Equals(object obj)
            {
                ImageStyleKey other = obj as ImageStyleKey;
                if (other == null)
                {
                    return false;
                }
                // The whole object goes to base.Equals so the inherited key fields are compared as
                // well.
                return base.Equals(obj)
                    && PictureAlign == other.PictureAlign && PictureScale == other.PictureScale;
            }

            public override int GetHashCode()
            {
                // XOR folds the two enum values into the base hash, using the same fields Equals
                // compares.
                int ret = base.GetHashCode();
                ret ^= (int)PictureAlign;
                ret ^= (int)PictureScale;
                return ret;
            }
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Copies the contents of the specified <see cref="ImageField"/> to this field.
        /// </summary>
        /// <param name="source">The field from which to copy.</param>
        /// <param name="assignName">Indicates whether the <see cref="ReportObject.Name"/> property should be copied as well.</param>
        /// <exception cref="ArgumentException">The source is not an ImageField.</exception>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            ImageField f = (source as ImageField);
            // Assign takes this field's holder by reference, so it can replace it with one based
            // on the source's holder.
            PictureHolder.Assign(ref _picture, f._picture);

            // Copied into the fields directly, so unlike the setters this raises no style reset or
            // change notification.
            _pictureAlign = f._pictureAlign;
            _pictureScale = f._pictureScale;
        }

        #endregion
    }
}
