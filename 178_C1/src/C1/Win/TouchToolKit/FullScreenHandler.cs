/*
 * Switches a top-level form between its normal window and a borderless window that covers either
 * the whole screen or its working area. Before leaving None it records the bounds, border style
 * and window state, and returning to None restores them. SetForm records the same values for a
 * newly assigned form and reapplies any active mode.
 */
using System;
using System.Windows.Forms;

using C1.Win.TouchToolKit.Localization;
using SysDrawing = System.Drawing;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
  internal class FullScreenHandler
  {
    private Form _form = null;
    private FullScreenMode _fullScreenMode = FullScreenMode.None;
    /// <summary>
    /// Normal-state rectangle the form returns to in None.
    /// </summary>
    private SysDrawing.Rectangle _restoredBounds;
    private FormBorderStyle _borderStyle;
    private FormWindowState _windowState;

    public void SetForm(Form form)
    {
      if (form != _form)
      {
        _form = form;

        if (_form != null)
        {
          _form = form;
          SaveWindowState();

          if (_fullScreenMode != FullScreenMode.None)
          {
            EnterFullScreenMode(_fullScreenMode);
          }
        }
      }
    }
    public FullScreenMode Mode
    {
      get
      {
        return _fullScreenMode;
      }
      set
      {
        if (value != _fullScreenMode)
        {
          // State is saved only when leaving None, so switching between the two full-screen modes
          // keeps the original restore values.
          if (_fullScreenMode == FullScreenMode.None)
          {
            SaveWindowState();
          }
          _fullScreenMode = value;
          EnterFullScreenMode(_fullScreenMode);
        }
      }
    }

    private void EnterFullScreenMode(FullScreenMode mode)
    {
      if (_form != null)
      {
        if (_form.IsMdiChild)
        {
          // An MDI child throws on any mode change, including a change back to None.
          throw new InvalidOperationException(Strings.FullScreenMode);
        }
        else if (mode == FullScreenMode.None)
        {
          _form.WindowState = _windowState;
          _form.FormBorderStyle = _borderStyle;
          _form.Bounds = _restoredBounds;
        }
        else
        {
          var scrn = Screen.FromControl(_form);

          // Normal is set before Bounds so the new bounds apply to a window that is not maximized.
          _form.WindowState = FormWindowState.Normal;
          _form.FormBorderStyle = FormBorderStyle.None;

          if (FullScreenMode.FullScreen == mode)
          {
            _form.Bounds = scrn.Bounds;
          }
          else if (FullScreenMode.FullScreenWithTaskBar == mode)
          {
            _form.Bounds = scrn.WorkingArea;
          }
        }
      }
    }

    private void SaveWindowState()
    {
      if (_form != null)
      {
        if (_form.WindowState == FormWindowState.Normal)
        {
          _restoredBounds = _form.Bounds;
        }
        else
        {
          // For a maximized or minimized form, Bounds is not the restore rectangle, so the value
          // is read from a non-public Form field. If that field is missing or reflection fails,
          // the current Bounds is used instead.
          string fieldName = "restoredWindowBounds";
          bool restoredBounds = false;

          try
          {
            FieldInfo fieldInfo = typeof(Form).GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            if (fieldInfo != null)
            {
              object val = fieldInfo.GetValue(_form);
              if (val != null && val is SysDrawing.Rectangle)
              {
                _restoredBounds = (SysDrawing.Rectangle)val;
                restoredBounds = true;
              }
            }
          }
          catch
          {
          }

          if (!restoredBounds)
          {
            _restoredBounds = _form.Bounds;
          }
        }

        _borderStyle = _form.FormBorderStyle;
        _windowState = _form.WindowState;
      }
    }
  }
}
