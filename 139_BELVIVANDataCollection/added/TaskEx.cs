using System.Threading.Tasks;
using System.Windows.Threading;

namespace BELVIVAN.DataCollection
{
    /// <summary>
    /// Waits for the collection's asynchronous operations from the synchronous WPF interfaces.
    /// </summary>
    internal static class TaskEx
    {
        /// <summary>
        /// Waits for the task while the dispatcher keeps running, so continuations posted back to this thread
        /// (the ones that finish the task) can run; exceptions of the task are thrown.
        /// </summary>
        public static void WaitWithNestedMessageLoop(Task task)
        {
            if (!task.IsCompleted)
            {
                var frame = new DispatcherFrame();
                task.ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }
            task.GetAwaiter().GetResult();
        }
    }
}
