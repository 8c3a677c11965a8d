using BELVIVAN.Word.Canvas;
using System.Drawing;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
    // represents an \shppict group, which contains an \pict
    // group with picture data and an \nonshppict group. If the latter exists then ignore or at most treat as alt text
    internal class RtfPictureShape : RtfShape
    {
        private RtfPicture _nonShapePicture; // belongs to \nonshppict, that is outside of \shppict group (it should be used in versions of Word older than 97 but probably in such versions \shppict / \nonshppict does not even exist, so this is never used)

        public RtfPictureShape(System.Windows.Media.Imaging.WriteableBitmap img, float width = 0, float height = 0f) : this(null, img, width, height) { }
        /// <summary>
        /// A negative width or height leaves that dimension unset, so the getter falls back to the
        /// image's natural size in points; the public overload defaults to 0, which is stored as
        /// zero and has the same effect.
        /// </summary>
        internal RtfPictureShape(RtfObject owner, System.Windows.Media.Imaging.WriteableBitmap img, float width, float height) : this(owner)
        {
            if (img != null)
            {
                Picture = new RtfPicture(img, ImageFormat.Png);

                if (width >= 0) Picture.Width = width;
                if (height >= 0) Picture.Height = height;
            }
        }
        internal RtfPictureShape(RtfObject owner) : base(owner)
        {
            Init();
        }
        public RtfPictureShape(GrapeCity.Documents.Imaging.GcBitmap bmp, float width = -1f, float height = -1f) : this(null, bmp, width, height) { }
        internal RtfPictureShape(RtfObject owner, GrapeCity.Documents.Imaging.GcBitmap bmp, float width, float height) : this(owner)
        {
            if (bmp != null)
            {
                Picture = new RtfPicture(bmp);

                if (width >= 0) Picture.Width = width;
                if (height >= 0) Picture.Height = height;
            }
        }
        private void Init()
        {
            ShapeType = ShapeType.PictureFrame;
            Picture = null;
        }

        /// <summary>
        /// Reads up to the close of the group that was open on entry; \pict data is handed to the
        /// picture only once the first unrecognised keyword arrives after "pict", so the picture
        /// reads its own attributes from there.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            RtfParamCollection savedParams = null;
            int depth = reader.Depth;
            while (reader.Read())
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "pict":
                                Picture = new RtfPicture(this);
                                break;
                            case "nonshppict": // if this exists then ignore it (This group shall be ignored if it is within the scope of an escher drawing object that can be recognized by the reader. However, if one must be shown, a group marked as \shptopshape shall take precedence over the group, or the group shall be used if \nonshppict is a valid reference to an escher drawing object)
                                _nonShapePicture = new RtfPicture(this);
                                _nonShapePicture.Read(reader);
                                break;
                            case "picprop":
                                savedParams = new RtfParamCollection(this);
                                break;
                            case "sp":
                                // Properties are read only while a \picprop group has been seen;
                                // an \sp before it is skipped.
                                if (savedParams != null) savedParams.Read(reader); // duplicated param
                                break;
                            default:
                                // Only the first unhandled keyword after \pict, while no image is
                                // loaded yet, starts reading the picture; reader.Repeat lets the
                                // picture see that same keyword again.
                                if (Picture != null && Picture.Image == null)
                                {
                                    // Saved \picprop parameters are attached only when picture
                                    // data actually follows, so an orphaned \picprop is dropped.
                                    if (savedParams != null) Parameters = savedParams;
                                    reader.Repeat();
                                    Picture.Read(reader);
                                }
                                else RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement ne = (RtfNumberElement)reader.Element;
                        if (reader.Name == "shplid") Id = ne.Number;
                        else RtfInnerDocument.RtfFormat(reader);
                        break;
                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement ge = (RtfGroupElement)reader.Element;
                        // The group closing below the entry depth ends this shape; closes of inner
                        // groups are passed over.
                        if (depth > reader.Depth && ge.Closed) return;
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.SpecificGroup:
                        break;
                    case RtfElementType.TextAttribute:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }
        /// <summary>
        /// Emits {\*\shppict{\pict{\*\picprop ...} attributes hex-data}}; the two end-group calls
        /// at the bottom close \pict and then \shppict, so their order must match the two opens.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("shppict");
            writer.WriteStartGroup();
            writer.WriteName("pict");

            writer.WriteStartSpecificGroup();
            writer.WriteName("picprop");
            writer.WriteNumber("shplid", Id);
            Parameters.Write(writer);
            writer.WriteEndGroup();

            // The format is read once so attributes and data agree; with no image it is Unknown,
            // which writes a metafile header.
            ImageFormat imgf = Picture.ImageFormat;
            Picture.WriteAttributes(writer, imgf);
            Picture.WriteData(writer, imgf);

            writer.WriteEndGroup();
            writer.WriteEndGroup();
        }
        internal override void Read(XmlReader reader)
        {
        }
        internal override void Write(XmlWriter writer)
        {
        }
        public override bool IsEmpty => (Picture == null || Picture.IsEmpty);
        internal override void Reset()
        {
            base.Reset();
            Init();
        }
        internal override void BeforeWrite(ElbeLioDocument document)
        {
            // The picture is sized before the base class runs so the goal size is final when the
            // shape's own state is prepared; Picture must not be null here.
            Picture.BeforeWrite(document);

            base.BeforeWrite(document);
        }
        internal override RtfParamCollection Parameters
        {
            get
            {
                // The "pib" and "fFilled" shape properties are stripped on every get because the
                // picture itself is written as \pict data rather than as a shape fill.
                RtfParamCollection retVal = base.Parameters;
                retVal.Remove("pib");
                retVal.Remove("fFilled");

                return retVal;
            }
            set
            {
                base.Parameters = value;
            }
        }
    }
}
