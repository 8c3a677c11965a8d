/*
 * Lets message processors intercept Windows messages aimed at a window supplied through
 * FactWindow. VirtualWindow registers itself as a message filter when constructed. For each
 * message whose target handle matches the current FactWindow's handle, it offers the message to
 * its processors in turn until one claims it. Dispose unregisters the filter. WindowWrapper keeps
 * the same processor list and gives derived classes pre- and post-processing passes, plus a
 * dictionary of Hook windows that Dispose releases. ImeHost presents a fixed handle as an
 * IWin32Window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Framework.Forms;

namespace C1.Win.Input.GrapeCity.Framework.Input
{
	/// <include file='doc\VirtualWindow.uex' path='docs/doc[@for="VirtualWindow"]/*' />
	public class VirtualWindow : IMessageWindow, IWin32Window, IMessageFilter, IDisposable
	{
		/// <include file='doc\VirtualWindow.uex' path='docs/doc[@for="VirtualWindow.VirtualWindow"]/*' />
		public VirtualWindow()
		{
			// Registration happens in the constructor, so the filter keeps seeing messages until
			// Dispose removes it; an instance that is never disposed stays registered.
			Application.AddMessageFilter(this);
		}

		private IWin32Window _factWindow;
		/// <include file='doc\VirtualWindow.uex' path='docs/doc[@for="VirtualWindow.FactWindow"]/*' />
		public IWin32Window FactWindow
		{
			get { return _factWindow; }
			set
			{
				// The check compares references, so assigning the same window again raises no
				// FactWindowChanged event, while assigning null after a window does raise it.
				if (!object.ReferenceEquals(_factWindow, value))
				{
					_factWindow = value;
					OnFactWindowChanged(EventArgs.Empty);
				}
			}
		}

		/// <include file='doc\VirtualWindow.uex' path='docs/doc[@for="VirtualWindow.FactWindowChanged"]/*' />
		public event EventHandler FactWindowChanged;
		/// <include file='doc\VirtualWindow.uex' path='docs/doc[@for="VirtualWindow.OnFactWindowChanged"]/*' />
		protected virtual void OnFactWindowChanged(EventArgs e)
		{
			if (FactWindowChanged != null)
				FactWindowChanged(this, e);
		}

		#region IMessageWindow メンバ
		/// <summary>
		/// Processors are consulted in the order they were added; the list allows duplicates, and
		/// Remove drops only the first match.
		/// </summary>
		private List<IMessageProcessor> _processors = new List<IMessageProcessor>();

		void IMessageWindow.AddMessageProcessor(IMessageProcessor processor)
		{
			_processors.Add(processor);
		}

		void IMessageWindow.RemoveMessageProcessor(IMessageProcessor processor)
		{
			_processors.Remove(processor);
		}

		IntPtr IWin32Window.Handle
		{
			get 
			{
				return _factWindow != null ? _factWindow.Handle : IntPtr.Zero;
			}
		}
		#endregion

		#region IMessageFilter メンバ

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			// With no FactWindow the handle compared against is IntPtr.Zero, so only messages
			// carrying a zero HWnd reach the processors.
			if (m.HWnd == ((IWin32Window)this).Handle)
			{
				// Iterating over an array copy lets a processor add or remove processors during
				// dispatch without breaking the enumeration.
				foreach (var processor in _processors.ToArray())
				{
					if (processor.PreProcess(ref m))
					{
						// Returning true tells Application the message is consumed, so it is not
						// dispatched and any later processors are skipped.
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region IDisposable メンバ

		/// <include file='doc\VirtualWindow.uex' path='docs/doc[@for="VirtualWindow.Dispose"]/*' />
		public void Dispose()
		{
			Application.RemoveMessageFilter(this);
		}

		#endregion
	}

	/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper"]/*' />
	public class WindowWrapper : IMessageWindow, IWin32Window, IDisposable
	{
		private class Hook : SubclassNativeWindow
		{
			/// <summary>
			/// Back-reference to the wrapper that owns this hook; DetachOwner clears it when the
			/// wrapper is disposed.
			/// </summary>
			private WindowWrapper _owner;

			public Hook(WindowWrapper owner)
			{
				_owner = owner;
			}

			public void DetachOwner()
			{
				_owner = null;
			}
		}

		/// <summary>
		/// Maps a window to the Hook attached for it; GetAssociatedWindowHandle looks up the
		/// current FactWindow here.
		/// </summary>
		private Dictionary<IWin32Window, Hook> _hookDictionary;

		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.WindowWrapper"]/*' />
		public WindowWrapper()
		{
			_hookDictionary = new Dictionary<IWin32Window, Hook>();
		}

		private IWin32Window _factWindow;
		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.FactWindow"]/*' />
		public IWin32Window FactWindow
		{
			get { return _factWindow; }
			set
			{
				if (!object.ReferenceEquals(_factWindow, value))
				{
					_factWindow = value;
					OnFactWindowChanged(EventArgs.Empty);
				}
			}
		}

		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.GetAssociatedWindowHandle"]/*' />
		public IntPtr GetAssociatedWindowHandle()
		{
			if (_factWindow == null)
			{
				return IntPtr.Zero;
			}
			Hook hook = null;
			// The result is the hook's handle, not FactWindow.Handle. It is zero when FactWindow
			// is null or when no hook is stored for that window.
			if (_hookDictionary.TryGetValue(_factWindow, out hook))
			{
				return hook.Handle;
			}
			return IntPtr.Zero;
		}

		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.GetHookHandle"]/*' />
		protected virtual IntPtr GetHookHandle()
		{
			return _factWindow != null ? _factWindow.Handle : IntPtr.Zero;
		}

		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.FactWindowChanged"]/*' />
		public event EventHandler FactWindowChanged;
		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.OnFactWindowChanged"]/*' />
		protected virtual void OnFactWindowChanged(EventArgs e)
		{
			if (FactWindowChanged != null)
				FactWindowChanged(this, e);
		}

		#region IMessageWindow メンバ
		private List<IMessageProcessor> _processors = new List<IMessageProcessor>();

		void IMessageWindow.AddMessageProcessor(IMessageProcessor processor)
		{
			_processors.Add(processor);
		}

		void IMessageWindow.RemoveMessageProcessor(IMessageProcessor processor)
		{
			_processors.Remove(processor);
		}

		IntPtr IWin32Window.Handle
		{
			get { return _factWindow != null ? _factWindow.Handle : IntPtr.Zero; }
		}
		#endregion

		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.PreProcessMessage"]/*' />
		protected virtual bool PreProcessMessage(ref Message m)
		{
			// The first processor that returns true stops the pass, and the caller receives true.
			foreach (var processor in _processors.ToArray())
			{
				if (processor.PreProcess(ref m))
				{
					return true;
				}
			}
			return false;
		}

		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.PostProcessMessage"]/*' />
		protected virtual void PostProcessMessage(ref Message m)
		{
			// Unlike the pre-processing pass, every processor runs here and none can stop the
			// rest.
			foreach (var processor in _processors.ToArray())
			{
				processor.PostProcess(ref m);
			}
		}

		#region IDisposable メンバ

		/// <include file='doc\WindowWrapper.uex' path='docs/doc[@for="WindowWrapper.Dispose"]/*' />
		public void Dispose()
		{
			// Cleanup runs only while a FactWindow is set; with none, processors and hooks are
			// left as they are. Clearing the field directly raises no FactWindowChanged event.
			if (_factWindow != null)
			{
				_processors.Clear();
				_factWindow = null;
				foreach (var pair in _hookDictionary)
				{
					// Each hook's owner reference is cleared before its handle is released, and
					// then the dictionary is emptied.
					pair.Value.DetachOwner();
					pair.Value.ReleaseHandle();
				}
				_hookDictionary.Clear();
			}
		}

		#endregion

	}

    /// <include file='doc\ImeHost.uex' path='docs/doc[@for="ImeHost"]/*' />
    public class ImeHost : IWin32Window
    {
        private IntPtr _handle;

        /// <include file='doc\ImeHost.uex' path='docs/doc[@for="ImeHost.ctor"]/*' />
        public ImeHost(IntPtr handle)
        {
            _handle = handle;
        }

        /// <include file='doc\ImeHost.uex' path='docs/doc[@for="ImeHost.ctor1"]/*' />
        public ImeHost(NativeWindow window) : this(window == null ? IntPtr.Zero : window.Handle)
        {

        }

		/// <include file='doc\ImeHost.uex' path='docs/doc[@for="ImeHost._C1Wrap_Handle"]/*' />
		public IntPtr Handle
        {
            get { return _handle; }
        }
    }
}
