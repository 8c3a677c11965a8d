/*
 * Locks a form's client area to a fixed width-to-height ratio while the user drags its border.
 * AttachForm hooks ResizeBegin and ResizeEnd and registers the instance with a HandleTracker for
 * the form. ResizeBegin captures the reference size and frame margins and enables HandleMessage,
 * and ResizeEnd disables it again. Within a drag, WM_SIZING records the moving edge, and each
 * WM_WINDOWPOSCHANGING has its proposed size rewritten in place.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using SysDrawing = System.Drawing;
using System.Runtime.InteropServices;
using SysMath = System.Math;
using SysMarshal = System.Runtime.InteropServices.Marshal;

namespace C1.Win.TouchToolKit
{
  internal partial class AspectRatioLocker : IWindowMessageHandler, IDisposable
  {
    private const int WM_SIZING = 0x0214;
    private const int WM_WINDOWPOSCHANGING = 0x0046;

    private HandleTracker _windowHandler = null;
    private Form _form = null;
    private NativeMethods.ResizeEdge _sizeEdge;
    private bool _allowResizeWindowBounds;
    /// <summary>
    /// Size.Empty until the first drag ends, so the first ResizeBegin always captures a reference
    /// size.
    /// </summary>
    private Size _oldClientSize = Size.Empty;
    /// <summary>
    /// Reference client size whose width-to-height ratio is enforced during drags.
    /// </summary>
    private Size _aspectRatioWindowBoundsDelatSize = Size.Empty;
    private int _horzMarginWidth;
    private int _vertMarginWidth;

    public void AttachForm(Form form)
    {
      if (form != _form)
      {
        // Reset still sees the previous form here, so its handlers and tracker are released before
        // the new form is stored.
        Reset();

        _form = form;

        if (_form != null)
        {
          _form = form;
          _windowHandler = new HandleTracker(form, this);
          _form.ResizeBegin += new EventHandler(_form_ResizeBegin);
          _form.ResizeEnd += new EventHandler(_form_ResizeEnd);
        }
      }
    }

    private void _form_ResizeEnd(object sender, EventArgs e)
    {
      _allowResizeWindowBounds = false;
      _oldClientSize = _form.ClientSize;
    }

    private void _form_ResizeBegin(object sender, EventArgs e)
    {
      // Recaptured only if the size changed outside a drag, so consecutive drags scale from one
      // reference size rather than from the previous drag's rounded result.
      if (_oldClientSize != _form.ClientSize)
      {
        _aspectRatioWindowBoundsDelatSize = _form.ClientSize;
        _vertMarginWidth = _form.Size.Height - _form.ClientSize.Height;
        _horzMarginWidth = _form.Size.Width - _form.ClientSize.Width;
      }
      _allowResizeWindowBounds = true;
    }

    public bool HandleMessage(ref Message m)
    {
      if (_allowResizeWindowBounds)
      {
        if (m.Msg == WM_SIZING)
        {
          _sizeEdge = (NativeMethods.ResizeEdge)(int)m.WParam;
        }

        if (m.Msg == WM_WINDOWPOSCHANGING)
        {
          var position = (NativeMethods.NativeRect)SysMarshal.PtrToStructure(m.LParam, typeof(NativeMethods.NativeRect));

          // Side edges drive height from width. Example, with reference 400x300 and margins 16 and
          // 39: cx 816 gives client width 800, height 800*300/400 = 600, so cy becomes 639.
          if (_sizeEdge == NativeMethods.ResizeEdge.WMSZ_LEFT || _sizeEdge == NativeMethods.ResizeEdge.WMSZ_RIGHT) // for width
          {
            position.cy = (int)SysMath.Round((double)((float)((position.cx - _horzMarginWidth) * _aspectRatioWindowBoundsDelatSize.Height) / (float)_aspectRatioWindowBoundsDelatSize.Width), MidpointRounding.AwayFromZero) + _vertMarginWidth;
          }
          else if (_sizeEdge == NativeMethods.ResizeEdge.WMSZ_TOP || _sizeEdge == NativeMethods.ResizeEdge.WMSZ_BOTTOM) // for height
          {
            position.cx = (int)SysMath.Round((double)((float)((position.cy - _vertMarginWidth) * _aspectRatioWindowBoundsDelatSize.Width) / (float)_aspectRatioWindowBoundsDelatSize.Height), MidpointRounding.AwayFromZero) + _horzMarginWidth;
          }
          else
          {
            // Corners keep the proposed client area and impose the ratio: width sqrt(w*h*W/H),
            // height sqrt(w*h*H/W). With the same reference, cx 616 and cy 439 give 600x400, then
            // about 566x424, so cx becomes 582 and cy 463.
            var newWidth = position.cx - _horzMarginWidth;
            var newHeight = position.cy - _vertMarginWidth;

            position.cx = (int)SysMath.Round(SysMath.Sqrt((double)((float)((double)newWidth * newHeight * _aspectRatioWindowBoundsDelatSize.Width) / (float)_aspectRatioWindowBoundsDelatSize.Height)), MidpointRounding.AwayFromZero) + _horzMarginWidth;
            position.cy = (int)SysMath.Round(SysMath.Sqrt((double)((float)((double)newWidth * newHeight * _aspectRatioWindowBoundsDelatSize.Height) / (float)_aspectRatioWindowBoundsDelatSize.Width)), MidpointRounding.AwayFromZero) + _vertMarginWidth;
          }

          SysMarshal.StructureToPtr(position, m.LParam, false);
          m.Result = new IntPtr(1);
        }
      }
      // Returns false in every case, even after rewriting the message.
      return false;
    }

    public void OnMessageProcessed(Message m, bool fProcessed)
    {
    }

    private void Reset()
    {
      if (_form != null)
      {
        _form.ResizeBegin -= new EventHandler(_form_ResizeBegin);
        _form.ResizeEnd -= new EventHandler(_form_ResizeEnd);

        if (_windowHandler != null)
        {
          _windowHandler.BeginWaitForHandle();
          _windowHandler = null;
        }
      }
    }

    public void Dispose()
    {
      Reset();
    }
  }
}
