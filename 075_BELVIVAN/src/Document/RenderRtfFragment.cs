/*
 * Draws a character range of a RenderRtf object's RTF into the fragment's content bounds.
 * FirstCharIndex and Length select the range, and DrawContent hands them to DrawRtf together with
 * a measurement graphics object, the style's background colour and the object's URL detection
 * setting. CreateSame and AssignFrom let a copy carry the same range.
 */
using System.Windows;
using BELVIVAN.Document.Util;
using GrapeCity.Documents.Text;

namespace BELVIVAN.Document
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class RenderRtfFragment : RenderFragment
  {
    #region fields

    /// <summary>Default value for FirstCharIndex.</summary>
    const int c_DefFirstCharIndex = 0;
    /// <summary>Default value for Length.</summary>
    const int c_DefLength = -1;

    int _firstCharIndex = c_DefFirstCharIndex;
    /// <summary>
    /// The default of -1 is passed unchanged to DrawRtf, and neither setter checks its value.
    /// </summary>
    int _length = c_DefLength;
    #endregion
    #region object model

    public RenderRtfFragment(RenderRtf renderObject)
      : base(renderObject)
    {
    }

    public new RenderRtf RenderObject { get { return (RenderRtf)base.RenderObject; } }

    public int FirstCharIndex
    {
      get { return _firstCharIndex; }
      set { _firstCharIndex = value; }
    }

    public int Length
    {
      get { return _length; }
      set { _length = value; }
    }

    /// <summary>
    /// Draws fragment content, if any, using specified graphics context.
    /// </summary>
    protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      if (fdp.ContentBoundsPx.IsEmpty)
        return;

      // The measurement graphics object lives only for this call and is disposed when the using
      // block ends, after DrawRtf returns.
      using (GraphicsHolder gh = Document.CreateMeasurementGraphics())
      {
        var bkgColor = ((IC1Background)RenderObject.Style).GetColor();
        graphics.DrawRtf(gh.Graphics, RenderObject.Rtf, _firstCharIndex, _length, fdp.ContentBoundsPx, RenderObject.DetectUrls, bkgColor);
      }
    }
    #endregion

    #region public
    public override RenderFragment CreateSame()
    {
      return new RenderRtfFragment(RenderObject);
    }

    public override void AssignFrom(RenderFragment source)
    {
      base.AssignFrom(source);
      var trfSource = source as RenderRtfFragment;
      // The range fields are copied only when the source is also an RTF fragment; any other source
      // gets just the base copy.
      if (trfSource != null)
      {
        _firstCharIndex = trfSource._firstCharIndex;
        _length = trfSource._length;
      }
    }
    #endregion
  }
}
