/*
 * Subclasses a window handle and routes its messages through an IWindowMessageHandler before
 * default processing. The handle is either a Control's live handle or a raw handle given at
 * construction. For a control, HandleDestroyed starts a wait state in which messages bypass the
 * handler. The handle is then released, immediately or on a later idle tick. A HandleCreated
 * arriving during that wait is recorded in pendingAssign and applied once the release happens.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
  internal partial class HandleTracker : NativeWindow
  {
    private Control control;
    private IWindowMessageHandler messageHandler;
    private IntPtr handle = IntPtr.Zero;
    /// <summary>
    /// Set from a destroy until ReleaseTrackedHandle runs; while set, WndProc skips the handler and
    /// OnHandleCreated defers assignment.
    /// </summary>
    private bool waitingForHandle = false;
    private int waitStartTick = 0;
    private static FieldInfo windowProcPtrField = null;
    private bool pendingAssign;

    internal Control GetControl()
    {
      return control;
    }

    internal IWindowMessageHandler GetMessageHandler()
    {
      return messageHandler;
    }

    internal HandleTracker(Control A_0, IWindowMessageHandler A_1)
    {
      control = A_0;
      messageHandler = A_1;
      handle = IntPtr.Zero;
      // Attaches at once when the handle already exists, since HandleCreated only fires for later
      // creations.
      if (control.IsHandleCreated)
        OnHandleCreated((object) control, EventArgs.Empty);
      control.HandleCreated += new EventHandler(OnHandleCreated);
      control.HandleDestroyed += new EventHandler(OnHandleDestroyed);
    }

    internal HandleTracker(IntPtr A_0, IWindowMessageHandler A_1)
    {
      control = null;
      handle = A_0;
      messageHandler = A_1;
      // A raw handle has no creation event to wait for, so it is assigned right away.
      OnHandleCreated((object) this, EventArgs.Empty);
    }

    private static FieldInfo GetWindowProcPtrField()
    {
      if (HandleTracker.windowProcPtrField == null)
        HandleTracker.windowProcPtrField = typeof (NativeWindow).GetField("windowProcPtr", BindingFlags.Instance | BindingFlags.NonPublic);
      return HandleTracker.windowProcPtrField;
    }

    private IntPtr GetWindowProcPtr()
    {
      if (HandleTracker.GetWindowProcPtrField() != (FieldInfo) null)
      {
        try
        {
          return (IntPtr) HandleTracker.windowProcPtrField.GetValue((object) this);
        }
        catch
        {
        }
      }
      // Reached when the field is missing or reading it throws.
      return IntPtr.Zero;
    }

    internal virtual void BeginWaitForHandle()
    {
      waitingForHandle = true;
      waitStartTick = Environment.TickCount;
      // When c() returns true the handle is released at once; otherwise the check repeats on each
      // Application.Idle.
      if (c())
      {
        ReleaseTrackedHandle();
      }
      else
      {
        Application.Idle += new EventHandler(OnApplicationIdle);
      }
    }

    private void OnApplicationIdle(object A_0, EventArgs A_1)
    {
      // Keeps waiting while c() is false and at most 500 ms have passed: started at tick 1000, an
      // idle at 1400 returns, one at 1600 releases.
      if (!c() && Environment.TickCount - waitStartTick <= 500)
        return;
      Application.Idle -= new EventHandler(OnApplicationIdle);
      ReleaseTrackedHandle();
      // A handle created during the wait is assigned only now, after the old one is released.
      if (!pendingAssign)
        return;
      pendingAssign = false;
      AssignTrackedHandle();
    }

    internal virtual void OnHandleCreated(object A_0, EventArgs A_1)
    {
      if (waitingForHandle)
      {
        pendingAssign = true;
      }
      else
      {
        AssignTrackedHandle();
      }
    }

    private void AssignTrackedHandle()
    {
      if (control != null)
      {
        AssignHandle(control.Handle);
      }
      else
      {
        AssignHandle(handle);
      }
    }

    private void ReleaseTrackedHandle()
    {
      waitingForHandle = false;
      try
      {
        // Exceptions are swallowed; the wait state has already ended above.
        ReleaseHandle();
      }
      catch
      {
      }
    }

    internal virtual void OnHandleDestroyed(object A_0, EventArgs A_1)
    {
      BeginWaitForHandle();
    }

    protected override void WndProc(ref Message m)
    {
      if (waitingForHandle)
      {
        base.WndProc(ref m);
      }
      else
      {
        // The handler runs first; default processing happens only if it returns false, and
        // OnMessageProcessed then sees the possibly modified message and that flag.
        bool ak = messageHandler.ProcessMessage(ref m);
        if (!ak)
          base.WndProc(ref m);
        messageHandler.OnMessageProcessed(m, ak);
      }
    }
  }
}
