/*
 * Wraps a DrawingShape as an RTF shape object. Read walks a shape group from an RtfReader,
 * collects its property pairs into an RtfParamCollection and any text into the shape's inner
 * content, then pushes those properties onto this object through the Parameters setter once the
 * group closes. Writing runs the other way: the Parameters getter builds a fresh collection from
 * the wrapped shape and from flags held only on this wrapper, and Write emits it with an optional
 * text group. Geometry lives on the DrawingShape in units twenty times finer than these properties
 * expose, so position getters divide by 20 and setters multiply and round. Changing ShapeType
 * swaps in a new DrawingShape of the matching class and carries shared properties across, so the
 * inner shape object can change identity.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Media;
using BELVIVAN.Word.Canvas;
using GrapeCity.Documents.Imaging;
using System.Runtime.CompilerServices;

namespace BELVIVAN.Word.Objects
{
    /// <summary>
    /// Owns one DrawingShape and forwards most appearance data to it, while switches such as flips,
    /// arrowhead, hit-test and text-id flags stay in the fields below and only decide which
    /// parameters get written.
    /// </summary>
    internal class RtfShape : RtfObject, IShapeContainer
    {
        /// <summary>
        /// Null until the type-based constructor's ShapeType assignment creates a shape; many
        /// getters below dereference it without a check.
        /// </summary>
        DrawingShape _shape = null;
        /// <summary>
        /// Cache for the RtfPicture that Picture builds lazily from a PictureShape's image, or the
        /// picture assigned from a parsed pib parameter.
        /// </summary>
        RtfPicture _picture = null;
        /// <summary>
        /// Value written as shplid; it comes from the shared counter in Init or from a shplid read,
        /// and is separate from Id, which is stored on the DrawingShape.
        /// </summary>
        int _id;

        /// <summary>
        /// These flags live only on this wrapper; the DrawingShape never sees them, and they only
        /// affect which entries the Parameters getter emits.
        /// </summary>
        bool _flipHorizontal = false;
        bool _flipVertical = false;
        /// <summary>
        /// Written only when positive, so 0 means the entry is omitted.
        /// </summary>
        int _shapePath = 0;
        /// <summary>
        /// _fill backs IsFill (fFillOK) and _filled backs IsFilled (fFilled); the two are set
        /// independently.
        /// </summary>
        bool _fill;
        bool _filled = false;
        bool _arrowheads;
        bool _layoutInCell;
        bool _lineEndArrowhead;
        bool _recolorFillAsPicture;
        bool _useShapeAnchor;
        bool _line;
        bool _ofLines;
        bool _lockText;
        bool _shadow;
        bool _3d;
        bool _noFillHitTest;
        bool _preferRelativeResize;
        /// <summary>
        /// Init sets 0xffff, and lTxid is written only for values above that baseline.
        /// </summary>
        int _textId;
        bool _fitShapeToText;

        /// <summary>
        /// Stored as the read parameter divided by 20 but written back unscaled, and only when
        /// positive.
        /// </summary>
        float _geoRight;
        float _geoBottom;
        float _adjustValue;
        /// <summary>
        /// Local copies of the path data; the getters prefer a NoneShape's own arrays when it has
        /// them.
        /// </summary>
        int[,] _verticies = null;
        int[] _segmentInfo = null;
        /// <summary>
        /// Local hyperlink; when non-empty it takes precedence over the DrawingShape's own
        /// hyperlink.
        /// </summary>
        string _hyperlink;

        /// <summary>
        /// Starts as ShapeType.None, which creates a NoneShape.
        /// </summary>
        internal RtfShape(RtfObject owner)
            : this(owner, ShapeType.None)
        {
        }

        /// <summary>
        /// Wraps an existing DrawingShape instead of creating one. Init runs after _shape is
        /// assigned, so its IsWrapText = false reaches a FilledShape here, unlike in the type-based
        /// constructor.
        /// </summary>
        internal RtfShape(RtfObject owner, DrawingShape shape)
            : base(owner)
        {
            if (shape == null)
            {
                throw new ArgumentNullException("shape");
            }
            this._shape = shape;
            this.Init();
            // The back-reference is set last so the shape points to this wrapper once it is fully
            // initialised.
            this._shape.Owner = this;
        }

        /// <summary>
        /// Init runs while _shape is still null, so its IsWrapText assignment has no effect here;
        /// the ShapeType setter then creates the DrawingShape, and because there is no previous
        /// shape, nothing is copied onto it.
        /// </summary>
        internal RtfShape(RtfObject owner, ShapeType type)
            : base(owner)
        {
            this.Init();
            ShapeType = type;
        }

        /// <summary>
        /// Draws a fresh id from the static counter on RtfDrawingCanvas and sets the flags whose
        /// default is not false. It runs from each constructor and from Reset, so a reset also
        /// consumes a new id.
        /// </summary>
        void Init()
        {
            // Pre-increment: with the counter at 5 this shape gets 6 and the counter stays at 6.
            _id = ++RtfDrawingCanvas.ShapeIdentifier;
            _layoutInCell = true;
            _arrowheads = true;
            _line = true;
            _preferRelativeResize = true;
            // Baseline that the Parameters getter compares against before writing lTxid.
            _textId = 0xffff;
            IsWrapText = false;
        }        

        /// <summary>
        /// The getter reads the type from the DrawingShape itself, so it requires _shape to exist.
        /// </summary>
        internal ShapeType ShapeType
        {
            get
            {
                return _shape.ShapeType;
            }
            set
            {
                // Assigning the current type keeps the existing DrawingShape; any other value
                // replaces it with a new instance.
                if (_shape != null && _shape.ShapeType == value)
                { 
                    return;
                }
                DrawingShape shape = null;
                // Maps each enum value to its DrawingShape subclass; PictureFrame maps to
                // PictureShape, which is the class the Picture getter looks for.
                switch (value)
                {
                    case ShapeType.None:
                        shape = new NoneShape();
                        break;
                    case ShapeType.Rectangle:
                        shape = new RectangleShape();
                        break;
                    case ShapeType.RoundRectangle:
                        shape = new RoundRectangleShape();
                        break;
                    case ShapeType.Ellipse:
                        shape = new EllipseShape();
                        break;
                    case ShapeType.Diamond:
                        shape = new DiamondShape();
                        break;
                    case ShapeType.IsocelesTriangle:
                        shape = new IsoscelesTriangleShape();
                        break;
                    case ShapeType.RightTriangle:
                        shape = new RightTriangleShape();
                        break;
                    case ShapeType.Parallelogram:
                        shape = new ParallelogramShape();
                        break;
                    case ShapeType.Trapezoid:
                        shape = new TrapezoidShape();
                        break;
                    case ShapeType.Hexagon:
                        shape = new HexagonShape();
                        break;
                    case ShapeType.Octagon:
                        shape = new OctagonShape();
                        break;
                    case ShapeType.Plus:
                        shape = new PlusShape();
                        break;
                    case ShapeType.Star:
                        shape = new StarShape();
                        break;
                    case ShapeType.Arrow:
                        shape = new ArrowShape();
                        break;
                    case ShapeType.ThickArrow:
                        shape = new ThickArrowShape();
                        break;
                    case ShapeType.HomePlate:
                        shape = new HomePlateShape();
                        break;
                    case ShapeType.Cube:
                        shape = new CubeShape();
                        break;
                    case ShapeType.Balloon:
                        shape = new BalloonShape();
                        break;
                    case ShapeType.Seal:
                        shape = new SealShape();
                        break;
                    case ShapeType.Arc:
                        shape = new ArcShape();
                        break;
                    case ShapeType.Line:
                        shape = new LineShape();
                        break;
                    case ShapeType.Plaque:
                        shape = new PlaqueShape();
                        break;
                    case ShapeType.Can:
                        shape = new CanShape();
                        break;
                    case ShapeType.Donut:
                        shape = new DonutShape();
                        break;
                    case ShapeType.TextSimple:
                        shape = new TextSimpleShape();
                        break;
                    case ShapeType.TextOctagon:
                        shape = new TextOctagonShape();
                        break;
                    case ShapeType.TextHexagon:
                        shape = new TextHexagonShape();
                        break;
                    case ShapeType.TextCurve:
                        shape = new TextCurveShape();
                        break;
                    case ShapeType.TextWave:
                        shape = new TextWaveShape();
                        break;
                    case ShapeType.TextRing:
                        shape = new TextRingShape();
                        break;
                    case ShapeType.TextOnCurve:
                        shape = new TextOnCurveShape();
                        break;
                    case ShapeType.TextOnRing:
                        shape = new TextOnRingShape();
                        break;
                    case ShapeType.StraightConnector1:
                        shape = new StraightConnector1Shape();
                        break;
                    case ShapeType.BentConnector2:
                        shape = new BentConnector2Shape();
                        break;
                    case ShapeType.BentConnector3:
                        shape = new BentConnector3Shape();
                        break;
                    case ShapeType.BentConnector4:
                        shape = new BentConnector4Shape();
                        break;
                    case ShapeType.BentConnector5:
                        shape = new BentConnector5Shape();
                        break;
                    case ShapeType.CurvedConnector2:
                        shape = new CurvedConnector2Shape();
                        break;
                    case ShapeType.CurvedConnector3:
                        shape = new CurvedConnector3Shape();
                        break;
                    case ShapeType.CurvedConnector4:
                        shape = new CurvedConnector4Shape();
                        break;
                    case ShapeType.CurvedConnector5:
                        shape = new CurvedConnector5Shape();
                        break;
                    case ShapeType.Callout1:
                        shape = new Callout1Shape();
                        break;
                    case ShapeType.Callout2:
                        shape = new Callout2Shape();
                        break;
                    case ShapeType.Callout3:
                        shape = new Callout3Shape();
                        break;
                    case ShapeType.AccentCallout1:
                        shape = new AccentCallout1Shape();
                        break;
                    case ShapeType.AccentCallout2:
                        shape = new AccentCallout2Shape();
                        break;
                    case ShapeType.AccentCallout3:
                        shape = new AccentCallout3Shape();
                        break;
                    case ShapeType.BorderCallout1:
                        shape = new BorderCallout1Shape();
                        break;
                    case ShapeType.BorderCallout2:
                        shape = new BorderCallout2Shape();
                        break;
                    case ShapeType.BorderCallout3:
                        shape = new BorderCallout3Shape();
                        break;
                    case ShapeType.AccentBorderCallout1:
                        shape = new AccentBorderCallout1Shape();
                        break;
                    case ShapeType.AccentBorderCallout2:
                        shape = new AccentBorderCallout2Shape();
                        break;
                    case ShapeType.AccentBorderCallout3:
                        shape = new AccentBorderCallout3Shape();
                        break;
                    case ShapeType.Ribbon:
                        shape = new RibbonShape();
                        break;
                    case ShapeType.Ribbon2:
                        shape = new Ribbon2Shape();
                        break;
                    case ShapeType.Chevron:
                        shape = new ChevronShape();
                        break;
                    case ShapeType.Pentagon:
                        shape = new PentagonShape();
                        break;
                    case ShapeType.NoSmoking:
                        shape = new NoSmokingShape();
                        break;
                    case ShapeType.Seal8:
                        shape = new Seal8Shape();
                        break;
                    case ShapeType.Seal16:
                        shape = new Seal16Shape();
                        break;
                    case ShapeType.Seal32:
                        shape = new Seal32Shape();
                        break;
                    case ShapeType.WedgeRectCallout:
                        shape = new WedgeRectCalloutShape();
                        break;
                    case ShapeType.WedgeRRectCallout:
                        shape = new WedgeRRectCalloutShape();
                        break;
                    case ShapeType.WedgeEllipseCallout:
                        shape = new WedgeEllipseCalloutShape();
                        break;
                    case ShapeType.Wave:
                        shape = new WaveShape();
                        break;
                    case ShapeType.FoldedCorner:
                        shape = new FoldedCornerShape();
                        break;
                    case ShapeType.LeftArrow:
                        shape = new LeftArrowShape();
                        break;
                    case ShapeType.DownArrow:
                        shape = new DownArrowShape();
                        break;
                    case ShapeType.UpArrow:
                        shape = new UpArrowShape();
                        break;
                    case ShapeType.LeftRightArrow:
                        shape = new LeftRightArrowShape();
                        break;
                    case ShapeType.UpDownArrow:
                        shape = new UpDownArrowShape();
                        break;
                    case ShapeType.IrregularSeal1:
                        shape = new IrregularSeal1Shape();
                        break;
                    case ShapeType.IrregularSeal2:
                        shape = new IrregularSeal2Shape();
                        break;
                    case ShapeType.LightningBolt:
                        shape = new LightningBoltShape();
                        break;
                    case ShapeType.Heart:
                        shape = new HeartShape();
                        break;
                    case ShapeType.PictureFrame:
                        shape = new PictureShape();
                        break;
                    case ShapeType.QuadArrow:
                        shape = new QuadArrowShape();
                        break;
                    case ShapeType.LeftArrowCallout:
                        shape = new LeftArrowCalloutShape();
                        break;
                    case ShapeType.RightArrowCallout:
                        shape = new RightArrowCalloutShape();
                        break;
                    case ShapeType.UpArrowCallout:
                        shape = new UpArrowCalloutShape();
                        break;
                    case ShapeType.DownArrowCallout:
                        shape = new DownArrowCalloutShape();
                        break;
                    case ShapeType.LeftRightArrowCallout:
                        shape = new LeftRightArrowCalloutShape();
                        break;
                    case ShapeType.UpDownArrowCallout:
                        shape = new UpDownArrowCalloutShape();
                        break;
                    case ShapeType.QuadArrowCallout:
                        shape = new QuadArrowCalloutShape();
                        break;
                    case ShapeType.Bevel:
                        shape = new BevelShape();
                        break;
                    case ShapeType.LeftBracket:
                        shape = new LeftBracketShape();
                        break;
                    case ShapeType.RightBracket:
                        shape = new RightBracketShape();
                        break;
                    case ShapeType.LeftBrace:
                        shape = new LeftBraceShape();
                        break;
                    case ShapeType.RightBrace:
                        shape = new RightBraceShape();
                        break;
                    case ShapeType.LeftUpArrow:
                        shape = new LeftUpArrowShape();
                        break;
                    case ShapeType.BentUpArrow:
                        shape = new BentUpArrowShape();
                        break;
                    case ShapeType.BentArrow:
                        shape = new BentArrowShape();
                        break;
                    case ShapeType.Seal24:
                        shape = new Seal24Shape();
                        break;
                    case ShapeType.StripedRightArrow:
                        shape = new StripedRightArrowShape();
                        break;
                    case ShapeType.NotchedRightArrow:
                        shape = new NotchedRightArrowShape();
                        break;
                    case ShapeType.BlockArc:
                        shape = new BlockArcShape();
                        break;
                    case ShapeType.SmileyFace:
                        shape = new SmileyFaceShape();
                        break;
                    case ShapeType.VerticalScroll:
                        shape = new VerticalScrollShape();
                        break;
                    case ShapeType.HorizontalScroll:
                        shape = new HorizontalScrollShape();
                        break;
                    case ShapeType.CircularArrow:
                        shape = new CircularArrowShape();
                        break;
                    case ShapeType.NotchedCircularArrow:
                        shape = new NotchedCircularArrowShape();
                        break;
                    case ShapeType.UturnArrow:
                        shape = new UturnArrowShape();
                        break;
                    case ShapeType.CurvedRightArrow:
                        shape = new CurvedRightArrowShape();
                        break;
                    case ShapeType.CurvedLeftArrow:
                        shape = new CurvedLeftArrowShape();
                        break;
                    case ShapeType.CurvedUpArrow:
                        shape = new CurvedUpArrowShape();
                        break;
                    case ShapeType.CurvedDownArrow:
                        shape = new CurvedDownArrowShape();
                        break;
                    case ShapeType.CloudCallout:
                        shape = new CloudCalloutShape();
                        break;
                    case ShapeType.EllipseRibbon:
                        shape = new EllipseRibbonShape();
                        break;
                    case ShapeType.EllipseRibbon2:
                        shape = new EllipseRibbon2Shape();
                        break;
                    case ShapeType.FlowChartProcess:
                        shape = new FlowChartProcessShape();
                        break;
                    case ShapeType.FlowChartDecision:
                        shape = new FlowChartDecisionShape();
                        break;
                    case ShapeType.FlowChartInputOutput:
                        shape = new FlowChartInputOutputShape();
                        break;
                    case ShapeType.FlowChartPredefinedProcess:
                        shape = new FlowChartPredefinedProcessShape();
                        break;
                    case ShapeType.FlowChartInternalStorage:
                        shape = new FlowChartInternalStorageShape();
                        break;
                    case ShapeType.FlowChartDocument:
                        shape = new FlowChartDocumentShape();
                        break;
                    case ShapeType.FlowChartMultidocument:
                        shape = new FlowChartMultidocumentShape();
                        break;
                    case ShapeType.FlowChartTerminator:
                        shape = new FlowChartTerminatorShape();
                        break;
                    case ShapeType.FlowChartPreparation:
                        shape = new FlowChartPreparationShape();
                        break;
                    case ShapeType.FlowChartManualInput:
                        shape = new FlowChartManualInputShape();
                        break;
                    case ShapeType.FlowChartConnector:
                        shape = new FlowChartConnectorShape();
                        break;
                    case ShapeType.FlowChartPunchedCard:
                        shape = new FlowChartPunchedCardShape();
                        break;
                    case ShapeType.FlowChartPunchedTape:
                        shape = new FlowChartPunchedTapeShape();
                        break;
                    case ShapeType.FlowChartSummingJunction:
                        shape = new FlowChartSummingJunctionShape();
                        break;
                    case ShapeType.FlowChartOr:
                        shape = new FlowChartOrShape();
                        break;
                    case ShapeType.FlowChartCollate:
                        shape = new FlowChartCollateShape();
                        break;
                    case ShapeType.FlowChartSort:
                        shape = new FlowChartSortShape();
                        break;
                    case ShapeType.FlowChartExtract:
                        shape = new FlowChartExtractShape();
                        break;
                    case ShapeType.FlowChartMerge:
                        shape = new FlowChartMergeShape();
                        break;
                    case ShapeType.FlowChartOfflineStorage:
                        shape = new FlowChartOfflineStorageShape();
                        break;
                    case ShapeType.FlowChartOnlineStorage:
                        shape = new FlowChartOnlineStorageShape();
                        break;
                    case ShapeType.FlowChartMagneticTape:
                        shape = new FlowChartMagneticTapeShape();
                        break;
                    case ShapeType.FlowChartMagneticDisk:
                        shape = new FlowChartMagneticDiskShape();
                        break;
                    case ShapeType.FlowChartMagneticDrum:
                        shape = new FlowChartMagneticDrumShape();
                        break;
                    case ShapeType.FlowChartDisplay:
                        shape = new FlowChartDisplayShape();
                        break;
                    case ShapeType.FlowChartDelay:
                        shape = new FlowChartDelayShape();
                        break;
                    case ShapeType.TextPlainText:
                        shape = new TextPlainTextShape();
                        break;
                    case ShapeType.TextStop:
                        shape = new TextStopShape();
                        break;
                    case ShapeType.TextTriangle:
                        shape = new TextTriangleShape();
                        break;
                    case ShapeType.TextTriangleInverted:
                        shape = new TextTriangleInvertedShape();
                        break;
                    case ShapeType.TextChevron:
                        shape = new TextChevronShape();
                        break;
                    case ShapeType.TextChevronInverted:
                        shape = new TextChevronInvertedShape();
                        break;
                    case ShapeType.TextRingInside:
                        shape = new TextRingInsideShape();
                        break;
                    case ShapeType.TextRingOutside:
                        shape = new TextRingOutsideShape();
                        break;
                    case ShapeType.TextArchUpCurve:
                        shape = new TextArchUpCurveShape();
                        break;
                    case ShapeType.TextArchDownCurve:
                        shape = new TextArchDownCurveShape();
                        break;
                    case ShapeType.TextCircleCurve:
                        shape = new TextCircleCurveShape();
                        break;
                    case ShapeType.TextButtonCurve:
                        shape = new TextButtonCurveShape();
                        break;
                    case ShapeType.TextArchUpPour:
                        shape = new TextArchUpPourShape();
                        break;
                    case ShapeType.TextArchDownPour:
                        shape = new TextArchDownPourShape();
                        break;
                    case ShapeType.TextCirclePour:
                        shape = new TextCirclePourShape();
                        break;
                    case ShapeType.TextButtonPour:
                        shape = new TextButtonPourShape();
                        break;
                    case ShapeType.TextCurveUp:
                        shape = new TextCurveUpShape();
                        break;
                    case ShapeType.TextCurveDown:
                        shape = new TextCurveDownShape();
                        break;
                    case ShapeType.TextCascadeUp:
                        shape = new TextCascadeUpShape();
                        break;
                    case ShapeType.TextCascadeDown:
                        shape = new TextCascadeDownShape();
                        break;
                    case ShapeType.TextWave1:
                        shape = new TextWave1Shape();
                        break;
                    case ShapeType.TextWave2:
                        shape = new TextWave2Shape();
                        break;
                    case ShapeType.TextWave3:
                        shape = new TextWave3Shape();
                        break;
                    case ShapeType.TextWave4:
                        shape = new TextWave4Shape();
                        break;
                    case ShapeType.TextInflate:
                        shape = new TextInflateShape();
                        break;
                    case ShapeType.TextDeflate:
                        shape = new TextDeflateShape();
                        break;
                    case ShapeType.TextInflateBottom:
                        shape = new TextInflateBottomShape();
                        break;
                    case ShapeType.TextDeflateBottom:
                        shape = new TextDeflateBottomShape();
                        break;
                    case ShapeType.TextInflateTop:
                        shape = new TextInflateTopShape();
                        break;
                    case ShapeType.TextDeflateTop:
                        shape = new TextDeflateTopShape();
                        break;
                    case ShapeType.TextDeflateInflate:
                        shape = new TextDeflateInflateShape();
                        break;
                    case ShapeType.TextDeflateInflateDeflate:
                        shape = new TextDeflateInflateDeflateShape();
                        break;
                    case ShapeType.TextFadeRight:
                        shape = new TextFadeRightShape();
                        break;
                    case ShapeType.TextFadeLeft:
                        shape = new TextFadeLeftShape();
                        break;
                    case ShapeType.TextFadeUp:
                        shape = new TextFadeUpShape();
                        break;
                    case ShapeType.TextFadeDown:
                        shape = new TextFadeDownShape();
                        break;
                    case ShapeType.TextSlantUp:
                        shape = new TextSlantUpShape();
                        break;
                    case ShapeType.TextSlantDown:
                        shape = new TextSlantDownShape();
                        break;
                    case ShapeType.TextCanUp:
                        shape = new TextCanUpShape();
                        break;
                    case ShapeType.TextCanDown:
                        shape = new TextCanDownShape();
                        break;
                    case ShapeType.FlowChartAlternateProcess:
                        shape = new FlowChartAlternateProcessShape();
                        break;
                    case ShapeType.FlowChartOffpageConnector:
                        shape = new FlowChartOffpageConnectorShape();
                        break;
                    case ShapeType.Callout90:
                        shape = new Callout90Shape();
                        break;
                    case ShapeType.AccentCallout90:
                        shape = new AccentCallout90Shape();
                        break;
                    case ShapeType.BorderCallout90:
                        shape = new BorderCallout90Shape();
                        break;
                    case ShapeType.AccentBorderCallout90:
                        shape = new AccentBorderCallout90Shape();
                        break;
                    case ShapeType.LeftRightUpArrow:
                        shape = new LeftRightUpArrowShape();
                        break;
                    case ShapeType.Sun:
                        shape = new SunShape();
                        break;
                    case ShapeType.Moon:
                        shape = new MoonShape();
                        break;
                    case ShapeType.BracketPair:
                        shape = new BracketPairShape();
                        break;
                    case ShapeType.BracePair:
                        shape = new BracePairShape();
                        break;
                    case ShapeType.Seal4:
                        shape = new Seal4Shape();
                        break;
                    case ShapeType.DoubleWave:
                        shape = new DoubleWaveShape();
                        break;
                    case ShapeType.ActionButtonBlank:
                        shape = new ActionButtonBlankShape();
                        break;
                    case ShapeType.ActionButtonHome:
                        shape = new ActionButtonHomeShape();
                        break;
                    case ShapeType.ActionButtonHelp:
                        shape = new ActionButtonHelpShape();
                        break;
                    case ShapeType.ActionButtonInformation:
                        shape = new ActionButtonInformationShape();
                        break;
                    case ShapeType.ActionButtonForwardNext:
                        shape = new ActionButtonForwardNextShape();
                        break;
                    case ShapeType.ActionButtonBackPrevious:
                        shape = new ActionButtonBackPreviousShape();
                        break;
                    case ShapeType.ActionButtonEnd:
                        shape = new ActionButtonEndShape();
                        break;
                    case ShapeType.ActionButtonBeginning:
                        shape = new ActionButtonBeginningShape();
                        break;
                    case ShapeType.ActionButtonReturn:
                        shape = new ActionButtonReturnShape();
                        break;
                    case ShapeType.ActionButtonDocument:
                        shape = new ActionButtonDocumentShape();
                        break;
                    case ShapeType.ActionButtonSound:
                        shape = new ActionButtonSoundShape();
                        break;
                    case ShapeType.ActionButtonMovie:
                        shape = new ActionButtonMovieShape();
                        break;
                    // HostControl throws NotSupportedException before any field changes, so the
                    // previous shape stays in place.
                    case ShapeType.HostControl:
                        throw new NotSupportedException();
                    case ShapeType.TextBox:
                        shape = new TextBoxShape();
                        break;
                }
                // When replacing a shape, properties common to every DrawingShape are carried
                // over, so position, line style, rotation, hyperlink and visibility survive a type
                // change, such as the shapeType parameter applied after the rectangle in the
                // Parameters setter.
                if (this._shape != null)
                {
                    shape.Rectangle = this._shape.Rectangle;
                    shape.DashedLineStyle = this._shape.DashedLineStyle;
                    shape.Hyperlink = this._shape.Hyperlink;
                    shape.LineColor = this._shape.LineColor;
                    shape.LineStyle = this._shape.LineStyle;
                    shape.LineWidth = this._shape.LineWidth;
                    shape.Options = this._shape.Options;
                    shape.Rotation = this._shape.Rotation;
                    shape.Tag = this._shape.Tag;
                    shape.IsHidden = this._shape.IsHidden;
                    // Extrusion and shadow are cloned with the new shape passed in, so the copies
                    // are tied to it rather than to the discarded one, and only when the old shape
                    // reports them as present.
                    if (this._shape.IsExtrusion)
                    {
                        shape.Extrusion = this._shape.Extrusion.Clone(shape);
                    }
                    if (this._shape.IsShadow)
                    {
                        shape.Shadow = this._shape.Shadow.Clone(shape);
                    }
                    // Fill and text settings move only when both the old and the new class are
                    // FilledShape; switching to a class that is not filled drops the content and
                    // fill.
                    if (shape is FilledShape && this._shape is FilledShape)
                    {
                        // The fill is cloned only if the old shape is filled, so fill settings of
                        // an unfilled shape are not carried over.
                        if (((FilledShape)_shape).IsFilled)
                        {
                            ((FilledShape)shape).Fill = ((FilledShape)_shape).Fill.Clone(shape);
                        }
                        ((FilledShape)shape).IsFitShapeToText = ((FilledShape)_shape).IsFitShapeToText;
                        ((FilledShape)shape).IsFitTextToShape = ((FilledShape)_shape).IsFitTextToShape;
                        ((FilledShape)shape).IsWrapText = ((FilledShape)_shape).IsWrapText;
                        ((FilledShape)shape).Content = ((FilledShape)_shape).Content;
                    }
                    // Custom path data moves only between two NoneShape instances; the local
                    // copies in _verticies and _segmentInfo remain either way.
                    if (shape is NoneShape && this._shape is NoneShape)
                    {
                        ((NoneShape)shape).SegmentInfo = ((NoneShape)_shape).SegmentInfo;
                        ((NoneShape)shape).Verticies = ((NoneShape)_shape).Verticies;
                    }
                }
                // The new shape receives its owner before it becomes current; the old one is
                // simply dropped.
                shape.Owner = this;
                this._shape = shape;
            }
        }

        /// <summary>
        /// Exposes the wrapped shape; after a ShapeType change this returns a different object than
        /// before.
        /// </summary>
        public DrawingShape DrawingShape
        {
            get
            {
                return _shape;
            }
        }

        /// <summary>
        /// Walks exactly two owner levels: only a shape held directly in an RtfShapeCollection
        /// whose owner is an RtfDrawingCanvas yields a canvas, otherwise null. The Parameters
        /// accessors use GetNearOwner instead, which can find a canvas further up.
        /// </summary>
        public RtfDrawingCanvas Canvas
        {
            get
            {
                return Owner is RtfShapeCollection ? (Owner as RtfShapeCollection).Owner as RtfDrawingCanvas : null;
            }
        }

        /// <summary>
        /// Forwards to the DrawingShape; Id is not among the properties the ShapeType setter copies
        /// to a replacement shape.
        /// </summary>
        internal int Id
        {
            get
            {
                return _shape.Id;
            }
            set
            {
                _shape.Id = value;
            }
        }

        /// <summary>
        /// Returns a FilledShape's inner content and re-points its Owner at this wrapper on every
        /// call. Non-filled shapes give null, which makes Read skip shptxt and pard text and makes
        /// Write skip the shptxt group.
        /// </summary>
        internal IRtfContent ResultContent
        {
            get
            {
                if (_shape is FilledShape)
                {
                    RtfInnerContent content = ((FilledShape)_shape).Content;
                    content.Owner = this;
                    return content;
                }
                return null;
            }
        }

        /// <summary>
        /// Positions are held on the DrawingShape at 20 units per exposed unit: an internal Left of
        /// 300 reads as 15, and setting 15.26 stores Math.Round(305.2) = 305.
        /// </summary>
        internal float Left
        {
            get
            {
                return _shape.Left / 20f;
            }
            set
            {
                // The whole Rect is rebuilt because the shape takes it as one value; width and
                // height are kept, so moving the left edge shifts the shape rather than stretching
                // it.
                _shape.Rectangle = new Rect((int)Math.Round(value * 20f), _shape.Top, _shape.Width, _shape.Height);
            }
        }

        internal float Top
        {
            get
            {
                return _shape.Top / 20f;
            }
            set
            {
                _shape.Rectangle = new Rect(_shape.Left, (int)Math.Round(value * 20f), _shape.Width, _shape.Height);
            }
        }

        /// <summary>
        /// Setting Right keeps Left and changes the width: with Left at 200 internal units, setting
        /// Right to 30 gives 600 - 200 = 400 wide. A Right value left of Left gives a negative
        /// width, which System.Windows.Rect rejects with an ArgumentException.
        /// </summary>
        internal float Right
        {
            get
            {
                return _shape.Right / 20f;
            }
            set
            {
                _shape.Rectangle = new Rect(_shape.Left, _shape.Top, (int)Math.Round(value * 20f) - _shape.Left, _shape.Height);
            }
        }

        /// <summary>
        /// Like Right, this keeps Top and changes the height, so the top edge stays in place.
        /// </summary>
        internal float Bottom
        {
            get
            {
                return _shape.Bottom / 20f;
            }
            set
            {
                _shape.Rectangle = new Rect(_shape.Left, _shape.Top, _shape.Width, (int)Math.Round(value * 20f) - _shape.Top);
            }
        }

        /// <summary>
        /// Width and Height resize from the fixed top-left corner, rounding to whole internal
        /// units.
        /// </summary>
        internal float Width
        {
            get
            {
                return _shape.Width / 20f;
            }
            set
            {
                _shape.Rectangle = new Rect(_shape.Left, _shape.Top, (int)Math.Round(value * 20f), _shape.Height);
            }
        }

        internal float Height
        {
            get
            {
                return _shape.Height / 20f;
            }
            set
            {
                _shape.Rectangle = new Rect(_shape.Left, _shape.Top, _shape.Width, (int)Math.Round(value * 20f));
            }
        }

        /// <summary>
        /// Converts all four members at once. The setter rounds each one independently, so Left
        /// 1.03 and Width 2.03 become 21 and 41, giving a right edge of 62, while 3.06 * 20 = 61.2
        /// on its own would round to 61.
        /// </summary>
        internal Rect Rectangle
        {
            get
            {
                return new Rect(_shape.Left / 20f, _shape.Top / 20f, _shape.Width / 20f, _shape.Height / 20f);
            }
            set
            {
                _shape.Rectangle = new Rect((int)Math.Round(value.Left * 20d), (int)Math.Round(value.Top * 20d), (int)Math.Round(value.Width * 20d), (int)Math.Round(value.Height * 20d));
            }
        }

        /// <summary>
        /// Flip state is kept only on this wrapper and reaches output as fRelFlipH and fRelFlipV;
        /// the DrawingShape is not told.
        /// </summary>
        public bool IsFlipHorizontal
        {
            get
            {
                return _flipHorizontal;
            }
            set
            {
                _flipHorizontal = value;
            }
        }

        public bool IsFlipVertical
        {
            get
            {
                return _flipVertical;
            }
            set
            {
                _flipVertical = value;
            }
        }

        internal int ShapePath
        {
            get
            {
                return _shapePath;
            }
            set
            {
                _shapePath = value;
            }
        }

        /// <summary>
        /// Built once from a PictureShape that has an image, then cached; later changes to the
        /// image or the type do not refresh the cache. A picture assigned through the setter wins,
        /// because the getter only builds one when the cache is empty.
        /// </summary>
        internal RtfPicture Picture
        {
            get
            {
                if (_picture == null && _shape is PictureShape && ((PictureShape)_shape).Image != null)
                {
                    _picture = new RtfPicture(this, ((PictureShape)_shape).Image);
                }
                return _picture;
            }
            set
            {
                _picture = value;
            }
        }

        /// <summary>
        /// Forwarded to the DrawingShape and copied across type changes; the Parameters getter
        /// writes it only when positive, so negative angles are not emitted.
        /// </summary>
        internal float Rotation
        {
            get
            {
                return _shape.Rotation;
            }
            set
            {
                _shape.Rotation = value;
            }
        }

        /// <summary>
        /// fFillOK flag, written only when true.
        /// </summary>
        internal bool IsFill
        {
            get
            {
                return _fill;
            }
            set
            {
                _fill = value;
            }
        }

        /// <summary>
        /// True when either the local flag or the FilledShape's own fill is on. Setting false
        /// cannot hide a shape whose fill is on, and the setter never touches the DrawingShape.
        /// </summary>
        internal bool IsFilled
        {
            get
            {
                return _filled || (_shape is FilledShape && ((FilledShape)_shape).IsFilled);
            }
            set
            {
                _filled = value;
            }
        }

        /// <summary>
        /// Init sets this true; it is written as fArrowheadsOK only when false and the line is
        /// drawn.
        /// </summary>
        internal bool IsArrowheads
        {
            get
            {
                return _arrowheads;
            }
            set
            {
                _arrowheads = value;
            }
        }

        /// <summary>
        /// Init sets this true, and the Parameters getter writes fLayoutInCell in every case.
        /// </summary>
        internal bool IsLayoutInCell
        {
            get
            {
                return _layoutInCell;
            }
            set
            {
                _layoutInCell = value;
            }
        }

        /// <summary>
        /// Forwarded; written as lineColor only for a drawn line whose color is not black.
        /// </summary>
        internal Color LineColor
        {
            get
            {
                return _shape.LineColor;
            }
            set
            {
                _shape.LineColor = value;
            }
        }

        /// <summary>
        /// Converts with integer arithmetic that truncates in both directions: setting 9525 stores
        /// 18 * 9525 / 12700 = 13, and reading 13 back gives 12700 * 13 / 18 = 9172.
        /// </summary>
        internal int LineWidth
        {
            get
            {
                return 12700 * _shape.LineWidth / 18;
            }
            set
            {
                _shape.LineWidth = 18 * value / 12700;
            }
        }

        /// <summary>
        /// Casts between int and ShapeDashedLineStyle with no range check; 0 is not written.
        /// </summary>
        internal int LineDashing
        {
            get
            {
                return (int)_shape.DashedLineStyle;
            }
            set
            {
                _shape.DashedLineStyle = (ShapeDashedLineStyle)value;
            }
        }

        internal bool IsLineEndArrowhead
        {
            get
            {
                return _lineEndArrowhead;
            }
            set
            {
                _lineEndArrowhead = value;
            }
        }

        /// <summary>
        /// A shape with no active fill reports fully transparent white (alpha 0). The setter writes
        /// the color even while the fill is off, and the getter only shows it once the FilledShape
        /// reports IsFilled.
        /// </summary>
        internal Color FillColor
        {
            get
            {
                if (_shape is FilledShape && ((FilledShape)_shape).IsFilled)
                {
                    return ((FilledShape)_shape).Fill.Color;
                }
                return Color.FromArgb(0, 255, 255, 255);
            }
            set
            {
                if (_shape is FilledShape)
                {
                    ((FilledShape)_shape).Fill.Color = value;
                }
            }
        }

        /// <summary>
        /// Returns 0x10000 when there is no active fill; the Parameters getter compares against the
        /// same value to decide whether to write fillOpacity and fRecolorFillAsPicture.
        /// </summary>
        internal int FillOpacity
        {
            get
            {
                if (_shape is FilledShape && ((FilledShape)_shape).IsFilled)
                {
                    return ((FilledShape)_shape).Fill.Opacity;
                }
                return 0x10000;
            }
            set
            {
                if (_shape is FilledShape)
                {
                    ((FilledShape)_shape).Fill.Opacity = value;
                }
            }
        }

        /// <summary>
        /// Written when the opacity differs from 0x10000 or the shape is a text box, whatever its
        /// value.
        /// </summary>
        internal bool IsRecolorFillAsPicture
        {
            get
            {
                return _recolorFillAsPicture;
            }
            set
            {
                _recolorFillAsPicture = value;
            }
        }

        /// <summary>
        /// Written when true, or for a text box that wraps text, in which case false may be written
        /// explicitly.
        /// </summary>
        internal bool IsUseShapeAnchor
        {
            get
            {
                return _useShapeAnchor;
            }
            set
            {
                _useShapeAnchor = value;
            }
        }

        /// <summary>
        /// True if the flag is set or the shape has a positive line width. Init sets the flag true,
        /// and even after fLine false is read, a positive LineWidth keeps this true.
        /// </summary>
        internal bool IsLine
        {
            get
            {
                return _line || (_shape != null && _shape.LineWidth > 0);
            }
            set
            {
                _line = value;
            }
        }

        /// <summary>
        /// fLineOK flag, written only when true.
        /// </summary>
        internal bool IsConsistOfLines
        {
            get
            {
                return _ofLines;
            }
            set
            {
                _ofLines = value;
            }
        }

        internal bool IsLockText
        {
            get
            {
                return _lockText;
            }
            set
            {
                _lockText = value;
            }
        }

        /// <summary>
        /// fShadowOK flag; separate from the DrawingShape's Shadow object, which the ShapeType
        /// setter clones.
        /// </summary>
        internal bool IsShadow
        {
            get
            {
                return _shadow;
            }
            set
            {
                _shadow = value;
            }
        }

        /// <summary>
        /// f3DOK flag, written only when true.
        /// </summary>
        internal bool Is3D
        {
            get
            {
                return _3d;
            }
            set
            {
                _3d = value;
            }
        }

        /// <summary>
        /// fNoFillHitTest flag, written only when true.
        /// </summary>
        internal bool IsNoFillHitTest
        {
            get
            {
                return _noFillHitTest;
            }
            set
            {
                _noFillHitTest = value;
            }
        }

        /// <summary>
        /// Init sets this true; it is written only when false.
        /// </summary>
        internal bool IsPreferRelativeResize
        {
            get
            {
                return _preferRelativeResize;
            }
            set
            {
                _preferRelativeResize = value;
            }
        }

        /// <summary>
        /// Written as lTxid only above the 0xffff baseline set by Init.
        /// </summary>
        internal int TextId
        {
            get
            {
                return _textId;
            }
            set
            {
                _textId = value;
            }
        }

        /// <summary>
        /// Only a TextBoxShape carries a text flow; other shapes read LeftToRight and ignore
        /// assignments. The setter compares first, so an equal value leaves the shape untouched.
        /// </summary>
        internal RtfTextFlow TextFlow
        {
            get
            {
                if (_shape is TextBoxShape)
                {
                    return ((TextBoxShape)_shape).TextFlow;
                }
                return RtfTextFlow.LeftToRight;
            }
            set
            {
                if (_shape is TextBoxShape && TextFlow != value)
                {
                    ((TextBoxShape)_shape).TextFlow = value;
                }
            }
        }

        /// <summary>
        /// Margins exist only on a TextBoxShape; other shapes report a fixed default (0x1194
        /// horizontally, 0x924 vertically), which the Parameters getter also uses to skip margins
        /// that equal it. Values are the read parameter divided by 20 and are multiplied by 20 when
        /// written.
        /// </summary>
        internal int TextLeft
        {
            get
            {
                if (_shape is TextBoxShape)
                {
                    return ((TextBoxShape)_shape).TextMarginLeft;
                }
                return 0x1194;
            }
            set
            {
                if (_shape is TextBoxShape && TextLeft != value)
                {
                    ((TextBoxShape)_shape).TextMarginLeft = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as TextLeft, with 0x924 as the default for other shapes.
        /// </summary>
        internal int TextTop
        {
            get
            {
                if (_shape is TextBoxShape)
                {
                    return ((TextBoxShape)_shape).TextMarginTop;
                }
                return 0x924;
            }
            set
            {
                if (_shape is TextBoxShape && TextTop != value)
                {
                    ((TextBoxShape)_shape).TextMarginTop = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as TextLeft, with 0x1194 as the default for other shapes.
        /// </summary>
        internal int TextRight
        {
            get
            {
                if (_shape is TextBoxShape)
                {
                    return ((TextBoxShape)_shape).TextMarginRight;
                }
                return 0x1194;
            }
            set
            {
                if (_shape is TextBoxShape && TextRight != value)
                {
                    ((TextBoxShape)_shape).TextMarginRight = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as TextTop, with 0x924 as the default for other shapes.
        /// </summary>
        internal int TextBottom
        {
            get
            {
                if (_shape is TextBoxShape)
                {
                    return ((TextBoxShape)_shape).TextMarginBottom;
                }
                return 0x924;
            }
            set
            {
                if (_shape is TextBoxShape && TextBottom != value)
                {
                    ((TextBoxShape)_shape).TextMarginBottom = value;
                }
            }
        }

        /// <summary>
        /// Stored on the FilledShape; non-filled shapes report false and ignore assignments,
        /// including the false that Init assigns.
        /// </summary>
        internal bool IsWrapText
        {
            get
            {
                if (_shape is FilledShape)
                {
                    return ((FilledShape)_shape).IsWrapText;
                }
                return false;
            }
            set
            {
                if (_shape is FilledShape && IsWrapText != value)
                {
                    ((FilledShape)_shape).IsWrapText = value;
                }
            }
        }

        /// <summary>
        /// Forwarded to the DrawingShape and copied across type changes; written as fHidden only
        /// when true.
        /// </summary>
        internal bool IsHidden
        {
            get
            {
                return _shape.IsHidden;
            }
            set
            {
                _shape.IsHidden = value;
            }
        }

        /// <summary>
        /// Held on this wrapper, apart from the FilledShape's IsFitShapeToText that the ShapeType
        /// setter copies; the Parameters getter reads this one.
        /// </summary>
        internal bool IsFitShapeToText
        {
            get
            {
                return _fitShapeToText;
            }
            set
            {
                _fitShapeToText = value;
            }
        }

        /// <summary>
        /// The setter path divides the read value by 20, and the getter path writes it back as
        /// stored, only when positive.
        /// </summary>
        internal float GeoRight
        {
            get
            {
                return _geoRight;
            }
            set
            {
                _geoRight = value;
            }
        }

        internal float GeoBottom
        {
            get
            {
                return _geoBottom;
            }
            set
            {
                _geoBottom = value;
            }
        }

        /// <summary>
        /// Read as the parameter divided by 20; written unscaled for a round rectangle unless it
        /// equals 200.
        /// </summary>
        internal float AdjustValue
        {
            get
            {
                return _adjustValue;
            }
            set
            {
                _adjustValue = value;
            }
        }

        /// <summary>
        /// The getter prefers a NoneShape's own array and falls back to the local copy. The setter
        /// writes both, so after a switch to another type the local copy is still returned and
        /// written as pVerticies.
        /// </summary>
        internal int[,] Verticies
        {
            get
            {
                if (_shape is NoneShape && ((NoneShape)_shape).Verticies != null)
                {
                    return ((NoneShape)_shape).Verticies;
                }
                return _verticies;
            }
            set
            {
                if (_shape is NoneShape)
                {
                    ((NoneShape)_shape).Verticies = value;
                }
                _verticies = value;
            }
        }

        /// <summary>
        /// Same dual storage as Verticies, written as pSegmentInfo when not null.
        /// </summary>
        internal int[] SegmentInfo
        {

            get
            {
                if (_shape is NoneShape && ((NoneShape)_shape).SegmentInfo != null)
                {
                    return ((NoneShape)_shape).SegmentInfo;
                }
                return _segmentInfo;
            }
            set
            {
                if (_shape is NoneShape)
                {
                    ((NoneShape)_shape).SegmentInfo = value;
                }
                _segmentInfo = value;
            }
        }

        /// <summary>
        /// Prefers the local value, then the shape's, and strips one leading '#', so "#intro"
        /// yields "intro". With neither set, it returns an empty string, never null, which the
        /// Parameters getter uses to skip the hyperlink block.
        /// </summary>
        internal string Hyperlink
        {
            get
            {
                string link = string.Empty;
                if (string.IsNullOrEmpty(_hyperlink) == false)
                {
                    link = _hyperlink;
                }
                else if (_shape != null && string.IsNullOrEmpty(_shape.Hyperlink) == false)
                {
                    link = _shape.Hyperlink;
                }
                if (link.StartsWith("#"))
                {
                    return link.Substring(1);
                }
                return link;
            }
            set
            {
                _hyperlink = value;
            }
        }

        /// <summary>
        ///     How text will wrap around this shape.
        /// </summary>
        internal ShapeWrapType Wrap
        {
            // Wrap is stored on the DrawingShape but is not among the properties the ShapeType
            // setter copies, so after a type change it is whatever the new shape starts with.
            get
            {
                // A missing shape reads as Default, and the setter below ignores writes in the
                // same case.
                if (_shape == null) return ShapeWrapType.Default;
                return _shape.Wrap;
            }
            set
            {
                if (_shape != null)
                {
                    _shape.Wrap = value;
                }
            }
        }

        /// <summary>
        ///     Location of this shape on page in the relation to text
        /// </summary>
        internal ZIndexType ZIndex
        {
            get
            {
                // Same null guard as Wrap; ZIndex is also not copied by the ShapeType setter.
                if (_shape == null) return ZIndexType.Default;
                return _shape.ZIndex;
            }
            set
            {
                if (_shape != null)
                {
                    _shape.ZIndex = value;
                }
            }
        }

        /// <summary>
        /// Returned only while the fill is on. Setting an image switches the fill type to Picture,
        /// and setting null switches it to Solid; neither changes IsFilled.
        /// </summary>
        internal GcBitmap FillImage
        {
            get
            {
                if (!(_shape is FilledShape) || !((FilledShape)_shape).IsFilled)
                {
                    return null;
                }
                return ((FilledShape)_shape).Fill.Image;
            }
            set
            {
                if (_shape is FilledShape)
                {
                    ((FilledShape)_shape).Fill.FillType = (value != null ? FillType.Picture : FillType.Solid);
                    ((FilledShape)_shape).Fill.Image = value;
                }
            }
        }

        /// <summary>
        /// Compares against the rectangle's four edges in the exposed units.
        /// </summary>
        internal bool IsRectangleEqual(Rect rc)
        {
            return IsRectangleEqual(rc.Left, rc.Top, rc.Right, rc.Bottom);
        }

        /// <summary>
        /// Each edge may differ by less than 1 exposed unit, that is under 20 internal units: a
        /// left edge of 10 matches 10.9 but not 11.
        /// </summary>
        internal bool IsRectangleEqual(double left, double top, double right, double bottom)
        {
            var r = this.Rectangle;
            if (Math.Abs(r.Left - left) < 1 && Math.Abs(r.Top - top) < 1 &&
                Math.Abs(r.Right - right) < 1 && Math.Abs(r.Bottom - bottom) < 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Consumes tokens until a closed group appears at a depth shallower than the start.
        /// Property pairs collect in a local RtfParamCollection and are applied through the
        /// Parameters setter only then, so the shape's properties stay untouched until the whole
        /// group has been read; if the reader runs out first, none are applied.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            // Depth on entry; the exit test compares against it.
            int depth = reader.Depth;
            RtfInnerContent containerFilledShape;
            RtfParamCollection param = new RtfParamCollection(this);
            // Text from the shptxt and pard cases is already stored in the shape's content by the
            // time the parameters are applied.
            while (reader.Read(false, false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        // Free text is not expected directly in the shape group; non-empty text
                        // triggers an assertion in debug builds and is otherwise ignored.
                        if (reader.Value != string.Empty)
                        {
                            Debug.Assert(false);
                        }
                        break;
                    case RtfElementType.NameAttribure:

                        switch (reader.Name)
                        {
                            // shpinst only marks the group; its contents arrive as later tokens
                            // handled by the other cases.
                            case "shpinst":
                                break;
                            case "sp":
                                // Hands the reader to the collection so it can read the sp
                                // property group into param.
                                param.Read(reader);
                                break;
                            case "shptxt":
                                // Moves the reader one token further through
                                // ElbeLioDocument.RtfTest, then clears the filled shape's content
                                // before reading text into it, so a second shptxt replaces rather
                                // than appends. When RtfContent.Read returns false, the reader is
                                // passed to RtfInnerDocument.RtfFormat.
                                ElbeLioDocument.RtfTest(reader.Read(false, false));
                                containerFilledShape = this.ResultContent as RtfInnerContent;
                                if (containerFilledShape != null)
                                {
                                    containerFilledShape.Clear();
                                    if (RtfContent.Read(reader, containerFilledShape) == false)
                                    {
                                        RtfInnerDocument.RtfFormat(reader);
                                    }
                                }
                                break;
                            case "pard":
                                // A paragraph outside shptxt is kept only for filled shapes; empty
                                // paragraphs are dropped, and for shapes without content the pard
                                // is not read into a paragraph at all.
                                containerFilledShape = this.ResultContent as RtfInnerContent;
                                if (containerFilledShape == null)
                                {
                                    break;
                                }
                                RtfParagraph para = new RtfParagraph(this);
                                para.Read(reader);
                                if (para.IsEmpty)
                                {
                                    break;
                                }
                                containerFilledShape.Add(para);
                                break;
                            default:
                                // Unhandled control words are passed to
                                // RtfInnerDocument.RtfFormat.
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement num = (RtfNumberElement)reader.Element;
                        switch (reader.Name)
                        {
                            case "shplid":
                                // Replaces the id that Init took from the shared counter, so a
                                // read shape writes back its own shplid.
                                _id = num.Number;
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement elm = (RtfGroupElement)reader.Element;
                        // Only a closed group above the starting depth ends the shape; nested
                        // groups that close fall through and reading continues.
                        if (depth > reader.Depth && elm.Closed == true)
                        {
                            // Assigning here runs the Parameters setter, which can change
                            // ShapeType and so replace the DrawingShape.
                            Parameters = param;
                            return;
                        }
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.SpecificGroup:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Emits a group named shp containing a specific group named shpinst, with shplid, every
        /// entry the Parameters getter builds and, for filled shapes with content, a shptxt group.
        /// The two closing WriteEndGroup calls match the two opened groups. The getter runs here,
        /// so the collection is built fresh and any picture gets BeforeWrite at this point.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("shp");
            writer.WriteStartSpecificGroup();
            writer.WriteName("shpinst");

            // _id, not Id, is written, so the value from Init or from a read shplid is what goes
            // out.
            writer.WriteNumber("shplid", _id);
            Parameters.Write(writer);

            if (_shape is FilledShape)
            {
                RtfInnerContent containerFilledShape = this.ResultContent as RtfInnerContent;
                // Empty content writes no shptxt group at all.
                if (containerFilledShape != null && containerFilledShape.Count > 0)
                {
                    writer.WriteStartGroup();
                    writer.WriteName("shptxt");
                    // A space separates the shptxt control word from the written content.
                    writer.WriteSpace();
                    containerFilledShape.Write(writer);
                    writer.WriteEndGroup();
                }
            }

            // The first end closes shpinst's group and the second closes shp's.
            writer.WriteEndGroup();
            writer.WriteEndGroup();
        }

        #region NOT IMPLEMENT

        internal override void Read(System.Xml.XmlReader reader)
        {
        }
        internal override void Write(System.Xml.XmlWriter writer)
        {
        }
        internal override void Read(System.IO.TextReader reader)
        {
        }
        internal override void Write(System.IO.TextWriter writer)
        {
        }

        #endregion NOT IMPLEMENT

        /// <summary>
        /// Returns to a NoneShape and reapplies Init, which draws a fresh id; switching the type
        /// first lets Init's IsWrapText reach the new shape. The ShapeType setter copies shared
        /// properties from the old shape, so the rectangle, line style, rotation and hyperlink
        /// carry over, and flags that Init does not assign, such as the flips, keep their values.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            this.ShapeType = ShapeType.None;
            this.Init();
        }

        /// <summary>
        /// Only a filled shape's text content is prepared here; pictures get BeforeWrite later,
        /// when the Parameters getter runs inside Write.
        /// </summary>
        internal override void BeforeWrite(ElbeLioDocument document)
        {
            if (_shape is FilledShape)
            {
                ((FilledShape)_shape).Content.BeforeWrite(document);
            }
        }

        /// <summary>
        /// The getter builds a new collection from the current state on every call, writing most
        /// entries only when they differ from a default. The setter applies a read collection onto
        /// this shape and leaves properties alone for keys that are absent.
        /// </summary>
        internal virtual RtfParamCollection Parameters
        {
            get
            {
                RtfParamCollection param = new RtfParamCollection(this);
                // The nearest canvas ancestor at any depth supplies the offset; without one, no
                // rel entries are written.
                RtfDrawingCanvas _parentCanvas = GetNearOwner(typeof(RtfDrawingCanvas)) as RtfDrawingCanvas;
                if (_parentCanvas != null)
                {
                    float left = _parentCanvas.Left;
                    float top = _parentCanvas.Top;
                    // Lines take their endpoints from the shape rather than its rectangle, which
                    // keeps their direction: a line from (400,0) to (0,200) internal units on a
                    // canvas at 10,5 gives relLeft 30, relTop 5, relRight 10 and relBottom 15.
                    if (this.ShapeType == ShapeType.Line)
                    {
                        Point start = this.DrawingShape.StartPoint;
                        Point end = this.DrawingShape.EndPoint;
                        param["relLeft"] = (double)left + start.X / 20d;
                        param["relTop"] = (double)top + start.Y / 20d;
                        param["relRight"] = (double)left + end.X / 20d;
                        param["relBottom"] = (double)top + end.Y / 20d;
                    }
                    else
                    {
                        // Other shapes add the canvas offset to their exposed edges.
                        param["relLeft"] = left + this.Left;
                        param["relTop"] = top + this.Top;
                        param["relRight"] = left + this.Right;
                        param["relBottom"] = top + this.Bottom;
                    }
                }

                // The flips and shapeType are written in every case.
                param["fRelFlipH"] = this.IsFlipHorizontal;
                param["fRelFlipV"] = this.IsFlipVertical;
                param["shapeType"] = this.ShapeType;
                // These optional values are written only when positive, so zero or negative
                // extents, path types and rotations are left out.
                if (this.GeoRight > 0)
                {
                    param["geoRight"] = this.GeoRight;
                }
                if (this.GeoBottom > 0)
                {
                    param["geoBottom"] = this.GeoBottom;
                }
                if (this.ShapePath > 0)
                {
                    param["shapePath"] = this.ShapePath;
                }
                if (this.Rotation > 0)
                {
                    param["rotation"] = this.Rotation;
                }
                // Text entries are considered when the shape has a linked text id above the 0xffff
                // baseline or is a text box.
                if (this.TextId > 0xffff || this.ShapeType == ShapeType.TextBox)
                {
                    if (this.TextId > 0xffff)
                    {
                        param["lTxid"] = this.TextId;
                    }
                    if ((int)this.TextFlow != 0)
                    {
                        param["txflTextFlow"] = (int)this.TextFlow;
                    }
                    if (this.IsLockText)
                    {
                        param["fLockText"] = this.IsLockText;
                    }
                    // Margins are multiplied by 20 and written only when they differ from the
                    // defaults that non-text-box shapes report.
                    if (this.TextLeft != 0x1194)
                    {
                        param["dxTextLeft"] = 20 * this.TextLeft;
                    }
                    if (this.TextTop != 0x924)
                    {
                        param["dyTextTop"] = 20 * this.TextTop;
                    }
                    if (this.TextRight != 0x1194)
                    {
                        param["dxTextRight"] = 20 * this.TextRight;
                    }
                    if (this.TextBottom != 0x924)
                    {
                        param["dyTextBottom"] = 20 * this.TextBottom;
                    }
                    // When text does not wrap, WrapText takes Tight if the shape fits itself to
                    // the text and otherwise the shape's Wrap, cast through byte and then int.
                    if (this.IsWrapText == false)
                    {
                        param["WrapText"] = (int)(byte)(this.IsFitShapeToText ? ShapeWrapType.Tight : this.Wrap);
                    }
                    // fFitShapeToText appears whenever wrapping or fitting is on, so a wrapping
                    // shape writes false explicitly.
                    if (this.IsWrapText || this.IsFitShapeToText)
                    {
                        param["fFitShapeToText"] = this.IsFitShapeToText;
                    }
                }
                // For a round rectangle, an adjust value equal to 200 is not written.
                if (this.ShapeType == ShapeType.RoundRectangle && this.AdjustValue != 200)
                {
                    param["adjustValue"] = this.AdjustValue;
                }
                // Picture frames get cxk 0 in every case.
                if (this.ShapeType == ShapeType.PictureFrame)
                {
                    param["cxk"] = 0;
                }
                // Goes through the lazy getter, which may create and cache an RtfPicture here;
                // BeforeWrite runs on it each time the collection is built.
                if (Picture != null)
                {
                    Picture.BeforeWrite(this.Document);
                    param["pib"] = Picture;
                    param["pibFlags"] = 2;
                }
                // A fill image gets a new RtfPicture on every call, unlike Picture, which is
                // cached.
                if (this.FillImage != null)
                {
                    RtfPicture pic = new RtfPicture(this.FillImage);
                    pic.BeforeWrite(this.Document);
                    param["fillBlip"] = pic;
                }
                if (this.Verticies != null)
                {
                    param["pVerticies"] = this.Verticies;
                }
                if (this.SegmentInfo != null)
                {
                    param["pSegmentInfo"] = this.SegmentInfo;
                }
                if (this.IsShadow)
                {
                    param["fShadowOK"] = this.IsShadow;
                }
                if (this.Is3D)
                {
                    param["f3DOK"] = this.Is3D;
                }
                if (this.IsConsistOfLines)
                {
                    param["fLineOK"] = this.IsConsistOfLines;
                }
                // The decision follows IsFilled, which can be true from the local flag while
                // FillColor still reports transparent white because the shape's own fill is off.
                if (this.IsFilled)
                {
                    param["fillColor"] = this.FillColor;
                }
                if (this.FillOpacity != 0x10000)
                {
                    param["fillOpacity"] = this.FillOpacity;
                }
                // fRecolorFillAsPicture is written when the opacity is not 0x10000 or the shape is
                // a text box, whatever the flag's value.
                if (this.FillOpacity != 0x10000 || this.ShapeType == ShapeType.TextBox)
                {
                    param["fRecolorFillAsPicture"] = this.IsRecolorFillAsPicture;
                }
                if (this.IsUseShapeAnchor || (this.ShapeType == ShapeType.TextBox && this.IsWrapText))
                {
                    param["fUseShapeAnchor"] = this.IsUseShapeAnchor;
                }
                if (this.IsFill)
                {
                    param["fFillOK"] = this.IsFill;
                }
                // fFilled is written in every case, including false.
                param["fFilled"] = this.IsFilled;
                if (this.IsFilled && _shape is FilledShape && ((FilledShape)_shape).Fill != null)
                {
                    // The fill type is written as the decimal text of its byte value, so a value
                    // of 3 becomes "3".
                    param["fillType"] = ((byte)((FilledShape)_shape).Fill.FillType).ToString();
                }
                // A line counts as drawn only when IsLine holds and its color is not transparent.
                // This one flag gates every line entry and is written as fLine, so a transparent
                // line writes fLine false even when IsLine is true.
                var bline1 = this.IsLine && RtfColor.IsTransparent(this.LineColor) == false;
                if (bline1)
                {
                    if (RtfColor.IsBlack(this.LineColor) == false)
                    {
                        param["lineColor"] = this.LineColor;
                    }
                    if (this.IsLineEndArrowhead)
                    {
                        param["lineEndArrowhead"] = this.IsLineEndArrowhead;
                    }
                    if (this.IsArrowheads == false)
                    {
                        param["fArrowheadsOK"] = this.IsArrowheads;
                    }
                    // Compared against the converted width; any other value is written.
                    if (this.LineWidth != 9525)
                    {
                        param["lineWidth"] = this.LineWidth;
                    }
                    if (this.LineDashing != 0)
                    {
                        param["lineDashing"] = this.LineDashing;
                    }
                }
                if (this.IsNoFillHitTest)
                {
                    param["fNoFillHitTest"] = this.IsNoFillHitTest;
                }
                param["fLine"] = bline1;
                if (this.IsPreferRelativeResize == false)
                {
                    param["fPreferRelativeResize"] = this.IsPreferRelativeResize;
                }
                // A hyperlink is serialized as a nested hl group into a memory buffer, stored as
                // bytes under pihlShape, and the shape is marked with fIsButton 1.
                if (this.Hyperlink.Length > 0)
                {
                    using (MemoryStream ms = new MemoryStream())
                    using (RtfWriter rw = new RtfWriter(this.Document, ms))
                    {
                        string link = this.Hyperlink;
                        bool isAbsoluteLink = RtfHyperlink.IsAbsoluteLink(link);
                        // An absolute link gains a trailing '/' unless it already ends with one;
                        // relative links are kept as they are.
                        if (isAbsoluteLink && link[link.Length - 1] != '/')
                        {
                            link += "/";
                        }
                        rw.WriteStartSpecificGroup();
                        rw.WriteName("hl");
                        rw.WriteStartGroup();
                        rw.WriteName("hlfr");
                        // The link text is written twice: once under hlfr and once under hlsrc for
                        // an absolute link or hlloc for any other.
                        rw.WriteText(link, true, false);
                        rw.WriteEndGroup();
                        rw.WriteStartGroup();
                        rw.WriteName(isAbsoluteLink ? "hlsrc" : "hlloc");
                        rw.WriteText(link, true, false);
                        rw.WriteEndGroup();
                        rw.WriteEndGroup();

                        // The bytes are copied out of the stream before the using blocks end.
                        param["pihlShape"] = ms.ToArray();
                        param["fIsButton"] = 1;
                    }
                }
                // A nonzero ZIndex is written as dhgt, widened to long.
                if ((int)this.ZIndex != 0)
                {
                    param["dhgt"] = (long)(int)ZIndex;
                }
                if (this.IsHidden)
                {
                    param["fHidden"] = this.IsHidden;
                }
                // fLayoutInCell is written in every case.
                param["fLayoutInCell"] = this.IsLayoutInCell;
                return param;
            }
            set
            {
                // A null or empty collection leaves the shape untouched. Keys are applied in a
                // fixed order: geometry first, then shapeType, then the rest, so fill, line and
                // text settings land on whatever DrawingShape remains after the type change, and
                // the rectangle survives it because the ShapeType setter copies it across.
                if (value == null || value.IsEmpty)
                {
                    return;
                }
                RtfDrawingCanvas _parentCanvas = GetNearOwner(typeof(RtfDrawingCanvas)) as RtfDrawingCanvas;
                // A missing edge keeps its current value. Each present edge is read as an integer,
                // divided by 20 and shifted back by the canvas offset: relLeft 400 on a canvas at
                // left 5 gives 400 / 20 - 5 = 15.
                if (_parentCanvas != null)
                {
                    float left = _parentCanvas.Left;
                    float top = _parentCanvas.Top;
                    float r1 = this.Left;
                    float r2 = this.Top;
                    float r3 = this.Right;
                    float r4 = this.Bottom;
                    if (value.Contains("relLeft"))
                    {
                        r1 = Convert.ToInt32(value["relLeft"]) / 20f - left;
                    }
                    if (value.Contains("relTop"))
                    {
                        r2 = Convert.ToInt32(value["relTop"]) / 20f - top;
                    }
                    if (value.Contains("relRight"))
                    {
                        r3 = Convert.ToInt32(value["relRight"]) / 20f - left;
                    }
                    if (value.Contains("relBottom"))
                    {
                        r4 = Convert.ToInt32(value["relBottom"]) / 20f - top;
                    }
                    // Right and bottom become width and height here, so a right edge left of the
                    // left edge gives a negative width, which Rect rejects.
                    this.Rectangle = new Rect(r1, r2, r3 - r1, r4 - r2);
                }
                if (value.Contains("fRelFlipH"))
                {
                    // Flags are unboxed directly, so these entries must already hold bool values
                    // in the collection.
                    this.IsFlipHorizontal = (bool)value["fRelFlipH"];
                }
                if (value.Contains("fRelFlipV"))
                {
                    this.IsFlipVertical = (bool)value["fRelFlipV"];
                }
                if (value.Contains("shapeType"))
                {
                    // May replace the DrawingShape; see the ShapeType setter.
                    this.ShapeType = (ShapeType)value["shapeType"];
                }
                if (value.Contains("geoRight"))
                {
                    this.GeoRight = Convert.ToInt32(value["geoRight"]) / 20f;
                }
                if (value.Contains("geoBottom"))
                {
                    this.GeoBottom = Convert.ToInt32(value["geoBottom"]) / 20f;
                }
                if (value.Contains("shapePath"))
                {
                    this.ShapePath = Convert.ToInt32(value["shapePath"]);
                }
                if (value.Contains("rotation"))
                {
                    // Rotation is divided by 20 when read.
                    this.Rotation = Convert.ToInt32(value["rotation"]) / 20f;
                }
                // Uses the ShapeType just applied, so a text box type read above enables this
                // block.
                if (value.Contains("lTxid") || this.ShapeType == ShapeType.TextBox)
                {
                    if (value.Contains("lTxid"))
                    {
                        this.TextId = (int)value["lTxid"];
                    }
                    if (value.Contains("txflTextFlow"))
                    {
                        this.TextFlow = (RtfTextFlow)value["txflTextFlow"];
                    }
                    if (value.Contains("fLockText"))
                    {
                        this.IsLockText = (bool)value["fLockText"];
                    }
                    if (value.Contains("dxTextLeft"))
                    {
                        // Integer division truncates: 1010 becomes 50, which is written back as
                        // 1000.
                        this.TextLeft = Convert.ToInt32(value["dxTextLeft"]) / 20;
                    }
                    if (value.Contains("dyTextTop"))
                    {
                        this.TextTop = Convert.ToInt32(value["dyTextTop"]) / 20;
                    }
                    if (value.Contains("dxTextRight"))
                    {
                        this.TextRight = Convert.ToInt32(value["dxTextRight"]) / 20;
                    }
                    if (value.Contains("dyTextBottom"))
                    {
                        this.TextBottom = Convert.ToInt32(value["dyTextBottom"]) / 20;
                    }
                    // Only a Tight WrapText value has an effect, and it turns wrapping off; any
                    // other value leaves IsWrapText as it was.
                    if (value.Contains("WrapText") && (int)value["WrapText"] == (int)ShapeWrapType.Tight)
                    {
                        this.IsWrapText = false;
                    }

                    if (value.Contains("fFitShapeToText"))
                    {
                        this.IsFitShapeToText = (bool)value["fFitShapeToText"];
                    }
                }
                if (value.Contains("adjustValue"))
                {
                    // Unboxed as float before scaling, so the entry must already hold a float.
                    this.AdjustValue = (float)value["adjustValue"] / 20f;
                }
                if (value.Contains("pib"))
                {
                    // A value under pib that is not an RtfPicture is ignored.
                    RtfPicture pic = value["pib"] as RtfPicture;
                    if (pic != null)
                    {
                        this.Picture = pic;
                    }
                }
                if (value.Contains("pVerticies"))
                {
                    // Assigned through the properties, so the data reaches both the local copies
                    // and a NoneShape.
                    this.Verticies = (int[,])value["pVerticies"];
                }
                if (value.Contains("pSegmentInfo"))
                {
                    this.SegmentInfo = (int[])value["pSegmentInfo"];
                }
                if (value.Contains("fShadowOK"))
                {
                    this.IsShadow = (bool)value["fShadowOK"];
                }
                if (value.Contains("f3DOK"))
                {
                    this.Is3D = (bool)value["f3DOK"];
                }
                if (value.Contains("fLineOK"))
                {
                    this.IsConsistOfLines = (bool)value["fLineOK"];
                }
                if (value.Contains("fillColor"))
                {
                    // Applied after shapeType, so the color goes into the final shape's fill; it
                    // has no effect on a shape that is not a FilledShape.
                    this.FillColor = (Color)value["fillColor"];
                }
                if (value.Contains("fillOpacity"))
                {
                    this.FillOpacity = (int)value["fillOpacity"];
                }
                if (value.Contains("fRecolorFillAsPicture"))
                {
                    this.IsRecolorFillAsPicture = (bool)value["fRecolorFillAsPicture"];
                }
                if (value.Contains("fUseShapeAnchor"))
                {
                    this.IsUseShapeAnchor = (bool)value["fUseShapeAnchor"];
                }
                if (value.Contains("fFillOK"))
                {
                    this.IsFill = (bool)value["fFillOK"];
                }
                if (value.Contains("fFilled"))
                {
                    // Sets only the local flag; the shape's own fill state is unchanged.
                    this.IsFilled = (bool)value["fFilled"];
                }
                if (value.Contains("lineColor"))
                {
                    this.LineColor = (Color)value["lineColor"];
                }
                if (value.Contains("lineEndArrowhead"))
                {
                    // Unlike the other flags this entry is an int, and any nonzero value counts as
                    // true.
                    this.IsLineEndArrowhead = (int)value["lineEndArrowhead"] == 0 ? false : true;
                }
                if (value.Contains("fArrowheadsOK"))
                {
                    this.IsArrowheads = (bool)value["fArrowheadsOK"];
                }
                if (value.Contains("lineWidth"))
                {
                    // Goes through the LineWidth conversion, so the shape stores 18 * value /
                    // 12700, truncated.
                    this.LineWidth = (int)value["lineWidth"];
                }
                if (value.Contains("fNoFillHitTest"))
                {
                    this.IsNoFillHitTest = (bool)value["fNoFillHitTest"];
                }
                if (value.Contains("fLine"))
                {
                    // Setting false does not make IsLine false if the shape already has a positive
                    // line width.
                    this.IsLine = (bool)value["fLine"];
                }
                if (value.Contains("fPreferRelativeResize"))
                {
                    this.IsPreferRelativeResize = (bool)value["fPreferRelativeResize"];
                }

                // pihlShape is read as a string, encoded to UTF-8 and parsed with a second
                // RtfReader. Each text token replaces Hyperlink, so the last text wins; in the
                // layout the getter writes, that is the hlsrc or hlloc text after hlfr.
                if (value.Contains("pihlShape"))
                {
                    using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes((string)value["pihlShape"])))
                    using (RtfReader rr = new RtfReader(this.Document, ms))
                    {
                        while (rr.Read(false, false))
                        {
                            switch (rr.ElementType)
                            {
                                case RtfElementType.TextAttribute:
                                    this.Hyperlink = rr.Value;
                                    break;
                                case RtfElementType.NameAttribure:
                                    switch (rr.Name)
                                    {
                                        // The known hyperlink group names need no action; their
                                        // text arrives as separate text tokens.
                                        case "hl":
                                            break;
                                        case "hlfr":
                                            break;
                                        case "hlsrc":
                                            break;
                                        case "hlloc":
                                            break;
                                        default:
                                            RtfInnerDocument.RtfFormat(rr);
                                            break;
                                    }
                                    break;
                                case RtfElementType.NumberAttribure:
                                    // No numeric control word is handled here; every one is passed
                                    // to RtfFormat.
                                    RtfNumberElement num = (RtfNumberElement)rr.Element;
                                    switch (rr.Name)
                                    {
                                        default:
                                            RtfInnerDocument.RtfFormat(rr);
                                            break;
                                    }
                                    break;
                                case RtfElementType.OrdinaryGroup:
                                    break;
                                case RtfElementType.NewLine:
                                    break;
                                case RtfElementType.SpecificGroup:
                                    break;
                                default:
                                    RtfInnerDocument.RtfFormat(rr);
                                    break;
                            }
                        }
                    }
                }
                if (value.Contains("dhgt"))
                {
                    // Converted to int, then cast to ZIndexType without a range check.
                    this.ZIndex = (ZIndexType)Convert.ToInt32(value["dhgt"]);
                }
                if (value.Contains("fHidden"))
                {
                    IsHidden = (bool)value["fHidden"];
                }
                if (value.Contains("fLayoutInCell"))
                {
                    // Applied last; it overrides the true that Init set.
                    IsLayoutInCell = (bool)value["fLayoutInCell"];
                }
            }
        }
    }
}
