/*
 * Shows translucent drop-target windows over the dashboard and reports which one lies under a
 * screen point. Cues builds them lazily on the first Show call: a centered square over each
 * splitter panel outside the placeholder, plus edge bands for every split container found by
 * walking the control tree. Each Show raises all cues topmost without activating them and selects
 * the one containing the point. Hide closes and disposes them and empties the list, so the next
 * Show rebuilds them from the current layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;
using System.Runtime.InteropServices;
using C1.Win.Layout.Styles;

namespace C1.Win.Layout
{
  internal class Cues
  {
    private ControlLayoutHelper _helper;
    private ILayout _layout;
    private C1SplitContainer.C1SplitContainer _container;
    private List<Cue> _cues = new List<Cue>();

    public Cues(ControlLayoutHelper helper)
    {
      _helper = helper;
      _layout = helper.Layout;
      _container = _layout.Container as C1SplitContainer.C1SplitContainer;
    }

    /// <summary>
    /// Recursion hands each split container's adjusted rectangle to its descendants; any other
    /// control passes its parent's rectangle on unchanged.
    /// </summary>
    internal void ScanContainers(Control container, Rectangle parentR)
    {
      var containerR = parentR;
      if (container is C1SplitContainer.C1SplitContainer)
      {
        var splitter = container as C1SplitContainer.C1SplitContainer;
        Rectangle scrR = container.RectangleToScreen(container.DisplayRectangle);
        int offset = 12;
        if (parentR == Rectangle.Empty)
        {
          parentR = new Rectangle(scrR.Left - offset, scrR.Top - offset, scrR.Width + offset * 2, scrR.Height + offset * 2);
        }
        // An edge closer than offset to the parent's rectangle is pulled inward to sit offset
        // inside it, keeping nested bands off the parent's bands; parent left 100 and child left
        // 105 give left 112. For the outermost container parentR is its own rectangle grown by
        // offset, so every gap equals offset and its edges stay where they are.
        int left = (scrR.Left - parentR.Left) < offset ? parentR.Left + offset : scrR.Left;
        int bottom = (parentR.Bottom - scrR.Bottom) < offset ? parentR.Bottom - offset : scrR.Bottom;
        int right = (parentR.Right - scrR.Right) < offset ? parentR.Right - offset : scrR.Right;
        int top = (scrR.Top - parentR.Top) < offset ? parentR.Top + offset : scrR.Top;
        containerR = new Rectangle(left, top, right - left, bottom - top);
        for (CueAim aim = CueAim.Left; aim <= CueAim.Bottom; ++aim)
        {
          _cues.Add(new Cue(aim, splitter, _helper.Theme, containerR));
        }
      }
      foreach (Control child in container.Controls)
      {
        ScanContainers(child, containerR);
      }
    }

    public Cue Show(object itemContainer, Point scrPt)
    {
      if (_cues.Count == 0)
      {
        foreach (C1SplitContainer.C1SplitterPanel item in _layout.LayoutItemContainers)
        {
          {
            // The placeholder and panels nested inside it get no center cue.
            if (item != _helper.PlaceHolder && !_helper.IsChild(_helper.PlaceHolder, item))
            {
              _cues.Add(new Cue(CueAim.Center, item, _helper.Theme, Rectangle.Empty));
            }
          }
        }
        ScanContainers(_container, Rectangle.Empty);
      }

      Cue result = null;
      foreach (Cue cue in _cues)
      {
        Win32.SetWindowPos(cue.Handle, Win32.SWP_HWND.HWND_TOPMOST,
          0, 0, 0, 0,
          Win32.SWP.NOSIZE | Win32.SWP.NOMOVE | Win32.SWP.NOACTIVATE | Win32.SWP.SHOWWINDOW);
        // Every cue containing the point is marked selected, but when several do, the last one in
        // the list is returned.
        cue.Selected = cue.Bounds.Contains(scrPt);
        if (cue.Selected)
        {
          result = cue;
        }
      }
      return result;
    }

    public void Hide()
    {
      foreach (Cue cue in _cues)
      {
        cue.Close();
        cue.Dispose();
      }
      _cues.Clear();
    }
  }

  internal class Cue : Form
  {
    private DashboardTheme _theme;
    private const int Depth = 10;
    private const int Offset = 10;
    private bool _selected;

    [DllImport("Gdi32.dll")]
    static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int ellipseHeight, int ellipseWidth);

    [DllImport("Gdi32.dll")]
    static extern bool DeleteObject(IntPtr hObject);

    public Cue(CueAim cueAim, Control aim, DashboardTheme theme, Rectangle rect)
    {
      _rect = rect;
      _theme = theme;
      CueAim = cueAim;
      Aim = aim;
      ShowInTaskbar = false;
      FormBorderStyle = FormBorderStyle.None;
      StartPosition = FormStartPosition.Manual;
      Opacity = 0.8;
      TopLevel = true;
      MinimumSize = new Size(10, 10);
      Cursor = Cursors.Hand;
      SetUp();
    }

    private Rectangle _rect;  // in screen coordinates
    public CueAim CueAim { get; private set; }
    public Control Aim { get; private set; }

    public bool Selected
    {
      get
      {
        return _selected;
      }
      set
      {
        // Only a real change repaints, so repeated Show calls for the same point don't invalidate
        // every cue.
        if (_selected != value)
        {
          SetSelected(value);
        }
      }
    }

    private void SetSelected(bool selected)
    {
      _selected = selected;
      BackColor = _selected ? _theme.Cues.Hot.BackColor : _theme.Cues.BackColor;
      Invalidate();
    }

    private void SetUp()
    {
      if (Aim is C1SplitContainer.C1SplitContainer)
      {
        if (_rect == Rectangle.Empty)
        {
          _rect = Aim.RectangleToScreen(Aim.ClientRectangle);
        }
        switch (CueAim)
        {
          case CueAim.Left:
            // Edge bands are Offset pixels thick and inset Offset from both ends; for a 200 by 100
            // rectangle at the origin the Left band is 10 by 80 at (0, 10).
            Size = new Size(Offset, _rect.Height - Offset * 2);
            Location = new Point(_rect.Left, _rect.Top + Offset);
            break;
          case CueAim.Top:
            Size = new Size(_rect.Width - Offset * 2, Offset);
            Location = new Point(_rect.Left + Offset, _rect.Top);
            break;
          case CueAim.Right:
            Size = new Size(Offset, _rect.Height - Offset * 2);
            Location = new Point(_rect.Right - Offset, _rect.Top + Offset);
            break;
          case CueAim.Bottom:
            Size = new Size(_rect.Width - Offset * 2, Offset);
            Location = new Point(_rect.Left + Offset, _rect.Bottom - Offset);
            break;
        }
      }
      else
      {
        Rectangle scrRect = Aim.RectangleToScreen(Aim.ClientRectangle);
        Size = new Size(30, 30);
        // Panel cues are 30 by 30 and centered; a 200 by 100 panel at screen (50, 40) puts the cue
        // at (135, 75).
        Location = new Point(scrRect.Left + (Aim.Width - Width) / 2, scrRect.Top + (Aim.Height - Height) / 2);
      }
      IntPtr hRgn = CreateRoundRectRgn(0, 0, Width, Height, 5, 5);
      Region = Region.FromHrgn(hRgn);
      DeleteObject(hRgn);
      // Called directly rather than through Selected, because _selected is already false and the
      // setter would then skip assigning the initial BackColor.
      SetSelected(false);
    }

    /// <summary>
    /// Lets the cue appear without taking activation from the window that currently has it.
    /// </summary>
    protected override bool ShowWithoutActivation
    {
      get
      {
        return true;
      }
    }
  }
}
