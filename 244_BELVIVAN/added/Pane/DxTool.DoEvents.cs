using System;
using System.Windows.Threading;

namespace BELVIVAN.DxToolkit
{
    internal static partial class DxTool
    {
        /// <summary>
        /// Processes the messages waiting on the current thread's dispatcher (down to background priority), so that
        /// what was invalidated is drawn before a long operation holds the thread.
        /// </summary>
        internal static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }
    }
}
