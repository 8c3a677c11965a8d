/*
 * Defines a family of shapes that draw themselves into a given rectangle, copy their settings to
 * one another, and save and load their settings by name. Every shape draws through Draw with the
 * same line color, width, dash style and background brush; triangles and polygons first turn the
 * bounds into a list of points, and arcs and pies work out points on the ellipse from angles.
 * Copying always goes through CreateSame followed by a chain of AssignFrom overrides, in which
 * each level copies only its own fields. Each class has a static props table, returned by
 * GetPropsTable. The serialization methods use that table, so a subclass exposes its own
 * properties and those of its bases by deriving its table from its base class's table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using BELVIVAN.Document.Util;
using System.Windows;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Core;
using Color = System.Windows.Media.Color;


#nullable disable warnings
namespace BELVIVAN.Document
{
  /// <summary>
  /// Represents base class for all shape.
  /// </summary>
  public abstract class ShapeBase : IC1Serializable, ICloneable, INotifyPropertyChanged, ICloneableObject
  {
    #region ShapeBase implementation

    /// <summary>
    /// Returns a new, default instance of the exact runtime shape type. Clone and
    /// ICloneableObject.CreateSame use it, and AssignFrom then fills it in.
    /// </summary>
    internal abstract ShapeBase CreateSame();

    /// <summary>
    /// Each shape draws itself fitted to bounds. A lineStyle of DashStyle.None means no outline is
    /// drawn; the background brush is used for any fill.
    /// </summary>
    internal abstract void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background);

    /// <summary>
    /// Subclasses that add serializable fields override this to return their own static table, so
    /// Serialize and Deserialize see every registered property of the runtime type.
    /// </summary>
    internal virtual IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    /// <summary>
    /// A null brush, and any brush that is neither solid nor gradient, falls through to the final
    /// return and counts as transparent. A gradient counts as opaque as soon as one stop has a
    /// non-transparent color.
    /// </summary>
    internal static bool IsBackgroundTransparent(C1Brush background)
    {
      // C1SolidBrush is most often case
      C1SolidBrush solidBrush = background as C1SolidBrush;
      if (solidBrush != null)
        return ColorEx.IsTransparent(solidBrush.Color);
      // Only reached when the brush is not a solid brush.
      C1GradientBrush gradientBrush = background as C1GradientBrush;
      if (gradientBrush != null)
      {
        foreach(var stop in gradientBrush.GradientStops)
          if (!ColorEx.IsTransparent(stop.Color)) 
            return false;
      }
      return true;
    }

    /// <summary>
    /// Draws a polyline or polygon through points, clipped to bounds. With closed set, the last
    /// point joins back to the first. The outline is drawn only when lineStyle is not None, and the
    /// fill only when the background is not transparent.
    /// </summary>
    internal static void PolygonDraw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background, Point[] points, bool closed)
    {
      // A single point or an empty array gives no segment, so nothing is drawn.
      if (points.Length <= 1) return;
      using (var path = g.CreatePath())
      {
        using (g.SetClip(bounds))
        {
          bool isTransparentBackground = IsBackgroundTransparent(background);
          using (var sink = path.Open())
          {
            // A transparent background makes the figure hollow, so the path is built only for
            // stroking.
            sink.BeginFigure(points[0], isTransparentBackground ? FigureBegin.Hollow : FigureBegin.Filled);
            for (int i = 1; i < points.Length; i++)
              sink.AddLine(points[i]);
            sink.EndFigure(closed ? FigureEnd.Closed : FigureEnd.Open);
            sink.Close();
          }
          if (lineStyle != DashStyle.None)
            g.DrawPath(path, lineColor, lineWidthPx, lineStyle);
          // The fill clips to the path's own region and then fills the whole bounds rectangle with
          // the brush, so the brush covers the bounds and the clip cuts it to the polygon. The
          // fill is painted after the outline.
          if (!isTransparentBackground)
            using (g.SetClip(g.CreateClipRegion(path))) g.FillRectangle(background, bounds);
        }
      }
    }

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="propertyName">Name of property which value changes.</param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      // The handler is read twice; with no subscribers nothing is raised.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion ShapeBase implementation

    #region static

    /// <summary>
    /// Keeps dst pointing at a shape equal to src while keeping pceh subscribed to whatever
    /// instance dst holds. If dst is null it becomes a subscribed clone. If src is null, dst is
    /// unsubscribed and cleared. If both have the same ShapeType, dst is updated in place, so the
    /// instance and its subscription stay the same. Otherwise the old instance is unsubscribed and
    /// replaced by a subscribed clone.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void Assign(ref ShapeBase dst, ShapeBase src, PropertyChangedEventHandler pceh)
    {
      if (dst == null)
      {
        if (src == null) return;
        dst = src.Clone();
        dst.PropertyChanged += pceh;
        return;
      }
      if (src == null)
      {
        dst.PropertyChanged -= pceh;
        dst = null;
        return;
      }
      // Same type: AssignFrom copies values without replacing the object, so the existing handler
      // stays attached.
      if (dst.ShapeType == src.ShapeType)
      {
        dst.AssignFrom(src);
        return;
      }
      // Different types can't copy into each other, so the old instance is detached before it is
      // dropped.
      dst.PropertyChanged -= pceh;
      dst = src.Clone();
      dst.PropertyChanged += pceh;
    }
    
    /// <summary>
    /// Creates new shape.
    /// </summary>
    /// <param name="shapeType">Shape type.</param>
    /// <returns>Created shape.</returns>
    public static ShapeBase CreateShape(ShapeType shapeType)
    {
      // Maps each ShapeType to a new default shape. ShapeType.None gives null, and any value not
      // listed here falls through to the ArgumentException.
      switch (shapeType)
      {
        case ShapeType.Arc:
          return new ArcShape();
        case ShapeType.Ellipse:
          return new EllipseShape();
        case ShapeType.IsoscelesTriangle:
          return new IsoscelesTriangleShape();
        case ShapeType.Line:
          return new LineShape();
        case ShapeType.Pie:
          return new PieShape();
        case ShapeType.Polygon:
          return new PolygonShape();
        case ShapeType.Rectangle:
          return new RectangleShape();
        case ShapeType.RightTriangle:
          return new RightTriangleShape();
        case ShapeType.None:
          return null;
      }
      throw new ArgumentException();
    }
    /// <summary>
    /// Assign all public properties of shape.
    /// </summary>
    public virtual void AssignFrom(ShapeBase source)
    {
    }
    #endregion static

    #region ICloneable

    /// <summary>
    /// Creates new instance of ShapeBase and copying of it into.
    /// </summary>
    /// <returns>ShapeBase.</returns>
    public ShapeBase Clone()
    {
      // The new instance is made by the type-specific CreateSame, so a Clone of an ArcShape is an
      // ArcShape. PropertyChanged subscribers are not copied, because the new object starts with
      // an empty event.
      ShapeBase result = CreateSame();
      result.AssignFrom(this);
      return result;
    }

    /// <summary>
    /// Creates new instance of ShapeBase and copying of it into.
    /// </summary>
    /// <returns>ShapeBase.</returns>
    object ICloneable.Clone()
    {
      return this.Clone();
    }
    #endregion ICloneable

    #region IC1Serializable

    /// <summary>
    /// Writing and reading are driven by the runtime type's props table, so subclasses need not
    /// override these methods.
    /// </summary>
    void IC1Serializable.Serialize(C1WriterBase writer)
    {
      this.GetPropsTable().Serialize(writer, this);
    }

    void IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      this.GetPropsTable().Deserialize(reader, this);
    }

    /// <summary>
    /// Left empty: the props table handles every property read.
    /// </summary>
    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }

    #endregion IC1Serializable

    #region ICloneableObject

    /// <summary>
    /// Non-generic entry points used through ICloneableObject. AssignFrom casts source, so a
    /// non-ShapeBase argument throws InvalidCastException.
    /// </summary>
    object ICloneableObject.CreateSame()
    {
      return CreateSame();
    }

    void ICloneableObject.AssignFrom(object source)
    {
      AssignFrom((ShapeBase)source);
    }
    #endregion ICloneableObject

    /// <summary>
    /// Gets type of shape.
    /// </summary>
    [Browsable(false)]
    public abstract ShapeType ShapeType { get; }

    /// <summary>
    /// The table used by shapes that don't override GetPropsTable, such as RectangleShape and
    /// EllipseShape. Its class registers no properties of its own.
    /// </summary>
    private static PropsTable<ShapeBase> s_PropsTable = new PropsTable<ShapeBase>();

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    internal class PropsTable<T>
        : C1PropsTable<T>
        where T : ShapeBase
    {
    }
  }

  #region LineShapeBase
  /// <summary>
  /// Represents base class for line shapes.
  /// </summary>
  public abstract class LineShapeBase : ShapeBase
  {
    #region LineShapeBase implementation
    #endregion LineShapeBase implementation
  }
  #endregion LineShapeBase

  #region LineShape

  /// <summary>
  /// Represents the line shape. 
  /// </summary>
  public class LineShape : LineShapeBase
  {
    #region LineShape implementation
    /// <summary>
    /// Passed to the writer as the default value for LineSlant.
    /// </summary>
    internal const LineSlantEnum c_DefLineSlant = LineSlantEnum.NoSlant;
    LineSlantEnum _lineSlant = LineSlantEnum.NoSlant;

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    internal override ShapeBase CreateSame()
    {
      return new LineShape();
    }
    /// <summary>
    /// A line has no fill, so background is ignored, and with DashStyle.None nothing is drawn at
    /// all.
    /// </summary>
    internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
    {
      if (lineStyle == DashStyle.None) return;
      switch (_lineSlant)
      {
        // Up runs from the bottom-left corner to the top-right corner; Down runs from top-left to
        // bottom-right.
        case LineSlantEnum.Up:
          g.DrawLine(bounds.Left, bounds.Bottom, bounds.Right, bounds.Top, lineColor, lineWidthPx, lineStyle);
          break;
        case LineSlantEnum.Down:
          g.DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, lineColor, lineWidthPx, lineStyle);
          break;
        // With no slant, the line lies along the longer side. For example, bounds of 200x20 give a
        // horizontal line on the top edge, and 20x200 gives a vertical line on the left edge. A
        // square falls to the vertical case.
        case LineSlantEnum.NoSlant:
          if (bounds.Width > bounds.Height)
            g.DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Top, lineColor, lineWidthPx, lineStyle);
          else
            g.DrawLine(bounds.Left, bounds.Top, bounds.Left, bounds.Bottom, lineColor, lineWidthPx, lineStyle);
          break;
      }
    }

    /// <summary>
    /// Assigns value of LineShape to current instance.
    /// </summary>
    /// <param name="source">LineShape that need to assign.</param>
    public override void AssignFrom(ShapeBase source)
    {
      // The base call runs first, then only the slant is copied. A source that is not a LineShape
      // leaves the slant unchanged.
      base.AssignFrom(source);
      LineShape src = source as LineShape;
      if (src == null) return;
      this._lineSlant = src._lineSlant;
    }

    #endregion LineShape implementation

    /// <summary>
    /// Gets type of shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.Line; }
    }

    [DefaultValue(LineSlantEnum.NoSlant)]
    public LineSlantEnum LineSlant
    {
      get
      {
        return _lineSlant;
      }
      set
      {
        // Setting the same value raises no PropertyChanged. The same check is used by every
        // property setter in this file.
        if (_lineSlant == value) return;
        _lineSlant = value;
        OnPropertyChanged("LineSlant");
      }
    }

    #region ctors
    /// <summary>
    /// Initializes a new instance of LineShape.
    /// </summary>
    public LineShape()
    {
    }
    /// <summary>
    /// Initializes a new instance of LineShape with slant.
    /// </summary>
    /// <param name="lineSlant">Slant.</param>
    public LineShape(LineSlantEnum lineSlant)
    {
      // Sets the field directly, so no PropertyChanged is raised during construction.
      this._lineSlant = lineSlant;
    }
    #endregion ctors

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    private static PropsTable s_PropsTable = new PropsTable();

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    private class PropsTable
        : ShapeBase.PropsTable<LineShape>
    {
      private const string c_LineSlant = "LineSlant";
      public PropsTable()
      {
        // The field is written under the name "LineSlant", with c_DefLineSlant as the default, and
        // read back directly into the field, bypassing the property setter and its event.
        RegisterProp(c_LineSlant,
          (w, o) => { w.WriteEnum<LineSlantEnum>(c_LineSlant, o._lineSlant, c_DefLineSlant); },
          (r, o) => { o._lineSlant = r.ReadEnum<LineSlantEnum>(); });
      }
    }
  }
  #endregion LineShape

  #region TriangleShapeBase
  /// <summary>
  /// Represents base class for triangle shapes.
  /// </summary>
  public abstract class TriangleShapeBase : ShapeBase
  {
    #region TriangleShapeBase implementation

    /// <summary>
    /// Shared by every triangle-like shape, including PolygonShape. These fields feed the
    /// RotateAndFlip wrapper in Draw.
    /// </summary>
    bool _flipVertical;
    bool _flipHorizontal;
    float _angle;

    /// <summary>
    /// Returns the shape's vertices in the coordinates of bounds.
    /// </summary>
    internal abstract Point[] GetPoints(Rect bounds);

    internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
    {
      Point[] points = GetPoints(bounds);
      // The RotateAndFlip object receives the bounds, the points, both flip flags and the angle.
      // The polygon is drawn while it is alive and it is disposed right after, so everything after
      // the using block draws without it.
      using (var rot = new RotateAndFlip(g, bounds, points, _flipVertical, _flipHorizontal, _angle))
      {
        // Always drawn closed, so the last vertex joins back to the first.
        PolygonDraw(g, bounds, lineColor, lineWidthPx, lineStyle, background, points, true);
      }
    }

    /// <summary>
    /// Gets or sets shape should be flipped vertically.
    /// </summary>
    [DefaultValue(false)]
    public bool FlipVertical
    {
      get
      {
        return _flipVertical;
      }
      set
      {
        if (_flipVertical == value) return;
        _flipVertical = value;
        OnPropertyChanged("FlipVertical");
      }
    }

    /// <summary>
    /// Gets or sets shape should be flipped horizontally.
    /// </summary>
    [DefaultValue(false)]
    public bool FlipHorizontal
    {
      get
      {
        return _flipHorizontal;
      }
      set
      {
        if (_flipHorizontal == value) return;
        _flipHorizontal = value;
        OnPropertyChanged("FlipHorizontal");
      }
    }

    /// <summary>
    /// Gets or sets the rotation angle of shape.
    /// </summary>
    [DefaultValue(0)]
    public float Angle
    {
      get
      {
        return _angle;
      }
      set
      {
        if (_angle == value) return;
        _angle = value;
        OnPropertyChanged("Angle");
      }
    }


    /// <summary>
    /// Triangles share one table, holding the flip and angle properties. PolygonShape overrides
    /// this to add its own.
    /// </summary>
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    /// <summary>
    /// Assigns value to current instance.
    /// </summary>
    /// <param name="source">TriangleShapeBase that need to assign.</param>
    public override void AssignFrom(ShapeBase source)
    {
      // The flips and the angle are copied from any TriangleShapeBase. This means a PolygonShape
      // source also passes them to a triangle.
      base.AssignFrom(source);
      TriangleShapeBase src = source as TriangleShapeBase;
      if (src == null) return;
      this._flipVertical = src._flipVertical;
      this._flipHorizontal = src._flipHorizontal;
      this._angle = src._angle;
    }

    #endregion TriangleShapeBase implementation

    /// <summary>
    /// Both the isosceles and the right triangle use this instance, since neither overrides
    /// GetPropsTable.
    /// </summary>
    private static TrianglePropsTable<TriangleShapeBase> s_PropsTable = new TrianglePropsTable<TriangleShapeBase>();

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    internal class TrianglePropsTable<T>
        : ShapeBase.PropsTable<T>
        where T : TriangleShapeBase
    {
      private const string c_FlipVert = "FlipVertical";
      private const string c_FlipHorz = "FlipHorizontal";
      private const string c_Angle = "Angle";

      public TrianglePropsTable()
      {
        // Both flags default to false and the angle defaults to 0, matching the field defaults.
        RegisterProp(c_FlipVert,
          (w, o) => { w.WriteBool(c_FlipVert, o._flipVertical, false); },
          (r, o) => { o._flipVertical = r.ReadBool(); });
        RegisterProp(c_FlipHorz,
          (w, o) => { w.WriteBool(c_FlipHorz, o._flipHorizontal, false); },
          (r, o) => { o._flipHorizontal = r.ReadBool(); });
        RegisterProp(c_Angle,
          (w, o) => { w.WriteFloat(c_Angle, o._angle, 0); },
          (r, o) => { o._angle = r.ReadFloat(); });
      }
    }
  }
  #endregion TriangleShapeBase

  #region IsoscelesTriangleShape
  /// <summary>
  /// Represents the isosceles triangle shape.
  /// </summary>
  public class IsoscelesTriangleShape : TriangleShapeBase
  {
    internal override ShapeBase CreateSame()
    {
      return new IsoscelesTriangleShape();
    }
    /// <summary>
    /// The apex is at the middle of the top edge and the base runs along the bottom edge. For
    /// example, bounds (0,0,100,60) give (0,60), (50,0) and (100,60).
    /// </summary>
    internal override Point[] GetPoints(Rect bounds)
    {
      return new Point[]{
        new Point(bounds.Left, bounds.Bottom),
        new Point(bounds.Left + bounds.Width/2, bounds.Top),
        new Point(bounds.Right, bounds.Bottom)};
    }
    /// <summary>
    /// Gets type of shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.IsoscelesTriangle; }
    }
    #region ctors
    /// <summary>
    /// Initializes a new instance of the IsoscelesTriangleShape class.
    /// </summary>
    public IsoscelesTriangleShape()
    {
    }
    #endregion ctors
  }
  #endregion IsoscelesTriangleShape

  #region PolygonShape
  /// <summary>
  /// Represents the polygon shape .
  /// </summary>
  public class PolygonShape : TriangleShapeBase
  {
    #region PolygonShape implementation

    /// <summary>
    /// Vertices are stored relative to the top-left of the bounds, measured against the reference
    /// size _pointsBounds. _currBounds is the last rectangle passed to GetPoints(bounds), which is
    /// how Draw reaches it.
    /// </summary>
    Point[] _points = new Point[0];
    StretchEnum _editMode;
    Size _pointsBounds;
    Rect _currBounds;

    internal override ShapeBase CreateSame()
    {
      return new PolygonShape();
    }

    /// <summary>
    /// Records bounds as the current bounds before scaling, so GetPoints() uses this rectangle. It
    /// then shifts every scaled point by the top-left corner of bounds.
    /// </summary>
    internal override Point[] GetPoints(Rect bounds)
    {
      _currBounds = bounds;
      List<Point> points = new List<Point>();
      foreach (Point point in GetPoints())
      {
        points.Add(new Point(bounds.Left + point.X, bounds.Top + point.Y));
      }
      return points.ToArray();
    }
    
    /// <summary>
    /// Scales the stored points from the reference size to the current bounds. With EditMode None
    /// the points are used as stored. In any other mode each axis is scaled by current size divided
    /// by reference size. Uniform then uses the average of both factors. For example, reference
    /// 100x50 and current 200x200 give dx=2 and dy=4, and Uniform gives 3 for both.
    /// </summary>
    internal Point[] GetPoints()
    {
      double dx = 1;
      double dy = 1;
      if (_editMode != StretchEnum.None)
      {
        dx = _currBounds.Width / _pointsBounds.Width;
        dy = _currBounds.Height / _pointsBounds.Height;
        if (_editMode == StretchEnum.Uniform)
          dx = dy = (dx + dy) / 2;
      }
      List<Point> points = new List<Point>();
      foreach (Point point in _points)
      {
        points.Add(new Point(point.X * dx, point.Y * dy));
      }

      return points.ToArray();
    }

    /// <summary>
    /// The reference size the stored points were measured against.
    /// </summary>
    internal Size PointsBounds { get { return _pointsBounds; } }

    /// <summary>
    /// Gets type of shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.Polygon; }
    }

    /// <summary>
    /// Assigns value to current instance.
    /// </summary>
    /// <param name="source">PolygonShape that need to assign.</param>
    public override void AssignFrom(ShapeBase source)
    {
      base.AssignFrom(source);
      PolygonShape src = source as PolygonShape;
      if (src == null) return;
      // A fresh array is made, so later changes to either shape's stored array don't reach the
      // other. _currBounds is not copied; it is set on the next draw.
      this._points = new Point[src._points.Length];
      src._points.CopyTo(this._points, 0);
      this._pointsBounds = src._pointsBounds;
      this._editMode = src._editMode;
    }

    /// <summary>
    /// Gets or sets contain points that form the polygon.
    /// </summary>
    public Point[] Points
    {
      // Returns a newly scaled array, not the stored one, so changing its elements does not change
      // the shape.
      get { return GetPoints(); }
      set
      {
        if (_points == value) return;
        _points = value;
        // The new points are taken to be measured against the size of the last drawn bounds. If
        // the shape has never been drawn, that size is zero.
        _pointsBounds = new Size(_currBounds.Width, _currBounds.Height);
        OnPropertyChanged("Points");
      }
    }

    /// <summary>
    /// Gets or sets stretch mode.
    /// </summary>
    [DefaultValue(StretchEnum.None)]
    public StretchEnum EditMode
    {
      get { return _editMode; }
      set
      {
        if (_editMode == value) return;
        // The order matters here. The points are first computed under the old mode, then stored as
        // raw points with the current size as the new reference, and only then is the mode
        // switched. This way the shape keeps its current look at the current bounds.
        _points = GetPoints();
        _pointsBounds =  new Size(_currBounds.Width, _currBounds.Height);
        _editMode = value;
        OnPropertyChanged("EditMode");
      }
    }

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    #endregion PolygonShape implementation

    #region ctors
    /// <summary>
    /// Initializes a new instance of the PolygonShape class.
    /// </summary>
    public PolygonShape()
    {
    }
    #endregion ctors

    /// <summary>
    /// Shared by all polygons. It adds points, the reference size and the edit mode to the triangle
    /// properties.
    /// </summary>
    private static PolygonPropsTable s_PropsTable = new PolygonPropsTable();

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    internal class PolygonPropsTable
        : TrianglePropsTable<PolygonShape>
    {
      private const string c_Points = "Points";
      private const string c_PointsBounds = "PointsBounds";
      private const string c_Stretch = "EditMode";
      public PolygonPropsTable()
      {
        // Points are read into a temporary list and then stored as an array. The reference size
        // and the mode are restored alongside them, so scaling works as it did before saving.
        RegisterProp(c_Points,
          (w, o) => { w.WriteCollection(c_Points, o._points, false, false, false, true); },
          (r, o) => { List<Point> points = new List<Point>(); r.ReadCollection(points, null); o._points = points.ToArray(); });
        RegisterProp(c_PointsBounds,
          (w, o) => { w.WriteSize(c_PointsBounds, o._pointsBounds); },
          (r, o) => { o._pointsBounds = r.ReadSize(); });
        RegisterProp(c_Stretch,
          (w, o) => { w.WriteEnum<StretchEnum>(c_Stretch, o._editMode, StretchEnum.None); },
          (r, o) => { o._editMode = r.ReadEnum<StretchEnum>(); });
      }
    }
  }
  #endregion PolygonShape

  #region RightTriangle
  /// <summary>
  /// Represents the right triangle shape.
  /// </summary>
  public class RightTriangleShape : TriangleShapeBase
  {
    internal override ShapeBase CreateSame()
    {
      return new RightTriangleShape();
    }
    /// <summary>
    /// The right angle sits at the bottom-left corner, with one leg up the left edge and one along
    /// the bottom.
    /// </summary>
    internal override Point[] GetPoints(Rect bounds)
    {
      return new Point[]{
        new Point(bounds.Left, bounds.Bottom),
        new Point(bounds.Left, bounds.Top),
        new Point(bounds.Right, bounds.Bottom)};
    }
    /// <summary>
    /// Gets type of shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.RightTriangle; }
    }
    #region ctors
    /// <summary>
    /// Initializes a new instance of the RightTriangleShape class.
    /// </summary>
    public RightTriangleShape()
    {
    }
    #endregion ctors
  }
  #endregion RightTriangle

  #region RectangleShape
  /// <summary>
  /// Represents the rectangle shape.
  /// </summary>
  /// <seealso cref="EllipseShape"/>
  public class RectangleShape : ShapeBase
  {
    #region RectangleShape implementation
    internal override ShapeBase CreateSame()
    {
      return new RectangleShape();
    }

    /// <summary>
    /// The fill is drawn first for every brush, with no transparency check, and the outline is
    /// drawn over it.
    /// </summary>
    internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
    {
      g.FillRectangle(background, bounds);
      if (lineStyle != DashStyle.None) g.DrawRectangle(bounds, lineColor, lineWidthPx, lineStyle);
    }
    #endregion RectangleShape implementation

    /// <summary>
    /// Gets type of shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.Rectangle; }
    }
  }
  #endregion RectangleShape

  #region EllipseShape
  /// <summary>
  /// Represents the ellipse shape.
  /// </summary>
  public class EllipseShape : RectangleShape
  {
    #region EllipseShape implementation
    /// <summary>
    /// Inherits the plain props table from RectangleShape, as an ellipse has no properties of its
    /// own.
    /// </summary>
    internal override ShapeBase CreateSame()
    {
      return new EllipseShape();
    }

    /// <summary>
    /// The ellipse is inscribed in bounds and drawn in the same order as the rectangle: fill first,
    /// then outline.
    /// </summary>
    internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
    {
      g.FillEllipse(background, bounds);
      if (lineStyle != DashStyle.None) g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
    }
    #endregion EllipseShape implementation

    /// <summary>
    /// Gets type of shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.Ellipse; }
    }
  }
  #endregion EllipseShape

  #region EllipsePartShape

  /// <summary>
  /// Represents the part of Ellipse.
  /// </summary>
  public abstract class EllipsePartShape : EllipseShape
  {
    #region EllipsePartShape implementation
    /// <summary>
    /// The defaults describe a full ellipse: start at 0 degrees and sweep 360. c_DefSweepAngle also
    /// serves as the full-circle modulus in GetPointsByAngle.
    /// </summary>
    private const float c_DefStartAngle = 0;
    private const float c_DefSweepAngle = 360;
    internal float _startAngle = 0;
    internal float _sweepAngle = 360;

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }
    /// <summary>
    /// Builds the arc from the start point, which the caller has already placed, to the point at
    /// startAngle plus sweepAngle. The radii are half the bounds. A positive sweep goes clockwise
    /// and a negative one counterclockwise. Sweeps of 180 degrees or more by absolute value use the
    /// large arc. For example, start 0 and sweep 90 end at angle 90, with a small clockwise arc.
    /// </summary>
    internal static ArcSegment GetArcSegment(Rect bounds, float startAngle, float sweepAngle)
    {
      float endAngle = startAngle + sweepAngle;
      return new ArcSegment()
      {
        Point = GetPointsByAngle(bounds, endAngle),
        Size = new Size(bounds.Width / 2, bounds.Height / 2),
        SweepDirection = sweepAngle > 0 ? SweepDirection.Clockwise : SweepDirection.CounterClockwise,
        RotationAngle = 0,
        ArcSize = Math.Abs(sweepAngle) < 180 ? ArcSize.Small : ArcSize.Large
      };
    }

    /// <summary>
    /// Finds the point on the ellipse inscribed in bounds at the given angle in degrees. Angles are
    /// measured from the positive x-axis, and since y grows downward, 90 degrees is the bottom of
    /// the ellipse.
    /// </summary>
    internal static Point GetPointsByAngle(Rect bounds, float angle)
    {
      // Brings the angle into one turn. For example, -90 becomes -90 + 360 = 270, and 450 becomes
      // 90.
      if (angle < 0)
      {
        angle = angle % c_DefSweepAngle + c_DefSweepAngle;
      }
      else
      {
        angle = angle % c_DefSweepAngle;
      }
      // At 90 and 270 degrees the tangent is undefined, so the bottom-center and top-center points
      // are returned directly.
      if (Math.Abs(angle - 90) < 0.00001)
      {
        double offsetXLoc = bounds.X + bounds.Width / 2;
        double offsetYLoc = bounds.Y + bounds.Height;
        return new Point(offsetXLoc, offsetYLoc);
      }
      if (Math.Abs(angle - 270) < 0.00001)
      {
        double offsetXLoc = bounds.X + bounds.Width / 2;
        double offsetYLoc = bounds.Y;
        return new Point(offsetXLoc, offsetYLoc);
      }
      // a is the x radius and b the y radius in the formula below.
      double a = bounds.Width / 2;
      double b = bounds.Height / 2;

      double powa = Math.Pow(a, 2);
      double powb = Math.Pow(b, 2);
      double tan = Math.Tan(angle * Math.PI / 180);
      // The x offset of the ray y = x·tan meeting the ellipse is x = ab/√(b² + a²tan²). For bounds
      // (0,0,200,100) and 45 degrees: a=100, b=50, tan=1, so x = √(25,000,000/12,500) ≈ 44.72.
      double x = Math.Sqrt(powa * powb / (powb + powa * Math.Pow(tan, 2)));

      // The square root is always positive, so angles pointing left flip it. At 180 degrees x
      // becomes -a, and y stays about 0 because tan is about 0.
      if (angle > 90 && angle < 270)
      {
        x = -x;
      }
      double y = x * tan;
      // Offsets are made relative to the center. The 45 degree example ends at about (144.72,
      // 94.72).
      x += bounds.X + bounds.Width / 2;
      y += bounds.Y + bounds.Height / 2;
      return new Point(x, y);
    }
    /// <summary>
    /// Assigns value to current instance.
    /// </summary>
    /// <param name="source">EllipsePartShape that need to assign.</param>
    public override void AssignFrom(ShapeBase source)
    {
      // Only the two angles are copied, from any EllipsePartShape.
      base.AssignFrom(source);
      EllipsePartShape src = source as EllipsePartShape;
      if (src == null) return;
      this._startAngle = src._startAngle;
      this._sweepAngle = src._sweepAngle;
    }

    #endregion EllipsePartShape implementation

    /// <summary>
    /// Gets or sets the start angle.
    /// </summary>
    [DefaultValue(0f)]
    public float StartAngle
    {
      get
      {
        return _startAngle;
      }
      set
      {
        if (_startAngle == value) return;
        _startAngle = value;
        OnPropertyChanged("StartAngle");
      }
    }

    /// <summary>
    /// Gets or sets the sweep angle.
    /// </summary>
    [DefaultValue(360f)]
    public float SweepAngle
    {
      get
      {
        return _sweepAngle;
      }
      set
      {
        if (_sweepAngle == value) return;
        _sweepAngle = value;
        OnPropertyChanged("SweepAngle");
      }
    }

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    private static PropsTable<EllipsePartShape> s_PropsTable = new PropsTable<EllipsePartShape>();

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    internal class PropsTable<T>
        : ShapeBase.PropsTable<T>
        where T : EllipsePartShape
    {
      private const string c_StartAngle = "StartAngle";
      private const string c_SweepAngle = "SweepAngle";
      public PropsTable()
      {
        // Each angle is written with its own default, 0 for start and 360 for sweep.
        RegisterProp(c_StartAngle,
          (w, o) => { w.WriteFloat(c_StartAngle, o._startAngle, c_DefStartAngle); },
          (r, o) => { o._startAngle = r.ReadFloat(); });
        RegisterProp(c_SweepAngle,
          (w, o) => { w.WriteFloat(c_SweepAngle, o._sweepAngle, c_DefSweepAngle); },
          (r, o) => { o._sweepAngle = r.ReadFloat(); });
      }
    }
  }
  #endregion EllipsePartShape

  #region ArcShape
  /// <summary>
  /// Represents the arc shape.
  /// </summary>
  public class ArcShape : EllipsePartShape
  {
    #region ArcShape implementation

    /// <summary>
    /// Passed to the writer as the default for Closed.
    /// </summary>
    private const bool c_DefClosed = false;
    bool _closed;

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    internal override ShapeBase CreateSame()
    {
      return new ArcShape();
    }

    /// <summary>
    /// A sweep of 360 degrees or more in either direction draws a full ellipse, with no start point
    /// or seam. Anything smaller builds a path with a single arc.
    /// </summary>
    internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
    {
      if (SweepAngle >= 360 || SweepAngle <= -360)
      {
        g.FillEllipse(background, bounds);
        if (lineStyle != DashStyle.None) g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
        return;
      }
      using (var path = g.CreatePath())
      {
        bool isTransparentBackground = IsBackgroundTransparent(background);
        using(var sink = path.Open())
        {
          // The figure starts at the point for StartAngle, and GetArcSegment supplies the end
          // point and direction.
          sink.BeginFigure(GetPointsByAngle(bounds, StartAngle), isTransparentBackground ? FigureBegin.Hollow : FigureBegin.Filled);
          sink.AddArc(GetArcSegment(bounds, StartAngle, SweepAngle));
          // When Closed is set, the arc is closed by a straight chord back to the start point, so
          // it fills as a segment. Otherwise it stays an open curve.
          sink.EndFigure(Closed ? FigureEnd.Closed : FigureEnd.Open);
          sink.Close();
        }
        if (lineStyle != DashStyle.None)
          g.DrawPath(path, lineColor, lineWidthPx, lineStyle);
        // The fill uses the same clip-to-path method as PolygonDraw, but with no clip to bounds
        // first.
        if (!isTransparentBackground)
          using (g.SetClip(g.CreateClipRegion(path))) g.FillRectangle(background, bounds);
      }
    }

    /// <summary>
    /// Assigns value to current instance.
    /// </summary>
    /// <param name="source">ArcShape that need to assign.</param>
    public override void AssignFrom(ShapeBase source)
    {
      base.AssignFrom(source);
      ArcShape src = source as ArcShape;
      if (src == null) return;
      // Copies Closed on top of the angles copied by the base class.
      this._closed = src._closed;
    }

    #endregion ArcShape implementation

    /// <summary>
    /// Gets type of shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.Arc; }
    }

    /// <summary>
    /// Gets or sets closed is true.
    /// </summary>
    [DefaultValue(false)]
    public bool Closed
    {
      get
      {
        return _closed;
      }
      set
      {
        if (_closed == value) return;
        _closed = value;
        OnPropertyChanged("Closed");
      }
    }

    #region ctors
    /// <summary>
    /// Initializes a new instance of the ArcShape class.
    /// </summary>
    public ArcShape()
    {
    }
    #endregion ctors

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    private static PropsTable s_PropsTable = new PropsTable();

    /// <summary>
    /// PropsTable for serializable.
    /// </summary>
    internal class PropsTable
        : EllipsePartShape.PropsTable<ArcShape>
    {
      private const string c_Closed = "Closed";
      public PropsTable()
      {
        // Adds Closed to the inherited start and sweep angle properties.
        RegisterProp(c_Closed,
          (w, o) => { w.WriteBool(c_Closed, o._closed, c_DefClosed); },
          (r, o) => { o._closed = r.ReadBool(); });
      }
    }
  }
  #endregion ArcShape

  #region PieShape
  /// <summary>
  /// Represents the pie shape.
  /// </summary>
  public class PieShape : EllipsePartShape
  {
    #region PieShape implementation

    internal override ShapeBase CreateSame()
    {
      return new PieShape();
    }

    internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
    {
      // The pie's apex is the center of bounds, and every slice edge runs from the arc back to
      // this point.
      Point center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
      Point startPosition = GetPointsByAngle(bounds, StartAngle);
      // A full turn draws the whole ellipse. When an outline is drawn, a single radius runs from
      // the start point to the center.
      if (SweepAngle >= 360 || SweepAngle <= -360)
      {
        g.FillEllipse(background, bounds);
        if (lineStyle != DashStyle.None)
        {
          g.DrawEllipse(bounds, lineColor, lineWidthPx, lineStyle);
          g.DrawLine(startPosition.X, startPosition.Y, center.X, center.Y, lineColor, lineWidthPx, lineStyle);
        }
        return;
      }
      using (var path = g.CreatePath())
      {
        bool isTransparentBackground = IsBackgroundTransparent(background);
        using (var sink = path.Open())
        {
          // The figure runs from the start point along the arc, then in a straight line to the
          // center, and closes back to the start. This makes the wedge outline and the region used
          // for the fill.
          sink.BeginFigure(startPosition, isTransparentBackground ? FigureBegin.Hollow : FigureBegin.Filled);
          sink.AddArc(GetArcSegment(bounds, StartAngle, SweepAngle));
          sink.AddLine(center);
          sink.EndFigure(FigureEnd.Closed);
          sink.Close();
        }
        if (lineStyle != DashStyle.None)
          g.DrawPath(path, lineColor, lineWidthPx, lineStyle);
        // As in ArcShape, the fill is clipped to the wedge's region and then covers bounds.
        if (!isTransparentBackground)
          using (g.SetClip(g.CreateClipRegion(path))) g.FillRectangle(background, bounds);
      }
    }

    #endregion PieShape implementation

    /// <summary>
    /// Gets type of shape.
    /// </summary>
    public override ShapeType ShapeType
    {
      get { return ShapeType.Pie; }
    }

    #region ctors
    /// <summary>
    /// Initializes a new instance of the PieShape class.
    /// </summary>
    public PieShape()
    {
    }
    #endregion ctors
  }
  #endregion PieShape
  }
