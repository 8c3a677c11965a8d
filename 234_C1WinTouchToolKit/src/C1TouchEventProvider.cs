using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Win.TouchToolKit.Localization;
using C1.Win.TouchToolKit.Design;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Represents the component which can be attached to any control, and provide pointer and manipulation routed events for the attached control.
	/// </summary>
	[LicenseProvider(typeof(LicenseProvider))]
	[ProvideProperty("EnableTouchEvents", typeof(Control))]
	[ToolboxItem(true)]
	[DefaultProperty("ManipulationMode")]
	[DefaultEvent("Tapped")]
	[ToolboxBitmap(typeof(C1TouchEventProvider), "TouchEventProvider.png")]
	[C1Description("C1TouchEventProvider", "Represents the component which can be attached to any control, and provide pointer and manipulation routed events for the attached control.")]
	[Designer(typeof(BaseDesigner))]
	public class C1TouchEventProvider : Component, IExtenderProvider, IManipulationEvents, ITouchEvents, IPointerEvents, ITapEvents
	{
		/// <summary>
		/// Holds each control that has touch events on; a control appears at most once because Add
		/// is guarded by Contains.
		/// </summary>
		List<Control> _supportControls = new List<Control>();

		/// <summary>
		/// Initializes a new instance of the <c>C1TouchEventProvider</c> class.
		/// </summary>
		public C1TouchEventProvider()
		{
			// Licence validation runs before any property is set.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TouchEventProvider), this);

			// Defaults here match the DefaultValue attributes below, so the designer treats them
			// as unchanged.
			ManipulationMode = ManipulationModes.All;
		    EnablePressAndHold = true;
		    EnablePenFlicks = true;
		}

		/// <summary>
		/// Returns whether the specified object can be extended by this provider.
		/// </summary>
		public bool CanExtend(object extendee)
		{
			return extendee is Control;
		}

		/// <summary>
		/// Gets the maximum number of touches that can be supported on this device.
		/// </summary> 
		public static int MaximunTouches
		{
			get
			{
				// Asks the system every time; nothing is cached, so a device change shows up on
				// the next read.
				return User32.GetSystemMetrics(SystemMetric.SM_MAXIMUMTOUCHES);
			}
		}

		#region Properties

		/// <summary>
		/// Gets or sets whether the specified control supports touch.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TouchEventProvider.GetEnableTouchEvents", "Indicates whether the control could be receiving the pointer and manipulation routed events.")]
		[DefaultValue(false)]
		public bool GetEnableTouchEvents(Control control)
		{
            // A control counts as enabled only while it is in the list; a null control gives
            // false.
            if (_supportControls.Contains(control))
            {
                return true;
            } 
            
		    return false;
		}

		/// <summary>
		/// Gets or sets whether the specified control supports touch.
		/// </summary>
        public void SetEnableTouchEvents(Control control, bool value)
		{
		    // Enabling an enabled control or disabling a disabled one does nothing, so handlers
		    // are never added twice.
		    if (!value)
		    {
                if (_supportControls.Contains(control))
		        {
		            _supportControls.Remove(control);
		            // The Disposed handler goes when the control leaves the list, so a later
		            // dispose does not call back into this provider.
		            control.Disposed -= control_Disposed;
		            // At design time only the list changes, so the designer keeps the setting
		            // without hooking real input.
		            if (DesignMode)
		            {
		                return;
		            }

                    // Detach runs after removal from the list, so GetEnableTouchEvents already
                    // reports false at that point.
                    TouchEventsProcessor.DettachEventsProcessor(control, this);
		        }
		    }
		    else
		    {
                if (!_supportControls.Contains(control))
		        {
		            // The control is listed and watched for disposal even in design mode, so the
		            // setting survives serialisation.
		            _supportControls.Add(control);
		            control.Disposed += control_Disposed;
		            if (DesignMode)
		            {
		                return;
		            }

                    // Attach happens only at run time and only the first time the control is
                    // enabled.
                    TouchEventsProcessor.AttachEventsProcessor(control, this);
		        }
		    }
        }

		/// <summary>
		/// Disabling on dispose removes the control from the list and detaches its processor, so
		/// nothing stays hooked to a dead control.
		/// </summary>
		private void control_Disposed(object sender, EventArgs e)
		{
		    SetEnableTouchEvents(sender as Control, false);
		}

		/// <summary>
		/// Indicates the manipulation mode to used to process manipulation events.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TouchEventProvider.ManipulationMode", "Identifies the mode that used for control behavior and interaction with gestures.")]
		[DefaultValue(ManipulationModes.All)]
		public ManipulationModes ManipulationMode { get; set; }

		/// <summary>
		/// True if onther control exist inside the specified control support pen flicks.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TouchEventProvider.EnablePenFlicks", "Specifies whether the control supports the press and hold (right-click) gesture.")]
		[DefaultValue(true)]
		public bool EnablePenFlicks { get; set; }

		/// <summary>
		/// True if onther control exist inside the specified control support press and hold.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TouchEventProvider.EnablePressAndHold", "Specifies whether the control supports the press and hold (right-click) gesture.")]
		[DefaultValue(true)]
		public bool EnablePressAndHold { get; set; }
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Every listed control is detached, including those added at design time which were
			// never attached.
			if (_supportControls != null)
			{
				foreach (Control control in _supportControls)
				{
					TouchEventsProcessor.DettachEventsProcessor(control, this);
				}
				// The list is cleared, but the Disposed handlers on the controls are left in
				// place.
				_supportControls.Clear();
			}
			base.Dispose(disposing);
		}
		
		#region IManipulationEvents Members

		/// <summary>
		/// The same mode is returned for every source control; originalSource is not used.
		/// </summary>
		ManipulationModes IManipulationEvents.GetManipulationMode(Control originalSource)
		{
			return ManipulationMode;
		}
		#endregion

		/// <summary>
		/// Provides an entry point for displaying a form that displays information about a component.
		/// </summary>
		public void AboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		#region PointerEvents

		/// <summary>
		/// Occurs when a pointer that made contact abnormally loses contact.
		/// </summary>
		[C1Description("C1TouchEventProvider.PointerCanceled", "Occurs when a pointer that made contact abnormally loses contact.")]
		public event EventHandler<PointerEventArgs> PointerCanceled;

		/// <summary>
		/// Called before the <see cref="PointerCanceled"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnPointerCanceled(PointerEventArgs e)
		{
			// The null check prevents an exception when nobody has subscribed; the same pattern
			// appears in each raiser below.
			if (PointerCanceled != null)
			{
				PointerCanceled.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when pointer capture previously held by the specific control moves to another control or elsewhere.
		/// </summary>
		[C1Description("C1TouchEventProvider.PointerCaptureLost", "Occurs when pointer capture previously held by the specific control moves to another control or elsewhere.")]
		public event EventHandler<PointerEventArgs> PointerCaptureLost;

		/// <summary>
		/// Called before the <see cref="PointerCaptureLost"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnPointerCaptureLost(PointerEventArgs e)
		{
			if (PointerCaptureLost != null)
			{
				PointerCaptureLost.Invoke(this, e);
			}
		}
		
		/// <summary>
		/// Occurs when a pointer enters the hit test area of the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.PointerEntered", "Occurs when a pointer enters the hit test area of the specific control.")]
		public event EventHandler<PointerEventArgs> PointerEntered;

		/// <summary>
		/// Called before the <see cref="PointerEntered"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnPointerEntered(PointerEventArgs e)
		{
			if (PointerEntered != null)
			{
				PointerEntered.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when a pointer leaves the hit test area of the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.PointerExited", "Occurs when a pointer leaves the hit test area of the specific control.")]
		public event EventHandler<PointerEventArgs> PointerExited;

		/// <summary>
		/// Called before the <see cref="PointerExited"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnPointerExited(PointerEventArgs e)
		{
			if (PointerExited != null)
			{
				PointerExited.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when a pointer moves while the pointer remains within the hit test area of the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.PointerMoved", "Occurs when a pointer moves while the pointer remains within the hit test area of the specific control.")]
		public event EventHandler<PointerEventArgs> PointerMoved;

		/// <summary>
		/// Called before the <see cref="PointerMoved"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnPointerMoved(PointerEventArgs e)
		{
			if (PointerMoved != null)
			{
				PointerMoved.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when the pointer device initiates a Press action within the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.PointerPressed", "Occurs when the pointer device initiates a Press action within the specific control.")]
		public event EventHandler<PointerEventArgs> PointerPressed;

		/// <summary>
		/// Called before the <see cref="PointerPressed"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnPointerPressed(PointerEventArgs e)
		{
			if (PointerPressed != null)
			{
				PointerPressed.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when the pointer device that previously initiated a Press action is released.
		/// </summary>
		[C1Description("C1TouchEventProvider.PointerReleased", "Occurs when the pointer device that previously initiated a Press action is released.")]
		public event EventHandler<PointerEventArgs> PointerReleased;

		/// <summary>
		/// Called before the <see cref="PointerReleased"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnPointerReleased(PointerEventArgs e)
		{
			if (PointerReleased != null)
			{
				PointerReleased.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when an otherwise unhandled Hold interaction occurs over the hit test area of the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.Holding", "Occurs when an otherwise unhandled Hold interaction occurs over the hit test area of the specific control.")]
		public event EventHandler<HoldingEventArgs> Holding;

		/// <summary>
		/// Called before the <see cref="Holding"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnHolding(HoldingEventArgs e)
		{
			if (Holding != null)
			{
				Holding.Invoke(this, e);
			}
		}

		#endregion

		#region TapEvents

		/// <summary>
		/// Occurs when an otherwise unhandled Tap interaction occurs over the hit test area of the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.Tapped", "Occurs when an otherwise unhandled Tap interaction occurs over the hit test area of the specific control.")]
		public event EventHandler<TappedEventArgs> Tapped;

		/// <summary>
		/// Called before the <see cref="Tapped"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnTapped(TappedEventArgs e)
		{
			if (Tapped != null)
			{
				Tapped.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when an otherwise unhandled DoubleTap interaction occurs over the hit test area of the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.DoubleTapped", "Occurs when an otherwise unhandled DoubleTap interaction occurs over the hit test area of the specific control.")]
		public event EventHandler<DoubleTappedEventArgs> DoubleTapped;

		/// <summary>
		/// Called before the <see cref="DoubleTapped"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnDoubleTapped(DoubleTappedEventArgs e)
		{
			if (DoubleTapped != null)
			{
				DoubleTapped.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when a right-tap input stimulus happens while the pointer is over the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.RightTapped", "Occurs when a right-tap input stimulus happens while the pointer is over the specific control.")]
		public event EventHandler<RightTappedEventArgs> RightTapped;

		/// <summary>
		/// Called before the <see cref="RightTapped"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnRightTapped(RightTappedEventArgs e)
		{
		    // With press-and-hold off, a right tap is raised as a plain Tapped event carrying the
		    // same position, device type, target, source and handled flag, and RightTapped is not
		    // raised.
		    if (!EnablePressAndHold)
		    {
                // A new args object is made, so a handler setting Handled on it does not change
                // the original right-tap args.
                OnTapped(new TappedEventArgs(e.Position, e.PointerDeviceType)
                {
                    TargetControl = e.TargetControl,
                    OriginalSource = e.OriginalSource,
                    Handled = e.Handled
                });
            }
		    else if (RightTapped != null)
			{
				RightTapped.Invoke(this, e);
			}
		}
		#endregion
		#region ManipulationEvents

		/// <summary>
		/// Occurs when the manipulation processor is first created.
		/// </summary>
		[C1Description("C1TouchEventProvider.ManipulationStarting", "Occurs when the manipulation processor is first created.")]
		public event EventHandler<ManipulationStartingEventArgs> ManipulationStarting;

		/// <summary>
		/// Called before the <see cref="ManipulationStarting"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnManipulationStarting(ManipulationStartingEventArgs e)
		{
			if (ManipulationStarting != null)
			{
				ManipulationStarting.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when an input device begins a manipulation on the specific control.
		/// </summary>
		[C1Description("C1TouchEventProvider.ManipulationStarted", "Occurs when an input device begins a manipulation on the specific control.")]
		public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

		/// <summary>
		/// Called before the <see cref="ManipulationStarted"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnManipulationStarted(ManipulationStartedEventArgs e)
		{
			if (ManipulationStarted != null)
			{
				ManipulationStarted.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when the input device changes position during a manipulation.
		/// </summary>
		[C1Description("C1TouchEventProvider.ManipulationDelta", "Occurs when the input device changes position during a manipulation.")]
		public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;

		/// <summary>
		/// Called before the <see cref="ManipulationDelta"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnManipulationDelta(ManipulationDeltaEventArgs e)
		{
			if (ManipulationDelta != null)
			{
				ManipulationDelta.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when the input device loses contact with the specific control during a manipulation and inertia begins.
		/// </summary>
		[C1Description("C1TouchEventProvider.ManipulationInertiaStarting", "Occurs when the input device loses contact with the specific control during a manipulation and inertia begins.")]
		public event EventHandler<ManipulationInertiaStartingEventArgs> ManipulationInertiaStarting;

		/// <summary>
		/// Called before the <see cref="ManipulationInertiaStarting"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
		{
			if (ManipulationInertiaStarting != null)
			{
				ManipulationInertiaStarting.Invoke(this, e);
			}
		}

		/// <summary>
		/// Occurs when a manipulation on the specific control is complete.
		/// </summary>
		[C1Description("C1TouchEventProvider.ManipulationCompleted", "Occurs when a manipulation on the specific control is complete.")]
		public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

		/// <summary>
		/// Called before the <see cref="ManipulationCompleted"/> event occurs. 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnManipulationCompleted(ManipulationCompletedEventArgs e)
		{
			if (ManipulationCompleted != null)
			{
				ManipulationCompleted.Invoke(this, e);
			}
		}

		#endregion //ManipulationEvents

		#region Explicit interface implementation

		/// <summary>
		/// The interface members all forward to the protected virtual raisers, so overrides in
		/// subclasses also see events arriving through the interfaces.
		/// </summary>
		void IManipulationEvents.OnManipulationStarting(ManipulationStartingEventArgs e)
		{
			OnManipulationStarting(e);
		}

		void IManipulationEvents.OnManipulationStarted(ManipulationStartedEventArgs e)
		{
			OnManipulationStarted(e);
		}

		void IManipulationEvents.OnManipulationDelta(ManipulationDeltaEventArgs e)
		{
			OnManipulationDelta(e);
		}

		void IManipulationEvents.OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
		{
			OnManipulationInertiaStarting(e);
		}

		void IManipulationEvents.OnManipulationCompleted(ManipulationCompletedEventArgs e)
		{
			OnManipulationCompleted(e);
		}

		void IPointerEvents.OnPointerCanceled(PointerEventArgs e)
		{
			OnPointerCanceled(e);
		}

		void IPointerEvents.OnPointerCaptureLost(PointerEventArgs e)
		{
			OnPointerCaptureLost(e);
		}

		void IPointerEvents.OnPointerEntered(PointerEventArgs e)
		{
			OnPointerEntered(e);
		}

		void IPointerEvents.OnPointerExited(PointerEventArgs e)
		{
			OnPointerExited(e);
		}

		void IPointerEvents.OnPointerMoved(PointerEventArgs e)
		{
			OnPointerMoved(e);
		}

		void IPointerEvents.OnPointerPressed(PointerEventArgs e)
		{
			OnPointerPressed(e);
		}

		void IPointerEvents.OnPointerReleased(PointerEventArgs e)
		{
			OnPointerReleased(e);
		}

		void IPointerEvents.OnHolding(HoldingEventArgs e)
		{
			OnHolding(e);
		}

		void ITapEvents.OnTapped(TappedEventArgs e)
		{
			OnTapped(e);
		}

		void ITapEvents.OnDoubleTapped(DoubleTappedEventArgs e)
		{
			OnDoubleTapped(e);
		}

		/// <summary>
		/// Goes through OnRightTapped, so the press-and-hold rule applies to right taps from the
		/// processor too.
		/// </summary>
		void ITapEvents.OnRightTapped(RightTappedEventArgs e)
		{
			OnRightTapped(e);
		}

		#endregion Explicit interface implementation
	}
}
