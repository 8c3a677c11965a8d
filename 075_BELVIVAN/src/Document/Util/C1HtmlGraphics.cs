/*
 * Renders one document page as SVG markup through an XmlWriter, overriding the drawing primitives
 * of C1DXExportGraphics so that lines, shapes, paths, images, clips and text runs become SVG
 * elements, with the current _matrix written as a transform attribute when it is not the identity.
 * Paths are recorded twice: the nested Path and PathSink pair turns figure calls into SVG path
 * command strings and forwards the same calls to a DX path used only for bounds. A glyph run is
 * written as a text element when a substitute font's glyph indices match the run; otherwise it
 * goes to the base class's glyph drawing. Images are written either as files in an image folder or
 * inline as base64 data URIs. Hyperlinks are queued and written later by WriteLinks. Element ids
 * combine the page number with per-instance counters, and the rect and ellipse helpers leave their
 * element open for the caller to finish and close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Globalization;
using System.Windows.Threading;
using BELVIVAN.Core;
using C1.Util.DX;
using System.Net;
using GrapeCity.Documents.Text;

namespace BELVIVAN.Document.Util
{
  /// <summary>
  /// Export document to HTML.
  /// </summary>
  public class C1HtmlGraphics : C1DXExportGraphics
  {
    #region Private

    /// <summary>
    /// Records SVG path commands through its PathSink and keeps a DX path in step, so GetBounds can
    /// answer from the DX geometry. Commands is null until Open has been called, and each Open
    /// creates a new PathSink.
    /// </summary>
    class Path : IPath
    {
      private C1HtmlGraphics _owner;
      private PathSink _pathSink;
      private IPath _dxPath; // to get bounds

      public Path(C1HtmlGraphics owner)
      {
        _owner = owner;
        // The DX path comes from the owner's m_DXGraphics, so that object must exist before the
        // owner's CreatePath is called.
        _dxPath = _owner.m_DXGraphics.CreatePath();
      }

      public PathSink PathSink
      {
        get { return _pathSink; }
      }

      #region IPath members

      public IPathSink Open()
      {
        _pathSink = new PathSink(_dxPath.Open());
        return _pathSink;
      }

      public Rect GetBounds(System.Windows.Media.Matrix matrix)
      {
        return _dxPath.GetBounds(matrix);
      }
      #endregion IPath members

      /// <summary>
      /// Drawing and clipping code joins these strings with spaces to build an SVG d attribute.
      /// </summary>
      public string[] Commands 
      {
        get
        {
          if (_pathSink == null)
            return null;
          return _pathSink.Commands;
        }
      }

      /// <summary>
      /// Disposes only the DX path. The PathSink returned by Open is disposed separately by whoever
      /// holds it, as DrawCheck does with its using block.
      /// </summary>
      public void Dispose()
      {
        if (_dxPath != null)
        {
          _dxPath.Dispose();
          _dxPath = null;
        }
      }
    }

    /// <summary>
    /// Figure and segment calls append an absolute SVG command built from invariant-culture numbers
    /// and then forward the same call to the DX sink. This keeps the SVG text and the DX geometry
    /// describing the same figure.
    /// </summary>
    class PathSink : IPathSink
    {
      private FillMode _fillMode;
      private IPathSink _dxPathSink;
      private List<String> _commands = new List<String>();

      public PathSink(IPathSink dxPathSink)
      {
        _dxPathSink = dxPathSink;
      }

      /// <summary>
      /// Gets a sequence of SVG path commands
      /// </summary>
      public string[] Commands
      {
        get
        {
          return _commands.ToArray();
        }
      }

      /// <summary>
      /// InternalSetClip reads this value to choose the SVG clip-rule for a path clip.
      /// </summary>
      public FillMode FillMode
      {
        get { return _fillMode; }
      }

      #region IPathSink members

      public void SetFillMode(FillMode fillMode)
      {
        _fillMode = fillMode;
        _dxPathSink.SetFillMode(fillMode);
      }

      /// <summary>
      /// Starts a figure with an absolute move. For the point (10, 20.5) the command is "M 10
      /// 20.5".
      /// </summary>
      public void BeginFigure(Point point, FigureBegin figureBegin)
      {
        _commands.Add(string.Format("M {0:D} {1}",
          C1HtmlGraphics.ConvertToString(point.X),
          C1HtmlGraphics.ConvertToString(point.Y)));
        _dxPathSink.BeginFigure(point, figureBegin);
      }

      /// <summary>
      /// Only a closed figure emits Z; an open figure ends without adding any command.
      /// </summary>
      public void EndFigure(FigureEnd figureEnd)
      {
        if (figureEnd == FigureEnd.Closed)
          _commands.Add("Z");
        _dxPathSink.EndFigure(figureEnd);
      }

      /// <summary>
      /// SVG arc order is rx ry x-axis-rotation large-arc-flag sweep-flag x y. Rotation is written
      /// as 0, large-arc is 1 for anything but ArcSize.Small, and sweep is 1 for clockwise.
      /// </summary>
      public void AddArc(ArcSegment arcSegment)
      {
        _commands.Add(string.Format("A {0} {1} {2} {3} {4} {5} {6}",
          C1HtmlGraphics.ConvertToString(arcSegment.Size.Width),
          C1HtmlGraphics.ConvertToString(arcSegment.Size.Height),
          0,
          arcSegment.ArcSize == ArcSize.Small ? 0 : 1,
          arcSegment.SweepDirection == SweepDirection.Clockwise ? 1 : 0,
          C1HtmlGraphics.ConvertToString(arcSegment.Point.X),
          C1HtmlGraphics.ConvertToString(arcSegment.Point.Y)));
        _dxPathSink.AddArc(arcSegment);
      }

      public void AddLine(Point pointTo)
      {
        _commands.Add(string.Format("L {0} {1}",
          C1HtmlGraphics.ConvertToString(pointTo.X),
          C1HtmlGraphics.ConvertToString(pointTo.Y)));
        _dxPathSink.AddLine(pointTo);
      }

      /// <summary>
      /// Cubic curve, written as absolute C with two control points followed by the end point.
      /// </summary>
      public void AddBeizer(Point p1, Point p2, Point endPoint)
      {
        _commands.Add(string.Format("C {0} {1} {2} {3} {4} {5}",
          C1HtmlGraphics.ConvertToString(p1.X),
          C1HtmlGraphics.ConvertToString(p1.Y),
          C1HtmlGraphics.ConvertToString(p2.X),
          C1HtmlGraphics.ConvertToString(p2.Y),
          C1HtmlGraphics.ConvertToString(endPoint.X),
          C1HtmlGraphics.ConvertToString(endPoint.Y)));
        _dxPathSink.AddBeizer(p1, p2, endPoint);
      }

      /// <summary>
      /// Quadratic curve, where p1 is the control point and p2 is the end point.
      /// </summary>
      public void AddQuadraticBeizer(Point p1, Point p2)
      {
        _commands.Add(string.Format("Q {0} {1} {2} {3}",
          C1HtmlGraphics.ConvertToString(p1.X),
          C1HtmlGraphics.ConvertToString(p1.Y),
          C1HtmlGraphics.ConvertToString(p2.X),
          C1HtmlGraphics.ConvertToString(p2.Y)));
        _dxPathSink.AddQuadraticBeizer(p1, p2);
      }

      /// <summary>
      /// Adds no command; figure closing is carried by EndFigure alone.
      /// </summary>
      public void Close()
      {
        _dxPathSink.Close();
      }

      #endregion IPathSink members

      public void Dispose()
      {
        if (_dxPathSink != null)
        {
          _dxPathSink.Dispose();
          _dxPathSink = null;
        }
      }
    }

    /// <summary>
    /// Holds the path for a clip. The Path getter casts to this class's Path type, so the region
    /// works only with paths made by CreatePath here.
    /// </summary>
    class ClipPathRegion : IClipRegion
    {
      private IPath _path;

      public ClipPathRegion(IPath path)
      {
        _path = path;
      }

      public Path Path
      {
        get { return (Path)_path; }
      }

      public void Dispose()
      {
      }
    }

    /// <summary>
    /// A rectangular clip, which InternalSetClip writes out as an SVG rect.
    /// </summary>
    class ClipRectRegion : IClipRegion
    {
      private Rect _bounds;

      public ClipRectRegion(Rect bounds)
      {
        _bounds = bounds;
      }

      public Rect Bounds
      {
        get { return _bounds; }
      }

      public void Dispose()
      {
      }
    }

    /// <summary>
    /// Image holder that reports its size in 96-dpi units and writes itself either as a file or as
    /// a data URI.
    /// </summary>
    class NativeImage : INativeImage
    {
      private C1ImageHelper _image;
      private C1ImageFormat _format;
      private bool _empty;

      /// <summary>
      /// Decodes the C1Image's data into a helper and keeps the image's format, which Save later
      /// uses as the file extension.
      /// </summary>
      public NativeImage(C1Image image)
      {
        _image = C1ImageHelper.FromStream(image.GetData());
        _format = image.Format;
        _empty = image.Empty;
      }

      public NativeImage(C1ImageHelper image, C1ImageFormat format)
      {
        _image = image;
        _format = format;
        _empty = false;
      }

      /// <summary>
      /// Converts pixels to 96-dpi units, treating a zero resolution as 96 and rounding to 4
      /// decimals. For 300 x 150 pixels at 300 dpi the size is 96 x 48; at 72 dpi, a width of 72
      /// pixels becomes 96.
      /// </summary>
      public Size GetSize()
      {
        if (_image == null)
          return new Size(0, 0);
        double horz = _image.HorizontalResolution;
        double vert = _image.VerticalResolution;
        int width = _image.Width;
        int height = _image.Height;

        if (horz == 0)
          horz = 96.0;

        if (vert == 0)
          vert = 96.0;

        double w = Math.Round(width * 96d / horz, 4);
        double h = Math.Round(height * 96d / vert, 4);

        return new Size(w, h);
      }

      /// <summary>
      /// In single-file mode, returns a base64 data URI labelled image/gif. Otherwise it writes the
      /// bytes into the folder and returns a relative href.
      /// </summary>
      public string Save(string folder, int pageNo, int ordinal, bool singleFile)
      {
        C1ImageHelper image = GetImage();
        if (singleFile)
        {
          byte[] data = image.Stream.ToArray();
          return string.Format("data:image/gif;base64,{0}", Convert.ToBase64String(data));
        }
        else
        {
          // The ordinal is padded to three digits: page 3 with ordinal 7 gives a name starting
          // "image_p3_007.", followed by the format's enum name.
          var fileName = string.Format("image_p{0}_{1:D3}.{2}", pageNo, ordinal, GetExtension());
          var filePath = string.Format(@"{0}\{1}", folder, fileName);

          // Creates the folder on first use. FileMode.Create overwrites an existing file of the
          // same name.
          if (!Directory.Exists(folder))
          {
            Directory.CreateDirectory(folder);
          }

          using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
          {
            image.Stream.WriteTo(fileStream);
          }
          // The href keeps only the folder's last name component, so it resolves relative to the
          // folder's parent directory.
          return string.Format("{0}/{1}", System.IO.Path.GetFileName(folder), fileName);
        }
      }

      public void Dispose()
      {
        if (_image != null)
        {
          _image.Dispose();
          _image = null;
        }
      }

      private C1ImageHelper GetImage()
      {
        return _image;
      }

      private string GetExtension()
      {
        return _format.ToString();
      }
    }

    /// <summary>
    /// Per-instance counters for clip, image and definition ids. Each is incremented before use, so
    /// the first id of each kind on a page uses 1.
    /// </summary>
    private int _clipPathOrdinal;
    private int _imageOrdinal;
    private int _defOrdinal;
    /// <summary>
    /// Current transform for every element written. Identity means no transform attribute is
    /// emitted.
    /// </summary>
    private Matrix3x2 _matrix = Matrix3x2.Identity;
    private XmlWriter _doc;
    /// <summary>
    /// Maps bookmark names to page numbers; for a repeated name, the first page recorded is kept.
    /// </summary>
    private Dictionary<string, int> _bookmarks = new Dictionary<string, int>();
    private List<String> _clipPathElementIds = new List<string>();
    /// <summary>
    /// Queued hyperlinks, stored as {url, bounds} pairs and written only when WriteLinks runs.
    /// </summary>
    private List<Object[]> _links = new List<object[]>();
    /// <summary>
    /// Full font names whose glyphs failed the text match. UsePath sends later runs of these fonts
    /// straight to outline drawing.
    /// </summary>
    private Dictionary<string, int> _ignoredFont = new Dictionary<string, int>();
    private int _pageNo;
    private string _imageFolder;
    private bool _drawSpecialSymbols;
    private bool _singleFile;
    private bool _svgGlyphs;

    #endregion Private

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="doc">Xml writer provider.</param>
    /// <param name="imageFolder">Folder where images should be saved.</param>
    /// <param name="drawSpecialSymbols">Check Wingding font symbols.</param>
    /// <param name="svgGlyphs">Map glyphs to SVG paths</param>
    public C1HtmlGraphics(XmlWriter doc, C1Page page, string imageFolder, bool singleFile, bool drawSpecialSymbols = false, bool svgGlyphs = false)
    {
      _doc = doc;
      // Uses PageNo when it is positive, else the 1-based index: PageNo 0 with PageIndex 2 gives
      // 3.
      _pageNo = page.PageNo > 0 ? page.PageNo : (1 + page.PageIndex);
      _imageFolder = imageFolder;
      _drawSpecialSymbols = drawSpecialSymbols;
      _singleFile = singleFile;
      _svgGlyphs = svgGlyphs;
    }

    internal Dictionary<string, int> Bookmarks
    {
      get { return _bookmarks; }
    }

    #region Public

    /// <summary>
    /// Emits the queued links in the order WriteHyperlink recorded them. The list is not cleared,
    /// so calling this twice writes the links twice.
    /// </summary>
    public void WriteLinks()
    {
      foreach (var info in _links)
        WriteLink((string)info[0], (Rect)info[1]);
    }

    /// <summary>
    /// Wraps a transparent rect in an anchor so the rect's area is the clickable region. The first
    /// WriteEndElement closes the rect that IntDrawRectangle left open, and the second closes the
    /// anchor.
    /// </summary>
    public void WriteLink(string url, Rect bounds)
    {
      _doc.WriteStartElement("a");
      _doc.WriteAttributeString("xlink", "href", null, url);
      IntDrawRectangle(bounds);
      _doc.WriteAttributeString("style", CreateFillStyle(ColorEx.Transparent));
      _doc.WriteEndElement();
      _doc.WriteEndElement();
    }
    #endregion Public

    #region Override

    /// <summary>
    /// Writes an SVG line with its stroke style from CreateLineStyle, plus the transform when one
    /// is set.
    /// </summary>
    protected override void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, PenStyle penStyle)
    {
      _doc.WriteStartElement("line");
      _doc.WriteAttributeString("x1", ConvertToString(x1));
      _doc.WriteAttributeString("x2", ConvertToString(x2));
      _doc.WriteAttributeString("y1", ConvertToString(y1));
      _doc.WriteAttributeString("y2", ConvertToString(y2));
      _doc.WriteAttributeString("style", CreateLineStyle(lineColor, lineWidth, penStyle));
      if (_matrix != Matrix3x2.Identity)
        _doc.WriteAttributeString("transform", GetHTMLMatrix());
      _doc.WriteEndElement();
    }

    /// <summary>
    /// Outline only: the stroke comes from the pen, and a transparent fill keeps the interior
    /// unpainted.
    /// </summary>
    protected override void InternalDrawRectangle(Rect bounds, Color color, double lineWidth, PenStyle penStyle)
    {
      IntDrawRectangle(bounds);
      _doc.WriteAttributeString("style", CreateLineStyle(color, lineWidth, penStyle) + CreateFillStyle(ColorEx.Transparent));
      _doc.WriteEndElement();
    }

    /// <summary>
    /// Stroked path with fill none. The path is cast to read Commands, so it must be a Path from
    /// CreatePath.
    /// </summary>
    protected override void InternalDrawPath(IPath path, Color color, double lineWidth, PenStyle penStyle)
    {
      _doc.WriteStartElement("path");
      _doc.WriteAttributeString("d", string.Join(" ", ((Path)path).Commands));
      _doc.WriteAttributeString("style", CreateLineStyle(color, lineWidth, penStyle) + CreateFillStyle("none"));
      if (_matrix != Matrix3x2.Identity)
        _doc.WriteAttributeString("transform", GetHTMLMatrix());
      _doc.WriteEndElement();
    }

    protected override void InternalDrawEllipse(Rect bounds, Color color, double lineWidth, PenStyle penStyle)
    {
      IntDrawEllipse(bounds);
      _doc.WriteAttributeString("style", CreateLineStyle(color, lineWidth, penStyle) + CreateFillStyle(ColorEx.Transparent));
      _doc.WriteEndElement();
    }

    /// <summary>
    /// Writes a clipPath definition with a fresh id, such as "clipPath_p2_3" for the third clip on
    /// page 2, then opens a g that references it. The g stays open around everything drawn until
    /// InternalRemoveClip closes it, so set and remove calls must pair and nest.
    /// </summary>
    protected override void InternalSetClip(IClipRegion clipRegion)
    {
      _doc.WriteStartElement("clipPath");
      _clipPathOrdinal++;
      string clipPathElementId = string.Format("clipPath_p{0}_{1}", _pageNo, _clipPathOrdinal);
      _doc.WriteAttributeString("id", clipPathElementId);

      if (clipRegion is ClipPathRegion)
      {
        ClipPathRegion clipPathRegion = clipRegion as ClipPathRegion;
        _doc.WriteStartElement("path");
        _doc.WriteAttributeString("d", string.Join(" ", clipPathRegion.Path.Commands));
        if (_matrix != Matrix3x2.Identity)
          _doc.WriteAttributeString("transform", GetHTMLMatrix());
        // Alternate fill mode maps to evenodd; any other mode maps to nonzero.
        _doc.WriteAttributeString("clip-rule", clipPathRegion.Path.PathSink.FillMode == FillMode.Alternate ? "evenodd" : "nonzero");
      }
      else
      {
        // Rect clips reuse IntDrawRectangle, which leaves the rect open for the WriteEndElement
        // below.
        IntDrawRectangle(((ClipRectRegion)clipRegion).Bounds);
      }
      // The first close ends the path or rect, and the second ends the clipPath.
      _doc.WriteEndElement();
      _doc.WriteEndElement();

      _doc.WriteStartElement("g");
      _doc.WriteAttributeString("clip-path", string.Format("url(#{0})", clipPathElementId));
    }

    protected internal override void InternalRemoveClip(IClipRegion clipRegion)
    {
      _doc.WriteEndElement();
    }

    /// <summary>
    /// Saves the image first so its href is known. The ordinal is pre-incremented, so the first
    /// image on a page is 001. preserveAspectRatio none stretches the image to fill dstRect
    /// exactly.
    /// </summary>
    internal override void InternalDrawImage(INativeImage image, Rect dstRect)
    {
      NativeImage img = (NativeImage)image;
      string imgPath = img.Save(_imageFolder, _pageNo, ++_imageOrdinal, _singleFile);

      _doc.WriteStartElement("image");
      _doc.WriteAttributeString("x", ConvertToString(dstRect.X));
      _doc.WriteAttributeString("y", ConvertToString(dstRect.Y));
      _doc.WriteAttributeString("width", ConvertToString(dstRect.Width));
      _doc.WriteAttributeString("height", ConvertToString(dstRect.Height));
      _doc.WriteAttributeString("xlink", "href", null, imgPath);
      _doc.WriteAttributeString("preserveAspectRatio", "none");
      if (_matrix != Matrix3x2.Identity)
        _doc.WriteAttributeString("transform", GetHTMLMatrix());
      _doc.WriteEndElement();
    }

    internal override INativeImage InternalCreateImage(C1Image image)
    {
      return new NativeImage(image);
    }

    internal override INativeImage InternalCreateImage(GrapeCity.Documents.Imaging.GcBitmap image)
    {
      // Bitmaps are converted through the DX context and stored with the Unknown format, whose
      // name NativeImage.Save then uses as the file extension.
      return new NativeImage(GrapeCity.Documents.Imaging.GcBitmapExt.ToImage(image, m_DXGraphics.Context), C1ImageFormat.Unknown);
    }

    public override IClipRegion CreateClipRegion(IPath graphicsPath)
    {
      return new ClipPathRegion(graphicsPath);
    }

    public override IClipRegion CreateClipRegion(Rect bounds)
    {
      return new ClipRectRegion(bounds);
    }

    public override IPath CreatePath()
    {
      return new Path(this);
    }

    /// <summary>
    /// Draws a Wingdings check box as a square of side w = 0.75 × size, with its top 0.9 × size
    /// above the baseline point. For size 16 that is a 12-unit square starting at pt.Y − 14.4. The
    /// pen width grows with weight through integer division by 400, so the weight term changes only
    /// in whole steps.
    /// </summary>
    private void DrawCheck(Point pt, float size, C1FontWeight weight, bool italic, Color color, bool check)
    {
      double x = pt.X;
      double w = size * 0.75;
      double y = pt.Y - size * 0.9;
      double penWidth = w * 0.09 * (0.5 + (int)weight / 400);

      // For italic, a −21° skew about pt is composed into _matrix for the drawing calls below. The
      // saved matrix is restored at the end, so the skew never outlives this glyph.
      Matrix3x2 oldMatrix = _matrix;
      if (italic)
      {
        Matrix3x2 skewMatrix = Matrix3x2.Skew((float)(-21 * Math.PI / 180), 0, new Point2F(pt));
        _matrix = Matrix3x2.Multiply(ref _matrix, ref skewMatrix);
      }

      DrawRectangle(new Rect(x, y, w, w), color, penWidth, DashStyle.Solid);
      if (check)
      {
        using (IPath path = CreatePath())
        {
          using (IPathSink sink = path.Open())
          {
            // The tick is a closed four-point polygon. Its far corner at (x + 1.2w, y − 0.2w)
            // reaches past the box's top-right corner.
            sink.BeginFigure(new Point(x + w * 0.1, y + w * 0.3), FigureBegin.Filled);
            sink.AddLine(new Point(x + w * 0.5, y + w * 0.5));
            sink.AddLine(new Point(x + w * 1.2, y - w * 0.2));
            sink.AddLine(new Point(x + w * 0.5, y + w * 0.8));
            sink.EndFigure(FigureEnd.Closed);

            FillPath(color, path);
          }
        }
      }

      _matrix = oldMatrix;
    }

    /// <summary>
    /// Uses the same box as DrawCheck. When checked, it adds an X of two lines inset 0.3w from each
    /// side, drawn one unit thicker than the box.
    /// </summary>
    private void DrawCross(Point pt, float size, C1FontWeight weight, bool italic, Color color, bool check) // 0xF0FD
    {
      double x = pt.X;
      double w = size * 0.75;
      double y = pt.Y - size * 0.9;
      double penWidth = w * 0.09 * (0.5 + (int)weight / 400);

      Matrix3x2 oldMatrix = _matrix;
      if (italic)
      {
        Matrix3x2 skewMatrix = Matrix3x2.Skew((float)(-21 * Math.PI / 180), 0, new Point2F(pt));
        _matrix = Matrix3x2.Multiply(ref _matrix, ref skewMatrix);
      }

      DrawRectangle(new Rect(x, y, w, w), color, penWidth, DashStyle.Solid);
      if (check)
      {
        penWidth++;
        DrawLine(x + w * 0.3, y + w * 0.3, x + w * 0.7, y + w * 0.7, color, penWidth, DashStyle.Solid);
        DrawLine(x + w * 0.7, y + w * 0.3, x + w * 0.3, y + w * 0.7, color, penWidth, DashStyle.Solid);
      }

      _matrix = oldMatrix;
    }

    /// <summary>
    /// Radio button: a circle of diameter w. When checked, it adds a filled dot of diameter 0.42w
    /// centred in the circle, since 0.29 + 0.42 / 2 = 0.5.
    /// </summary>
    private void DrawRadio(Point pt, float size, C1FontWeight weight, bool italic, Color color, bool check) // 0xF0A1 || 0xF0A4
    {
      double x = pt.X;
      double w = size * 0.75;
      double y = pt.Y - size * 0.9;
      double penWidth = w * 0.09 * (0.5 + (int)weight / 400);

      Matrix3x2 oldMatrix = _matrix;
      if (italic)
      {
        Matrix3x2 skewMatrix = Matrix3x2.Skew((float)(-21 * Math.PI / 180), 0, new Point2F(pt));
        _matrix = Matrix3x2.Multiply(ref _matrix, ref skewMatrix);
      }

      DrawEllipse(new Rect(x, y, w, w), color, penWidth, DashStyle.Solid);
      if (check)
      {
        FillEllipse(color, new Rect(x + w * 0.29, y + w * 0.29, w * 0.42, w * 0.42));
      }

      _matrix = oldMatrix;
    }

    /// <summary>
    /// Writes one SVG text element. With _drawSpecialSymbols set, a single Wingdings character
    /// among five code points is drawn as vector shapes and the method returns early. Any other
    /// text is made XML-safe and written with its style, anchoring and transform.
    /// </summary>
    protected override void DrawText(Point pt, string text, string fontName, float fontSize, C1FontWeight weight, C1FontStretch stretch,
                bool italic, C1TextDecoration decor, Color color, float[] advances, byte[] panose, bool vertical, int bidiLevel, double offset)
    {
      if (_drawSpecialSymbols && fontName.Equals("Wingdings") && text.Length == 1)
      {
        // The glyph width comes from the first advance, or from 0.75 × fontSize when there are no
        // advances.
        float glyphWidth = advances != null && advances.Length > 0 ? advances[0] : fontSize * 0.75F;

        switch (text[0])
        {
          case '\uF0FE':
            DrawCheck(pt, glyphWidth, weight, italic, color, true);
            return;
          case '\uF0A8':
            DrawCheck(pt, glyphWidth, weight, italic, color, false);
            return;
          case '\uF0FD':
            DrawCross(pt, glyphWidth, weight, italic, color, true);
            return;
          case '\uF0A4':
            DrawRadio(pt, glyphWidth, weight, italic, color, true);
            return;
          case '\uF0A1':
            DrawRadio(pt, glyphWidth, weight, italic, color, false);
            return;
        }
      }

      StringBuilder encodedText = new StringBuilder(text);
      // Edge spaces become no-break spaces so they keep their width when rendered. The replacement
      // is one for one, so encodedText keeps the same length and indices as text.
      if (text.StartsWith(" ") || text.EndsWith(" "))
      {
        int index = 0;
        int len = text.Length - 1;
        // The leading loop stops before the last index and the trailing loop then covers it, so a
        // string of only spaces is fully converted.
        while ((index < len) && (encodedText[index] == ' '))
        {
          encodedText[index++] = '\u00A0';
        }
        index = len;
        while ((index >= 0) && (encodedText[index] == ' '))
        {
          encodedText[index--] = '\u00A0';
        }
      }

      // Walking from the end keeps the positions of not-yet-visited characters valid while
      // removing. This lines up only because the space pass above kept the two strings the same
      // length.
      for (int i = text.Length - 1; i >= 0; i--)
      {
        if (!IsValidXmlChar(text[i]))
        {
          encodedText.Remove(i, 1);
        }
      }

      text = encodedText.ToString();

      _doc.WriteStartElement("text");

      double x = pt.X;
      double y = pt.Y;
      // textLength is offset plus the sum of the advances; with offset 0 and advances 5, 6 and
      // 5.5, it is 16.5.
      double w = offset;

      if (advances != null)
      {
        foreach (float adv in advances)
        {
          double advance = adv;
          w += advance;
        }
      }

      _doc.WriteAttributeString("style", CreateTextStyle(fontName, fontSize, weight, stretch, italic, decor) + CreateFillStyle(color));
      // Bidi level 1 anchors the text at its end, so x marks where the run finishes.
      if (bidiLevel == 1)
        _doc.WriteAttributeString("text-anchor", "end");

      if (vertical)
      {
        _doc.WriteAttributeString("writing-mode", "vertical-rl");
      }

      if (_matrix != Matrix3x2.Identity)
        _doc.WriteAttributeString("transform", GetHTMLMatrix());

      _doc.WriteAttributeString("x", ConvertToString(x));
      _doc.WriteAttributeString("y", ConvertToString(y));
      if (advances != null)
        _doc.WriteAttributeString("textLength", ConvertToString(w));
      // WriteRaw is needed so the &nbsp; entities produced by HtmlEncoding reach the output
      // unescaped. Encoding must stay on this path, because raw text bypasses the writer's own
      // escaping.
      _doc.WriteRaw(HtmlEncoding(text));
      _doc.WriteEndElement();
    }

    /// <summary>
    /// HTML-encodes the text, then turns each pair of spaces into a space plus &amp;nbsp; so inner
    /// runs keep their width. Three spaces become " &amp;nbsp; " and four become " &amp;nbsp;
    /// &amp;nbsp;".
    /// </summary>
    internal static string HtmlEncoding(string text)
    {
      return WebUtility.HtmlEncode(text)
        .Replace("  ", " &nbsp;");
    }

    public override void FillRectangle(Color color, Rect bounds)
    {
      IntDrawRectangle(bounds);
      _doc.WriteAttributeString("style", CreateFillStyle(color));
      _doc.WriteEndElement();
    }

    /// <summary>
    /// A solid brush becomes a plain fill colour. Other brushes get a defs block written before the
    /// rect and, when a definition id comes back, fill=url(#id). A brush without a definition
    /// leaves the rect with no fill attribute.
    /// </summary>
    protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
    {
      if (brush is C1SolidBrush)
      {
        FillRectangle(((C1SolidBrush)brush).Color, bounds);
      }
      else
      {
        string id = AddBrushDefinition(brush, bounds);
        IntDrawRectangle(bounds);
        if (id != null)
          _doc.WriteAttributeString("fill", string.Format("url(#{0})", id));
        _doc.WriteEndElement();
      }
    }

    public override void FillEllipse(Color color, Rect bounds)
    {
      IntDrawEllipse(bounds);
      _doc.WriteAttributeString("style", CreateFillStyle(color));
      _doc.WriteEndElement();
    }

    protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
    {
      if (brush is C1SolidBrush)
      {
        FillEllipse(((C1SolidBrush)brush).Color, bounds);
      }
      else
      {
        string id = AddBrushDefinition(brush, bounds);
        IntDrawEllipse(bounds);
        if (id != null)
          _doc.WriteAttributeString("fill", string.Format("url(#{0})", id));
        _doc.WriteEndElement();
      }
    }

    /// <summary>
    /// Filled path with the current transform. The path is cast, so it must come from CreatePath.
    /// </summary>
    public override void FillPath(Color color, IPath path)
    {
      _doc.WriteStartElement("path");
      _doc.WriteAttributeString("d", string.Join(" ", ((Path)path).Commands));
      _doc.WriteAttributeString("style", CreateFillStyle(color));
      if (_matrix != Matrix3x2.Identity)
        _doc.WriteAttributeString("transform", GetHTMLMatrix());
      _doc.WriteEndElement();
    }

    /// <summary>
    /// Uses the AddBrushDefinition overload without bounds, so only gradient definitions apply
    /// here, never the image pattern.
    /// </summary>
    protected override void InternalFillPath(C1Brush brush, IPath path)
    {
      _doc.WriteStartElement("path");
      _doc.WriteAttributeString("d", string.Join(" ", ((Path)path).Commands));
      string id = AddBrushDefinition(brush);
      if (id != null)
        _doc.WriteAttributeString("fill", string.Format("url(#{0})", id));
      if (_matrix != Matrix3x2.Identity)
        _doc.WriteAttributeString("transform", GetHTMLMatrix());
      _doc.WriteEndElement();
    }

    #region Ext

    /// <summary>
    /// Converts between the WPF double matrix and the float Matrix3x2 held in _matrix, mapping M31
    /// and M32 to OffsetX and OffsetY. On set, values pass through float, so any precision beyond
    /// float is lost.
    /// </summary>
    public override System.Windows.Media.Matrix Transform
    {
      get
      {
        Matrix3x2 m = _matrix;
        return new System.Windows.Media.Matrix((double)m.M11, (double)m.M12, (double)m.M21, (double)m.M22, (double)m.M31, (double)m.M32);
      }
      set
      {
        Matrix3x2 m = new Matrix3x2((float)value.M11, (float)value.M12,
          (float)value.M21, (float)value.M22,
          (float)value.OffsetX, (float)value.OffsetY);
        _matrix = m;
      }
    }

    /// <summary>
    /// Places an invisible rect with the bookmark as its id, giving the page a target element. The
    /// page number is recorded only the first time a name is seen.
    /// </summary>
    public override void WriteBookmark(string bookmark, Rect bounds)
    {
      IntDrawRectangle(bounds);
      _doc.WriteAttributeString("style", CreateFillStyle(ColorEx.Transparent));
      _doc.WriteAttributeString("id", bookmark);
      _doc.WriteEndElement();

      if (!_bookmarks.ContainsKey(bookmark))
        _bookmarks.Add(bookmark, _pageNo);
    }

    /// <summary>
    /// Nothing is written here. The chosen URL and bounds are queued, and WriteLinks writes them
    /// later.
    /// </summary>
    public override void WriteHyperlink(C1Hyperlink hyperlink, Rect bounds)
    {
      string url = null;
      // The cases are tried in order: a document action's own encoding, then a navigate call for a
      // bookmark or for a 1-based page ("page1" for PageIndex 0), then a file name. Any other
      // target queues a null URL. The javascript URLs need a navigate function in the surrounding
      // page.
      if (hyperlink.LinkTarget.DocumentAction != null)
        url = hyperlink.LinkTarget.Encode();
      else if (hyperlink.LinkTarget is C1LinkTarget)
        url = string.Format("javascript:navigate('{0}')", EncodeScriptString(((C1LinkTarget)hyperlink.LinkTarget).Bookmark));
      else if (hyperlink.LinkTarget is C1LinkTargetPage)
        url = string.Format("javascript:navigate('page{0}')", ((C1LinkTargetPage)hyperlink.LinkTarget).PageIndex + 1);
      else if (hyperlink.LinkTarget is C1LinkTargetFile)
        url = ((C1LinkTargetFile)hyperlink.LinkTarget).FileName;
      _links.Add(new object[] { url, bounds });
    }

    private static string EncodeScriptString(string value)
    {
      if (string.IsNullOrEmpty(value))
        return string.Empty;
      StringBuilder sb = new StringBuilder(value.Length);
      foreach (char ch in value)
      {
        if ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') || ch == '_' || ch == '-' || ch == '.')
          sb.Append(ch);
        else
          sb.Append("\\u").Append(((int)ch).ToString("X4", CultureInfo.InvariantCulture));
      }
      return sb.ToString();
    }

    /// <summary>
    /// Decides per run between real text and glyph outlines. Outlines are used when SVG glyphs are
    /// requested or UsePath says so. Otherwise a substitute font is looked up, and the run is
    /// written as text only if the substitute's glyph indices match the run exactly.
    /// </summary>
    internal override void DrawGlyphs(Font font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, System.Drawing.Color color, System.Numerics.Matrix3x2 matrix)
    {
      Matrix3x2 savedMatrix = _matrix;
      float[] advances;
      string text;
      Point pt;
      float fontSize;
      // When _svgGlyphs is true, short-circuiting skips UsePath, so its out values are relied on
      // only in the else branch.
      if (_svgGlyphs ||
        UsePath(font, glyphAdvances, glyphUtf16, length, matrix, out advances, out text, out pt, out fontSize))
      {
        base.DrawGlyphs(font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
      }
      else
      {
        bool bold, italic;
        FontSubSet fss = GetFontSubSet(font, out bold, out italic);
        if (IsText(fss, text, glyphs))
        {
          // Falls back to the family class name when the substitute has no family name.
          string fontFamily = string.IsNullOrEmpty(fss.FontFamilyName) ? font.FamilyClass.ToString() : fss.FontFamilyName;
          C1FontWeight weight = bold ? C1FontWeight.Bold : C1FontWeight.Normal;
          C1FontStretch stretch = C1FontStretch.Normal;
          C1TextDecoration decor = C1TextDecoration.None;
          byte[] panose = fss.Panose;

          DrawText(pt, text, fontFamily, fontSize, weight, stretch, italic, decor, Color.FromArgb(color.A, color.R, color.G, color.B), advances, panose, false, 0, 0);
        }
        else
        {
          base.DrawGlyphs(font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);

          // Records the font so later runs skip the lookup. UsePath returns early for names
          // already listed, so this Add is not reached twice for the same name.
          if (font.FullFontName != null)
            _ignoredFont.Add(font.FullFontName, text.Length);
        }
      }
      // Restores the transform held on entry, so nothing set while drawing this run affects later
      // elements.
      _matrix = savedMatrix;
    }

    /// <summary>
    /// CFF counterpart of the method above. The family name is taken from the substitute as it is,
    /// and failing runs are not added to _ignoredFont.
    /// </summary>
    internal override void DrawGlyphs(CffTable font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, System.Drawing.Color color, System.Numerics.Matrix3x2 matrix)
    {
      Matrix3x2 savedMatrix = _matrix;
      float[] advances;
      string text;
      Point pt;
      float fontSize;
      if (_svgGlyphs ||
        UsePath(font, glyphAdvances, glyphUtf16, length, matrix, out advances, out text, out pt, out fontSize))
      {
        base.DrawGlyphs(font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
      }
      else
      {
        bool bold, italic;
        FontSubSet fss = GetFontSubSet(font, out bold, out italic);

        if (IsText(fss, text, glyphs))
        {
          string fontFamily = fss.FontFamilyName;
          C1FontWeight weight = bold ? C1FontWeight.Bold : C1FontWeight.Normal;
          C1FontStretch stretch = C1FontStretch.Normal;
          C1TextDecoration decor = C1TextDecoration.None;
          byte[] panose = fss.Panose;

          DrawText(pt, text, fontFamily, fontSize, weight, stretch, italic, decor, Color.FromArgb(color.A, color.R, color.G, color.B), advances, panose, false, 0, 0);
        }
        else
        {
          base.DrawGlyphs(font, glyphs, glyphAdvances, glyphUtf16, length, color, matrix);
        }
      }
      _matrix = savedMatrix;
    }

    /// <summary>
    /// Vertical text. fontSize starts at 0 because UsePath may not run; in that case the outline
    /// offset below is zero.
    /// </summary>
    internal override void DrawVertGlyphs(Font font, ushort[] glyphs, float[] glyphAdvances,
                                float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, System.Drawing.Color color, System.Numerics.Matrix3x2 matrix)
    {
      Matrix3x2 savedMatrix = _matrix;
      float[] advances;
      string text;
      Point pt;
      float fontSize = 0;
      if (_svgGlyphs ||
        UsePath(font, glyphAdvances, glyphUtf16, length, matrix, out advances, out text, out pt, out fontSize))
      {
        // Before base drawing, shifts the outline origin left by half the font size and down by
        // the full size; for size 12 that is −6 in x and +12 in y.
        matrix.M31 -= fontSize / 2;
        matrix.M32 += fontSize;
        base.DrawVertGlyphs(font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
      }
      else
      {
        bool bold, italic;
        FontSubSet fss = GetFontSubSet(font, out bold, out italic);
        // Metrics are looked up for vertical layout.
        if (IsText(fss, text, glyphs, true))
        {
          string fontFamily = string.IsNullOrEmpty(fss.FontFamilyName) ? font.FamilyClass.ToString() : fss.FontFamilyName;
          C1FontWeight weight = bold ? C1FontWeight.Bold : C1FontWeight.Normal;
          C1FontStretch stretch = C1FontStretch.Normal;
          C1TextDecoration decor = C1TextDecoration.None;
          byte[] panose = fss.Panose;

          DrawText(pt, text, fontFamily, fontSize, weight, stretch, italic, decor, Color.FromArgb(color.A, color.R, color.G, color.B), advances, panose, true, 0, 0);
        }
        else
        {
          base.DrawVertGlyphs(font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
        }
      }
      _matrix = savedMatrix;
    }


    internal override void DrawVertGlyphs(CffTable font, ushort[] glyphs, float[] glyphAdvances,
                              float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, System.Drawing.Color color, System.Numerics.Matrix3x2 matrix)
    {
      Matrix3x2 savedMatrix = _matrix;
      float[] advances;
      string text;
      Point pt;
      float fontSize = 0;
      // CFF vertical runs longer than one glyph always go to outlines. Because that check
      // short-circuits UsePath, fontSize stays 0 and the offset below is zero.
      if (_svgGlyphs || length > 1 ||
        UsePath(font, glyphAdvances, glyphUtf16, length, matrix, out advances, out text, out pt, out fontSize))
      {
        matrix.M31 -= fontSize / 2;
        matrix.M32 += fontSize;
        base.DrawVertGlyphs(font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
      }
      else
      {
        bool bold, italic;
        FontSubSet fss = GetFontSubSet(font, out bold, out italic);
        if (IsText(fss, text, glyphs, true))
        {
          string fontFamily = fss.FontFamilyName;
          C1FontWeight weight = bold ? C1FontWeight.Bold : C1FontWeight.Normal;
          C1FontStretch stretch = C1FontStretch.Normal;
          C1TextDecoration decor = C1TextDecoration.None;
          byte[] panose = fss.Panose;

          DrawText(pt, text, fontFamily, fontSize, weight, stretch, italic, decor, Color.FromArgb(color.A, color.R, color.G, color.B), advances, panose, true, 0, 0);
        }
        else
        {
          base.DrawVertGlyphs(font, glyphs, glyphAdvances, glyphVx, glyphVy, glyphUtf16, length, color, matrix);
        }
      }
      _matrix = savedMatrix;
    }

    /// <summary>
    /// Finds a substitute font. Embedded font data is tried first, and any exception there falls
    /// back to parsing the name. The style flags start from the font's own properties and can be
    /// set by name suffixes.
    /// </summary>
    private FontSubSet GetFontSubSet(Font font, out bool bold, out bool italic)
    {//find substitute fonts, e.g. HelveticaNeue.ttf -> Arial
      italic = font.FontItalic || font.FontOblique;
      bold = font.FontBold;
      if (font.FontData != null)
      {
        try
        {
          return RawFontSubSet.GetFontSubSet(font.FontData);
        }
        catch
        {
        }
      }

      if (string.IsNullOrEmpty(font.FullFontName))
        return null;

      string fontName = font.FullFontName.Trim();
      // unzip "AASNIP+Times-New-Roman,Italic" or "AAABCD+Arial" or "AAABCD+Century-Gothic"
      int plus = fontName.IndexOf('+');
      if (plus >= 0 && plus <= (fontName.Length - 5))
        fontName = fontName.Substring(plus + 1);

      // An "italic" suffix is cut together with one extra character for the separator:
      // "Times-New-Roman,Italic" becomes "Times-New-Roman" with italic set.
      if (fontName.ToLower().EndsWith("italic"))
      {
        fontName = fontName.Substring(0, fontName.Length - 7).TrimEnd(' ', '-');
        italic = true;
      }

      // A bold suffix is cut and the separator trimmed afterwards: "Arial-Bold" becomes "Arial"
      // with bold set.
      if (fontName.ToLower().EndsWith("bold"))
      {
        fontName = fontName.Substring(0, fontName.Length - 4).TrimEnd(' ', '-');
        bold = true;
      }

      return FontSubSet.GetFontSubSet(fontName, bold, italic);
    }

    /// <summary>
    /// CFF fonts carry no style flags here, so style comes from the name and from ItalicAngle.
    /// </summary>
    private FontSubSet GetFontSubSet(CffTable font, out bool bold, out bool italic)
    {//find substitute fonts, e.g. HelveticaNeue.ttf -> Arial
      bold = italic = false;
      string fontName = font.FontName;

      // unzip "AASNIP+Gotham-Light"
      int plus = fontName.IndexOf('+');
      if (plus >= 0 && plus <= (fontName.Length - 5))
        fontName = fontName.Substring(plus + 1);
      // Names of five or more characters that are mostly digits give no substitute. "F12345" has 5
      // digits out of 6, so it returns null.
      if (fontName.Length >= 5)
      {
        int nums = 0;
        for (int i = 0; i < fontName.Length; i++)
        {
          if (Char.IsDigit(fontName, i))
            nums++;
        }
        if (nums > fontName.Length / 2)
          return null;
      }

      // Keeps only the family part before the first dash, so "Gotham-Light" is looked up as
      // "Gotham". The style checks below use the full name, including the style part.
      string fullLower = fontName.ToLower();
      int pos = fontName.IndexOf('-');
      if (pos >= 0)
        fontName = fontName.Substring(0, pos);

      string nameLower = fontName.ToLower();
      // Italic when ItalicAngle exceeds 20, or when the full name mentions italic or oblique.
      italic = font.ItalicAngle > 20 || fullLower.Contains("italic") || fullLower.Contains("oblique");
      bold = fullLower.Contains("bold");

      FontSubSet fss = FontSubSet.GetFontSubSet(fontName, bold, italic);
      if (fss == null)
        return null;
      // The substitute is kept only if its family name appears in the requested family, which
      // rejects an unrelated fallback. MyriadPro keeps whatever was found, and ProximaNova is
      // looked up again as Verdana.
      if (!nameLower.Contains(fss.FontFamilyName.ToLower()) && fontName != "MyriadPro")
      {
        if(fontName == "ProximaNova")
        {
          fss = FontSubSet.GetFontSubSet("Verdana", bold, italic);
        }
        else
        {
          return null;
        }
      }

      return fss;
    }

    /// <summary>
    /// Accepts the run as text only if every character has metrics in the substitute and its glyph
    /// index equals the run's glyph at the same position. Comparison is one char per glyph, so
    /// glyphs must be at least as long as text. A null substitute means no match.
    /// </summary>
    private bool IsText(FontSubSet fss, string text, ushort[] glyphs, bool vertical = false)
    {
      if (fss == null)
        return false;

      for (int i = 0; i < text.Length; i++)
      {
        GlyphMetrics metrics = fss.GetMetrics(text[i], vertical);
        if (metrics.IsEmpty)
          return false;
        if (metrics.Index != glyphs[i])
          return false;
      }

      return true;
    }

    /// <summary>
    /// Returns true when the run must be drawn as glyph outlines, and always fills the text-drawing
    /// inputs first. pt is the matrix translation, fontSize is |M22|, and each advance is scaled by
    /// M11: with M11 = 0.012, a 1000-unit advance becomes 12.
    /// </summary>
    private bool UsePath(object font, float[] glyphAdvances, string[] glyphUtf16, int length, System.Numerics.Matrix3x2 matrix,
                          out float[] advances, out string text, out Point pt, out float fontSize)
    {
      pt = new Point(matrix.M31, matrix.M32);
      fontSize = Math.Abs(matrix.M22);
      float w = 0;

      advances = new float[length];
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < length; i++)
      {
        sb.Append(glyphUtf16[i]);
        advances[i] = matrix.M11 * glyphAdvances[i];
        w += advances[i];
      }
      text = sb.ToString();

      // Empty text and mostly right-to-left text are left to outlines.
      if (text.Length == 0 || IsRightToLeft(text))
        return true;

      // Only Font objects get these checks; CffTable fonts go straight to the matrix tests.
      if (font is Font)
      {
        if (_ignoredFont.ContainsKey(((Font)font).FullFontName ?? string.Empty))
          return true;

        FontFamilyClass familyClass = ((Font)font).FamilyClass;
        if (familyClass == FontFamilyClass.NoClassification || familyClass == FontFamilyClass.Symbolic)
          return true;

        switch (((Font)font).FontFamilyName)
        {
          case "EUDC":
            return true;
          case "":
          case null:
            // A font with no family name is drawn as outlines unless it carries font data.
            return ((Font)font).FontData == null;
        }
      }

      // magic numbers below
      if (matrix.M12 != 0 || matrix.M21 != 0)
        return true;

      // Rotation or skew, meaning a nonzero M12 or M21 as checked just above, forces outlines. So
      // does a matrix that flips both axes.
      if (matrix.M11 < 0 && matrix.M22 < 0)
        return true;

      return false;
    }

    /// <summary>
    /// Covers the Arabic block and the two Arabic presentation-form ranges.
    /// </summary>
    private static bool IsArabicChar(char ch)
    {
      if ((ch >= '\u0600' && ch <= '\u06FF')
          || (ch >= '\uFB50' && ch <= '\uFDFF')
          || (ch >= '\uFE70' && ch <= '\uFEFE'))
        return true;
      return false;
    }

    private static bool IsRightToLeft(char ch)
    {
      if (ch >= '\u0590' && ch <= '\u05FF')
        return true;
      if (IsArabicChar(ch))
        return true;
      return false;
    }

    /// <summary>
    /// When the text is longer than one character, a leading LRE (U+202A) forces left-to-right and
    /// a leading RLE (U+202B) forces right-to-left. Otherwise more than half the characters must be
    /// Hebrew or Arabic: 3 of 5 gives true, while 2 of 4 gives false.
    /// </summary>
    private static bool IsRightToLeft(string text)
    {
      if (string.IsNullOrEmpty(text)) return false;
      int num = 0;
      if (text.Length > 1 && text[0] == '\u202A')
        return false;
      if (text.Length > 1 && text[0] == '\u202B')
        return true;
      for (int i = 0; i < text.Length; ++i)
      {
        if (IsRightToLeft(text[i]))
          ++num;
      }
      return num > text.Length / 2;
    }

    /// <summary>
    /// Opens a rect with position, size and transform but leaves it open. Each caller adds its own
    /// style, fill or id and must call WriteEndElement.
    /// </summary>
    private void IntDrawRectangle(Rect bounds)
    {
      _doc.WriteStartElement("rect");
      _doc.WriteAttributeString("x", ConvertToString(bounds.Left));
      _doc.WriteAttributeString("y", ConvertToString(bounds.Top));
      _doc.WriteAttributeString("width", ConvertToString(bounds.Width));
      _doc.WriteAttributeString("height", ConvertToString(bounds.Height));
      if (_matrix != Matrix3x2.Identity)
        _doc.WriteAttributeString("transform", GetHTMLMatrix());
    }

    /// <summary>
    /// Opens an ellipse and leaves it open for the caller. Centre and radii are rounded to whole
    /// units by Math.Round's default round-half-to-even rule: bounds 0 to 5 wide give cx 2 and rx
    /// 2.
    /// </summary>
    private void IntDrawEllipse(Rect bounds)
    {
      _doc.WriteStartElement("ellipse");
      double cx = Math.Round((bounds.Right + bounds.Left) / 2);
      double cy = Math.Round((bounds.Bottom + bounds.Top) / 2);
      double rx = Math.Round((bounds.Right - bounds.Left) / 2);
      double ry = Math.Round((bounds.Bottom - bounds.Top) / 2);

      _doc.WriteAttributeString("cx", ConvertToString(cx));
      _doc.WriteAttributeString("cy", ConvertToString(cy));
      _doc.WriteAttributeString("rx", ConvertToString(rx));
      _doc.WriteAttributeString("ry", ConvertToString(ry));
      if (_matrix != Matrix3x2.Identity)
        _doc.WriteAttributeString("transform", GetHTMLMatrix());
    }

    /// <summary>
    /// A linear brush whose two colours are equal, with non-empty bounds, becomes a pattern holding
    /// an image rendered at 96 dpi at the size of bounds. That image is saved like any other, so it
    /// uses an image ordinal and, outside single-file mode, a file. Everything else goes to the
    /// gradient form.
    /// </summary>
    private string AddBrushDefinition(C1Brush brush, Rect bounds)
    {
      // hack: simulate gradient via image
      if (!bounds.IsEmpty && brush is C1LinearBrush && ((C1LinearBrush)brush).Color1 == ((C1LinearBrush)brush).Color2)
      {
        _defOrdinal++;
        string id = string.Format("def_p{0}_{1}", _pageNo, _defOrdinal);
        _doc.WriteStartElement("defs");
        _doc.WriteStartElement("pattern");
        _doc.WriteAttributeString("id", id);
        _doc.WriteAttributeString("patternUnits", "userSpaceOnUse");
        _doc.WriteAttributeString("width", ConvertToString(bounds.Width));
        _doc.WriteAttributeString("height", ConvertToString(bounds.Height));
        using (C1Image img = GetBrushImage(brush, new Point(96.0d, 96.0d), new Size(bounds.Width, bounds.Height)))
        using (NativeImage nimg = new NativeImage(img))
        {
          InternalDrawImage(nimg, bounds);
        }
        _doc.WriteEndElement();
        _doc.WriteEndElement();
        return id;
      }

      return AddBrushDefinition(brush);
    }

    /// <summary>
    /// Writes a defs block with a linear or radial gradient and returns its id. Any other brush
    /// writes nothing and returns null, which callers treat as no fill. Coordinates and stop
    /// offsets are written as percentages.
    /// </summary>
    private string AddBrushDefinition(C1Brush brush)
    {
      bool isLinear = brush is C1LinearBrush;
      if (!isLinear && !(brush is C1RadialBrush))
        return null;

      string id = null;

      _doc.WriteStartElement("defs");

      GradientStopCollection stops = null;
      if (isLinear)
      {
        C1LinearBrush  linearBrush = brush as C1LinearBrush;
        _doc.WriteStartElement("linearGradient");
        _doc.WriteAttributeString("x1", ConvertToPercents(linearBrush.StartPoint.X));
        _doc.WriteAttributeString("y1", ConvertToPercents(linearBrush.StartPoint.Y));
        _doc.WriteAttributeString("x2", ConvertToPercents(linearBrush.EndPoint.X));
        _doc.WriteAttributeString("y2", ConvertToPercents(linearBrush.EndPoint.Y));
        stops = linearBrush.GradientStops;
      }
      else
      {
        C1RadialBrush radialBrush = brush as C1RadialBrush;
        _doc.WriteStartElement("radialGradient");
        _doc.WriteAttributeString("cx", ConvertToPercents(radialBrush.Center.X));
        _doc.WriteAttributeString("cy", ConvertToPercents(radialBrush.Center.Y));
        stops = radialBrush.GradientStops;
      }

      _defOrdinal++;
      id = string.Format("def_p{0}_{1}", _pageNo, _defOrdinal);
      _doc.WriteAttributeString("id", id);

      if (stops != null)
        foreach (GradientStop stop in stops)
        {
          _doc.WriteStartElement("stop");
          _doc.WriteAttributeString("offset", ConvertToPercents(stop.Position));
          // A transparent stop is written as white with opacity 0.
          if (stop.Color == ColorEx.Transparent)
          {
            _doc.WriteAttributeString("stop-color", "#FFFFFF");
            _doc.WriteAttributeString("stop-opacity", "0");
          }
          else
          {
            _doc.WriteAttributeString("stop-color", GetHtmlColor(stop.Color));
          }
          _doc.WriteEndElement();
        }

      _doc.WriteEndElement();
      _doc.WriteEndElement();
      return id;
    }

    /// <summary>
    /// Builds the stroke CSS. An explicit dash pattern wins over the dash style, and a Solid style
    /// adds no dash array. Opacity is added only for colours that are partly transparent and are
    /// not ColorEx.Transparent.
    /// </summary>
    private string CreateLineStyle(Color color, double width, PenStyle style)
    {
      string s = string.Format("stroke:{0};stroke-width:{1}px;", ColorEx.ColorToHTML(color), ConvertToString(width));
      if (style.DashPattern != null)
      {
        s = s + string.Format("stroke-dasharray:{0};", ConvertPatternToDashArray(style.DashPattern, width));
      }
      else if (style.DashStyle != DashStyle.Solid)
      {
        s = s + string.Format("stroke-dasharray:{0};", ConvertLineStyleToDashArray(style.DashStyle));
      }
      if (style.DashCap == CapStyle.Round)
      {
        s = s + "stroke-linecap:round;";
      }
      else if (style.DashCap == CapStyle.Square)
      {
        s = s + "stroke-linecap:square;";
      }
      // For alpha 128, the opacity is 128 / 255 = 0.50196, written as 0.5.
      if ((color != ColorEx.Transparent) && (color.A < 0xff))
      {
        s = s + string.Format("stroke-opacity:{0};", GetHtmlColorOpacity(color));
      }
      return s;
    }

    /// <summary>
    /// Fill colour, plus fill-opacity for partly transparent colours; ColorEx.Transparent gets no
    /// opacity entry.
    /// </summary>
    private string CreateFillStyle(Color color)
    {
      string s = string.Format("fill:{0};", GetHtmlColor(color));
      if ((color != ColorEx.Transparent) && (color.A < 0xff))
      {
        s += string.Format("fill-opacity:{0};", GetHtmlColorOpacity(color));
      }
      return s;
    }
    /// <summary>
    /// Takes a keyword such as none as the fill value.
    /// </summary>
    private string CreateFillStyle(string name)
    {
      return string.Format("fill:{0};", name);
    }

    /// <summary>
    /// The font family is written without quotes. Weight, stretch, style and decoration are added
    /// only when they differ from their defaults.
    /// </summary>
    private string CreateTextStyle(string fontName, float fontSize, C1FontWeight weight, C1FontStretch stretch, bool italic, C1TextDecoration decor)
    {
      string s = string.Format("font-family:{0};font-size:{1}px;", fontName, ConvertToString(fontSize));
      if (weight != C1FontWeight.Normal)
      {
        s += string.Format("font-weight:{0};", GetHtmlFontWeight(weight));
      }
      if (stretch != C1FontStretch.Normal)
      {
        s += string.Format("font-stretch:{0};", GetHtmlFontStretch(stretch));
      }
      if (italic)
      {
        s += "font-style:italic;";
      }
      if (decor != C1TextDecoration.None)
      {
        s += string.Format("text-decoration:{0};", GetHtmlFontDecoration(decor));
      }
      return s;
    }

    private string GetHtmlColor(Color color)
    {
      return ColorEx.ColorToHTML(color);
    }

    private string GetHtmlColorOpacity(Color color)
    {
      return string.Format(CultureInfo.InvariantCulture, "{0:0.##}", (color.A / 255f));
    }

    /// <summary>
    /// ExtraBold maps to the relative keyword bolder and Light to lighter. Any other weight without
    /// a case comes out normal.
    /// </summary>
    private string GetHtmlFontWeight(C1FontWeight weight)
    {
      switch (weight)
      {
        case C1FontWeight.Bold:
          return "bold";

        case C1FontWeight.ExtraBold:
          return "bolder";

        case C1FontWeight.Light:
          return "lighter";
      }
      return "normal";
    }

    private string GetHtmlFontStretch(C1FontStretch stretch)
    {
      switch (stretch)
      {
        case C1FontStretch.UltraCondensed:
          return "ultra-condensed";

        case C1FontStretch.ExtraCondensed:
          return "extra-condensed";

        case C1FontStretch.Condensed:
          return "condensed";

        case C1FontStretch.SemiCondensed:
          return "semi-condensed";

        case C1FontStretch.SemiExpanded:
          return "semi-expanded";

        case C1FontStretch.Expanded:
          return "expanded";

        case C1FontStretch.ExtraExpanded:
          return "extra-expanded";

        case C1FontStretch.UltraExpanded:
          return "ultra-expanded";
      }
      return "normal";
    }

    private string GetHtmlFontDecoration(C1TextDecoration decor)
    {
      switch (decor)
      {
        case C1TextDecoration.Underline:
          return "underline";

        case C1TextDecoration.Strikeout:
          return "line-through";
      }
      return "none";
    }

    /// <summary>
    /// SVG matrix(a, b, c, d, e, f) takes M11, M12, M21, M22 and then the M31/M32 translation, in
    /// that order.
    /// </summary>
    private string GetHTMLMatrix()
    {
      return string.Format(CultureInfo.InvariantCulture.NumberFormat, "matrix({0}, {1}, {2}, {3}, {4}, {5})",
          ConvertToString(_matrix.M11), ConvertToString(_matrix.M12),
          ConvertToString(_matrix.M21), ConvertToString(_matrix.M22),
          ConvertToString(_matrix.M31), ConvertToString(_matrix.M32));
    }

    /// <summary>
    /// Fixed dash arrays in user units, independent of line width. An unmapped style gives an empty
    /// string.
    /// </summary>
    private string ConvertLineStyleToDashArray(DashStyle style)
    {
      if (style == DashStyle.Dash)
        return "12,4";
      if (style == DashStyle.DashDot)
        return "12,4,4,4";
      if (style == DashStyle.DashDotDot)
        return "12,4,4,4,4,4";
      if (style == DashStyle.Dot)
        return "4,4";
      return "";
    }

    /// <summary>
    /// Scales each pattern entry by the line width, with a floor of 0.5. Pattern 3, 1 at width 2
    /// gives "6,2", and an entry of 0.1 at width 1 gives 0.5.
    /// </summary>
    private string ConvertPatternToDashArray(float[] pattern, double width)
    {
      StringBuilder sb = new StringBuilder();
      foreach (float p in pattern)
      {
        double len = Math.Max(0.5, p * width);
        sb.Append(ConvertToString(len) + ",");
      }
      return sb.ToString().TrimEnd(',');
    }

    /// <summary>
    /// Scales by 100 and appends a percent sign: 0.5 becomes "50%".
    /// </summary>
    private string ConvertToPercents(double value)
    {
      return ConvertToString(value * 100) + "%";
    }
    /// <summary>
    /// Formats with the invariant culture to about five significant digits: decimals grow until
    /// |value| × 10^decimals exceeds 10000. 3.14159 reaches that at 4 decimals and prints "3.1416",
    /// while 12345.6 passes at 0 and prints "12346". Values too small to pass within 10 steps use
    /// default formatting, and zero or NaN give "0".
    /// </summary>
    internal static string ConvertToString(double value)
    {
      if (value == 0 || double.IsNaN(value))
        return "0";

      int decimals = 0;
      double absValue = Math.Abs(value);
      while (decimals < 10)
      {
        if (absValue * Math.Pow(10, decimals) > 10000)
          return value.ToString("0." + new string('#', decimals),
            CultureInfo.InvariantCulture.NumberFormat);
        decimals++;
      }

      return value.ToString(CultureInfo.InvariantCulture.NumberFormat);
    }

    internal static bool IsValidXmlChar(char ch)
    {
      return XmlConvert.IsXmlChar(ch);
    }

    /// <summary>
    /// Keeps only the characters XmlConvert accepts. Null or empty input gives an empty string.
    /// </summary>
    internal static string RemoveInvalidXmlChars(string s)
    {
      if (string.IsNullOrEmpty(s))
      {
        return string.Empty;
      }
      StringBuilder builder = new StringBuilder(s.Length);
      foreach (char ch in s)
      {
        if (IsValidXmlChar(ch))
        {
          builder.Append(ch);
        }
      }
      return builder.ToString();
    }
    #endregion Ext

    #endregion Override
  }
}
