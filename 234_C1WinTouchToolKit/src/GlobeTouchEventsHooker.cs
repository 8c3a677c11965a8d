/*
 * Watches application-wide pointer messages on Windows 8 or later through a message filter.
 * Messages that belong to registered controls are handed to an IWndProcHooker owner. The filter is
 * installed with the first registered control and removed when the last one leaves. A pointer down
 * on a registered control sets the capture target and records the pointer ID. A 300 ms timer turns
 * pointers that lose contact without an up into cancel messages. The nested MessageManager counts
 * ups and updates so a message seen both in the filter and through its own IWndProcHooker methods
 * reaches the owner once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.TouchToolKit;
namespace C1.Win.TouchToolKit
{
	internal class GlobeTouchEventsHooker : IDisposable , IMessageFilter
	{
		/// <summary>  
		/// MessageManager
		/// </summary>
		private MessageManager _messageManager;
		private Timer _timer;
		/// <summary>  
		/// 目前捕获消息的Control
		/// The control being captured messages
		/// </summary>
		private Control _capture;
		/// <summary>
		/// Holds only controls whose handle exists; a control attached earlier joins through its
		/// HandleCreated event.
		/// </summary>
		private List<Control> hookers = new List<Control>();
		/// <summary>  
		/// 当前所有的触控点ID，主要用于PointerCancel时的消息补全
		/// Current pointer id， used for check pointer cancel
		/// </summary>
		private List<int> _pressedPointerIds = new List<int>();
		/// <summary>  
		/// 对应挂钩控件的消息处理类
		/// </summary>
		private IWndProcHooker _ownerProcessor;
		/// <summary>  
		/// 构造函数
		/// </summary>
		public GlobeTouchEventsHooker(IWndProcHooker hooker)
		{
			_ownerProcessor = hooker;
			_messageManager = new MessageManager(this);
		}

		/// <summary>  
		/// 当前被触控消息捕获的Control
		/// Control being captured messages
		/// </summary>
		internal Control PointerCaptureControl
		{
			get
			{
				return _capture;
			}
			private set
			{
				_capture = value;
			}
		}

		private void control_HandleDestroyed(object sender, EventArgs e)
		{
			DetachControl(sender as Control);
		}

		private void control_HandleCreated(object sender, EventArgs e)
		{
			AttachControl(sender as Control, false);
		}
		/// <summary>
		/// Filters out a message before it is dispatched.
		/// </summary>
		/// <param name="m">The message to be dispatched. You cannot modify this message.</param>
		/// <returns>
		/// true to filter the message and stop it from being dispatched; 
		/// false to allow the message to continue to the next filter or control.
		/// </returns>
		public bool PreFilterMessage(ref System.Windows.Forms.Message m)
		{
			// Below Windows 8 every message passes through untouched.
			if (SystemVersionHelper.UpToWindows8)
			{
				// Non-client pointer down, up and update that land on a Form itself are passed
				// through without any handling.
				if (m.Msg == 0x0242 || m.Msg == 0x0243 || m.Msg == 0x0241)
				{
					var control = FindTargetControl(m.HWnd);
					if (control is Form)
					{
						return false;
					}
				}
				// Decides at the end whether the owner sees the message; it starts true whenever a
				// capture is active.
				var associated = PointerCaptureControl != null;
				int pointerID;
				switch (m.Msg)
				{
					// Pointer down: a new ID whose window maps to a target sets the capture, is
					// counted, starts the cancel timer and is forwarded. A repeat ID, or a window
					// with no target, passes through. While a capture exists, any window that maps
					// to a WinForms control joins that capture.
					case 0x0242:
					case 0x0246:
						pointerID = User32.GetPointerID(m.WParam);
						if (!_pressedPointerIds.Contains(pointerID))
						{
							if (SetTargetControl(m.HWnd))
							{
								_messageManager.PointerDown(m);
								associated = true;
								AddPointer(pointerID);
								StartCheckPointer();
								break;
							}
						}
						return false;
					// Pointer up: ignored without a capture or for an unknown ID. If
					// MessageManager already forwarded this up, it passes through. Otherwise the
					// ID is released before forwarding, which may clear the capture, but
					// associated stays true.
					case 0x0243:
					case 0x0247:
						if (!associated) //是targetControl的pointerUp
							return false;
						pointerID = User32.GetPointerID(m.WParam);
						if (!_pressedPointerIds.Contains(pointerID))
							return false;
						if (_messageManager.PointerUp(m)) //匹配到的pointerUp，但消息被MessageManager处理了，Filter掉修改过的消息
							return false;
						RemovePointer(pointerID);
						break;
					// The update is only counted here. It reaches the owner below only if a
					// capture made associated true.
					case 0x0245:
						_messageManager.PointerUpdate(m);
						break;
					// These two messages release the pointer ID without going through
					// MessageManager's up bookkeeping.
					case 0x0238:
					case 0x024C:
						if (!associated)
							return false;
						pointerID = User32.GetPointerID(m.WParam);
						RemovePointer(pointerID);
						break;
					// Enter and leave are forwarded when a capture exists or the window belongs to
					// a registered control.
					case 0x0249:
					case 0x024A:
						if (associated || FindTargetControl(m.HWnd) != null)
							associated = true;
						break;
					case 0x0244: case 0x0248: case 0x024B:
						break;
				}
				// Mouse client and non-client messages go to the owner even without a capture. The
				// owner's return value decides whether the message is filtered out.
				if (associated || (m.Msg >= 0x0200 && m.Msg <= 0x020e) || (m.Msg >= 0xa0 && m.Msg <= 0xad))
				{
					return _ownerProcessor.PreProcessWndProc(ref m); //special message for host Control
				}
			}
			return false;
		}

		private void AddPointer(int id)
		{
			_pressedPointerIds.Add(id);
		}
		/// <summary>
		/// Removing the last pressed ID ends the capture and drops every MessageManager cache.
		/// </summary>
		private void RemovePointer(int id)
		{
			_pressedPointerIds.Remove(id);
			if (_pressedPointerIds.Count == 0)
			{
				PointerCaptureControl = null;
				_messageManager.ClearCatches();
			}
		}
		private bool SetTargetControl(IntPtr handle)
		{
			PointerCaptureControl = FindTargetControl(handle);
			return PointerCaptureControl != null;
		}

		/// <summary>
		/// Maps a handle to its WinForms control. While a capture exists, the capture is returned
		/// instead. Otherwise the control counts only if its window is a registered control or a
		/// child of one.
		/// </summary>
		private Control FindTargetControl(IntPtr handle)
		{
			var control = Control.FromChildHandle(handle);
			if (control != null)
			{
				if (PointerCaptureControl != null)
				{
					return PointerCaptureControl;
				}
				foreach (var item in hookers)
				{
					if (IsChildOrSelf(item.Handle, control.Handle))
					{
						return control;
					}
				}
			}
			return null;
		}
		private bool IsChildOrSelf(IntPtr handle, IntPtr childOrSelf)
		{
			if (handle == childOrSelf)
			{
				return true;
			}
			if (User32.IsChild(handle, childOrSelf))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Forwards to the owner. Up messages routed here from MessageManager release their pointer
		/// ID first.
		/// </summary>
		internal bool SendMessage(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == 0x0247 || m.Msg == 0x0243)
				RemovePointer(User32.GetPointerID(m.WParam));
			return _ownerProcessor.PreProcessWndProc(ref m);
		}
		internal void SendMessage(System.Windows.Forms.Message m, bool handled)
		{
			_ownerProcessor.PostProcessWndProc(m, handled);
		}
		/// <summary>
		/// A control already registered is ignored. Event handlers are added only when addEvents is
		/// true; the HandleCreated path passes false because they are already attached. The filter
		/// is added only when the list goes from empty to its first member.
		/// </summary>
		public void AttachControl(Control control, bool addEvents = true)
		{
			if (control == null)
				return;
			if (hookers.Contains(control))
				return;
			bool isFirst = hookers.Count == 0;
			if (control.IsHandleCreated)
				hookers.Add(control);
			if (addEvents)
			{
				control.HandleCreated += new EventHandler(control_HandleCreated);
				control.HandleDestroyed += new EventHandler(control_HandleDestroyed);
			}
			if (isFirst && hookers.Count > 0)
				Application.AddMessageFilter(this);
		}
		/// <summary>
		/// If the capture target leaves, each pressed ID is first reported to the owner as a cancel
		/// with a zero handle. Handlers stay attached while the handle is being recreated, so
		/// HandleCreated can register the control again.
		/// </summary>
		public void DetachControl(Control control)
		{
			if (PointerCaptureControl == control)
			{
				foreach (var id in _pressedPointerIds)
				{
					var m = MessageHelper.CreatePointerCanceledMessage(IntPtr.Zero, id);
					SendMessage(ref m);
				}
				PointerCaptureControl = null;
				_pressedPointerIds.Clear();
			}
			if (hookers.Count == 0)
				return;
			if (control != null)
			{
				if (!control.RecreatingHandle)
				{
					control.HandleCreated -= control_HandleCreated;
					control.HandleDestroyed -= control_HandleDestroyed;
				}
				hookers.Remove(control);
			}
			if (hookers.Count == 0)
				Application.RemoveMessageFilter(this);
		}

		/// <summary>
		/// A tick that arrives after _timer was cleared stops and disposes the sending timer
		/// instead of checking pointers.
		/// </summary>
		void _timer_Tick(object sender, EventArgs e)
		{
			var timer = sender as Timer;
			if (_timer == null && timer != null) //already stopped
			{
				timer.Stop();
				timer.Dispose();
				return;
			}
			CheckCancelPointer();
		}

		private void StartCheckPointer()
		{
			_timer = new Timer();
			_timer.Interval = 300; //300ms,checkInterval
			_timer.Tick += _timer_Tick;
			_timer.Start();
		}
		private void EndCheckPointer()
		{
			if (_timer != null)
			{
				_timer.Tick -= _timer_Tick;
				_timer.Stop();
				_timer.Dispose();
				_timer = null;
			}
		}
		/// <summary>
		/// A pressed ID counts as canceled when it is a touch pointer no longer in contact, has
		/// pointer type 0, or the capture target is missing or disposed. The index steps back after
		/// RemoveAt so the next ID is not skipped. The cancel message carries the target's handle,
		/// or zero when the target is gone.
		/// </summary>
		private void CheckCancelPointer()
		{
			//check touch state
			for (int ind = 0; ind < _pressedPointerIds.Count; ind++)
			{
				int id = _pressedPointerIds[ind];
				User32.POINTER_INFO pInfo;
				User32.GetPointerInfo((uint)id, out pInfo);
				if ((pInfo.pointerType == User32.POINTER_INPUT_TYPE.PT_TOUCH && (pInfo.pointerFlags & User32.PointerFlags.POINTER_FLAG_INCONTACT) == 0)
					|| ((int)pInfo.pointerType == 0 || PointerCaptureControl == null || PointerCaptureControl.IsDisposed))
				{
					_pressedPointerIds.RemoveAt(ind--);
					var m = MessageHelper.CreatePointerCanceledMessage(PointerCaptureControl == null || PointerCaptureControl.IsDisposed ? IntPtr.Zero : PointerCaptureControl.Handle, id);
					SendMessage(ref m);
				}
			}
			if (_pressedPointerIds.Count == 0)
			{
				PointerCaptureControl = null;
				_messageManager.ClearCatches();
				EndCheckPointer();
			}
		}

		/// <summary>
		/// Removes the filter and unhooks the handle events from each registered control.
		/// </summary>
		public void Dispose()
		{
			Application.RemoveMessageFilter(this);
			foreach (var item in hookers)
			{
				item.HandleCreated -= control_HandleCreated;
				item.HandleDestroyed -= control_HandleDestroyed;
			}
		}

		/// <summary>
		/// Per-capture bookkeeping. It creates a ControlNativeWindow per touched handle and,
		/// through PointerUp and PreProcessWndProc, decides which ups and updates are forwarded to
		/// the owning hooker.
		/// </summary>
		class MessageManager : IWndProcHooker
		{
			/// <summary>
			/// Key made of a window handle and a pointer ID; equality and hashing use both, so one
			/// pointer on two windows gives two keys.
			/// </summary>
			class PointerID
			{
				public PointerID(IntPtr handle, int pointerID)
				{
					Handle = handle;
					ID = pointerID;
				}
				public IntPtr Handle
				{
					get;
					private set;
				}
				public int ID
				{
					get;
					private set;
				}
				public override bool Equals(object obj)
				{
					var item = obj as PointerID;
					return item != null && (IntPtr)Handle == item.Handle && ID == item.ID;
				}
				public override int GetHashCode()
				{
					return IntPtrHelper.ToInt32Unsafe(Handle) ^ ID;
				}
				/// <summary>
				/// 获取代表当前值的文本。
				/// </summary>
				/// <returns>
				/// 代表当前值的文本。
				/// </returns>
				public override string ToString()
				{
					return "Handle: " + Handle.ToString() + ", Id: " + ID.ToString();
				}
			}
			/// <summary>  
			/// 已经在使用的ControlNativeWindow
			/// </summary>
			private Dictionary<PointerID, ControlNativeWindow> _nativeWindowCatches = new Dictionary<PointerID, ControlNativeWindow>();
			/// <summary>  
			/// Control的Touch ref count(用于#30201问题) 同一个control上出现down没有up的情况下，只有当control的Touch ref count为0时才会设置为_touchTarget。
			/// Use this mark for issue:#30201
			/// </summary>
			private Dictionary<Control, int> _controlCatches = new Dictionary<Control, int>();
			/// <summary>  
			/// 已经处理过的PointerUp
			/// PointerUp already handled
			/// </summary>
			private List<PointerID> _pointerUpCatches = new List<PointerID>();
			/// <summary>  
			/// MessageFilter对应的移动消息的个数
			/// PointerUpdate Count in MessageFilter
			/// </summary>
			private int _pointerUpdateCountByMessageFilter;
			/// <summary>  
			/// NativeWindow对应的移动消息的个数
			/// PointerUpdate Count in ControlNativeWindow
			/// </summary>
			private int _pointerUpdateCountByNativeWindow;
			/// <summary>  
			/// 主要用于发送处理Control本身的触控消息
			/// </summary>
			private GlobeTouchEventsHooker _owner;
			public MessageManager(GlobeTouchEventsHooker owner)
			{
				_owner = owner;
			}
			public void ClearCatches()
			{
				foreach (var item in _nativeWindowCatches.Values)
				{
					item.DetachHandle();
				}
				_nativeWindowCatches.Clear();
				_controlCatches.Clear();
				_pointerUpCatches.Clear();
			}
			/// <summary>
			/// Counts the down against its control. A ControlNativeWindow is created only for the
			/// first pointer on that handle. The update counters are reset, and any handled-up
			/// record left for the same key is dropped.
			/// </summary>
			public void PointerDown(System.Windows.Forms.Message msg)
			{
				var control = Control.FromChildHandle(msg.HWnd);
				int id = User32.GetPointerID(msg.WParam);
				var pID = new PointerID(msg.HWnd, id);
				//Control级别的引用计数
				if (!_controlCatches.ContainsKey(control))
					_controlCatches[control] = 1;
				else
					_controlCatches[control]++;
				if (GetHandleCount(msg.HWnd) <= 0)
				{
					var nWindow = new ControlNativeWindow(msg.HWnd, this);
					_nativeWindowCatches[pID] = nWindow;
				}
				//用于判断是否触发了PointerUpdate事件
				_pointerUpdateCountByNativeWindow = 0;
				_pointerUpdateCountByMessageFilter = 0;
				if (_pointerUpCatches.Contains(pID))
				{
					_pointerUpCatches.Remove(pID);
				}
			}
			/// <summary>
			/// Counts updates seen by the filter; PreProcessWndProc compares its own count with
			/// this one so each update is forwarded once.
			/// </summary>
			public void PointerUpdate(System.Windows.Forms.Message msg)
			{
				_pointerUpdateCountByMessageFilter++;
			}

			int GetHandleCount(IntPtr handle)
			{
				int handleCount = 0;
				foreach (var item in _nativeWindowCatches.Keys)
				{
					if (item.Handle == handle)
						handleCount++;
				}
				return handleCount;
			}
			private void RemoveNativeWindow(PointerID pID)
			{
				ControlNativeWindow nWindow;
				if (_nativeWindowCatches.TryGetValue(pID, out nWindow))
				{
					nWindow.DetachHandle();
					_nativeWindowCatches.Remove(pID);
				}
			}
			/// <summary>
			/// Detaches the key's native window, then lowers the control's count, removing the
			/// entry instead of leaving it at zero.
			/// </summary>
			private void RemoveHandle(PointerID pID)
			{
				RemoveNativeWindow(pID);
				Control control = Control.FromChildHandle(pID.Handle);

				if (control != null && _controlCatches.ContainsKey(control))
				{
					if (_controlCatches[control] == 1)
					{
						_controlCatches.Remove(control);
						return;
					}
					_controlCatches[control]--;
				}
			}
			/// <summary>
			/// The first sighting of an up, from either side, is recorded and its handle released,
			/// and false tells the caller to forward it. A second sighting of the same key consumes
			/// the record and returns true.
			/// </summary>
			public bool PointerUp(System.Windows.Forms.Message msg)
			{
				int id = User32.GetPointerID(msg.WParam);
				var pID = new PointerID(msg.HWnd, id);
				//remove native window
				if (_pointerUpCatches.Contains(pID))
				{
					_pointerUpCatches.Remove(pID);
					return true;
				}
				_pointerUpCatches.Add(pID);
				RemoveHandle(pID);
				return false;
			}

			/// <summary>
			/// Non-client down, update and up on a single-line TextBox are first rewritten to their
			/// client counterparts.
			/// </summary>
			public bool PreProcessWndProc(ref Message m)
			{
				if (m.Msg == 0x0242 || m.Msg == 0x0243 || m.Msg == 0x0241)
				{
					var tb = Control.FromChildHandle(m.HWnd) as TextBox;
					if (tb != null && !tb.Multiline)
					{
						if (m.Msg == 0x0242)
							m.Msg = 0x0246;
						else if (m.Msg == 0x0241)
							m.Msg = 0x0245;
						else if (m.Msg == 0x0243)
							m.Msg = 0x0247;
					}
				}
				var id = User32.GetPointerID(m.WParam);
				var pID = new PointerID(m.HWnd, id);
				// An up already recorded by the filter is consumed without forwarding. An
				// unrecorded up for a tracked key or control is recorded, released and forwarded,
				// so the filter skips it later.
				if (m.Msg == 0x0247 || m.Msg == 0x0243)
				{
					var control = Control.FromChildHandle(m.HWnd);
					if (_pointerUpCatches.Contains(pID))
					{
						_pointerUpCatches.Remove(pID);
					}
					else if (_nativeWindowCatches.ContainsKey(pID) || _controlCatches.ContainsKey(control))
					{
						_pointerUpCatches.Add(pID);
						RemoveHandle(pID);
						return _owner.SendMessage(ref m);
					}
				}
				else if (m.Msg == 0x0245)
				{
					_pointerUpdateCountByNativeWindow++;
					if (_pointerUpdateCountByNativeWindow != _pointerUpdateCountByMessageFilter)
					{
						//update count
						_pointerUpdateCountByNativeWindow = _pointerUpdateCountByMessageFilter;
						return _owner.SendMessage(ref m);
					}
				}
				else if (m.Msg == 0x02CC)
				{
					return _owner.SendMessage(ref m);
				}
				else if (m.Msg == 0x011A)
				{
					return _owner.SendMessage(ref m);
				}
				else if (m.Msg == 0x0246 || m.Msg == 0x0242)
				{
					if (_pointerUpCatches.Contains(pID))
					{
						_pointerUpCatches.Remove(pID);
					}
				}
				return false;
			}
			/// <summary>
			/// Only message 0x011A is passed on to the owner's post-processing.
			/// </summary>
			public void PostProcessWndProc(Message m, bool handled)
			{
				if (m.Msg == 0x011A)
				{
					_owner.SendMessage(m, handled);
				}
			}
		}
	}
}
