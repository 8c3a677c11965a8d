/*
 * Defines the abstract base for document sources. Subclasses supply generation, paging,
 * link-target lookup, action execution, parameter validation, export and printing through the
 * Internal* members. This class wraps each of these in a synchronous method and, except printing,
 * a task-based async variant. Generate, export, execute-action and validate-parameters runs occupy
 * the single _mainActivity slot, which blocks further such runs until it is cleared. Page and
 * link-target lookups sit in the shared Activities list, deduplicated by key, and are cancelled
 * before generate, execute action or print begins. Each async run ends in its activity's Finished,
 * which sets the status, logs failures, clears its slot and raises the matching completed event,
 * while LongOperation carries progress and cancellation and SecurityError can ask for retries.
 */
using System;
using System.Net;
using System.Drawing.Design;
using System.Threading;
using System.Reflection;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.Generic;

#region Migration

using SmartAssembly.Attributes;
using C1.Win.Document.Export;
using C1.Win.Document.Util;

#endregion

namespace C1.Win.Document
{
    public abstract partial class C1DocumentSource: Component, IExecutionContext , IC1PageOwner
    {
        #region ** fields

        /// <summary>
        /// Shared by the field initializer, Init and the DefaultValue attribute on
        /// AsyncMethodsUseAwaitPattern, so the designer treats false as the value that need not be
        /// serialized.
        /// </summary>
        private const bool c_DefAsyncMethodsUseAwaitPattern = false;
        /// <summary>
        /// Read once in the static constructor and exposed through IsUserInteractive; later changes
        /// to Environment.UserInteractive are not picked up.
        /// </summary>
        private static bool s_isUserInteractive;
        /// <summary>
        /// When true, an activity's Finished rethrows the failure or cancellation exception out of
        /// the task body, so awaiting code observes it; when false, async errors reach callers only
        /// through the completed events and the activity status.
        /// </summary>
        private bool _asyncMethodsUseAwaitPattern = c_DefAsyncMethodsUseAwaitPattern;
        /// <summary>
        /// Built in Init by the virtual CreateParametersCollection, so a subclass can supply its
        /// own collection type.
        /// </summary>
        private ParameterCollection _parameters;
        /// <summary>
        /// Starts at GetDefPaginated(); later changes go through the Paginated setter, which checks
        /// Features and marks the source dirty.
        /// </summary>
        private bool _paginated;
        /// <summary>
        /// One instance for the source's whole lifetime; Print() passes it directly, while
        /// Print(PrinterSettings) copies it first so the defaults are not altered.
        /// </summary>
        private C1PrintOptions _defaultPrintOptions = new C1PrintOptions();
        /// <summary>
        /// Cleared when generate, export or print begins; entries come from AddToLog, called both
        /// by the synchronous catch blocks and by activity Finished.
        /// </summary>
        private LogEntryList _log;
        /// <summary>
        /// Set once, under SyncObject, in Dispose; every On* event raiser tests it, so no events
        /// are raised after disposal.
        /// </summary>
        private bool _isDisposed = false;
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool AddNagWatermark = false;

        /// <summary>
        /// True after ClearContent or a Paginated change; generation, synchronous or async, sets it
        /// back to false. Written through Dirty so DirtyChanged fires only on a real change.
        /// </summary>
        private bool _dirty = false;
        private int _pageCount = 0;
        /// <summary>
        /// Created in Init; guards Dispose, ClearContent, CancelAsync and the creation of every
        /// async activity, so the allowed-check and the assignment of _mainActivity happen as one
        /// step.
        /// </summary>
        private object _syncObject;

        /// <summary>
        /// Holds the one running generate, export, execute-action or validate-parameters activity;
        /// null means none, which is what the Is*Allowed checks and IsAsyncOperationActive test.
        /// The activity clears it itself, with Interlocked.Exchange, when it finishes.
        /// </summary>
        private ActivityBase _mainActivity;
        /// <summary>
        /// Page and link-target lookups in flight; always accessed under lock on this object,
        /// because tasks remove themselves from it on their own threads.
        /// </summary>
        private Activities _activities;
        /// <summary>
        /// Changed through the BusyState setter, except in activity Finished, which writes the
        /// field directly to control when BusyStateChanged fires.
        /// </summary>
        private C1DocumentSourceBusyState _busyState;

        #endregion

        #region ** ctor

        static C1DocumentSource()
        {
            // Captured once per process, before any instance exists.
            s_isUserInteractive = Environment.UserInteractive;
        }
        public C1DocumentSource()
        {
            // Init is virtual and runs from this base constructor, so an override executes before
            // the body of any derived constructor.
            Init();
        }

        #endregion

        #region ** methods

        // not to serialize the Paginated property
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializePaginated()
        {
            // Compares against the virtual default rather than a constant, so a subclass with a
            // different default still serializes only real changes.
            return !(_paginated == GetDefPaginated());
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetPaginated()
        {
            _paginated = GetDefPaginated();
        }

        /// <summary>
        /// Asks the LongOperation handlers whether to go on at the given completion fraction; a
        /// cancel request becomes OperationCanceledException, which the synchronous methods catch,
        /// log and swallow.
        /// </summary>
        private void LongOperationThrowIfCancelled(double complete)
        {
            if (!OnLongOperation(complete, true))
                throw new OperationCanceledException();
        }
        /// <summary>
        /// Cancels pending page and link-target lookups, then spins until every running one has
        /// removed itself in Finished. The lock is released before the wait because those tasks
        /// take the same lock to remove themselves.
        /// </summary>
        private void CancelActivities()
        {
            lock (_activities)
            {
                _activities.Cancel();
            }
            do
            {
            } while (_activities.HasUnfinishedActivities());
        }
        /// <summary>
        /// True only while the main activity is an export; page lookups do not affect it.
        /// </summary>
        internal bool IsExporting()
        {
            return _mainActivity is ExportActivity;
        }
        internal bool IsValidatingParameters()
        {
            return _mainActivity is ValidateParametersActivity;
        }

        /// <summary>
        /// Fires PageCountChanged, and with it PagesClear, only when the count actually changes, so
        /// repeated resets on an empty source stay silent.
        /// </summary>
        internal void ResetPageCount()
        {
            if (PageCount != 0)
            {
                PageCount = 0;
                FirePageCountChanged();
            }
        }

        /// <summary>
        /// Subclasses override this to choose the initial Paginated value; because Init calls it,
        /// an override runs before the derived constructor body and cannot depend on fields set
        /// there.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual bool GetDefPaginated()
        {
            return true;
        }
        /// <summary>
        /// Designer serialization hooks, found by the ShouldSerialize/Reset naming convention, that
        /// delegate to the options object itself.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeDefaultPrintOptions()
        {
            return _defaultPrintOptions.ShouldSerialize();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetDefaultPrintOptions()
        {
            _defaultPrintOptions.Reset();
        }

        /// <summary>
        /// Base Component disposal runs first and outside the lock; the IsDisposed test under
        /// SyncObject then makes InternalDispose run at most once, even when Dispose is called
        /// again or from several threads.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            lock (SyncObject)
            {
                if (IsDisposed) return;
                _isDisposed = true;
                InternalDispose();
            }
        }

        /// <summary>
        /// Resets every piece of per-instance state; the busy state starts as Ready and there is no
        /// main activity, so any operation may start immediately.
        /// </summary>
        protected virtual void Init()
        {
            _log = new LogEntryList();
            _parameters = CreateParametersCollection();
            _asyncMethodsUseAwaitPattern = c_DefAsyncMethodsUseAwaitPattern;
            _busyState = C1DocumentSourceBusyState.Ready;
            _syncObject = new object();
            _activities = new Activities();
            _paginated = GetDefPaginated();
        }

        /// <summary>
        /// Sets Owner so each parameter collection refers back to the source that created it.
        /// </summary>
        protected virtual ParameterCollection CreateParametersCollection()
        {
            return new ParameterCollection()
            {
                Owner = this
            };
        }

        /// <summary>
        /// Returns true to continue and false only when a handler cancels and cancelling is
        /// allowed. For example, with canCancel false and a handler setting Cancel, the result is
        /// still true; with no handler or after disposal it is always true.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected internal virtual bool OnLongOperation(double complete, bool canCancel)
        {
            if (!IsDisposed && LongOperation != null)
            {
                LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
                LongOperation?.Invoke(this, e);
                return !e.CanCancel || !e.Cancel;
            }
            return true;
        }
        /// <summary>
        /// Raised by subclasses when pages become available, with the first index and the number of
        /// pages loaded.
        /// </summary>
        protected virtual void OnPagesLoaded(int startIndex, int count)
        {
            if (!IsDisposed && PagesLoaded != null)
                PagesLoaded(this, new PagesLoadedEventArgs(startIndex, count));
        }
        protected virtual void OnPagesClear()
        {
            if (!IsDisposed && PagesClear != null)
                PagesClear(this, EventArgs.Empty);
        }
        protected void OnDirtyChanged()
        {
            if (!IsDisposed && DirtyChanged != null)
                DirtyChanged(this, EventArgs.Empty);
        }
        protected virtual void OnBusyStateChanged()
        {
            if (!IsDisposed && BusyStateChanged != null)
                BusyStateChanged(this, EventArgs.Empty);
        }
        protected virtual void OnPageCountChanged()
        {
            if (!IsDisposed && PageCountChanged != null)
                PageCountChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Cancellation is reported as Cancelled true with a null Error, so handlers can tell a
        /// cancel from a failure; the user-state argument is always null.
        /// </summary>
        protected virtual void OnGenerateCompleted(Exception exception)
        {
            if (!IsDisposed && GenerateCompleted != null)
            {
                GenerateCompleted(this, new AsyncCompletedEventArgs(
                    exception is OperationCanceledException ? null : exception,
                    exception is OperationCanceledException,
                    null));
            }
        }
        /// <summary>
        /// Same mapping as the other completion raisers: a cancellation gives a null error and a
        /// true cancelled flag, together with the action and any resulting position.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual void OnExecuteActionCompleted(C1DocumentAction action, C1BookmarkPosition position, Exception exception)
        {
            if (!IsDisposed && ExecuteActionCompleted != null)
            {
                ExecuteActionCompleted(this, new ExecuteActionCompletedEventArgs(action, position,
                    exception is OperationCanceledException ? null : exception,
                    exception is OperationCanceledException));
            }
        }
        protected virtual void OnValidateParametersCompleted(List<ParameterValidationError> errors, Exception exception)
        {
            if (!IsDisposed && ValidateParametersCompleted != null)
            {
                ValidateParametersCompleted(this, new ValidateParametersCompletedEventArgs(errors,
                    exception is OperationCanceledException ? null : exception,
                    exception is OperationCanceledException));
            }
        }
        /// <summary>
        /// Unlike the generate, export, action and validation raisers, the exception is passed even
        /// when it is a cancellation, so the event arguments can carry both an error and the
        /// cancelled flag.
        /// </summary>
        protected virtual void OnGetPageCompleted(int pageIndex, C1Page page, Exception exception)
        {
            if (!IsDisposed && GetPageCompleted != null)
            {
                GetPageCompleted(this, new GetPageCompletedEventArgs(
                    pageIndex,
                    page,
                    exception,
                    exception is OperationCanceledException));
            }
        }
        /// <summary>
        /// Passes the exception through unchanged, including a cancellation, like
        /// OnGetPageCompleted.
        /// </summary>
        protected virtual void OnGetLinkTargetPositionCompleted(C1LinkTargetBase linkTarget, C1BookmarkPosition position, Exception exception)
        {
            if (!IsDisposed && GetLinkTargetPositionCompleted != null)
            {
                GetLinkTargetPositionCompleted(this, new GetLinkTargetPositionCompletedEventArgs(
                    linkTarget,
                    position,
                    exception,
                    exception is OperationCanceledException));
            }
        }
        protected virtual void OnExportCompleted(ExportFilter exporter, Exception exception)
        {
            if (!IsDisposed && ExportCompleted != null)
            {
                ExportCompleted(this, new ExportCompletedEventArgs(exporter,
                    exception is OperationCanceledException ? null : exception,
                    exception is OperationCanceledException));
            }
        }

        /// <summary>
        /// Returns whether the failed operation should be retried; with no handler or after
        /// disposal the answer is false and the SecurityException propagates. failedAttemptCount is
        /// 0 for the first failure and grows by one per retry.
        /// </summary>
        protected virtual bool OnSecurityError(string path, int failedAttemptCount)
        {
            if (IsDisposed || SecurityError == null)
            {
                return false;
            }
            SecurityErrorEventArgs securityErrorEventArgs = new SecurityErrorEventArgs(path, failedAttemptCount);
            SecurityError(this, securityErrorEventArgs);
            return securityErrorEventArgs.Retry;
        }

        /// <summary>
        /// PagesClear follows PageCountChanged only when the new count is zero, so a clear raises
        /// both events in that order.
        /// </summary>
        protected void FirePageCountChanged()
        {
            if (IsDisposed) return;
            OnPageCountChanged();
            if (PageCount == 0)
                OnPagesClear();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual void InternalCancel()
        {
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual void InternalDispose()
        {
        }

        /// <summary>
        /// Called by ClearContent under SyncObject after the busy check; PageCount and Dirty are
        /// updated by the caller, not here.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal abstract void InternalClearContent();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile);


        /// <summary>
        /// Null until Init has run; all activity creation locks on this object.
        /// </summary>
        internal object SyncObject
        {
            get { return _syncObject; }
        }

        /// <summary>
        /// The context is the source itself for synchronous Generate and the activity for the async
        /// path; implementations report progress and check cancellation through it.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal abstract void InternalGenerate(IExecutionContext context);

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal abstract C1BookmarkPosition InternalExecuteAction(C1DocumentAction action, IExecutionContext context);

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal abstract void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context);

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal abstract void InternalExport(ExportFilter exporter, IExecutionContext context);

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal abstract C1Page InternalGetPage(int pageIndex, IExecutionContext context);

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal abstract C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context);

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal abstract void InternalPrint(C1PrintOptions options, IExecutionContext context);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract C1DocumentSourceContext GetContext();
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void SetContext(C1DocumentSourceContext context);

        /// <summary>
        /// Cancellation is logged with severity Cancelled, no exception object and an empty
        /// message; anything else becomes a Critical entry carrying the exception and its message.
        /// </summary>
        public LogEntry AddToLog(Exception ex)
        {
            if (ex is OperationCanceledException)
                return _log.Add(LogEntrySeverity.Cancelled, null, string.Empty);
            else
                return _log.Add(LogEntrySeverity.Critical, ex, ex.Message);
        }
        public LogEntry AddToLog(LogEntrySeverity severity, string message)
        {
            return _log.Add(severity, null, message);
        }
        /// <summary>
        /// The message is built with string.Format before logging, so a format string referring to
        /// more arguments than supplied throws FormatException here.
        /// </summary>
        public LogEntry AddToLog(LogEntrySeverity severity, string format, params object[] args)
        {
            return _log.Add(severity, null, string.Format(format, args));
        }

        /// <summary>
        /// Returns null when the position is null or its render fragment is not a text fragment;
        /// otherwise the fragment decides the word bounds.
        /// </summary>
        public C1DocumentRange GetWordDocumentRange(C1DocumentTextPosition position, IC1TextMeasurementContext textMeasurementContext)
        {
            if (position == null)
                return null;
            IC1TextFragment textFragment = position.RenderFragment as IC1TextFragment;
            if (textFragment != null)
                return textFragment.GetWordDocumentRange(position, textMeasurementContext);
            return null;
        }
        /// <summary>
        /// Returns null for a missing or identical start and end. Positions in the same fragment
        /// are handled by that fragment, and null comes back if it is not a text fragment;
        /// positions in different fragments yield a free-layout range spanning them.
        /// </summary>
        public virtual C1DocumentRange GetDocumentRange(C1DocumentTextPosition startPosition, C1DocumentTextPosition endPosition, IC1TextMeasurementContext textMeasurementContext)
        {
            if (startPosition == null ||  endPosition == null || startPosition == endPosition)
                return null;
            if (startPosition.RenderFragment == endPosition.RenderFragment)
            {
                IC1TextFragment startFragment = startPosition.RenderFragment as IC1TextFragment;
                if (startFragment != null)
                    return startFragment.GetDocumentRange(startPosition, endPosition, textMeasurementContext);
                return null;
            }
            return C1FreeLayoutDocumentRange.Create(startPosition, endPosition, textMeasurementContext, this);
        }
        /// <summary>
        /// Covers the whole content of this source, measured with the given context.
        /// </summary>
        public virtual C1DocumentRange GetWholeDocumentRange(IC1TextMeasurementContext textMeasurementContext)
        {
            return C1FreeLayoutDocumentRange.Create(textMeasurementContext, this);
        }
        /// <summary>
        /// Covers a single page rather than the whole source.
        /// </summary>
        public virtual C1DocumentRange GetPageDocumentRange(C1Page page, IC1TextMeasurementContext textMeasurementContext)
        {
            return C1FreeLayoutDocumentRange.Create(textMeasurementContext, page);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Metafile> GetPageMetafiles(System.Func<bool> callback)
        {
            // While generation runs, the callback is polled in a tight loop; it lets the waiting
            // caller pump and returns false to abandon the request, giving null.
            while (BusyState == C1DocumentSourceBusyState.Generating)
            {
                if (!callback())
                {
                    return null;
                }
            }
            int pageCount = PageCount;
            // An empty source gives null, not an empty list.
            if (pageCount <= 0)
            {
                return null;
            }
            if (!callback())
            {
                return null;
            }

            List<Metafile> list = new List<Metafile>();
            for (int i = 0; i < pageCount; i++)
            {
                try
                {
                    // Reuses an in-flight lookup for the same page if one exists, then polls until
                    // the task is canceled, faulted or completed; the callback's return value is
                    // ignored during this wait.
                    Task<C1Page> page = GetPageAsync(i);
                    TaskStatus aspStatus;
                    do
                    {
                        callback();
                        aspStatus = page.Status;
                    }
                    while (aspStatus != TaskStatus.Canceled && aspStatus != TaskStatus.Faulted && aspStatus != TaskStatus.RanToCompletion);
                    // Only a loaded page is turned into a metafile; a null page or metafile is
                    // skipped, so the list may hold fewer entries than pageCount.
                    if (page.Result != null)
                    {
                        Metafile metafile;
                        bool disposeMetafile;
                        GetPageMetafile(i, out metafile, out disposeMetafile);
                        if (metafile != null)
                        {
                            list.Add(metafile);
                        }
                    }
                    // A false callback after a page stops the loop, but the metafiles collected so
                    // far are still returned.
                    if (!callback())
                    {
                        break;
                    }
                }
                catch
                {
                }
            }
            return list;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawPage(C1Graphics graphics, int pageIndex)
        {
            // Synchronous page fetch, then drawing at the origin with default attributes.
            C1Page page = GetPage(pageIndex);
            page.Draw(graphics, Utils.ZeroPoint, null, null, DrawAttrs.Default);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsAsyncOperationActive()
        {
            // Only the main activity counts; page and link-target lookups in progress do not make
            // this true.
            return _mainActivity != null;
        }

        #region ** generate

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual void BeginGenerate()
        {
            // The disposal check comes before the allowed check, so a disposed source always
            // reports the same error regardless of running activities.
            if (IsDisposed)
                throw new InvalidOperationException();
            if (!IsGenerateAllowed())
                throw new InvalidOperationException();

            // Page and link-target lookups are cancelled and waited for before the page count is
            // reset, then the log is cleared and the source enters Generating.
            CancelActivities();
            _log.Clear();
            BusyState = C1DocumentSourceBusyState.Generating;
            ResetPageCount();
        }
        private object InternalGenerateAsync()
        {
            // Reads its activity from _mainActivity, which GenerateAsyncEx assigns before starting
            // the task.
            GenerateActivity activity = (GenerateActivity)_mainActivity;
            try
            {
                activity.LongOperationThrowIfCancelled(0);
                int failedAttemptCount = 0;
                // Repeats until InternalGenerate succeeds or the SecurityError handler declines;
                // there is no attempt limit here. A handler retrying only while failedAttemptCount
                // is below 2 allows three attempts before the third failure is thrown.
                while (true)
                {
                    try
                    {
                        InternalGenerate(activity);
                        activity.Finished(null, null);
                        return null;
                    }
                    catch (SecurityException se)
                    {
                        if (!OnSecurityError(se.Path, failedAttemptCount))
                        {
                            throw;
                        }
                        failedAttemptCount += 1;
                    }
                }
            }
            catch (Exception e)
            {
                // Any error, including a cancellation or a declined SecurityException, is handed
                // to Finished, which logs it and raises GenerateCompleted.
                activity.Finished(null, e);
                return null;
            }
        }

        public virtual bool IsGenerateAllowed()
        {
            // Virtual, so a subclass can add conditions; the base only requires that no main
            // activity is running.
            return _mainActivity == null;
        }
        /// <summary>
        /// Generation on the calling thread, with the source itself as context, so progress reaches
        /// LongOperation handlers directly. GenerateCompleted is not raised on this path.
        /// </summary>
        public void Generate()
        {
            BeginGenerate();
            try
            {
                int failedAttemptCount = 0;
                while (true)
                {
                    try
                    {
                        // The cancel check sits inside the retry loop, so handlers are asked again
                        // before each retry.
                        LongOperationThrowIfCancelled(0);
                        InternalGenerate(this);
                        // Reports completion at 1 with canCancel false, so a cancel request at
                        // this point is ignored.
                        OnLongOperation(1, false);
                        break;
                    }
                    catch (SecurityException se)
                    {
                        if (!OnSecurityError(se.Path, failedAttemptCount))
                        {
                            throw;
                        }
                        failedAttemptCount += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged before the rethrow; a cancellation is logged and then
                // swallowed, so Generate returns normally.
                AddToLog(ex);
                if (ex is OperationCanceledException)
                    return;
                else
                    throw;
            }
            finally
            {
                // Runs on success, failure and cancellation alike: afterwards the source is Ready
                // and not Dirty, unless it was disposed meanwhile.
                if (!IsDisposed)
                {
                    BusyState = C1DocumentSourceBusyState.Ready;
                    Dirty = false;
                }
            }
        }

        public IAsyncActionWithProgress<double> GenerateAsyncEx()
        {
            // Under SyncObject, the allowed check in BeginGenerate and the assignment of
            // _mainActivity happen together, so two callers cannot both start.
            lock (SyncObject)
            {
                BeginGenerate();
                GenerateActivity newActivity = new GenerateActivity()
                {
                    Owner = this
                };
                // Created unstarted and started only after _mainActivity is set, because
                // InternalGenerateAsync reads its activity from that field. No cancellation token
                // is given to this task; cancellation reaches the work through the activity
                // context.
                newActivity.Task = new Task<object>(
                    InternalGenerateAsync);
                _mainActivity = newActivity;
                newActivity.Task.Start();
                return newActivity;
            }
        }
        /// <summary>
        /// Returns the activity's task; with AsyncMethodsUseAwaitPattern false the task completes
        /// without error even when generation fails.
        /// </summary>
        public Task GenerateAsync()
        {
            IAsyncActionWithProgress<double> activity = GenerateAsyncEx();
            return ((GenerateActivity)activity).Task;
        }
        #endregion

        #region ** execute action

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual bool IsExecuteActionAllowed()
        {
            // Same rule as generation: no main activity may be running.
            return _mainActivity == null;
        }

        private void BeginExecuteAction(C1DocumentAction action)
        {
            // Unlike BeginGenerate, neither the log nor PageCount is reset; the busy state is
            // still set to Generating.
            if (IsDisposed)
                throw new InvalidOperationException();
            if (!IsExecuteActionAllowed())
                throw new InvalidOperationException();

            CancelActivities();
            BusyState = C1DocumentSourceBusyState.Generating;
        }
        private C1BookmarkPosition InternalExecuteActionAsync(object data)
        {
            // Reads the activity from _mainActivity; the initial cancel check goes to the owner's
            // LongOperation handlers.
            ExecuteActionActivity activity = (ExecuteActionActivity)_mainActivity;
            try
            {
                LongOperationThrowIfCancelled(0);
                // The resulting position is both the task result and, through Finished, part of
                // ExecuteActionCompleted.
                C1BookmarkPosition result = InternalExecuteAction(activity.Action, activity);
                activity.Finished(result, null);
                return result;
            }
            catch (Exception e)
            {
                activity.Finished(null, e);
                return null;
            }
        }
        /// <summary>
        /// Cancellation returns null; other errors are logged and rethrown. Dirty is left
        /// unchanged, unlike Generate.
        /// </summary>
        public C1BookmarkPosition ExecuteAction(C1DocumentAction action)
        {
            BeginExecuteAction(action);
            try
            {
                LongOperationThrowIfCancelled(0);
                C1BookmarkPosition result = InternalExecuteAction(action, this);
                OnLongOperation(1, false);
                return result;
            }
            catch (Exception ex)
            {
                AddToLog(ex);
                if (ex is OperationCanceledException)
                    return null;
                else
                    throw;
            }
            finally
            {
                if (!IsDisposed)
                {
                    BusyState = C1DocumentSourceBusyState.Ready;
                }
            }
        }
        /// <summary>
        /// The task gets the activity's cancellation token and is started only after _mainActivity
        /// is set, under SyncObject.
        /// </summary>
        public IAsyncOperationWithProgress<C1BookmarkPosition, double> ExecuteActionAsyncEx(C1DocumentAction action)
        {
            lock (SyncObject)
            {
                BeginExecuteAction(action);
                ExecuteActionActivity newActivity = new ExecuteActionActivity()
                {
                    Owner = this,
                    Action = action
                };
                newActivity.Task = new Task<C1BookmarkPosition>(
                    InternalExecuteActionAsync,
                    newActivity.CancellationToken);
                _mainActivity = newActivity;
                newActivity.Task.Start();
                return newActivity;
            }
        }
        /// <summary>
        /// Returns the activity's task typed with the resulting bookmark position.
        /// </summary>
        public Task<C1BookmarkPosition> ExecuteActionAsync(C1DocumentAction action)
        {
            IAsyncOperationWithProgress<C1BookmarkPosition, double> operation = ExecuteActionAsyncEx(action);
            return ((ExecuteActionActivity)operation).Task;
        }

        #endregion

        #region ** validate parameters

        /// <summary>
        /// Not virtual, unlike the other allowed checks; it only requires that no main activity is
        /// running.
        /// </summary>
        internal bool IsValidateParametersAllowed()
        {
            return _mainActivity == null;
        }

        /// <summary>
        /// Only checks; it does not cancel lookups, clear the log or change BusyState.
        /// </summary>
        private void BeginValidateParameters()
        {
            if (IsDisposed)
                throw new InvalidOperationException();
            if (!IsValidateParametersAllowed())
                throw new InvalidOperationException();
        }
        private List<ParameterValidationError> DoValidateParameters(IExecutionContext context)
        {
            // A fresh list per call, so an attempt retried after a SecurityException does not keep
            // errors from the failed attempt.
            List<ParameterValidationError> errors = new List<ParameterValidationError>();
            InternalValidateParameters(errors, context);
            return errors;
        }
        private List<ParameterValidationError> InternalValidateParametersAsync(object data)
        {
            // Reads the activity from _mainActivity, which ValidateParametersAsyncEx assigns
            // before starting the task.
            ValidateParametersActivity activity = (ValidateParametersActivity)_mainActivity;
            List<ParameterValidationError> errors = null;
            try
            {
                activity.LongOperationThrowIfCancelled(0);
                int failedAttemptCount = 0;
                while (true)
                {
                    try
                    {
                        errors = DoValidateParameters(activity);
                        // The same list is both the task result and the errors passed to
                        // ValidateParametersCompleted.
                        activity.Finished(errors, null);
                        return errors;
                    }
                    catch (SecurityException se)
                    {
                        if (!OnSecurityError(se.Path, failedAttemptCount))
                        {
                            throw;
                        }
                        failedAttemptCount += 1;
                    }
                }
            }
            catch (Exception e)
            {
                activity.Finished(null, e);
                return null;
            }
        }

        /// <summary>
        /// Uses SyncActivitiesContext, so no LongOperation events fire and nothing can cancel;
        /// BusyState is unchanged, and exceptions other than a retried SecurityException propagate
        /// without being logged.
        /// </summary>
        public List<ParameterValidationError> ValidateParameters()
        {
            BeginValidateParameters();

            int failedAttemptCount = 0;
            List<ParameterValidationError> errors;
            while (true)
            {
                try
                {
                    errors = DoValidateParameters(SyncActivitiesContext.Instance);
                    break;
                }
                catch (SecurityException se)
                {
                    if (!OnSecurityError(se.Path, failedAttemptCount))
                    {
                        throw;
                    }
                    failedAttemptCount += 1;
                }
            }
            return errors;
        }
        /// <summary>
        /// The activity is passed as task state and stored in _mainActivity before Start. It is not
        /// a LongOperationActivity, so BusyState stays as it was and progress is not forwarded to
        /// the owner's LongOperation handlers.
        /// </summary>
        public IAsyncOperationWithProgress<List<ParameterValidationError>, double> ValidateParametersAsyncEx()
        {
            lock (SyncObject)
            {

                BeginValidateParameters();
                ValidateParametersActivity newActivity = new ValidateParametersActivity()
                {
                    Owner = this
                };
                newActivity.Task = new Task<List<ParameterValidationError>>(
                    InternalValidateParametersAsync,
                    newActivity);
                _mainActivity = newActivity;
                newActivity.Task.Start();
                return newActivity;
            }
        }
        public Task<List<ParameterValidationError>> ValidateParametersAsync()
        {
            IAsyncOperationWithProgress<List<ParameterValidationError>, double> activity = ValidateParametersAsyncEx();
            return ((ValidateParametersActivity)activity).Task;
        }

        #endregion

        #region ** export

        /// <summary>
        /// Hook called after the filter is attached to this source and before any options dialog is
        /// shown.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual void InternalSetupExporter(ExportFilter exporter)
        {
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual bool IsExportAllowed()
        {
            return _mainActivity == null;
        }
        /// <summary>
        /// Returns whether the export should go ahead. The filter is attached first so
        /// InternalSetupExporter and the options dialog can read this source.
        /// </summary>
        private bool BeginExport(ExportFilter exporter)
        {
            if (IsDisposed)
                throw new InvalidOperationException();
            if (!IsExportAllowed())
                throw new InvalidOperationException();
            exporter.DocumentSource = this;

            InternalSetupExporter(exporter);

            bool doExport;
            // The options dialog appears only when the filter asks for it and its provider can
            // show one; declining it detaches the source and returns false, leaving the log and
            // BusyState untouched.
            if (exporter.ShowOptions && exporter.ExportProvider.CanShowOptions)
                doExport = exporter.ShowOptionsDialog();
            else
                doExport = true;
            if (doExport)
            {
                _log.Clear();
                BusyState = C1DocumentSourceBusyState.Exporting;
            }
            else
                exporter.DocumentSource = null;

            return doExport;
        }
        private object InternalExportAsync(object data)
        {
            // Reads the activity from _mainActivity, which ExportAsyncEx assigns before starting
            // the task.
            ExportActivity activity = (ExportActivity)_mainActivity;
            try
            {
                activity.LongOperationThrowIfCancelled(0);
                InternalExport(activity.Exporter, activity);
                // Finished, and with it ExportCompleted, runs before the preview is shown.
                activity.Finished(null, null);
                if (activity.Exporter.Preview)
                {
                    activity.Exporter.ShowPreview();
                }
                return null;
            }
            catch (Exception e)
            {
                activity.Finished(null, e);
                return null;
            }
            finally
            {
                // Detaches the filter on every path, including when Finished rethrows under the
                // await pattern.
                activity.Exporter.DocumentSource = null;
            }
        }

        /// <summary>
        /// Returns quietly when the options dialog is declined. Errors are logged and cancellation
        /// is swallowed.
        /// </summary>
        public void Export(ExportFilter exportFilter)
        {
            if (!BeginExport(exportFilter))
                return;
            try
            {
                InternalExport(exportFilter, this);
                if (exportFilter.Preview)
                {
                    exportFilter.ShowPreview();
                }
            }
            catch (Exception ex)
            {
                AddToLog(ex);
                if (ex is OperationCanceledException)
                    return;
                else
                    throw;
            }
            finally
            {
                // The filter is detached before BusyState returns to Ready, so it never keeps a
                // reference to this source after the call.
                exportFilter.DocumentSource = null;
                if (!IsDisposed)
                    BusyState = C1DocumentSourceBusyState.Ready;
            }
        }

        /// <summary>
        /// Returns null, with no activity or task, when the options dialog is declined.
        /// </summary>
        public IAsyncActionWithProgress<double> ExportAsyncEx(ExportFilter exportFilter)
        {
            lock (SyncObject)
            {
                if (!BeginExport(exportFilter))
                    return null;
                ExportActivity newActivity = new ExportActivity()
                {
                    Owner = this,
                    Exporter = exportFilter
                };
                newActivity.Task = new Task<object>(
                    InternalExportAsync,
                    newActivity.CancellationToken);
                _mainActivity = newActivity;
                newActivity.Task.Start();
                return newActivity;
            }
        }
        /// <summary>
        /// Passes on the null from ExportAsyncEx, so callers must check the result before awaiting
        /// it.
        /// </summary>
        public Task ExportAsync(ExportFilter exportFilter)
        {
            IAsyncActionWithProgress<double> activity = ExportAsyncEx(exportFilter);
            if (activity != null)
                return ((ExportActivity)activity).Task;
            else
                return null;
        }

        #endregion

        #region ** get page

        /// <summary>
        /// Only disposal is checked, so page lookups may run alongside a main activity.
        /// </summary>
        private void BeginGetPage()
        {
            if (IsDisposed)
                throw new InvalidOperationException();
        }
        private C1Page InternalGetPageAsync(object data)
        {
            // Receives its activity as task state rather than from _mainActivity, since several
            // page lookups can run at once.
            GetPageActivity activity = (GetPageActivity)data;
            C1Page page = null;
            try
            {
                activity.LongOperationThrowIfCancelled(0);
                page = InternalGetPage(activity.PageIndex, activity);
                activity.Finished(page, null);
                return page;
            }
            catch (Exception e)
            {
                activity.Finished(null, e);
                return null;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1Page GetPage(int pageIndex)
        {
            // The synchronous path registers no activity, raises no completion event and cannot be
            // cancelled.
            BeginGetPage();
            return InternalGetPage(pageIndex, SyncActivitiesContext.Instance);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Task<C1Page> GetPageAsync(int pageIndex)
        {
            IAsyncOperationWithProgress<C1Page, double> activity = GetPageAsyncEx(pageIndex);
            return ((GetPageActivity)activity).Task;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IAsyncOperationWithProgress<C1Page, double> GetPageAsyncEx(int pageIndex)
        {
            // SyncObject is taken before _activities, the same order as in
            // GetBookmarkPositionAsyncEx.
            lock (SyncObject)
            {
                BeginGetPage();
                lock (_activities)
                {
                    // A second request for a page index still in progress returns the same
                    // activity, so both callers share one task and one GetPageCompleted.
                    GetPageActivity existingActivity = _activities.FindGetPageActivity(pageIndex);
                    if (existingActivity != null)
                        return existingActivity;
                    GetPageActivity newActivity = new GetPageActivity()
                    {
                        Owner = this,
                        PageIndex = pageIndex
                    };
                    newActivity.Task = new Task<C1Page>(
                        InternalGetPageAsync,
                        newActivity,
                        newActivity.CancellationToken,
                        TaskCreationOptions.None);
                    // Registered before Start, so CancelActivities can find it and its own removal
                    // in Finished always has an entry to remove.
                    _activities.AddGetPageActivity(newActivity);
                    newActivity.Task.Start();
                    return newActivity;
                }
            }
        }

        #endregion

        #region ** getting c1pages
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual C1Page GetLoadedPage(int pageIndex)
        {
            // The base keeps no page cache and always returns null; subclasses that hold loaded
            // pages override this.
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsPageLoading(int pageIndex)
        {
            // True only while an async lookup for that index is registered; synchronous GetPage
            // calls are not tracked.
            lock (_activities)
            {
                return _activities.FindGetPageActivity(pageIndex) != null;
            }
        }
        #endregion

        #region ** get bookmark position

        /// <summary>
        /// Only disposal is checked, so link lookups may run alongside a main activity.
        /// </summary>
        private void BeginGetLinkTargetPosition()
        {
            if (IsDisposed)
                throw new InvalidOperationException();
        }
        private C1BookmarkPosition InternalGetLinkTargetPositionAsync(object data)
        {
            // Receives its activity as task state, since several link lookups can run at once.
            GetLinkTargetPositionActivity activity = (GetLinkTargetPositionActivity)data;
            try
            {
                activity.LongOperationThrowIfCancelled(0);
                C1BookmarkPosition position = InternalGetLinkTargetPosition(activity.LinkTarget, activity);
                activity.Finished(position, null);
                return position;
            }
            catch (Exception e)
            {
                activity.Finished(null, e);
                return null;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1BookmarkPosition GetLinkTargetPosition(C1LinkTargetBase linkTarget)
        {
            BeginGetLinkTargetPosition();
            // Synchronous path with no activity, event or cancellation.
            return InternalGetLinkTargetPosition(linkTarget, SyncActivitiesContext.Instance);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IAsyncOperationWithProgress<C1BookmarkPosition, double> GetBookmarkPositionAsyncEx(
            C1LinkTargetBase linkTarget)
        {
            lock (SyncObject)
            {
                BeginGetLinkTargetPosition();
                lock (_activities)
                {
                    // Lookups are matched with LinkTarget.Equals, so equal targets share one
                    // running activity and its task.
                    GetLinkTargetPositionActivity existingActivity = _activities.FindGetBookmarkPositionActivity(linkTarget);
                    if (existingActivity != null)
                        return existingActivity;
                    GetLinkTargetPositionActivity newActivity = new GetLinkTargetPositionActivity()
                    {
                        Owner = this,
                        LinkTarget = linkTarget
                    };
                    newActivity.Task = new Task<C1BookmarkPosition>(
                        InternalGetLinkTargetPositionAsync,
                        newActivity,
                        newActivity.CancellationToken,
                        TaskCreationOptions.None);
                    _activities.AddGetLinkTargetPositionActivity(newActivity);
                    newActivity.Task.Start();
                    return newActivity;
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Task<C1BookmarkPosition> GetBookmarkPositionAsync(C1LinkTargetBase linkTarget)
        {
            IAsyncOperationWithProgress<C1BookmarkPosition, double> activity = 
                GetBookmarkPositionAsyncEx(linkTarget);
            return ((GetLinkTargetPositionActivity)activity).Task;
        }

        #endregion

        #region ** print

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal virtual bool IsPrintAllowed()
        {
            // Printing additionally needs at least one page, so an empty or cleared source cannot
            // be printed.
            return _mainActivity == null && PageCount > 0;
        }

        private void BeginPrint(C1PrintOptions options)
        {
            if (IsDisposed)
                throw new InvalidOperationException();
            if (!IsPrintAllowed())
                throw new InvalidOperationException();

            // Page and link lookups are cancelled and waited for before the log is cleared and the
            // source enters Printing.
            CancelActivities();
            _log.Clear();
            BusyState = C1DocumentSourceBusyState.Printing;
        }

        /// <summary>
        /// Printing has only a synchronous form. Unlike Generate and Export, errors are not added
        /// to the log; cancellation is swallowed and other errors rethrown.
        /// </summary>
        public void Print(C1PrintOptions options)
        {
            BeginPrint(options);
            try
            {
                LongOperationThrowIfCancelled(0);
                InternalPrint(options, this);
                OnLongOperation(1, false);
            }
            catch (Exception ex)
            {
                if (ex is OperationCanceledException)
                    return;
                else
                    throw;
            }
            finally
            {
                if (!IsDisposed)
                    BusyState = C1DocumentSourceBusyState.Ready;
            }
        }

        public void Print(PrinterSettings printerSettings)
        {
            // A copy of the defaults gets the given printer settings, leaving DefaultPrintOptions
            // itself unchanged.
            C1PrintOptions o = new C1PrintOptions();
            o.AssignFrom(_defaultPrintOptions);
            o.PrinterSettings = printerSettings;
            Print(o);
        }
        public void Print()
        {
            Print(_defaultPrintOptions);
        }
        #endregion

        #region ** clear content

        public void ClearContent()
        {
            lock (SyncObject)
            {
                // Refused while disposed or in any busy state; a running validation or page lookup
                // does not make the source busy.
                if (IsDisposed)
                    throw new InvalidOperationException();
                if (IsBusy)
                    throw new InvalidOperationException();
                InternalClearContent();
                // PageCount is reset here rather than by InternalClearContent, so PageCountChanged
                // and PagesClear fire once; Dirty is set even when there were no pages.
                if (PageCount != 0)
                {
                    PageCount = 0;
                    FirePageCountChanged();
                }
                Dirty = true;
            }
        }
        #endregion

        #region ** cancel

        /// <summary>
        /// Cancels only the main activity; page and link lookups keep running. Cancelling with
        /// nothing running just returns.
        /// </summary>
        public void CancelAsync()
        {
            lock (SyncObject)
            {
                if (IsDisposed)
                    throw new InvalidOperationException();

                if (_mainActivity == null)
                    return;

                _mainActivity.Cancel();
            }
            // Spins outside the lock until Finished clears _mainActivity; that happens before the
            // completed event is raised, so the event may still be running when this method
            // returns.
            do
            {
            } while (_mainActivity != null);
        }
        #endregion
        #endregion

        #region ** object model

        [TypeConverter(typeof(ExpandableObjectConverter)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1PrintOptions DefaultPrintOptions
        {
            get { return _defaultPrintOptions; }
        }

        [Browsable(false)]
        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        [Browsable(false)]
        public LogEntryList Log
        {
            get { return _log; }
        }

		#region ** IExecutionContext Members

		/// <summary>
		/// For synchronous calls the source is its own context: it offers no cancellation token, so
		/// cancellation comes only from LongOperation handlers.
		/// </summary>
		CancellationToken IExecutionContext.CancellationToken
		{
			get { return CancellationToken.None; }
		}

		bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
		{
			return OnLongOperation(complete, canCancel);
		}

		#endregion

        [DefaultValue(c_DefAsyncMethodsUseAwaitPattern), 
        C1Description("C1DocumentSource.AsyncMethodsUseAwaitPattern", "Indicates whether calls to the async methods of the current document source expect the async/await pattern to be used by the calling code."), 
        C1Category("Behavior")]
        public bool AsyncMethodsUseAwaitPattern
        {
            get { return _asyncMethodsUseAwaitPattern; }
            set { _asyncMethodsUseAwaitPattern = value; }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Dirty
        {
            get { return _dirty; }
            [Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            internal set
            {
                // Assigning the current value does nothing, so DirtyChanged fires only on a real
                // change.
                if (Dirty == value) return;
                _dirty = value;
                OnDirtyChanged();
            }
        }
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ExportProvider[] SupportedExportProviders
        {
            get { return null; }
        }
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PageCount
        {
            get { return _pageCount; }
            // The setter raises no event; code that changes the count calls FirePageCountChanged
            // afterwards.
            protected set { _pageCount = value; }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DocumentSourceBusyState BusyState
        {
            get { return _busyState; }
            protected set
            {
                // Raises BusyStateChanged only when the state really changes.
                if (_busyState == value) return;
                _busyState = value;
                OnBusyStateChanged();
            }
        }
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsBusy
        {
            // Any state other than Ready; validation and page or link lookups never change the
            // busy state.
            get { return _busyState != C1DocumentSourceBusyState.Ready; }
        }

        #region ** Features

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract C1DocumentSourceFeatures Features { get; }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Paginated
        {
            get { return _paginated; }
            set
            {
                // An unchanged value returns before Features is consulted. Otherwise, for example,
                // setting true on a source whose Features do not support paginated output throws,
                // with a message built from the runtime type name.
                if (_paginated == value)
                    return;
                if (value && !Features.SupportsPaginated)
                    throw new Exception(string.Format(Strings.PaginatedNotSupported, GetType().Name));
                else if (!value && !Features.SupportsNonPaginated)
                    throw new Exception(string.Format(Strings.NonPaginatedNotSupported, GetType().Name));
                _paginated = value;
                // A successful change marks the content dirty so it is regenerated with the new
                // mode.
                Dirty = true;
            }
        }
        #endregion

        [Browsable(false)]
        public abstract string DocumentName { get; } 
        [Browsable(false)]
        public abstract C1Document Document { get; }

        [Browsable(false)]
        public static bool IsUserInteractive
        {
            get { return s_isUserInteractive; }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract C1PageSettings PageSettings { get; set; }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract NetworkCredential Credential { get; set; }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ParameterCollection Parameters
        {
            get { return _parameters; }
        }
        #endregion

        #region ** events
        /// <summary>
        /// Raised only on the async path, through GenerateActivity; synchronous Generate does not
        /// fire it.
        /// </summary>
        [C1Description("C1DocumentSource.GenerateCompleted", "Occurs when the GenerateAsync method has completed.")]
        public event EventHandler<AsyncCompletedEventArgs> GenerateCompleted;

        [C1Description("C1DocumentSource.GetPageCompleted", "Occurs when the GetPageAsync method has completed."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler<GetPageCompletedEventArgs> GetPageCompleted;

        [C1Description("C1DocumentSource.ExecuteCustomActionCompleted", "Occurs when the ExecuteActionAsync method has completed."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler<ExecuteActionCompletedEventArgs> ExecuteActionCompleted;

        [C1Description("C1DocumentSource.ValidateParametersCompleted", "Occurs when the ValidateParametersAsync method has completed.")]
        public event EventHandler<ValidateParametersCompletedEventArgs> ValidateParametersCompleted;

        [C1Description("C1DocumentSource.GetLinkTargetPositionCompleted", "Occurs when the GetLinkTargetPositionAsync method has completed."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler<GetLinkTargetPositionCompletedEventArgs> GetLinkTargetPositionCompleted;
        
        [C1Description("C1DocumentSource.ExportCompleted", "Occurs when the ExportAsync method has completed.")]
        public event EventHandler<ExportCompletedEventArgs> ExportCompleted;
        
        [C1Description("C1DocumentSource.BusyStateChanged", "Occurs when the BusyState property value changes.")]
        public event EventHandler BusyStateChanged;
        
        [C1Description("C1DocumentSource.DirtyChanged", "Occurs when the Dirty property value changes.")]
        public event EventHandler DirtyChanged;
        
        /// <summary>
        /// Handlers set Cancel to stop an operation; the request counts only when the event's
        /// CanCancel is true.
        /// </summary>
        [C1Description("C1DocumentSource.LongOperation", "Occurs periodically during C1DocumentSource operations.")]
        public event LongOperationEventHandler LongOperation;
        
        [C1Description("C1DocumentSource.PageCountChanged", "Occurs when the PageCount property value changes.")]
        public event EventHandler PageCountChanged;
        
        [C1Description("C1DocumentSource.PagesLoaded", "Occurs when the content of some pages has been loaded."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event PagesLoadedEventHandler PagesLoaded;
        
        [C1Description("C1DocumentSource.PagesClear", "Occurs when the pages have been cleared (PageCount becomes zero)."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler PagesClear;
        
        /// <summary>
        /// Handlers set Retry to repeat the failed operation; the arguments carry the path and how
        /// many attempts already failed.
        /// </summary>
        [C1Description("C1DocumentSource.SecurityError", "Occurs when a securiy exception occurs during a document source operation.")]
        public event SecurityErrorEventHandler SecurityError;
        #endregion

        #region ** helpers

        /// <summary>
        /// Context for synchronous page, link-target and validation calls: its token is
        /// CancellationToken.None and it always answers continue, so those calls raise no
        /// LongOperation events.
        /// </summary>
        private class SyncActivitiesContext: IExecutionContext
        {
            /// <summary>
            /// A single shared instance, since it holds no state.
            /// </summary>
            public readonly static SyncActivitiesContext Instance =
                new SyncActivitiesContext();

            public CancellationToken CancellationToken
            {
                get { return CancellationToken.None; }
            }
            public bool OnLongOperation(double complete, bool canCancel)
            {
                return true;
            }
        }
        /// <summary>
        /// Holds page and link-target lookups; it does no locking itself, so every caller locks on
        /// the instance.
        /// </summary>
        private class Activities
        {
            private List<GetPageActivity> _getPageActivities = new List<GetPageActivity>();
            private List<GetLinkTargetPositionActivity> _getLinkTargetPositionActivities =
                new List<GetLinkTargetPositionActivity>();
            public void RemoveGetLinkTargetPositionActivity(GetLinkTargetPositionActivity activity)
            {
                _getLinkTargetPositionActivities.Remove(activity);
            }
            public void AddGetLinkTargetPositionActivity(GetLinkTargetPositionActivity activity)
            {
                _getLinkTargetPositionActivities.Add(activity);
            }
            /// <summary>
            /// Returns the first running lookup whose target equals the given one, or null.
            /// </summary>
            public GetLinkTargetPositionActivity FindGetBookmarkPositionActivity(
                C1LinkTargetBase linkTarget)
            {
                foreach (GetLinkTargetPositionActivity a in _getLinkTargetPositionActivities)
                {
                    if (a.LinkTarget.Equals(linkTarget))
                        return a;
                }
                return null;
            }
            public void RemoveGetPageActivity(GetPageActivity activity)
            {
                _getPageActivities.Remove(activity);
            }
            public void AddGetPageActivity(GetPageActivity activity)
            {
                _getPageActivities.Add(activity);
            }
            /// <summary>
            /// Returns the first running lookup for that page index, or null.
            /// </summary>
            public GetPageActivity FindGetPageActivity(int pageIndex)
            {
                foreach (GetPageActivity a in _getPageActivities)
                {
                    if (a.PageIndex == pageIndex)
                        return a;
                }
                return null;
            }
            public void Cancel()
            {
                // Walks backwards so RemoveAt does not shift entries still to be visited. Tasks
                // still WaitingToRun are removed at once, since a task cancelled before starting
                // may never run the body whose Finished removes it; started ones stay listed until
                // they remove themselves.
                for (int i = _getPageActivities.Count - 1; i >= 0; --i)
                {
                    GetPageActivity a = _getPageActivities[i];
                    if (a.Task.Status == TaskStatus.WaitingToRun)
                    {
                        _getPageActivities.RemoveAt(i);
                    }
                    a.Cancel();
                }
                for (int i = _getLinkTargetPositionActivities.Count - 1; i >= 0; --i)
                {
                    GetLinkTargetPositionActivity a = _getLinkTargetPositionActivities[i];
                    if (a.Task.Status == TaskStatus.WaitingToRun)
                    {
                        _getLinkTargetPositionActivities.RemoveAt(i);
                    }
                    a.Cancel();
                }
            }
            public bool HasUnfinishedActivities()
            {
                // CancelActivities spins on this until both lists are empty.
                return _getPageActivities.Count > 0 || _getLinkTargetPositionActivities.Count > 0;
            }
        }

        /// <summary>
        /// Common completion logic for all activities: subclasses decide how to drop their
        /// registration, which event to raise and whether to restore the busy state.
        /// </summary>
        private abstract class DocumentSourceActivity<TResult>: Activity<TResult>
        {
            /// <summary>
            /// Set when the activity is created and used from Finished on the task's thread.
            /// </summary>
            public C1DocumentSource Owner;
            protected abstract void RemoveReferenceFromOwner();
            protected abstract void DoOnCompleted(TResult result, Exception error);
            protected virtual bool SetBusyStateToReady
            {
                get { return false; }
            }
            protected virtual void InternalFinished()
            {
            }
            public void Finished(TResult result, Exception error)
            {
                // Success reports progress 1 without a chance to cancel; a cancellation is logged
                // but leaves Exception null; any other error is logged and kept in Exception.
                if (error == null)
                {
                    OnLongOperation(1d, false);
                    Status = AsyncStatus.Completed;
                    Exception = null;
                }
                else if (error is OperationCanceledException)
                {
                    Status = AsyncStatus.Canceled;
                    Exception = null;
                    Owner.AddToLog(error);
                }
                else
                {
                    Status = AsyncStatus.Error;
                    Exception = error;
                    Owner.AddToLog(error);
                }

                // need to reset the busy state before
                // actually firing the completed event
                if (SetBusyStateToReady)
                {
                    // The field is written directly, not through BusyState, so BusyStateChanged is
                    // raised only after RemoveReferenceFromOwner; handlers of that event already
                    // see no main activity and may start a new operation.
                    if (!Owner.IsDisposed)
                        Owner._busyState = C1DocumentSourceBusyState.Ready;
                    RemoveReferenceFromOwner();
                    if (!Owner.IsDisposed)
                        Owner.OnBusyStateChanged();
                }
                else
                {
                    RemoveReferenceFromOwner();
                }
                // InternalFinished runs before the completed event, so GenerateCompleted handlers
                // already see Dirty as false.
                InternalFinished();
                OnCompleted();
                DoOnCompleted(result, error);
                Dispose();

                // The rethrow comes after the event and Dispose; inside a task body it lets the
                // exception escape to code awaiting the task.
                if (error != null && Owner.AsyncMethodsUseAwaitPattern)
                    throw error;

            }
        }
        /// <summary>
        /// Base for activities held in _mainActivity; finishing clears that slot.
        /// </summary>
        private abstract class MainActivity<TResult>: DocumentSourceActivity<TResult>
        {
            protected override void RemoveReferenceFromOwner()
            {
                // Clears the slot atomically; CancelAsync's wait loop ends once it sees null here.
                Interlocked.Exchange(ref Owner._mainActivity, null);
            }
        }
        /// <summary>
        /// Used for generate, export and execute action: they return BusyState to Ready when
        /// finished and pass progress to the owner's handlers after the activity's own check.
        /// </summary>
        private abstract class LongOperationActivity<TResult>: MainActivity<TResult>
        {
            protected override bool SetBusyStateToReady
            {
                get { return true; }
            }
            /// <summary>
            /// The activity's own answer is checked first; a false from it stops the call before
            /// owner handlers are consulted.
            /// </summary>
            public override bool OnLongOperation(double complete, bool canCancel)
            {
                if (!base.OnLongOperation(complete, canCancel))
                    return false;
                return Owner.OnLongOperation(complete, canCancel);
            }
        }
        private class GenerateActivity: LongOperationActivity<object>
        {
            /// <summary>
            /// Runs on success, failure and cancellation alike, matching the finally block of
            /// synchronous Generate.
            /// </summary>
            protected override void InternalFinished()
            {
                Owner.Dirty = false;
            }
            protected override void DoOnCompleted(object result, Exception error)
            {
                Owner.OnGenerateCompleted(error);
            }
        }
        private class ExportActivity: LongOperationActivity<object>
        {
            /// <summary>
            /// The filter being exported; it is passed back in ExportCompleted.
            /// </summary>
            public ExportFilter Exporter;
            protected override void DoOnCompleted(object result, Exception error)
            {
                Owner.OnExportCompleted(Exporter, error);
            }
        }
        private class ExecuteActionActivity: LongOperationActivity<C1BookmarkPosition>
        {
            /// <summary>
            /// The action being executed; it is passed back in ExecuteActionCompleted with the
            /// resulting position.
            /// </summary>
            public C1DocumentAction Action;
            protected override void DoOnCompleted(C1BookmarkPosition result, Exception error)
            {
                Owner.OnExecuteActionCompleted(Action, result, error);
            }
        }
        /// <summary>
        /// A main activity without the busy-state reset, so validation runs leave BusyState
        /// unchanged.
        /// </summary>
        private class ValidateParametersActivity: MainActivity<List<ParameterValidationError>>
        {
            protected override void DoOnCompleted(List<ParameterValidationError> result, Exception error)
            {
                Owner.OnValidateParametersCompleted(result, error);
            }

        }
        /// <summary>
        /// Registered in the owner's Activities list rather than in _mainActivity.
        /// </summary>
        private class GetLinkTargetPositionActivity: DocumentSourceActivity<C1BookmarkPosition>
        {
            public C1LinkTargetBase LinkTarget;
            protected override void RemoveReferenceFromOwner()
            {
                // Takes the same lock as the add and cancel paths, since this runs on the task's
                // thread.
                lock (Owner._activities)
                {
                    Owner._activities.RemoveGetLinkTargetPositionActivity(this);
                }
            }
            protected override void DoOnCompleted(C1BookmarkPosition result, Exception error)
            {
                Owner.OnGetLinkTargetPositionCompleted(LinkTarget, result, error);
            }
        }
        /// <summary>
        /// Registered in the owner's Activities list and keyed by PageIndex for deduplication.
        /// </summary>
        private class GetPageActivity: DocumentSourceActivity<C1Page>
        {
            public int PageIndex;
            protected override void RemoveReferenceFromOwner()
            {
                // Takes the same lock as the add and cancel paths, since this runs on the task's
                // thread.
                lock (Owner._activities)
                {
                    Owner._activities.RemoveGetPageActivity(this);
                }
            }
            protected override void DoOnCompleted(C1Page result, Exception error)
            {
                Owner.OnGetPageCompleted(PageIndex, result, error);
            }
        }

        #endregion
    }
}
