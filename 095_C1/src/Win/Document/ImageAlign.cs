using System;
using SmartAssembly.Attributes;
using System.ComponentModel;
using C1.Win.Document.Serialization;
using System.Xml.Serialization;

namespace C1.Win.Document
{
    /// <summary>
    /// All five boolean options are packed into one int bit field. The c_Def* booleans and the flag
    /// values must agree with c_DefFlags being 0.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class ImageAlign : VisualPrimitive, IImageAlign
    {
        private const ImageAlignHorzEnum    c_DefAlignHorz = ImageAlignHorzEnum.Left;
        private const ImageAlignVertEnum    c_DefAlignVert = ImageAlignVertEnum.Top;
        private const bool                  c_DefStretchHorz = false;
        private const bool                  c_DefStretchVert = false;
        private const bool                  c_DefKeepAspectRatio = false;
        private const bool                  c_DefTileHorz = false;
        private const bool                  c_DefTileVert = false;

        private const int                   c_DefFlags = 0;
        /// <summary>
        /// Each option has its own bit, so any combination fits: for example stretch on both axes
        /// with aspect ratio kept is 1|2|4 = 7.
        /// </summary>
        private const int                   c_flgStretchHorz = 1;
        private const int                   c_flgStretchVert = 2;
        private const int                   c_flgKeepAspectRatio = 4;
        private const int                   c_flgTileHorz = 8;
        private const int                   c_flgTileVert = 16;

        private ImageAlignHorzEnum          _alignHorz;
        private ImageAlignVertEnum          _alignVert;
        private int                         _flags;

        #region ** serialization

        /// <summary>
        /// One table is shared by all instances and built once per type.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        private class PropsTable : PropsTable<ImageAlign>
        {
            private const string c_AlignHorz = "AlignHorz";
            private const string c_AlignVert = "AlignVert";
            private const string c_StretchHorz = "StretchHorz";
            private const string c_StretchVert = "StretchVert";
            private const string c_KeepAspectRatio = "KeepAspectRatio";
            private const string c_TileHorz = "TileHorz";
            private const string c_TileVert = "TileVert";

            public PropsTable()
            {
                // Each option is stored as a separate named value in the document, not as the
                // packed int, so the bit layout is not part of the format.
                RegisterProp(c_AlignHorz,
                    (w, o) => w.WriteEnum(c_AlignHorz, o._alignHorz, c_DefAlignHorz),
                    (r, o) => o._alignHorz = r.ReadEnum<ImageAlignHorzEnum>());
                RegisterProp(c_AlignVert,
                    (w, o) => w.WriteEnum(c_AlignVert, o._alignVert, c_DefAlignVert),
                    (r, o) => o._alignVert = r.ReadEnum<ImageAlignVertEnum>());
                RegisterProp(c_StretchHorz,
                    (w, o) => w.WriteBool(c_StretchHorz, o.StretchHorz, c_DefStretchHorz),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgStretchHorz));
                RegisterProp(c_StretchVert,
                    (w, o) => w.WriteBool(c_StretchVert, o.StretchVert, c_DefStretchVert),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgStretchVert));
                RegisterProp(c_KeepAspectRatio,
                    (w, o) => w.WriteBool(c_KeepAspectRatio, o.KeepAspectRatio, c_DefKeepAspectRatio),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgKeepAspectRatio));
                RegisterProp(c_TileHorz,
                    (w, o) => w.WriteBool(c_TileHorz, o.TileHorz, c_DefTileHorz),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgTileHorz));
                RegisterProp(c_TileVert,
                    (w, o) => w.WriteBool(c_TileVert, o.TileVert, c_DefTileVert),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgTileVert));
            }
        }

        /// <summary>
        /// Returns true if image alignment setting should be serialized.
        /// </summary>
        /// <returns></returns>
        [System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            // This check works because every flag defaults to false, which makes c_DefFlags 0.
            // Giving any option a true default would require changing c_DefFlags too.
            return _alignHorz != c_DefAlignHorz || _alignVert != c_DefAlignVert || _flags != c_DefFlags;
        }

        #endregion

        //--------------------------------------------------------------------
        // members
        internal static readonly ImageAlign Default = new ImageAlign();
        /// <summary>
        /// CenterImage centers the image without stretching. StretchImage is also centered but
        /// stretches on both axes without keeping the aspect ratio. These shared instances are
        /// mutable, so callers must not change them.
        /// </summary>
        internal static readonly ImageAlign CenterImage = new ImageAlign(
            ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center,
            false, false, false, false, false);
        internal static readonly ImageAlign StretchImage = new ImageAlign(
            ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center,
            true, true, false, false, false);

        /// <summary>
        /// Creates new object with default parameters.
        /// </summary>
        public ImageAlign()
        {
        }

        /// <summary>
        /// Creates new object and initializes its fields by provided values.
        /// </summary>
        public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert,
            bool stretchHorz, bool stretchVert, bool keepAspectRatio,
            bool tileHorz, bool tileVert)
        {
            _alignHorz = alignHorz;
            _alignVert = alignVert;

            // Bits are set one by one from the arguments: for example, stretchHorz and tileVert
            // give 1|16 = 17.
            _flags = 0;
            if (stretchHorz)
                _flags |= c_flgStretchHorz;
            if (stretchVert)
                _flags |= c_flgStretchVert;
            if (keepAspectRatio)
                _flags |= c_flgKeepAspectRatio;
            if (tileHorz)
                _flags |= c_flgTileHorz;
            if (tileVert)
                _flags |= c_flgTileVert;
        }

        //--------------------------------------------------------------------
        // ** helpers
        private bool GetFlag(int flagMask)
        {
            return (_flags & flagMask) != 0;
        }
        private void SetFlag(int flagMask, bool value)
        {
            // Only the masked bit changes, for example clearing mask 4 from 7 gives 3.
            if (value)
                _flags |= flagMask;
            else
                _flags &= ~flagMask;
        }
        internal void AssignFrom(IImageAlign source)
        {
            // The values are read through the interface, so each flag goes through SetFlag rather
            // than copying a packed value.
            _alignHorz = source.AlignHorz;
            _alignVert = source.AlignVert;
            SetFlag(c_flgStretchHorz, source.StretchHorz);
            SetFlag(c_flgStretchVert, source.StretchVert);
            SetFlag(c_flgKeepAspectRatio, source.KeepAspectRatio);
            SetFlag(c_flgTileHorz, source.TileHorz);
            SetFlag(c_flgTileVert, source.TileVert);
        }

        //--------------------------------------------------------------------
        // ** object model
        /// <summary>
        /// Specifies horizontal alignment of an inline image relative to the allocated space.
        /// </summary>
        public ImageAlignHorzEnum AlignHorz
        {
            // Unlike Border, these setters raise no change notification.
            get { return _alignHorz; }
            set { _alignHorz = value; }
        }

        /// <summary>
        /// Specifies vertical alignment of an inline image relative to the allocated space.
        /// </summary>
        public ImageAlignVertEnum AlignVert
        {
            get { return _alignVert; }
            set { _alignVert = value; }
        }

        /// <summary>
        /// Specifies whether an image should be stretched horizontally to fit the allocated space.
        /// </summary>
        public bool StretchHorz
        {
            get { return GetFlag(c_flgStretchHorz); }
            set { SetFlag(c_flgStretchHorz, value); }
        }

        /// <summary>
        /// Specifies whether an image should be stretched vertically to fit the allocated space.
        /// </summary>
        public bool StretchVert
        {
            get { return GetFlag(c_flgStretchVert); }
            set { SetFlag(c_flgStretchVert, value); }
        }

        /// <summary>
        /// Specifies whether an image should be scaled while preserving its aspect ratio.
        /// </summary>
        public bool KeepAspectRatio
        {
            get { return GetFlag(c_flgKeepAspectRatio); }
            set { SetFlag(c_flgKeepAspectRatio, value); }
        }

        /// <summary>
        /// True if image is tiled horizontally.
        /// </summary>
        public bool TileHorz
        {
            get { return GetFlag(c_flgTileHorz); }
            set { SetFlag(c_flgTileHorz, value); }
        }

        /// <summary>
        /// Specifies whether an image should be tiled vertically.
        /// </summary>
        public bool TileVert
        {
            get { return GetFlag(c_flgTileVert); }
            set { SetFlag(c_flgTileVert, value); }
        }

        /// <summary>
        /// Specifies whether an image should be sized to fit the allocated space while preserving its aspect ratio.
        /// </summary>
        public bool BestFit
        {
            get
            {
                // True only when stretch on both axes and aspect ratio are all set.
                return StretchHorz && StretchVert && KeepAspectRatio;
            }
            set
            {
                // Assigning the current value does nothing, so an already-true BestFit keeps its
                // state.
                if (BestFit == value)
                    return;
                if (value)
                {
                    SetFlag(c_flgStretchHorz, true);
                    SetFlag(c_flgStretchVert, true);
                    SetFlag(c_flgKeepAspectRatio, true);
                }
                else
                {
                    // Turning BestFit off clears only KeepAspectRatio, so both stretch bits stay
                    // set. Setting it to true and then false therefore leaves stretch on, not the
                    // state before.
                    SetFlag(c_flgKeepAspectRatio, false);
                }
            }
        }

        //--------------------------------------------------------------
        // ** implementation

        //--------------------------------------------------------------------
        // ** IReadablePrimitive

        /// <summary>
        /// Generates a hash code for the object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCodeInt()
        {
            // The two enum values and the flags share low bits, so different combinations can
            // collide; Compare does the exact check.
            return (int)_alignHorz ^ (int)_alignVert ^ _flags;
        }

        /// <summary>
        /// Creates a new object, which is the same type as this object.
        /// </summary>
        /// <returns></returns>
        public override VisualPrimitive CreateSame()
        {
            return new ImageAlign();
        }
        
        //--------------------------------------------------------------------
        // ** IWritablePrimitive

        /// <summary>
        /// Copies all properties from given primitive to this object.
        /// </summary>
        /// <param name="source"></param>
        public override void AssignFrom(VisualPrimitive source)
        {
            ImageAlign s = source as ImageAlign;
            if (s == null)
                return;

            // The packed flags are copied as a whole.
            _alignHorz = s._alignHorz;
            _alignVert = s._alignVert;
            _flags = s._flags;
        }
        
        /// <summary>
        /// Returns true if all properties of this object has the same values as corresponding
        /// properties of given object.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public override bool Compare(VisualPrimitive v)
        {
            // A null or non-ImageAlign argument returns false.
            ImageAlign s = v as ImageAlign;
            if (s == null)
                return false;

            return
                _alignHorz==s._alignHorz &&
                _alignVert==s._alignVert &&
                _flags==s._flags;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{{AlignHorz: {0}, AlignVert: {1}, StretchHorz: {2}, StretchVert: {3}, KeepAspectRatio: {4}, TileHorz: {5}, TileVert: {6}}}",
                    AlignHorz, AlignVert, StretchHorz, StretchVert, KeepAspectRatio, TileHorz, TileVert);
        }
    }
}
