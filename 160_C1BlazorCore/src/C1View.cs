/*
 * Base Blazor component for the controls. It keeps style settings as dependency properties whose
 * change callbacks call overridable hooks, runs a one-time async initialization after the first
 * render, and routes re-renders through a batching scheduler. StateHasChanged(true), Invalidate
 * and each handled event queue the component's StateHasChanged in the SyncUtil of the current
 * synchronization context. After one yield, the batch is handed to the first registered
 * RenderSynchronizer, which runs the callbacks inside its own render. A RenderSynchronizer must
 * therefore sit in the component tree; without one the batch throws and any WaitForLayoutComplete
 * waiters fault.
 */
using C1.CodeGeneration;
using C1.DataCollection;
using C1.Blazor.Internal;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Provides a base class for view component.
    /// </summary>
    [C1Control(CheckLicense = false, NeedsInitializeStatic = true, SetDefaultStyleKey = false)]
    public abstract class C1View : ComponentBase, IHandleEvent, IDependencyObject, IDisposable
    {
        /// <summary>
        /// Starts as an empty C1Style, so subclasses such as C1Icon can write into it directly
        /// unless a caller passes null as the parameter.
        /// </summary>
        [Parameter]
        public C1Style Style { get; set; } = new C1Style();



        /// <summary>
        /// These attributed fields name the same change hooks as the registrations below. The
        /// public properties keep their values through the DependencyProperty objects, not in these
        /// fields; _font is the only one the constructor fills.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnBackgroundChanged))]
        public C1Color _background;
        /// <summary>
        /// Completed by OnAfterRenderAsync once InitializeAsync has finished. AwaitInitialized
        /// hands out its task, so awaiting code resumes only after the first render and the async
        /// setup.
        /// </summary>
        private TaskCompletionSource<bool> Initialization = new ();

        [C1DependencyProperty(OnChangedCallback = nameof(OnForegroundChanged))]
        private C1Color _foreground;

        [C1DependencyProperty(OnChangedCallback = nameof(OnBorderBrushChanged))]
        private C1Color _borderBrush;

        [C1DependencyProperty(OnChangedCallback = nameof(OnBorderThicknessChanged))]
        private C1Thickness _borderThickness;

        [C1DependencyProperty(OnChangedCallback = nameof(OnPaddingChanged))]
        private C1Thickness _padding;

        [C1DependencyProperty(OnChangedCallback = nameof(OnCornerRadiusChanged))]
        private C1CornerRadius _cornerRadius;

        [C1DependencyProperty(OnChangedCallback = nameof(OnFlowDirectionChanged))]
        private FlowDirection _flowDirection;

        [C1DependencyProperty(OnChangedCallback = nameof(OnFontChanged))]
        private C1Font _font;

        [C1DependencyProperty]
        private bool _inheritProperties;

        /// <summary>
        /// The dependency property for <see cref="Background"/>.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyPropertyEx.Register<C1View, C1Color>(nameof(Background), null, null, (C1View c, C1Color o, C1Color n) => c.OnBackgroundChanged());

        /// <summary>
        /// The dependency property for <see cref="Foreground"/>.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty = DependencyPropertyEx.Register<C1View, C1Color>(nameof(Foreground), null, null, (C1View c, C1Color o, C1Color n) => c.OnForegroundChanged());

        /// <summary>
        /// The dependency property for <see cref="BorderBrush"/>.
        /// </summary>
        public static readonly DependencyProperty BorderBrushProperty = DependencyPropertyEx.Register<C1View, C1Color>(nameof(BorderBrush), null, null, (C1View c, C1Color o, C1Color n) => c.OnBorderBrushChanged());

        /// <summary>
        /// The dependency property for <see cref="BorderThickness"/>.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty = DependencyPropertyEx.Register<C1View, C1Thickness>(nameof(BorderThickness), default(C1Thickness), null, (C1View c, C1Thickness o, C1Thickness n) => c.OnBorderThicknessChanged());

        /// <summary>
        /// The dependency property for <see cref="Padding"/>.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyPropertyEx.Register<C1View, C1Thickness>(nameof(Padding), default(C1Thickness), null, (C1View c, C1Thickness o, C1Thickness n) => c.OnPaddingChanged());

        /// <summary>
        /// The dependency property for <see cref="CornerRadius"/>.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyPropertyEx.Register<C1View, C1CornerRadius>(nameof(CornerRadius), default(C1CornerRadius), null, (C1View c, C1CornerRadius o, C1CornerRadius n) => c.OnCornerRadiusChanged());

        /// <summary>
        /// The dependency property for <see cref="FlowDirection"/>.
        /// </summary>
        public static readonly DependencyProperty FlowDirectionProperty = DependencyPropertyEx.Register<C1View, FlowDirection>(nameof(FlowDirection), FlowDirection.Default, null, (C1View c, FlowDirection o, FlowDirection n) => c.OnFlowDirectionChanged());

        /// <summary>
        /// The dependency property for <see cref="FontSize"/>.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyPropertyEx.Register<C1View, C1StyleFontSize?>(nameof(FontSize), null, null, (C1View c, C1StyleFontSize? o, C1StyleFontSize? n) => c.OnFontChanged());

        /// <summary>
        /// The dependency property for <see cref="FontFamily"/>.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty = DependencyPropertyEx.Register<C1View, string>(nameof(FontFamily), null, null, (C1View c, string o, string n) => c.OnFontChanged());

        /// <summary>
        /// The dependency property for <see cref="FontWeight"/>.
        /// </summary>
        public static readonly DependencyProperty FontWeightProperty = DependencyPropertyEx.Register<C1View, C1StyleFontWeight>(nameof(FontWeight), C1StyleFontWeight.Normal, null, (C1View c, C1StyleFontWeight o, C1StyleFontWeight n) => c.OnFontChanged());

        /// <summary>
        /// The dependency property for <see cref="FontStyle"/>.
        /// </summary>
        public static readonly DependencyProperty FontStyleProperty = DependencyPropertyEx.Register<C1View, C1StyleFontStyle>(nameof(FontStyle), C1StyleFontStyle.Normal, null, (C1View c, C1StyleFontStyle o, C1StyleFontStyle n) => c.OnFontChanged());

        /// <summary>
        /// The dependency property for <see cref="InheritProperties"/>.
        /// </summary>
        public static readonly DependencyProperty InheritPropertiesProperty = DependencyPropertyEx.Register<C1View, bool>(nameof(InheritProperties), false, null, (C1View c, bool o, bool n) => { });

        static C1View()
        {
            InitializeStatic();
        }

        public C1View()
        {
            Theme = ThemeEx.ForContext(this);

            // C1Font receives getter delegates for the four font properties rather than values
            // read once here. This lets the single instance held in _font serve every GetFont call
            // without being rebuilt.
            _font = new C1Font(() => FontSize, () => FontFamily, () => FontWeight, () => FontStyle);

            InitializeModel();
        }

        /// <summary>
        /// Blazor calls this after every render. IsInitialized is set before the await, so renders
        /// that complete while InitializeAsync is still running skip the block, and the setup
        /// starts only once.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (!IsInitialized)
            {
                IsInitialized = true;
                await InitializeAsync();
                // Resumes callers of AwaitInitialized. It is reached only when InitializeAsync
                // finished without throwing.
                Initialization.TrySetResult(true);
            }
        }

        /// <summary>
        /// Overrides run setup that must wait until the first render has completed. The base
        /// returns an already completed task.
        /// </summary>
        protected virtual Task InitializeAsync()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Wait until the control is completely initialized.
        /// </summary>
        protected internal Task AwaitInitialized() => Initialization.Task;

        /// <summary>
        /// Indicates whether the initialization of the UI has started.
        /// </summary>
        public bool IsInitialized { get; private set; } = false;

        /// <summary>
        /// Indicates whether the object has been disposed and should not be used anymore.
        /// </summary>
        public bool IsDisposed { get; private set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public int? TabIndex { get; set; }

        [Parameter]
        public object Tag { get; set; }

        /// <summary>
        /// Filled by Blazor's injection after construction, so it is still null inside the
        /// constructor.
        /// </summary>
        [Inject]
        protected IJSRuntime Js { get; set; }

        /// <summary>
        /// ComponentBase calls OnAfterRender before OnAfterRenderAsync, so this flag is already
        /// true when InitializeAsync starts.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                IsUIInitialized = true;
            }
        }

        #region DependencyProperties

        private static void InitializeStatic()
        {
        }

        private void InitializeModel()
        {
        }

        /// <summary>
        /// Each parameter reads and writes through its DependencyProperty rather than a field.
        /// Blazor parameter assignment therefore goes through the registration that carries the
        /// matching change hook; the hooks get no old or new value and must read the property
        /// themselves.
        /// </summary>
        [Parameter]
        public C1Color Background { get => (C1Color)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }

        [Parameter]
        public C1Color Foreground { get => (C1Color)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }

        [Parameter]
        public C1Color BorderBrush { get => (C1Color)GetValue(BorderBrushProperty); set => SetValue(BorderBrushProperty, value); }

        [Parameter]
        public C1Thickness BorderThickness { get => (C1Thickness)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }

        [Parameter]
        public C1Thickness Padding { get => (C1Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        [Parameter]
        public C1CornerRadius CornerRadius { get => (C1CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

        [Parameter]
        public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }

        [Parameter]
        public C1StyleFontSize? FontSize { get => (C1StyleFontSize?)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        [Parameter]
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }

        [Parameter]
        public C1StyleFontWeight FontWeight { get => (C1StyleFontWeight)GetValue(FontWeightProperty); set => SetValue(FontWeightProperty, value); }

        [Parameter]
        public C1StyleFontStyle FontStyle { get => (C1StyleFontStyle)GetValue(FontStyleProperty); set => SetValue(FontStyleProperty, value); }

        [Parameter]
        public bool InheritProperties { get => (bool)GetValue(InheritPropertiesProperty); set => SetValue(InheritPropertiesProperty, value); }

        /// <summary>
        /// Returns the same C1Font on every call: the one built in the constructor around the font
        /// property getters.
        /// </summary>
        internal C1Font GetFont()
        {
            return _font;
        }

        /// <summary>
        /// Copies the four parts one property at a time. Each property's registration calls
        /// OnFontChanged, so an override may run up to four times for one SetFont and can see a mix
        /// of old and new parts between calls.
        /// </summary>
        internal void SetFont(C1Font font)
        {
            FontSize = font.NativeFontSize;
            FontFamily = font.FontFamily;
            FontWeight = font.FontWeight;
            FontStyle = font.FontStyle;
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        /// <summary>
        /// Called when <see cref="Background"/> is changed.
        /// </summary>
        protected virtual void OnBackgroundChanged()
        {
        }

        /// <summary>
        /// Called when <see cref="Foreground"/> is changed.
        /// </summary>
        protected virtual void OnForegroundChanged()
        {
        }

        /// <summary>
        /// Called when <see cref="BorderBrush"/> is changed.
        /// </summary>
        protected virtual void OnBorderBrushChanged()
        {
        }

        /// <summary>
        /// Called when <see cref="BorderThickness"/> is changed.
        /// </summary>
        protected virtual void OnBorderThicknessChanged()
        {
        }

        /// <summary>
        /// Called when <see cref="CornerRadius"/> is changed.
        /// </summary>
        protected virtual void OnCornerRadiusChanged()
        {
        }

        /// <summary>
        /// Called when <see cref="Padding"/> is changed.
        /// </summary>
        protected virtual void OnPaddingChanged()
        {
        }

        /// <summary>
        /// Called when a font property is changed.
        /// </summary>
        protected virtual void OnFontChanged()
        {
        }

        /// <summary>
        /// Called when <see cref="FlowDirection"/> is changed.
        /// </summary>
        protected virtual void OnFlowDirectionChanged()
        {
        }

        /// <summary>
        /// Called when <see cref="Style"/> is changed.
        /// </summary>
        protected virtual void OnStyleChanged()
        {
        }

        #endregion

        #region Focus

        /// <summary>
        /// Returns the result only when FocusAsync has already finished synchronously. A pending
        /// task, such as an override still waiting on JS interop, gives false without blocking, and
        /// so does a faulted or canceled task.
        /// </summary>
        public bool Focus()
        {
            var task = FocusAsync();
            return task.Status == TaskStatus.RanToCompletion
                ? task.Result
                : false;
        }

        /// <summary>
        /// The base reports false; overrides decide how focus is moved.
        /// </summary>
        public virtual Task<bool> FocusAsync()
        {
            return Task.FromResult(false);
        }

        public virtual Task<bool> FocusOutAsync()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Calls the JavaScript function C1View.focus with the element and both option flags,
        /// passed as given even when null, and returns the boolean it reports.
        /// </summary>
        internal async Task<bool> FocusAsync(IJSRuntime jsRuntime, ElementReference elementReference, bool? selectAll = true, bool? preventScroll = null)
        {
            return await jsRuntime.InvokeAsync<bool>("C1View.focus", elementReference, selectAll, preventScroll);
        }

        #endregion
        /// <summary>
        /// Set on the first render and never cleared in this class.
        /// </summary>
        private bool IsUIInitialized { get; set; } = false;
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Replaces ComponentBase's own event handling. The handler is awaited to completion first,
        /// and only then is one batched re-render queued, instead of a render after the handler's
        /// synchronous part and another when it finishes. If the handler throws, no render is
        /// queued.
        /// </summary>
        async Task IHandleEvent.HandleEventAsync(EventCallbackWorkItem callback, object arg)
        {
            await callback.InvokeAsync(arg);
            StateHasChanged(true);
        }

        /// <summary>
        /// Several Invalidate calls before the batch runs collapse into one entry. Delegates for
        /// StateHasChanged on the same instance are equal, so the scheduler's HashSet keeps only
        /// one.
        /// </summary>
        internal void Invalidate()
        {
            StateHasChanged(true);
        }

        #region Lifecycle

        /// <summary>
        /// True queues through the scheduler and returns at once. False renders through
        /// ComponentBase.StateHasChanged directly, which has to be called on the renderer's
        /// synchronization context.
        /// </summary>
        protected void StateHasChanged(bool async)
        {
            if (async)
            {
                ScheduleRender();
                return;
            }
            base.StateHasChanged();
        }

        /// <summary>
        /// Queues the render. A failure of the queued flush is raised on the current
        /// synchronization context.
        /// </summary>
        private async void ScheduleRender()
        {
            // The method group binds to the parameterless ComponentBase.StateHasChanged, so the
            // queued callback renders directly when the batch runs instead of queuing again.
            await SyncUtil.Current.ScheduleRender(StateHasChanged);
        }

        /// <summary>
        /// Completes at once when nothing is queued. Otherwise it completes after the next batch is
        /// handed to a RenderSynchronizer, or faults if none is registered.
        /// </summary>
        internal Task WaitForLayoutComplete()
        {
            return SyncUtil.Current.WaitUntilComplete();
        }

        /// <summary>
        /// Dispose(true) runs before IsDisposed is set, so overrides still see false during the
        /// first disposal; a repeated call finds it true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            IsDisposed = true;
        }

        protected virtual void Dispose(bool disposing) { }

        #endregion

        #region Render

        /// <summary>
        /// The base yields at most the component itself and ignores recursive. Overrides can add
        /// children, and ComponentBaseEx.GetChildren forwards here.
        /// </summary>
        internal virtual IEnumerable<ComponentBase> GetChildren(bool includeSelf = true, bool recursive = true)
        {
            if (includeSelf)
            {
                yield return this;
            }
        }

        #endregion

        #region IComponent

        /// <summary>
        /// Always false here, whatever FlowDirection holds.
        /// </summary>
        internal bool IsRTL()
        {
            return false;
        }

        /// <summary>
        /// Represents a sync utility to force render the components when completed.
        /// </summary>
        internal class SyncUtil
        {
            /// <summary>
            /// Cache the sync utility to increase performance
            /// </summary>
            private static ConditionalWeakTable<SynchronizationContext, SyncUtil> _synchronizers = new();
            /// <summary>
            /// Shared by all callers on the BROWSER platform or when there is no synchronization
            /// context.
            /// </summary>
            private static SyncUtil staticSyncUtil = new SyncUtil();

            /// <summary>
            /// Otherwise each synchronization context gets its own instance, kept in a
            /// ConditionalWeakTable so the entry can go away once the context is collected.
            /// Components on different contexts therefore batch separately and need a
            /// RenderSynchronizer registered under their own context.
            /// </summary>
            public static SyncUtil Current =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Create("BROWSER")) || SynchronizationContext.Current == null
                ? staticSyncUtil
                : _synchronizers.GetOrCreateValue(SynchronizationContext.Current);

            /// <summary>
            /// ConditionalWeakTable.GetOrCreateValue creates instances through this public
            /// parameterless constructor.
            /// </summary>
            public SyncUtil() { }

            /// <summary>
            /// Scheduled render callbacks.
            /// </summary>
            private HashSet<Action> scheduledCallbacks = new HashSet<Action>();
            /// <summary>
            /// Synchronizer components.
            /// </summary>
            private List<RenderSynchronizer> components = new List<RenderSynchronizer>();
            /// <summary>
            /// TaskCompletionSource collections for WaitUntilComplete() method.
            /// </summary>
            private HashSet<TaskCompletionSource<bool>> listeners = new HashSet<TaskCompletionSource<bool>>();
            /// <summary>
            /// True from the moment a batch is scheduled until InvokeCallbacks starts. While it is
            /// set, ScheduleRender only adds to the set and returns.
            /// </summary>
            private bool hasScheduledRender;

            /// <summary>
            /// Schedules a render callback to be invoked asynchronously.
            /// </summary>
            public async Task ScheduleRender(Action stateHasChangedCallback)
            {
                // unmerged: add to collection
                if (!scheduledCallbacks.Contains(stateHasChangedCallback))
                {
                    scheduledCallbacks.Add(stateHasChangedCallback);
                }
                // schedule render if not already
                if (!hasScheduledRender)
                {
                    hasScheduledRender = true;
                    // Task.Yield returns control to the caller and resumes later, so components
                    // that request a render in the same synchronous stretch join this batch. Only
                    // the first caller's task waits for the batch and sees its exceptions; later
                    // callers' tasks complete at once.
                    await Task.Yield();
                    InvokeCallbacks();
                }
            }

            private void InvokeCallbacks()
            {
                // Cleared first, so a callback that requests another render while this batch runs
                // schedules a new batch instead of being lost.
                hasScheduledRender = false;

                // save the collections to a temp variable first, in case new callbacks are added during the callbacks.
                var callbacks = scheduledCallbacks.ToList();
                // Because the set is emptied before rendering, WaitUntilComplete called during the
                // callbacks completes at once unless the callbacks queue new work.
                scheduledCallbacks.Clear();

                if (components.Count > 0)
                {
                    // Only the synchronizer at index 0 runs the batch. If it unregisters, the next
                    // one registered moves into that place.
                    components[0].InvokeCallbacks(callbacks);

                    // Waiters are copied and cleared before completion. Continuations that run
                    // inline and call WaitUntilComplete again are therefore attached to the next
                    // batch.
                    var tcs = listeners.ToList();
                    listeners.Clear();
                    foreach (var listener in tcs)
                    {
                        listener.TrySetResult(true);
                    }
                }
                else
                {
                    // make sure to have a RendererSynchronizer
                    var error = new InvalidOperationException("No <RenderSynchronizer> found in component hierarchy.");
                    // Without a synchronizer the drained callbacks are dropped, and each waiter
                    // faults with the same exception that is then thrown.
                    var tcs = listeners.ToList();
                    listeners.Clear();
                    foreach (var listener in tcs)
                    {
                        listener.TrySetException(error);
                    }
                    throw error;
                }
            }

            /// <summary>
            /// Appends without checking for duplicates; Attach calls it once per synchronizer.
            /// </summary>
            public void TryRegisterRenderer(RenderSynchronizer rendererSynchronizerComponent)
            {
                components.Add(rendererSynchronizerComponent);
            }

            internal void TryUnregisterRenderer(RenderSynchronizer renderSynchronizer)
            {
                components.Remove(renderSynchronizer);
            }

            /// <summary>
            /// Completes at once when no callbacks are queued, including while a batch renders
            /// after its set was cleared. Otherwise it waits for the next InvokeCallbacks.
            /// </summary>
            internal Task WaitUntilComplete()
            {
                if (scheduledCallbacks.Count == 0)
                {
                    return Task.CompletedTask;
                }
                else
                {
                    var tcs = new TaskCompletionSource<bool>();
                    listeners.Add(tcs);
                    return tcs.Task;
                }
            }
        }

        /// <summary>
        /// Writes no markup of its own, and SetParametersAsync never requests a render, so it
        /// renders only when SyncUtil hands it a batch.
        /// </summary>
        public class RenderSynchronizer : Microsoft.AspNetCore.Components.IComponent, IDisposable
        {
            private RenderHandle _renderHandle;

            /// <summary>
            /// Registers with the SyncUtil for the context current when Blazor attaches it.
            /// Components must schedule renders from that same context to reach it.
            /// </summary>
            public void Attach(RenderHandle renderHandle)
            {
                _renderHandle = renderHandle;
                SyncUtil.Current.TryRegisterRenderer(this);
            }

            public Task SetParametersAsync(ParameterView parameters)
            {
                return Task.CompletedTask;
            }

            public void InvokeCallbacks(IEnumerable<Action> callbacks)
            {
                // The fragment adds no content and only runs each callback. The components'
                // StateHasChanged calls therefore happen from inside the renderer's own render
                // pass for this component.
                _renderHandle.Render(_ =>
                {
                    foreach (var callback in callbacks)
                    {
                        callback();
                    }
                });
            }

            public void Dispose()
            {
                // Drops the handle and unregisters, so later batches go to another registered
                // synchronizer or throw.
                _renderHandle = default;
                SyncUtil.Current?.TryUnregisterRenderer(this);
            }
        }

        #endregion
    }
}
