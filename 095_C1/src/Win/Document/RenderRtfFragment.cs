/*
 * Draws a slice of a RenderRtf object's RTF text into a fragment's content bounds. The slice
 * starts at FirstCharIndex and spans Length characters, with -1 as the default length. DrawContent
 * passes both values to DrawRtf along with the object's background colour and URL-detection flag,
 * and AssignFrom copies them so that a duplicate fragment draws the same slice.
 */
using C1.Win.Document.Util;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Interop;

namespace C1.Win.Document
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class RenderRtfFragment : RenderFragment
  {
    private const int c_DefFirstCharIndex = 0;
    private const int c_DefLength = -1;

    #region ** fields

    private int _firstCharIndex;
    private int _length = c_DefLength;

    #endregion
    // constructors & destructor

    public RenderRtfFragment(RenderRtf renderObject)
      : base(renderObject)
    { }

    // protected methods
    protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      // An empty content rectangle means there is nothing to draw, so no measurement graphics is
      // created.
      if (fdp.ContentBoundsPx.IsEmpty)
      {
        return;
      }

      // A measurement graphics is created for each draw and disposed by the using block; DrawRtf
      // receives it alongside the target graphics.
      using (GraphicsHolder gh = Document.CreateMeasurementGraphics())
      {
        Color bkColor = ((IC1Background) RenderObject.Style).GetColor();
        graphics.DrawRtf(gh.Graphics, RenderObject.Rtf, _firstCharIndex, _length, fdp.ContentBoundsPx, RenderObject.DetectUrls, bkColor);
      }
    }

    // public ovverrides

    public override RenderFragment CreateSame()
    {
      return new RenderRtfFragment(RenderObject);
    }

    public override void AssignFrom(RenderFragment source)
    {
      base.AssignFrom(source);
      RenderRtfFragment s = source as RenderRtfFragment;
      if (s != null)
      {
        _firstCharIndex = s._firstCharIndex;
        _length = s._length;
      }
    }

    #region ** auxiliary properties
    public new RenderRtf RenderObject
    {
      get { return (RenderRtf) base.RenderObject; }
    }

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
    #endregion
  }
}
