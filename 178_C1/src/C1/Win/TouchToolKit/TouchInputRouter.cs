/*
 * Routes Windows pointer messages, caught before dispatch through a message filter, to touch
 * handlers registered on controls, and turns them into pointer, holding, manipulation and tap
 * events. PreFilterMessage is the entry point. Pointer messages update a per-pointer tracking
 * model, feed a manipulation processor and a tap tracker, and are dispatched to handlers found by
 * walking up the control's parent chain in ControlRegistry. Mouse messages are then checked so
 * that those following touch input can be swallowed. The registry caches, for the active window
 * handle, the nearest registered control for each handler kind, and it is refreshed only while no
 * pointer is down. Dispatch methods bubble: when no handler at one level sets Handled, they call
 * themselves again, starting from that level's parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace C1.Win.TouchToolKit
{
	internal partial class TouchInputRouter : IWindowMessageHandler, EventDispatcher
	{
		#region static
		
		#region fields

		/// <summary>
		/// Each thread gets its own router, so registrations made on one UI thread are never seen
		/// by message filtering on another.
		/// </summary>
		[ThreadStatic]
		private static TouchInputRouter _current;

		#endregion fields
		
		#region methods

		/// <summary>
		/// EnsureInstance must run first because Register is an instance method on the thread's
		/// router.
		/// </summary>
		public static void Attach(Control targetControl, ITouchEventTarget registration)
		{
			EnsureInstance(targetControl);
			_current.Register(targetControl, registration);
		}

		/// <summary>
		/// On a thread that never called Attach there is no router, so Detach does nothing there.
		/// </summary>
		public static void Detach(Control targetControl, ITouchEventTarget registration)
		{
			if (_current != null)
			{
				_current.Unregister(targetControl, registration);
			}
		}

		/// <summary>
		/// RemoveHandler returns true only when the removed control was the cached root, so pointer
		/// tracking is reset only when the active window itself loses its registration. The message
		/// filter stops watching the control only after its last registration is gone.
		/// </summary>
		private void Unregister(Control targetControl, ITouchEventTarget registration)
		{
			if (_trackedControlsRegistry.RemoveHandler(targetControl, registration))
			{
				_trackingModel.Reset();
			}
			if (!_trackedControlsRegistry.IsRegistered(targetControl))
			{
				_messageFilter.UnregisterControl(targetControl);
			}
		}

		/// <summary>
		/// The processor and tap tracker are created lazily on the first registration and kept
		/// afterwards. Later registrations reuse them.
		/// </summary>
		private void Register(Control targetControl, ITouchEventTarget registration)
		{
			_messageFilter.RegisterControl(targetControl, true);
			_trackedControlsRegistry.AddHandler(targetControl, registration);
			if (_inertiaProcessor == null)
			{
				_inertiaProcessor = new ManipulationProcessor(this);
			}
			if (_tapTracker == null)
			{
				_tapTracker = new TapGestureTracker(this);
			}
		}

		private static void EnsureInstance(Control targetControl)
		{
			if (_current == null)
			{
				_current = new TouchInputRouter();
			}
		}

		#endregion methods
		
		#endregion static

		#region private
		
		#region types

		/// <summary>
		/// Press-and-hold state for the first pointer of a contact. Pending means the one-second
		/// timer is running; Held means Started has been fired and Completed or Canceled is still
		/// due.
		/// </summary>
		private enum HoldPhase
		{
			Idle = 0,
			Pending = 1,
			Held = 2,
		}

		#endregion types
		
		/// <summary>
		/// Maps each registered control to its registrations, and caches the lookup result for one
		/// window handle. The cache holds the root control, the nearest registered target, and the
		/// nearest control carrying each handler kind (pan, tap, gesture) together with that
		/// level's handlers.
		/// </summary>
		private class ControlRegistry
		{
			private IntPtr _handle;
			private Control _rootControl;
			private Control _targetControl;
			private Control _panControl;
			private Control _tapControl;
			private Control _gestureControl;
			private bool _pressAndHoldEnabled;
			private bool _penFlicksEnabled;
			private List<IManipulationHandler> _manipulationTargets;
			private List<IAutoShowHost> _tapTargets;
			private List<IPenFlickSupport> _pointerTargets;
			/// <summary>
			/// A control key exists only while its list is non-empty; RemoveHandler drops the key
			/// when the list becomes empty.
			/// </summary>
			private Dictionary<Control, List<ITouchEventTarget>> _targets = new Dictionary<Control, List<ITouchEventTarget>>();
			/// <summary>
			/// Per-handler modes chosen during ManipulationStarting. They take precedence in
			/// GetManipulationModes and are cleared whenever the handle is re-resolved.
			/// </summary>
			private Dictionary<IManipulationHandler, ManipulationModes> _manipulationModeOverrides = new Dictionary<IManipulationHandler, ManipulationModes>();

			public IntPtr GetHandle()
			{
				return _handle;
			}

			/// <summary>
			/// Every cached value is cleared before resolving, so a zero handle, or one with no
			/// registered ancestor, leaves an empty cache with the press-and-hold and pen-flick
			/// flags back at true.
			/// </summary>
			public void SetHandle(IntPtr handle)
			{
				SetManipulationTargets(null);
				SetTapTargets(null);
				SetPointerTargets(null);
				SetPanControl(null);
				SetTapControl(null);
				SetGestureControl(null);
				SetTargetControl(null);
				SetRootControl(null);
				SetPressAndHoldEnabled(true);
				SetPenFlicksEnabled(true);
				_manipulationModeOverrides.Clear();
				_handle = handle;
				if (handle == IntPtr.Zero)
				{
					return;
				}
				SetRootControl(Control.FromChildHandle(_handle));
				SetTargetControl(GetRootControl());
				// Climbs from the control owning the handle to the nearest ancestor that has
				// registrations; this becomes the target control.
				while (GetTargetControl() != null && !_targets.ContainsKey(GetTargetControl()))
				{
					SetTargetControl(GetTargetControl().Parent);
				}
				// No registered ancestor: the handle is dropped so that TryActivate reports no
				// target.
				if (GetTargetControl() == null)
				{
					SetRootControl(null);
					_handle = IntPtr.Zero;
					return;
				}
				var control = GetTargetControl();
				// Keeps climbing while some handler kind is still unfound or press-and-hold is
				// still enabled, so any IPenFlickSupport up the chain can still turn
				// press-and-hold off. Pen flicks are cleared only by registrations on levels this
				// loop visits.
				while (control != null && (GetManipulationTargets() == null || GetTapTargets() == null || GetPointerTargets() == null || IsPressAndHoldEnabled()))
				{
					if (_targets.TryGetValue(control, out List<ITouchEventTarget> registrations))
					{
						// The flags are taken once per level, so only the nearest level carrying a
						// kind contributes, but every matching registration on that level is
						// added. Example: target A holds manipulation handler H1, and parent B
						// holds H2 and tap host T. The result is manipulation targets [H1] with
						// pan control A, and tap targets [T] with tap control B.
						bool checkForManipulators = GetManipulationTargets() == null;
						bool checkForTappables = GetTapTargets() == null;
						bool checkForPointerSubscribers = GetPointerTargets() == null;
						foreach (var r in registrations)
						{
							if (checkForManipulators && r is IManipulationHandler)
							{
								if (GetManipulationTargets() == null)
								{
									SetManipulationTargets(new List<IManipulationHandler>());
									SetPanControl(control);
								}
								GetManipulationTargets().Add(r as IManipulationHandler);
							}

							if (IsPressAndHoldEnabled() && r is IPenFlickSupport && (!(r as IPenFlickSupport).EnablePressAndHold))
							{
								SetPressAndHoldEnabled(false);
							}
							if (IsPenFlicksEnabled() && r is IPenFlickSupport && (!(r as IPenFlickSupport).EnablePenFlicks))
							{
								SetPenFlicksEnabled(false);
							}

							if (checkForTappables && r is IAutoShowHost)
							{
								if (GetTapTargets() == null)
								{
									SetTapTargets(new List<IAutoShowHost>());
									SetTapControl(control);
								}
								GetTapTargets().Add(r as IAutoShowHost);
							}

							if (checkForPointerSubscribers && r is IPenFlickSupport)
							{
								if (GetPointerTargets() == null)
								{
									SetPointerTargets(new List<IPenFlickSupport>());
									SetGestureControl(control);
								}
								GetPointerTargets().Add(r as IPenFlickSupport);
							}
						}
					}
					control = control.Parent;
				}
			}

			#region underlying fields

			public Control GetRootControl() { return _rootControl; }
			private void SetRootControl(Control control) { _rootControl = control; }

			public Control GetTargetControl() { return _targetControl; }
			private void SetTargetControl(Control control) { _targetControl = control; }

			public Control GetPanControl() { return _panControl; }
			private void SetPanControl(Control control) { _panControl = control; }

			public Control GetTapControl() { return _tapControl; }
			private void SetTapControl(Control control) { _tapControl = control; }

			public Control GetGestureControl() { return _gestureControl; }
			private void SetGestureControl(Control control) { _gestureControl = control; }

			public bool IsPressAndHoldEnabled() { return _pressAndHoldEnabled; }
			private void SetPressAndHoldEnabled(bool value) { _pressAndHoldEnabled = value; }

			public bool IsPenFlicksEnabled() { return _penFlicksEnabled; }
			private void SetPenFlicksEnabled(bool value) { _penFlicksEnabled = value; }

			public List<IManipulationHandler> GetManipulationTargets() { return _manipulationTargets; }
			private void SetManipulationTargets(List<IManipulationHandler> value) { _manipulationTargets = value; }

			public List<IAutoShowHost> GetTapTargets() { return _tapTargets; }
			private void SetTapTargets(List<IAutoShowHost> value) { _tapTargets = value; }

			public List<IPenFlickSupport> GetPointerTargets() { return _pointerTargets; }
			private void SetPointerTargets(List<IPenFlickSupport> value) { _pointerTargets = value; }

			#endregion

			/// <summary>
			/// Duplicate registrations are not checked; adding the same one twice stores it twice.
			/// </summary>
			public void AddHandler(Control targetControl, ITouchEventTarget registration)
			{
				if (!_targets.TryGetValue(targetControl, out List<ITouchEventTarget> registrations))
				{
					registrations = new List<ITouchEventTarget>();
					_targets[targetControl] = registrations;
				}
				registrations.Add(registration);
			}

			/// <summary>
			/// Throws InvalidOperationException when the control has no registrations. Returns true
			/// only when the control was the cached root; the cache is then cleared.
			/// </summary>
			public bool RemoveHandler(Control targetControl, ITouchEventTarget registration)
			{
				if(_targets.TryGetValue(targetControl, out List<ITouchEventTarget> registrations))
				{
					registrations.Remove(registration);
					if(registrations.Count == 0)
					{
						_targets.Remove(targetControl);
					}
				}
				else
				{
					throw new InvalidOperationException();
				}
				if (targetControl == GetRootControl())
				{
					SetHandle(IntPtr.Zero);
					return true;
				}
				// Removing a pan, tap or gesture control re-resolves the same handle, so the
				// cached lists no longer point at the removed registration.
				if (targetControl == GetPanControl() || targetControl == GetTapControl() || targetControl == GetGestureControl())
				{
					SetHandle(GetHandle());
				}
				return false;
			}

			public bool IsRegistered(Control targetControl)
			{
				return _targets.ContainsKey(targetControl);
			}

			/// <summary>
			/// Walks up from targetControl and stops at the first control that has a registration
			/// assignable to type. It returns that control and only the matching registrations. A
			/// null start gives null outputs, and an exhausted chain gives a null control with an
			/// empty list.
			/// </summary>
			private void FindRegistrations(Control targetControl, out Control actualControl, out List<ITouchEventTarget> registrations, Type type)
			{
				if(targetControl == null)
				{
					actualControl = null;
					registrations = null;
					return;
				}
				registrations = new List<ITouchEventTarget>();
				Control c = targetControl;
				actualControl = null;
				while (c != null)
				{
					if (_targets.TryGetValue(c, out List<ITouchEventTarget> rg))
					{
						foreach (var r in rg)
						{
							if (type.IsAssignableFrom(r.GetType()))
							{
								registrations.Add(r);
							}
						}
						if (registrations.Count > 0)
						{
							actualControl = c;
							return;
						}
					}
					c = c.Parent;
				}
			}

			/// <summary>
			/// A null target returns the cache built by SetHandle. A non-null target is the level
			/// already visited, so the search starts at its parent; this is what makes unhandled
			/// manipulation events bubble.
			/// </summary>
			public void FindManipulationTargets(Control targetControl, out Control actualControl, out List<IManipulationHandler> manipulatables)
			{
				if (targetControl == null)
				{
					actualControl = GetPanControl();
					manipulatables = GetManipulationTargets();
					return;
				}
				FindRegistrations(targetControl.Parent, out actualControl, out List<ITouchEventTarget> registrations, typeof(IManipulationHandler));
				if (registrations == null || registrations.Count == 0)
				{
					manipulatables = null;
					return;
				}
				manipulatables = new List<IManipulationHandler>();
				foreach (var m in registrations)
				{
					manipulatables.Add(m as IManipulationHandler);
				}
			}

			/// <summary>
			/// Same as the overload above, but for IAutoShowHost registrations and the cached tap
			/// control; DispatchTap uses it.
			/// </summary>
			public void FindManipulationTargets(Control targetControl, out Control actualControl, out List<IAutoShowHost> tappables)
			{
				if (targetControl == null)
				{
					actualControl = GetTapControl();
					tappables = GetTapTargets();
					return;
				}
				FindRegistrations(targetControl.Parent, out actualControl, out List<ITouchEventTarget> registrations, typeof(IAutoShowHost));
				if (registrations == null || registrations.Count == 0)
				{
					tappables = null;
					return;
				}
				tappables = new List<IAutoShowHost>();
				foreach (var m in registrations)
				{
					tappables.Add(m as IAutoShowHost);
				}
			}

			/// <summary>
			/// The search start is chosen three ways. A non-null target means start at its parent,
			/// for bubbling. A null target with a handle means start at the control owning that
			/// handle, as for enter and leave messages. Otherwise it starts at the cached gesture
			/// control itself.
			/// </summary>
			public void FindPointerTargets(IntPtr hWnd, Control targetControl, out Control actualControl, out List<IPenFlickSupport> handlers)
			{
				Control c = null;

				if (targetControl == null)
				{
					if (hWnd == IntPtr.Zero)
					{
						c = GetGestureControl();
					}
					else
					{
						c = Control.FromChildHandle(hWnd);
					}
				}
				else
				{
					c = targetControl.Parent;
				}
				FindRegistrations(c, out actualControl, out List<ITouchEventTarget> registrations, typeof(IPenFlickSupport));
				if (registrations == null || registrations.Count == 0)
				{
					handlers = null;
					return;
				}
				handlers = new List<IPenFlickSupport>();
				foreach (var m in registrations)
				{
					handlers.Add(m as IPenFlickSupport);
				}
			}

			/// <summary>
			/// An override recorded during Starting wins over the handler's own mode. An
			/// IZoomPolicyHost may coerce the override, or is asked with null when no override
			/// exists. Other handlers without an override report their mode directly.
			/// </summary>
			public ManipulationModes GetManipulationModes(IManipulationHandler handler, Control source)
			{
				if (_manipulationModeOverrides.TryGetValue(handler, out ManipulationModes mode))
				{
					if (handler is IZoomPolicyHost)
					{
						return (handler as IZoomPolicyHost).CoerceManipulationMode(source, mode);
					}
					return mode;
				}
				if (handler is IZoomPolicyHost)
				{
					return (handler as IZoomPolicyHost).CoerceManipulationMode(source, null);
				}
				return handler.GetManipulationMode(source);
			}

			public void SetManipulationModes(IManipulationHandler handler, ManipulationModes mode)
			{
				_manipulationModeOverrides[handler] = mode;
			}
		}

		#region constants

		private const int WM_NCMOUSEMOVE = 0x00A0;
		private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_NCLBUTTONUP = 0x00A2;
		private const int WM_NCLBUTTONDBLCLK = 0x00A3;
		private const int WM_NCRBUTTONDOWN = 0x00A4;
		private const int WM_NCRBUTTONUP = 0x00A5;
		private const int WM_NCXBUTTONDBLCLK = 0x00AD;
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;
		private const int WM_LBUTTONDBLCLK = 0x0203;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int WM_RBUTTONUP = 0x0205;
		private const int WM_MOUSEHWHEEL = 0x020E;
		private const int WM_CAPTURECHANGED = 0x0215;
		private const int WM_POINTERDEVICECHANGE = 0x0238;
		private const int WM_NCPOINTERUPDATE = 0x0241;
		private const int WM_NCPOINTERDOWN = 0x0242;
		private const int WM_NCPOINTERUP = 0x0243;
		private const int WM_POINTERUPDATE = 0x0245;
		private const int WM_POINTERDOWN = 0x0246;
		private const int WM_POINTERUP = 0x0247;
		private const int WM_POINTERENTER = 0x0249;
		private const int WM_POINTERLEAVE = 0x024A;
		private const int WM_POINTERCAPTURECHANGED = 0x024C;
		private const int WM_TABLET_QUERYSYSTEMGESTURESTATUS = 0x02CC;
		private const int WM_CANCELTOUCH = 0x04FA;

		private const uint TABLET_DISABLE_PRESSANDHOLD = 0x00000001;
		private const uint TABLET_DISABLE_PENTAPFEEDBACK = 0x00000008;
		private const uint TABLET_DISABLE_PENBARRELFEEDBACK = 0x00000010;
		private const uint TABLET_DISABLE_FLICKS = 0x00010000;

		/// <summary>
		/// Milliseconds, compared with Environment.TickCount differences. A mouse button-down
		/// arriving 50 ms or more after the last completed manipulation is treated as real mouse
		/// input.
		/// </summary>
		private const long TouchMouseGlueTime = 50;

		#endregion constants

		#region fields

		/// <summary>
		/// Hold tracking uses DateTime.UtcNow ticks, with a one-second threshold, and the position
		/// of the first pointer's down.
		/// </summary>
		private HoldPhase _holdPhase;
		private long _holdStartTime;
		private Point _holdPosition;

		private TouchMessageFilter _messageFilter;

		/// <summary>
		/// True while mouse messages should be swallowed until a button-up arrives, regardless of
		/// the glue time.
		/// </summary>
		private bool _removeTouchRelatedMouseMessage;
		/// <summary>
		/// True when current mouse messages are taken as side effects of touch. It is set when a
		/// manipulation starts, and when a button-down arrives during one.
		/// </summary>
		private bool _isTouchRelatedMouseMessage;

		/// <summary>
		/// Environment.TickCount at the first manipulation completion since the last fresh contact.
		/// It is null after a first pointer down, which means no glue window is running.
		/// </summary>
		private long? _lastPointerTime;
		
		private ManipulationProcessor _inertiaProcessor;
		private TapGestureTracker _tapTracker;

		/// <summary>
		/// Tracks whether BeginPanningFeedback has been called, so it runs once per manipulation
		/// before the matching EndPanFeedback.
		/// </summary>
		private bool _panningFeedbackOn = false;

		private ControlRegistry _trackedControlsRegistry = new ControlRegistry();
		private PointerTracker _trackingModel = new PointerTracker();

		#endregion fields

		#region ctors

		private TouchInputRouter()
		{
			_messageFilter = new TouchMessageFilter(this);
		}

		#endregion ctors

		#region properties

		/// <summary>
		/// Reports NotProcessing until the manipulation processor exists, meaning before the first
		/// registration.
		/// </summary>
		private GestureKind TouchManipulationProcessingState
		{
			get
			{
				if (_inertiaProcessor != null)
				{
					return _inertiaProcessor.ClassifyContact();
				}
				return GestureKind.NotProcessing;
			}
		}

		private long Timestamp
		{
			get { return DateTime.UtcNow.Ticks; }
		}

		#endregion properties

		#region methods

		/// <summary>
		/// Unknown pointer ids are ignored. Canceled handlers and processor cleanup run only while
		/// the root control and any gesture control are still alive. The pointer is always removed
		/// from tracking.
		/// </summary>
		private void CancelPointer(uint id)
		{
			PointerEventArgs args = _trackingModel.GetState(id);
			if (args == null)
			{
				return;
			}
			if (!_trackedControlsRegistry.GetRootControl().IsDisposed && (_trackedControlsRegistry.GetGestureControl() == null || !_trackedControlsRegistry.GetGestureControl().IsDisposed))
			{
				// Clearing the target makes the lookup start from the cached gesture control
				// rather than from a stale level.
				args.TargetControl = null;
				args.OriginalSource = null;
				DispatchPointerEvent(PointerPhase.Canceled, args);
				if (_inertiaProcessor != null)
				{
					// Lifting the contact and then flushing ends any manipulation the pointer was
					// part of, as a normal up would.
					_inertiaProcessor.OnPointerUp(args.ID, PointerDeviceType.Touch);
					_inertiaProcessor.FlushPendingCompletion(args.ID, PointerDeviceType.Touch);
				}
				if (_tapTracker != null)
				{
					_tapTracker.ResetTapSequence();
				}
			}
			_trackingModel.Remove(args.ID);
		}

		/// <summary>
		/// The cache is re-resolved only when no pointer is down, so a second finger on another
		/// window keeps the first finger's targets. Returns whether a registered target exists.
		/// </summary>
		private bool TryActivate(IntPtr hWnd)
		{
			if (_trackingModel.PointersCount == 0)
			{
				_trackedControlsRegistry.SetHandle(hWnd);
			}
			return _trackedControlsRegistry.GetTargetControl() != null;
		}

		/// <summary>
		/// Returning true consumes the message. Pointer cases either return early or fall through
		/// to ProccessWmMessages for mouse-message suppression.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if (!TouchSupport.IsPointerInputAvailable())
			{
				return false;
			}
			switch (m.Msg)
			{
				case WM_NCPOINTERDOWN:
				case WM_POINTERDOWN:
					// A new touch stops any running inertia before the new contact is added.
					if (_inertiaProcessor != null && _inertiaProcessor.IsInertiaActive())
					{
						_inertiaProcessor.Complete(true);
					}
					// A fresh contact with no pointers down clears the glue state left by the
					// previous gesture.
					if (_trackingModel.PointersCount == 0)
					{
						_lastPointerTime = null;
						_isTouchRelatedMouseMessage = false;
					}
					// Windows with no registered ancestor get no pointer handling; the message
					// still goes through mouse processing.
					if (!TryActivate(m.HWnd))
					{
						break;
					}
					HandlePointerDown(new PointerEventArgs(m));
					break;
				case WM_NCPOINTERUP:
				case WM_POINTERUP:
					HandlePointerUp(new PointerEventArgs(m));
					break;
				case WM_NCPOINTERUPDATE:
				case WM_POINTERUPDATE:
					var args = new PointerEventArgs(m);
					HandlePointerUpdate(args);
					// Move messages are consumed while the processor is manipulating, or when a
					// handler set HandledForDefWproc.
					if (TouchManipulationProcessingState == GestureKind.Processing || args.HandledForDefWproc)
					{
						return true;
					}
					break;
				case WM_CANCELTOUCH:
					CancelPointer((uint)TouchMessageFactory.GetTouchId(m));
					break;
				case WM_TABLET_QUERYSYSTEMGESTURESTATUS:
					// Builds the tablet gesture-status bitmask. Disabled press-and-hold also
					// disables flicks, and disabled pen flicks add the feedback bits. A non-zero
					// mask is returned as the message result.
					uint value = 0;
					if (!_trackedControlsRegistry.IsPressAndHoldEnabled())
					{
						value = TABLET_DISABLE_PRESSANDHOLD | TABLET_DISABLE_FLICKS;
					}
					if (!_trackedControlsRegistry.IsPenFlicksEnabled())
					{
						value |= TABLET_DISABLE_PENBARRELFEEDBACK | TABLET_DISABLE_PENTAPFEEDBACK | TABLET_DISABLE_FLICKS;
					}
					if (value != 0)
					{
						m.Result = new IntPtr(value);
						return true;
					}
					// With no mask but an active translation, the message is consumed and the
					// result is left unchanged.
					if (HasMode(_inertiaProcessor.ActiveModes(), ManipulationModes.TranslateX) || HasMode(_inertiaProcessor.ActiveModes(), ManipulationModes.TranslateY))
					{
						return true;
					}
					break;
				case WM_POINTERDEVICECHANGE:
				case WM_POINTERCAPTURECHANGED:
					// Losing capture or a device change cancels the pointer first, then reports
					// CaptureLost to handlers.
					CancelPointer((uint)NativeMethods.GetPointerIdWParam(m.WParam));
					DispatchPointerEvent(PointerPhase.CaptureLost, new PointerEventArgs(m));
					break;
				case WM_POINTERENTER:
					DispatchPointerEvent(PointerPhase.Entered, new PointerEventArgs(m));
					break;
				case WM_POINTERLEAVE:
					DispatchPointerEvent(PointerPhase.Exited, new PointerEventArgs(m));
					break;
			}
			return ProccessWmMessages(ref m);
		}

		public void OnMessageProcessed(Message m, bool touch)
		{
		}

		/// <summary>
		/// Decides whether a mouse message is a side effect of touch and should be swallowed.
		/// Example: a manipulation completes at tick 1000. A button-down at 1030 has a difference
		/// of 30, below 50, and may still be swallowed; a button-down at 1060 has 60 and passes
		/// through as real mouse input.
		/// </summary>
		private bool ProccessWmMessages(ref Message m)
		{
			if(m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_NCLBUTTONDOWN || m.Msg == WM_NCRBUTTONDOWN || m.Msg == WM_NCLBUTTONDBLCLK)
			{
				if(_lastPointerTime.HasValue)
				{
					// When _lastPointerTime is null the difference is null and the comparison is
					// false, so no timeout applies.
					var diff = Environment.TickCount - _lastPointerTime;
					if(diff >= TouchMouseGlueTime)
					{
						_isTouchRelatedMouseMessage = false;
						_removeTouchRelatedMouseMessage = false;
						return false;
					}
				}
				if (_isTouchRelatedMouseMessage || TouchManipulationProcessingState == GestureKind.Processing)
				{
					_removeTouchRelatedMouseMessage = true;
					_isTouchRelatedMouseMessage = true;
					return true;
				}
				else
				{
					// A genuine mouse press ends any touch manipulation still in progress.
					_removeTouchRelatedMouseMessage = false;
					_isTouchRelatedMouseMessage = false;
					_inertiaProcessor.Complete(false);
				}
			}
			else if(m.Msg == WM_CAPTURECHANGED)
			{
				if (_isTouchRelatedMouseMessage)
				{
					_isTouchRelatedMouseMessage = false;
				}
				if (_removeTouchRelatedMouseMessage)
				{
					_removeTouchRelatedMouseMessage = false;
				}
			}
			else if ((m.Msg >= WM_MOUSEMOVE && m.Msg <= WM_MOUSEHWHEEL) || (m.Msg >= WM_NCMOUSEMOVE && m.Msg <= WM_NCXBUTTONDBLCLK))
			{
				if (_isTouchRelatedMouseMessage)
				{
					// A button-up ends the touch-related sequence, but the button-up itself is
					// still swallowed by the return below.
					if (m.Msg == WM_LBUTTONUP || m.Msg == WM_RBUTTONUP || m.Msg == WM_NCLBUTTONUP || m.Msg == WM_NCRBUTTONUP)
					{
						_isTouchRelatedMouseMessage = false;
						_removeTouchRelatedMouseMessage = false;
					}
					else if (!_removeTouchRelatedMouseMessage)
					{
						// A null _lastPointerTime makes the comparison false, so the message stays
						// swallowed.
						var diff = Environment.TickCount - _lastPointerTime;
						if (diff >= TouchMouseGlueTime)
						{
							_isTouchRelatedMouseMessage = false;
							return false;
						}
					}
					return true;
				}
				else if (TouchManipulationProcessingState == GestureKind.Processing || _removeTouchRelatedMouseMessage)
				{
					if (m.Msg == WM_LBUTTONUP || m.Msg == WM_RBUTTONUP || m.Msg == WM_NCLBUTTONUP || m.Msg == WM_NCRBUTTONUP)
					{
						_removeTouchRelatedMouseMessage = false;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The pointer is tracked before ProcessPointerDown reads PointersCount, so the first
		/// finger counts as 1. Pressed is dispatched after the contact is added to the processor.
		/// </summary>
		private void HandlePointerDown(PointerEventArgs args)
		{
			_trackingModel.Add(args.ID, args);
			AddManipulationContact(args.RawMessage, args.ID, args.DeviceType);
			DispatchPointerEvent(PointerPhase.Pressed, args);
			ProcessPointerDown(args.RawMessage, args.ID, args.DeviceType);
		}

		private void HandlePointerUpdate(PointerEventArgs args)
		{
			DispatchPointerEvent(PointerPhase.Moved, args);
			ProcessPointerMove(args.RawMessage, args.ID, args.DeviceType);
		}

		/// <summary>
		/// A release for a pointer that was never tracked, for example one that went down on an
		/// unregistered window, only reaches Released handlers, with no gesture processing.
		/// </summary>
		private void HandlePointerUp(PointerEventArgs args)
		{
			if (_trackingModel.PointersCount == 0 || _trackingModel.GetState(args.ID) == null)
			{
				DispatchPointerEvent(PointerPhase.Released, args);
				return;
			}
			PointerDeviceType deviceType = args.DeviceType;
			uint id = args.ID;
			var point = GetMessagePointNative(args.RawMessage);
			// The hold, processor and tap updates run before Released is dispatched; flushing and
			// removal run after. PointerCount seen by Released handlers therefore still includes
			// this pointer.
			PreRaisePointerUp(deviceType, id, point);
			DispatchPointerEvent(PointerPhase.Released, args);
			PostRaisePointerUp(deviceType, id, point);
		}

		/// <summary>
		/// Reads x and y from LParam and converts them with the current target control. All
		/// processor, tap and hold positions therefore share that control's frame.
		/// </summary>
		private Point GetMessagePointNative(Message msg)
		{
			int x = NativeMethods.GetXLParam(IntPtrConverter.ToInt32Safe(msg.LParam));
			int y = NativeMethods.GetYLParam(IntPtrConverter.ToInt32Safe(msg.LParam));
			return NativeMethods.ConvertPoint(_trackedControlsRegistry.GetTargetControl(), new Point(x, y));
		}

		private void AddManipulationContact(Message msg, uint id, PointerDeviceType deviceType)
		{
			// Contacts are fed to the processor only when the resolved chain has manipulation
			// handlers.
			if (_inertiaProcessor != null && _trackedControlsRegistry.GetManipulationTargets() != null)
			{
				_inertiaProcessor.AddContact(id, GetMessagePointNative(msg), DateTime.UtcNow.Ticks, deviceType);
			}
		}

		private void ProcessPointerDown(Message msg, uint id, PointerDeviceType deviceType)
		{
			// Only the first pointer starts a hold. Any further pointer cancels a hold in progress
			// and returns to Idle, so multi-touch never produces one.
			if (_trackingModel.PointersCount == 1)
			{
				_holdPhase = HoldPhase.Pending;
				_holdStartTime = DateTime.UtcNow.Ticks;
				_holdPosition = GetMessagePointNative(msg);
			}
			else
			{
				if(_holdPhase == HoldPhase.Held)
				{
					FireHolding(HoldingState.Canceled, deviceType);
				}
				_holdPhase = HoldPhase.Idle;
			}
			if (_inertiaProcessor != null && _trackedControlsRegistry.GetManipulationTargets() != null)
			{
				_inertiaProcessor.OnPointerDown(id, GetMessagePointNative(msg), _trackingModel.PointersCount, DateTime.UtcNow.Ticks, deviceType);
			}
			if (_tapTracker != null && _trackedControlsRegistry.GetTapControl() != null)
			{
				_tapTracker.CountPress(GetMessagePointNative(msg));
			}
		}

		private void ProcessPointerMove(Message msg, uint id, PointerDeviceType deviceType)
		{
			if (_trackingModel.PointersCount == 0)
			{
				return;
			}
			// Hold is checked only on move messages, so Started fires on the first update at least
			// one second after the down. Example: down at T, a still update at T+0.6s stays
			// Pending, and a still update at T+1.05s fires Started.
			if (_trackedControlsRegistry.GetGestureControl() != null)
			{
				Point point = GetMessagePointNative(msg);
				// Movement is measured from the down position, not from the previous update.
				bool moved = !PointHelper.IsNear(_holdPosition, point);
				if (_holdPhase == HoldPhase.Pending)
				{
					if (moved)
					{
						_holdPhase = HoldPhase.Idle;
					}
					else if (DateTime.UtcNow.Ticks - _holdStartTime >= TimeSpan.TicksPerSecond)
					{
						FireHolding(HoldingState.Started, deviceType);
					}
				}
				else if (_holdPhase == HoldPhase.Held && moved)
				{
					FireHolding(HoldingState.Canceled, deviceType);
				}
			}
			if (_inertiaProcessor != null && _trackedControlsRegistry.GetPanControl() != null)
			{
				_inertiaProcessor.OnPointerMove(id, GetMessagePointNative(msg), DateTime.UtcNow.Ticks, deviceType);
			}
		}

		private void PreRaisePointerUp(PointerDeviceType deviceType, uint id, Point point)
		{
			// Lifting the finger while Held completes the hold before Released is dispatched.
			if (_holdPhase == HoldPhase.Held && _trackedControlsRegistry.GetGestureControl() != null)
			{
				FireHolding(HoldingState.Completed, deviceType);
			}
			if (_inertiaProcessor != null && _trackedControlsRegistry.GetPanControl() != null)
			{
				_inertiaProcessor.OnPointerUp(id, deviceType);
			}
			if (_tapTracker != null && _trackedControlsRegistry.GetTapControl() != null)
			{
				_tapTracker.ReleasePress(point, deviceType);
			}
		}

		private void PostRaisePointerUp(PointerDeviceType deviceType, uint id, Point point)
		{
			if (_inertiaProcessor != null && _trackedControlsRegistry.GetPanControl() != null)
			{
				_inertiaProcessor.FlushPendingCompletion(id, deviceType);
			}
			if (_tapTracker != null && _trackedControlsRegistry.GetTapControl() != null)
			{
				_tapTracker.FlushPendingTap(point, deviceType);
			}
			_trackingModel.Remove(id);
		}
		
		/// <summary>
		/// The phase is updated before dispatch, so handlers reacting to the event already see the
		/// new phase. The reported position is always the down position of the hold.
		/// </summary>
		private void FireHolding(HoldingState state, PointerDeviceType deviceType)
		{
			switch (state)
			{
				case HoldingState.Started:
					_holdPhase = HoldPhase.Held;
					break;
				case HoldingState.Completed:
					_holdPhase = HoldPhase.Idle;
					break;
				case HoldingState.Canceled:
					_holdPhase = HoldPhase.Idle;
					break;
			}
			var holdingArgs = new HoldingEventArgs(deviceType, _holdPosition, state);
			DispatchPointerEvent(PointerPhase.Holding, holdingArgs);
		}

		public void EndPanFeedback()
		{
			NativeMethods.EndPanningFeedback(_trackedControlsRegistry.GetPanControl().Handle, true);
		}

		/// <summary>
		/// Feedback is begun once per manipulation, then updated on each delta with the offset a
		/// handler supplied.
		/// </summary>
		private void UpdatePanningFeedback(Point point)
		{
			if (!_panningFeedbackOn)
			{
				NativeMethods.BeginPanningFeedback(_trackedControlsRegistry.GetPanControl().Handle);
				_panningFeedbackOn = true;
			}
			NativeMethods.UpdatePanningFeedback(_trackedControlsRegistry.GetPanControl().Handle, point.X, point.Y, false);
		}

		/// <summary>
		/// A started manipulation marks following mouse messages as touch-related so they are
		/// swallowed.
		/// </summary>
		public void RouteManipulation(ManipulationEventKind kind, TouchRoutedEventArgs args)
		{
			if (kind == ManipulationEventKind.Started)
			{
				_isTouchRelatedMouseMessage = true;
			}
			DispatchManipulation(kind, args);
		}

		/// <summary>
		/// Events are handled level by level. At each level every handler with a non-zero mode gets
		/// its own filtered copy of the event args in client coordinates. The shared args take the
		/// level as TargetControl, so the recursive call at the end starts from that level's
		/// parent. Recursion ends when a handler sets Handled or no ancestor has handlers.
		/// </summary>
		public void DispatchManipulation(ManipulationEventKind kind, TouchRoutedEventArgs args)
		{
			_trackedControlsRegistry.FindManipulationTargets(args.TargetControl, out Control targetControl, out List<IManipulationHandler> handlers);
			if (targetControl == null || handlers == null)
			{
				return;
			}
			args.TargetControl = targetControl;
			args.OriginalSource = _trackedControlsRegistry.GetRootControl();
			bool handled = false;
			switch (kind)
			{
				case ManipulationEventKind.Completed:
				{
					if (_panningFeedbackOn)
					{
						EndPanFeedback();
						_panningFeedbackOn = false;
					}
					// The first completion after a fresh contact starts the glue window used by
					// ProccessWmMessages. Later completions keep the earlier stamp.
					if (!_lastPointerTime.HasValue)
					{
						_lastPointerTime = Environment.TickCount;
					}
					var completedArgs = args as ManipulationCompletedEventArgs;
					foreach (var handler in handlers)
					{
						ManipulationModes mode = _trackedControlsRegistry.GetManipulationModes(handler, args.OriginalSource);
						if (mode != 0)
						{
							// Cumulative is passed for both the cumulative and delta inputs; only
							// the filtered cumulative is used.
							FilterManipulation(_inertiaProcessor, mode, false, completedArgs.Cumulative, completedArgs.Cumulative, completedArgs.Velocities, out ManipulationDelta cumulative, out ManipulationDelta delta, out ManipulationVelocities velocities);
							var e = new ManipulationCompletedEventArgs(cumulative, completedArgs.IsInertia, targetControl.PointToClient(completedArgs.Position), completedArgs.PointerDeviceType, velocities);
							e.TargetControl = targetControl;
							e.OriginalSource = completedArgs.OriginalSource;
							handler.OnManipulationCompleted(e);
							handled |= e.Handled;
						}
					}
					break;
				}
				case ManipulationEventKind.Delta:
				{
					var deltaArgs = args as ManipulationDeltaEventArgs;
					Point? panningFeedback = null;
					foreach (var handler in handlers)
					{
						ManipulationModes mode = _trackedControlsRegistry.GetManipulationModes(handler, args.OriginalSource);
						if (mode != 0)
						{
							DispatchDelta(ref handled, deltaArgs, ref panningFeedback, handler, mode, _inertiaProcessor);
						}
					}
					if (panningFeedback.HasValue)
					{
						UpdatePanningFeedback(panningFeedback.Value);
					}
					break;
				}
				case ManipulationEventKind.InertiaStarting:
				{
					var inertiaArgs = args as ManipulationInertiaStartingEventArgs;
					foreach (var handler in handlers)
					{
						ManipulationModes mode = _trackedControlsRegistry.GetManipulationModes(handler, args.OriginalSource);
						// Only handlers allowing translation inertia see InertiaStarting.
						if (HasMode(mode, ManipulationModes.TranslateInertia))
						{
							FilterManipulation(_inertiaProcessor, mode, false, inertiaArgs.Cumulative, inertiaArgs.Delta, inertiaArgs.Velocities, out ManipulationDelta cumulative, out ManipulationDelta delta, out ManipulationVelocities velocities);
							// Behaviors are cloned so each handler edits its own copy. The copy is
							// written back only when the shared behavior is still default, so the
							// first handler to change a behavior wins.
							var e = new ManipulationInertiaStartingEventArgs(cumulative, delta, inertiaArgs.PointerDeviceType, velocities, inertiaArgs.ExpansionBehavior.Clone(), inertiaArgs.RotationBehavior.Clone(), inertiaArgs.TranslationBehavior.Clone());
							e.TargetControl = targetControl;
							e.OriginalSource = inertiaArgs.OriginalSource;
							handler.OnManipulationInertiaStarting(e);
							if (inertiaArgs.ExpansionBehavior.IsDefault && !e.ExpansionBehavior.IsDefault)
							{
								inertiaArgs.ExpansionBehavior = e.ExpansionBehavior;
							}
							if (inertiaArgs.RotationBehavior.IsDefault && !e.RotationBehavior.IsDefault)
							{
								inertiaArgs.RotationBehavior = e.RotationBehavior;
							}
							if (inertiaArgs.TranslationBehavior.IsDefault && !e.TranslationBehavior.IsDefault)
							{
								inertiaArgs.TranslationBehavior = e.TranslationBehavior;
							}
							handled |= e.Handled;
						}
					}
					break;
				}
				case ManipulationEventKind.Started:
				{
					var startedArgs = args as ManipulationStartedEventArgs;
					foreach (var handler in handlers)
					{
						if (_trackedControlsRegistry.GetManipulationModes(handler, args.OriginalSource) != 0)
						{
							var e = new ManipulationStartedEventArgs(startedArgs.PointerCount, startedArgs.Cumulative, targetControl.PointToClient(startedArgs.Position), startedArgs.PointerDeviceType);
							e.TargetControl = targetControl;
							e.OriginalSource = startedArgs.OriginalSource;
							handler.OnManipulationStarted(e);
							// A handler marking the start complete ends the processor's
							// manipulation and stops bubbling.
							if (e.IsComplete)
							{
								_inertiaProcessor.Complete(true);
								handled = true;
							}
							handled |= e.Handled;
						}
					}
					break;
				}
				case ManipulationEventKind.Starting:
				{
					var startingArgs = args as ManipulationStartingEventArgs;
					ManipulationModes modes = startingArgs.Mode;
					foreach (var handler in handlers)
					{
						// Starting asks the handler directly rather than GetManipulationModes,
						// because the override is only being recorded here.
						if (handler.GetManipulationMode(args.OriginalSource) != 0)
						{
							Point position = targetControl.PointToClient(startingArgs.Position);
							var e = new ManipulationStartingEventArgs(handler.GetManipulationMode(args.OriginalSource), startingArgs.Pivot, position, startingArgs.PointerDeviceType);
							e.TargetControl = targetControl;
							e.OriginalSource = startingArgs.OriginalSource;
							handler.OnManipulationStarting(e);
							// The first handler supplying a pivot sets it, converted from client
							// to screen coordinates. Later pivots are ignored.
							if (startingArgs.Pivot == null && e.Pivot != null)
							{
								var pivot = new ManipulationPivot();
								pivot.Center = targetControl.PointToScreen(e.Pivot.Center);
								pivot.Radius = e.Pivot.Radius;
								startingArgs.Pivot = pivot;
							}
							// The chosen mode is stored as an override and consulted by
							// GetManipulationModes for later events. The modes of all handlers are
							// OR-ed back into the shared args.
							_trackedControlsRegistry.SetManipulationModes(handler, e.Mode);
							handled |= e.Handled;
							modes |= e.Mode;
						}
					}
					startingArgs.Mode = modes;
					break;
				}
			}
			if (!handled)
			{
				DispatchManipulation(kind, args);
			}
		}

		private static bool HasMode(ManipulationModes modes, ManipulationModes mode)
		{
			return (modes & mode) != 0;
		}

		/// <summary>
		/// Seeds the new args with the shared Handled value. A handler completing the manipulation
		/// stops the processor and bubbling; otherwise its panning-feedback offset is kept, and the
		/// last handler to supply one wins.
		/// </summary>
		private static void DispatchDelta(ref bool handled, ManipulationDeltaEventArgs args, ref Point? panningFeedback, IManipulationHandler handler, ManipulationModes mode, ManipulationProcessor processor)
		{
			if (mode == 0)
			{
				return;
			}
			FilterManipulation(processor, mode, args.IsInertia, args.Cumulative, args.Delta, args.Velocities, out ManipulationDelta cumulative, out ManipulationDelta delta, out ManipulationVelocities velocities);
			var e = new ManipulationDeltaEventArgs(cumulative, delta, args.IsInertia, args.TargetControl.PointToClient(args.Position), args.PointerDeviceType, velocities);
			e.OriginalSource = args.OriginalSource;
			e.TargetControl = args.TargetControl;
			e.Handled = args.Handled;
			handler.OnManipulationDelta(e);
			if (e.IsComplete)
			{
				processor.Complete(true);
				handled = true;
			}
			else if (e.PanningFeedback.HasValue)
			{
				panningFeedback = e.PanningFeedback.Value;
			}
			handled = handled | e.Handled;
		}

		/// <summary>
		/// Copies only the components the mode allows, starting from zeroed values. During inertia,
		/// each component also needs its inertia flag. Example: mode TranslateX, not inertia, delta
		/// translation (5,7) gives (5,0), delta scale 1 and rotation 0.
		/// </summary>
		private static void FilterManipulation(ManipulationProcessor processor, ManipulationModes mode, bool isInertia, ManipulationDelta cumulative, ManipulationDelta delta, ManipulationVelocities velocities, out ManipulationDelta filteredCumulative, out ManipulationDelta filteredDelta, out ManipulationVelocities filteredVelocities)
		{
			filteredCumulative = default(ManipulationDelta);
			filteredDelta = default(ManipulationDelta);
			double linearX = 0d;
			double linearY = 0d;
			double angular = 0d;
			double expansion = 0d;
			// Each rail flag blocks the other axis: railsX drops Y and railsY drops X.
			bool railsX = HasMode(mode, ManipulationModes.TranslateRailsX) && processor.IsSingleTouch();
			bool railsY = HasMode(mode, ManipulationModes.TranslateRailsY) && processor.IsHoldPending();
			if (HasMode(mode, ManipulationModes.TranslateX) && !railsY && (!isInertia || HasMode(mode, ManipulationModes.TranslateInertia)))
			{
				filteredCumulative.Translation.X = cumulative.Translation.X;
				filteredDelta.Translation.X = delta.Translation.X;
				linearX = velocities.Linear.X;
			}
			if (HasMode(mode, ManipulationModes.TranslateY) && !railsX && (!isInertia || HasMode(mode, ManipulationModes.TranslateInertia)))
			{
				filteredCumulative.Translation.Y = cumulative.Translation.Y;
				filteredDelta.Translation.Y = delta.Translation.Y;
				linearY = velocities.Linear.Y;
			}
			if (HasMode(mode, ManipulationModes.Scale) && (!isInertia || HasMode(mode, ManipulationModes.ScaleInertia)))
			{
				filteredCumulative.Scale = cumulative.Scale;
				filteredCumulative.Expansion = cumulative.Expansion;
				filteredDelta.Scale = delta.Scale;
				filteredDelta.Expansion = delta.Expansion;
				expansion = velocities.Expansion;
			}
			else
			{
				// Without scale, the cumulative scale is still copied and the delta scale is set
				// to 1. Expansion stays zero.
				filteredCumulative.Scale = cumulative.Scale;
				filteredDelta.Scale = 1f;
			}
			if (HasMode(mode, ManipulationModes.Rotate) && (!isInertia || HasMode(mode, ManipulationModes.RotateInertia)))
			{
				filteredCumulative.Rotation = cumulative.Rotation;
				filteredDelta.Rotation = delta.Rotation;
				angular = velocities.Angular;
			}
			filteredVelocities = new ManipulationVelocities(linearX, linearY, angular, expansion);
		}

		/// <summary>
		/// Bubbles like DispatchManipulation, but every tap handler at a level is called,
		/// regardless of mode, with args built in that level's client coordinates.
		/// </summary>
		public void DispatchTap(GestureKind2 kind, TouchRoutedEventArgs args)
		{
			_trackedControlsRegistry.FindManipulationTargets(args.TargetControl, out Control targetControl, out List<IAutoShowHost> handlers);
			if (targetControl == null || handlers == null)
			{
				return;
			}
			args.OriginalSource = _trackedControlsRegistry.GetRootControl();
			args.TargetControl = targetControl;
			bool handled = false;
			switch (kind)
			{
				case GestureKind2.Tapped:
				{
					var tappedArgs = args as TappedEventArgs;
					foreach (var handler in handlers)
					{
						var e = new TappedEventArgs(targetControl.PointToClient(tappedArgs.Position), tappedArgs.PointerDeviceType);
						e.TargetControl = targetControl;
						e.OriginalSource = args.OriginalSource;
						handler.OnTapped(e);
						handled |= e.Handled;
					}
					break;
				}
				case GestureKind2.DoubleTapped:
				{
					var doubleTappedArgs = args as DoubleTappedEventArgs;
					foreach (var handler in handlers)
					{
						var e = new DoubleTappedEventArgs(targetControl.PointToClient(doubleTappedArgs.Position), doubleTappedArgs.PointerDeviceType);
						e.TargetControl = targetControl;
						e.OriginalSource = args.OriginalSource;
						handler.OnDoubleTapped(e);
						handled |= e.Handled;
					}
					break;
				}
				case GestureKind2.RightTapped:
				{
					var rightTappedArgs = args as RightTappedEventArgs;
					foreach (var handler in handlers)
					{
						var e = new RightTappedEventArgs(targetControl.PointToClient(rightTappedArgs.Position), rightTappedArgs.PointerDeviceType);
						e.TargetControl = targetControl;
						e.OriginalSource = args.OriginalSource;
						handler.OnRightTapped(e);
						handled |= e.Handled;
					}
					break;
				}
			}
			if (!handled)
			{
				DispatchTap(kind, args);
			}
		}

		/// <summary>
		/// Enter and exit are located from the message's window handle. Other phases start from the
		/// cached gesture control, or from the parent of the level already visited when bubbling.
		/// </summary>
		public void DispatchPointerEvent(PointerPhase phase, TouchRoutedEventArgs args)
		{
			Control targetControl;
			Control source = null;
			List<IPenFlickSupport> handlers;
			bool handled;
			if (phase == PointerPhase.Entered || phase == PointerPhase.Exited)
			{
				IntPtr hWnd = (args as PointerEventArgs).RawMessage.HWnd;
				_trackedControlsRegistry.FindPointerTargets(hWnd, args.TargetControl, out targetControl, out handlers);
				source = Control.FromChildHandle(hWnd);
			}
			else
			{
				_trackedControlsRegistry.FindPointerTargets(IntPtr.Zero, args.TargetControl, out targetControl, out handlers);
				source = _trackedControlsRegistry.GetRootControl();
			}
			if (targetControl == null || handlers == null)
			{
				return;
			}
			// PointerCount includes pointers still tracked, such as the one being released.
			if (args is PointerEventArgs)
			{
				(args as PointerEventArgs).PointerCount = _trackingModel.PointersCount;
			}
			args.TargetControl = targetControl;
			args.OriginalSource = source;
			handled = false;
			switch (phase)
			{
				case PointerPhase.Canceled:
					// All handlers at a level share one args instance, so once one sets Handled
					// the flag stays set for the rest of the level.
					foreach (var handler in handlers)
					{
						handler.OnPointerCanceled(args as PointerEventArgs);
						handled |= args.Handled;
					}
					break;
				case PointerPhase.CaptureLost:
					foreach (var handler in handlers)
					{
						handler.OnPointerCaptureLost(args as PointerEventArgs);
						handled |= args.Handled;
					}
					break;
				case PointerPhase.Entered:
					foreach (var handler in handlers)
					{
						handler.OnPointerEntered(args as PointerEventArgs);
						handled |= args.Handled;
					}
					break;
				case PointerPhase.Exited:
					foreach (var handler in handlers)
					{
						handler.OnPointerExited(args as PointerEventArgs);
						handled |= args.Handled;
					}
					break;
				case PointerPhase.Moved:
					foreach (var handler in handlers)
					{
						handler.OnPointerMoved(args as PointerEventArgs);
						handled |= args.Handled;
					}
					break;
				case PointerPhase.Pressed:
					foreach (var handler in handlers)
					{
						handler.OnPointerPressed(args as PointerEventArgs);
						handled |= args.Handled;
					}
					break;
				case PointerPhase.Released:
					foreach (var handler in handlers)
					{
						handler.OnPointerReleased(args as PointerEventArgs);
						handled |= args.Handled;
					}
					break;
				case PointerPhase.Holding:
					foreach (var handler in handlers)
					{
						// Holding args are rebuilt per handler with the hold position converted to
						// the level's client coordinates.
						var holdingArgs = args as HoldingEventArgs;
						var e = new HoldingEventArgs(holdingArgs.PointerDeviceType, targetControl.PointToClient(holdingArgs.Position), holdingArgs.HoldingState);
						e.TargetControl = holdingArgs.TargetControl;
						e.OriginalSource = holdingArgs.OriginalSource;
						handler.OnHolding(e);
						handled |= e.Handled;
					}
					break;
			}
			// Bubbles to the parent of the current level; args.TargetControl was set to this level
			// above.
			if (!handled)
			{
				DispatchPointerEvent(phase, args);
			}
		}

		#endregion methods

		#endregion private
	}
}
