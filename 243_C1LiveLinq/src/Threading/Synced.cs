/*
 * Captures the creating thread's synchronization context, trampoline and dispatcher, and runs
 * callbacks through them. Post queues an action to the captured context, or runs it inline when
 * there was none. Background posts go at Background dispatcher priority, or otherwise after a
 * one-shot timer delay. StartTimer picks a dispatcher timer, a Windows Forms timer or a
 * thread-pool timer whose ticks are posted back, and returns a disposable that stops it.
 */
using C1.LiveLinq.Utils;
using SmartAssembly.Attributes;
using System;
using System.Threading;
using System.Windows.Threading;

namespace C1.LiveLinq.Threading
{
  [DoNotPrune]
  [DoNotObfuscate]
  class Synced
  {
    [DoNotPrune]
    [DoNotObfuscate]
    internal IDisposable StartTimer(TimeSpan interval, Action action, bool once = false)
    {
      // The returned disposable sets stopped, so a tick that was already queued before disposal
      // does nothing.
      bool stopped = false;
      Action stop = null;
      var origAction = action;
      action = () =>
     {
       if (stopped) return;
       // For a one-shot timer, stop runs before the callback, so the timer is halted and marked
       // stopped even if the callback throws.
       if (once)
       {
         stop();
       }
       origAction();
     };
      // The dispatcher timer ticks on the captured dispatcher's thread, so its ticks need no Post.
      if (_ctx is DispatcherSynchronizationContext) {
        var timer = new DispatcherTimer(DispatcherPriority.Normal, _dispatcher);
        stop = timer.Stop;
        timer.Interval = interval;
        timer.Tick += (s, e) => action();
        timer.Start();
      } else if (_ctx is System.Windows.Forms.WindowsFormsSynchronizationContext) {
        // The interval is cut to whole milliseconds, for example 1.9 ms becomes 1, and is at least 1.
        var timer = new System.Windows.Forms.Timer {
          Interval = Math.Max(1, (int)interval.TotalMilliseconds)
        };
        stop = timer.Stop;
        timer.Tick += (s, e) => action();
        timer.Start();
      }

      // With neither UI context, a thread-pool timer fires on a pool thread and sends each tick
      // through Post.
      if (stop == null) {
        // Declared before assignment so the callback can dispose its own timer on a one-shot run.
        Timer timer = null;
        timer =  new System.Threading.Timer(state => {
          if (once)
          {
            timer.Dispose();
          }
          if (!stopped)
          {
            Post(action);
          }
        }, null, interval, interval);
        stop = timer.Dispose;
      }
      // Every stop path also sets stopped, and Disposable.Create runs the combined stop at most
      // once.
      stop += () => stopped = true;
      return Disposable.Create(stop);
    }

    [DoNotPrune]
    [DoNotObfuscate]
    public void Post(Action action, bool backgroundTask = false) {
      // Wrapping comes before the null-context check, so the inline path also goes through the
      // trampoline.
      action = _trampoline.MakePosted(action);
      if (_ctx == null) {
        action();
        return;
      }
      if (!backgroundTask) {
        _ctx.Post(a => action(), null);
      }
      else {
        // run later when needed to free the UI
        if (_ctx is DispatcherSynchronizationContext) {
          _dispatcher.BeginInvoke(action, DispatcherPriority.Background);
        } else {
          // A background task without a dispatcher waits BackgroundTaskDelay, 100 ms by default,
          // and is then posted normally.
          StartTimer(BackgroundTaskDelay, () => _ctx.Post(a => action(), null), once: true);
        }
      }
    }

    [DoNotPrune]
    [DoNotObfuscate]
    public IDisposable Post(Action action, TimeSpan dueTime)
    {
      return StartTimer(dueTime, action, true);
    }

    public TimeSpan BackgroundTaskDelay = TimeSpan.FromMilliseconds(100);

    [DoNotPrune]
    [DoNotObfuscate]
    public EventHandler MakeSynced(EventHandler handler) {
      return (s, e) => Post(() => handler(s, e), false);
    }
    [DoNotPrune]
    [DoNotObfuscate]
    public Action MakeSynced(Action handler) {
      return () => Post(handler, false);
    }
    [DoNotPrune]
    [DoNotObfuscate]
    public static void PostToCurrent(Action action, bool backgroundTask = false) {
      // A new instance captures the context of the calling thread at call time.
      new Synced().Post(action, backgroundTask);
    }
    [DoNotPrune]
    [DoNotObfuscate]
    public static void PostToCurrentSyncContextIfAny(Action action) {
      // Unlike Post, this skips the trampoline and uses the context current at the call.
      if (SynchronizationContext.Current == null) {
        action();
      }
      else {
        SynchronizationContext.Current.Post(a => action(), null);
      }
    }

    /// <summary>
    /// These initializers capture the constructing thread's state; Dispatcher.CurrentDispatcher
    /// creates a dispatcher for that thread if it has none.
    /// </summary>
    private SynchronizationContext _ctx = SynchronizationContext.Current;
    private Trampoline _trampoline = Trampoline.Current;
    private Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
  }
}
