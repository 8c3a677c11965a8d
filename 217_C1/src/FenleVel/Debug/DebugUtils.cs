/*
 * Debugging helpers for render fragments. The WriteLine overloads are marked Conditional on
 * DEBUG_PREVIEW, so the compiler drops their calls unless that symbol is defined.
 */
using System;
using System.Diagnostics;
using C1.FenleVel;

namespace C1.FenleVel.Debug
{
  public class DebugUtils
  {
    [Conditional("DEBUG_PREVIEW")]
    static public void WriteLine(string s)
    {
    }

    [Conditional("DEBUG_PREVIEW")]
    static public void WriteLine(string formatMask, params object[] args)
    {
    }

    /// <summary>
    /// Shows the page as NULL when the fragment has no PageArea.
    /// </summary>
    static public string GetRenderFragmentCaption(RenderFragment rf)
    {
      return string.Format("RO: {0}; Index: {1}; Page: {2}; Bounds: {3}, {4}, {5}, {6}",
          rf.RenderObject.ToString(), rf.IndexInRenderObject,
          rf.PageArea == null ? "NULL" : string.Format("No: {0}, X={1}, Y={2}", rf.PageArea.Page.PageNo, rf.PageArea.Page.X, rf.PageArea.Page.Y),
          rf.Bounds.Left, rf.Bounds.Top, rf.Bounds.Width, rf.Bounds.Height);
    }

    /// <summary>
    /// Walks the children depth first, one level deeper per step, and skips fragments without
    /// children; it produces no output itself.
    /// </summary>
    static public void DumpFragment(string caption, RenderFragment rf, int level)
    {
      if (!rf.HasChildren)
        return;
      foreach (RenderFragment child in rf.Children)
        DumpFragment(null, child, level + 1);
    }
  }
}
