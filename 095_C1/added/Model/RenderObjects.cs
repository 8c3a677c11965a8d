// The leaf render objects of the document model, written from their callers: the fragments that draw them
// (text, paragraph, image, RTF, shape, barcode and chart fragments), the SSRS import that builds them and the
// export filters that read them. A render object holds content and style; its fragments on pages hold the
// layout.
using System;
using System.ComponentModel;
using C1.Win.Document.Util;

namespace C1.Win.Document
{
    /// <summary>The base of render objects whose fragments lay out text (RenderTextFragment).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract partial class RenderTextBase : RenderObject
    {
    }

    /// <summary>A paragraph: a run of text and other objects, each with its own style.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderParagraph : RenderTextBase
    {
        private RenderParagraphContent _content;

        protected override void Init()
        {
            _content = new RenderParagraphContent();
            _content.Owner = this;
            base.Init();
        }

        /// <summary>The objects of the paragraph, in order.</summary>
        public RenderParagraphContent Content
        {
            get { return _content; }
        }

        public bool HasContent
        {
            get { return _content.Count > 0; }
        }

        public override object CreateSame()
        {
            return new RenderParagraph();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderParagraph rp = source as RenderParagraph;
            if (rp != null)
                _content.AssignFrom(rp._content);
        }

        public override void Clear()
        {
            base.Clear();
            _content.Clear();
        }
    }

    /// <summary>An object of a paragraph; its text, if any, is part of the paragraph's text.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderParagraphObject : DocumentObject
    {
        private C1Hyperlink _hyperlink;
        private string _toolTip;
        private SpecialInfo _specialInfo;

        /// <summary>The text the object adds to the paragraph (empty when it adds none).</summary>
        public abstract string TextContent { get; }

        public int TextContentLength
        {
            get
            {
                string text = TextContent;
                return text == null ? 0 : text.Length;
            }
        }

        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        /// <summary>The special rendering information of the object (a page number's format...), as a render object's.</summary>
        public SpecialInfo SpecialInfo
        {
            get { return _specialInfo; }
            set { _specialInfo = value; }
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderParagraphObject po = source as RenderParagraphObject;
            if (po != null)
            {
                _hyperlink = po._hyperlink;
                _toolTip = po._toolTip;
                _specialInfo = po._specialInfo;
            }
        }
    }

    /// <summary>
    /// A value shown in a paragraph: its text is the value formatted with the current culture (empty for null).
    /// The exports write it as they write a run of text.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class RenderParagraphValue : RenderParagraphObject
    {
        private object _value;
        private string _text;
        private string _format;

        public object Value
        {
            get { return _value; }
            set { _value = value; _text = null; }
        }

        /// <summary>The value as text (the text given with SetValue, RenderObjects.Report.cs, if any).</summary>
        public string Text
        {
            get { return _text ?? Convert.ToString(_value, System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty; }
        }

        public override string TextContent
        {
            get { return Text; }
        }

        public override object CreateSame()
        {
            return new RenderParagraphValue();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderParagraphValue pv = source as RenderParagraphValue;
            if (pv != null)
            {
                _value = pv._value;
                _text = pv._text;
                _format = pv._format;
            }
        }
    }

    /// <summary>A run of text in a paragraph.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderParagraphText : RenderParagraphObject
    {
        private string _text = string.Empty;

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public override string TextContent
        {
            get { return _text; }
        }

        public override object CreateSame()
        {
            return new RenderParagraphText();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderParagraphText pt = source as RenderParagraphText;
            if (pt != null)
                _text = pt._text;
        }
    }

    /// <summary>The objects of a paragraph.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderParagraphContent : DocumentObjectCollection<RenderParagraphObject>
    {
    }

    /// <summary>An image, given directly or by the name of an image in the document's dictionary.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderImage : RenderObject
    {
        private C1Image _image;
        private string _imageName;

        /// <summary>
        /// The image: the one set here, or else the dictionary image named by <see cref="ImageName"/>.
        /// </summary>
        public C1Image Image
        {
            get
            {
                if (_image != null || string.IsNullOrEmpty(_imageName))
                    return _image;
                C1Document doc = Document;
                DictionaryImage di = doc == null ? null : doc.Dictionary.FindByName(_imageName) as DictionaryImage;
                return di == null ? null : di.Image;
            }
            set { _image = value; }
        }

        public string ImageName
        {
            get { return _imageName; }
            set { _imageName = value; }
        }

        public override object CreateSame()
        {
            return new RenderImage();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderImage ri = source as RenderImage;
            if (ri != null)
            {
                _image = ri._image;
                _imageName = ri._imageName;
            }
        }
    }

    /// <summary>Rich text (RTF), drawn by the graphics' RTF renderer.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderRtf : RenderObject
    {
        private string _rtf;
        private bool _detectUrls;

        public string Rtf
        {
            get { return _rtf; }
            set { _rtf = value; }
        }

        /// <summary>Whether URLs in the text are shown as links.</summary>
        public bool DetectUrls
        {
            get { return _detectUrls; }
            set { _detectUrls = value; }
        }

        public override object CreateSame()
        {
            return new RenderRtf();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderRtf rr = source as RenderRtf;
            if (rr != null)
            {
                _rtf = rr._rtf;
                _detectUrls = rr._detectUrls;
            }
        }
    }

    /// <summary>A shape (line, rectangle, ellipse, polygon...) drawn in the object's bounds.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderShape : RenderObject
    {
        private ShapeBase _shape;

        public ShapeBase Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        /// <summary>The kind of the shape drawn (None without a shape).</summary>
        public ShapeType ShapeType
        {
            get
            {
                // The derived shapes first: a pie and an arc are ellipses, an ellipse is a rectangle.
                if (_shape is PieShape) return ShapeType.Pie;
                if (_shape is ArcShape) return ShapeType.Arc;
                if (_shape is EllipseShape) return ShapeType.Ellipse;
                if (_shape is RectangleShape) return ShapeType.Rectangle;
                if (_shape is LineShape) return ShapeType.Line;
                if (_shape is IsoscelesTriangleShape) return ShapeType.IsoscelesTriangle;
                if (_shape is RightTriangleShape) return ShapeType.RightTriangle;
                if (_shape is PolygonShape) return ShapeType.Polygon;
                return ShapeType.None;
            }
        }

        public override object CreateSame()
        {
            return new RenderShape();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderShape rs = source as RenderShape;
            if (rs != null)
                _shape = rs._shape == null ? null : rs._shape.Clone();
        }
    }

    /// <summary>A barcode of the given type showing the given text.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderBarCode : RenderObject
    {
        private BarCodeEnum _barCodeType;
        private string _text;
        private BarcodeOptions _options = new BarcodeOptions();

        public BarCodeEnum BarCodeType
        {
            get { return _barCodeType; }
            set { _barCodeType = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public BarcodeOptions Options
        {
            get { return _options; }
        }

        public override object CreateSame()
        {
            return new RenderBarCode();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderBarCode rb = source as RenderBarCode;
            if (rb != null)
            {
                _barCodeType = rb._barCodeType;
                _text = rb._text;
                _options.AssignFrom(rb._options);
            }
        }
    }

    /// <summary>A chart, drawn and hit-tested by the chart it holds.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderFlexChart : RenderObject
    {
        // Any chart of the engine (the report's FlexChart field builds it as ChartBase).
        private C1.Win.Document.FlexChart.ChartBase _chart;

        public C1.Win.Document.FlexChart.ChartBase Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        public override object CreateSame()
        {
            return new RenderFlexChart();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            RenderFlexChart rc = source as RenderFlexChart;
            if (rc != null)
                _chart = rc._chart;
        }
    }

    /// <summary>The barcode symbologies a <see cref="RenderBarCode"/> can show (Utils maps them to the engine's code types).</summary>
    public enum BarCodeEnum
    {
        None, Ansi39, Ansi39x, Code_2_of_5, Code25intlv, Matrix_2_of_5, Code39, Code39x, Code_128_A, Code_128_B,
        Code_128_C, Code_128auto, Code93, Code93x, MSI, PostNet, Codabar, EAN_8, EAN_13, UPC_A, UPC_E0, UPC_E1,
        RM4SCC, UCCEAN128, QRCode, Code49, JapanesePostal, Pdf417, EAN128FNC1, RSS14, RSS14Truncated,
        RSS14Stacked, RSS14StackedOmnidirectional, RSSExpanded, RSSExpandedStacked, RSSLimited, DataMatrix,
        MicroPDF417, IntelligentMail,
        // The names the WPF report engine (037) writes for these values.
        Code128 = Code_128auto, Code39Extended = Code39x,
    }
}
