/*
 * Measures, draws and splits rich-text fragments, each covering a character range given by
 * FirstCharIndex and Length of an RTF object that CreateC1RichText builds afresh for every call.
 * Measuring runs in the document's resolved unit against its creation graphics. For a vertical
 * split, FindVertSplitPosContent finds how many characters fit above the split position and stores
 * the count in the split parameters, and SplitVertContent then uses that count to divide the range
 * between the two fragments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.FenleVel
{
  /// <summary>
  /// Provides helper functions for <see cref="XRRichText"/> rendering.
  /// </summary>
  internal static class RichTextUtils
  {
    /// <summary>
    /// Gets preferred auto height.
    /// </summary>
    /// <param name="rf">Attached RenderFragment.</param>
    /// <param name="width">Widht to measure with, in report's units.</param>
    public static double GetContentAutoHeight(RenderFragment rf, double width)
    {
      // Only an object that has RTF gets a height; any other object yields 0.
      var xrtf = (IRichRenderTextFragment)rf;
      double height;
      if (((IRichRenderTextObject)rf.RenderObject).HasRtf) // RTF available
      {
        using (C1RichText rtf = xrtf.CreateC1RichText())
        {
          int charStart = xrtf.FirstCharIndex;
          height = 0;
          // Measures from charStart with no height limit (-1) and adds up each pass's height. The
          // loop stops when all remaining characters fit, or when none fit, since charStart would
          // otherwise never advance. For example, passes of 40 and 25 with the rest fitting in the
          // second give 65.
          for (;;)
          {
            C1RichText.MeasureInfo measureInfo = rtf.Measure(
              rf.Document.CreationGraphics,
              new RectangleD(0, 0, width, -1),
              rf.Document.ResolvedUnit,
              charStart, -1);
            height += measureInfo.BoundsRect.Height;
            if (measureInfo.AllCharsFitted || measureInfo.FittedCharsCount <= 0)
              break;
            charStart += measureInfo.FittedCharsCount;
          }
        }
      }
      else
        return 0.0;
      return height;
    }

    /// <summary>
    /// <see cref="XRRichText"/> Draw routine.
    /// </summary>
    /// <param name="rf">RenderFragment object.</param>
    /// <param name="dc">GDI DC object.</param>
    /// <param name="clipRect">Clip rectangle.</param>
    /// <param name="drawRect">Draw rectangle.</param>
    public static void Draw(
      RenderFragment rf, GraphicsUtils.GdiDc dc,
      System.Drawing.Rectangle clipRect, System.Drawing.Rectangle drawRect)
    {
      var xrtf = (IRichRenderTextFragment)rf;
      var xrtxt = (IRichRenderTextObject)rf.RenderObject;

      // set clip rect accordingly
      if (!clipRect.IsEmpty)
      {
        // A clip region is set only when the clip rectangle is non-empty and does not already hold
        // the whole drawing rectangle.
        if (!clipRect.Contains(drawRect))
          dc.SetClipRegion(clipRect);
      }

      // The drawing rectangle is converted from the target DC's DPI to the document's creation
      // DPI; for example, X = 200 at DpiX 192 with CreationDpi 96 becomes 100.
      System.Drawing.Rectangle r = new System.Drawing.Rectangle(
        Utils.Round(drawRect.X * rf.Document.CreationDpi / dc.DpiX),
        Utils.Round(drawRect.Y * rf.Document.CreationDpi / dc.DpiY),
        Utils.Round(drawRect.Width * rf.Document.CreationDpi / dc.DpiX),
        Utils.Round(drawRect.Height * rf.Document.CreationDpi / dc.DpiY)
        );

      // RTF draw
      IntPtr hdc = rf.Document.CreationGraphics.GetHdc();
      try
      {
        r.Height += 1;
        using (C1RichText rtf = xrtf.CreateC1RichText())
        {
          rtf.Draw(dc.Dc, hdc, r, UnitTypeEnum.Pixel, xrtf.FirstCharIndex, xrtf.Length);
        }
      }
      finally
      {
        // The HDC is released even when drawing throws, because the creation graphics cannot be
        // used while its HDC is held.
        rf.Document.CreationGraphics.ReleaseHdc(hdc);
      }
    }

    /// <summary>
    /// <see cref="XRRichText"/> static routine.
    /// </summary>
    /// <param name="rf">RenderFragment object.</param>
    /// <param name="p">Split positions.</param>
    public static bool FindVertSplitPosContent(RenderFragment rf, SplitParams p)
    {
      var xrtf = (IRichRenderTextFragment)rf;
      var xrtxt = (IRichRenderTextObject)rf.RenderObject;

      C1RichText.MeasureInfo mi;
      using (C1RichText rtf = xrtf.CreateC1RichText())
      {
        mi = rtf.Measure(
          rf.Document.CreationGraphics,
          new RectangleD(
          0, 0,
          p.NonSplitDimensionContentSize,
          p.ContentRealSplitPos),
          rf.Document.ResolvedUnit,
          xrtf.FirstCharIndex, xrtf.Length);
      }
      // Returning false reports that no character fits above the split position.
      if (mi.FittedCharsCount <= 0)
        return false;
      ITextSplitParams psp = (ITextSplitParams)p;
      psp.AllCharsFitted = mi.AllCharsFitted;
      psp.FittedCharCount = mi.FittedCharsCount;
      // When text remains, the split position moves up to the height the fitted characters
      // actually take, so the cut falls right below them.
      if (!psp.AllCharsFitted)
        p.ContentRealSplitPos = mi.BoundsRect.Height;
      return true;
    }

    /// <summary>
    /// <see cref="XRRichText"/> static routine (auto-height content).
    /// </summary>
    /// <param name="rf">RenderFragment object.</param>
    /// <param name="splits">Split info list.</param>
    public static void GetVertSplits(RenderFragment rf, List<double> splits)
    {
      var xrtf = (IRichRenderTextFragment)rf;
      var xrtxt = (IRichRenderTextObject)rf.RenderObject;

      using (C1RichText res = xrtf.CreateC1RichText())
      {
        int charStart = xrtf.FirstCharIndex;
        double top = 0.0;
        for (;;)
        {
          C1RichText.MeasureInfo mi = res.Measure(
            rf.Document.CreationGraphics,
            new RectangleD(0, 0, rf.RenderObject.ResolvedInfo.ChildWidth, -1),
            rf.Document.ResolvedUnit,
            charStart, -1);
          // Each pass finds how many characters fit and then measures exactly those to get their
          // height, and the running height is recorded as a split. For example, passes of 50 and
          // 40 before the rest fits give splits at 50 and 90.
          if (mi.AllCharsFitted)
            break;
          if (mi.FittedCharsCount <= 0)
            break;
          mi = res.Measure(
            rf.Document.CreationGraphics,
            new RectangleD(0, 0, rf.RenderObject.ResolvedInfo.ChildWidth, -1),
            rf.Document.ResolvedUnit,
            charStart,
            mi.FittedCharsCount);
          top += mi.BoundsRect.Height;
          charStart += mi.FittedCharsCount;
          splits.Add(top);
        }
      }
    }

    /// <summary>
    /// <see cref="XRRichText"/> static routine.
    /// </summary>
    /// <param name="thisFragment">This RenderFragment object.</param>
    /// <param name="newFragment">New RenderFragment object.</param>
    /// <param name="p">Split positions.</param>
    public static void SplitHorzContent(
      RenderFragment thisFragment, RenderFragment newFragment, SplitParams p)
    {
      var xrtf = (IRichRenderTextFragment)thisFragment;
      var xrtfNew = (IRichRenderTextFragment)newFragment;

      xrtf.BaseSplitHorzContent(newFragment, p);
      // A horizontal split divides width only, so both fragments keep the same character range.
      xrtfNew.FirstCharIndex = xrtf.FirstCharIndex;
      xrtfNew.Length = xrtf.Length;
    }

    /// <summary>
    /// <see cref="XRRichText"/> static routine.
    /// </summary>
    /// <param name="thisFragment">This RenderFragment object.</param>
    /// <param name="newFragment">New RenderFragment object.</param>
    /// <param name="p">Split positions.</param>
    public static void SplitVertContent(
      RenderFragment thisFragment, RenderFragment newFragment, SplitParams p)
    {
      var xrtf = (IRichRenderTextFragment)thisFragment;
      var xrtfNew = (IRichRenderTextFragment)newFragment;

      // A fragment with no characters falls back to the base split.
      if (xrtf.Length == 0)
      {
        xrtf.BaseSplitVertContent(newFragment, p);
        return;
      }
      ITextSplitParams psp = (ITextSplitParams)p;
      // The new fragment takes the characters that fitted, and this fragment starts after them,
      // with length 0 when all fitted and -1 otherwise; -1 is the length the measuring loops pass
      // when measuring from a start index onward. For example, start 0 with 120 fitted gives the
      // new fragment characters 0..119, and this fragment then starts at 120.
      xrtfNew.FirstCharIndex = xrtf.FirstCharIndex;
      xrtfNew.Length = psp.FittedCharCount;
      xrtf.FirstCharIndex += psp.FittedCharCount;
      if (psp.AllCharsFitted)
        xrtf.Length = 0;
      else
        xrtf.Length = -1;
    }
  }
} // C1.FenleVel
