/*
 * Holds two independent pieces: assembly attributes that record product identifiers and check the
 * call stack for an allowed caller assembly, and touch-input plumbing for Windows Forms.
 * TouchMessageFilter sits in the application message loop. It tracks which pointer ids are down on
 * which registered control and passes pointer and mouse messages to an injected handler. A 300 ms
 * timer synthesizes release messages for pointers that disappeared without an up message. Its
 * nested GestureMessageRouter keeps per-window, per-pointer state so that a release seen along two
 * paths is acted on once. DropDownCloser uses reflection to close open drop-downs on controls
 * identified by assembly-name prefix or type name, and closes ToolStrip overflow menus up the
 * parent chain.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using C1.Win;
using C1.Win.TouchToolKit;
namespace C1.Util.Licensing
{
	/// <summary>
	/// Records a product code and identifier pair; several instances may be applied, and
	/// GetProductInfoAttributes reads back only those placed on the assembly itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	internal class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;

		private string _productGUID;

		public string ProductCode => _productCode;

		public string ProductGUID => _productGUID;

		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		public static C1ProductInfoAttribute[] GetProductInfoAttributes()
		{
			// The as cast yields null rather than throwing if the returned array's element type
			// differs.
			return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), inherit: false) as C1ProductInfoAttribute[];
		}
	}
	/// <summary>
	/// Each instance carries allow-list tokens; IsAllowedAssembly merges the tokens from every
	/// instance on this assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
	internal sealed class C1AllowedCallerAttribute : Attribute
	{
		/// <summary>
		/// Process-wide cache of merged tokens, filled on the first call that finds attributes; it
		/// stays null when none are present, so the lookup repeats on every call in that case.
		/// </summary>
		private static string[] tokens;

		/// <summary>
		/// Tokens from this instance; each token is a semicolon-separated list of fragments matched
		/// in order against a caller's full assembly name.
		/// </summary>
		private string[] AllowedAssemblies { get; set; }

		public C1AllowedCallerAttribute(params string[] tokens)
		{
			AllowedAssemblies = tokens;
		}

		/// <summary>
		/// Any missing link or reflection exception yields null, and the caller skips such frames.
		/// </summary>
		private static string GetStackframeAssemblyName(StackFrame sf)
		{
			string result = null;
			try
			{
				MethodBase method = sf.GetMethod();
				if (method != null)
				{
					Type reflectedType = method.ReflectedType;
					if (reflectedType != null)
					{
						Assembly assembly = reflectedType.Assembly;
						if (assembly != null)
						{
							result = assembly.FullName;
						}
					}
				}
			}
			catch
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns true when some stack frame belongs to an assembly with a different public key
		/// token whose full name matches one allow-list token. Frames from this assembly, or from
		/// assemblies sharing its token, never match. It returns false when there are no tokens or
		/// this assembly's name has no public key token.
		/// </summary>
		internal static bool IsAllowedAssembly()
		{
			if (tokens == null)
			{
				C1AllowedCallerAttribute[] array = null;
				try
				{
					array = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), inherit: false) as C1AllowedCallerAttribute[];
				}
				catch
				{
					array = null;
				}
				if (array != null && array.Length != 0)
				{
					List<string> list = new List<string>();
					C1AllowedCallerAttribute[] array2 = array;
					foreach (C1AllowedCallerAttribute c1AllowedCallerAttribute in array2)
					{
						string[] allowedAssemblies = c1AllowedCallerAttribute.AllowedAssemblies;
						if (allowedAssemblies != null && allowedAssemblies.Length != 0)
						{
							list.AddRange(allowedAssemblies);
						}
					}
					if (list.Count > 0)
					{
						tokens = list.ToArray();
					}
					else
					{
						// An empty array caches "attributes present but no tokens", so later calls
						// skip reflection and return false.
						tokens = Array.Empty<string>();
					}
				}
			}
			if (tokens != null && tokens.Length != 0)
			{
				string fullName = Assembly.GetExecutingAssembly().FullName;
				// The suffix from the last "PublicKeyToken=" onward is compared against each
				// frame's name to recognise assemblies signed with the same key.
				int num = fullName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
				if (num > 0)
				{
					string value = fullName.Substring(num);
					StackFrame[] frames = new StackTrace().GetFrames();
					if (frames != null && frames.Length != 0)
					{
						StackFrame[] array3 = frames;
						foreach (StackFrame sf in array3)
						{
							string stackframeAssemblyName = GetStackframeAssemblyName(sf);
							if (stackframeAssemblyName != fullName && stackframeAssemblyName != null)
							{
								int num2 = stackframeAssemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
								if (!(stackframeAssemblyName.Substring(num2) == value))
								{
									string[] array4 = tokens;
									foreach (string value2 in array4)
									{
										string[] array5 = value2.Split(';');
										if (array5 != null && array5.Length != 0)
										{
											int num3 = 0;
											string[] array6 = array5;
											foreach (string value3 in array6)
											{
												num3 = stackframeAssemblyName.IndexOf(value3, num3, StringComparison.OrdinalIgnoreCase);
												if (num3 < 0)
												{
													break;
												}
												num3 += value3.Length;
											}
											// num3 stays non-negative only when every fragment was
											// found, since a miss breaks out with -1.
											if (num3 >= 0)
											{
												return true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
	}
}
namespace C1.Win.TouchToolKit
{
	internal partial class TouchMessageFilter : IDisposable, IMessageFilter
	{
		/// <summary>
		/// Most recently started polling timer; StartTimer replaces it on every accepted pointer
		/// down, and StopTimer nulls it once no pointers remain.
		/// </summary>
		private Timer releaseTimer;

		private GestureMessageRouter router;

		/// <summary>
		/// Control that owns the current touch sequence; it is set by the first accepted down and
		/// cleared when the last tracked pointer goes.
		/// </summary>
		private Control activeControl;

		/// <summary>
		/// Registered controls whose handles exist; the message filter is installed while this list
		/// is non-empty.
		/// </summary>
		private List<Control> controls = new List<Control>();

		/// <summary>
		/// Pointer ids currently down on the active control; a repeated down for a listed id is
		/// ignored.
		/// </summary>
		private List<int> pointerIds = new List<int>();

		internal Control GetActiveControl()
		{
			return activeControl;
		}

		private void SetActiveControl(Control control)
		{
			activeControl = control;
		}

		private IWindowMessageHandler handler;

		public TouchMessageFilter(IWindowMessageHandler handler)
		{
			this.handler = handler;
			router = new GestureMessageRouter(this);
		}

		private void OnControlHandleDestroyed(object sender, EventArgs e)
		{
			UnregisterControl(sender as Control);
		}

		/// <summary>
		/// Passes false so a control whose handle is recreated is re-added without a second set of
		/// event subscriptions.
		/// </summary>
		private void OnControlHandleCreated(object sender, EventArgs e)
		{
			RegisterControl(sender as Control, false);
		}

		/// <summary>
		/// Returns true only when the injected handler consumes the message. Nothing is routed
		/// unless touch support is enabled. A down claims the active control and up or capture
		/// messages release pointers. While a control is active every message goes to the handler,
		/// as do the ranges 512–526 and 160–173 at any time.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if (TouchSupport.IsEnabled())
			{
				// Non-client pointer messages that resolve to a Form are left to default
				// processing and never reach the handler.
				if (m.Msg == 578 || m.Msg == 579 || m.Msg == 577)
				{
					if (FindTargetControl(m.HWnd) is Form)
					{
						return false;
					}
				}
				int num;
				// flag starts true whenever a touch sequence is already active, so ordinary
				// messages during a touch are routed to the handler.
				bool flag = this.GetActiveControl() != null;
				switch (m.Msg)
				{
				case 578:
				case 582:
				{
					num = NativeMethods.GetPointerId(m.WParam);
					// A duplicate down for a tracked pointer, or a down over a window outside
					// every registered control, is left unhandled.
					if (this.pointerIds.Contains(num) || !TrySetActiveControl(m.HWnd))
					{
						return false;
					}
					router.BeginTouch(m);
					flag = true;
					AddPointer(num);
					StartTimer();
					break;
				}
				case 579:
				case 583:
				{
					if (!flag)
					{
						return false;
					}
					num = NativeMethods.GetPointerId(m.WParam);
					if (!this.pointerIds.Contains(num))
					{
						return false;
					}
					// ConsumePending returns true when this release was already handled, so the
					// second sighting is dropped without touching the pointer list.
					if (router.ConsumePending(m))
					{
						return false;
					}
					RemovePointer(num);
					break;
				}
				case 581:
				{
					// Every update is counted before the handler sees it; GestureMessageRouter
					// compares this count with its own to decide whether to forward moves.
					router.CountMove(m);
					break;
				}
				case 568:
				case 588:
				{
					if (!flag)
					{
						return false;
					}
					num = NativeMethods.GetPointerId(m.WParam);
					RemovePointer(num);
					break;
				}
				case 585:
				case 586:
				{
					// Messages 585 and 586 are routed when the window belongs to a registered
					// control, even with no active touch.
					if (!flag && FindTargetControl(m.HWnd) != null)
					{
						flag = true;
					}
					break;
				}
				case 580:
					break;
				case 584:
					break;
				case 587:
					break;
				}
				if (flag || (m.Msg >= 512 && m.Msg <= 526) || (m.Msg >= 160 && m.Msg <= 173))
				{
					return handler.ProcessMessage(ref m);
				}
			}
			return false;
		}

		private void AddPointer(int pointerId)
		{
			pointerIds.Add(pointerId);
		}

		/// <summary>
		/// Releasing the last pointer ends the sequence; the timer is left running and stops itself
		/// on its next tick.
		/// </summary>
		private void RemovePointer(int pointerId)
		{
			pointerIds.Remove(pointerId);
			if (pointerIds.Count == 0)
			{
				SetActiveControl(null);
				router.Reset();
			}
		}

		private bool TrySetActiveControl(nint handle)
		{
			SetActiveControl(FindTargetControl(handle));
			return this.GetActiveControl() != null;
		}

		/// <summary>
		/// While a touch is active, any handle belonging to a Control yields the active control.
		/// Otherwise the resolved control is returned only if its window is, or lies inside, a
		/// registered control's window.
		/// </summary>
		private Control FindTargetControl(nint handle)
		{
			Control control = Control.FromChildHandle(handle);
			if (control != null)
			{
				if (this.GetActiveControl() != null)
				{
					return this.GetActiveControl();
				}
				foreach (Control item in controls)
				{
					if (IsSameOrChild(item.Handle, control.Handle))
					{
						return control;
					}
				}
			}
			return null;
		}

		private bool IsSameOrChild(nint parent, nint child)
		{
			if (parent == child)
			{
				return true;
			}
			if (NativeMethods.IsChild(parent, child))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Releases (583, 579) drop their pointer here before reaching the handler; other messages,
		/// including the synthesized 1274, pass straight through.
		/// </summary>
		internal bool ForwardMessage(ref Message message)
		{
			if (message.Msg == 583 || message.Msg == 579)
			{
				int num = NativeMethods.GetPointerId(message.WParam);
				RemovePointer(num);
			}
			return handler.ProcessMessage(ref message);
		}

		internal void ForwardFlaggedMessage(Message message, bool flag)
		{
			handler.OnMessageProcessed(message, flag);
		}

		/// <summary>
		/// The control is added only if its handle exists. With trackHandle true, a later handle
		/// creation adds it and handle destruction removes it. The filter is installed only on the
		/// transition from zero to one registered control.
		/// </summary>
		public void RegisterControl(Control control, bool trackHandle = true)
		{
			if (control == null || controls.Contains(control))
			{
				return;
			}
			bool flag = controls.Count == 0;
			if (control.IsHandleCreated)
			{
				controls.Add(control);
			}
			if (trackHandle)
			{
				control.HandleCreated += OnControlHandleCreated;
				control.HandleDestroyed += OnControlHandleDestroyed;
			}
			if (flag && controls.Count > 0)
			{
				Application.AddMessageFilter(this);
			}
		}

		public void UnregisterControl(Control control)
		{
			// When the control owns the active touch, a synthetic release with a zero window
			// handle is forwarded for each held pointer before the state is cleared.
			if (this.GetActiveControl() == control)
			{
				foreach (int item in pointerIds)
				{
					Message m = TouchMessageFactory.CreateTouchMessage(IntPtr.Zero, item);
					ForwardMessage(ref m);
				}
				SetActiveControl(null);
				pointerIds.Clear();
			}
			if (controls.Count == 0)
			{
				return;
			}
			if (control != null)
			{
				// During handle recreation the subscriptions are kept so OnControlHandleCreated
				// can re-add the control with its new handle.
				if (!control.RecreatingHandle)
				{
					control.HandleCreated -= OnControlHandleCreated;
					control.HandleDestroyed -= OnControlHandleDestroyed;
				}
				controls.Remove(control);
			}
			if (controls.Count == 0)
			{
				Application.RemoveMessageFilter(this);
			}
		}

		/// <summary>
		/// Timers superseded by a later StartTimer keep ticking and also run CheckPointers while a
		/// current timer exists. Once StopTimer clears the field, their next tick stops and
		/// disposes them.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e)
		{
			Timer timer = sender as Timer;
			if (releaseTimer == null && timer != null)
			{
				timer.Stop();
				timer.Dispose();
			}
			else
			{
				CheckPointers();
			}
		}

		private void StartTimer()
		{
			releaseTimer = new Timer();
			releaseTimer.Interval = 300;
			releaseTimer.Tick += OnTimerTick;
			releaseTimer.Start();
		}

		private void StopTimer()
		{
			if (releaseTimer != null)
			{
				releaseTimer.Tick -= OnTimerTick;
				releaseTimer.Stop();
				releaseTimer.Dispose();
				releaseTimer = null;
			}
		}

		/// <summary>
		/// A pointer is dropped if it is a touch no longer in contact, reports type 0, or the
		/// active control is missing or disposed. Each dropped id gets a 1274 message, using a zero
		/// handle when the control is gone. i is decremented after RemoveAt so the id shifted into
		/// slot i is not skipped.
		/// </summary>
		private void CheckPointers()
		{
			for (int i = 0; i < pointerIds.Count; i++)
			{
				int num = pointerIds[i];
				NativeMethods.GetPointerInfo((uint)num, out NativeMethods.PointerInfo info);
				if ((info.PointerType == NativeMethods.PointerInputType.Touch && (info.PointerFlags & NativeMethods.PointerFlags.InContact) == 0) || (info.PointerType == 0 || this.GetActiveControl() == null || this.GetActiveControl().IsDisposed))
				{
					pointerIds.RemoveAt(i);
					i--;
					Message m = TouchMessageFactory.CreateTouchMessage((this.GetActiveControl() == null || this.GetActiveControl().IsDisposed) ? IntPtr.Zero : this.GetActiveControl().Handle, num);
					ForwardMessage(ref m);
					_ = this.GetActiveControl() != null && this.GetActiveControl().IsDisposed;
				}
			}
			if (pointerIds.Count == 0)
			{
				SetActiveControl(null);
				router.Reset();
				StopTimer();
			}
		}

		public void Dispose()
		{
			Application.RemoveMessageFilter(this);
			foreach (Control item in controls)
			{
				item.HandleCreated -= OnControlHandleCreated;
				item.HandleDestroyed -= OnControlHandleDestroyed;
			}
		}

		private partial class GestureMessageRouter : IWindowMessageHandler
		{
			private TouchMessageFilter owner;

			/// <summary>
			/// Pointer updates counted by the filter; never reset.
			/// </summary>
			private int moveCount;

			/// <summary>
			/// Updates seen by ProcessMessage since the last BeginTouch.
			/// </summary>
			private int handledMoveCount;

			/// <summary>
			/// At most one HandleTracker per window; it is keyed by the first pointer that touched
			/// that window.
			/// </summary>
			private Dictionary<HandleIdKey, HandleTracker> trackers = new Dictionary<HandleIdKey, HandleTracker>();

			/// <summary>
			/// Pointers down per control; ReleaseKey decrements the count and removes the entry at
			/// one.
			/// </summary>
			private Dictionary<Control, int> touchCounts = new Dictionary<Control, int>();

			/// <summary>
			/// Keys whose release was handled once; the next release for the same key, from either
			/// path, is swallowed and clears the entry.
			/// </summary>
			private List<HandleIdKey> releasedKeys = new List<HandleIdKey>();

			public GestureMessageRouter(TouchMessageFilter owner)
			{
				this.owner = owner;
			}

			public void Reset()
			{
				foreach (HandleTracker tracker in trackers.Values)
				{
					tracker.BeginWaitForHandle();
				}
				trackers.Clear();
				touchCounts.Clear();
				releasedKeys.Clear();
			}

			/// <summary>
			/// Example: pointers 3 and 4 down on one window give a touch count of 2 for its control
			/// but a single tracker keyed by (window, 3).
			/// </summary>
			public void BeginTouch(Message message)
			{
				Control control = Control.FromChildHandle(message.HWnd);
				int pointerId = NativeMethods.GetPointerId(message.WParam);
				HandleIdKey key = new HandleIdKey(message.HWnd, pointerId);
				if (!touchCounts.ContainsKey(control))
				{
					touchCounts[control] = 1;
				}
				else
				{
					touchCounts[control]++;
				}
				if (!(CountTrackers(message.HWnd) > 0))
				{
					HandleTracker tracker = new HandleTracker(message.HWnd, this);
					trackers[key] = tracker;
				}
				handledMoveCount = 0;
				if (releasedKeys.Contains(key))
				{
					releasedKeys.Remove(key);
				}
			}

			public void CountMove(Message message)
			{
				moveCount++;
			}

			private int CountTrackers(nint handle)
			{
				int count = 0;
				foreach (HandleIdKey key in trackers.Keys)
				{
					if (key.Handle == handle)
					{
						count++;
					}
				}
				return count;
			}

			private void StopTracking(HandleIdKey key)
			{
				if (trackers.TryGetValue(key, out HandleTracker tracker))
				{
					tracker.BeginWaitForHandle();
					trackers.Remove(key);
				}
			}

			private void ReleaseKey(HandleIdKey key)
			{
				StopTracking(key);
				Control control = Control.FromChildHandle(key.Handle);
				if (control != null && touchCounts.ContainsKey(control))
				{
					if (touchCounts[control] == 1)
					{
						touchCounts.Remove(control);
						return;
					}
					touchCounts[control]--;
				}
			}

			/// <summary>
			/// On the first sighting the release is recorded and the key released, and false lets
			/// the filter remove the pointer; a second sighting returns true.
			/// </summary>
			public bool ConsumePending(Message message)
			{
				int pointerId = NativeMethods.GetPointerId(message.WParam);
				HandleIdKey key = new HandleIdKey(message.HWnd, pointerId);
				if (releasedKeys.Contains(key))
				{
					releasedKeys.Remove(key);
					return true;
				}
				releasedKeys.Add(key);
				ReleaseKey(key);
				return false;
			}

			public bool ProcessMessage(ref Message message)
			{
				if (message.Msg == 578 || message.Msg == 579 || message.Msg == 577)
				{
					// Single-line text boxes get non-client pointer messages remapped to their
					// client counterparts, so the rules below apply to them too.
					TextBox textBox = Control.FromChildHandle(message.HWnd) as TextBox;
					if (textBox != null && !textBox.Multiline)
					{
						if (message.Msg == 578)
						{
							message.Msg = 582;
						}
						else if (message.Msg == 577)
						{
							message.Msg = 581;
						}
						else if (message.Msg == 579)
						{
							message.Msg = 583;
						}
					}
				}
				int pointerId = NativeMethods.GetPointerId(message.WParam);
				HandleIdKey key = new HandleIdKey(message.HWnd, pointerId);
				if (message.Msg == 583 || message.Msg == 579)
				{
					Control control = Control.FromChildHandle(message.HWnd);
					if (releasedKeys.Contains(key))
					{
						releasedKeys.Remove(key);
					}
					else if (trackers.ContainsKey(key) || (control != null && touchCounts.ContainsKey(control)))
					{
						releasedKeys.Add(key);
						ReleaseKey(key);
						return owner.ForwardMessage(ref message);
					}
				}
				else if (message.Msg == 581)
				{
					// Example: with moveCount 7 and handledMoveCount 4, this becomes 5, differs,
					// is set to 7 and the move is forwarded; with moveCount 5 the counts match and
					// nothing is forwarded.
					handledMoveCount++;
					if (handledMoveCount != moveCount)
					{
						handledMoveCount = moveCount;
						return owner.ForwardMessage(ref message);
					}
				}
				else
				{
					if (message.Msg == 716)
					{
						return owner.ForwardMessage(ref message);
					}
					if (message.Msg == 282)
					{
						return owner.ForwardMessage(ref message);
					}
					if (message.Msg == 582 || message.Msg == 578)
					{
						// A new down clears a stale release record so the next release for this
						// key is not swallowed.
						if (releasedKeys.Contains(key))
						{
							releasedKeys.Remove(key);
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Only message 282 results reach the handler's OnMessageProcessed.
			/// </summary>
			public void ForwardFlag(Message message, bool flag)
			{
				if (message.Msg == 282)
				{
					owner.ForwardFlaggedMessage(message, flag);
				}
			}

			/// <summary>
			/// Equals and GetHashCode compare handle and pointer id, so Dictionary lookups and List
			/// Contains/Remove match keys built from separate messages.
			/// </summary>
			private class HandleIdKey
			{
				public HandleIdKey(nint handle, int id)
				{
					Handle = handle;
					Id = id;
				}

				public nint Handle { get; private set; }

				public int Id { get; private set; }

				public override bool Equals(object obj)
				{
					HandleIdKey other = obj as HandleIdKey;
					return other != null && Handle == other.Handle && Id == other.Id;
				}

				public override int GetHashCode()
				{
					return IntPtrConverter.ToInt32Safe(Handle) ^ Id;
				}

				public override string ToString()
				{
					return "Handle: " + Handle.ToString() + ", Id: " + Id.ToString();
				}
			}
		}
	}
	internal static class TouchMessageFactory
	{
		/// <summary>
		/// Id outside the pointer range, used when polling or unregistration ends a pointer; WParam
		/// carries the pointer id.
		/// </summary>
		public const int TouchMessageId = 1274;

		public static Message CreateTouchMessage(nint handle, int pointerId)
		{
			return new Message
			{
				HWnd = handle,
				Msg = 1274,
				WParam = new IntPtr(pointerId)
			};
		}

		/// <summary>
		/// Reads back the pointer id that CreateTouchMessage stored in WParam.
		/// </summary>
		public static int GetTouchId(Message message)
		{
			return IntPtrConverter.ToInt32Safe(message.WParam);
		}
	}
	internal partial class DropDownCloser
	{
		/// <summary>
		/// Shared by all controls: records whether the last HideGrippers call succeeded, so
		/// RestoreGrippers shows grippers again only in that case.
		/// </summary>
		private static bool grippersHidden;

		/// <summary>
		/// Walks base types toward the framework and invokes the first parameterless instance
		/// method with this name; any reflection or invoked-method exception yields false.
		/// </summary>
		private static bool InvokeCloseMethod(Control control, Type type, string methodName = "CloseDropDown")
		{
			try
			{
				while (type != null && !IsFrameworkType(type))
				{
					MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					if (method != null)
					{
						method.Invoke(control, new object[0]);
						return true;
					}
					type = type.BaseType;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		private static bool ClearDroppedDown(Control control, Type type, string propertyName = "DroppedDown")
		{
			return TrySetBoolProperty(control, type, false, propertyName);
		}

		/// <summary>
		/// Walks the runtime type hierarchy up to, but excluding, the first Windows Forms type,
		/// trying strategies in a fixed order; the first success stops the walk. Every Control
		/// derives from a Windows Forms type, so the loop ends. Separately, the overflow drop-down
		/// of every ToolStrip child of the control and its ancestors is closed.
		/// </summary>
		private static bool CloseDropDowns(Control control)
		{
			Type type = control.GetType();
			bool result = false;
			if (!IsExcluded(control))
			{
				while (!IsFrameworkType(type))
				{
					if (TryCloseEditors(control, type))
					{
						result = true;
						break;
					}
					if (TryClosePlusPak(control, type))
					{
						result = true;
						break;
					}
					if (TryCloseGrid(control, type))
					{
						result = true;
						break;
					}
					if (TryCloseGeneric(control, type))
					{
						result = true;
						break;
					}
					if (TryCloseListEditor(control, type))
					{
						result = true;
						break;
					}
					if (TryCloseInputDropDown(control, type))
					{
						result = true;
						break;
					}
					type = type.BaseType;
				}
			}
			while (control != null)
			{
				foreach (Control child in control.Controls)
				{
					if (child is ToolStrip)
					{
						((ToolStripDropDownItem)(child as ToolStrip).OverflowButton).DropDown.Close();
					}
				}
				control = control.Parent;
			}
			return result;
		}

		private static bool IsFrameworkType(Type type)
		{
			return type.Assembly == typeof(TextBox).Assembly;
		}

		private static bool TryCloseEditors(Control control, Type type)
		{
			// Any type from a matching assembly counts as handled even if the property was not
			// cleared, which stops further strategies.
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase))
			{
				ClearDroppedDown(control, type, "DroppedDown");
				return true;
			}
			return false;
		}

		private static bool TryClosePlusPak(Control control, Type type)
		{
			// Tries the property first and falls back to the close method; it returns true either
			// way for matching assemblies.
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.PlusPak", StringComparison.OrdinalIgnoreCase))
			{
				if (!ClearDroppedDown(control, type, "DroppedDown"))
				{
					InvokeCloseMethod(control, type, "CloseDropDown");
				}
				return true;
			}
			return false;
		}

		private static bool TryCloseGrid(Control control, Type type)
		{
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.BaseGrid", StringComparison.OrdinalIgnoreCase) || type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.MultiRow.v40", StringComparison.OrdinalIgnoreCase))
			{
				// Stops at the first method that exists and runs without throwing.
				string[] array = new string[4] { "CloseDropDownCalendar", "CloseDropDownCalculator", "CloseDropDownList", "CloseDropDownEdit" };
				foreach (string methodName in array)
				{
					if (InvokeCloseMethod(control, type, methodName))
					{
						break;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Properties are tried before methods; the property path succeeds only when the value was
		/// true, so an already-closed drop-down falls through to the close methods.
		/// </summary>
		private static bool TryCloseGeneric(Control control, Type type)
		{
			string[] array = new string[2] { "DroppedDown", "DropDown" };
			foreach (string propertyName in array)
			{
				if (ClearDroppedDown(control, type, propertyName))
				{
					return true;
				}
			}
			array = new string[2] { "CloseDropDown", "CloseDropDownList" };
			foreach (string methodName in array)
			{
				if (InvokeCloseMethod(control, type, methodName))
				{
					return true;
				}
			}
			return false;
		}

		private static bool TryCloseListEditor(Control control, Type type)
		{
			// For this exact type name, closing is delegated to the parent control by recursing
			// through CloseDropDowns.
			if (type.FullName == "C1.Win.C1List.EditorCtrl" && CloseDropDowns(control.Parent))
			{
				return true;
			}
			return false;
		}

		private static bool TryCloseInputDropDown(Control control, Type type)
		{
			// For these two exact type names, closing restarts from the top-level control.
			if ((type.FullName == "C1.Win.GaldaZo.C1ComboBoxItemsForm+ComboBoxXView" || type.FullName == "C1.Win.GaldaZo.DateEditMonthCalendar") && CloseDropDowns(control.TopLevelControl))
			{
				return true;
			}
			return false;
		}

		private static void HideGrippers(Control control)
		{
			grippersHidden = TryHideGrippers(control);
		}

		private static bool TryHideGrippers(Control control)
		{
			Type type = control.GetType();
			// Succeeds only when ShowGrippers was true and now reads false.
			return type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase) && TrySetBoolProperty(control, type, false, "ShowGrippers");
		}

		private static void RestoreGrippers(Control control)
		{
			if (grippersHidden)
			{
				TryShowGrippers(control);
				grippersHidden = false;
			}
		}

		private static bool TryShowGrippers(Control control)
		{
			Type type = control.GetType();
			return type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase) && TrySetBoolProperty(control, type, true, "ShowGrippers");
		}

		/// <summary>
		/// Succeeds only for a readable, writable bool property whose value differs and reads back
		/// equal after the set. Example: DroppedDown true with value false is set and reads false,
		/// so it returns true; if already false, it returns false without setting.
		/// </summary>
		private static bool TrySetBoolProperty(Control control, Type type, bool value, string propertyName)
		{
			try
			{
				PropertyInfo property = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (property != null && property.CanRead && property.CanWrite && property.PropertyType == typeof(bool) && (bool)property.GetValue(control, null) != value)
				{
					property.SetValue(control, value, null);
					return (bool)property.GetValue(control, null) == value;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
	}
}
