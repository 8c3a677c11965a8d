/*
 * Holds the data model shared by the canvas shapes. DrawingShape stores two corner points plus
 * line, wrap, z-order and flag settings, and derives its bounding box from those points on each
 * read. Shadow and extrusion settings live in optional DrawingShadow and DrawingExtrusion objects
 * that exist only while IsShadow or IsExtrusion is true. Each of those keeps a back reference to
 * its shape, which Clone points at the copy. FilledShape adds a lazily created DrawingFill and an
 * RtfInnerContent that holds nested RTF objects and takes its owner from the shape once one is
 * assigned. Setting a corner point of a shape owned by an RtfShape with a canvas widens that
 * canvas, using coordinates divided by 20.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using GrapeCity.Documents.Imaging;
using BELVIVAN.Word.Objects;

namespace BELVIVAN.Word.Canvas
{
    /// <summary>
    /// Settings holder for one shape's shadow. It is created by DrawingShape.IsShadow and copied by
    /// DrawingShape.Clone.
    /// </summary>
    internal class DrawingShadow
    {
        private DrawingShape _shape;
        private ShadowType _shadowType;
        private float _shadowOpacity;
        private Point _shadowOrigin;
        private Size _shadowOffset;
        private Color _shadowColor;
        private int _shadowHighlight;
        /// <summary>
        /// Second shadow, created on the first read of TwoShadow while ShadowType is Double.
        /// </summary>
        private DrawingShadow _twoShadow;

        /// <summary>
        /// Starts with a fully transparent white color (alpha 0) and opacity 0.5. Every other field
        /// keeps its zero default, so ShadowType starts at its enum's zero value.
        /// </summary>
        internal DrawingShadow(DrawingShape shape)
        {
            _shadowColor = Color.FromArgb(0, 0xff, 0xff, 0xff);
            _shadowOpacity = 0.5f;
            _shape = shape;
        }


        public ShadowType ShadowType
        {
            get { return _shadowType; }
            set { _shadowType = value; }
        }

        public float Opacity
        {
            get { return _shadowOpacity; }
            set
            {
                if (value < 0 || value > 1)
                    new ArgumentOutOfRangeException();
                _shadowOpacity = value;
            }
        }

        public Point Origin
        {
            get { return _shadowOrigin; }
            set { _shadowOrigin = value; }
        }

        public Size Offset
        {
            get { return _shadowOffset; }
            set { _shadowOffset = value; }
        }

        public Color Color
        {
            get { return _shadowColor; }
            set { _shadowColor = value; }
        }

        public int Highlight
        {
            get { return _shadowHighlight; }
            set { _shadowHighlight = value; }
        }

        /// <summary>
        /// Returns null whenever ShadowType is not Double. An instance created earlier is kept, so
        /// switching back to Double returns the same object with its earlier settings.
        /// </summary>
        public DrawingShadow TwoShadow
        {
            get
            {
                if (_shadowType != ShadowType.Double)
                {
                    return null;
                }

                if (_twoShadow == null)
                {
                    // Built for the same shape, so its Shape back reference matches this shadow's.
                    _twoShadow = new DrawingShadow(this.Shape);
                }
                return _twoShadow;
            }
        }

        internal DrawingShape Shape
        {
            get { return _shape; }
        }

        /// <summary>
        /// MemberwiseClone copies every field, then the back reference is pointed at the new shape.
        /// _twoShadow remains the same instance as in the original.
        /// </summary>
        internal DrawingShadow Clone(DrawingShape shape)
        {
            var shadow = (DrawingShadow)this.MemberwiseClone();
            shadow._shape = shape;
            return shadow;
        }

        internal void Read(RtfReader reader)
        {

        }

        internal void Write(RtfWriter writer)
        {

        }
    }

    /// <summary>
    /// Settings holder for a shape's extrusion, existing only while IsExtrusion is true. All
    /// numeric settings start at zero.
    /// </summary>
    internal class DrawingExtrusion
    {
        private DrawingShape _shape;
        private Point _viewpoint;
        private Point _viewpointOrigin;
        private float _skewAngle;
        private int _lightPosition;
        private int _lightPosition2;

        internal DrawingExtrusion(DrawingShape shape)
        {
            _shape = shape;
        }

        public Point Viewpoint
        {
            get { return _viewpoint; }
            set { _viewpoint = value; }
        }
        public Point ViewpointOrigin
        {
            get { return _viewpointOrigin; }
            set { _viewpointOrigin = value; }
        }
        public float SkewAngle
        {
            get { return _skewAngle; }
            set { _skewAngle = value; }
        }

        public int LightPosition
        {
            get { return _lightPosition; }
            set { _lightPosition = value; }
        }

        public int LightPosition2
        {
            get { return _lightPosition2; }
            set { _lightPosition2 = value; }
        }

        internal DrawingShape Shape
        {
            get { return _shape; }
        }

        /// <summary>
        /// Every field other than the back reference is a value type, so once that reference is
        /// reassigned the copy is independent of the original.
        /// </summary>
        internal DrawingExtrusion Clone(DrawingShape shape)
        {
            var extrusion = (DrawingExtrusion)this.MemberwiseClone();
            extrusion._shape = shape;
            return extrusion;
        }
    }

    /// <summary>
    /// Base of every canvas shape. Subclasses supply ShapeType and AnchorType, and geometry is kept
    /// only as two corner points, with Left, Top, Width and Height derived on each read.
    /// </summary>
    internal abstract class DrawingShape
    {
        private IShapeContainer _owner;
        private int _id;
        private Point _start, _end;
        private float _rotation;
        private int _lineWidth;
        private Color _lineColor;
        private string _hyperlink;
        private ShapeWrapType _wrap;
        private ZIndexType _zIndex;
        private ShapeFlags _options;
        private ShapeLineStyle _lineStyle;
        private ShapeDashedLineStyle _dashedLineStyle;
        private DrawingExtrusion _extrusion;
        private DrawingShadow _shadow;
        private bool _hidden;
        private object _tag;

        internal abstract ShapeType ShapeType { get; }
        internal abstract AnchorType AnchorType { get; }
        /// <summary>
        /// The line color starts opaque black and Id starts at -1. Because ShapeCollection keys its
        /// cache by Id, two shapes still at -1 cannot both be added to one collection.
        /// </summary>
        internal DrawingShape()
        {
            _lineColor = Color.FromArgb(0xff, 0x00, 00, 00);
            _id = -1;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the defaults above are in place before the
        /// owner is stored.
        /// </summary>
        internal DrawingShape(IShapeContainer container)
            : this()
        {
            _owner = container;
        }

        public int Id
        {
            get
            {
                return _id;
            }
            internal set
            {
                _id = value;
            }
        }

        public IShapeContainer Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }


        /// <summary>
        /// When the owner is an RtfShape with a canvas, the canvas Left and Top are lowered to
        /// include the point divided by 20. For example, (200, 400) gives Left = min(Left, 10) and
        /// Top = min(Top, 20). The canvas never shrinks here.
        /// </summary>
        public Point StartPoint
        {
            get { return _start; }
            set
            {
                if (_owner is RtfShape shape && shape.Canvas != null)
                {
                    RtfDrawingCanvas canvas = shape.Canvas;
                    canvas.Left = (float)Math.Min(canvas.Left, (value.X / 20));
                    canvas.Top = (float)Math.Min(canvas.Top, (value.Y / 20));
                }
                _start = value;
            }
        }

        /// <summary>
        /// Mirrors StartPoint for the far corner: Right and Bottom can only grow, and Left and Top
        /// are not touched, whatever the point's position.
        /// </summary>
        public Point EndPoint
        {
            get { return _end; }
            set
            {
                if (_owner is RtfShape shape && shape.Canvas != null)
                {
                    RtfDrawingCanvas canvas = shape.Canvas;
                    canvas.Bottom = (float)Math.Max(canvas.Bottom, (value.Y / 20));
                    canvas.Right = (float)Math.Max(canvas.Right, (value.X / 20));
                }
                _end = value;
            }
        }

        /// <summary>
        /// The getter normalises the corners: start (100, 50) and end (20, 10) give Rect(20, 10,
        /// 80, 40). The setter acts only when the rectangle differs, then stores its top-left as
        /// StartPoint and bottom-right as EndPoint, so both canvas-growing setters run in that
        /// order.
        /// </summary>
        public Rect Rectangle
        {
            get { return new Rect(Left, Top, Width, Height); }
            set
            {
                if (value != Rectangle)
                {
                    StartPoint = new Point(value.Left, value.Top);
                    EndPoint = new Point(value.Right, value.Bottom);
                }
            }
        }

        /// <summary>
        /// Each bound takes the min or max of the two corners and then truncates to int, so
        /// fractional coordinates set through a Point are cut toward zero.
        /// </summary>
        public int Left
        {
            get { return (int)Math.Min(_start.X, _end.X); }
        }

        public int Right
        {
            get { return (int)Math.Max(_start.X, _end.X); }
        }

        public int Top
        {
            get { return (int)Math.Min(_start.Y, _end.Y); }
        }

        public int Bottom
        {
            get { return (int)Math.Max(_start.Y, _end.Y); }
        }

        /// <summary>
        /// Width and Height are absolute differences, so they stay non-negative whichever corner is
        /// the start; equal corners give zero.
        /// </summary>
        public int Width
        {
            get { return (int)Math.Abs(_start.X - _end.X); }
        }

        public int Height
        {
            get { return (int)Math.Abs(_start.Y - _end.Y); }
        }

        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public ZIndexType ZIndex
        {
            get { return _zIndex; }
            set { _zIndex = value; }
        }

        /// <summary>
        /// Setting true creates a fresh DrawingShadow with its defaults, and setting false discards
        /// the current one. Assigning the current value does nothing, so existing shadow settings
        /// survive a repeated true.
        /// </summary>
        public bool IsShadow
        {
            get { return _shadow != null; }
            set
            {
                if (value != IsShadow)
                {
                    _shadow = value ? new DrawingShadow(this) : null;
                }
            }
        }

        public bool IsHidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }

        public DrawingShadow Shadow
        {
            get { return _shadow; }
            internal set { _shadow = value; }
        }

        /// <summary>
        /// Same toggle rule as IsShadow: a change to true creates a fresh DrawingExtrusion, a
        /// change to false drops it, and a repeated value keeps the current one.
        /// </summary>
        public bool IsExtrusion
        {
            get { return _extrusion != null; }
            set
            {
                if (value != IsExtrusion)
                {
                    _extrusion = value ? new DrawingExtrusion(this) : null;
                }
            }
        }

        public DrawingExtrusion Extrusion
        {
            get { return _extrusion; }
            internal set { _extrusion = value; }
        }

        public int LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }

        public ShapeLineStyle LineStyle
        {
            get { return _lineStyle; }
            set { _lineStyle = value; }
        }

        public ShapeDashedLineStyle DashedLineStyle
        {
            get { return _dashedLineStyle; }
            set { _dashedLineStyle = value; }
        }

        /// <summary>
        /// Never returns null; an unset or null link reads as an empty string.
        /// </summary>
        public string Hyperlink
        {
            get { return _hyperlink == null ? string.Empty : _hyperlink; }
            set { _hyperlink = value; }
        }
        public ShapeWrapType Wrap
        {
            get
            {
                return _wrap;
            }
            set
            {
                _wrap = value;
            }
        }

        internal object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        internal ShapeFlags Options
        {
            get { return _options; }
            set { _options = value; }
        }

        /// <summary>
        /// Builds a new dictionary on every read, holding only non-default entries. lineColor is
        /// added when RtfColor.IsBlack rejects the color, and lineWidth when the width is not 9525.
        /// A new shape's LineWidth is 0, so lineWidth = 0 is included unless it is set to 9525.
        /// </summary>
        internal virtual Dictionary<string, object> Prarameters
        {
            get
            {
                var parameter = new Dictionary<string, object>();
                if (!RtfColor.IsBlack(LineColor))
                {
                    parameter["lineColor"] = LineColor;
                }
                if (LineWidth != 9525)
                {
                    parameter["lineWidth"] = LineWidth;
                }
                return parameter;
            }
            set
            {

            }
        }

        /// <summary>
        /// Makes a shallow copy with MemberwiseClone, then re-creates only the extrusion and shadow
        /// so their back references point at the copy. Other reference fields, such as the owner,
        /// the tag and a FilledShape's fill and content, are the same instances in both shapes.
        /// </summary>
        public DrawingShape Clone()
        {
            var shape = (DrawingShape)this.MemberwiseClone();
            if (this.IsExtrusion)
            {
                shape._extrusion = _extrusion.Clone(shape);
            }
            if (this.IsShadow)
            {
                shape._shadow = _shadow.Clone(shape);
            }
            return shape;
        }
    }

    /// <summary>
    /// Adds nothing to DrawingShape beyond constructors; the parameterless one passes a null
    /// container.
    /// </summary>
    internal abstract class LinedShape : DrawingShape
    {
        internal LinedShape() : this(null) { }
        internal LinedShape(IShapeContainer container) : base(container)
        {
        }
    }

    /// <summary>
    /// Fill settings for a FilledShape, created lazily by FilledShape.Fill.
    /// </summary>
    internal class DrawingFill
    {
        private DrawingShape _shape;
        private string _title;
        private GcBitmap _image;
        private Color _color;
        private int _opacity;
        private FillType _fillType;
        private bool _recolorFillAsPicture;

        /// <summary>
        /// Starts transparent (alpha 0) with opacity 65536, the top of the range the Opacity setter
        /// allows. IsFilled is therefore false until a visible color or an image is set.
        /// </summary>
        internal DrawingFill(DrawingShape shape)
        {
            _color = Color.FromArgb(0, 0xff, 0xff, 0xff);
            _opacity = 65536;
            _shape = shape;
        }

        /// <summary>
        /// Title attribute from picture, if available; otherwise empty string.
        /// </summary>
        public string Title
        {
            get { return _title == null ? string.Empty : _title; }
            set { _title = value; }
        }

        public GcBitmap Image
        {
            get { return _image; }
            set { _image = value; }
        }

        public FillType FillType
        {
            get { return _fillType; }
            set { _fillType = value; }
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public int Opacity
        {
            get { return _opacity; }
            set
            {
                // Clamps to 0..65536, so 70000 is stored as 65536 and -5 as 0.
                _opacity = Math.Max(0, Math.Min(value, 65536));
            }
        }

        public bool RecolorFillAsPicture
        {
            get { return _recolorFillAsPicture; }
            set { _recolorFillAsPicture = value; }
        }

        internal DrawingShape Shape
        {
            get { return _shape; }
        }

        /// <summary>
        /// Copies all fields, sharing the image and title instances, and points the copy at the
        /// given shape.
        /// </summary>
        internal DrawingFill Clone(DrawingShape shape)
        {
            DrawingFill fill = (DrawingFill)this.MemberwiseClone();
            fill._shape = shape;
            return fill;
        }
    }

    /// <summary>
    /// A shape that also holds a fill and nested RTF content. The IRtfContent and IEnumerable
    /// members let it act as a container of RtfObject items by forwarding to _content.
    /// </summary>
    internal abstract class FilledShape : DrawingShape, IRtfContent, System.Collections.IEnumerable
    {
        private RtfInnerContent _content;
        private Color _fillColor;
        private DrawingFill _fill;

        internal FilledShape() : this(null) { }
        internal FilledShape(IShapeContainer container)
            : base(container)
        {
            // A container that is not an RtfObject gives a null owner here; the Content getter
            // fills it in later once Owner is an RtfObject.
            _content = new RtfInnerContent(container as RtfObject);
            _fillColor = Color.FromArgb(0, 0xff, 0xff, 0xff);
        }

        #region IRtfContent Members

        /// <summary>
        /// The explicit interface members use _content directly, so they skip the late owner
        /// assignment done by the Content getter.
        /// </summary>
        RtfObject IRtfContent.Current
        {
            get
            {
                return _content.Current;
            }
        }

        int IRtfContent.Count
        {
            get { return _content.Count; }
        }

        void IRtfContent.Add(RtfObject obj)
        {
            _content.Add(obj);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _content.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// The content of shape.
        /// </summary>
        public RtfInnerContent Content
        {
            // Fills in a missing content owner on read. When the shape was built without a
            // container and later gets one, for example from ShapeCollection on add, the first
            // read of Content adopts it. An owner that is already set is never replaced.
            get
            {
                if (_content.Owner == null && this.Owner is RtfObject)
                {
                    _content.Owner = this.Owner as RtfObject;
                }
                return _content;
            }
            internal set { _content = value; }
        }

        public bool IsFilled
        {
            // Reads _fill without creating it, so checking IsFilled never allocates. A fill counts
            // only if its color has non-zero alpha or it has an image.
            get { return _fill != null && (_fill.Color.A > 0 || _fill.Image != null); }
        }

        public DrawingFill Fill
        {
            // Created on first read, so reading Fill on an unfilled shape leaves a transparent
            // DrawingFill behind; IsFilled still returns false for it.
            get
            {
                if (_fill == null)
                {
                    _fill = new DrawingFill(this);
                }
                return _fill;
            }
            internal set { _fill = value; }
        }

        public bool IsFitShapeToText
        {
            get { return (this.Options & ShapeFlags.FitTextToShape) != 0; }
            set
            {
                if (value) Options |= ShapeFlags.FitTextToShape;
                else Options &= (ShapeFlags)0xfff7;
            }
        }

        public bool IsFitTextToShape
        {
            get { return (this.Options & ShapeFlags.FitShapeToText) != 0; }
            set
            {
                if (value) Options |= ShapeFlags.FitShapeToText;
                else Options &= (ShapeFlags)0xfffb;
            }
        }

        public bool IsWrapText
        {
            get { return (this.Options & ShapeFlags.WrapText) != 0; }
            set
            {
                if (value) Options |= ShapeFlags.WrapText;
                else Options &= (ShapeFlags)0xffbf;
            }
        }
    }

    /// <summary>
    /// Shape with ShapeType None that adds raw vertex and segment arrays. Both stay null until
    /// assigned, and nothing in the class checks their sizes.
    /// </summary>
    internal class NoneShape : FilledShape
    {
        private int[,] _verticies;
        private int[] _segmentInfo;

        /// <summary>
        /// Unlike the other shapes, both default corners are (-1,-1), so Width and Height are 0.
        /// </summary>
        public NoneShape()
            : this(null, -1, -1, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoneShape"/> class.
        /// </summary>
        /// <param name="pt1">The start <see cref="Point"/>.</param>
        /// <param name="pt2">The end <see cref="Point"/>.</param>
        public NoneShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public NoneShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public NoneShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// The array reference is stored as given, so later changes the caller makes through the
        /// same array are visible here.
        /// </summary>
        public int[,] Verticies
        {
            get { return _verticies; }
            set { _verticies = value; }
        }

        public int[] SegmentInfo
        {
            get { return _segmentInfo; }
            set { _segmentInfo = value; }
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.None;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }
}
