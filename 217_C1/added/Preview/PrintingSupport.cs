using System;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.FenleVel
{
    // What 217's own PrintingUtil.cs (src/FenleVel, built with this) and the preview pane (026) call on the engine and
    // the built engine lacks, written from their callers: a generated page's resolved view (its page
    // settings and document), unit conversion of lengths, paper size comparison and the page settings made from and
    // compared with System.Drawing's.

    /// <summary>A generated page as the printing code lays it out: the page settings it was generated with, and its document.</summary>
    public partial class ResolvedPage
    {
        internal ResolvedPage(C1PrintDocument document, C1PageSettings pageSettings)
        {
            Document = document;
            PageSettings = pageSettings;
        }

        public new C1PrintDocument Document { get; private set; }

        public C1PageSettings PageSettings { get; private set; }
    }

    public sealed partial class Page
    {
        /// <summary>The page's resolved view (the document's page settings: this engine lays all pages out with them).</summary>
        public ResolvedPage ResolvedPage
        {
            get
            {
                PageLayout layout = _document.PageLayout;
                return new ResolvedPage(this, layout == null || layout.PageSettings == null ? C1PageSettings.CreateDefaultPageSettings() : layout.PageSettings);
            }
        }
    }

    public partial class C1PrintDocument
    {
        /// <summary>A length in other units (<paramref name="dpi"/> is the resolution of pixels).</summary>
        public double ConvertUnit(Unit value, UnitTypeEnum units, float dpi)
        {
            return value.ConvertUnit(units, dpi);
        }

        /// <summary>Whether the document is generating its pages.</summary>
        public bool IsGenerating
        {
            get { return BusyState == BusyStateEnum.Generating; }
        }

        private EventHandler _documentEnded;
        private bool _watchingGeneration;
        private bool _wasGenerating;

        /// <summary>Occurs when the document has finished generating its pages (its busy state goes back to Ready).</summary>
        public event EventHandler DocumentEnded
        {
            add
            {
                _documentEnded += value;
                if (!_watchingGeneration)
                {
                    _watchingGeneration = true;
                    _wasGenerating = IsGenerating;
                    BusyStateChanged += WatchGeneration;
                }
            }
            remove
            {
                _documentEnded -= value;
            }
        }

        private void WatchGeneration(object sender, EventArgs e)
        {
            bool ended = _wasGenerating && BusyState == BusyStateEnum.Ready;
            _wasGenerating = IsGenerating;
            EventHandler handler = _documentEnded;
            if (ended && handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public partial struct Unit
    {
        /// <summary>The absolute length in other units (pixels at the screen's 96 dpi).</summary>
        public double ConvertUnit(UnitTypeEnum units)
        {
            return ConvertUnit(units, 96f);
        }

        /// <summary>The absolute length in other units (<paramref name="dpi"/> is the resolution of pixels).</summary>
        public double ConvertUnit(UnitTypeEnum units, float dpi)
        {
            double points = AsUnit.Resolve(null);
            if (units == UnitTypeEnum.Pixel)
                return points * dpi / 72.0;
            return points / LengthBase.PointsPerUnit(units, null);
        }
    }

    public partial class C1PageSettings
    {
        /// <summary>Page settings with the paper, orientation and margins of System.Drawing's (null gives the defaults).</summary>
        public C1PageSettings(PageSettings pageSettings)
            : this()
        {
            C1PageSettings source = pageSettings == null ? CreateDefaultPageSettings() : FromPageSettings(pageSettings);
            PaperKind = source.PaperKind;
            Width = source.Width;
            Height = source.Height;
            Landscape = source.Landscape;
            LeftMargin = source.LeftMargin;
            TopMargin = source.TopMargin;
            RightMargin = source.RightMargin;
            BottomMargin = source.BottomMargin;
        }

        /// <summary>Whether these and <paramref name="other"/> give the same paper, orientation and margins.</summary>
        public bool Compare(C1PageSettings other)
        {
            if (other == null)
                return false;
            return GetPageSize() == other.GetPageSize() && GetContentBounds() == other.GetContentBounds();
        }
    }

    public static partial class Utils
    {
        /// <summary>
        /// Whether two paper sizes (hundredths of an inch) are the same paper in either orientation, allowing for the
        /// rounding of a millimetre size (1/100 inch on each side).
        /// </summary>
        public static bool SamePaperSizes(SizeF size1, SizeF size2)
        {
            return (Math.Abs(size1.Width - size2.Width) <= 1 && Math.Abs(size1.Height - size2.Height) <= 1)
                || (Math.Abs(size1.Width - size2.Height) <= 1 && Math.Abs(size1.Height - size2.Width) <= 1);
        }

        /// <summary>
        /// A length from one unit to another (<paramref name="fromDpi"/> and <paramref name="toDpi"/> are the
        /// resolutions of pixels on either side).
        /// </summary>
        public static double ConvertUnits(double value, UnitTypeEnum fromUnits, UnitTypeEnum toUnits, float fromDpi, float toDpi)
        {
            double points = fromUnits == UnitTypeEnum.Pixel ? value * 72.0 / fromDpi : value * LengthBase.PointsPerUnit(fromUnits, null);
            return toUnits == UnitTypeEnum.Pixel ? points * toDpi / 72.0 : points / LengthBase.PointsPerUnit(toUnits, null);
        }

        /// <summary>The type name an XML element name of a saved document stands for (the name decoded from XML).</summary>
        public static string DecodeTypeName(string elementName)
        {
            return System.Xml.XmlConvert.DecodeName(elementName);
        }

        /// <summary>Whether an object is a print document of this engine.</summary>
        public static bool IsC1PrintDocument(object document)
        {
            return document is C1PrintDocument;
        }

        /// <summary>Whether a type is this engine's print document or derives from it (the designers ask by type).</summary>
        public static bool IsC1PrintDocumentType(Type type)
        {
            return type != null && typeof(C1PrintDocument).IsAssignableFrom(type);
        }

        /// <summary>The object as a print document of this engine, or null.</summary>
        public static C1PrintDocument AsC1PrintDocument(object document)
        {
            return document as C1PrintDocument;
        }
    }
}
