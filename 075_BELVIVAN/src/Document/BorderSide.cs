/*
 * Describes how each edge of a box border is drawn. BorderSide pairs a Line with its width already
 * converted to pixels. BorderParams gathers four such sides with pixel bounds, corner radii and a
 * path for rounded borders, and packs four per-corner rounding switches into one bit field. Create
 * is how a side is built from a Line, and it yields Empty when there is no line to draw.
 */
using System;
using System.ComponentModel;
using System.Windows;
using BELVIVAN.Core;
using BELVIVAN.Document.Util;

#nullable disable
namespace BELVIVAN.Document
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct BorderSide
  {
    public Line Line;
    public double WidthPx;

    public bool IsEmpty()
    {
      // The width test comes first, so Empty, whose Line is null, returns true before Line is
      // touched; a styled line with positive width still counts as empty when its color is not
      // visible.
      if (WidthPx <= 0 || Line.Style == DashStyle.None)
        return true;

      return !Line.Color.IsVisible();
    }

    public bool IsSame(BorderSide other)
    {
      // Widths are compared with FC.EQ and lines with VisualPrimitive.Compare, not by reference.
      return
        FC.EQ(WidthPx, other.WidthPx) &&
        VisualPrimitive.Compare(Line, other.Line);
    }

    public static BorderSide Create(Line line, double dpi, UnitTypeEnum units)
    {
      if (line == null || line.Style == DashStyle.None)
        return Empty;

      return new BorderSide()
      {
        Line = line,
        WidthPx = Unit.Convert(line.Width, units, dpi)
      };
    }

    public static readonly BorderSide Empty = new BorderSide { Line = null, WidthPx = 0d };
  }

  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct BorderParams
  {
		private const int c_flgRoundTopLeft = 0x01;
		private const int c_flgRoundTopRight = 0x02;
		private const int c_flgRoundBottomRight = 0x04;
		private const int c_flgRoundBottomLeft = 0x08;

		/// <summary>
		/// Holds the four corner switches, one bit each as set by the constants above; a default
		/// struct has no rounded corners.
		/// </summary>
		private int _flags;

		public System.Windows.Rect BoundsPx;
    public BorderSide Left;
    public BorderSide Top;
    public BorderSide Right;
    public BorderSide Bottom;
    public CornerRadius CornerRadiusPx;
		public BELVIVAN.Document.Util.IPath RoundBordersPath;

    public bool IsAllSame()
    {
      // Top, Right and Bottom are each compared only with Left.
      return Left.IsSame(Top) && Left.IsSame(Right) && Left.IsSame(Bottom);
    }

    public bool RoundTopLeft
    {
      get { return Utils.GetFlag(_flags, c_flgRoundTopLeft); }
      set { Utils.SetFlag(ref _flags, c_flgRoundTopLeft, value); }
    }
    public bool RoundTopRight
    {
      get { return Utils.GetFlag(_flags, c_flgRoundTopRight); }
      set { Utils.SetFlag(ref _flags, c_flgRoundTopRight, value); }
    }

    public bool RoundBottomRight
    {
      get { return Utils.GetFlag(_flags, c_flgRoundBottomRight); }
      set { Utils.SetFlag(ref _flags, c_flgRoundBottomRight, value); }
    }
    public bool RoundBottomLeft
    {
      get { return Utils.GetFlag(_flags, c_flgRoundBottomLeft); }
      set { Utils.SetFlag(ref _flags, c_flgRoundBottomLeft, value); }
    }
  }
}
