/*
 * Adapts a Task to async-operation interfaces that report progress, completion, status and
 * cancellation. ActivityBase owns a CancellationTokenSource whose presence marks the object as
 * live: Dispose clears it, after which Disposed is true, CancellationToken throws and Cancel does
 * nothing. Activity<TResult> holds the Task and the caller-set handlers, forwards progress and
 * completion to them, and GetResults blocks on the Task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BELVIVAN.Document
{
    internal abstract class ActivityBase : IDisposable, IExecutionContext, IAsyncInfo
    {
        /// <summary>
        /// Each new activity takes the current counter value as its id, then the counter is
        /// incremented, wrapping to zero past uint.MaxValue.
        /// </summary>
        static private uint s_Id;
        private uint _id;

        protected CancellationTokenSource m_CancellationTokenSource = null;
        
        /// <summary>
        /// Volatile so values written on one thread are seen by threads reading them through
        /// IAsyncInfo.
        /// </summary>
        public volatile AsyncStatus Status = AsyncStatus.Started;
        public volatile Exception Exception = null;

        public ActivityBase()
        {
            _id = s_Id;
            unchecked
            {
                s_Id++;
            }
            m_CancellationTokenSource = new CancellationTokenSource();
        }

        ~ActivityBase()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_CancellationTokenSource != null)
                {
                    m_CancellationTokenSource.Dispose();
                    m_CancellationTokenSource = null;
                }
            }
        }

        /// <summary>
        /// Cancels before disposing, because Cancel does nothing once Dispose has cleared the token
        /// source.
        /// </summary>
        void IAsyncInfo.Close()
        {
            Cancel();
            Dispose();
        }

        public virtual void Cancel()
        {
            if (m_CancellationTokenSource != null)
            {
                m_CancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Stops on either OnLongOperation returning false or a cancellation request; copying the
        /// field to a local keeps a concurrent Dispose from nulling it between the check and the
        /// read.
        /// </summary>
        public void LongOperationThrowIfCancelled(double complete)
        {
            if (!OnLongOperation(complete, true)) throw new OperationCanceledException();
            CancellationTokenSource cts = m_CancellationTokenSource;
            if (cts != null && cts.IsCancellationRequested) throw new OperationCanceledException();
        }
        public bool Disposed
        {
            get { return m_CancellationTokenSource == null; }
        }
        public CancellationToken CancellationToken
        {
            get
            {
                if (m_CancellationTokenSource == null) throw new InvalidOperationException();
                return m_CancellationTokenSource.Token;
            }
        }

        public abstract void OnCompleted();
        public abstract bool OnLongOperation(double complete, bool canCancel);

        AsyncStatus IAsyncInfo.Status
        {
            get { return Status; }
        }

        Exception IAsyncInfo.ErrorCode
        {
            get { return Exception; }
        }

        uint IAsyncInfo.Id
        {
            get { return _id; }
        }
    }
    internal class Activity<TResult> : ActivityBase, IAsyncOperationWithProgress<TResult, double>, IAsyncActionWithProgress<double>
    {
        protected Task<TResult> m_Task = null;

        private AsyncOperationProgressHandler<TResult, double> _progress = null;
        private AsyncOperationWithProgressCompletedHandler<TResult, double> _completed = null;
        private AsyncActionProgressHandler<double> _actionProgress = null;
        private AsyncActionWithProgressCompletedHandler<double> _actionCompleted = null;
        
        /// <summary>
        /// Calls whichever of the operation and action completion handlers are set, passing the
        /// current Status.
        /// </summary>
        public override void OnCompleted()
        {
            if (_completed != null) { _completed(this, Status); }
            if (_actionCompleted != null) { _actionCompleted(this, Status); }
        }

        /// <summary>
        /// Always returns true, so cancellation reaches LongOperationThrowIfCancelled only through
        /// the token source.
        /// </summary>
        public override bool OnLongOperation(double complete, bool canCancel)
        {
            if (_progress != null) { _progress(this, complete); }
            if (_actionProgress != null) { _actionProgress(this, complete); }
            return true;
        }

        public Task<TResult> Task
        {
            get
            {
                return m_Task;
            }
            set
            {
                m_Task = value;
            }
        }

        /// <summary>
        /// Task must be assigned first; Wait rethrows a faulted or cancelled Task as
        /// AggregateException.
        /// </summary>
        TResult IAsyncOperationWithProgress<TResult, double>.GetResults()
        {
            if (Disposed) throw new InvalidOperationException();
            m_Task.Wait();
            return m_Task.Result;
        }

        AsyncOperationProgressHandler<TResult, double> IAsyncOperationWithProgress<TResult, double>.Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        AsyncOperationWithProgressCompletedHandler<TResult, double> IAsyncOperationWithProgress<TResult, double>.Completed
        {
            get { return _completed; }
            set { _completed = value; }
        }

        void IAsyncActionWithProgress<double>.GetResults()
        {
            if (Disposed) throw new InvalidOperationException();
            m_Task.Wait();
        }

        AsyncActionProgressHandler<double> IAsyncActionWithProgress<double>.Progress
        {
            get { return _actionProgress; }
            set { _actionProgress = value; }
        }

        AsyncActionWithProgressCompletedHandler<double> IAsyncActionWithProgress<double>.Completed
        {
            get { return _actionCompleted; }
            set { _actionCompleted = value; }
        }
    }
}
