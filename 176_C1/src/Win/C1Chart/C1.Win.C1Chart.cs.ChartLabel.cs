/*
 * Places a text label on the chart relative to an anchor point and draws it, with optional
 * rotation and a connecting line. AutoPosition works out the anchor from the attach method: a
 * pixel coordinate, a data coordinate, a data point index, or a data point index with a Y value.
 * Data-based methods use the plot cache of the group chosen in AttachMethodData. It then sizes the
 * label and shifts it along a compass direction by Offset. It stores two connector points, an
 * offset vector and an orientation angle, which Draw and DrawAfterLayoutEvent read, so
 * AutoPosition has to run before either draw call. Property setters call NotifyChanges, which does
 * nothing while the owning chart's batch update count is nonzero and otherwise clears the label
 * collection's arrangement cache.
 */
#nullable disable
using Localization = C1.Util.Localization;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;
using C1.Util;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
    [TypeConverter(typeof(c1ChartTypeConverter))]
    internal class ChartLabel : baseChartRect, IDisposable, iNotifyChanges
    {
    internal AttachMethodEnum m_attachMethod;
    private bool m_connected;
    internal int m_offset;
    internal string m_name;
    /// <summary>
    /// Element 0 is the anchor on the data and element 1 is the anchor moved by the offset; the
    /// connecting line runs between them. AutoPosition resets both to nopoint before recomputing
    /// them.
    /// </summary>
    internal Point[] m_pointConnect = {PointD.nopoint, PointD.nopoint};
    /// <summary>
    /// Set to false when AutoPosition cannot resolve an anchor; both draw methods then draw
    /// nothing.
    /// </summary>
    internal bool m_valid = true;
    internal LabelCompassEnum m_lcompass = LabelCompassEnum.East;
    private AttachMethodData m_attachData = new AttachMethodData();
    private int m_rotationOverride;
    private string m_styleName = string.Empty;
    private void initLabel()
    {
        m_regionCode = 10;
    }
    /// <summary>
    /// The label location minus the offset connector end, saved by AutoPosition so
    /// DrawAfterLayoutEvent can rebuild the connector end after the location has been moved.
    /// </summary>
    private Point m_offsetPoint = Point.Empty;

    /// <summary>
    /// NaN means the label is drawn unrotated through base.Draw; any other value is an angle in
    /// degrees passed to the style's Draw.
    /// </summary>
    private double m_orientationAngle = double.NaN;

    /// <summary>
    /// Leaves the owner null and does not give the attach data an owner; the _chart setter does
    /// both once the label joins a chart.
    /// </summary>
    public ChartLabel()
      : base(null)
    {
      this.initLabel();
    }

    internal ChartLabel(baseChartStyle c1Style, C1Chart chart)
      : base(c1Style, (iChartRect) chart)
    {
      this.initLabel();
      this.m_attachData.setOwner(this);
    }

    /// <summary>
    /// Builds only the shell, with a style derived from the parent style under this label's style
    /// name; fromOther is expected to copy the remaining settings afterwards.
    /// </summary>
    internal ChartLabel createNewChartLabel(C1Chart chart, baseChartStyle parentStyle)
    {
      return new ChartLabel(parentStyle.createNewStyleFromName(this.m_styleName), chart);
    }

    internal void fromOther(ChartLabel other)
    {
      base.fromOther((baseChartRect) other);
      this.m_attachMethod = other.m_attachMethod;
      this.m_attachData.fromOther(other.m_attachData);
      this.m_connected = other.m_connected;
      this.m_offset = other.m_offset;
      // The connector array is copied, not shared. AutoPosition writes into its elements, so each
      // label keeps its own connector points.
      this.m_pointConnect = (Point[]) other.m_pointConnect.Clone();
      this.m_valid = other.m_valid;
      this.m_lcompass = other.m_lcompass;
      this.m_name = other.m_name;
      this.m_styleName = other.m_styleName;
      this.m_rotationOverride = other.m_rotationOverride;
    }

    internal string StyleName
    {
      // An explicit non-empty name wins; otherwise the current style's own name is used, but only
      // when the label has both an owner and a style; otherwise the result is empty.
      get
      {
        string styleName = string.Empty;
        if (this.m_styleName != null && this.m_styleName != string.Empty)
          styleName = this.m_styleName;
        else if (this.m_owner != null && this.m_ChartStyle != null)
          styleName = this.m_ChartStyle.getStyleName();
        return styleName;
      }
      set
      {
        this.m_styleName = value;
      }
    }

    internal C1Chart _chart
    {
      get
      {
        return (C1Chart) this.m_owner;
      }
      // Rebinds the attach data to this label so that it follows the new owner.
      set
      {
        this.m_owner = (iChartRect) value;
        this.m_attachData.setOwner(this);
      }
    }

    internal iPlotCache mCache
    {
      // Returns null when the group index is negative or past the last chart group. AutoPosition
      // then treats every attach method except Coordinate as invalid.
      get
      {
        int groupIndex = this.m_attachData.GroupIndex;
        if (groupIndex >= 0 && groupIndex < this._chart.ChartGroups.Count)
          return this._chart.ChartGroups[groupIndex]._plotCache;
        return (iPlotCache) null;
      }
    }

    internal Point nopoint
    {
      get
      {
        return PointD.nopoint;
      }
    }

    internal PointF nopointf
    {
      get
      {
        return PointD.nopointf;
      }
    }

    internal bool isPoint(Point p)
    {
      return PointD.isPoint(p);
    }

    internal bool isPoint(PointF pf)
    {
      return PointD.isPoint(pf);
    }

    public void Dispose()
    {
      // A second call returns here, because the style was cleared by the first call.
      if (this.m_ChartStyle == null)
        return;
      this.m_ChartStyle.RemoveFromContext();
      this.m_ChartStyle = (baseChartStyle) null;
    }

    [Localization.C1Description("Gets or sets the label name")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public string Name
    {
      // Falls back from the explicit name to the label text, and to ToString when the text is null
      // or empty.
      get
      {
        if (this.m_name != null)
          return this.m_name;
        if (this.m_text == null || this.m_text.Equals(string.Empty))
          return this.ToString();
        return this.m_text;
      }
      set
      {
        this.m_name = value;
      }
    }

    [Localization.C1Description("Gets or sets the attachment data for the label")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public AttachMethodData AttachMethodData
    {
      get
      {
        return this.m_attachData;
      }
      set
      {
        // An equal value is ignored without notifying; a different one is adopted as is and takes
        // this label as its owner.
        if (this.m_attachData.isEqual(value))
          return;
        this.m_attachData = value;
        this.m_attachData.setOwner(this);
        this.NotifyChanges();
      }
    }

    [Localization.C1Description("Gets or sets the label attachment method")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public AttachMethodEnum AttachMethod
    {
      get
      {
        return this.m_attachMethod;
      }
      set
      {
        if (value == this.m_attachMethod)
          return;
        this.m_attachMethod = value;
        this.NotifyChanges();
      }
    }

    [Localization.C1Description("Gets or sets whether a connecting line is drawn to an associated data point")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public bool Connected
    {
      get
      {
        return this.m_connected;
      }
      // Unlike AttachMethod, this setter and the ones below notify even when the value is
      // unchanged.
      set
      {
        this.m_connected = value;
        this.NotifyChanges();
      }
    }

    [Localization.C1Description("Gets or sets the offset distance from an associated data point")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public int Offset
    {
      get
      {
        return this.m_offset;
      }
      set
      {
        this.m_offset = value;
        this.NotifyChanges();
      }
    }

    [Localization.C1Description("Gets or sets the position of the label relative it's specified location")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public LabelCompassEnum Compass
    {
      get
      {
        return this.m_lcompass;
      }
      set
      {
        this.m_lcompass = value;
        this.NotifyChanges();
      }
    }

    public int RotationOverride
    {
      get
      {
        return this.m_rotationOverride;
      }
      set
      {
        this.m_rotationOverride = value;
        this.NotifyChanges();
      }
    }

    public baseChartStyle Style
    {
      get
      {
        return this.m_ChartStyle;
      }
    }

    public override void AutoPosition(Graphics g, Rectangle r)
    {
      // Clearing the connectors and angle first means an early return below never leaves results
      // from the previous layout behind.
      this.m_pointConnect[0] = nopoint;
      this.m_pointConnect[1] = nopoint;
      this.m_orientationAngle = double.NaN;
      // Only Coordinate can be placed without a plot cache.
      if (this.mCache == null && this.m_attachMethod != AttachMethodEnum.Coordinate)
      {
        this.m_valid = false;
      }
      else
      {
        this.m_valid = true;
        switch (this.m_attachMethod)
        {
          case AttachMethodEnum.Coordinate:
            // Attach X and Y are pixel offsets from the top-left of r, so X=10, Y=20 with r at
            // (5,5) puts the anchor at (15,25).
            this.m_location = new PointD(this.m_attachData.X + r.X, this.m_attachData.Y + r.Y).ToPoint();
            this.m_pointConnect[0] = this.m_location;
            this.m_pointConnect[1] = this.m_location;
            break;
          case AttachMethodEnum.DataCoordinate:
            // A data point outside the plot range hides the label instead of placing it off the
            // plot.
            if (!this.mCache.IsInPlotRange(this.m_attachData.X, this.m_attachData.Y))
            {
              this.m_location = Point.Empty;
              this.m_valid = false;
              return;
            }
            Point coordFromDataCoord1 = this.mCache.getCoordFromDataCoord(this.m_attachData.X, this.m_attachData.Y);
            if (!this.isPoint(coordFromDataCoord1))
            {
              this.m_location = Point.Empty;
              this.m_valid = false;
              return;
            }
            this.m_location = coordFromDataCoord1;
            this.m_pointConnect[0] = this.m_location;
            this.m_pointConnect[1] = this.m_location;
            break;
          case AttachMethodEnum.DataIndex:
            Point dataPosition = this.nopoint;
            // Any exception from the lookup is swallowed; the position stays nopoint and the label
            // becomes invalid below.
            try
            {
              dataPosition = this.mCache.getChartDataPointPosition(this.m_attachData.SeriesIndex, this.m_attachData.PointIndex);
            }
            catch (Exception)
            {
            }
            if (!this.isPoint(dataPosition))
            {
              this.m_location = Point.Empty;
              this.m_valid = false;
              return;
            }
            this.m_location = dataPosition;
            this.m_pointConnect[0] = this.m_location;
            this.m_pointConnect[1] = this.m_location;
            break;
          case AttachMethodEnum.DataIndexY:
            Point dataPositionY = this.nopoint;
            try
            {
              dataPositionY = this.mCache.getChartDataPointPosition(this.m_attachData.SeriesIndex, this.m_attachData.PointIndex);
            }
            catch (Exception)
            {
            }
            if (!this.isPoint(dataPositionY))
            {
              this.m_location = Point.Empty;
              this.m_valid = false;
              return;
            }
            // The Y position comes from the attach Y value in data units, and the X position from
            // the data point. On a circular X axis both are converted together; otherwise (0, Y)
            // is converted and, on a cartesian axis, its X (or its Y when inverted) is replaced by
            // the data point's pixel position.
            PointF pointF;
            if (this._chart._chartarea.AxisX._isCircular)
            {
              PointD chartDataPoint = this.mCache.getChartDataPoint(this.m_attachData.SeriesIndex, this.m_attachData.PointIndex);
              if (!PointD.isPoint(chartDataPoint))
              {
                this.m_location = Point.Empty;
                this.m_valid = false;
                return;
              }
              pointF = this.asPointF(this.mCache.getCoordFromDataCoord(chartDataPoint.X, this.m_attachData.Y));
            }
            else
            {
              Point coordFromDataCoord2 = this.mCache.getCoordFromDataCoord(0.0, this.m_attachData.Y);
              if (!this.isPoint(coordFromDataCoord2))
              {
                this.m_location = Point.Empty;
                this.m_valid = false;
                return;
              }
              pointF = this.asPointF(coordFromDataCoord2);
            }
            if (!this.isPoint(pointF))
            {
              this.m_location = Point.Empty;
              this.m_valid = false;
              return;
            }
            if (this._chart._chartarea.AxisX._isCartesian)
            {
              if (this._chart._chartarea.Inverted)
                pointF.Y = (float) dataPositionY.Y;
              else
                pointF.X = (float) dataPositionY.X;
            }
            this.m_location = Point.Round(pointF);
            this.m_pointConnect[0] = this.m_location;
            this.m_pointConnect[1] = this.m_location;
            break;
          default:
            // Any other attach method uses the default location unchanged.
            this.m_location = this.m_locationDefault;
            break;
        }
        // A width or height of zero or less is replaced by the measured content size; for example,
        // a default of (-1, 30) keeps height 30 and takes the width from the content.
        this.m_size = this.m_sizeDefault;
        if (this.m_size.Height <= 0 || this.m_size.Width <= 0)
        {
          Size contentSize = this.GetContentSize(g, this.m_size);
          if (this.m_size.Width <= 0)
            this.m_size.Width = contentSize.Width;
          if (this.m_size.Height <= 0)
            this.m_size.Height = contentSize.Height;
        }
        PointF direction = PointF.Empty;
        PointD pd = PointD.Empty;
        LabelCompassEnum lcompass = this.m_lcompass;
        // Radial and orthogonal directions need a data point, so with Coordinate they are treated
        // as Auto, which matches no case below and leaves the direction at zero.
        bool isRadial = lcompass == LabelCompassEnum.Radial || lcompass == LabelCompassEnum.RadialText;
        if ((isRadial || lcompass == LabelCompassEnum.Orthogonal) && this.m_attachMethod == AttachMethodEnum.Coordinate)
          lcompass = LabelCompassEnum.Auto;
        // A rotation override applies only to non-radial compasses; radial compasses keep the
        // angle set by RadialText or none.
        int applyRotation = !isRadial && this.m_rotationOverride != 0 ? 1 : 0;
        switch (lcompass)
        {
          case LabelCompassEnum.North:
            direction.X = 0.0f;
            direction.Y = -1f;
            break;
          case LabelCompassEnum.NorthEast:
            // Diagonals use a unit vector whose components are sin 45°, about 0.707.
            direction.X = (float) Math.Sin(45.0 * (Math.PI / 180.0));
            direction.Y = -direction.X;
            break;
          case LabelCompassEnum.East:
            direction.X = 1f;
            direction.Y = 0.0f;
            break;
          case LabelCompassEnum.SouthEast:
            direction.X = (float) Math.Sin(45.0 * (Math.PI / 180.0));
            direction.Y = direction.X;
            break;
          case LabelCompassEnum.South:
            direction.X = 0.0f;
            direction.Y = 1f;
            break;
          case LabelCompassEnum.SouthWest:
            direction.X = -(float) Math.Sin(45.0 * (Math.PI / 180.0));
            direction.Y = -direction.X;
            break;
          case LabelCompassEnum.West:
            direction.X = -1f;
            direction.Y = 0.0f;
            break;
          case LabelCompassEnum.NorthWest:
            direction.X = -(float) Math.Sin(45.0 * (Math.PI / 180.0));
            direction.Y = direction.X;
            break;
          case LabelCompassEnum.Orthogonal:
            // The direction is the cache's unit offset perpendicular to the data at the attached
            // point. If either component is NaN, the direction stays zero and the label is centred
            // on the anchor.
            pd = this.mCache == null ? noCache.getUnitOffsets(this.m_attachData.X, this.m_attachData.Y, (this._chart.ChartArea.PlotArea._plotarea._left + this._chart.ChartArea.PlotArea._plotarea._right) / 2, (this._chart.ChartArea.PlotArea._plotarea._top + this._chart.ChartArea.PlotArea._plotarea._bottom) / 2) : this.mCache.getUnitOrthogonalOffsets(this.m_attachData.SeriesIndex, this.m_attachData.PointIndex);
            if (!double.IsNaN(pd.X) && !double.IsNaN(pd.Y))
              direction = pd.ToPointF();
            break;
          case LabelCompassEnum.Radial:
          case LabelCompassEnum.RadialText:
            pd = this.mCache == null ? noCache.getUnitOffsets(this.m_attachData.X, this.m_attachData.Y, (this._chart.ChartArea.PlotArea._plotarea._left + this._chart.ChartArea.PlotArea._plotarea._right) / 2, (this._chart.ChartArea.PlotArea._plotarea._top + this._chart.ChartArea.PlotArea._plotarea._bottom) / 2) : this.mCache.getUnitRadialOffsets(this.m_attachData.SeriesIndex, this.m_attachData.PointIndex);
            if (!double.IsNaN(pd.X) && !double.IsNaN(pd.Y))
            {
              direction = pd.ToPointF();
              if (this.m_lcompass == LabelCompassEnum.RadialText)
              {
                // Points the text along the radial direction: pd = (0, 1) gives 90 degrees. A
                // negative offset turns it by 180, so 90 becomes 270 and -90 becomes 90.
                double angle = Math.Atan2(pd.Y, pd.X) * 180.0 / Math.PI;
                if (this.m_offset < 0)
                  angle = (angle + 180.0) % 360.0;
                this.m_orientationAngle = angle;
              }
            }
            break;
        }
        if (applyRotation != 0)
          this.m_orientationAngle = (double) this.m_rotationOverride;
        // Rounding each component to -1, 0 or 1 picks the alignment: 0.707 rounds to 1, so a
        // diagonal aligns like its two axis directions. A negative offset mirrors the alignment
        // because the shift below then moves the label the opposite way.
        int dirX = (int) Math.Round((double) direction.X);
        int dirY = (int) Math.Round((double) direction.Y);
        if (this.m_offset < 0)
        {
          dirX = -dirX;
          dirY = -dirY;
        }
        // At -1 the label's right edge sits on the anchor, at 0 it is centred (width 40 moves X by
        // 20), and at 1 the left edge stays on the anchor.
        switch (dirX)
        {
          case -1:
            this.m_location.X -= this.m_size.Width;
            break;
          case 0:
            this.m_location.X -= this.m_size.Width / 2;
            break;
        }
        switch (dirY)
        {
          case -1:
            this.m_location.Y -= this.m_size.Height;
            break;
          case 0:
            this.m_location.Y -= this.m_size.Height / 2;
            break;
        }
        // The label and the connector end move together by direction times offset; East with
        // offset 10 adds 10 to X, and NorthEast adds about 7 to X and subtracts about 7 from Y.
        int offsetX = this.asInt(direction.X * (float) this.m_offset);
        this.m_location.X += offsetX;
        this.m_pointConnect[1].X += offsetX;
        int offsetY = this.asInt(direction.Y * (float) this.m_offset);
        this.m_location.Y += offsetY;
        this.m_pointConnect[1].Y += offsetY;
        this.m_offsetPoint.X = this.m_location.X - this.m_pointConnect[1].X;
        this.m_offsetPoint.Y = this.m_location.Y - this.m_pointConnect[1].Y;
      }
    }

    public override void Draw(Graphics g, Rectangle r)
    {
      // Invalid labels skip both the text and the connector.
      if (!this.m_valid)
        return;
      if (double.IsNaN(this.m_orientationAngle))
        base.Draw(g, r);
      else if (this.m_visible && this.m_ChartStyle != null)
      {
        // Radial labels start at the offset connector end and are centred vertically on it,
        // ignoring the location computed in AutoPosition.
        if (this.m_lcompass == LabelCompassEnum.Radial || this.m_lcompass == LabelCompassEnum.RadialText)
        {
          Rectangle rect = new Rectangle(this.m_pointConnect[1], this.m_size);
          rect.Y -= rect.Height / 2;
          if (rect.IntersectsWith(r))
            this.m_ChartStyle.Draw(g, rect, this.m_text, this.m_ChartStyle.Image, this.m_orientationAngle);
        }
        else
        {
          Rectangle rect = this._rect;
          if (rect.IntersectsWith(r))
            this.m_ChartStyle.Draw(g, rect, this.m_text, this.m_ChartStyle.Image, this.m_orientationAngle, (PointF) this.m_pointConnect[1]);
        }
      }
      // The connector is drawn in the style's foreground colour only when Connected is set, its
      // ends differ, and both ends lie inside r.
      if (!this.m_connected || this.m_pointConnect[0] == this.m_pointConnect[1] || (this.m_pointConnect.Equals((object) Point.Empty) || !r.Contains(this.m_pointConnect[0])) || !r.Contains(this.m_pointConnect[1]))
        return;
      Pen pen = new Pen(this.Style.ForeColor);
      g.DrawLine(pen, this.m_pointConnect[0], this.m_pointConnect[1]);
      pen.Dispose();
    }

    internal void DrawAfterLayoutEvent(Graphics g, Rectangle r)
    {
      // A negative size means the label has not been laid out yet, so it is positioned first.
      if (this.m_size.Width < 0 || this.m_size.Height < 0)
        this.AutoPosition(g, r);
      if (!this.m_valid)
        return;
      base.Draw(g, r);
      // With a zero offset, or when not connected, the label is drawn with no connector.
      if (!this.m_connected || this.m_offset == 0 || this.m_pointConnect.Equals((object) Point.Empty))
        return;
      // The connector end is rebuilt from the current location and the stored offset vector, so a
      // label moved through SetLocationQuiet keeps its line at the same relative point.
      if (this.Compass != LabelCompassEnum.Auto)
      {
        this.m_pointConnect[1].X = this.m_location.X - this.m_offsetPoint.X;
        this.m_pointConnect[1].Y = this.m_location.Y - this.m_offsetPoint.Y;
      }
      if (!r.Contains(this.m_pointConnect[0]) || !r.Contains(this.m_pointConnect[1]))
        return;
      Pen pen = new Pen(this.Style.ForeColor);
      g.DrawLine(pen, this.m_pointConnect[0], this.m_pointConnect[1]);
      pen.Dispose();
    }

    /// <summary>
    /// Moves the label without raising NotifyChanges; the next AutoPosition replaces this location.
    /// </summary>
    internal void SetLocationQuiet(Point loc)
    {
      this.m_location = loc;
    }

    public override void NotifyChanges()
    {
      C1Chart chart = this._chart;
      // Labels without a chart, and changes made during a batch update, raise nothing.
      if ((object) chart == null || chart.m_batchUpdateCount != 0)
        return;
      base.NotifyChanges();
      if (chart.ChartLabels == null)
        return;
      chart.ChartLabels.ClearArrangmentCache();
    }
  }
}
