using Point = C1.Win.Interop.Point;

// The Office preset shapes that RtfShape makes by their shape type and no part holds: each keeps its kind and its
// corners as the other canvas shapes of 075 do (Word draws the preset's geometry); the WordArt ones (Text*) are text
// boxes.
namespace C1.ElbeLio.Canvas
{
    internal class BevelShape : FilledShape
    {
        public BevelShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public BevelShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public BevelShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public BevelShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Bevel; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class BlockArcShape : FilledShape
    {
        public BlockArcShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public BlockArcShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public BlockArcShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public BlockArcShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.BlockArc; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class BracePairShape : FilledShape
    {
        public BracePairShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public BracePairShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public BracePairShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public BracePairShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.BracePair; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class BracketPairShape : FilledShape
    {
        public BracketPairShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public BracketPairShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public BracketPairShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public BracketPairShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.BracketPair; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class DoubleWaveShape : FilledShape
    {
        public DoubleWaveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public DoubleWaveShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public DoubleWaveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public DoubleWaveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.DoubleWave; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class FoldedCornerShape : FilledShape
    {
        public FoldedCornerShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public FoldedCornerShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public FoldedCornerShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public FoldedCornerShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.FoldedCorner; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class HeartShape : FilledShape
    {
        public HeartShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public HeartShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public HeartShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public HeartShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Heart; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class HorizontalScrollShape : FilledShape
    {
        public HorizontalScrollShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public HorizontalScrollShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public HorizontalScrollShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public HorizontalScrollShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.HorizontalScroll; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class IrregularSeal1Shape : FilledShape
    {
        public IrregularSeal1Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public IrregularSeal1Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public IrregularSeal1Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public IrregularSeal1Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.IrregularSeal1; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class IrregularSeal2Shape : FilledShape
    {
        public IrregularSeal2Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public IrregularSeal2Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public IrregularSeal2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public IrregularSeal2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.IrregularSeal2; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class LeftBraceShape : FilledShape
    {
        public LeftBraceShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public LeftBraceShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public LeftBraceShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public LeftBraceShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.LeftBrace; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class LeftBracketShape : FilledShape
    {
        public LeftBracketShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public LeftBracketShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public LeftBracketShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public LeftBracketShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.LeftBracket; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class LightningBoltShape : FilledShape
    {
        public LightningBoltShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public LightningBoltShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public LightningBoltShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public LightningBoltShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.LightningBolt; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class MoonShape : FilledShape
    {
        public MoonShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public MoonShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public MoonShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public MoonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Moon; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class RightBraceShape : FilledShape
    {
        public RightBraceShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public RightBraceShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public RightBraceShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public RightBraceShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.RightBrace; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class RightBracketShape : FilledShape
    {
        public RightBracketShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public RightBracketShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public RightBracketShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public RightBracketShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.RightBracket; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class Seal16Shape : FilledShape
    {
        public Seal16Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public Seal16Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public Seal16Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public Seal16Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal16; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class Seal24Shape : FilledShape
    {
        public Seal24Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public Seal24Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public Seal24Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public Seal24Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal24; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class Seal32Shape : FilledShape
    {
        public Seal32Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public Seal32Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public Seal32Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public Seal32Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal32; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class Seal4Shape : FilledShape
    {
        public Seal4Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public Seal4Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public Seal4Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public Seal4Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal4; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class SmileyFaceShape : FilledShape
    {
        public SmileyFaceShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public SmileyFaceShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public SmileyFaceShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public SmileyFaceShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.SmileyFace; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class SunShape : FilledShape
    {
        public SunShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public SunShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public SunShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public SunShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Sun; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextArchDownCurveShape : TextBoxShape
    {
        public TextArchDownCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextArchDownCurveShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextArchDownCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextArchDownCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextArchDownCurve; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextArchDownPourShape : TextBoxShape
    {
        public TextArchDownPourShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextArchDownPourShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextArchDownPourShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextArchDownPourShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextArchDownPour; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextArchUpCurveShape : TextBoxShape
    {
        public TextArchUpCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextArchUpCurveShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextArchUpCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextArchUpCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextArchUpCurve; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextArchUpPourShape : TextBoxShape
    {
        public TextArchUpPourShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextArchUpPourShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextArchUpPourShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextArchUpPourShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextArchUpPour; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextButtonCurveShape : TextBoxShape
    {
        public TextButtonCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextButtonCurveShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextButtonCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextButtonCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextButtonCurve; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextButtonPourShape : TextBoxShape
    {
        public TextButtonPourShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextButtonPourShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextButtonPourShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextButtonPourShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextButtonPour; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextCascadeDownShape : TextBoxShape
    {
        public TextCascadeDownShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCascadeDownShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextCascadeDownShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCascadeDownShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextCascadeDown; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextCascadeUpShape : TextBoxShape
    {
        public TextCascadeUpShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCascadeUpShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextCascadeUpShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCascadeUpShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextCascadeUp; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextChevronInvertedShape : TextBoxShape
    {
        public TextChevronInvertedShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextChevronInvertedShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextChevronInvertedShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextChevronInvertedShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextChevronInverted; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextCircleCurveShape : TextBoxShape
    {
        public TextCircleCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCircleCurveShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextCircleCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCircleCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextCircleCurve; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextCirclePourShape : TextBoxShape
    {
        public TextCirclePourShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCirclePourShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextCirclePourShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCirclePourShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextCirclePour; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextCurveDownShape : TextBoxShape
    {
        public TextCurveDownShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCurveDownShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextCurveDownShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCurveDownShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextCurveDown; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextCurveUpShape : TextBoxShape
    {
        public TextCurveUpShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCurveUpShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextCurveUpShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCurveUpShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextCurveUp; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextRingInsideShape : TextBoxShape
    {
        public TextRingInsideShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextRingInsideShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextRingInsideShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextRingInsideShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextRingInside; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextRingOutsideShape : TextBoxShape
    {
        public TextRingOutsideShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextRingOutsideShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextRingOutsideShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextRingOutsideShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextRingOutside; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextWave1Shape : TextBoxShape
    {
        public TextWave1Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWave1Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextWave1Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWave1Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextWave1; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextWave2Shape : TextBoxShape
    {
        public TextWave2Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWave2Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextWave2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWave2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextWave2; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextWave3Shape : TextBoxShape
    {
        public TextWave3Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWave3Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextWave3Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWave3Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextWave3; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class TextWave4Shape : TextBoxShape
    {
        public TextWave4Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWave4Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public TextWave4Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWave4Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextWave4; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class VerticalScrollShape : FilledShape
    {
        public VerticalScrollShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public VerticalScrollShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public VerticalScrollShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public VerticalScrollShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.VerticalScroll; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    internal class WaveShape : FilledShape
    {
        public WaveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public WaveShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        public WaveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public WaveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Wave; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

}
