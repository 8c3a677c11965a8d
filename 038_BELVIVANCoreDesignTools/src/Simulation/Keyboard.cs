using System;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace BELVIVAN.Core.DesignTools.Simulation
{
  /// <summary>
  /// Types keys into the focused window as the user would, e.g. F4 to open the Properties window.
  /// </summary>
  public static class Keyboard
  {
    const uint KEYEVENTF_KEYUP = 0x0002;

    [DllImport("user32.dll")]
    static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

    public static void Press(Key key)
    {
      byte vk = (byte)KeyInterop.VirtualKeyFromKey(key);
      keybd_event(vk, 0, 0, UIntPtr.Zero);
      keybd_event(vk, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
    }
  }
}
