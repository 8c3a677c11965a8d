/*
 * Answers window message 716 by setting its result to 65537 and reporting it handled, so a caller
 * such as HandleTracker.WndProc skips default processing; any other message is left unhandled.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
  internal class GestureStatusFilter : IWindowMessageHandler
  {
    bool IWindowMessageHandler.ProcessMessage(ref Message A_0)
    {
      return GestureStatusFilter.TryHandleGestureStatus(ref A_0);
    }

    void IWindowMessageHandler.OnMessageProcessed(Message A_0, bool A_1)
    {
    }

    public static bool TryHandleGestureStatus(ref Message A_0)
    {
      if (A_0.Msg == 716)
      {
        A_0.Result = new IntPtr(65537);
        return true;
      }
      return false;
    }
  }
}
