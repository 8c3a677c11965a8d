using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using C1.Util.Licensing;
using C1.Win.TouchToolKit.Localization;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.TouchToolKit
{
    /// <summary><para>Represents the component which can be attached to any control, and
    ///  provide pointer and manipulation routed events for the attached control.</para>
    /// </summary>
    [DefaultEvent("Tapped")]
    [DefaultProperty("ManipulationMode")]
    [ProvideProperty("EnableTouchEvents", typeof(Control))]
    [C1Description("C1TouchEventProvider", "Represents the component which can be attached to any control, and provide pointer and manipulation routed events for the attached control.")]
   [ToolboxBitmap(typeof(C1TouchEventProvider), "TouchEventProvider.png")]
   [Designer("C1.Win.Design.C1ComponentDesigner, C1.Win.Design.6, Version=6.0.20223.584"), ToolboxItem(true)]
    public class C1TouchEventProvider : Component, IExtenderProvider, IManipulationHandler, ITouchEventTarget, IPenFlickSupport, IAutoShowHost, IDisposable
    {
        /// <summary>
        /// This is the GetSystemMetrics index named by the constant. The property asks the system
        /// for its value on every read and does not cache it.
        /// </summary>
        private const int SM_MAXIMUMTOUCHES = 95;

        private List<Control> _controls = new List<Control>();

        /// <summary>
        /// Gets the maximum number of simultaneous touches supported by the system.
        /// </summary>
        public static int MaximunTouches
        {
            get
            {
                // The value reflects the current system, so it can differ between machines and is
                // read on each access.
                return NativeMethods.GetSystemMetrics(SM_MAXIMUMTOUCHES);
            }
        }

        #region ** Provided Properties

        /// <summary>
        /// Gets whether the control could be receiving the pointer and manipulation routed events.
        /// </summary>
        /// <param name="control">The target control.</param>
        /// <returns>True if the control could be receiving the pointer and manipulation routed events.</returns>
        [C1Description("C1TouchEventProvider.GetEnableTouchEvents", "Indicates whether the control could be receiving the pointer and manipulation routed events.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool GetEnableTouchEvents(Control control)
        {
            // Membership in the list is the only state behind this property. With DefaultValue
            // false, the designer writes out only controls that were switched on.
            if (_controls.Contains(control))
                return true;
            return false;
        }

        /// <summary>
        /// Specifies whether the control could be receiving the pointer and manipulation routed events.
        /// </summary>
        /// <param name="control">The target control.</param>
        /// <param name="value">True if the control could be receiving the pointer and manipulation routed events.</param>
        public void SetEnableTouchEvents(Control control, bool value)
        {
            if (!value)
            {
                // The Contains checks make both branches idempotent. Setting true twice or false
                // on an unknown control does nothing, so the Disposed handler is added at most
                // once per control and removed at most once.
                if (_controls.Contains(control))
                {
                    // The control leaves the list before the early design-mode return, so the
                    // designer's view and the list agree even when no router call is made.
                    _controls.Remove(control);
                    control.Disposed -= new EventHandler(this.HideProvidedProperties);
                    // In design mode only the list and the Disposed hook are kept, which is what
                    // the designer needs to serialize the property. The router is neither attached
                    // nor detached while designing.
                    if (DesignMode)
                        return;
                    TouchInputRouter.Detach(control, (ITouchEventTarget)this);
                }
            }
            else if (!_controls.Contains(control))
            {
                _controls.Add(control);
                // Hooking Disposed means that disposing a control routes back here with value
                // false. That drops the control from the list and detaches it, so the provider
                // does not keep a disposed control.
                control.Disposed += new EventHandler(this.HideProvidedProperties);
                // As on the false path, the list and hook are updated before this return. At
                // design time the control counts as enabled without being attached to the router.
                if (DesignMode)
                    return;
                TouchInputRouter.Attach(control, this);
            }
        }

        private void HideProvidedProperties(object sender, EventArgs e)
        {
            // The sender is the control being disposed. Passing false runs the same removal path
            // as a designer or code setting the property off.
            this.SetEnableTouchEvents(sender as Control, false);
        }

        /// <summary>
        /// Gets or sets the mode that used for control behavior and interaction with gestures.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TouchEventProvider.ManipulationMode", "Identifies the mode that used for control behavior and interaction with gestures.")]
        [DefaultValue(ManipulationModes.All)]
        public ManipulationModes ManipulationMode { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the control supports the press and hold (right-click) gesture 
        /// occurs on the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.EnablePenFlicks", "Specifies whether the control supports the press and hold (right-click) gesture.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool EnablePenFlicks { get; set; }


        /// <summary>
        /// Gets or sets a value that indicates whether the control supports the press and hold (right-click) gesture 
        /// occurs on the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.EnablePressAndHold", "Specifies whether the control supports the press and hold (right-click) gesture.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool EnablePressAndHold { get; set; }
        #endregion

        /// <summary>
        /// These defaults must match the DefaultValue attributes on the properties. Otherwise the
        /// designer treats a fresh component as changed and serializes the values.
        /// </summary>
        public C1TouchEventProvider()
        {
            // Validation runs before any property is set, so it happens once for every instance,
            // at design time or at run time.
            ProviderInfo.Validate(typeof(C1TouchEventProvider), this);
            ManipulationMode = ManipulationModes.All;
            EnablePressAndHold = true;
            EnablePenFlicks = true;
        }

        /// <summary>
        /// Every attached control gets the same mode, whatever originalSource is. Per-control modes
        /// would need a check on originalSource here.
        /// </summary>
        ManipulationModes IManipulationHandler.GetManipulationMode(Control originalSource)
        {
            return this.ManipulationMode;
        }

        #region ** IExtenderProvider
        /// <summary>
        /// Provide the provider properties.
        /// </summary>
        /// <param name="extendee">target object.</param>
        /// <returns>True if provide properties.</returns>
        public bool CanExtend(object extendee)
        {
            // Only controls are offered the provided property, which matches the Control parameter
            // of the get and set methods.
            return extendee is Control;
        }
        #endregion

        #region ** Dispose Method

        /// <summary>
        /// Detaches all attached controls and releases the resources used by the component.
        /// </summary>
        /// <param name="disposing">A value indicates whether is disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Every control still in the list is detached from the router, then the list is
            // cleared. The control's own Disposed hooks are left in place. A later dispose of such
            // a control calls SetEnableTouchEvents with false, which finds it absent and does
            // nothing.
            if (_controls != null)
            {
                // The list must not change while this loop runs, because a foreach over a List
                // throws if the list is modified. The removal happens in the single Clear
                // afterwards.
                foreach (Control control in _controls)
                {
                    TouchInputRouter.Detach(control, (ITouchEventTarget)this);
                }
                _controls.Clear();
            }
            // The base call comes last, so controls are detached while the component is still
            // live.
            base.Dispose(disposing);
        }
        #endregion

        #region ** AboutBox

        /// <summary>
        /// Shows the About box.
        /// </summary>
        public void AboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }
        #endregion

        #region ** Control Pointer Events

        #region ** PointerCanceled
        
        /// <summary>
        /// Occurs when a pointer that made contact abnormally loses contact.
        /// </summary>
        [C1Description("C1TouchEventProvider.PointerCanceled", "Occurs when a pointer that made contact abnormally loses contact.")]
        public event EventHandler<PointerEventArgs> PointerCanceled;

        /// <summary>
        /// Raises the <see cref="PointerCanceled"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event that contains information specific to pointer routed events.</param>
        protected internal virtual void OnPointerCanceled(PointerEventArgs e)
        {
            // The sender is always the provider, never the control, so one handler serves every
            // attached control. Handlers must look in e to tell which control the input belongs
            // to.
            if (PointerCanceled != null)
            {
                PointerCanceled(this, e);
            }
        }

        /// <summary>
        /// The explicit interface member forwards to the protected virtual method, so a subclass
        /// that overrides OnPointerCanceled also sees events routed through the interface.
        /// </summary>
        void IPenFlickSupport.OnPointerCanceled(PointerEventArgs e)
        {
            this.OnPointerCanceled(e);
        }
        #endregion

        #region ** PointerCaptureLost

        /// <summary>
        /// Occurs when pointer capture previously held by the specific control moves to another control or elsewhere.
        /// </summary>
        [C1Description("C1TouchEventProvider.PointerCaptureLost", "Occurs when pointer capture previously held by the specific control moves to another control or elsewhere.")]
        public event EventHandler<PointerEventArgs> PointerCaptureLost;

        /// <summary>
        /// Raises the <see cref="PointerCaptureLost"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event that contains information specific to pointer routed events.</param>
        protected internal virtual void OnPointerCaptureLost(PointerEventArgs e)
        {
            if (PointerCaptureLost != null)
            {
                PointerCaptureLost(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed capture-lost events.
        /// </summary>
        void IPenFlickSupport.OnPointerCaptureLost(PointerEventArgs e)
        {
            this.OnPointerCaptureLost(e);
        }
        #endregion

        #region ** PointerEntered

        /// <summary>
        /// Occurs when a pointer enters the hit test area of the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.PointerEntered", "Occurs when a pointer enters the hit test area of the specific control.")]
        public event EventHandler<PointerEventArgs> PointerEntered;

        /// <summary>
        /// Raises the <see cref="PointerEntered"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event that contains information specific to pointer routed events.</param>
        protected internal virtual void OnPointerEntered(PointerEventArgs e)
        {
            if (PointerEntered != null)
            {
                PointerEntered(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed enter events.
        /// </summary>
        void IPenFlickSupport.OnPointerEntered(PointerEventArgs e)
        {
            this.OnPointerEntered(e);
        }
        #endregion

        #region ** PointerExited

        /// <summary>
        /// Occurs when a pointer leaves the hit test area of the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.PointerExited", "Occurs when a pointer leaves the hit test area of the specific control.")]
        public event EventHandler<PointerEventArgs> PointerExited;

        /// <summary>
        /// Raises the <see cref="PointerExited"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event that contains information specific to pointer routed events.</param>
        protected internal virtual void OnPointerExited(PointerEventArgs e)
        {
            if (PointerExited != null)
            {
                PointerExited(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed exit events.
        /// </summary>
        void IPenFlickSupport.OnPointerExited(PointerEventArgs e)
        {
            this.OnPointerExited(e);
        }
        #endregion

        #region ** PointerMoved

        /// <summary>
        /// Occurs when a pointer moves while the pointer remains within the hit test area of the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.PointerMoved", "Occurs when a pointer moves while the pointer remains within the hit test area of the specific control.")]
        public event EventHandler<PointerEventArgs> PointerMoved;

        /// <summary>
        /// Raises the <see cref="PointerMoved"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event that contains information specific to pointer routed events.</param>
        protected internal virtual void OnPointerMoved(PointerEventArgs e)
        {
            if (PointerMoved != null)
            {
                PointerMoved(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed move events.
        /// </summary>
        void IPenFlickSupport.OnPointerMoved(PointerEventArgs e)
        {
            this.OnPointerMoved(e);
        }
        #endregion

        #region ** PointerPressed

        /// <summary>
        /// Occurs when the pointer device initiates a Press action within the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.PointerPressed", "Occurs when the pointer device initiates a Press action within the specific control.")]
        public event EventHandler<PointerEventArgs> PointerPressed;

        /// <summary>
        /// Raises the <see cref="PointerPressed"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event that contains information specific to pointer routed events.</param>
        protected internal virtual void OnPointerPressed(PointerEventArgs e)
        {
            if (PointerPressed != null)
            {
                PointerPressed(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed press events.
        /// </summary>
        void IPenFlickSupport.OnPointerPressed(PointerEventArgs e)
        {
            this.OnPointerPressed(e);
        }
        #endregion

        #region ** PointerReleased

        /// <summary>
        /// Occurs when the pointer device that previously initiated a Press action is released.
        /// </summary>
        [C1Description("C1TouchEventProvider.PointerReleased", "Occurs when the pointer device that previously initiated a Press action is released.")]
        public event EventHandler<PointerEventArgs> PointerReleased;

        /// <summary>
        /// Raises the <see cref="PointerReleased"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event that contains information specific to pointer routed events.</param>
        protected internal virtual void OnPointerReleased(PointerEventArgs e)
        {
            if (PointerReleased != null)
            {
                PointerReleased(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed release events.
        /// </summary>
        void IPenFlickSupport.OnPointerReleased(PointerEventArgs e)
        {
            this.OnPointerReleased(e);
        }
        #endregion
        #endregion

        #region ** Control Gesture Events

        #region ** Holding

        /// <summary>
        /// Occurs when an otherwise unhandled Hold interaction occurs over the hit test area of the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.Holding", "Occurs when an otherwise unhandled Hold interaction occurs over the hit test area of the specific control.")]
        public event EventHandler<HoldingEventArgs> Holding;

        /// <summary>
        /// Raises the <see cref="Holding"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnHolding(HoldingEventArgs e)
        {
            if (Holding != null)
            {
                Holding(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed hold events.
        /// </summary>
        void IPenFlickSupport.OnHolding(HoldingEventArgs e)
        {
            this.OnHolding(e);
        }
        #endregion

        #region ** Tapped

        /// <summary>
        /// Occurs when an otherwise unhandled Tap interaction occurs over the hit test area of the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.Tapped", "Occurs when an otherwise unhandled Tap interaction occurs over the hit test area of the specific control.")]
        public event EventHandler<TappedEventArgs> Tapped;

        /// <summary>
        /// Raises the <see cref="Tapped"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnTapped(TappedEventArgs e)
        {
            if (Tapped != null)
            {
                Tapped(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed tap events.
        /// </summary>
        void IAutoShowHost.OnTapped(TappedEventArgs e)
        {
            this.OnTapped(e);
        }
        #endregion

        #region ** DoubleTapped

        /// <summary>
        /// Occurs when an otherwise unhandled DoubleTap interaction occurs over the hit test area of the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.DoubleTapped", "Occurs when an otherwise unhandled DoubleTap interaction occurs over the hit test area of the specific control.")]
        public event EventHandler<DoubleTappedEventArgs> DoubleTapped;

        /// <summary>
        /// Raises the <see cref="DoubleTapped"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnDoubleTapped(DoubleTappedEventArgs e)
        {
            if (DoubleTapped != null)
            {
                DoubleTapped(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see routed double-tap events.
        /// </summary>
        void IAutoShowHost.OnDoubleTapped(DoubleTappedEventArgs e)
        {
            this.OnDoubleTapped(e);
        }
        #endregion

        #region ** RightTapped

        /// <summary>
        /// Occurs when a right-tap input stimulus happens while the pointer is over the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.RightTapped", "Occurs when a right-tap input stimulus happens while the pointer is over the specific control.")]
        public event EventHandler<RightTappedEventArgs> RightTapped;

        /// <summary>
        /// Raises the <see cref="RightTapped"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnRightTapped(RightTappedEventArgs e)
        {
            // With press-and-hold turned off, a right tap is raised as an ordinary Tapped event
            // instead, and RightTapped is never raised. The new args copy position, device type,
            // target, source and Handled from e. A Tapped handler that sets Handled changes only
            // the new args, and that value is not written back to e.
            if (!EnablePressAndHold)
            {
                OnTapped(new TappedEventArgs(e.Position, e.PointerDeviceType) { TargetControl = e.TargetControl, OriginalSource = e.OriginalSource, Handled = e.Handled });
                return;
            }
            if (RightTapped != null)
            {
                RightTapped(this, e);
            }
        }

        /// <summary>
        /// Routed right taps also pass through the EnablePressAndHold switch in OnRightTapped.
        /// </summary>
        void IAutoShowHost.OnRightTapped(RightTappedEventArgs e)
        {
            this.OnRightTapped(e);
        }
        #endregion
        #endregion

        #region ** Control Manipulation Events

        #region ** ManipulationStarting

        /// <summary>
        /// Occurs when the manipulation processor is first created.
        /// </summary>
        [C1Description("C1TouchEventProvider.ManipulationStarting", "Occurs when the manipulation processor is first created.")]
        public event EventHandler<ManipulationStartingEventArgs> ManipulationStarting;

        /// <summary>
        /// Raises the <see cref="ManipulationStarting"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            if (ManipulationStarting != null)
            {
                ManipulationStarting(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method. Handlers here see the manipulation before it starts, so
        /// they run ahead of ManipulationStarted.
        /// </summary>
        void IManipulationHandler.OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            this.OnManipulationStarting(e);
        }
        #endregion

        #region ** ManipulationStarted

        /// <summary>
        /// Occurs when an input device begins a manipulation on the specific control.
        /// </summary>
        [C1Description("C1TouchEventProvider.ManipulationStarted", "Occurs when an input device begins a manipulation on the specific control.")]
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

        /// <summary>
        /// Raises the <see cref="ManipulationStarted"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            if (ManipulationStarted != null)
            {
                ManipulationStarted(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see the start of a manipulation.
        /// </summary>
        void IManipulationHandler.OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            this.OnManipulationStarted(e);
        }
        #endregion

        #region ** ManipulationDelta

        /// <summary>
        /// Occurs when the input device changes position during a manipulation.
        /// </summary>
        [C1Description("C1TouchEventProvider.ManipulationDelta", "Occurs when the input device changes position during a manipulation.")]
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;

        /// <summary>
        /// Raises the <see cref="ManipulationDelta"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            if (ManipulationDelta != null)
            {
                ManipulationDelta(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see each position change.
        /// </summary>
        void IManipulationHandler.OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            this.OnManipulationDelta(e);
        }
        #endregion

        #region ** ManipulationInertiaStarting

        /// <summary>
        /// Occurs when the input device loses contact with the specific control during a manipulation and inertia begins.
        /// </summary>
        [C1Description("C1TouchEventProvider.ManipulationInertiaStarting", "Occurs when the input device loses contact with the specific control during a manipulation and inertia begins.")]
        public event EventHandler<ManipulationInertiaStartingEventArgs> ManipulationInertiaStarting;

        /// <summary>
        /// Raises the <see cref="ManipulationInertiaStarting"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            if (ManipulationInertiaStarting != null)
            {
                ManipulationInertiaStarting(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see inertia begin after contact is lost.
        /// </summary>
        void IManipulationHandler.OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            this.OnManipulationInertiaStarting(e);
        }
        #endregion

        #region ** ManipulationCompleted

        /// <summary>
        /// Occurs when a manipulation on the specific control is complete.
        /// </summary>
        [C1Description("C1TouchEventProvider.ManipulationCompleted", "Occurs when a manipulation on the specific control is complete.")]
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Raises the <see cref="ManipulationCompleted"/> event.
        /// </summary>
        /// <param name="e">Provides data for the routed event.</param>
        protected internal virtual void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            if (ManipulationCompleted != null)
            {
                ManipulationCompleted(this, e);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so overrides see the end of a manipulation.
        /// </summary>
        void IManipulationHandler.OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            this.OnManipulationCompleted(e);
        }
        #endregion
        #endregion
    }
}
